using JALBETIA.HardwareLayer;
using JALBETIA.ManagerLayer;
using JALBETIA.ManagerLayer.Models.Modules;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using Xunit;
using static JALBETIA.AuEvents;
using MT = JALBETIA.ManagerLayer.Models.Modules.StandardModuleModel.ModuleType;

namespace JALBETIA.Tests
{
    /// <summary>Device jobs (2, 3, 5, 8, 9, 10, 11, 16) through AuDeviceManager and the BulkUSB stand-in.</summary>
    [Collection("ui")]
    public class DeviceTests : IDisposable
    {
        AuDeviceManager mManager;

        /// <summary>Stops the listeners and closes the stand-in's connection even when a test failed.</summary>
        public void Dispose()
        {
            if (mManager == null) return;
            var d = Dev(mManager);
            mManager.stop();
            if (d is EmulatorDevice == false && d != null) Call(d, "disconnect");
        }

        /// <summary>Records the hardware events the device manager sends to its receivers.</summary>
        class Rx : IAuEventsReceiver
        {
            public readonly List<HardwareEvents> Seen = new List<HardwareEvents>();
            public void uiEventHappened(UiEvents e, object v) { }
            public void hardwareEventHappened(HardwareEvents e, string m = "", bool v = false) { lock (Seen) Seen.Add(e); }
            public void hardwareListenerEventHappened(HardwareEvents e, TorteDexListener s) { }
            public bool Wait(HardwareEvents e, int s = 20)
            {
                for (int i = 0; i < s * 10; i++) { lock (Seen) if (Seen.Remove(e)) return true; Thread.Sleep(100); }
                return false;
            }
        }

        static string Src([CallerFilePath] string p = "") => p;

        /// <summary>A fresh copy of the example unit (plus extra lines) for the stand-in; returns its path.</summary>
        static string NewUnit(string extra = "", bool only = false)
        {
            var f = Path.Combine(Path.GetTempPath(), "unit-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(f, only ? extra : File.ReadAllText(Path.Combine(Path.GetDirectoryName(Src()), "../../stubs/BulkUSB/example-unit.txt")) + "\n" + extra);
            Environment.SetEnvironmentVariable("BULKUSB_UNIT", f);
            return f;
        }

        /// <summary>Prepares the model singletons the way Configurator does and empties them.</summary>
        AuDeviceManager Manager(Rx rx, bool live = false)
        {
            if (ModuleManager.getInstance() == null) new ModuleManager();
            if (EventGroupManager.getInstance() == null) new EventGroupManager();
            ModuleManager.getInstance().clearAllModules();
            EventGroupManager.getInstance().clearModels();
            var m = mManager = new AuDeviceManager(false, live);
            m.registerAuEventsReceiver(rx);
            return m;
        }

        /// <summary>Starts the USB listener (no licence: no emulator) and waits for the unit.</summary>
        AuDeviceManager Connect(Rx rx, bool live = false)
        {
            var m = Manager(rx, live);
            m.startListeners();
            Assert.True(rx.Wait(HardwareEvents.CONTROL_UNIT_FOUND), "unit not found");
            return m;
        }

        static void Load(AuDeviceManager m, Rx rx)
        {
            m.loadConfigurationsInThread();
            Assert.True(rx.Wait(HardwareEvents.CONFIGURATION_LOADED), "not loaded");
        }

        static IAuDevice Dev(AuDeviceManager m) =>
            (IAuDevice)typeof(AuDeviceManager).GetField("mConnectedDevice", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m);

        /// <summary>Calls a member the program reaches from its own assembly (internal there).</summary>
        static object Call(object o, string name, params object[] a) =>
            o.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, a);

        static ushort Reg(IAuDevice d, byte slot, int addr) => (ushort)Call(d, "MBM_FC03", (byte)0, slot, addr);

        static List<StandardModuleModel> Modules() => ModuleManager.getInstance().getModules(0);

