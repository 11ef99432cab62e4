using JALBETIA.HardwareLayer;
using JALBETIA.ManagerLayer;
using JALBETIA.ManagerLayer.Controllers.EventGroups;
using JALBETIA.ManagerLayer.Models.Actors;
using JALBETIA.ManagerLayer.Models.EventGroups;
using JALBETIA.ManagerLayer.Models.Modules;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using static JALBETIA.AuEvents;
using MT = JALBETIA.ManagerLayer.Models.Modules.StandardModuleModel.ModuleType;
using MOD = JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE;

namespace JALBETIA.Tests
{
    /// <summary>
    /// Device jobs (2, 3, 5, 8, 9, 10, 11, 16) through AuDeviceManager, its listeners and the BulkUSB
    /// stand-in. Members internal to the program are reached by reflection (BulkConnection is internal).
    /// </summary>
    [Collection("ui")]
    public class DeviceTests : IDisposable
    {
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

        AuDeviceManager mManager;
        string mUnit;
        readonly Rx rx = new Rx();

        /// <summary>Stops the listeners and closes the stand-in's connection, also after a failure; later tests see no unit.</summary>
        public void Dispose()
        {
            Environment.SetEnvironmentVariable("BULKUSB_UNIT", null);
            var d = mManager == null ? null : Dev(mManager);
            mManager?.stop();
            if (d != null && !(d is EmulatorDevice)) Call(d, "disconnect");
            if (mUnit != null) { File.Delete(mUnit + ".state"); File.Delete(mUnit); }
        }

        static string Src([CallerFilePath] string p = "") => p;

        /// <summary>A fresh copy of the example unit plus extra lines (or only them) for the stand-in.</summary>
        string NewUnit(string extra = "", bool only = false)
        {
            var f = mUnit = Path.Combine(Path.GetTempPath(), "unit-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(f, (only ? "" : File.ReadAllText(Path.Combine(Path.GetDirectoryName(Src()), "../../stubs/BulkUSB/example-unit.txt")) + "\n") + extra);
            Environment.SetEnvironmentVariable("BULKUSB_UNIT", f);
            return f;
        }

        /// <summary>Prepares the model singletons as Configurator does, empty, and a manager reporting to rx.</summary>
        AuDeviceManager Manager(bool live = false)
        {
            if (ModuleManager.getInstance() == null) new ModuleManager();
            if (EventGroupManager.getInstance() == null) new EventGroupManager();
            ModuleManager.getInstance().clearAllModules();
            EventGroupManager.getInstance().clearModels();
            mManager = new AuDeviceManager(false, live);
            mManager.registerAuEventsReceiver(rx);
            return mManager;
        }

        /// <summary>Starts the listeners (no licence: USB only), waits for the unit and loads it.</summary>
        AuDeviceManager Connect(bool live = false)
        {
            var m = Manager(live);
            m.startListeners();
            Assert.True(rx.Wait(HardwareEvents.CONTROL_UNIT_FOUND), "unit not found");
            Load(m);
            return m;
        }

        void Load(AuDeviceManager m)
        {
            m.loadConfigurationsInThread();
            Assert.True(rx.Wait(HardwareEvents.CONFIGURATION_LOADED), "not loaded");
        }

        static IAuDevice Dev(AuDeviceManager m) =>
            (IAuDevice)typeof(AuDeviceManager).GetField("mConnectedDevice", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m);

        static object Call(object o, string name, params object[] a) =>
            o.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, a);

        static ushort Reg(IAuDevice d, byte slot, int addr) => (ushort)Call(d, "MBM_FC03", (byte)0, slot, addr);

        static Dictionary<byte, Configuration> Configs(AuDeviceManager m) => (Dictionary<byte, Configuration>)Call(m, "getConfigurations");

        static List<StandardModuleModel> Modules() => ModuleManager.getInstance().getModules(0);

        static List<string> Groups() => EventGroupManager.getInstance().eventGroupModels.Select(g => g.name).ToList();

        /// <summary>Module values as text, for the keys the modules in like hold.</summary>
        static string Values(List<StandardModuleModel> ms, List<StandardModuleModel> like = null) =>
            string.Join("|", ms.Select((x, i) => x.type + ":" + x.id + ":" + string.Join(",", (like ?? ms)[i].specificValues
                .Where(k => !(k.Value is System.Collections.IList)).Select(k => k.Key + "=" + x.specificValues[k.Key]))));

