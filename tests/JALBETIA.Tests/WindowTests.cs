using JALBETIA.ManagerLayer.Models.Modules;
using JALBETIA.PresentationLayer.Dialogs;
using JALBETIA.PresentationLayer.Gui;
using JALBETIA.Resources.Languages;
using ProductRegistration;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace JALBETIA.Tests
{
    /// <summary>Window jobs (12 language, 13 updates, 14 registration, 15 about/splash, 17 PRZ/maintenance) from Program.Main.</summary>
    [Collection("ui")]
    public class WindowTests
    {
        const BindingFlags BF = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        static readonly ApplicationSettingsBase Settings = (ApplicationSettingsBase)typeof(Program).Assembly
            .GetType("JALBETIA.Properties.Settings").GetProperty("Default", BindingFlags.Public | BindingFlags.Static).GetValue(null);
        readonly List<string> Boxes = new List<string>();

        static string Src([CallerFilePath] string p = "") => p;
        static string Stubs => Path.Combine(Path.GetDirectoryName(Src()), "../../stubs");
        static T F<T>(object o, string name) => (T)o.GetType().GetField(name, BF).GetValue(o);
        static object Call(object o, string name, params object[] a) => o.GetType().GetMethod(name, BF).Invoke(o, a);
        static Form Open(string type) => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == type);

        /// <summary>
        /// Runs Program.Main(args) on an STA thread. Every 300 ms a WinForms timer answers any open MessageBox
        /// (caption kept in Boxes), installs UiContext, then tries the next step; a step returns false to be tried again. A step may
        /// open a modal dialog: the next steps then run inside it. After the last step every form is closed.
        /// </summary>
        void Run(string[] args, DialogResult answer, params Func<bool>[] steps)
        {
            Exception failure = null;
            int step = 0, tries = 0;
            bool done = false, ended = false;
            Control ui = null;
            Action tick = () =>
            {
                SynchronizationContext.SetSynchronizationContext(new UiContext(ui));
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                { Boxes.Add(box.Text); box.DialogResult = answer; box.Close(); }
                if (done || ++tries > 100)
                {
                    if (!done) failure = failure ?? new TimeoutException("step " + step + " never ready");
                    ended = true;
                    foreach (Form f in Application.OpenForms.Cast<Form>().Reverse().ToList()) f.Close();
                    Application.Exit();
                    return;
                }
                if (step >= steps.Length) return;
                int i = step++;
                try { if (!steps[i]()) step = i; else if (i == steps.Length - 1) done = true; }
                catch (Exception ex) { failure = ex; done = true; }
            };
            // Mono does not fire a timer again while its Tick runs, so each tick arms a fresh timer first.
            Action arm = null;
            arm = () =>
            {
                var timer = new System.Windows.Forms.Timer { Interval = 300 };
                timer.Tick += (s, e) => { timer.Dispose(); if (ended) return; arm(); tick(); };
                timer.Start();
            };
            var thread = new Thread(() =>
            {
                ui = new Control();
                ui.CreateControl();
                arm();
                try { Program.Main(args); } catch (Exception ex) { failure = failure ?? ex; }
                ended = true;
                ui.Dispose();
            }, 64 * 1024 * 1024);
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(thread.Join(60000), "window did not close");
            if (failure != null) ExceptionDispatchInfo.Capture(failure).Throw();
            Assert.True(done, "program ended before its steps");
        }

        /// <summary>Mono's WindowsFormsSynchronizationContext posts to the first UI thread of the process; this one posts to ours.</summary>
        class UiContext : SynchronizationContext
        {
            readonly Control mUi;
            public UiContext(Control ui) { mUi = ui; }
            public override void Post(SendOrPostCallback d, object state) => mUi.BeginInvoke(d, state);
            public override void Send(SendOrPostCallback d, object state) => mUi.Invoke(d, state);
            public override SynchronizationContext CreateCopy() => this;
        }

        /// <summary>Main window open (no unit on the USB stand-in), then act on it.</summary>
        void RunMain(Action<ConfigurationView> act, params Func<bool>[] more)
        {
            Environment.SetEnvironmentVariable("BULKUSB_UNIT", null);
            Run(new string[0], DialogResult.No, new Func<bool>[] { () =>
            {
                var main = (ConfigurationView)Open(nameof(ConfigurationView));
                if (main == null) return false;
                act(main);
                return true;
            } }.Concat(more).ToArray());
        }

        [Fact]
        public void Job12_LanguageIsSetSavedAndRestartOffered()
        {
            string old = (string)Settings["Language"], lang = old == "de-DE" ? "pl-PL" : "de-DE", caption = null;
            CultureInfo culture = CultureInfo.DefaultThreadCurrentCulture, ui = CultureInfo.DefaultThreadCurrentUICulture;
            try
            {
                RunMain(main =>
                {
                    caption = strings._LANGUAGE_CHANGED;
                    F<ToolStripMenuItem>(main, "mMenuItemLanguage").DropDownItems[lang].PerformClick();
                });
                Assert.Equal(new[] { caption }, Boxes);
                Assert.Equal(lang, CultureInfo.DefaultThreadCurrentUICulture.Name);
                Settings.Reload();
                Assert.Equal(lang, Settings["Language"]);
            }
            finally
            {
                Settings["Language"] = old;
                Settings.Save();
                CultureInfo.DefaultThreadCurrentCulture = culture;
                CultureInfo.DefaultThreadCurrentUICulture = ui;
            }
        }

        /// <summary>The update server stand-in serving root on port 8000.</summary>
        static Process Serve(string root)
        {
            var server = Process.Start(new ProcessStartInfo("python3", "-m http.server 8000 --bind 127.0.0.1")
            { WorkingDirectory = root, UseShellExecute = false, RedirectStandardError = true });
            for (int i = 0; i < 50 && !server.HasExited; i++) try { new TcpClient("127.0.0.1", 8000).Close(); break; } catch (SocketException) { Thread.Sleep(100); }
            Assert.False(server.HasExited, "update server stand-in did not start (port 8000 busy?)");
            return server;
        }

        [Fact]
        public void Job13_UpdateCheckListsOfferedVersionsAndDownloadsNewerOnes()
        {
            object oldServer = Settings["UpdateServer"];
            string dir = SerialCode.GetMyAppDataFolder() + "/RWAKonfig/", www = Path.Combine(Path.GetTempPath(), "www-" + Guid.NewGuid().ToString("N"));
            Process server = null;
            try
            {
                Settings["UpdateServer"] = "http://127.0.0.1:8000/EMB8000_6/";
                // A newer updater is listed but cannot be downloaded: the update stops and keeps the updater already there.
                Directory.CreateDirectory(www + "/EMB8000_6");
                File.WriteAllText(www + "/EMB8000_6/Version", "<Program><Komponente><ID>Updater</ID><Version>2.0.0.0</Version><Url>http://127.0.0.1:8000/EMB8000_6/files/Updater.dat</Url></Komponente></Program>");
                string updater = Path.Combine(Stubs, "update-server/www/EMB8000_6/files/Updater.dat");
                Directory.CreateDirectory(dir);
                File.Copy(updater, dir + "Updater.exe", true);
                server = Serve(www);
                RunMain(main => Call(main, "onUpdateButtonClicked", null, EventArgs.Empty),
                    () => { F<Button>(Open(nameof(CheckDownloadableUpdates)), "b_update").PerformClick(); return true; });
                Assert.Equal(File.ReadAllBytes(updater), File.ReadAllBytes(dir + "Updater.exe"));
                File.Delete(dir + "Updater.exe");
                server.Kill();
                server.WaitForExit();
                server = Serve(Path.Combine(Stubs, "update-server/www"));
                RunMain(main => Call(main, "onUpdateButtonClicked", null, EventArgs.Empty), () =>
                {
                    var dialog = Open(nameof(CheckDownloadableUpdates));
                    Assert.Equal(new[] { "9.9.9", "1.0.0.0", "0.0.0.0" }, new[] { "l_cnc1", "l_cnc2", "l_cnc3" }.Select(l => F<Label>(dialog, l).Text));
                    Assert.Equal("Firmwarepack " + typeof(JALBETIAFirmware.Resourcen).Assembly.GetName().Version, F<Label>(dialog, "label6").Text);
                    F<Button>(dialog, "b_update").PerformClick();
                    // The program quits for the restart.
                    Assert.Null(Open(nameof(ConfigurationView)));
                    return true;
                });
                // The installed program is the host process's entry assembly (the test host here).
                string installed = Application.ProductVersion;
                Assert.Equal(CheckDownloadableUpdates.isSmaler(installed.Substring(0, installed.Length - 2), "9.9.9"), File.Exists(dir + "MainApp.dat"));
                Assert.True(File.Exists(dir + "Updater.exe"), "updater not downloaded and renamed");
                Assert.False(File.Exists(dir + "Firmware.dat"), "older firmware pack downloaded");
                // The downloaded updater was started with the program's folder.
                for (int i = 0; i < 50 && !File.Exists(dir + "Updater.started"); i++) Thread.Sleep(100);
                Assert.Equal(Path.GetDirectoryName(typeof(Program).Assembly.Location), File.ReadAllText(dir + "Updater.started"));
            }
            finally
            {
                if (server != null && !server.HasExited) server.Kill();
                server?.WaitForExit();
                if (Directory.Exists(www)) Directory.Delete(www, true);
                Settings["UpdateServer"] = oldServer;
                foreach (var f in new[] { "MainApp.dat", "Updater.dat", "Updater.exe", "Updater.started", "Firmware.dat" }) File.Delete(dir + f);
            }
        }

        [Fact]
        public void UpdateCheckWithoutServerOffersNothing()
        {
            object oldServer = Settings["UpdateServer"];
            var free = new TcpListener(System.Net.IPAddress.Loopback, 0);
            free.Start();
            int port = ((System.Net.IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            try
            {
                Settings["UpdateServer"] = "http://127.0.0.1:" + port + "/EMB8000_6/";
                RunMain(main => Call(main, "onUpdateButtonClicked", null, EventArgs.Empty), () =>
                {
                    var dialog = Open(nameof(CheckDownloadableUpdates));
                    Assert.All(new[] { "l_cnc1", "l_cnc2", "l_cnc3" }, l => Assert.Equal(strings._COULD_NOT_CONNNECT_TO_SERVER, F<Label>(dialog, l).Text));
                    Assert.False(F<Button>(dialog, "b_update").Enabled);
                    return true;
                });
            }
            finally { Settings["UpdateServer"] = oldServer; }
        }

        [Theory]
        [InlineData("1.2.3", "1.2.4", true)]
        [InlineData("1.2.10", "1.2.9", false)]
        [InlineData("1.2.3", "1.2.3", false)]
        [InlineData("1.2.3", "0.0.0.0", true)]
        public void UpdateIsOfferedOnlyForANewerOrDifferentlyShapedVersion(string installed, string offered, bool newer)
        {
            Assert.Equal(newer, CheckDownloadableUpdates.isSmaler(installed, offered));
        }

        [Fact]
        public void Job14_RegistrationShowsActivationCodeAndRefusesAKey()
        {
            string serial = new SerialCode().GetVolumeSerial("C"), code = null;
            ConfigurationView main = null;
            RunMain(m => F<Button>(main = m, "mAuthButton").PerformClick(), () =>
            {
                var dialog = Open("Registration");
                if (dialog == null) return false;
                F<Button>(dialog, "cancelButton").PerformClick();
                return true;
            }, () =>
            {
                // Cancel leaves the main window usable: it opens the dialog again.
                if (Open("Registration") != null || !main.Enabled) return false;
                F<Button>(main, "mAuthButton").PerformClick();
                return true;
            }, () =>
            {
                var dialog = Open("Registration");
                if (dialog == null) return false;
                code = F<TextBox>(dialog, "textBox2").Text;
                F<TextBox>(dialog, "textBox1").Text = "12345-12345-12345-12345-12345-12345-12345-12345-12345-12345";
                F<Button>(dialog, "okButton").PerformClick();
                Assert.True(F<Label>(dialog, "label4").Visible, "no refusal shown");
                Assert.Null(Call(dialog, "GetLic"));
                return true;
            }, () => Open("Registration") == null && main.Enabled);
            Assert.Equal(serial + serial.Substring(0, 8), code);
            Assert.Equal(LicenseLevel.View, SerialCode.getLicenseLevel());
        }

        [Fact]
        public void Job15_AboutBoxAndSplashScreenShowTheVersion()
        {
            string version = typeof(Program).Assembly.GetName().Version.ToString();
            RunMain(main =>
            {
                F<Button>(main, "mInfoButton").PerformClick();
                var about = (AboutBox)Open(nameof(AboutBox));
                Assert.Contains(about.Controls.Cast<Control>(), c => c.Text.EndsWith(" " + version));
                about.AcceptButton.PerformClick();
                Assert.Null(Open(nameof(AboutBox)));

                var splash = F<Form>(main, "mSplashScreen");
                Call(main, "inLoadingState", true, "");
                Assert.True(splash.Visible && !main.Enabled);
                Assert.Contains(splash.Controls.Cast<Control>(), c => c.Text.EndsWith(" " + version));
                Call(main, "inLoadingState", false, "");
                Assert.True(!splash.Visible && main.Enabled);
            });
        }

        /// <summary>Runs body with a fresh copy of the BulkUSB stand-in's example unit attached.</summary>
        static void WithUnit(Action body)
        {
            var unit = Path.Combine(Path.GetTempPath(), "unit-" + Guid.NewGuid().ToString("N") + ".txt");
            File.Copy(Path.Combine(Stubs, "BulkUSB/example-unit.txt"), unit);
            Environment.SetEnvironmentVariable("BULKUSB_UNIT", unit);
            try { body(); }
            finally
            {
                Environment.SetEnvironmentVariable("BULKUSB_UNIT", null);
                File.Delete(unit);
                File.Delete(unit + ".state");
            }
        }

        [Fact]
        public void Job17_PrzModuleReadsTheUnitAndSavesItsPmeCount()
        {
            WithUnit(() => Run(new[] { "prz" }, DialogResult.OK, () =>
            {
                var prz = Open(nameof(PRZModule));
                if (prz == null) return false;
                var batteries = F<ComboBox>(prz, "mBatteryCapacityValue");
                Assert.Equal(Akku.getAllAkkus(), batteries.Items.Cast<Akku>());
                Assert.Equal(0, batteries.SelectedIndex);
                var pme = F<NumericUpDown>(prz, "mPmeCount");
                F<Button>(prz, "mLoadJalbeTiaButton").PerformClick();
                // Every module but the MM, with its firmware version; the PME count comes from the PM (id 65).
                var modules = F<ListView>(prz, "mModulesListView").Items.Cast<ListViewItem>();
                Assert.Equal(new[] { "1.3.5", "1.2.60", "2.1.8", "2.1.8", "1.1.3", "1.0.9" }, modules.Select(i => i.SubItems[1].Text));
                Assert.Equal(0, pme.Value);
                pme.Value = 2;
                F<Button>(prz, "mSaveAndTest").PerformClick();
                Assert.Equal(6, F<ListView>(prz, "mModulesListView").Items.Count);
                Assert.Equal(2, pme.Value);
                F<Button>(prz, "mDefaultSettingsButton").PerformClick();
                Assert.Equal(0, pme.Value);
                // Later tests see no unit.
                Call(F<object>(prz, "mUsbConnection"), "disconnect");
                return true;
            }));
        }

        [Fact]
        public void Job17_MaintenanceModeWithoutLicenceStaysLocked()
        {
            WithUnit(() => Run(new[] { "maintenance" }, DialogResult.OK, () =>
            {
                var window = Open(nameof(MainenanceMode));
                if (window == null) return false;
                Assert.False(F<Button>(window, "button1").Enabled || F<Button>(window, "button2").Enabled);
                Assert.Equal("#NO_LICENSE", F<Label>(window, "_INFORMATION").Text);
                Assert.Null(F<object>(window, "mDevice"));
                return true;
            }));
        }
    }
}