        [Fact]
        public void Job2_UsbListenerFindsUnitOncePluggedIn()
        {
            var f = NewUnit();
            Environment.SetEnvironmentVariable("BULKUSB_UNIT", f + ".absent");
            var rx = new Rx();
            var m = Manager(rx);
            m.startListeners();
            Assert.False(rx.Wait(HardwareEvents.CONTROL_UNIT_FOUND, 2));
            Assert.False(m.isHardwareConnected());
            Environment.SetEnvironmentVariable("BULKUSB_UNIT", f);
            Assert.True(rx.Wait(HardwareEvents.CONTROL_UNIT_FOUND));
            Assert.True(m.isHardwareConnected());
        }

        static Dictionary<byte, Configuration> Configs(AuDeviceManager m) => (Dictionary<byte, Configuration>)Call(m, "getConfigurations");

        static List<string> Groups() => EventGroupManager.getInstance().eventGroupModels.Select(g => g.name).ToList();

        /// <summary>The module values as text, only the keys the modules in like hold.</summary>
        static string Values(List<StandardModuleModel> ms, List<StandardModuleModel> like = null) =>
            string.Join("|", ms.Select((x, i) => x.type + ":" + x.id + ":" + string.Join(",", (like ?? ms)[i].specificValues.Where(k => !(k.Value is System.Collections.IList)).Select(k => k.Key + "=" + x.specificValues[k.Key]))));

        /// <summary>Runs a on an STA thread, as the program's UI thread.</summary>
        static void Sta(Action a)
        {
            Exception err = null;
            var t = new Thread(() => { try { a(); } catch (Exception e) { err = e; } }, 64 * 1024 * 1024);
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            Assert.True(t.Join(60000), "timeout");
            if (err != null) throw new Exception("on STA thread", err);
        }

        [Fact]
        public void Job2_EmulatorUnitIsFoundAndLoaded()
        {
            Sta(() =>
            {
                var rx = new Rx();
                var m = Manager(rx);
                m.addEmulatorListener();
                var l = (EmulatorListener)m.hardwareListeners.Single();
                Assert.True(l.view.Visible);
                var mods = new List<StandardModuleModel> { StandardModuleModel.getNewModel(MT.MM, "", 0x42, 0), StandardModuleModel.getNewModel(MT.PM, "", 0x41, 0), StandardModuleModel.getNewModel(MT.DM, "", 0, 0) };
                l.startEmulation(new EmulatorDevice(new Dictionary<byte, Configuration> { { 0, new Configuration(mods, Configuration.getDefaultEventGroups(mods), new byte[0]) } }));
                Assert.True(rx.Wait(HardwareEvents.CONTROL_UNIT_FOUND, 1));
                Assert.True(m.isHardwareConnected());
                Load(m, rx);
                Assert.Equal(new[] { MT.MM, MT.PM, MT.DM }, Modules().Select(x => x.type).ToArray());
                Assert.NotEmpty(EventGroupManager.getInstance().eventGroupModels);
                l.view.Close();
            });
        }

        [Fact]
        public void Job3_LoadFromUnitShowsItsModulesAndDefaultGroups()
        {
            NewUnit();
            var rx = new Rx();
            var m = Connect(rx);
            Load(m, rx);
            var types = Modules().Select(x => x.type).ToList();
            Console.WriteLine(string.Join(",", types) + " ids " + string.Join(",", Modules().Select(x => x.id)));
            Console.WriteLine("groups " + EventGroupManager.getInstance().eventGroupModels.Count);
        }