        [Fact]
        public void Job2_UsbListenerFindsUnitOncePluggedIn()
        {
            var f = NewUnit();
            Environment.SetEnvironmentVariable("BULKUSB_UNIT", f + ".absent");
            var m = Manager();
            m.startListeners();
            Assert.False(rx.Wait(HardwareEvents.CONTROL_UNIT_FOUND, 2));
            Assert.False(m.isHardwareConnected());
            Environment.SetEnvironmentVariable("BULKUSB_UNIT", f);
            Assert.True(rx.Wait(HardwareEvents.CONTROL_UNIT_FOUND));
            Assert.True(m.isHardwareConnected());
        }

        [Fact]
        public void Job2_EmulatorUnitIsFoundAndLoaded()
        {
            Exception err = null;
            var t = new Thread(() =>
            {
                try
                {
                    var m = Manager();
                    m.addEmulatorListener();
                    var l = (EmulatorListener)m.hardwareListeners.Single();
                    Assert.True(l.view.Visible);
                    var mods = new List<StandardModuleModel> { StandardModuleModel.getNewModel(MT.MM, "", 0x42, 0),
                        StandardModuleModel.getNewModel(MT.PM, "", 0x41, 0), StandardModuleModel.getNewModel(MT.DM, "", 0, 0) };
                    l.startEmulation(new EmulatorDevice(new Dictionary<byte, Configuration> {
                        { 0, new Configuration(mods, Configuration.getDefaultEventGroups(mods), new byte[0]) } }));
                    Assert.True(rx.Wait(HardwareEvents.CONTROL_UNIT_FOUND, 1));
                    Assert.True(m.isHardwareConnected());
                    Load(m);
                    Assert.Equal(new[] { MT.MM, MT.PM, MT.DM }, Modules().Select(x => x.type).ToArray());
                    Assert.NotEmpty(Groups());
                    l.view.Close();
                }
                catch (Exception e) { err = e; }
            }, 64 * 1024 * 1024);
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            Assert.True(t.Join(60000));
            Assert.Null(err);
        }

        [Fact]
        public void Job3_LoadFromBlankUnitShowsItsModulesWithDefaultGroupsAndClockInSync()
        {
            NewUnit();
            Connect();
            Assert.Equal(new[] { MT.MM, MT.PM, MT.CM, MT.DM, MT.DM, MT.WM, MT.RM6 }, Modules().Select(x => x.type).ToArray());
            Assert.Equal(new[] { "Fire group 1", "Vent group 1", "Vent group 2", "Vent group 3", "Weather group 1" }, Groups());
            Assert.DoesNotContain(HardwareEvents.HARDWARE_CLOCK_DESYNCHRONIZED, rx.Seen);
        }

        [Fact]
        public void Job5_SavedConfigurationReadsBackAndGroupsResetToDefaults()
        {
            NewUnit("module 5 8 1 1.0.2 12.3.2015 1.0.0 20.5.2016 60001\n");
            var m = Connect();
            var defaults = Groups();
            var saved = Configs(m);
            foreach (var x in saved[0].modules.Where(x => x.type == MT.DM)) { x.specificValues[MOD.DM_TURN_DELAY] = 2m; x.specificValues[MOD.DM_OFF_DELAY] = 120m; }
            // The drive module's voltage thresholds step by 0.02 V.
            var idm = saved[0].modules.Single(x => x.type == MT.IDM);
            idm.specificValues[MOD.IDM_LOWER] = 2.4m;
            idm.specificValues[MOD.IDM_HIGHER] = 7.6m;
            saved[0].eventGroups[0].name = "Stairs";
            Assert.True(Dev(m).writeConfigurations(saved, false));
            Load(m);
            Assert.Equal(Values(saved[0].modules), Values(Modules(), saved[0].modules));
            Assert.Contains("Stairs", Groups());
            ResetGroups(Cfg(m));
            Load(m);
            Assert.Equal(defaults, Groups());
        }

