using JALBETIA.HardwareLayer;
using JALBETIA.HardwareLayer.Bulk;
using JALBETIA.HardwareLayer.Bulk.Compile;
using JALBETIA.HardwareLayer.Bulk.Decompile;
using JALBETIA.HardwareLayer.Bulk.Models;
using JALBETIA.ManagerLayer;
using JALBETIA.ManagerLayer.Controllers.EventGroups;
using JALBETIA.ManagerLayer.Models.EventGroups;
using JALBETIA.ManagerLayer.Models.Modules;
using JALBETIA.Resources.Languages;
using JALBETIAFirmware;
using ProductRegistration;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using Xunit;
using MT = JALBETIA.ManagerLayer.Models.Modules.StandardModuleModel.ModuleType;

namespace JALBETIA.Tests
{
    public class RulesTests
    {
        /// <summary>A unit as the emulator window builds it: MM 0x42, PM 0x41, the rest numbered from 0.</summary>
        static List<StandardModuleModel> Modules(params MT[] types)
        {
            var list = new List<StandardModuleModel> { StandardModuleModel.getNewModel(MT.MM, "", 0x42, 0) };
            byte id = 0;
            foreach (var t in types)
                list.Add(StandardModuleModel.getNewModel(t, "", t == MT.PM ? (byte)0x41 : id++, 0));
            return list;
        }

        static Configuration Unit(params MT[] types)
        {
            var mods = Modules(types);
            return new Configuration(mods, Configuration.getDefaultEventGroups(mods), new byte[0]);
        }

        static byte[] Hex(string text) => Encoding.ASCII.GetBytes(text);

        static string Dump(List<EventList> lists) => string.Join(" ", lists.Select(l => l.GetIndex() + ":" +
            string.Join(";", l.getEntries().Select(e => e.GetFunktionAsInt() + "(" + string.Join(",", e.GetParams().Select(p =>
                p.GetValue() is ushort[] a ? "[" + string.Join(" ", a) + "]" : p.GetValue().ToString())) + ")>" + string.Join(",", e.GetEreignisListe())))));

        [Fact]
        public void HexParserSwapsWordBytesFillsGapsAndWritesBack()
        {
            var p = new HexFileParser(new StreamReader(new MemoryStream(Hex(":040010001122334442\n:00000001FF\n"))));
            byte[] image = p.parseFile(32);
            Assert.Equal(new byte[] { 0x22, 0x11, 0x44, 0x33 }, image.Skip(16).Take(4));
            Assert.True(image.Take(16).Concat(image.Skip(20)).All(b => b == 0xFF));
            Assert.Equal(20, p.getMaxAddr());

            var written = new MemoryStream();
            p.writeHexFile(new StreamWriter(written), image);
            var again = new HexFileParser(new StreamReader(new MemoryStream(written.ToArray()))).parseFile(32);
            Assert.Equal(image, again);
        }

        [Theory]
        [InlineData(":040010001122334443")]
        [InlineData(":00000001FE")]
        public void HexParserRefusesABadChecksum(string line)
        {
            var p = new HexFileParser(new StreamReader(new MemoryStream(Hex(line))));
            Assert.Contains("invalid checksum", Assert.ThrowsAny<Exception>(() => p.parseFile(32)).Message);
        }

