using JALBETIA.HardwareLayer;
using JALBETIA.ManagerLayer;
using JALBETIA.ManagerLayer.Models.EventGroups;
using JALBETIA.ManagerLayer.Models.Modules;
using JALBETIA.PresentationLayer;
using JALBETIA.PresentationLayer.CustomUiElements;
using JALBETIA.PresentationLayer.Gui;
using JALBETIA.PresentationLayer.Views.EventGroups;
using JALBETIA.PresentationLayer.Views.Modules;
using JALBETIA.PresentationLayer.Views.Modules.MM;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using MT = JALBETIA.ManagerLayer.Models.Modules.StandardModuleModel.ModuleType;
using O = JALBETIA.PresentationLayer.Views.EventGroups.EventGroupView.Options;

namespace JALBETIA.Tests
{
    /// <summary>Main window jobs (3 UI side, 4, 6, 7, 9 export, 11 UI side) driven from Program.Main.</summary>
    [Collection("ui")]
    public class MainWindowTests : IDisposable
    {
        const BindingFlags BF = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        /// <summary>Answers for the next dialogs: "#X" clicks button X (name or text) of the backup dialog, other text is typed into the next input dialog ("" keeps what it shows).</summary>
        readonly Queue<string> mAnswers = new Queue<string>();
        /// <summary>Type names (message boxes: caption) of the dialogs answered, in order.</summary>
        readonly List<string> mSeen = new List<string>();
        bool mPending;
        readonly string mDir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "mwt-" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose() => Directory.Delete(mDir, true);