        /// <summary>A Configurator without its window, working through m.</summary>
        static Configurator Cfg(AuDeviceManager m)
        {
            var c = new Configurator(false, false, false, false);
            typeof(Configurator).GetField("mDeviceManager", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(c, m);
            return c;
        }

        /// <summary>Yes to "reset the event groups?": the program's reset path, then the unit's restart.</summary>
        void ResetGroups(Configurator c)
        {
            c.uiEventHappened(UiEvents.USER_PRESSED_RESET_EVENTGROUPS, null);
            Assert.True(rx.Wait(HardwareEvents.DEVICE_REBOOTED, 1));
            Assert.True(rx.Wait(HardwareEvents.CONTROL_UNIT_FOUND));
        }

        [Fact]
        public void Job5_GroupsTheUnitCannotInterpretRaiseTheResetQuestionNotCorruption()
        {
            NewUnit(TwoUnits, true);
            var m = Connect();
            var blank = Groups();
            var c = Configs(m);
            // Line 1 drives an IDM of line 3, which is off the bus: written, it can't be read back into groups.
            c[1].eventGroups.OfType<EventGroupModel.Vent>().First().actors.Add(new DriveLineActor(StandardModuleModel.getNewModel(MT.IDM, "", 5, 3), EventGroupController.Type.VENT));
            Assert.True(Dev(m).writeConfigurations(c, false));
            var image = File.ReadAllBytes(mUnit + ".state");
            var cfg = Cfg(m);
            Call(cfg, "resetManagers");   // as reloadConfigFromUnit does before every load
            m.loadConfigurationsInThread();
            Assert.True(rx.Wait(HardwareEvents.EVENTGROUPS_CONVERTION_ERROR));
            Assert.DoesNotContain(HardwareEvents.CONFIGURATION_CORRUPTED, rx.Seen);
            Assert.Equal(image, File.ReadAllBytes(mUnit + ".state"));
            ResetGroups(cfg);
            Load(m);
            Assert.DoesNotContain(HardwareEvents.EVENTGROUPS_CONVERTION_ERROR, rx.Seen);
            Assert.Equal(blank, Groups());
        }

        [Fact]
        public void Job6_BackupRestoredAtTheStartKeepsItsTimeGroups()
        {
            NewUnit();
            var m = Connect();
            var backup = Configs(m);
            var time = new EventGroupModel.Time("Mornings", 0) { time = 730, action = EventGroupModel.Time.TIME_ACTION.OPEN,
                timedGroup = backup[0].eventGroups.OfType<EventGroupModel.Vent>().First() };
            time.affectedDays.Add(DayOfWeek.Monday);
            backup[0].eventGroups.Add(time);
            FileManager.saveConfigurations(backup, mUnit + ".em6");
            // When the unit is found nothing is loaded yet; the backup dialog writes what the file holds.
            ModuleManager.getInstance().clearAllModules();
            EventGroupManager.getInstance().clearModels();
            typeof(AuDeviceManager).GetMethod("writeConfigurations", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { FileManager.loadConfiguration(mUnit + ".em6"), rx });
            File.Delete(mUnit + ".em6");
            Load(m);
            var back = EventGroupManager.getInstance().eventGroupModels.OfType<EventGroupModel.Time>().Single();
            Assert.Equal(DayOfWeek.Monday, Assert.Single(back.affectedDays));
            Assert.Equal(730, back.time);
        }

        [Fact]
        public void Job8_FactoryResetErasesUnitAndRestartsIt()
        {
            NewUnit("reg 1 1002 300\n");
            var m = Connect();
            var c = Configs(m);
            c[0].eventGroups[0].name = "Stairs";
            Assert.True(Dev(m).writeConfigurations(c, false));
            Assert.True((bool)Call(m, "resetFactorySetting"));
            Assert.True(rx.Wait(HardwareEvents.DEVICE_REBOOTED, 1));
            Assert.True(rx.Wait(HardwareEvents.CONTROL_UNIT_FOUND));
            Assert.Equal(10, Reg(Dev(m), 1, 1002));
            Load(m);
            Assert.Equal("Fire group 1", Groups()[0]);
        }

        [Fact]
        public void Job9_LogsReadReadCompleteAndClear()
        {
            NewUnit(string.Concat(Enumerable.Range(10, 30).Select(n => $"log 2016-07-{n % 28 + 1:00} 10:00:00 Entry {n}\n")));
            var m = Connect();
            var d = Dev(m);
            var all = d.readCompleteRTLog(0);
            Assert.Equal(34, all.Count);
            Assert.EndsWith("Entry 39\r\n", all[0]);
            Assert.EndsWith("reset\r\nby operator\r\n", all[30]);
            Assert.Equal(all.Take(26), d.readRTLog(0));
            m.uiEventHappened(UiEvents.USER_PRESSED_CLEAR_LOG_MEMORY, Modules()[0]);
            Form box = null;
            for (int i = 0; i < 100 && box == null; i++, Thread.Sleep(100))
                box = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.GetType().Name == "MessageBoxForm");
            box.Invoke((Action)(() => box.DialogResult = DialogResult.Yes));
            for (int i = 0; i < 100 && d.readCompleteRTLog(0).Count > 0; i++) Thread.Sleep(100);
            Assert.Empty(d.readCompleteRTLog(0));
        }