        [Fact]
        public void FirmwareCrcIsModbusCrcOverSwappedPairsStoredHighFirst()
        {
            byte[] arr = Hex("21436587\0\0");
            new HexFileParser(null).calcInvertCRC16(arr, arr.Length);
            Assert.Equal(new byte[] { 0x37, 0xDD }, arr.Skip(8));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void FirmwareInfoDecodesVersionAndDate(bool elf)
        {
            byte[] data;
            if (elf)
            {
                data = new byte[456];
                Hex("\u007fELF").CopyTo(data, 0);
                data[452] = 3; data[453] = 0x12; data[454] = 0x2F; data[455] = 0x19;
            }
            else
            {
                var image = Enumerable.Repeat((byte)0xFF, 128).ToArray();
                image[122] = 0x12; image[123] = 3; image[124] = 0x19; image[125] = 0x2F;
                var ms = new MemoryStream();
                new HexFileParser(null).writeHexFile(new StreamWriter(ms), image);
                data = ms.ToArray();
            }
            Assert.Equal("1.2.3  15.9.2012", Firmware.getInfo(data));
        }

        [Theory]
        [InlineData(Firmware.ModuleType.DM, "1.0.0  14.12.2026", true)]
        [InlineData(Firmware.ModuleType.IDM, "1.0.0  14.12.2026", true)]
        [InlineData(Firmware.ModuleType.CM, "1.0.0  14.12.2026", false)]
        [InlineData(Firmware.ModuleType.NONE, "", false)]
        public void BundledFirmwareIsFoundByTypeWithItsInfo(Firmware.ModuleType type, string info, bool hasEeprom)
        {
            Assert.Equal(info, Firmware.getAvailableFirmwareInfo(type));
            byte[] flash = null, eeprom = null;
            Firmware.initializeFirmware(type, ref flash, ref eeprom);
            Assert.Equal(info != "", flash != null);
            Assert.Equal(hasEeprom, eeprom != null);
            if (type == Firmware.ModuleType.DM)
                Assert.Equal(Resourcen._1_hex, flash);
        }

        [Fact]
        public void CompiledListsAndSectionsSurviveTheImageRoundTrip()
        {
            ushort[] ids = { 1, 3 };
            var lists = new List<EventList> { new EventList(1) };
            lists[0].addEntry(new Entry(Entry.Functions.CSM_WARTUNG, new List<Parameter> { new Parameter(ParamTypeEnum.U16Word, (ushort)2) }));
            EventList action = ListHelper.getnewEventList(ref lists);
            action.addEntry(new Entry(Entry.Functions.SHEV_OPEN, new List<Parameter> {
                new Parameter(ParamTypeEnum.U16, (ushort)1), new Parameter(ParamTypeEnum.U16, (ushort)0), new Parameter(ParamTypeEnum.U16List, ids) }));
            ListHelper.getNewIOMEntry(8, ids, new ushort[] { (ushort)action.GetIndex() }, ref lists);
            ListHelper.delayEventList(ref lists, ref action, 30, 200, 201);
            const string expected = "1:28(2)>;0(8,[1 3])>3,0;15(200)>4,0 3:16(200,30,6)>;16(201,0,0)> 4:5(1,0,[1 3])>";
            Assert.Equal(expected, Dump(lists));

            var mem = new MemoryStream();
            byte[] cfg = Enumerable.Range(0, 750).Select(i => (byte)i).ToArray();
            var table = new DataTable("T");
            table.Columns.Add("V", typeof(int));
            table.Rows.Add(42);
            var points = new List<Point> { new Point(10, 20), new Point(300, 4) };
            BulkCompiler.SaveProperties(mem, 3);
            BulkCompiler.saveEventLists(mem, lists);
            BulkCompiler.SaveTexte(mem, new Hashtable { { "G1", "Hall" } });
            BulkCompiler.SaveAdditionalData(mem, points);
            BulkCompiler.SaveAdditionalModulParams(mem, cfg);
            BulkCompiler.SaveModuleVals(mem, new[] { new[] { table } });

            // Section bounds as readFlash finds them: the last section must end at the image end.
            long pos = 4; uint read = 0, count = (uint)lists.Count;
            bool t = false, a = false, m = false, v = false;
            BulkDecompiler.ReadKonfigListsAsFarAsPossible(mem, ref pos, ref read, ref count);
            BulkDecompiler.ReadText(mem, ref pos, ref t);
            BulkDecompiler.ReadAdditionalData(mem, ref pos, ref a);
            BulkDecompiler.ReadAdditionalModulParams(mem, ref pos, ref m);
            BulkDecompiler.ReadModuleVals(mem, ref pos, ref v);
            Assert.Equal(count, read);
            Assert.Equal(mem.Length, pos);

            mem.Position = 0;
            var args = new object[] { mem, null, null, null, new List<EventList>(), new List<Point>(), (byte)0 };
            typeof(BulkDecompiler).GetMethod("decompileFlash", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
            var decoded = (List<EventList>)args[4];
            Assert.Equal(expected, Dump(decoded));
            Assert.Equal("Hall", ((Hashtable)args[1])["G1"]);
            Assert.Equal(cfg, ((byte[])args[2]).Take(750));
            Assert.Equal(42, ((DataTable[])args[3])[0].Rows[0]["V"]);
            Assert.Equal(points, (List<Point>)args[5]);
            Assert.Equal((byte)3, args[6]);
            Assert.Equal(4, ListHelper.getActionListFromTimer(200, ref decoded).GetIndex());
            Assert.Equal(Maintenance.VENTILATION_OPEN_BLOCKED, ListHelper.determinWartungsMode(decoded).behavior);
            Assert.False(decoded[0].ContriansFkt(Entry.Functions.CSM_WARTUNG));
        }

        [Theory]
        [InlineData(0, false)]
        [InlineData(1, true)]
        [InlineData(60, false)]
        [InlineData(63, false)]
        [InlineData(64, true)]
        [InlineData(97, true)]
        public void UnitChecksumCoversBytes1To97ExceptTheSaveTime(int changed, bool counts)
        {
            byte[] p = Enumerable.Repeat((byte)0x10, Configuration.UNIT_PARAM_LENGTH).ToArray();
            BulkCompiler.calculateChecksum(ref p);
            Assert.Equal(new byte[] { 0xD0, 0x05 }, p.Skip(98).Take(2)); // 93 bytes * 0x10 = 0x5D0
            p[changed]++;
            BulkCompiler.calculateChecksum(ref p);
            Assert.Equal(counts ? 0xD1 : 0xD0, p[98]);
        }

        [Theory]
        [InlineData(null, "abc", "abc", true)]
        [InlineData(null, "abc", "ab", false)]
        [InlineData(null, "abc", "abcd", false)]
        [InlineData(null, "abc", "", false)]
        [InlineData(null, "abcdefghij", "abcdefghij", true)]
        [InlineData(null, "abcdefghij", "abcdefghijk", false)]
        [InlineData("abcdef", "xyz", "xyz", true)]
        [InlineData("abc", null, "", false)]
        public void PasswordIsSetCheckedAndDeleted(string old, string set, string typed, bool valid)
        {
            var config = Unit();
            Assert.False(Password.hasPassword(config));
            if (old != null) Password.writePassword(config.operationParameters, old);
            if (set == null) Password.deletePassword(config.operationParameters);
            else Password.writePassword(config.operationParameters, set);
            Assert.Equal(set != null, Password.hasPassword(config));
            Assert.Equal(valid, Password.isPasswordValid(config, typed));
        }

        [Fact]
        public void DefaultGroupsSplitDrivesBetweenControlAndSensorModules()
        {
            var groups = Configuration.getDefaultEventGroups(Modules(MT.CM, MT.DM, MT.SM, MT.DM, MT.WM));
            Assert.Equal("SHEV1:1 VENT3:1,3 SHEV1:3 VENT2:3 VENT1:1 VENT1:3 WEATHER4:1,3",
                string.Join(" ", groups.Select(g => g.type + "" + g.priority + ":" + string.Join(",", g.actors.Select(x => x.module.id)))));
            Assert.All(groups.Take(4).Concat(groups.Skip(6)), g => Assert.NotEmpty(g.sensors));
        }

        [Fact]
        public void GroupsGetNumberedNamesAndSameIdGroupsMerge()
        {
            var manager = EventGroupManager.getInstance() ?? new EventGroupManager();
            manager.clearModels();
            var add = typeof(EventGroupManager).GetMethod("addEventGroupModels", BindingFlags.NonPublic | BindingFlags.Instance);
            var mods = Modules(MT.CM, MT.DM, MT.SM, MT.DM, MT.WM);
            add.Invoke(manager, new object[] { Configuration.getDefaultEventGroups(mods) });
            Assert.Equal(new[] { strings._FIREGROUP + " 1", strings._VENTGROUP + " 1", strings._FIREGROUP + " 2", strings._VENTGROUP + " 2",
                strings._VENTGROUP + " 3", strings._VENTGROUP + " 4", strings._WEATHERGROUP + " 1" }, manager.eventGroupModels.Select(g => g.name));

            manager.clearModels();
            var a = EventGroupModel.getNewModel(EventGroupController.Type.VENT, "A");
            var b = EventGroupModel.getNewModel(EventGroupController.Type.VENT, "B");
            a.groupId = b.groupId = 5;
            a.priority = 2; b.priority = 3;
            a.actors.Add(mods[2].actors[1]); b.actors.Add(mods[2].actors[1]);
            b.sensors.Add(mods[2].sensors[1]);
            add.Invoke(manager, new object[] { new List<EventGroupModel> { a, b } });
            Assert.Single(manager.eventGroupModels);
            Assert.Equal(3, a.priority);
            Assert.Single(a.sensors);
            manager.clearModels();
        }

        [Fact]
        public void Em6FileKeepsTheConfigurationAndChangesAreSeen()
        {
            var config = Unit(MT.CM, MT.DM, MT.PM, MT.WM);
            Password.writePassword(config.operationParameters, "pw");
            string path = Path.GetTempFileName();
            try
            {
                Assert.True(FileManager.saveConfigurations(new Dictionary<byte, Configuration> { { 0, config } }, path));
                Configuration back = FileManager.loadConfiguration(path)[0];
                Assert.True(back.equals(config));
                Assert.Equal(config.operationParameters, back.operationParameters);
                Assert.True(Password.isPasswordValid(back, "pw"));
                back.eventGroups[1].priority = 9;
                Assert.False(back.equals(config));
                // A file holding anything but a configuration is refused before its objects are made.
                using (var file = File.Create(path)) new BinaryFormatter().Serialize(file, new Version(1, 0));
                Assert.Throws<SerializationException>(() => FileManager.loadConfiguration(path));
            }
            finally { File.Delete(path); }
        }

        [Theory]
        [InlineData("")]
        [InlineData("ABCDE-FGHJK")]
        [InlineData("AAAAA-BBBBB-CCCCC-DDDDD-EEEEE-FFFFF-GGGGG-HHHHH-JJJJJ-KKKKK")]
        public void RegistrationRefusesAKeyItNeverIssued(string key)
        {
            var code = new SerialCode();
            Assert.False(code.CheckRegistration(key, false, "1234567890"));
            Assert.Equal(LicenseLevel.View, code.getLicLevel());
            string serial = code.GetVolumeSerial("C");
            Assert.Matches("^[0-9]{10}$", serial);
            Assert.Equal(serial, new SerialCode().GetVolumeSerial("C"));
        }
    }
}