        static object Call(object o, string name, params object[] a) => o.GetType().GetMethod(name, BF).Invoke(o, a);
        static object Field(object o, string name) { var f = o.GetType().GetField(name, BF); return f != null ? f.GetValue(o) : o.GetType().GetProperty(name, BF).GetValue(o); }
        static IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));
        static T Find<T>(Control c, string name) where T : Control => (T)c.Controls.Find(name, true)[0];
        static void Menu(ConfigurationView v, string name) => Find<MenuStrip>(v, "menuStrip1").Items.OfType<ToolStripMenuItem>().SelectMany(i => i.DropDownItems.Cast<ToolStripItem>()).First(i => i.Name == name).PerformClick();
        static AuDeviceManager Manager(ConfigurationView v) => (AuDeviceManager)Field(((List<IAuEventsReceiver>)Field(v, "mAuEventsReceiver"))[0], "mDeviceManager");
        static List<AuModuleRepresentationBase> Reps(ConfigurationView v) => Find<Control>(v, "mModuleWrapper").Controls.OfType<AuModuleRepresentationBase>().Where(r => r.GetType().GetMethod("mName_MouseClick", BF) != null).ToList();
        static void Select(AuModuleRepresentationBase r) => Call(r, "mName_MouseClick", r, new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
        static bool Loaded(ConfigurationView v) => v.Enabled && Reps(v).Count > 0;
        static string Src([CallerFilePath] string p = "") => p;
        /// <summary>A fresh copy of the BulkUSB stand-in's example unit.</summary>
        string Unit1() { var u = Path.Combine(mDir, "unit.txt"); File.Copy(Path.Combine(Path.GetDirectoryName(Src()), "../../stubs/BulkUSB/example-unit.txt"), u); return u; }

        /// <summary>Answers the topmost modal dialog (on its own thread) from mAnswers; message boxes get Yes.</summary>
        void Dialogs()
        {
            var f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Modal && x.Visible);
            if (f == null || mPending) return;
            string a = mAnswers.Count > 0 ? mAnswers.Peek() : null, n = f.GetType().Name;
            if (n == "AuBackupDialog" && a != null && !a.StartsWith("#")) return;
            if (n != "MessageBoxForm" && n != "AuBackupDialog" && (a == null || a.StartsWith("#"))) return;
            if (n != "MessageBoxForm" && a != null) mAnswers.Dequeue();
            mPending = true;
            f.BeginInvoke((MethodInvoker)delegate
            {
                mPending = false;
                mSeen.Add(n == "MessageBoxForm" ? f.Text : n);
                if (n == "MessageBoxForm") { f.DialogResult = DialogResult.Yes; f.Close(); return; }
                var buttons = All(f).OfType<Button>().ToList();
                if (n == "AuBackupDialog") { buttons.First(b => a == null ? b.Name == "mButtonConfigure" : (b.Name == a.Substring(1) || b.Text.StartsWith(a.Substring(1)))).PerformClick(); return; }
                foreach (var t in All(f).Where(c => a != "" && (c is TextBox || (c as ComboBox)?.DropDownStyle == ComboBoxStyle.DropDown))) t.Text = a;
                var ok = (f.AcceptButton as Button) ?? buttons.First(b => b.Name.ToUpper().EndsWith("OK"));
                // Focus moves to the button as with a click, so the text box's caret is gone before the form closes.
                ok.Focus();
                ok.PerformClick();
            });
        }

        /// <summary>
        /// Starts the program as Program.Main does (fresh model registries, BulkUSB unit file or none) and runs the steps
        /// one after another from a timer on its UI thread; a step returns false to be called again. Closes the main window at the end.
        /// </summary>
        void Run(string unit, params Func<ConfigurationView, bool>[] steps)
        {
            Environment.SetEnvironmentVariable("BULKUSB_UNIT", unit);
            typeof(ModuleManager).GetField("mInstance", BF).SetValue(null, null);
            typeof(EventGroupManager).GetField("mInstance", BF).SetValue(null, null);
            Exception failure = null;
            int step = 0, waits = 0;
            bool busy = false;
            var thread = new Thread(() =>
            {
                // Mono fires no tick of a timer while its own tick runs, so dialogs opened by a step get their own timer.
                var dialogs = new System.Windows.Forms.Timer { Interval = 200 };
                dialogs.Tick += (s, e) => Dialogs();
                dialogs.Start();
                var timer = new System.Windows.Forms.Timer { Interval = 200 };
                timer.Tick += (s, e) =>
                {
                    var v = Application.OpenForms.OfType<ConfigurationView>().FirstOrDefault();
                    if (busy || v == null || !v.Visible) return;
                    busy = true;
                    try
                    {
                        if (step < steps.Length && steps[step](v)) { step++; waits = 0; }
                        else if (++waits > 100) throw new TimeoutException("dialogs " + string.Join("|", mSeen) + ", status " + Find<TextBox>(v, "mStatusHistory").Text);
                    }
                    catch (Exception ex) { failure = ex is TargetInvocationException ? ex.InnerException : ex; }
                    if (step == steps.Length || failure != null) { timer.Stop(); v.Enabled = true; v.Close(); }
                    busy = false;
                };
                timer.Start();
                try { Program.Main(new string[0]); } catch (Exception ex) { failure = failure ?? ex; }
            }, 64 * 1024 * 1024);
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(TextWriter.Synchronized(output));
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            bool closed = thread.Join(120000);
            Console.SetOut(console);
            Environment.SetEnvironmentVariable("BULKUSB_UNIT", null);
            Assert.True(closed, "main window did not close");
            if (failure != null) throw new Exception("step " + step + " failed", failure);
            // The program prints the exceptions it catches; a null reference is always a fault.
            Assert.True(output.ToString().IndexOf("NullReferenceException") < 0, output.ToString());
        }

        /// <summary>Step: opens the emulator window, adds these modules and starts the unit with default groups (backup dialog: configure).</summary>
        static Func<ConfigurationView, bool> Emulate(params MT[] types) => v =>
        {
            Manager(v).addEmulatorListener();
            var emu = Application.OpenForms.Cast<Form>().First(f => f.GetType().Name == "EmulatorDeviceView");
            var buttons = All(emu).OfType<Button>().Where(b => b.GetType().Name == "AuModuleButton").ToList();
            foreach (var t in types)
                if (buttons.Any(b => (MT)Field(b, "moduleType") == t)) buttons.First(b => (MT)Field(b, "moduleType") == t).PerformClick();
                else Call(emu, "addItem", t);
            Find<Button>(emu, "_LOAD_IN_APP_WITH_DEF_CONFIG").PerformClick();
            return true;
        };

        static readonly MT[] Unit = { MT.PM, MT.CM, MT.SM, MT.DM, MT.DMX, MT.IDM, MT.WM, MT.RM6, MT.IMK, MT.TTM };

        [Fact]
        public void Job3_EveryModuleViewOpensOnAnEmulatedUnit()
        {
            var views = new HashSet<string>();
            Run(null, Emulate(Unit.Concat(new[] { MT.CCC }).ToArray()), Loaded, v =>
            {
                Assert.Equal(Unit.Length + 2, Reps(v).Count);
                // A module type without a view class (CCC) shows none; the module clicked after it shows its own.
                foreach (var r in Reps(v).OrderBy(r => r.moduleController.moduleType != MT.CCC))
                {
                    Select(r);
                    var shown = v.mContentWrapper.Controls.OfType<StandardModuleView>();
                    if (r.moduleController.moduleType == MT.CCC) Assert.Empty(shown);
                    else views.Add(shown.Single().GetType().Name);
                }
                return true;
            });
            Assert.Equal(new[] { "DriveModuleView", "IntelligentDriveModuleView", "KNXModuleView", "MetaModuleView", "PowerModuleView",
                "RelaisModuleView", "SensorModuleView", "TipTronicModuleView", "WeatherModuleView" }, views.OrderBy(x => x));
        }

        [Fact]
        public void Job4_ModuleSettingsAndEventGroupsAreEdited()
        {
            Run(null, Emulate(MT.PM, MT.CM, MT.DM, MT.WM), Loaded, v =>
            {
                Select(Reps(v)[1]);
                var input = Reps(v)[1].moduleController.view.CommonValuesUiElements.First(p => p.Value is AuNumericInput);
                var number = (AuNumericInput)input.Value;
                number.value = number.value == 3 ? 4 : 3;
                Assert.Equal(number.value, Convert.ToDecimal(Call(Reps(v)[1].moduleController.model, "get", input.Key)));
                // After a ventilation mode, a failure mode of the mains surveillance takes a delay again.
                var pm = Reps(v).First(r => r.moduleId == 0x41);
                Select(pm);
                var modes = All(pm.moduleController.view).OfType<AuIdRadioButton>().ToList();
                modes.First(r => r.id == (int)Surveillance.ALLOW_VENT).Checked = true;
                modes.First(r => r.id == (int)Surveillance.OPEN_WINDOWS).Checked = true;
                Assert.True(pm.moduleController.view.CommonValuesUiElements[ConfigItems.MODULE.PM_POWER_FAIL_DELAY_TIME].Enabled);
                foreach (var type in new[] { "Rwa", "Vent", "Weather", "Time" })
                {
                    Call(v, "onButton" + type + "Click", null, EventArgs.Empty);
                    var page = All(v.mContentWrapper).OfType<EventGroupContainer>().Single();
                    var list = All(page).OfType<ListView>().Single();
                    mAnswers.Enqueue("New " + type);
                    Find<Button>(page, "_ADD").PerformClick();
                    var item = (AuListViewItem)list.Items[list.Items.Count - 1];
                    var m = item.eventGroupModel;
                    Assert.Contains(m, EventGroupManager.getInstance().eventGroupModels);
                    item.Selected = true;
                    var gv = All(page).OfType<EventGroupView>().Single();
                    if (type == "Time")
                    {
                        ((CheckBox)gv.optionControls[O.CHECKBOX_TIME_MONDAY]).Checked = true;
                        Assert.Equal(DayOfWeek.Monday, Assert.Single(((EventGroupModel.Time)m).affectedDays));
                    }
                    else
                    {
                        Assert.Equal("New " + type, m.name);
                        ((CheckBox)gv.sensors[0]).Checked = true;
                        ((CheckBox)gv.actors[0]).Checked = true;
                        Assert.Single(m.sensors);
                        Assert.Single(m.actors);
                        mAnswers.Enqueue("Renamed " + type);
                        typeof(Control).GetMethod("OnMouseClick", BF).Invoke(gv.optionControls[O.BUTTON_RENAME_GROUP], new object[] { new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0) });
                        Assert.Equal("Renamed " + type, m.name);
                        Assert.Equal("Renamed " + type, item.Text);
                    }
                    Find<Button>(page, "_DELETE").PerformClick();
                    Assert.DoesNotContain(m, EventGroupManager.getInstance().eventGroupModels);
                }
                return true;
            });
        }

        [Fact]
        public void Job6_BackupCreatedAndRestoredThenConfigurationSavedToFile()
        {
            string unit = Unit1(), backup = Path.Combine(mDir, "backup.em6"), saved = Path.Combine(mDir, "saved.em6"), shorter = Path.Combine(mDir, "shorter.em6");
            // A backup of the unit less its last module (RM6) is refused before the unit's own is made and restored.
            var mods = new[] { MT.MM, MT.PM, MT.CM, MT.DM, MT.DM, MT.WM }.Select((t, i) => StandardModuleModel.getNewModel(t, "", (byte)i, 0)).ToList();
            FileManager.saveConfigurations(new Dictionary<byte, Configuration> { { 0, new Configuration(mods, new List<EventGroupModel>(), new byte[0]) } }, shorter);
            foreach (var a in new[] { "#mButtonRestore", shorter, "#CAN ALL", "#mButtonCreate", backup, "#mButtonRestore", backup, "#CAN ALL" }) mAnswers.Enqueue(a);
            Run(unit, Loaded, v =>
            {
                var status = Find<TextBox>(v, "mStatusHistory").Text;
                Assert.True(status.IndexOf("Finished creating backup") < status.IndexOf("Finish saving"), status);
                Assert.Equal(new[] { 0 }, FileManager.loadConfiguration(backup).Keys.Select(k => (int)k));
                mAnswers.Enqueue(saved);
                Menu(v, "_SAVE_CONFIG_AS");
                Assert.Equal(ModuleManager.getInstance().moduleModels[0].Select(m => m.type), FileManager.loadConfiguration(saved)[0].modules.Select(m => m.type));
                Call(Field(Manager(v), "mConnectedDevice"), "disconnect");
                return true;
            });
            Assert.Equal(new[] { "Information" }, mSeen.Where(s => s == "Error" || s == "Information"));
        }

        [Fact]
        public void Job7_ReportIsSavedAsPdf()
        {
            string pdf = Path.Combine(mDir, "report.pdf");
            Run(null, Emulate(MT.PM, MT.CM, MT.DM), Loaded, v =>
            {
                mAnswers.Enqueue("Customer");
                mAnswers.Enqueue(pdf);
                Menu(v, "_CREATE_REPORT");
                return true;
            }, v => File.Exists(pdf) && mAnswers.Count == 0 && v.Enabled);
            Assert.Equal("%PDF", new string(File.ReadAllText(pdf).Take(4).ToArray()));
            // The maintenance date is kept in seconds after 1 January 2009.
            Assert.Equal(new DateTime(2009, 1, 2).ToLongDateString(), typeof(ManagerLayer.PrintManager.PrintManager)
                .GetMethod("getValue", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { 86400L, ConfigItems.MODULE.MM_MAINTENANCE_DATE_TIME }));
        }

        [Fact]
        public void Job9_LogIsExportedAsText()
        {
            Run(Unit1(), Loaded, v =>
            {
                Select(Reps(v)[0]);
                var mm = v.mContentWrapper.Controls.OfType<MetaModuleView>().Single();
                mm.SelectedIndex = mm.TabCount - 1;
                // The suggested file name is kept.
                mAnswers.Enqueue("");
                Find<Button>(mm, "_EXPORT_TXT").PerformClick();
                Call(Field(Manager(v), "mConnectedDevice"), "disconnect");
                return true;
            });
            string txt = Directory.GetFiles(ProductRegistration.SerialCode.GetMyDocumentsAppFolder(), "LOG Control unit 0 *").Single(), text = File.ReadAllText(txt);
            File.Delete(txt);
            // Newest entry first, as the unit gives them, one a line.
            Assert.Matches("(?s)Control unit 0.*\n[^\n]*  Smoke vent switch 1: reset\r\nby operator\r\n[^\n]*  Smoke vent switch 1: alarm\r\n[^\n]*  Configuration loaded\r\n[^\n]*  Power on\r\n$", text);
        }

        [Fact]
        public void Job11_PasswordIsAskedOnLoadUntilDeleted()
        {
            Func<ConfigurationView, bool> load = v => { Call(v, "onLoadButtonClicked", null, EventArgs.Empty); return true; };
            Run(null, Emulate(MT.PM, MT.CM), Loaded, v =>
            {
                Select(Reps(v)[0]);
                mAnswers.Enqueue("secret");
                Menu(v, "_SET_PASSWORD");
                foreach (var a in new[] { "wrong", "secret" }) mAnswers.Enqueue(a);
                return true;
            }, load, v => Loaded(v) && mAnswers.Count == 0, v =>
            {
                Select(Reps(v)[0]);
                Menu(v, "_RESET_PASSWORD");
                return true;
            }, load, Loaded);
            Assert.Equal(new[] { "SetPw", "CheckPw", "CheckPw" }, mSeen.Where(s => s.EndsWith("Pw")));
        }
    }
}