        [Fact]
        public void Job10_IdentifyResetRelaisClockTeachAndFirmwareUpdate()
        {
            NewUnit("module 5 8 1 1.0.2 12.3.2015 1.0.0 20.5.2016 60001\nreg 1 500 3\n");
            var m = Connect();
            var d = Dev(m);
            StandardModuleModel dm = Modules().First(x => x.type == MT.DM), idm = Modules().Single(x => x.type == MT.IDM);
            var before = Reg(d, dm.id, 200);
            m.uiEventHappened(UiEvents.USER_PRESSED_IDENTIFY_MODULE, dm);
            Assert.Equal(before, Reg(d, dm.id, 200));
            m.uiEventHappened(UiEvents.USER_PRESSED_RESET_RELAIS, dm);
            Assert.Equal(0, Reg(d, dm.id, 500));
            d.writeHardwareClock(0);
            Call(m, "synchronizeHardwareClock", Modules()[0]);
            var now = (DateTime.Now - new DateTime(2009, 1, 1)).Ticks;
            Assert.InRange(d.readHardwareClock(0) - now, -3610 * TimeSpan.TicksPerSecond, 5 * TimeSpan.TicksPerSecond);
            Assert.Equal((ushort)0, (ushort)Call(m, "teachIntelligentDriveModuleNew", idm));
            Assert.Equal(0x8000, Reg(d, idm.id, 451) & 0x8000);
            m.uiEventHappened(UiEvents.USER_PRESSED_FIRMWARE_UPDATE, idm);
            Assert.True(rx.Wait(HardwareEvents.FIRMWARE_UPDATE_FINISHED, 1));
            Assert.Contains((byte[])Call(d, "MBM_FC20", (byte)0, (int)idm.id, MT.IDM, 0), b => b != 0xFF);
            Assert.Equal(0, Reg(d, idm.id, 101) & 0x8000);
        }

        [Fact]
        public void Job11_PasswordIsKeptOnTheUnit()
        {
            NewUnit();
            var m = Connect();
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
            var m = Connect(live: true);
            var pm = Modules().Single(x => x.type == MT.PM);
            var cache = LiveDataCacher.getInstance();
            cache.updateData(0, pm.id, MOD.PM_VOLTAGE_POWER_SUPPLY_ONE, "stale");
            m.startLiveDataRefresher();
            for (int i = 0; i < 50 && "stale".Equals(cache.getData(0, pm.id, MOD.PM_VOLTAGE_POWER_SUPPLY_ONE)); i++) Thread.Sleep(100);
            Assert.Equal(24.0.ToString("0.0") + " V", cache.getData(0, pm.id, MOD.PM_VOLTAGE_POWER_SUPPLY_ONE));
            m.stopLiveDataRefresher();
        }

        const string TwoUnits = "own 1\ncan 1\nmodule 65 3 2 1.0.2 12.3.2015 1.3.5 20.5.2016 1\nmodule 0 1 2 1.0.2 12.3.2015 2.1.8 20.5.2016 2\n" +
            "can 2\nmodule 65 3 2 1.0.2 12.3.2015 1.3.5 20.5.2016 3\nmodule 0 1 2 1.0.2 12.3.2015 2.1.8 20.5.2016 4\n";

        [Theory]
        [InlineData(false, new byte[] { 0 }, 0)]
        [InlineData(true, new byte[] { 1, 2 }, 1)]
        public void CanIdsAllUnitsOrOnlyTheLocalOneAndFirmwareOnlyOnTheLocal(bool two, byte[] all, byte own)
        {
            NewUnit(two ? TwoUnits : "", two);
            var m = Connect();
            Assert.Equal(all, ModuleManager.getInstance().getAllCanIds().ToArray());
            Assert.Equal(all, Dev(m).readConfigurations(false).Keys.ToArray());
            Assert.Equal(new[] { own }, Dev(m).readConfigurations(true).Keys.ToArray());
            m.uiEventHappened(UiEvents.USER_PRESSED_FIRMWARE_UPDATE, StandardModuleModel.getNewModel(MT.DM, "", 0, (byte)(own + 1)));
            Assert.True(rx.Wait(HardwareEvents.FIRMWARE_UPDATE_CANCLED, 1));
        }
    }
}