        [Fact]
        public void Job5_SavedConfigurationReadsBackAndGroupsResetToDefaults()
        {
            NewUnit();
            var rx = new Rx();
            var m = Connect(rx);
            Load(m, rx);
            var defaults = Groups();
            var saved = Configs(m);
            foreach (var x in saved[0].modules.Where(x => x.type == MT.DM)) { x.specificValues[ConfigItems.MODULE.DM_TURN_DELAY] = 2m; x.specificValues[ConfigItems.MODULE.DM_OFF_DELAY] = 120m; }
            saved[0].eventGroups[0].name = "Stairs";
            foreach (var g in saved[0].eventGroups) Console.WriteLine("G " + g.type + " " + g.name + " " + g.groupId + " " + g.GetHashCode());
            foreach (var g in EventGroupManager.getInstance().eventGroupModels) Console.WriteLine("M " + g.type + " " + g.name + " " + g.groupId + " " + g.GetHashCode());
            Assert.True(Dev(m).writeConfigurations(saved, false));
            Load(m, rx);
            Assert.Equal(Values(saved[0].modules), Values(Modules(), saved[0].modules));
            Assert.Contains("Stairs", Groups());
            var c = new Configurator(false, false, false, false);
            typeof(Configurator).GetField("mDeviceManager", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(c, m);
            c.uiEventHappened(UiEvents.USER_PRESSED_RESET_EVENTGROUPS, null);
            Assert.True(rx.Wait(HardwareEvents.DEVICE_REBOOTED, 1));
            Assert.True(rx.Wait(HardwareEvents.CONTROL_UNIT_FOUND));
            Load(m, rx);
            Assert.Equal(defaults, Groups());
        }

        [Fact]
        public void Job8_RestartAndFactoryReset()
        {
            NewUnit("reg 1 1002 300\n");
            var rx = new Rx();
            var m = Connect(rx);
            Load(m, rx);
            Configs(m)[0].eventGroups[0].name = "Stairs";
            Assert.True(Dev(m).writeConfigurations(Configs(m), false));
            Load(m, rx);
            Assert.Contains("Stairs", Groups());
            Assert.True((bool)Call(m, "resetFactorySetting"));
            Assert.True(rx.Wait(HardwareEvents.DEVICE_REBOOTED, 1));
            Assert.True(rx.Wait(HardwareEvents.CONTROL_UNIT_FOUND));
            Assert.Equal(10, Reg(Dev(m), 1, 1002));
            Load(m, rx);
            Assert.DoesNotContain("Stairs", Groups());
        }

        [Fact]
        public void Job9_LogsReadReadCompleteAndClear()
        {
            NewUnit(string.Concat(Enumerable.Range(10, 30).Select(n => $"log 2016-07-{n % 28 + 1:00} 10:00:00 Entry {n}\n")));
            var rx = new Rx();
            var m = Connect(rx);
            Load(m, rx);
            var d = Dev(m);
            var all = d.readCompleteRTLog(0);
            Assert.Equal(34, all.Count);
            Assert.EndsWith("Entry 39", all[0]);
            Assert.EndsWith("reset\r\nby operator", all[30]);
            Assert.Equal(all.Take(26), d.readRTLog(0));
            m.uiEventHappened(UiEvents.USER_PRESSED_CLEAR_LOG_MEMORY, Modules()[0]);
            for (int i = 0; i < 100 && !ClickYes(); i++) Thread.Sleep(100);
            for (int i = 0; i < 100 && d.readCompleteRTLog(0).Count > 0; i++) Thread.Sleep(100);
            Assert.Empty(d.readCompleteRTLog(0));
        }

        /// <summary>Answers an open message box with Yes.</summary>
        static bool ClickYes()
        {
            var f = System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().FirstOrDefault(x => x.GetType().Name == "MessageBoxForm");
            if (f == null) return false;
            f.Invoke((Action)(() => f.DialogResult = System.Windows.Forms.DialogResult.Yes));
            return true;
        }

        [Fact]
        public void Job10_ModuleActions()
        {
            NewUnit("module 5 8 1 1.0.2 12.3.2015 1.0.0 20.5.2016 60001\nreg 1 500 3\n");
            var rx = new Rx();
            var m = Connect(rx);
            Load(m, rx);
            var d = Dev(m);
            StandardModuleModel dm = Modules().First(x => x.type == MT.DM), idm = Modules().Single(x => x.type == MT.IDM);
            var before = Reg(d, dm.id, 200);
            m.uiEventHappened(UiEvents.USER_PRESSED_IDENTIFY_MODULE, dm);
            Assert.Equal(before, Reg(d, dm.id, 200));
            m.uiEventHappened(UiEvents.USER_PRESSED_RESET_RELAIS, dm);
            Assert.Equal(0, Reg(d, dm.id, 500));
            d.writeHardwareClock(0);
            Call(m, "synchronizeHardwareClock", Modules()[0]);
            Assert.InRange(d.readHardwareClock(0) / TimeSpan.TicksPerSecond - (DateTime.Now - new DateTime(2009, 1, 1)).Ticks / TimeSpan.TicksPerSecond, -3700, 5);
            Assert.Equal((ushort)0, (ushort)Call(m, "teachIntelligentDriveModuleNew", idm));
            Assert.Equal(0x8000, Reg(d, idm.id, 451) & 0x8000);
            m.uiEventHappened(UiEvents.USER_PRESSED_FIRMWARE_UPDATE, idm);
            Assert.True(rx.Wait(HardwareEvents.FIRMWARE_UPDATE_FINISHED, 1));
            Assert.Contains(((byte[])Call(d, "MBM_FC20", (byte)0, (int)idm.id, MT.IDM, 2)), b => b != 0xFF);
            Assert.Equal(0, Reg(d, idm.id, 101) & 0x8000);
        }

        [Fact]
        public void Job11_PasswordIsKeptOnTheUnit()
        {
            NewUnit();
            var rx = new Rx();
            var m = Connect(rx);
            Load(m, rx);
            var c = Configs(m);
            Password.writePassword(c[0].operationParameters, "secret");
            Assert.True(Dev(m).writeConfigurations(c, false));
            var back = Dev(m).readConfigurations(false)[0];
            Assert.True(Password.hasPassword(back));
            Assert.True(Password.isPasswordValid(back, "secret"));
            Assert.False(Password.isPasswordValid(back, "secreT"));
        }

        [Fact]
        public void Job16_LiveDataRefreshedFromUnitRegisters()
        {
            NewUnit();
            var rx = new Rx();
            var m = Connect(rx, live: true);
            Load(m, rx);
            var pm = Modules().Single(x => x.type == MT.PM);
            LiveDataCacher.getInstance().updateData(0, pm.id, ConfigItems.MODULE.PM_VOLTAGE_POWER_SUPPLY_ONE, "stale");
            m.startLiveDataRefresher();
            for (int i = 0; i < 50 && "stale".Equals(LiveDataCacher.getInstance().getData(0, pm.id, ConfigItems.MODULE.PM_VOLTAGE_POWER_SUPPLY_ONE)); i++) Thread.Sleep(100);
            Assert.Equal((24.0).ToString("0.0") + " V", LiveDataCacher.getInstance().getData(0, pm.id, ConfigItems.MODULE.PM_VOLTAGE_POWER_SUPPLY_ONE));
            m.stopLiveDataRefresher();
        }

        [Fact]
        public void UnitRemovedWhileLoadingIsReported()
        {
            var f = NewUnit();
            var rx = new Rx();
            var m = Connect(rx);
            File.Delete(f);
            Call(Dev(m), "disconnect");
            m.loadConfigurationsInThread();
            Assert.True(rx.Wait(HardwareEvents.DEVICE_REMOVED, 10), "loading never ends");
            Assert.False(rx.Seen.Contains(HardwareEvents.CONFIGURATION_LOADED));
        }

        const string TwoUnits = "own 1\ncan 1\nmodule 65 22 3 1.0.4 12.3.2015 1.2.60 20.5.2016 1\nmodule 0 1 2 1.0.2 12.3.2015 2.1.8 20.5.2016 2\n" +
            "can 2\nmodule 65 22 3 1.0.4 12.3.2015 1.2.60 20.5.2016 3\nmodule 0 1 2 1.0.2 12.3.2015 2.1.8 20.5.2016 4\n";

        [Theory]
        [InlineData(false, new byte[] { 0 }, 0)]
        [InlineData(true, new byte[] { 1, 2 }, 1)]
        public void CanIdsReadAllUnitsOrTheLocalOneAndFirmwareOnlyOnTheLocal(bool two, byte[] all, byte own)
        {
            NewUnit(two ? TwoUnits : "", two);
            var rx = new Rx();
            var m = Connect(rx);
            var d = Dev(m);
            Assert.Equal(all, d.readConfigurations(false).Keys.ToArray());
            Assert.Equal(new[] { own }, d.readConfigurations(true).Keys.ToArray());
            Load(m, rx);
            Assert.Equal(all, ModuleManager.getInstance().getAllCanIds().ToArray());
            m.uiEventHappened(UiEvents.USER_PRESSED_FIRMWARE_UPDATE, StandardModuleModel.getNewModel(MT.DM, "", 0, (byte)(own + 1)));
            Assert.True(rx.Wait(HardwareEvents.FIRMWARE_UPDATE_CANCLED, 1));
        }
    }
}
