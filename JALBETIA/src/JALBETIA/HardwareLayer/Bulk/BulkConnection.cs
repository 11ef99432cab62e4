using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Forms;
using JALBETIA.HardwareLayer.Bulk.Compile;
using JALBETIA.HardwareLayer.Bulk.Decompile;
using static JALBETIA.HardwareLayer.Bulk.Models.Adresses;
using JALBETIA.ManagerLayer;
using JALBETIA.ManagerLayer.Controllers.EventGroups;
using JALBETIA.ManagerLayer.Models.EventGroups;
using JALBETIA.ManagerLayer.Models.Modules;
using static JALBETIA.ManagerLayer.Models.Modules.ConfigItems;
using JALBETIA.Resources.Languages;
using JALBETIAFirmware;
using EventList = JALBETIA.HardwareLayer.Bulk.Models.EventList;

namespace JALBETIA.HardwareLayer.Bulk
{
    /// <summary>
    /// Implements IAuDevice on top of the BulkUSB entry points declared below. The semaphore, the
    /// module value tables and the timeout values are static, so they are shared by every instance
    /// in the process.
    /// </summary>
    internal class BulkConnection : IAuDevice
    {
        /// <summary>
        /// Sub-command byte passed to _ReadStringv2. LatestEntry (1) starts a walk through the log
        /// and TrailingEntry (2) continues it, as readRTLog1StEntry and readRTLogNextEntry show. A
        /// null reply from either ends the walk.
        /// </summary>
        public enum ReadStringSubCommands
        {
            LatestEntry = 1,
            TrailingEntry
        }

        /// <summary>
        /// Raw values of the CM switch register, decoded by getRealTimeModBusValue for
        /// CM_STATE_SWITCHES. The enum has no Flags attribute, so a single set bit prints its name
        /// while a combination prints as a number: 0x04 gives "STOP", but 0x03 gives "3".
        /// </summary>
        public enum SMTastenStatus
        {
            NA = 0x00,
            ZU = 0x01,
            AUF = 0x02,
            STOP = 0x04,
            RESET = 0x08
        }

        /// <summary>
        /// Timeout handed to USBBULK_SetTimeoutEx after every connect, and restored at the end of
        /// the module update routines. The value is in whatever unit the native call uses.
        /// </summary>
        public static int DefTimeout = 3600000;
        /// <summary>
        /// Timeout that the two module update routines set for the length of their transfers. They
        /// replace it with DefTimeout again when they finish or when their flash phase throws.
        /// </summary>
        public static int DefTimeout_Large = 20000;
        /// <summary>
        /// Size in bytes of one bulk block. readCM_Flash, writeCM_EE_Array and writeCM_Flash_Array
        /// always move exactly this many bytes, and readFlash advances its address by it.
        /// </summary>
        public static int LargeTransferSize = 128;
        /// <summary>
        /// Module value tables, one slot for each CAN id from 0 to 63. readConfigurations fills a
        /// slot through SetDataTables, and writeConfigurations saves the whole array into every
        /// image it builds, so tables from earlier reads travel with later writes.
        /// </summary>
        public static DataTable[][] MyTables = new DataTable[64][];
        /// <summary>
        /// Size of the configuration flash in 16-bit words. readFlash and writeConfigurations work
        /// in bytes, so both use twice this value, 32,768.
        /// </summary>
        public static int V6CFG_WORD_SIZE = 16384;
        /// <summary>
        /// One-slot semaphore. The wrappers take it before their native call and release it on
        /// every exit path, so one native call runs at a time across threads and instances. A
        /// Semaphore is not reentrant: a method that holds the slot must not call another wrapper
        /// that waits on it.
        /// </summary>
        private static Semaphore _pool = new Semaphore(1, 1);
        /// <summary>
        /// Adapter number passed to each native call. It starts at 0, the default for uint. Inside
        /// the class only internalReconnect assigns it, with the value it was passed. The
        /// four-argument SendCommand returns 0 at once when it is 0xFFFF.
        /// </summary>
        public uint DeviceNr;
        public List<Point> mPositionsBackup = new List<Point>();
        /// <summary>
        /// Receiver for status text and hardware events. It may be null, and then logStatus and
        /// changeStatus do nothing.
        /// </summary>
        protected IAuEventsReceiver mHardwareEventReceiver;
        /// <summary>
        /// Serves as the number of operation-parameter bytes (100) that writeConfigurations copies
        /// into the parameter block. It is also the scale for DM delay registers, which are divided
        /// by 100 on read and multiplied by 100 on write.
        /// </summary>
        private const int PARAM_LENGTH = 0x64;
        /// <summary>
        /// USBBULK_Status value for a CAN error or timeout. getConnectionState maps it to
        /// Connection_USBOK_CANERROR, and the retry loops try again on it just as on 0.
        /// readConfigurations also compares the own CAN id against it.
        /// </summary>
        private const int STATUS_ERROR = 0xff;
        private const int STATUS_INITIAL = 0;
        private const int TRACELOG_ENTRIES = 5;
        private const int TRACELOG_ENTRYSIZE = 11;
        private const int TRACELOG_SIZE = 55;
        /// <summary>
        /// Set by setHardwareInfos when a CM reports firmware below 1.2.55, and returned by
        /// isFirmwareOld.
        /// </summary>
        private bool mIsOldVersion;
        /// <summary>
        /// Attempt counter shared by the retry loops. Each loop sets it to 0 before its first
        /// attempt.
        /// </summary>
        private int trycount;
        /// <summary>
        /// Ticks of the last identifyModule call, used to keep calls about two seconds apart.
        /// </summary>
        private long beep;

        /// <summary>
        /// Earliest and latest timestamps seen by readRTLog and readCompleteRTLog. fistTime starts
        /// at construction time and only moves earlier; lastTime starts at the fixed base and only
        /// moves later.
        /// </summary>
        private DateTime fistTime = DateTime.Now;
        private DateTime lastTime = new DateTime(2009, 1, 1, 0, 0, 0);
        /// <summary>
        /// Retry limit read by getCmInfo, MBM_FC03, readFromModuleRW, writeToModule and MBM_FC06.
        /// It starts at 10, but every call to the four-argument SendCommand sets it to 3, so after
        /// the first such command those loops make three attempts.
        /// </summary>
        private int maxtrycount = 10;
        private byte mLoggingLevel = 5;

        /// <summary>
        /// Connects during construction. reconnect opens the adapter when the status is not OK, so
        /// creating the object throws DeviceNotConnectedException when no adapter can be opened.
        /// </summary>
        public BulkConnection(IAuEventsReceiver receiver)
        {
            mHardwareEventReceiver = receiver;
            reconnect();
        }

        ~BulkConnection()
        {
        }

        /// <summary>
        /// Native BulkUSB entry points. Each takes the adapter number first. For most of them the
        /// wrappers judge success by reading USBBULK_Status right after the call, not by the return
        /// value.
        /// </summary>
        [DllImport("BulkUSB", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern uint _CANInfo(uint DeviceId);

        [DllImport("BulkUSB", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern uint _CM_Info(uint DeviceId, byte CanId, IntPtr cminfo);

        [DllImport("BulkUSB", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern uint _CM_ReadTraceLog(uint DeviceId, byte CanId, IntPtr data);

        [DllImport("BulkUSB", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern uint _MBM_FC03(uint DeviceId, byte CanId, byte com, int address);

        [DllImport("BulkUSB", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern uint _MBM_FC04(uint DeviceId, byte CanId, byte com, int address);

        [DllImport("BulkUSB", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern uint _MBM_FC06(uint DeviceId, byte CanId, byte com, ushort address, ushort val);

        [DllImport("BulkUSB", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern uint _MBM_FC07(uint DeviceId, byte CanId, byte com);

        [DllImport("BulkUSB", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern uint _MBM_FC17(uint DeviceId, byte CanId, int address, IntPtr str);

        /// <summary>
        /// Returns a native buffer. MBM_FC20 copies 128 bytes from it and frees it with
        /// FreeHGlobal; a zero pointer means no data.
        /// </summary>
        [DllImport("BulkUSB", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr _MBM_FC20(uint DeviceId, byte CanId, byte IomId, byte type, uint recNr);

        [DllImport("BulkUSB", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern uint _MBM_FC21(uint DeviceId, byte CanId, byte IomId, byte type, uint recNr, ushort len,
            IntPtr buf);

        [DllImport("BulkUSB", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern uint _ModulInfo(uint DeviceId, byte CanId, int address, IntPtr str);

        [DllImport("BulkUSB", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern uint _Read32Konfig_L(uint DeviceId, byte CanId, uint address, IntPtr str);

        [DllImport("BulkUSB", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern uint _ReadDLS_L(uint DeviceId, byte CanId, IntPtr str);

        [DllImport("BulkUSB", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern uint _ReadEE_L(uint DeviceId, byte CanId, uint address, IntPtr str);

        /// <summary>
        /// The two string readers return a BSTR, which the wrappers convert and free with FreeBSTR.
        /// The timestamp is filled through the ref argument.
        /// </summary>
        [DllImport("BulkUSB", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr _ReadString(uint DeviceId, byte CanId, ref uint tstamp);

        [DllImport("BulkUSB", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr _ReadStringv2(uint DeviceId, byte CanId, byte com, ref uint tstamp);

        [DllImport("BulkUSB", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern uint _SendCommand(UInt32 DeviceId, byte CanId, byte com, UInt32 address, UInt32 DataTx);

        [DllImport("BulkUSB", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int _SendReceive1(UInt32 DeviceId, byte DataTx);

        [DllImport("BulkUSB", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern uint _ShowDriverInfo();

        [DllImport("BulkUSB", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern uint _Write32Konfig_L(uint DeviceId, byte CanId, uint address, IntPtr str);

        [DllImport("BulkUSB", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern uint _WriteDLS_L(uint DeviceId, byte CanId, IntPtr str);

        [DllImport("BulkUSB", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern uint _WriteEE_L(uint DeviceId, byte CanId, uint address, IntPtr str);

        [DllImport("BulkUSB", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern uint USBBULK_Close();

        [DllImport("BulkUSB", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern uint USBBULK_CloseEx(uint DevNr);

        [DllImport("BulkUSB", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr USBBULK_Open();

        [DllImport("BulkUSB", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr USBBULK_OpenEx(uint DevNr);

        [DllImport("BulkUSB", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern void USBBULK_SetTimeoutEx(uint Id, int Timeout);

        [DllImport("BulkUSB", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int USBBULK_Status();

        /// <summary>
        /// Stores the tables in the static MyTables slot for the CAN id. Ids above 63 throw
        /// IndexOutOfRangeException.
        /// </summary>
        public static void SetDataTables(byte CanID, DataTable[] tables)
        {
            MyTables[CanID] = tables;
        }

        /// <summary>
        /// Reads address 0x65 (101) in one native call, with no retry and no status check. Returns
        /// false when bit 0 of the reply is set and true otherwise: 0x0003 gives false, 0x0002
        /// gives true. If the reconnect throws, reconnectHoldingSlot frees the slot first.
        /// </summary>
        public bool checkIfModuleIsDrateria(byte CanId, int IomId)
        {
            _pool.WaitOne();
            reconnectHoldingSlot();

            uint ret = _MBM_FC03(DeviceNr, CanId, (byte)IomId, 0x65);
            _pool.Release();

            if ((ret & 0x01) == 0x01)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Empties the device's string log after the user confirms. It reconnects if needed; then,
        /// unless the device is in bootloader mode, it calls ReadString until that returns null and
        /// discards each message. Any exception ends the drain without a message.
        /// </summary>
        public void clearLog(int v, byte canId)
        {
            if (
                MessageBox.Show(strings._DISCARD_NOT_SAVED_LOGS, strings._INFORMATION, MessageBoxButtons.YesNo,
                    MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                try
                {
                    if (getConnectionState() != BulkEnums.USBConnectionStates.Connection_OK)
                    {
                        internalReconnect(DeviceNr);
                    }
                    if (getEMBMode(canId) != BulkEnums.EMBMode.EMBMode_Bootloader)
                    {
                        while (ReadString(canId) != null)
                        {
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// The first Release frees a slot that may still be held; if the semaphore is already free,
        /// Release throws SemaphoreFullException, which is swallowed. The close then runs while
        /// holding the slot.
        /// </summary>
        public void disconnect()
        {
            try
            {
                _pool.Release();
            }
            catch (Exception)
            {
            }
            _pool.WaitOne();
            USBBULK_CloseEx(DeviceNr);
            _pool.Release();
        }

        /// <summary>
        /// Firmware.initializeFirmware replaces the one-byte placeholder arrays with the flash and
        /// EEPROM images for the type. A CM goes through flashControlModule, which uses only the
        /// flash image; every other type goes through flashModule with both images.
        /// </summary>
        public void firmwareUpdate(byte canId, byte moduleId, StandardModuleModel.ModuleType moduleType)
        {
            byte[] firmwareFlash = new byte[1];
            byte[] firmwareEeprom = new byte[1];
            logStatus(strings._INITIALIZE_FIRMWARE);
            Firmware.initializeFirmware((Firmware.ModuleType) moduleType, ref firmwareFlash, ref firmwareEeprom);
            if (moduleType == StandardModuleModel.ModuleType.CM)
                flashControlModule(firmwareFlash, canId);
            else
                flashModule(firmwareFlash, firmwareEeprom, moduleType, canId, moduleId);
            logStatus(moduleType + ": " + moduleId + ": " + strings._FINISHED_FIRMWARE_UPDATE);
        }

        /// <summary>
        /// Updates the control module's own flash. If the module is in Konfig mode it is sent to
        /// its loader; then the method waits, reconnects, erases and writes a fixed address range
        /// word by word, reconnects again and sends JumpToLoader once more.
        /// </summary>
        public void flashControlModule(byte[] firmwareFlash, byte canId)
        {
            Stream mem = new MemoryStream(firmwareFlash);
            Cursor.Current = Cursors.WaitCursor;

            // The byte at offset 0x38 of the image is taken as an absolute start offset, and the
            // stream moves there. With 0x40 at offset 0x38, writing starts at image offset 64.
            // Only offsets 0 to 255 can be reached this way.
            mem.Seek(0x38, SeekOrigin.Begin);
            mem.Seek(mem.ReadByte(), SeekOrigin.Begin);
            if (mem != null)
            {
                BulkEnums.CMINFO m_info = new BulkEnums.CMINFO();
                m_info.FlashSize = 128;
                m_info = getCmInfo(canId);

                //wenn controlmodul im konfigmodus ist, dann erst in den bootloader springen, dann die nächsten schritte machen
                if (readCM_ModeQuick(canId) == BulkEnums.EMBMode.EMBMode_Konfig)
                {
                    try
                    {
                        logStatus(strings._JUMP_TO_BOOTLOADER);
                        SendCommand(canId, BulkEnums.BulkCommands.JumpToLoader, 0, 0);
                    }
                    catch
                    {
                    }
                }

                // Gives the device time to restart into its loader before the reconnect attempts
                // begin.
                Thread.Sleep(5000);

                logStatus(strings._RECONNECT);

                // Calls internalReconnect once a second with no upper limit until it succeeds.
                // Each attempt itself closes the adapter, waits two seconds and reopens it.
                bool reconnectfailied = true;
                for (int i = 0; reconnectfailied; )
                {
                    try
                    {
                        internalReconnect(DeviceNr);
                        reconnectfailied = false;
                    }
                    catch
                    {
                        Thread.Sleep(1000);
                    }
                }

                if (m_info.FlashSize > 4095)
                {
                    m_info.FlashSize = 128;
                }

                // Erase and write cover 0x08003000 up to, but not including, 0x08037000. That is
                // 0x34000 = 212,992 bytes: 208 erase commands at 1,024-byte steps, then 53,248
                // word writes.
                UInt32 flash_end = 0x08037000;

                UInt32 j;

                Application.DoEvents();

                logStatus(strings._START_ERASE_FLASH);
                // Each EraseFlash goes through the four-argument SendCommand, which makes at most
                // three tries and returns without throwing, so an erase failure does not stop this
                // loop.
                for (j = 0x08003000; j < flash_end; j += 1024)
                {
                    SendCommand(canId, BulkEnums.BulkCommands.EraseFlash, 0, j);
                    Application.DoEvents();
                }

                logStatus(strings._ERASE_FLASH_FINISHED);
                Application.DoEvents();

                logStatus(strings._START_WRITE_FLASH);
                // Each 32-bit word is built little-endian from four stream bytes: 01 02 03 04
                // becomes 0x04030201. Past the end of the image a read returns fewer bytes, the
                // rest of the fresh buffer stays 0, and those words are written as zeros.
                for (j = 0x08003000; j < flash_end; j += 4)
                {
                    UInt32 val;

                    byte[] tmp = new byte[4];
                    mem.Read(tmp, 0, tmp.Length);

                    val = tmp[3];
                    val <<= 8;
                    val += tmp[2];
                    val <<= 8;
                    val += tmp[1];
                    val <<= 8;
                    val += tmp[0];

                    // DoEvents keeps the UI drawing during tens of thousands of blocking sends; it
                    // also lets other UI handlers run in between.
                    Application.DoEvents();

                    SendCommand(canId, BulkEnums.BulkCommands.WriteFlash, j, val);
                }

                mem.Close();

                logStatus(strings._WRITE_FLASH_FINISHED);
                Application.DoEvents();

                // If the reconnect after writing fails, the method returns without sending the
                // final JumpToLoader or waiting.
                try
                {
                    logStatus(strings._RECONNECT);
                    internalReconnect(DeviceNr);
                }
                catch
                {
                    Console.WriteLine(@"exception reconect");
                    return;
                }
                try
                {
                    logStatus(strings._JUMP_OUT_OF_BOOTLOADER);
                    // Sent with address 0. The four-argument SendCommand stops after the first
                    // call for JumpToLoader, whatever the reply.
                    SendCommand(canId, BulkEnums.BulkCommands.JumpToLoader,
                        0, 0);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                }

                Thread.Sleep(5000);
            }
        }

        /// <summary>
        /// Picks the update routine by module type: numeric types 7 to 21 and CCC use
        /// updateNewModules, all others updateOldModules. Afterwards it restarts the device at the
        /// adapter's own CAN id, which getCanId reads fresh; that is not necessarily canId.
        /// </summary>
        public void flashModule(byte[] firmwareFlash, byte[] firmwareEeprom, StandardModuleModel.ModuleType moduleType,
            byte canId, byte moduleId, ProgressBar progressBar = null)
        {
            Stream mem = new MemoryStream(firmwareFlash);
            Stream memeeprom = new MemoryStream(firmwareEeprom);
            byte[] tmp = new byte[128];

            mem.Seek(0, SeekOrigin.Begin);
            memeeprom.Seek(0, SeekOrigin.Begin);

            // && binds before ||, so the test reads ((type > 6 && type < 22) || type == CCC).
            if ((int) moduleType > 6 &&
                (int) moduleType < 22 ||
                moduleType == StandardModuleModel.ModuleType.CCC)
            {
                updateNewModules(mem, memeeprom, tmp, canId, moduleId, moduleType, progressBar);
            }
            else
            {
                updateOldModules(mem, memeeprom, tmp, canId, moduleId, moduleType, progressBar);
            }

            restart(getCanId());

            Thread.Sleep(1000);
        }

        /// <summary>
        ///     Bit 0 to 7: can id count, Bit 8 to 15: own can id
        /// </summary>
        /// <returns></returns>
        public byte getCanId()
        {
            // Example: a readCanInfo reply of 0x0302 gives own id 3 here and id count 2 in
            // getCanIdsCount. A reply whose high byte is 0xFF yields 0xFF, which
            // readConfigurations treats as bootloader mode.
            return (byte)(readCanInfo()>>8);
        }

        /// <summary>
        ///     Bit 0 to 7: can id count, Bit 8 to 15: own can id
        /// </summary>
        /// <returns></returns>
        public byte getCanIdsCount()
        {
            return (byte)(readCanInfo() & 0xff);
        }

        /// <summary>
        /// Marshals a CMINFO struct from a native buffer of the struct's size. It retries while the
        /// status is 0 or 0xFF, up to maxtrycount attempts, and reconnects before each attempt when
        /// the status is not OK.
        /// </summary>
        public BulkEnums.CMINFO getCmInfo(byte CanId)
        {
            int status = 0;
            trycount = 0;
            BulkEnums.CMINFO tmp;
            do
            {
                try
                {
                    if (getConnectionState() != BulkEnums.USBConnectionStates.Connection_OK)
                    {
                        internalReconnect(DeviceNr);
                    }
                    IntPtr buf = Marshal.AllocHGlobal(Marshal.SizeOf(typeof (BulkEnums.CMINFO)));
                    _CM_Info(DeviceNr, CanId, buf);
                    tmp = (BulkEnums.CMINFO) Marshal.PtrToStructure(buf, typeof (BulkEnums.CMINFO));
                    Marshal.FreeHGlobal(buf);
                    status = USBBULK_Status();
                    trycount++;
                }
                catch (Exception ex)
                {
                    _pool.Release();
                    throw ex;
                }
                if (status != 0 && status != STATUS_ERROR)
                {
                    break;
                }
                // if we have an error or a timeout do not leave the do loop but try again
            } while (trycount < maxtrycount);

            if (trycount >= maxtrycount)
            {
                _pool.Release();
                throw new Exception("Try counts maxxed out");
            }
            return tmp;
        }

        /// <summary>
        /// Maps the raw adapter status: 1 is OK, 0xFF means USB works but CAN failed, and 0 or any
        /// other value is a USB error. The retry loops accept any status other than 0 and 0xFF, so
        /// a status of 2 ends a loop but still counts as a USB error here.
        /// </summary>
        public BulkEnums.USBConnectionStates getConnectionState()
        {
            int status = USBBULK_Status();
            if (status == 0)
            {
                return BulkEnums.USBConnectionStates.Connection_USB_ERROR;
            }
            if (status == 1)
            {
                return BulkEnums.USBConnectionStates.Connection_OK;
            }
            if (status == 0xFF)
            {
                return BulkEnums.USBConnectionStates.Connection_USBOK_CANERROR;
            }
            return BulkEnums.USBConnectionStates.Connection_USB_ERROR;
        }

        /// <summary>
        /// Keeps the low two bits of the WhichMode reply: a reply of 0x06 gives mode 2. It uses the
        /// four-argument SendCommand, which does not throw when its three tries fail and returns
        /// whatever the last call gave.
        /// </summary>
        public BulkEnums.EMBMode getEMBMode(byte CanId)
        {
            return (BulkEnums.EMBMode) (SendCommand(CanId, BulkEnums.BulkCommands.WhichMode, 0, 0) & 0x03);
        }

        public bool isFirmwareOld()
        {
            return mIsOldVersion;
        }

        /// <summary>
        /// For each module type, the register addresses each live value reads.
        /// getRealTimeModBusValue uses value[0] and, where more are listed, the later entries in
        /// fixed roles. SM and CM share one map, and DM and DMX another; unknown types get an empty
        /// map. A new key must be added here and decoded there.
        /// </summary>
        public Dictionary<ConfigItems.MODULE, int[]> getRealTimeModBusAdresses(StandardModuleModel.ModuleType type)
        {
            Dictionary<ConfigItems.MODULE, int[]> ret;
            switch (type)
            {
                case StandardModuleModel.ModuleType.SM:
                case StandardModuleModel.ModuleType.CM:
                    ret = new Dictionary<ConfigItems.MODULE, int[]>();
                    ret.Add(
                        ConfigItems.MODULE.CM_CONTROL_VOLTAGE, new[] {401});
                    ret.Add(
                        ConfigItems.MODULE.CM_CURRENT_BGU_OPEN,
                        new[] {402});
                    ret.Add(ConfigItems.MODULE.CM_CURRENT_SMOKE_DETECTOR_1,
                        new[] {403});
                    ret.Add(ConfigItems.MODULE.CM_CURRENT_SMOKE_DETECTOR_2,
                        new[] {404});
                    ret.Add(
                        ConfigItems.MODULE.CM_CURRENT_BGU_CLOSE,
                        new[] {405});
                    ret.Add(ConfigItems.MODULE.CM_STATE_SWITCHES,
                        new[] {300});
                    // Alarm, operation, error and notification behaviour all come from register
                    // 200; getRealTimeModBusValue takes a different two-bit field of it for each.
                    ret.Add(
                        ConfigItems.MODULE.CM_ALARM, new[] {200});
                    ret.Add(
                        ConfigItems.MODULE.CM_OPERATION, new[] {200});
                    ret.Add(
                        ConfigItems.MODULE.CM_ERROR, new[] {200});
                    ret.Add(
                        ConfigItems.MODULE.CM_NOTIFICATION_RELAIS_SIGNAL_BEHAVIOUR, new[] {200});
                    // For outputs, 501 is read with FC04 for the line status and 500 with FC03 for
                    // the output state.
                    ret.Add(
                        ConfigItems.MODULE.CM_OUTPUT_ALARM, new[] {501, 500});
                    ret.Add(
                        ConfigItems.MODULE.CM_OUTPUT_WINDOW_OPEN, new[] {501, 500});
                    ret.Add(
                        ConfigItems.MODULE.CM_OUTPUT_OPERATION, new[] {501, 500});
                    ret.Add(
                        ConfigItems.MODULE.CM_OUTPUT_ERROR, new[] {501, 500});
                    return ret;
                case StandardModuleModel.ModuleType.DM:
                case StandardModuleModel.ModuleType.DMX:
                    ret = new Dictionary<ConfigItems.MODULE, int[]>();
                    ret.Add(ConfigItems.MODULE.DM_V_SUPPLY_PLUS,
                        new[] {402});
                    ret.Add(ConfigItems.MODULE.DM_V_SUPPLY_MINUS,
                        new[] {403});
                    ret.Add(
                        ConfigItems.MODULE.DM_CONTROL_VOLTAGE, new[] {401});
                    ret.Add(
                        ConfigItems.MODULE.DM_CLAMP_1_DRIVE_LINE, new[] {405});
                    ret.Add(
                        ConfigItems.MODULE.DM_CLAMP_2_DRIVE_LINE, new[] {406});
                    ret.Add(ConfigItems.MODULE.DM_DRIVE_MONITORING,
                        new[] {404});
                    ret.Add(
                        ConfigItems.MODULE.DM_STATE_SWITCH, new[] {300});
                    ret.Add(
                        ConfigItems.MODULE.DM_STATE_END_POSITION_DRIVE, new[] {300});
                    ret.Add(
                        ConfigItems.MODULE.DM_CYCLES, new[] {0x41A});
                    ret.Add(
                        ConfigItems.MODULE.DM_OUTPUT_CLOSE, new[] {501, 500});
                    ret.Add(
                        ConfigItems.MODULE.DM_OUTPUT_OPEN, new[] {501, 500});
                    ret.Add(
                        ConfigItems.MODULE.DM_DRIVE_LINE, new[] {1000});
                    ret.Add(
                        ConfigItems.MODULE.DM_OPERATION, new[] {200});
                    ret.Add(
                        ConfigItems.MODULE.DM_ERROR, new[] {200});
                    ret.Add(
                        ConfigItems.MODULE.DM_ALARM, new[] {200});
                    return ret;
                case StandardModuleModel.ModuleType.PM:
                    ret = new Dictionary<ConfigItems.MODULE, int[]>();
                    ret.Add(ConfigItems.MODULE.PM_VOLTAGE_POWER_SUPPLY_ONE,
                        new[] {401});
                    ret.Add(ConfigItems.MODULE.PM_VOLTAGE_POWER_SUPPLY_TWO,
                        new[] {406});
                    ret.Add(ConfigItems.MODULE.PM_VOLTAGE_POWER_SUPPLY_THREE,
                        new[] {407});
                    ret.Add(
                        ConfigItems.MODULE.PM_VOLTAGE_BATTERY, new[] {402});
                    ret.Add(
                        ConfigItems.MODULE.PM_VOLTAGE_UNIT, new[] {403});
                    ret.Add(ConfigItems.MODULE.PM_CURRENT_CONTROL_VOLTAGE,
                        new[] {404});
                    ret.Add(ConfigItems.MODULE.PM_CURRENT_BATTERY_CHARGE,
                        new[] {405});
                    ret.Add(
                        ConfigItems.MODULE.PM_TEMPERATURE, new[] {408});
                    ret.Add(
                        ConfigItems.MODULE.PM_STATUS, new[] {200});
                    ret.Add(
                        ConfigItems.MODULE.PM_OPERATION, new[] {200});
                    ret.Add(
                        ConfigItems.MODULE.PM_ERROR, new[] {200});
                    // 0x3E9 (1001) and 0x3EA (1002) are bit-field registers. PM_FUSE_ONE needs
                    // both: bits 0 to 2 of the first and bit 4 of the second.
                    ret.Add(
                        ConfigItems.MODULE.PM_BATTERY_STATE, new[] {0x3E9});
                    ret.Add(
                        ConfigItems.MODULE.PM_POWER_SUPPLY_STATE, new[] {0x3E9});
                    ret.Add(
                        ConfigItems.MODULE.PM_FUSE_ONE, new[] {0x3E9, 0x3EA});
                    ret.Add(
                        ConfigItems.MODULE.PM_FUSE_TWO, new[] {0x3EA});
                    ret.Add(ConfigItems.MODULE.PM_TEMPERATURE_SENSOR,
                        new[] {0x3EA});
                    ret.Add(
                        ConfigItems.MODULE.PM_CONTROL_SYSTEM_VOLTAGE, new[] {0x3EA});
                    ret.Add(ConfigItems.MODULE.PM_CONTROL_CHARGE_CONTROLLER,
                        new[] {0x3EA});
                    ret.Add(ConfigItems.MODULE.PM_POWER_SYSTEM_VOLTAGE,
                        new[] {0x3EA});
                    return ret;
                case StandardModuleModel.ModuleType.WM:
                    ret = new Dictionary<ConfigItems.MODULE, int[]>();
                    ret.Add(
                        ConfigItems.MODULE.WM_RAIN, new[] {300});
                    ret.Add(
                        ConfigItems.MODULE.WM_WIND_FORCE, new[] {406});
                    // 0x3EB (1003) is read for both wind direction keys.
                    ret.Add(
                        ConfigItems.MODULE.WM_MAIN_WIND_DIRECTION, new[] {0x3EB});
                    ret.Add(ConfigItems.MODULE.WM_CURRENT_WIND_DIRECTION,
                        new[] {0x3EB});
                    // The order matters. value[0] is register 160, whose low two bits pick the
                    // active threshold; 438, 442 and 443 are the low, mean and high thresholds
                    // read for that choice.
                    ret.Add(
                        ConfigItems.MODULE.WM_THRESHOLD, new[] {160, 438, 442, 443});
                    ret.Add(
                        ConfigItems.MODULE.WM_OPERATION, new[] {200});
                    ret.Add(
                        ConfigItems.MODULE.WM_ERROR, new[] {200});
                    ret.Add(
                        ConfigItems.MODULE.WM_WIND_LED, new[] {200});
                    ret.Add(
                        ConfigItems.MODULE.WM_RAIN_LED, new[] {200});
                    return ret;
                case StandardModuleModel.ModuleType.RM6:
                    ret = new Dictionary<ConfigItems.MODULE, int[]>();
                    ret.Add(
                        ConfigItems.MODULE.RM_STATE_RESET, new[] {300});
                    ret.Add(
                        ConfigItems.MODULE.RM_CONTROL_VOLTAGE, new[] {401});
                    ret.Add(
                        ConfigItems.MODULE.RM_R1_CYCLES, new[] {551});
                    ret.Add(
                        ConfigItems.MODULE.RM_R2_CYCLES, new[] {552});
                    ret.Add(
                        ConfigItems.MODULE.RM_R3_CYCLES, new[] {553});
                    ret.Add(
                        ConfigItems.MODULE.RM_R4_CYCLES, new[] {554});
                    ret.Add(
                        ConfigItems.MODULE.RM_R5_CYCLES, new[] {555});
                    ret.Add(
                        ConfigItems.MODULE.RM_R6_CYCLES, new[] {556});
                    ret.Add(
                        ConfigItems.MODULE.RM_R1_OUTPUT, new[] {501});
                    ret.Add(
                        ConfigItems.MODULE.RM_R2_OUTPUT, new[] {501});
                    ret.Add(
                        ConfigItems.MODULE.RM_R3_OUTPUT, new[] {501});
                    ret.Add(
                        ConfigItems.MODULE.RM_R4_OUTPUT, new[] {501});
                    ret.Add(
                        ConfigItems.MODULE.RM_R5_OUTPUT, new[] {501});
                    ret.Add(
                        ConfigItems.MODULE.RM_R6_OUTPUT, new[] {501});
                    ret.Add(
                        ConfigItems.MODULE.RM_OPERATION, new[] {200});
                    ret.Add(
                        ConfigItems.MODULE.RM_ERROR, new[] {200});
                    ret.Add(
                        ConfigItems.MODULE.RM_ALARM, new[] {200});
                    return ret;
                case StandardModuleModel.ModuleType.IMK:
                    ret = new Dictionary<ConfigItems.MODULE, int[]>();
                    // 0x960 (2400) is one bit field shared by the first eight IMK keys. Switch
                    // objects 1 to 16 each use their own register, from 0x961 to 0x970.
                    ret.Add(
                        ConfigItems.MODULE.IMK_OUTPUT_FAULT, new[] {0x960});
                    ret.Add(
                        ConfigItems.MODULE.IMK_OUTPUT_SHEV, new[] {0x960});
                    ret.Add(
                        ConfigItems.MODULE.IMK_OUTPUT_SERVICE, new[] {0x960});
                    ret.Add(
                        ConfigItems.MODULE.IMK_OUTPUT_RAIN, new[] {0x960});
                    ret.Add(
                        ConfigItems.MODULE.IMK_INPUT_RAIN, new[] {0x960});
                    ret.Add(ConfigItems.MODULE.IMK_OUTPUT_WIND_THRESHOLD,
                        new[] {0x960});
                    ret.Add(
                        ConfigItems.MODULE.IMK_INPUT_WIND, new[] {0x960});
                    ret.Add(
                        ConfigItems.MODULE.IMK_OUTPUT_WIND_SPEED, new[] {0x960});
                    ret.Add(
                        ConfigItems.MODULE.IMK_SWITCH_OBJECT_1, new[] {0x961});
                    ret.Add(
                        ConfigItems.MODULE.IMK_SWITCH_OBJECT_2, new[] {0x962});
                    ret.Add(
                        ConfigItems.MODULE.IMK_SWITCH_OBJECT_3, new[] {0x963});
                    ret.Add(
                        ConfigItems.MODULE.IMK_SWITCH_OBJECT_4, new[] {0x964});
                    ret.Add(
                        ConfigItems.MODULE.IMK_SWITCH_OBJECT_5, new[] {0x965});
                    ret.Add(
                        ConfigItems.MODULE.IMK_SWITCH_OBJECT_6, new[] {0x966});
                    ret.Add(
                        ConfigItems.MODULE.IMK_SWITCH_OBJECT_7, new[] {0x967});
                    ret.Add(
                        ConfigItems.MODULE.IMK_SWITCH_OBJECT_8, new[] {0x968});
                    ret.Add(
                        ConfigItems.MODULE.IMK_SWITCH_OBJECT_9, new[] {0x969});
                    ret.Add(
                        ConfigItems.MODULE.IMK_SWITCH_OBJECT_10, new[] {0x96A});
                    ret.Add(
                        ConfigItems.MODULE.IMK_SWITCH_OBJECT_11, new[] {0x96B});
                    ret.Add(
                        ConfigItems.MODULE.IMK_SWITCH_OBJECT_12, new[] {0x96C});
                    ret.Add(
                        ConfigItems.MODULE.IMK_SWITCH_OBJECT_13, new[] {0x96D});
                    ret.Add(
                        ConfigItems.MODULE.IMK_SWITCH_OBJECT_14, new[] {0x96E});
                    ret.Add(
                        ConfigItems.MODULE.IMK_SWITCH_OBJECT_15, new[] {0x96F});
                    ret.Add(
                        ConfigItems.MODULE.IMK_SWITCH_OBJECT_16, new[] {0x970});
                    return ret;
                case StandardModuleModel.ModuleType.IDM:
                    ret = new Dictionary<ConfigItems.MODULE, int[]>();
                    ret.Add(ConfigItems.MODULE.IDM_V_SUPPLY_PLUS,
                        new[] {402});
                    ret.Add(ConfigItems.MODULE.IDM_V_SUPPLY_MINUS,
                        new[] {403});
                    ret.Add(
                        ConfigItems.MODULE.IDM_CONTROL_VOLTAGE, new[] {401});
                    ret.Add(
                        ConfigItems.MODULE.IDM_CLAMP_1_DRIVE_LINE, new[] {405});
                    ret.Add(
                        ConfigItems.MODULE.IDM_CLAMP_2_DRIVE_LINE, new[] {404});
                    ret.Add(
                        ConfigItems.MODULE.IDM_CONTROL_INPUT_1, new[] {406});
                    ret.Add(
                        ConfigItems.MODULE.IDM_CONTROL_INPUT_2, new[] {407});
                    ret.Add(
                        ConfigItems.MODULE.IDM_STATE_SWITCH, new[] {300});
                    ret.Add(
                        ConfigItems.MODULE.IDM_STATE_END_POSITION_DRIVE, new[] {300});
                    ret.Add(
                        ConfigItems.MODULE.IDM_STATE_LK3, new[] {452});
                    ret.Add(
                        ConfigItems.MODULE.IDM_CURRENT_SPEED, new[] {454});
                    ret.Add(
                        ConfigItems.MODULE.IDM_OPERATION, new[] {200});
                    ret.Add(
                        ConfigItems.MODULE.IDM_ERROR, new[] {200});
                    ret.Add(
                        ConfigItems.MODULE.IDM_ALARM, new[] {200});
                    return ret;
                case StandardModuleModel.ModuleType.MM:
                    ret = new Dictionary<ConfigItems.MODULE, int[]>();
                    // -1 is a placeholder. The MM keys read the hardware clock and never send this
                    // address to the bus.
                    ret.Add(
                        ConfigItems.MODULE.MM_DATETIME_DATE, new[] {-1});
                    ret.Add(
                        ConfigItems.MODULE.MM_DATETIME_TIME, new[] {-1});
                    return ret;
                default:
                    return new Dictionary<ConfigItems.MODULE, int[]>();
            }
        }

        /// <summary>
        /// Reads the registers that getRealTimeModBusAdresses lists for key and turns them into
        /// display values. Measurements become formatted strings and states become localized texts;
        /// flags come back as bools, wind direction as an int, and the active wind threshold as a
        /// two-string array. Each MBM_FC call is a separate bus read, so a case that tests several
        /// bits may read a register several times. Unknown keys give null.
        /// </summary>
        public object getRealTimeModBusValue(byte canId, byte moduleId, ConfigItems.MODULE key, int[] value)
        {
            switch (key)
            {
                case ConfigItems.MODULE.PM_VOLTAGE_BATTERY:
                case ConfigItems.MODULE.PM_VOLTAGE_UNIT:
                case ConfigItems.MODULE.PM_VOLTAGE_POWER_SUPPLY_ONE:
                case ConfigItems.MODULE.PM_VOLTAGE_POWER_SUPPLY_TWO:
                case ConfigItems.MODULE.PM_VOLTAGE_POWER_SUPPLY_THREE:
                case ConfigItems.MODULE.CM_CONTROL_VOLTAGE:
                case ConfigItems.MODULE.DM_V_SUPPLY_PLUS:
                case ConfigItems.MODULE.DM_V_SUPPLY_MINUS:
                case ConfigItems.MODULE.DM_CONTROL_VOLTAGE:
                case ConfigItems.MODULE.DM_CLAMP_1_DRIVE_LINE:
                case ConfigItems.MODULE.DM_CLAMP_2_DRIVE_LINE:
                case ConfigItems.MODULE.DM_DRIVE_MONITORING:
                case ConfigItems.MODULE.IDM_V_SUPPLY_PLUS:
                case ConfigItems.MODULE.IDM_V_SUPPLY_MINUS:
                case ConfigItems.MODULE.IDM_CONTROL_VOLTAGE:
                case ConfigItems.MODULE.IDM_CLAMP_1_DRIVE_LINE:
                case ConfigItems.MODULE.IDM_CLAMP_2_DRIVE_LINE:
                case ConfigItems.MODULE.IDM_CONTROL_INPUT_1:
                case ConfigItems.MODULE.IDM_CONTROL_INPUT_2:
                case ConfigItems.MODULE.RM_CONTROL_VOLTAGE:
                    // Divides by 1000 with one decimal: raw 24000 becomes "24.0 V". The formatting
                    // follows the current culture, so the separator may be a comma.
                    return ToVolt(MBM_FC04(canId, moduleId, value[0]));
                case ConfigItems.MODULE.PM_CURRENT_CONTROL_VOLTAGE:
                case ConfigItems.MODULE.PM_CURRENT_BATTERY_CHARGE:
                    // Same scaling for currents: raw 1500 becomes "1.5 A".
                    return ToAmper(MBM_FC04(canId, moduleId, value[0]));
                // Gives an error when none of bits 0 to 2 of the first register is set. Otherwise
                // the fuse is OK unless bit 4 of the second register is set. Example: first 0x01
                // and second 0x00 give _OK; first 0x00 gives _ERROR_OR_DEFECT whatever the second
                // holds.
                case ConfigItems.MODULE.PM_FUSE_ONE:
                    if ((MBM_FC04(canId, moduleId, value[0]) & 0x01) != 0x01 &&
                        (MBM_FC04(canId, moduleId, value[0]) & 0x02) != 0x02 &&
                        (MBM_FC04(canId, moduleId, value[0]) & 0x04) != 0x04) return strings._ERROR_OR_DEFECT;
                    if ((MBM_FC04(canId, moduleId, value[1]) & 0x10) != 0x10) return strings._OK;
                    return strings._ERROR_OR_DEFECT;
                case ConfigItems.MODULE.PM_FUSE_TWO:
                    // Bits 5, 6, 8, 9 and 12 of 0x3EA each flag one fault; a clear bit means OK.
                    if ((MBM_FC04(canId, moduleId, value[0]) & 0x20) != 0x20) return strings._OK;
                    return strings._ERROR_OR_DEFECT;
                case ConfigItems.MODULE.PM_TEMPERATURE_SENSOR:
                    if ((MBM_FC04(canId, moduleId, value[0]) & 0x40) != 0x40) return strings._OK;
                    return strings._ERROR_OR_DEFECT;
                case ConfigItems.MODULE.PM_CONTROL_SYSTEM_VOLTAGE:
                    if ((MBM_FC04(canId, moduleId, value[0]) & 0x100) != 0x100) return strings._OK;
                    return strings._ERROR;
                case ConfigItems.MODULE.PM_CONTROL_CHARGE_CONTROLLER:
                    if ((MBM_FC04(canId, moduleId, value[0]) & 0x200) != 0x200) return strings._OK;
                    return strings._ERROR;
                case ConfigItems.MODULE.PM_POWER_SYSTEM_VOLTAGE:
                    if ((MBM_FC04(canId, moduleId, value[0]) & 0x1000) != 0x1000) return strings._OK;
                    return strings._MAX_SYSTEM_VOLTAGE;
                // Bit 0 set means OK, and none of bits 0 to 2 set means not available. Bit 1 or 2
                // without bit 0 is an error, so 0x04 gives _ERROR_OR_DEFECT.
                case ConfigItems.MODULE.PM_BATTERY_STATE:
                    if ((MBM_FC04(canId, moduleId, value[0]) & 0x01) == 0x01) return strings._OK;
                    if ((MBM_FC04(canId, moduleId, value[0]) & 0x01) != 0x01 &&
                        (MBM_FC04(canId, moduleId, value[0]) & 0x02) != 0x02 &&
                        (MBM_FC04(canId, moduleId, value[0]) & 0x04) != 0x04) return strings._NA;
                    return strings._ERROR_OR_DEFECT;
                case ConfigItems.MODULE.PM_POWER_SUPPLY_STATE:
                    // Bit 4 of 0x3E9 must be set for the power supply to read as OK.
                    if ((MBM_FC04(canId, moduleId, value[0]) & 0x10) != 0x10) return strings._ERROR_OR_DEFECT;
                    return strings._OK;
                case ConfigItems.MODULE.PM_TEMPERATURE:
                    // Tenths of a degree: raw 235 becomes "23.5 C".
                    return ToCelsius(MBM_FC04(canId, moduleId, value[0]));
                case ConfigItems.MODULE.PM_OPERATION:
                case ConfigItems.MODULE.CM_OPERATION:
                case ConfigItems.MODULE.DM_OPERATION:
                case ConfigItems.MODULE.IDM_OPERATION:
                case ConfigItems.MODULE.RM_OPERATION:
                case ConfigItems.MODULE.WM_OPERATION:
                    // Register 200 packs two-bit fields: bits 0–1 operation, 2–3 error, 4–5 alarm
                    // and 6–7 notification behaviour. Example: 0x24 gives operation 0 (off), error
                    // 1 (on) and alarm 2 (slow flashing).
                    return GetMaStatus((ushort)(MBM_FC03(canId, moduleId, value[0]) & 0x03));
                case ConfigItems.MODULE.PM_STATUS:
                case ConfigItems.MODULE.CM_ALARM:
                case ConfigItems.MODULE.DM_ALARM:
                case ConfigItems.MODULE.IDM_ALARM:
                case ConfigItems.MODULE.RM_ALARM:
                    return GetMaStatus((ushort)((MBM_FC03(canId, moduleId, value[0]) & 0x30) >> 4));
                case ConfigItems.MODULE.PM_ERROR:
                case ConfigItems.MODULE.CM_ERROR:
                case ConfigItems.MODULE.DM_ERROR:
                case ConfigItems.MODULE.IDM_ERROR:
                case ConfigItems.MODULE.RM_ERROR:
                case ConfigItems.MODULE.WM_ERROR:
                    return GetMaStatus((ushort)((MBM_FC03(canId, moduleId, value[0]) & 0x0C) >> 2));
                case ConfigItems.MODULE.CM_CURRENT_BGU_OPEN:
                case ConfigItems.MODULE.CM_CURRENT_SMOKE_DETECTOR_1:
                case ConfigItems.MODULE.CM_CURRENT_SMOKE_DETECTOR_2:
                case ConfigItems.MODULE.CM_CURRENT_BGU_CLOSE:
                    // TouAmper prints the raw value unscaled, followed by " uA".
                    return TouAmper(MBM_FC04(canId, moduleId, value[0]));
                case ConfigItems.MODULE.CM_STATE_SWITCHES:
                    // Cast straight to SMTastenStatus; a value made of several bits prints as a
                    // number, not as names.
                    return ((SMTastenStatus) MBM_FC04(canId, moduleId, value[0])).ToString();
                case ConfigItems.MODULE.CM_NOTIFICATION_RELAIS_SIGNAL_BEHAVIOUR:
                    return GetMaStatus((ushort)((MBM_FC03(canId, moduleId, value[0]) & 0xC0) >> 6));
                case ConfigItems.MODULE.CM_OUTPUT_ALARM:
                case ConfigItems.MODULE.DM_OUTPUT_CLOSE:
                    // Each output pair takes matching two-bit fields from both registers: the line
                    // status from 501 and the state from 500. Alarm and DM close use bits 0–1, the
                    // open keys bits 2–3, operation bits 4–5 and error bits 6–7. A line status of
                    // 2 or 3 is empty text, so the result can begin with a space.
                    return GetMaLineStatus((ushort)(MBM_FC04(canId, moduleId, value[0]) & 0x03)) + " " +
                           GetMaStatus((ushort)(MBM_FC03(canId, moduleId, value[1]) & 0x3));
                case ConfigItems.MODULE.CM_OUTPUT_WINDOW_OPEN:
                case ConfigItems.MODULE.DM_OUTPUT_OPEN:
                    return GetMaLineStatus((ushort)((MBM_FC04(canId, moduleId, value[0]) & 0x0C) >> 2)) + " " +
                           GetMaStatus((ushort)((MBM_FC03(canId, moduleId, value[1]) & 0x0C) >> 2));
                case ConfigItems.MODULE.CM_OUTPUT_OPERATION:
                    return GetMaLineStatus((ushort)((MBM_FC04(canId, moduleId, value[0]) & 0x30) >> 4)) + " " +
                           GetMaStatus((ushort)((MBM_FC03(canId, moduleId, value[1]) & 0x30) >> 4));
                case ConfigItems.MODULE.CM_OUTPUT_ERROR:
                    return GetMaLineStatus((ushort)((MBM_FC04(canId, moduleId, value[0]) & 0xC0) >> 6)) + " " +
                           GetMaStatus((ushort)((MBM_FC03(canId, moduleId, value[1]) & 0xC0) >> 6));
                case ConfigItems.MODULE.DM_STATE_SWITCH:
                case ConfigItems.MODULE.IDM_STATE_SWITCH:
                    return GetTasterStatus(MBM_FC04(canId, moduleId, value[0]));
                case ConfigItems.MODULE.DM_STATE_END_POSITION_DRIVE:
                case ConfigItems.MODULE.IDM_STATE_END_POSITION_DRIVE:
                    return GetEndLageStatus(MBM_FC04(canId, moduleId, value[0]));
                case ConfigItems.MODULE.DM_CYCLES:
                    return MBM_FC04(canId, moduleId, value[0]).ToString();
                case ConfigItems.MODULE.DM_DRIVE_LINE:
                    // Makes up to three reads of register 1000. Values other than 0, 1 and 2 give
                    // an empty string.
                    if (MBM_FC03(canId, moduleId, value[0]) == 0) return strings._OFF;
                    if (MBM_FC03(canId, moduleId, value[0]) == 1) return strings._OPEN;
                    if (MBM_FC03(canId, moduleId, value[0]) == 2) return strings._CLOSE;
                    return "";
                case ConfigItems.MODULE.IDM_STATE_LK3:
                    return MBM_FC04(canId, moduleId, value[0]) + " %";
                case ConfigItems.MODULE.IDM_CURRENT_SPEED:
                    // Dropping the low three bits divides by 8: raw 85 gives "10 mm/s".
                    var speed = MBM_FC04(canId, moduleId, value[0]) >> 3;
                    return speed + " mm/s";
                case ConfigItems.MODULE.RM_STATE_RESET:
                    if (MBM_FC04(canId, moduleId, value[0]) == 0x01) return strings._RESET;
                    // Any value other than 1 reads as the NA name of DMTastenStatus.
                    return BulkEnums.DMTastenStatus.NA.ToString();
                case ConfigItems.MODULE.RM_R1_CYCLES:
                case ConfigItems.MODULE.RM_R2_CYCLES:
                case ConfigItems.MODULE.RM_R3_CYCLES:
                case ConfigItems.MODULE.RM_R4_CYCLES:
                case ConfigItems.MODULE.RM_R5_CYCLES:
                case ConfigItems.MODULE.RM_R6_CYCLES:
                    return MBM_FC04(canId, moduleId, value[0]).ToString();
                case ConfigItems.MODULE.RM_R1_OUTPUT:
                    // Each relay has a two-bit field in register 501, relay n at bits 2(n−1) and
                    // 2(n−1)+1. Only a field value of 1 counts as on, so 2 or 3 read as off.
                    // Example: 0x0404 gives R2 on (bits 2–3 = 01) and R6 on (bits 10–11 = 01).
                    if ((MBM_FC04(canId, moduleId, value[0]) & 0x03) != 0x01) return strings._OFF;
                    return strings._ON;
                case ConfigItems.MODULE.RM_R2_OUTPUT:
                    if (((MBM_FC04(canId, moduleId, value[0]) & 0x0C) >> 2) != 0x01) return strings._OFF;
                    return strings._ON;
                case ConfigItems.MODULE.RM_R3_OUTPUT:
                    if (((MBM_FC04(canId, moduleId, value[0]) & 0x30) >> 4) != 0x01) return strings._OFF;
                    return strings._ON;
                case ConfigItems.MODULE.RM_R4_OUTPUT:
                    if (((MBM_FC04(canId, moduleId, value[0]) & 0xC0) >> 6) != 0x01) return strings._OFF;
                    return strings._ON;
                case ConfigItems.MODULE.RM_R5_OUTPUT:
                    if (((MBM_FC04(canId, moduleId, value[0]) & 0x300) >> 8) != 0x01) return strings._OFF;
                    return strings._ON;
                case ConfigItems.MODULE.RM_R6_OUTPUT:
                    if (((MBM_FC04(canId, moduleId, value[0]) & 0xC00) >> 10) != 0x01) return strings._OFF;
                    return strings._ON;
                case ConfigItems.MODULE.WM_MAIN_WIND_DIRECTION:
                    // Integer division by 8, plus 1, groups the raw value: 0 to 7 gives 1, and 20
                    // gives 3. The result is returned as a boxed int.
                    return MBM_FC04(canId, moduleId, value[0])/8 + 1;
                case ConfigItems.MODULE.WM_CURRENT_WIND_DIRECTION:
                    return MBM_FC04(canId, moduleId, value[0])/8 + 1;
                case ConfigItems.MODULE.WM_WIND_FORCE:
                    // Tenths of m/s: raw 123 gives "12.3 m/s".
                    return (MBM_FC04(canId, moduleId, value[0])/10d).ToString("0.0") + " m/s";
                case ConfigItems.MODULE.WM_THRESHOLD:
                    // The low two bits of register 160 choose which threshold register is read: 0
                    // reads value[1] (438), 1 reads value[2] (442) and 2 reads value[3] (443). The
                    // value 3 returns only the prompt string, not an array. A raw 55 in the chosen
                    // register gives "5.5 m/s".
                    var tmp = MBM_FC03(canId, moduleId, value[0]) & 0x03;
                    switch (tmp)
                    {
                        case 0x00:
                            return new[]
                            {
                                strings._LOW_THRESHOLD, (MBM_FC03(canId, moduleId, value[1])/10d).ToString("0.0") + " m/s"
                            };
                        case 0x01:
                            return new[]
                            {
                                strings._MEAN_THRESHOLD, (MBM_FC03(canId, moduleId, value[2])/10d).ToString("0.0") + " m/s"
                            };
                        case 0x02:
                            return new[]
                            {
                                strings._HIGH_THRESHOLD, (MBM_FC03(canId, moduleId, value[3])/10d).ToString("0.0") + " m/s"
                            };
                        default:
                            return strings._PLEASE_PUT_VALUE;
                    }
                case ConfigItems.MODULE.WM_RAIN:
                    // True only for a raw value of exactly 2.
                    return (MBM_FC04(canId, moduleId, value[0]) == 0x02);
                case ConfigItems.MODULE.WM_RAIN_LED:
                    // The rain LED is bits 8–9 and the wind LED bits 6–7 of register 200; any
                    // nonzero field counts as on.
                    if (((MBM_FC03(canId, moduleId, value[0]) & 0x300) >> 8) != 0)
                    {
                        return strings._ON;
                    }
                    return strings._OFF;
                case ConfigItems.MODULE.WM_WIND_LED:
                    if (((MBM_FC03(canId, moduleId, value[0]) & 0xC0) >> 6) != 0)
                    {
                        return strings._ON;
                    }
                    return strings._OFF;
                case ConfigItems.MODULE.IMK_OUTPUT_FAULT:
                    // Bits 0 to 5 of 0x960 are the IMK outputs, and bits 13 and 14 the rain and
                    // wind inputs.
                    return ((MBM_FC04(canId, moduleId, value[0]) & 0x01) > 0);
                case ConfigItems.MODULE.IMK_OUTPUT_SHEV:
                    return ((MBM_FC04(canId, moduleId, value[0]) & 0x02) > 0);
                case ConfigItems.MODULE.IMK_OUTPUT_SERVICE:
                    return ((MBM_FC04(canId, moduleId, value[0]) & 0x04) > 0);
                case ConfigItems.MODULE.IMK_OUTPUT_RAIN:
                    return ((MBM_FC04(canId, moduleId, value[0]) & 0x08) > 0);
                case ConfigItems.MODULE.IMK_INPUT_RAIN:
                    return ((MBM_FC04(canId, moduleId, value[0]) & 0x2000) > 0);
                case ConfigItems.MODULE.IMK_OUTPUT_WIND_THRESHOLD:
                    return ((MBM_FC04(canId, moduleId, value[0]) & 0x10) > 0);
                case ConfigItems.MODULE.IMK_INPUT_WIND:
                    return ((MBM_FC04(canId, moduleId, value[0]) & 0x4000) > 0);
                case ConfigItems.MODULE.IMK_OUTPUT_WIND_SPEED:
                    return ((MBM_FC04(canId, moduleId, value[0]) & 0x20) > 0);
                case ConfigItems.MODULE.IMK_SWITCH_OBJECT_1:
                case ConfigItems.MODULE.IMK_SWITCH_OBJECT_2:
                case ConfigItems.MODULE.IMK_SWITCH_OBJECT_3:
                case ConfigItems.MODULE.IMK_SWITCH_OBJECT_4:
                case ConfigItems.MODULE.IMK_SWITCH_OBJECT_5:
                case ConfigItems.MODULE.IMK_SWITCH_OBJECT_6:
                case ConfigItems.MODULE.IMK_SWITCH_OBJECT_7:
                case ConfigItems.MODULE.IMK_SWITCH_OBJECT_8:
                case ConfigItems.MODULE.IMK_SWITCH_OBJECT_9:
                case ConfigItems.MODULE.IMK_SWITCH_OBJECT_10:
                case ConfigItems.MODULE.IMK_SWITCH_OBJECT_11:
                case ConfigItems.MODULE.IMK_SWITCH_OBJECT_12:
                case ConfigItems.MODULE.IMK_SWITCH_OBJECT_13:
                case ConfigItems.MODULE.IMK_SWITCH_OBJECT_14:
                case ConfigItems.MODULE.IMK_SWITCH_OBJECT_15:
                case ConfigItems.MODULE.IMK_SWITCH_OBJECT_16:
                    // True when any of bits 0 to 8 is set, the same as (v & 0x1FF) != 0, with up
                    // to nine reads. A value of 0x0200 alone gives false.
                    if ((MBM_FC04(canId, moduleId, value[0]) & 0x01) > 0 ||
                        (MBM_FC04(canId, moduleId, value[0]) & 0x02) > 0 ||
                        (MBM_FC04(canId, moduleId, value[0]) & 0x04) > 0 ||
                        (MBM_FC04(canId, moduleId, value[0]) & 0x08) > 0 ||
                        (MBM_FC04(canId, moduleId, value[0]) & 0x10) > 0 ||
                        (MBM_FC04(canId, moduleId, value[0]) & 0x20) > 0 ||
                        (MBM_FC04(canId, moduleId, value[0]) & 0x40) > 0 ||
                        (MBM_FC04(canId, moduleId, value[0]) & 0x80) > 0 ||
                        (MBM_FC04(canId, moduleId, value[0]) & 0x100) > 0) return true;
                    return false;
                // The clock reply in ticks is added to the fixed base, and one hour is added when
                // that moment falls in daylight saving time on this PC. A reply of 3600 gives the
                // base plus one hour. The output uses the current culture's long date or long time
                // pattern.
                case ConfigItems.MODULE.MM_DATETIME_DATE:
                    var dt_t = readHardwareClock(canId);
                    var dt_basedatetime = new DateTime(2009, 1, 1, 0, 0, 0);
                    var dt_dateTime = new DateTime(dt_basedatetime.Ticks + dt_t);
                    if (TimeZone.CurrentTimeZone.IsDaylightSavingTime(dt_dateTime))
                    {
                        dt_dateTime = dt_dateTime.AddHours(1);
                    }
                    return dt_dateTime.ToLongDateString();
                case ConfigItems.MODULE.MM_DATETIME_TIME:
                    var t_t = readHardwareClock(canId);
                    var t_basedatetime = new DateTime(2009, 1, 1, 0, 0, 0);
                    var t_dateTime = new DateTime(t_basedatetime.Ticks + t_t);
                    if (TimeZone.CurrentTimeZone.IsDaylightSavingTime(t_dateTime))
                    {
                        t_dateTime = t_dateTime.AddHours(1);
                    }
                    return t_dateTime.ToLongTimeString();
                default:
                    return null;
            }
        }

        /// <summary>
        /// Makes a module signal visibly for about 0.9 seconds. It pauses the Modbus thread, reads
        /// register 200, writes it back with its low status fields forced to all ones, waits,
        /// restores the saved value and resumes. A call less than two seconds (20,000,000 ticks)
        /// after the previous one first waits one second.
        /// </summary>
        public void identifyModule(byte canId, byte moduleId, StandardModuleModel.ModuleType type)
        {
            if (DateTime.Now.Ticks - beep < 20000000)
            {
                Thread.Sleep(1000);
            }
            beep = DateTime.Now.Ticks;
            if (getConnectionState() != BulkEnums.USBConnectionStates.Connection_OK)
            {
                internalReconnect(DeviceNr);
            }
            SendCommand(canId, BulkEnums.BulkCommands.MBM_ThreadHold, 0, 0);
            var value = MBM_FC03(canId, moduleId, 200);
            switch (type)
            {
                case StandardModuleModel.ModuleType.DM:
                case StandardModuleModel.ModuleType.DMX:
                case StandardModuleModel.ModuleType.IDM:
                case StandardModuleModel.ModuleType.IMK:
                case StandardModuleModel.ModuleType.WM:
                    // DM, DMX, IDM, IMK and WM keep the top six bits and set the low ten; other
                    // types keep the top ten and set the low six. From 0x1234 this writes 0x13FF
                    // or 0x123F. With both bits of a field set, GetMaStatus would read 3, fast
                    // flashing.
                    var tmp = (ushort) (value & 0xFC00);
                    tmp |= 0x3FF;
                    MBM_FC06(canId, moduleId, 200, tmp);
                    break;
                default:
                    var tmp2 = (ushort) (value & 0xFFC0);
                    tmp2 |= 0x3F;
                    MBM_FC06(canId, moduleId, 200, tmp2);
                    break;
            }
            
            Thread.Sleep(900);
            // Writes back exactly the value read before. An exception between the two writes
            // leaves the forced value in place and the Modbus thread paused.
            MBM_FC06(canId, moduleId, 200, value);
            SendCommand(canId, BulkEnums.BulkCommands.MBM_ThreadGo, 0, 0);
        }

        /// <summary>
        /// Sends JumpToLoader with address 0xFFFFFF, where restart uses 1 and flashControlModule 0,
        /// then waits seven seconds before returning.
        /// </summary>
        public void jumpOutOfBootloader(byte canId)
        {
            SendCommand(canId, BulkEnums.BulkCommands.JumpToLoader, 0xFFFFFF, 0);
            Thread.Sleep(7000);
        }

        /// <summary>
        /// Register read with retry. It reconnects if needed, makes the call, and accepts the
        /// result once the status is neither 0 nor 0xFF, up to maxtrycount attempts. Any exception
        /// is rethrown as a plain Exception carrying only the message, after the slot is released.
        /// readFromModuleRW has the same body.
        /// </summary>
        public ushort MBM_FC03(byte CanId, byte IomId, int address)
        {
            int status = 0;
            // The slot is held for the whole retry loop, and each exit path releases it.
            _pool.WaitOne();
            trycount = 0;
            uint tmp;
            do
            {
                try
                {
                    if (getConnectionState() != BulkEnums.USBConnectionStates.Connection_OK)
                    {
                        internalReconnect(DeviceNr);
                    }
                    tmp = _MBM_FC03(DeviceNr, CanId, IomId, address);
                    status = USBBULK_Status();
                    trycount++;
                }
                catch (Exception ex)
                {
                    _pool.Release();
                    throw new Exception(ex.Message);
                }
                if (status != 0 && status != STATUS_ERROR)
                {
                    break;
                }
                // if we have an error or a timeout do not leave the do loop but try again
            } while (trycount < maxtrycount);

            if (trycount >= maxtrycount)
            {
                _pool.Release();
                throw new Exception("Try counts maxxed out");
            }

            _pool.Release();
            return (ushort) tmp;
        }

        /// <summary>
        /// Single-attempt register read, with no retry. A status of 0xFF throws
        /// "CanError-Timeout1". A status of 0 is not checked, so its reply is returned as it is.
        /// </summary>
        public ushort MBM_FC04(byte CanId, byte IomId, int address)
        {
            _pool.WaitOne();
            reconnectHoldingSlot();
            uint tmp = _MBM_FC04(DeviceNr, CanId, IomId, address);
            if (USBBULK_Status() == STATUS_ERROR)
            {
                _pool.Release();
                throw new Exception("CanError-Timeout1");
            }
            _pool.Release();
            return (ushort) tmp;
        }

        /// <summary>
        /// Reads record recNr of the module's memory area as 128 bytes, or null when the native
        /// side returns no buffer. compareArray uses it to check writes made through MBM_FC21.
        /// </summary>
        public byte[] MBM_FC20(byte CanId, int IomId, StandardModuleModel.ModuleType type, int recNr)
        {
            _pool.WaitOne();
            // Die Kommunikation (USB Datenaustausch) ist unterbrochen. Alle Tasks werden gestoppt.
            try
            {
                if (getConnectionState() != BulkEnums.USBConnectionStates.Connection_OK)
                {
                    internalReconnect(DeviceNr);
                }
                var arr = new byte[128];
                // recNr is cut to ushort and type to its byte value for the native call.
                IntPtr dataArray = _MBM_FC20(DeviceNr, CanId, (byte) IomId, (byte) type, (ushort) recNr);
                if (dataArray == IntPtr.Zero)
                {
                    _pool.Release();
                    return null;
                }
                // Copies exactly 0x80 = 128 bytes, then frees the native buffer. The zero-pointer
                // case above returns before either step.
                Marshal.Copy(dataArray, arr, 0, 0x80);
                Marshal.FreeHGlobal(dataArray);
                _pool.Release();
                return arr;
            }
            catch (Exception ex)
            {
                _pool.Release();
                throw ex;
            }
        }

        /// <summary>
        /// Same decoding as getEMBMode, but through the overload with three tries, which throws
        /// "Try counts maxxed out" instead of returning the last reply.
        /// </summary>
        public BulkEnums.EMBMode readCM_ModeQuick(byte CanId)
        {
            return (BulkEnums.EMBMode) (SendCommand(CanId, BulkEnums.BulkCommands.WhichMode, 0, 0, 3) & 0x03);
        }

        /// <summary>
        /// Walks the whole log: first entry, then TrailingEntry until the native reader returns
        /// null. Messages with text get their timestamp and two spaces in front; empty ones are
        /// kept as empty lines. readRTLog does the same but stops after 26 entries.
        /// </summary>
        public List<string> readCompleteRTLog(byte canId)
        {
            var list = new List<string>();
            EMBMessage tmp = readRTLog1StEntry(canId);
            while (tmp != null)
            {
                var t = tmp.getMessage();
                if (tmp.getMessage() != "")
                {
                    if (tmp.GetDateTime() < fistTime)
                    {
                        fistTime = tmp.GetDateTime();
                    }
                    if (tmp.GetDateTime() > lastTime)
                    {
                        lastTime = tmp.GetDateTime();
                    }
                    t = tmp.GetDateTime() + "  " + t;
                }
                list.Add(t);
                tmp = readRTLogNextEntry(canId);
            }

            return list;
        }

        public Dictionary<byte, Configuration> readConfigurations(bool onlyLocal)
        {
            Dictionary<byte, Configuration> ret = new Dictionary<byte, Configuration>();

            Dictionary<int, List<StandardModuleModel>> moduleList = new Dictionary<int, List<StandardModuleModel>>();
            Dictionary<int, List<EventGroupModel>> groupList = new Dictionary<int, List<EventGroupModel>>();
            Dictionary<int, List<EventList>> eventLists = new Dictionary<int, List<EventList>>();
            Dictionary<int, byte[]> jalbeTiaParameter = new Dictionary<int, byte[]>();
            Dictionary<int, Hashtable> groupTexts = new Dictionary<int, Hashtable>();

            logStatus(strings._CHECK_MODE_FROM_CONNECTED_DEVICE);
            // getCanId gives 0xFF when the adapter cannot report an id. jumpOutOfBootloader on id
            // 0 then waits seven seconds before the id is read again below.
            var canId = getCanId();
            if (canId == STATUS_ERROR)
            {
                //nachdem die can id nich ausgelesen werden kann, befindet sich das Gerät im bootloader modus.
                //Aus diesem wird nun herausgesprungen und es ist so als wäre das Gerät gerade angesteckt worden.
                logStatus(strings._CONNECTED_DEVICE_IS_IN_BOOTLOADER_MODUS);
                logStatus(strings._JUMP_OUT_OF_BOOTLOADER_MODUS);
                jumpOutOfBootloader(0);
            }

            // Range of CAN ids to read. With onlyLocal it is just the own id. Otherwise, with more
            // than one id it runs from 1 up to the count, and with at most one id from 0 to 0.
            // Example: a count of 3 reads ids 1, 2 and 3; a count of 1 reads id 0 only. Each
            // getCanId and getCanIdsCount call is a new native read.
            canId = (byte)(onlyLocal ? getCanId(): getCanIdsCount()>1?(byte)1 : (byte)0);

            logStatus(strings._INVESTIAGE_ALL_CAN_IDS);
            var earlier = (!onlyLocal ? (getCanIdsCount() > 1 ? getCanIdsCount() : (byte)0) : canId);
            for (int i = canId; i <= earlier; i++)
            {
                logStatus(strings._CHECK_MODE_FROM_DEVICE_WITH_CANID + " " + i);
                // Each id's mode is checked before its flash is read. A bootloader or unknown mode
                // ends the whole read with an exception, and nothing is returned.
                var mode = getEMBMode((byte) i);
                if(mode == BulkEnums.EMBMode.EMBMode_Bootloader || mode == BulkEnums.EMBMode.EMBMode_Unknown)
                {
                    logStatus(strings._DEVICE_WITH_CANID + " " + i + " " + strings._IS_IN_BOOTLOADER_MODUS);
                    logStatus(strings._DEVICE_WITH_CANID + " " + i + " " + strings._CAN_NOT_BE_LOADED);
                    logStatus(strings._LOADING_CANCLED);
                    throw new DeviceNotAnsweredException((byte)i);
                }
                logStatus(strings._START_READING_CAN + " " + i + "       ");
                MemoryStream mem = new MemoryStream();
                readFlash(mem, (byte) i);
                logStatus(strings._FLASH_READ_FINISHED);

                var localGroupTexts = new Hashtable();
                var jalbeTiaParams = new byte[0x2EE];
                var localCompleteVals = new DataTable[] { };
                var localEvents = new List<EventList>();
                logStatus(strings._DECOMPILE_READ_FLASH);
                BulkDecompiler.decompileFlash(mem, ref localGroupTexts, ref jalbeTiaParams, ref localCompleteVals, ref localEvents, ref mPositionsBackup, ref mLoggingLevel);
                SetDataTables((byte)i, localCompleteVals);
                // gatherModules queries the bus for the modules present at this id.
                moduleList.Add(i, gatherModules((byte)i));
                eventLists.Add(i, localEvents);
                groupTexts.Add(i, localGroupTexts);
                // Bytes 0x62 and 0x63 both 0xFF mark an unwritten parameter block. The id gets an
                // empty parameter array and default event groups, and the interpretation pass
                // below skips it because groupList already holds it.
                if (jalbeTiaParams[0x62] == 0xFF && jalbeTiaParams[0x63] == 0xFF)
                {
                    jalbeTiaParameter.Add(i, new byte[]{});
                    // Default groups are built from the modules just gathered for this id.
                    groupList.Add(i, Configuration.getDefaultEventGroups(moduleList[i]));
                    logStatus(strings._NEW_CONFIG_FOUND_IN_CAN + " " + i);
                }
                else
                {
                    jalbeTiaParameter.Add(i, jalbeTiaParams);
                }
            }

            // Keeps only the first interpretation failure; later ids are still processed.
            Exception interpretingError = null;
            for (int i = canId; i <= earlier; i++)
            {
                if (!groupList.ContainsKey(i))
                {
                    logStatus(strings._INTERPRET_EG_FROM_CAN + " " + i);
                    var moduleParameters = readModuleParameters(moduleList[i], (byte) i);
                    var modules = moduleList[i];
                    var tmpeg = new List<EventGroupModel>();
                    // What fails here is the interpretation of the lists: that id gets no groups, the
                    // others are read on, and the user is offered to reset the groups.
                    try
                    {
                        fillModules(ref modules, jalbeTiaParameter[i], eventLists[i], moduleParameters, groupTexts[i], i);
                        Decompile.SHEV.detectGroups(ref tmpeg, eventLists[i], moduleList, groupTexts[i], i);
                        Decompile.Vent.detectGroups(ref tmpeg, eventLists[i], moduleList, groupTexts[i], i);
                        Decompile.Weather.detectGroups(ref tmpeg, eventLists[i], moduleList, groupTexts[i], i);
                    }
                    catch (Exception ex)
                    {
                        // Only the first exception is kept; the failing id ends up with an empty
                        // group list.
                        interpretingError = interpretingError ?? ex;
                        tmpeg = new List<EventGroupModel>();
                    }
                    groupList.Add(i, tmpeg);
                }
            }

            // Runs after all ids, so RM surveillance detection sees the modules and lists of every
            // id at once.
            BulkDecompiler.detectRMSurveillance(ref moduleList, eventLists);

            for (int i = canId; i <= earlier; i++)
            {
                // Ids found new carry the empty parameter array set above.
                ret.Add((byte)i, new Configuration(moduleList[i], groupList[i], jalbeTiaParameter[i]));
                logStatus(strings._FINISHING_CONFIG_CAN + " " + i);
            }
            // Thrown only after every configuration is built, and it carries them in
            // configurations. The clock check below is then skipped.
            if (interpretingError != null)
                throw new ConvertToEventGroupsException(strings._EVENT_GROUPS_INTERPRETING_ERROR, interpretingError) { configurations = ret };

            // The master module is the first entry in the own id's list, which gatherModules
            // always makes the MM.
            var masterModule = moduleList[getCanId()][0];
            long hwtime = readHardwareClock(getCanId());
            // The hardware clock passes if it lies within 15 minutes either side of now. Otherwise
            // HARDWARE_CLOCK_DESYNCHRONIZED is raised, with _ON as text when the master module
            // considers daylight saving time and an empty string when it does not.
            // readModuleParameters sets that flag from ReadDLS_L.
            long delta = TimeSpan.TicksPerMinute*15;
            long oldTime = DateTime.Now.Ticks - delta;
            long newTime = DateTime.Now.Ticks + delta;
            DateTime basedatetime = new DateTime(2009, 1, 1, 0, 0, 0);
            DateTime dateTime = new DateTime(basedatetime.Ticks + hwtime);
            if (TimeZone.CurrentTimeZone.IsDaylightSavingTime(dateTime))
            {
                dateTime = dateTime.AddHours(1);
            }
            if (dateTime.Ticks > oldTime && dateTime.Ticks < newTime)
            {
            }
            else
            {
                var summerTime = ((bool)masterModule.specificValues[ConfigItems.MODULE.MM_CONSIDER_DAYLIGHT_SAVING_TIME]) ? strings._ON : "";
                mHardwareEventReceiver?.hardwareEventHappened(
                    AuEvents.HardwareEvents.HARDWARE_CLOCK_DESYNCHRONIZED,summerTime, false);
            }
            
            return ret;
        }

        /// <summary>
        /// Reads the daylight saving block of TimeZones.ByteArraySize bytes. A return of 0 from the
        /// native call leads to one reconnect and one more call. A final status of 0xFF throws
        /// "CanError-Timeout".
        /// </summary>
        public TimeZones ReadDLS_L(byte CanId)
        {
            _pool.WaitOne();
            var arr = new byte[TimeZones.ByteArraySize];
            var status = 0;
            // Die Kommunikation (USB Datenaustausch) ist unterbrochen. Alle Tasks werden gestoppt.
            try
            {
                if (getConnectionState() != BulkEnums.USBConnectionStates.Connection_OK)
                {
                    internalReconnect(DeviceNr);
                }
                IntPtr dataArray = Marshal.AllocHGlobal(TimeZones.ByteArraySize);
                if (_ReadDLS_L(DeviceNr, CanId, dataArray) == 0)
                {
                    internalReconnect(DeviceNr);
                    _ReadDLS_L(DeviceNr, CanId, dataArray);
                }
                Marshal.Copy(dataArray, arr, 0, TimeZones.ByteArraySize);
                Marshal.FreeHGlobal(dataArray);
                status = USBBULK_Status();
            }
            catch (Exception ex)
            {
                _pool.Release();
                throw ex;
            }

            if (status == STATUS_ERROR)
            {
                _pool.Release();
                throw new Exception("CanError-Timeout");
            }
            _pool.Release();
            return new TimeZones(arr);
        }

        /// <summary>
        /// Same retry loop as MBM_FC03. readModuleParameters and readWMParameters use it for
        /// parameter registers.
        /// </summary>
        public ushort readFromModuleRW(byte CanId, byte IomId, int address)
        {
            int status = 0;
            _pool.WaitOne();
            trycount = 0;
            uint tmp;
            do
            {
                try
                {
                    if (getConnectionState() != BulkEnums.USBConnectionStates.Connection_OK)
                    {
                        internalReconnect(DeviceNr);
                    }
                    tmp = _MBM_FC03(DeviceNr, CanId, IomId, address);
                    status = USBBULK_Status();
                    trycount++;
                }
                catch (Exception ex)
                {
                    _pool.Release();
                    throw new Exception(ex.Message);
                }
                if (status != 0 && status != STATUS_ERROR)
                {
                    break;
                }
                // if we have an error or a timeout do not leave the do loop but try again
            } while (trycount < maxtrycount);

            if (trycount >= maxtrycount)
            {
                _pool.Release();
                throw new Exception("Try counts maxxed out");
            }

            _pool.Release();
            return (ushort) tmp;
        }

        /// <summary>
        /// The device reply counts whole seconds from the 2009-01-01 base and is returned in ticks.
        /// The multiply is done in long, so the largest uint value still fits. 86,400 gives
        /// 864,000,000,000 ticks, which is 2009-01-02 00:00.
        /// </summary>
        public long readHardwareClock(byte canId)
        {
            uint tmp = SendCommand(canId, BulkEnums.BulkCommands.CM_GetTime, 0, 0);
            var basedatetime = new DateTime(2009, 1, 1, 0, 0, 0);

            return tmp*10000000L;
        }

        /// <summary>
        /// Returns the raw CM_GetServTime reply without conversion; writeMaintenanceDate sends the
        /// value back.
        /// </summary>
        public uint readMaintenanceDate(byte canId)
        {
            return SendCommand(canId, BulkEnums.BulkCommands.CM_GetServTime, 0, 0);
        }

        public List<string> readRTLog(byte canId)
        {
            var list = new List<string>();
            EMBMessage tmp = readRTLog1StEntry(canId);
            // Stops after 26 entries, or earlier at a null reply.
            for (int i = 0; tmp != null && i < 26; i++)
            {
                var t = tmp.getMessage();
                if (tmp.getMessage() != "")
                {
                    if (tmp.GetDateTime() < fistTime)
                    {
                        fistTime = tmp.GetDateTime();
                    }
                    if (tmp.GetDateTime() > lastTime)
                    {
                        lastTime = tmp.GetDateTime();
                    }
                    t = tmp.GetDateTime() + "  " + t;
                }
                list.Add(t);
                tmp = readRTLogNextEntry(canId);
            }

            return list;
        }

        public EMBMessage readRTLog1StEntry(byte CanId)
        {
            return ReadStringv2(CanId, ReadStringSubCommands.LatestEntry);
        }

        public EMBMessage readRTLogNextEntry(byte CanId)
        {
            return ReadStringv2(CanId, ReadStringSubCommands.TrailingEntry);
        }

        /// <summary>
        /// Single-command log reader. Each call returns the next message, or null when none is
        /// left, and clearLog relies on that null to stop. Newlines become CRLF for display.
        /// </summary>
        public EMBMessage ReadString(byte CanId)
        {
            _pool.WaitOne();
            // Die Kommunikation (USB Datenaustausch) ist unterbrochen. Alle Tasks werden gestoppt.
            try
            {
                if (getConnectionState() != BulkEnums.USBConnectionStates.Connection_OK)
                {
                    internalReconnect(DeviceNr);
                }
                uint timestamp = 0;
                // The timestamp comes back through the ref argument and goes into the EMBMessage
                // together with the text.
                IntPtr intPtr = _ReadString(DeviceNr, CanId, ref timestamp);
                if (intPtr == IntPtr.Zero)
                {
                    _pool.Release();
                    return null;
                }
                string ret = Marshal.PtrToStringBSTR(intPtr);
                Marshal.FreeBSTR(intPtr);
                ret = ret.Replace("\n", "\r\n");
                var m = new EMBMessage(ret, timestamp);
                _pool.Release();
                return m;
            }
            catch (Exception ex)
            {
                _pool.Release();
                throw ex;
            }
        }

        /// <summary>
        /// Opens the adapter only when the status is not OK; a working link is left alone. The slot
        /// is held only around the open. The timeout is set on adapter 0, as in internalReconnect,
        /// while SetTimeout uses DeviceNr.
        /// </summary>
        public void reconnect()
        {
            if (getConnectionState() != BulkEnums.USBConnectionStates.Connection_OK)
            {
                _pool.WaitOne();
                IntPtr hUSB = USBBULK_OpenEx(DeviceNr);
                _pool.Release();
                if (hUSB == IntPtr.Zero)
                {
                    throw new DeviceNotConnectedException("Unable to connect to USB BULK device");
                }
                USBBULK_SetTimeoutEx(0, DefTimeout);
            }
        }

        /// <summary>
        /// Resets all modules to factory default settings.
        /// </summary>
        /// <param name="modules"></param>
        public bool resetFactorySetting(byte canId, List<StandardModuleModel> modules)
        {
            // ModulePDUAAdresses maps each type and key to a list of {address, value} pairs, and
            // each pair is written with writeToModule. Types missing from the table are skipped.
            // Afterwards CM_EraseEE goes out through the three-try overload, which throws if all
            // tries fail, and the method waits five seconds. It returns true whenever it
            // completes.
            foreach (var mod in modules)
            {
                if (!ModulePDUAAdresses.ContainsKey(mod.type))
                {
                    continue;
                }
                foreach (var entry in ModulePDUAAdresses[mod.type])
                {
                    foreach (var address in entry.Value)
                    {
                        writeToModule(canId,mod.id,(ushort)address[0],(ushort)address[1]);
                    }
                }
            }
            SendCommand(canId, BulkEnums.BulkCommands.CM_EraseEE, 255, 255, 3);
            Thread.Sleep(5000);
            return true;
        }

        /// <summary>
        /// getRealTimeModBusValue reads output states from register 500, and this writes 0 to it.
        /// Nothing is written in bootloader mode.
        /// </summary>
        public void resetRelais(byte canId, byte moduleId)
        {
            if (getEMBMode(canId) != BulkEnums.EMBMode.EMBMode_Bootloader)
                MBM_FC06(canId, moduleId, 500, 0);
        }

        /// <summary>
        /// JumpToLoader with address 1; jumpOutOfBootloader uses 0xFFFFFF and flashControlModule 0.
        /// </summary>
        public void restart(byte canId)
        {
            SendCommand(canId, BulkEnums.BulkCommands.JumpToLoader, 1, 0);
        }

        /// <summary>
        /// Sets the timeout on DeviceNr, unlike the connect routines, which use adapter 0. The
        /// update routines switch to DefTimeout_Large and back through this method.
        /// </summary>
        public void SetTimeout(int TimeOut)
        {
            _pool.WaitOne();
            USBBULK_SetTimeoutEx(DeviceNr, TimeOut);
            _pool.Release();
        }

        /// <summary>
        /// MBM_ThreadGo and MBM_ThreadHold resume and pause the Modbus thread. writeConfigurations,
        /// identifyModule and the update routines wrap their work in this pair.
        /// </summary>
        public void startModBus(byte canId)
        {
            SendCommand(canId, BulkEnums.BulkCommands.MBM_ThreadGo, 0, 0);
        }

        public void stopModBus(byte canId)
        {
            SendCommand(canId, BulkEnums.BulkCommands.MBM_ThreadHold, 0, 0);
        }

        /// <summary>
        /// Starts teaching on a drive module. It writes 0 to register 489, then polls register 451
        /// every second until bit 15 is set. A helper thread writes 25600 to 484 and 0 to 485 after
        /// 15 seconds; it is aborted as soon as the bit is seen, so if the bit comes first those
        /// writes may never run. The method always returns 0.
        /// </summary>
        public ushort teachIntelligentDriveModuleNew(byte canId, byte moduleId)
        {
            var done = false;
            if (getConnectionState() != BulkEnums.USBConnectionStates.Connection_OK)
            {
                internalReconnect(DeviceNr);
            }
            MBM_FC06(canId, moduleId, 489, 0); // starte einlernung
            var t = new Thread(() =>
            {
                Thread.Sleep(15000);
                MBM_FC06(canId, moduleId, 484, 25600); // end schrittanzahl 
                MBM_FC06(canId, moduleId, 485, 0); //reset start schrittanzahl
                return;
            });
            t.Start();
            while (!done)
            {
                Thread.Sleep(1000);
                // There is no time limit: if the bit never sets, the loop keeps polling.
                done = ((MBM_FC04(canId, moduleId, 451) & 0x8000) == 0x8000);
            }
            t.Abort();
            return 0;
        }

        /// <summary>
        /// Tenths of a degree: raw 235 gives "23.5 C".
        /// </summary>
        public string ToCelsius(ushort val)
        {
            return (val/10d).ToString("0.0") + " C";
        }

        /// <summary>
        /// A ushort has no fraction, so this prints the digits unchanged: 1234 gives "1234 uA".
        /// </summary>
        public string TouAmper(ushort val)
        {
            return val.ToString("0.") + " uA";
        }

        /// <summary>
        /// Frees one slot if one is held, and swallows the SemaphoreFullException thrown when none
        /// is.
        /// </summary>
        public void trySemaphoreRelease()
        {
            try
            {
                _pool.Release();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes one 32-bit value at configuration word position pos; finalSteps passes byte
        /// offsets divided by two.
        /// </summary>
        public uint writeCfg(byte canId, uint pos, uint value)
        {
            return SendCommand(canId, BulkEnums.BulkCommands.CM_WriteCfg, pos, value);
        }

        /// <summary>
        /// Writes exactly 128 bytes from arr at address, so arr must hold at least 128 bytes or
        /// Marshal.Copy throws. A return of 0 leads to one reconnect and one retry. A status of
        /// 0xFF throws "CanError-Timeout". Returns the native result.
        /// </summary>
        public int writeCM_EE_Array(byte CanId, uint address, byte[] arr)
        {
            uint retval = 0;
            int status = 0;
            _pool.WaitOne();
            // Die Kommunikation (USB Datenaustausch) ist unterbrochen. Alle Tasks werden gestoppt.
            try
            {
                if (getConnectionState() != BulkEnums.USBConnectionStates.Connection_OK)
                {
                    internalReconnect(DeviceNr);
                }
                IntPtr dataArray = Marshal.AllocHGlobal(LargeTransferSize);
                Marshal.Copy(arr, 0, dataArray, LargeTransferSize);
                retval = _WriteEE_L(DeviceNr, CanId, address, dataArray);
                if (retval == 0) //retval 0 passiert nur wenn USB anschlag,man den adapter rauszieht
                {
                    internalReconnect(DeviceNr);
                    retval = _WriteEE_L(DeviceNr, CanId, address, dataArray);
                }
                Marshal.FreeHGlobal(dataArray);
                status = USBBULK_Status();
            }
            catch (Exception ex)
            {
                _pool.Release();
                throw ex;
            }
            if (status == STATUS_ERROR)
            {
                _pool.Release();
                throw new Exception("CanError-Timeout");
            }
            _pool.Release();
            return (int) retval;
        }

        /// <summary>
        /// Single-byte write through CM_WriteEE. SaveAnlagenParamenter uses it for the bytes after
        /// the last full 128-byte block.
        /// </summary>
        public void writeCM_EE_Value(byte canId, uint pos, uint param)
        {
            SendCommand(canId, BulkEnums.BulkCommands.CM_WriteEE, pos, param);
        }

        /// <summary>
        /// Same steps as writeCM_EE_Array, but the 128-byte block goes to configuration flash
        /// through _Write32Konfig_L. finalSteps calls it with word addresses.
        /// </summary>
        public int writeCM_Flash_Array(byte CanId, uint address, byte[] arr)
        {
            uint retval = 0;
            int status = 0;
            _pool.WaitOne();
            // Die Kommunikation (USB Datenaustausch) ist unterbrochen. Alle Tasks werden gestoppt.
            try
            {
                if (getConnectionState() != BulkEnums.USBConnectionStates.Connection_OK)
                {
                    internalReconnect(DeviceNr);
                }
                IntPtr dataArray = Marshal.AllocHGlobal(LargeTransferSize);
                Marshal.Copy(arr, 0, dataArray, LargeTransferSize);
                retval = _Write32Konfig_L(DeviceNr, CanId, address, dataArray);
                if (retval == 0) //retval 0 passiert nur wenn USB anschlag,man den adapter rauszieht
                {
                    internalReconnect(DeviceNr);
                    retval = _Write32Konfig_L(DeviceNr, CanId, address, dataArray);
                }
                Marshal.FreeHGlobal(dataArray);
                status = USBBULK_Status();
            }
            catch (Exception ex)
            {
                _pool.Release();
                throw ex;
            }
            if (status == STATUS_ERROR)
            {
                _pool.Release();
                throw new Exception("CanError-Timeout");
            }
            _pool.Release();
            return (int) retval;
        }

        /// <summary>
        /// Compiles and writes configurations. The first pass collects, across all configurations,
        /// the CM and SM modules whose notification relay trigger is 1. The second pass builds, per
        /// configuration, the parameter block and a flash image in memory, then writes the block to
        /// EEPROM and the image to flash. With forceOnLocal, only the configuration keyed
        /// forcedCanId is written, and to the adapter's own id; the others are still compiled,
        /// since SHEV group compilation receives all configurations. Returns true unless something
        /// throws.
        /// </summary>
        public bool writeConfigurations(Dictionary<byte, Configuration> configurations, bool onlyParams, bool forceOnLocal = false, byte forcedCanId = 0)
        {
            var sensordisables = new List<ushort>();
            // When the own id is 0, only id 0's Modbus thread is paused; otherwise each
            // configuration's id is paused inside the loop. The restart at the end follows the
            // same rule.
            if (getCanId() == 0)
            {
                stopModBus(0);
            }

            foreach (var configuration in configurations)
            {
                if (getCanId() != 0)
                {
                    stopModBus(configuration.Key);
                }
                foreach (var module in configuration.Value.modules)
                {
                    if (module.type == StandardModuleModel.ModuleType.CM ||
                        module.type == StandardModuleModel.ModuleType.SM)
                    {
                        if (Convert.ToInt16(module.specificValues[ConfigItems.MODULE.CM_NOTIFICATION_RELAIS_TRIGGER]) ==
                            1)
                        {
                            // The key packs CAN id and module id: id 1 with module 65 gives (1 <<
                            // 8) + 65 = 321, or 0x0141. Duplicates are not added.
                            if (!sensordisables.Contains((ushort) ((configuration.Key << 8) + module.id)))
                            {
                                sensordisables.Add((ushort) ((configuration.Key << 8) + module.id));
                            }
                        }
                    }
                }
            }

            foreach (var configuration in configurations)
            {
                if (!forceOnLocal || (forceOnLocal && forcedCanId == configuration.Key))
                {
                    logStatus(strings._START_WRITING_CAN + " " + configuration.Key);
                }
                var ramStream = new MemoryStream();
                // MODCONF_BEGIN plus ten bytes for each module id 0–65; the PM is id 65.
                var progv6CFG = new byte[0x2F8];
                // Indexed by module id from 0 to 65. The compilers fill the entries for their
                // modules, and writeModuleParameter reads them.
                var moduleParameters = new Dictionary<ConfigItems.MODULE, object>[66];
                // List 1 exists from the start. setDriveLineNotificationEntries adds entries
                // before module compilation, and gatherModuleHash later appends to eventLists[0].
                var eventLists = new List<EventList>{new EventList(1)};
                ListHelper.setDriveLineNotificationEntries(configuration.Value.modules, ref eventLists, configuration.Key);
                // The 760-byte block starts all 0xFF, so every byte no compiler step sets stays
                // 0xFF.
                for (int i = 0; i < 0x2F8; i++)
                {
                    progv6CFG[i] = 0xFF;
                }
                // The first 100 bytes come from operationParameters, which must hold at least 100
                // bytes. Byte 66 is then replaced by the module count minus 3, so 8 modules store
                // 5.
                for (int i = 0; i < PARAM_LENGTH; i++)
                {
                    progv6CFG[i] = configuration.Value.operationParameters[i];

                    if (i == 66)
                    {
                        progv6CFG[i] = (byte)(configuration.Value.modules.Count - 3);
                    }
                }
                if (!forceOnLocal || (forceOnLocal && forcedCanId == configuration.Key))
                {
                    logStatus(strings._WRITING_MODULES_TO_CAN + " " + configuration.Key);
                }
                var localTexts = new Hashtable();
                // Each module type has its own compiler writing into the shared block, texts and
                // lists. The PM compiler gets no block, and types not listed compile nothing.
                foreach (var module in configuration.Value.modules)
                {
                    switch (module.type)
                    {
                        case StandardModuleModel.ModuleType.SM:
                        case StandardModuleModel.ModuleType.CM:
                            Compile.CMSM.compile((SensorModule) module, ref progv6CFG, ref localTexts, ref eventLists);
                            break;
                        case StandardModuleModel.ModuleType.DM:
                        case StandardModuleModel.ModuleType.DMX:
                            Compile.DM.compile((DriveModule) module, ref progv6CFG, ref moduleParameters, ref localTexts);
                            break;
                        case StandardModuleModel.ModuleType.PM:
                            Compile.PM.compile((PowerModule) module, ref moduleParameters, ref eventLists, ref localTexts);
                            break;
                        case StandardModuleModel.ModuleType.WM:
                            Compile.WM.compile((WeatherModule) module, ref progv6CFG, ref moduleParameters, ref localTexts);
                            break;
                        case StandardModuleModel.ModuleType.RM6:
                            Compile.RM.compile((RelaisModule) module, ref progv6CFG,  ref localTexts);
                            break;
                        case StandardModuleModel.ModuleType.IDM:
                            Compile.IDM.compile((IntelligentDriveModule) module, ref progv6CFG, ref moduleParameters, ref localTexts);
                            break;
                        case StandardModuleModel.ModuleType.MM:
                            Compile.MM.compile((MetaModule) module, ref progv6CFG, ref localTexts, ref eventLists);
                            break;
                    }
                }
                if (!forceOnLocal || (forceOnLocal && forcedCanId == configuration.Key))
                {
                    // Module registers are written directly here, before the image; with
                    // forceOnLocal they go to the own id.
                    writeModuleParameter(configuration.Value.modules, moduleParameters,
                        (forceOnLocal) ? getCanId() : configuration.Key);
                }
                // Runs after module compilation and before the groups. It appends timer lists to
                // eventLists and returns the timer map that SHEV group compilation takes.
                var groupTexts = gatherModuleHash(eventLists, configuration.Value.modules);
                if (!forceOnLocal || (forceOnLocal && forcedCanId == configuration.Key))
                {
                    logStatus(strings._COMPILING_LISTS_CAN + " " + configuration.Key);
                }
                foreach (var group in configuration.Value.eventGroups)
                {
                    switch (group.type)
                    {
                        case EventGroupController.Type.SHEV:
                            // SHEV groups receive every configuration, while Vent and Weather
                            // groups receive only their own.
                            Compile.SHEV.insertGroup((EventGroupModel.SHEV)group, eventLists, configurations,
                                ref localTexts, groupTexts, configuration.Key);
                            break;
                        case EventGroupController.Type.VENT:
                            Compile.Vent.insertGroup((EventGroupModel.Vent)group, eventLists, configuration.Value, ref localTexts);
                            break;
                        case EventGroupController.Type.WEATHER:
                            Compile.Weather.insertGroup((EventGroupModel.Weather)group, eventLists, configuration.Value, ref localTexts);
                            break;
                    }
                }
                // The log filter defaults to 5. An MM value other than 5 is saved as it is, while
                // 5, or no MM at all, is saved as 2: level 3 saves 3.
                byte logfilter = 5;
                foreach (var module in configuration.Value.modules)
                {
                    if (module.type == StandardModuleModel.ModuleType.MM && module.specificValues.ContainsKey(ConfigItems.MODULE.MM_LOGFILTER))
                    {
                        logfilter =
                            (byte)((int)((MetaModule.LogLevel)module.specificValues[ConfigItems.MODULE.MM_LOGFILTER]).logLevel);
                    }
                }
                // Surveillance entries are built from the sensordisables gathered over all
                // configurations in the first pass.
                Compile.SHEV.insertSurveillance(sensordisables, configurations, ref eventLists, configuration.Key);
                BulkCompiler.addRMSurveillance(configurations, ref eventLists, configuration.Key);
                // The checksum is computed after every block byte is set and before the block goes
                // into the image.
                BulkCompiler.calculateChecksum(ref progv6CFG);
                // The sections are written in this fixed order. readFlash reads the text,
                // additional data, module parameter and module value sections back in the same
                // order, after the event lists.
                BulkCompiler.SaveProperties(ramStream, (logfilter != 5) ? logfilter : (byte)2);
                BulkCompiler.saveEventLists(ramStream, eventLists);
                BulkCompiler.SaveTexte(ramStream, localTexts);
                BulkCompiler.SaveAdditionalData(ramStream, mPositionsBackup);
                BulkCompiler.SaveAdditionalModulParams(ramStream, progv6CFG); //should also contains PM params
                // All 64 slots of MyTables go into every configuration's image, not only this
                // id's.
                BulkCompiler.SaveModuleVals(ramStream, MyTables);
                if (!forceOnLocal || (forceOnLocal && forcedCanId == configuration.Key))
                {
                    ramStream.Seek(0, SeekOrigin.Begin);
                    // The image is cut to 32,768 bytes (V6CFG_WORD_SIZE × 2); anything beyond that
                    // is dropped.
                    var MemArray = new byte[V6CFG_WORD_SIZE*2];
                    var ByteCnt = (int) ramStream.Length;
                    if (ByteCnt > MemArray.Length)
                    {
                        ByteCnt = MemArray.Length;
                    }
                    ramStream.Read(MemArray, 0, ByteCnt);
                    logStatus(strings._START_WRITING_CONFIG_TO_CAN + " " + configuration.Key);
                    // The EEPROM parameter block is written first, then the flash image through
                    // finalSteps. Both go to the own id when forceOnLocal is set.
                    SaveAnlagenParamenter((forceOnLocal) ? getCanId() : configuration.Key, progv6CFG);
                    finalSteps((forceOnLocal) ? getCanId() : configuration.Key, ramStream, ByteCnt, MemArray);
                    ramStream.Close();
                    ramStream.Dispose();
                }
            }
            if (getCanId() == 0)
            {
                startModBus(0);
            }
            else
            {
                foreach (var configuration in configurations)
                {
                    // Resumes each configuration's id, matching the per-id pause in the first
                    // pass.
                    startModBus(configuration.Key);
                }
            }
            return true;
        }

        /// <summary>
        /// Writes the daylight saving block. It allocates 128 bytes and copies
        /// TimeZones.ByteArraySize into them, so that size must not exceed 128. The reconnect and
        /// retry on a 0 return and the 0xFF status check work as in writeCM_EE_Array.
        /// </summary>
        public int WriteDLS_L(byte CanId, TimeZones tzs)
        {
            uint retval = 0;
            int status = 0;
            _pool.WaitOne();
            // Die Kommunikation (USB Datenaustausch) ist unterbrochen. Alle Tasks werden gestoppt.
            try
            {
                if (getConnectionState() != BulkEnums.USBConnectionStates.Connection_OK)
                {
                    internalReconnect(DeviceNr);
                }
                IntPtr dataArray = Marshal.AllocHGlobal(LargeTransferSize);
                Marshal.Copy(tzs.GetBytes(), 0, dataArray, TimeZones.ByteArraySize);
                retval = _WriteDLS_L(DeviceNr, CanId, dataArray);
                if (retval == 0) //retval 0 passiert nur wenn USB anschlag,man den adapter rauszieht
                {
                    internalReconnect(DeviceNr);
                    retval = _WriteDLS_L(DeviceNr, CanId, dataArray);
                }
                Marshal.FreeHGlobal(dataArray);
                status = USBBULK_Status();
            }
            catch (Exception ex)
            {
                _pool.Release();
                throw ex;
            }
            if (status == STATUS_ERROR)
            {
                _pool.Release();
                throw new Exception("CanError-Timeout");
            }
            _pool.Release();
            return (int) retval;
        }

        /// <summary>
        /// Sent to the adapter's own CAN id, with the value cut to 32 bits.
        /// </summary>
        public void writeHardwareClock(long datetime)
        {
            uint rcvdate = SendCommand(getCanId(), BulkEnums.BulkCommands.CM_SetTime, 0, (uint) datetime);
        }

        /// <summary>
        /// The new date is cut to 32 bits; readMaintenanceDate returns the stored value.
        /// </summary>
        public void writeMaintenanceDate(byte canId, long newDate)
        {
            SendCommand(canId, BulkEnums.BulkCommands.CM_SetServTime, 0, (uint) newDate);
        }

        /// <summary>
        /// Public register write with retry, using the same loop as MBM_FC06. resetFactorySetting
        /// and the parameter writers use it.
        /// </summary>
        public ushort writeToModule(byte CanId, byte IomId, ushort address, ushort val)
        {
            int status = 0;
            _pool.WaitOne();
            trycount = 0;
            uint tmp;
            do
            {
                try
                {
                    if (getConnectionState() != BulkEnums.USBConnectionStates.Connection_OK)
                    {
                        internalReconnect(DeviceNr);
                    }
                    tmp = _MBM_FC06(DeviceNr, CanId, IomId, address, val);
                    status = USBBULK_Status();
                    trycount++;
                }
                catch (Exception ex)
                {
                    _pool.Release();
                    throw new Exception(ex.Message);
                }
                if (status != 0 && status != STATUS_ERROR)
                {
                    break;
                }
                // if we have an error or a timeout do not leave the do loop but try again
            } while (trycount < maxtrycount);

            if (trycount >= maxtrycount)
            {
                _pool.Release();
                throw new Exception("Try counts maxxed out");
            }

            _pool.Release();
            return (ushort) tmp;
        }

        /// <summary>
        /// Bits 6 and 7 of the drive state: 0x40 adds E_A_ZU and 0x80 adds E_A_AUF, each with a
        /// space in front, so 0xC0 gives " E_A_ZU E_A_AUF". If neither bit is set the result is NA.
        /// </summary>
        internal string GetEndLageStatus(ushort v)
        {
            var ret = "";
            if ((v & 0xC0) == 0)
            {
                return BulkEnums.DMTastenStatus.NA.ToString();
            }
            if ((v & 0x40) == 0x40)
            {
                ret += " " + BulkEnums.DMTastenStatus.E_A_ZU;
            }
            if ((v & 0x80) == 0x80)
            {
                ret += " " + BulkEnums.DMTastenStatus.E_A_AUF;
            }
            return ret;
        }

        /// <summary>
        /// Line status field: 0 is OK and 1 is short circuit; 2, 3 and any other value give an
        /// empty string.
        /// </summary>
        internal string GetMaLineStatus(ushort v)
        {
            switch (v)
            {
                case 0:
                    return strings._OK;
                case 1:
                    return strings._SHORT_CIRCUIT;
                case 2:
                    break;
                case 3:
                    break;
            }
            return "";
        }

        /// <summary>
        /// Two-bit state to text: 0 off, 1 on, 2 slow flashing, 3 fast flashing; any other value is
        /// empty.
        /// </summary>
        internal string GetMaStatus(ushort v)
        {
            switch (v)
            {
                case 0:
                    return strings._OFF;
                case 1:
                    return strings._ON;
                case 2:
                    return strings._FLASH_SLOW;
                case 3:
                    return strings._FLASH_FAST;
            }
            return "";
        }

        /// <summary>
        /// Each of bits 0 to 5 adds its name with a space in front: 0x05 gives " ZU STOP", and 0
        /// gives NA. Higher bits are ignored.
        /// </summary>
        internal string GetTasterStatus(ushort v)
        {
            var ret = "";
            if ((v & 0x3F) == 0)
            {
                return BulkEnums.DMTastenStatus.NA.ToString();
            }
            if ((v & 0x01) == 0x01)
            {
                ret += " " + BulkEnums.DMTastenStatus.ZU;
            }
            if ((v & 0x02) == 0x02)
            {
                ret += " " + BulkEnums.DMTastenStatus.AUF;
            }
            if ((v & 0x04) == 0x04)
            {
                ret += " " + BulkEnums.DMTastenStatus.STOP;
            }
            if ((v & 0x08) == 0x08)
            {
                ret += " " + BulkEnums.DMTastenStatus.L_L_ZU;
            }
            if ((v & 0x10) == 0x10)
            {
                ret += " " + BulkEnums.DMTastenStatus.L_L_AUF;
            }
            if ((v & 0x20) == 0x20)
            {
                ret += " " + BulkEnums.DMTastenStatus.L_L_STOP;
            }
            return ret;
        }

        /// <summary>
        /// Command send with a caller-chosen number of attempts. It loops while the status is 0 or
        /// 0xFF, up to tries, and throws "Try counts maxxed out" whenever the count reaches tries.
        /// It has none of the slow-reply cut or JumpToLoader and acknowledgement shortcuts of the
        /// four-argument overload.
        /// </summary>
        protected uint SendCommand(byte CanId, BulkEnums.BulkCommands com, uint address, uint DataTx, int tries)
        {
            int status = 0;
            _pool.WaitOne();
            trycount = 0;
            uint retval;
            do
            {
                try
                {
                    if (getConnectionState() != BulkEnums.USBConnectionStates.Connection_OK)
                    {
                        internalReconnect(DeviceNr);
                    }
                    retval = _SendCommand(DeviceNr, CanId, (byte) com, address, DataTx);
                    status = USBBULK_Status();
                    if (status != 0)
                    {
                    }
                    trycount++;
                }
                catch (Exception ex)
                {
                    _pool.Release();
                    throw new Exception(ex.Message);
                }
                if (status != 0 && status != STATUS_ERROR)
                {
                    break;
                }
                // if we have an error or a timeout do not leave the do loop but try again
            } while (trycount < tries);

            if (trycount >= tries)
            {
                _pool.Release();
                throw new Exception("Try counts maxxed out");
            }

            _pool.Release();
            return retval;
        }

        /// <summary>
        /// Default command send; it returns 0 at once for adapter 0xFFFF. Each try: a call lasting
        /// more than 5,800 ms returns 1 at once, and JumpToLoader stops after the first call. A
        /// reply equal to the command code plus one counts as acknowledged. Otherwise the adapter
        /// status decides, and 0 or 0xFF means try again. After the third try it returns the last
        /// reply without throwing.
        /// </summary>
        protected uint SendCommand(byte CanId, BulkEnums.BulkCommands com, uint address, uint DataTx)
        {
            if (DeviceNr == 0xFFFF)
                return 0;
            uint status = 0;
            _pool.WaitOne();
            // Overwrites the shared retry limit on every call, and the other retry loops read it
            // from then on.
            maxtrycount = 3;
            trycount = 0;
            uint retval;
            do
            {
                try
                {
                    if (getConnectionState() != BulkEnums.USBConnectionStates.Connection_OK)
                    {
                        internalReconnect(DeviceNr);
                    }
                    var stop = new Stopwatch();
                    stop.Start();
                    retval = _SendCommand(DeviceNr, CanId, (byte) com, address, DataTx);
                    stop.Stop();
                    // 10000 − 4200 = 5800 ms.
                    if (stop.ElapsedMilliseconds > 10000 - 4200)
                    {
                        // windows timout ist bei 10 sekunden - wir vergeben 4,2 sekunden puffer
                        retval = 1; //negative quittungszeit, kein echter befehl - provoziert timeout im wizard
                        break;
                    }
                    if (com == BulkEnums.BulkCommands.JumpToLoader)
                    {
                        break; //forced drip out here as loader says requested command + 1 and device says nothing
                    }
                    // Example: for a command code of 0x10, a reply of 0x11 counts as acknowledged,
                    // and the status is not read.
                    if (retval == (int) com + 1)
                    {
                        status = retval;
                    }
                    else
                    {
                        status = (uint) USBBULK_Status();
                    }
                    trycount++;
                    if (trycount >= maxtrycount)
                    {
                        break;
                    }
                }
                catch (Exception ex)
                {
                    _pool.Release();
                    throw new Exception(ex.Message);
                }
                // if we have an error or a timeout do not leave the do loop but try again
            } while (status == 0 || status == STATUS_ERROR); // comp answers with AACK or NACK or with requested data
            _pool.Release();
            return retval;
        }

        /// <summary>
        /// Reads the 16-bit count at image offsets 2 and 3 (BitConverter, little-endian on usual
        /// hosts) and restores the stream position afterwards. Bytes 05 00 give 5.
        /// </summary>
        private static ushort getListCount(MemoryStream mem)
        {
            var pos = mem.Position;
            mem.Seek(2, SeekOrigin.Begin);
            var bufferNumEntries = new byte[2];
            mem.Read(bufferNumEntries, 0, bufferNumEntries.Length);
            ushort result = BitConverter.ToUInt16(bufferNumEntries, 0);
            mem.Seek(pos, SeekOrigin.Begin);
            return result;
        }

        /// <summary>
        /// Sends CHANGE_STATUS for progress text, where logStatus sends NEW_STATUS. Both do nothing
        /// without a receiver.
        /// </summary>
        private void changeStatus(string message)
        {
            if (mHardwareEventReceiver != null)
                mHardwareEventReceiver.hardwareEventHappened(AuEvents.HardwareEvents.CHANGE_STATUS, message,
                    false);
        }

        /// <summary>
        /// Checks a written record by reading it back and comparing all 128 bytes. Records 0, 1 and
        /// 0x7F0 (2032) always count as matching, and so does a null read-back, so only a record
        /// that can be read and differs fails. arr must hold 128 bytes.
        /// </summary>
        private bool compareArray(byte[] arr, byte canId, byte moduleId, StandardModuleModel.ModuleType type, int recNr)
        {
            if (recNr == 0 || recNr == 1) return true;
            if (recNr == 0x7F0) return true;
            // Die Kommunikation (USB Datenaustausch) ist unterbrochen. Alle Tasks werden gestoppt.
            var test = MBM_FC20(canId, moduleId, type, recNr);
            if (test != null)
                for (var i = 0; i < 128; i++)
                    if (test[i] != arr[i])
                        return false;
            return true;
        }

        private void fillModules(ref List<StandardModuleModel> modules, byte[] jalbeTiaParameters, List<EventList> eventLists,
            Dictionary<ConfigItems.MODULE, object>[] moduleParameters, Hashtable groupTexts, int localCanId)
        {
            foreach (var module in modules)
            {
                switch (module.type)
                {
                    case StandardModuleModel.ModuleType.SM:
                    case StandardModuleModel.ModuleType.CM:
                        Decompile.CMSM.decompile((SensorModule) module, jalbeTiaParameters, eventLists, groupTexts);
                        break;
                    case StandardModuleModel.ModuleType.DM:
                    case StandardModuleModel.ModuleType.DMX:
                        Decompile.DM.decompile((DriveModule) module, jalbeTiaParameters, moduleParameters, eventLists, groupTexts,
                            localCanId);
                        break;
                    case StandardModuleModel.ModuleType.PM:
                        Decompile.PM.decompile((PowerModule) module, moduleParameters, eventLists, groupTexts);
                        break;
                    case StandardModuleModel.ModuleType.WM:
                        Decompile.WM.decompile((WeatherModule) module, jalbeTiaParameters, moduleParameters, groupTexts);
                        break;
                    case StandardModuleModel.ModuleType.RM6:
                        Decompile.RM.decompile((RelaisModule) module, jalbeTiaParameters, groupTexts);
                        break;
                    case StandardModuleModel.ModuleType.IMK:
                        break;
                    case StandardModuleModel.ModuleType.IDM:
                        Decompile.IDM.decompile((IntelligentDriveModule) module, jalbeTiaParameters, moduleParameters, modules, eventLists, groupTexts,
                            localCanId);
                        break;
                    case StandardModuleModel.ModuleType.TTM:
                        break;
                    case StandardModuleModel.ModuleType.MM:
                        Decompile.MM.decompile((MetaModule) module, jalbeTiaParameters, moduleParameters, groupTexts,
                            eventLists);
                        break;
                    case StandardModuleModel.ModuleType.CCC:
                        break;
                }
            }
        }

        /// <summary>
        /// Writes the image to flash in 128-byte blocks, halving each byte offset into a word
        /// address. Example: end 300 gives endadr 256, so the blocks at bytes 0, 128 and 256 go to
        /// word addresses 0, 64 and 128. The last block takes what the stream still holds, with
        /// zeros past its end.
        /// </summary>
        private void finalSteps(byte canId, MemoryStream mem, int end, byte[] memkonf)
        {
            uint adr;
            var endadr = (uint) end/128*128;
            mem.Seek(0, SeekOrigin.Begin);
            for (adr = 0; adr <= endadr; adr += 128)
            {
                var buffArray = new byte[128];
                mem.Read(buffArray, 0, buffArray.Length);
                writeCM_Flash_Array(canId, adr/2, buffArray);
            }
            for (; adr < end; adr += 4)
            {
                uint val = memkonf[adr];
                val <<= 8;
                val |= memkonf[adr + 1];
                val <<= 8;
                val |= memkonf[adr + 2];
                val <<= 8;
                val |= memkonf[adr + 3];
                val = writeCfg(canId, adr/2, val);
            }
        }

        /// <summary>
        /// Handles each DM, DMX or IDM that has DM_USE_IGNORE_LOCK_INPUT set. It takes a timer from
        /// TimerManager and maps (canId &lt;&lt; 8) + id to it. It adds a new event list with one
        /// function-50 entry naming the module, and adds to list 0 a function-15 entry on that
        /// timer that points to the new list. The cast throws if a matching module lacks the key.
        /// </summary>
        private Hashtable gatherModuleHash(List<EventList> eventlists,
            List<StandardModuleModel> modules)
        {
            var ret = new Hashtable();
            foreach (var mod in modules)
            {
                if ((mod.type == StandardModuleModel.ModuleType.DM || mod.type == StandardModuleModel.ModuleType.DMX || mod.type == StandardModuleModel.ModuleType.IDM) &&
                    (bool) mod.specificValues[ConfigItems.MODULE.DM_USE_IGNORE_LOCK_INPUT])
                {
                    var timer = TimerManager.GetTimer();

                    //emitting "timeout: ..."
                    ret.Add((ushort) ((mod.canId << 8) + mod.id), timer);

                    var eList = new EventList(0);
                    // The new list takes the next free list number, and its index goes into the
                    // list-0 entry below.
                    eList.SetIndex(ListHelper.getNextFreeNumber(eventlists));
                    ListHelper.AddEreignisListe(ref eventlists, eList);
                    var tent = new Models.Entry(0);
                    tent.SetFunktion(50);
                    {
                        var parm = new List<Models.Parameter>();
                        var p = new Models.Parameter(Models.ParamTypeEnum.U16List);
                        var tnos = new ushort[1];
                        // Only modules on CAN id 0 put their id into the list; for other ids the
                        // single slot stays 0.
                        if (mod.canId == 0)
                        {
                            tnos[0] = mod.id;
                        }
                        p.SetValue(tnos);
                        parm.Add(p);
                        tent.SetParams(parm);
                    }
                    eList.addEntry(tent);
                    {
                        //adding "(LIMIT_TIME_EXCEEDED ...)"
                        var tm0 = eventlists[0];
                        var tent2 = new Models.Entry(0);
                        var parm2 = new List<Models.Parameter>();
                        tent2.SetFunktion(15);
                        {
                            var p = new Models.Parameter(Models.ParamTypeEnum.U16Word);
                            p.SetValue((ushort) timer);
                            parm2.Add(p);
                        }
                        tent2.SetParams(parm2);
                        var tevents = new ushort[2];
                        tevents[0] = (ushort) eList.GetIndex();
                        tevents[1] = 0;
                        tent2.SetEreig(tevents);
                        tm0.addEntry(tent2);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Builds the module list for one CAN id. The MM always comes first with id 66. The control
        /// module follows at id 65 if its info reports a type. Then modules 0 to 64 are added in
        /// order until the first one that reports type 0. Each readInfo may throw
        /// ConfigurationCorruptedException.
        /// </summary>
        private List<StandardModuleModel> gatherModules(byte canId)
        {
            var ret = new List<StandardModuleModel>();

            ret.Add(StandardModuleModel.getNewModel(StandardModuleModel.ModuleType.MM, "", 66, canId));

            // die anderen reihen sich dann ein
            BulkEnums.NFO controlModuleInfo = readInfo(canId, 64 + 1); // das steuermodul ist immer 65ig
            // IomTyp is cast directly to ModuleType, so the numbering of that enum must match the
            // module's reported type.
            if (controlModuleInfo.IomTyp != 0) // 0 --> no control module found
            {
                StandardModuleModel m =
                    StandardModuleModel.getNewModel((StandardModuleModel.ModuleType) controlModuleInfo.IomTyp, "", 64 + 1, canId);
                setHardwareInfos(ref m, controlModuleInfo);
                ret.Add(m);
            }
            for (byte module = 0; module < 64 + 1; module++)
            {
                BulkEnums.NFO rInfo = readInfo(canId, module);
                if (rInfo.IomTyp == 0) // 0 --> no module connected anymore
                {
                    break; // end for
                }
                StandardModuleModel m =
                    StandardModuleModel.getNewModel((StandardModuleModel.ModuleType) rInfo.IomTyp, "", module, canId);
                setHardwareInfos(ref m, rInfo);
                ret.Add(m);
            }
            return ret;
        }

        /// <summary>
        /// Closes the adapter, waits two seconds, reopens it and sets the default timeout; a zero
        /// handle throws DeviceNotConnectedException. It does not take the semaphore, so callers
        /// holding the slot can call it; those calling it outside a try use reconnectHoldingSlot.
        /// </summary>
        private void internalReconnect(uint DeviceID)
        {
            Console.WriteLine(@"Reconnect");
            DeviceNr = DeviceID;
            USBBULK_CloseEx(DeviceNr);
            Thread.Sleep(2000); // sleep 2 seconds to possibly free up resources and connections
            IntPtr hUSB = USBBULK_OpenEx(DeviceID);
            if (hUSB == IntPtr.Zero || hUSB == (IntPtr) 0)
            {
                throw new DeviceNotConnectedException("Unable to connect to USB BULK device");
            }
            // The timeout is set on adapter 0, as in reconnect.
            USBBULK_SetTimeoutEx(0, DefTimeout);
        }

        /// <summary>
        /// For callers that hold the slot outside a try: reconnects when the state is not OK, and a
        /// failed reconnect releases the slot before its exception passes on.
        /// </summary>
        private void reconnectHoldingSlot()
        {
            if (getConnectionState() != BulkEnums.USBConnectionStates.Connection_OK)
            {
                try
                {
                    internalReconnect(DeviceNr);
                }
                catch
                {
                    _pool.Release();
                    throw;
                }
            }
        }

        private void logStatus(string message)
        {
            if (mHardwareEventReceiver != null)
                mHardwareEventReceiver.hardwareEventHappened(AuEvents.HardwareEvents.NEW_STATUS, message,
                    false);
        }

        /// <summary>
        /// Private register write with retry, used by identifyModule, resetRelais and
        /// teachIntelligentDriveModuleNew. Its loop and exception behaviour match writeToModule.
        /// </summary>
        private ushort MBM_FC06(byte canId, byte moduleId, ushort address, ushort value)
        {
            int status = 0;
            _pool.WaitOne();
            trycount = 0;
            uint tmp;
            do
            {
                try
                {
                    if (getConnectionState() != BulkEnums.USBConnectionStates.Connection_OK)
                    {
                        internalReconnect(DeviceNr);
                    }
                    tmp = _MBM_FC06(DeviceNr, canId, moduleId, address, value);
                    status = USBBULK_Status();
                    trycount++;
                }
                catch (Exception ex)
                {
                    _pool.Release();
                    throw new Exception(ex.Message);
                }
                if (status != 0 && status != STATUS_ERROR)
                {
                    break;
                }
                // if we have an error or a timeout do not leave the do loop but try again
            } while (trycount < maxtrycount);

            if (trycount >= maxtrycount)
            {
                _pool.Release();
                throw new Exception("Try counts maxxed out");
            }


            _pool.Release();
            return (ushort) tmp;
        }

        /// <summary>
        /// Writes one record of arr.Length bytes (the update routines pass 128) after reconnecting
        /// if needed. It does not take the semaphore and returns the native result. The update
        /// routines check the write with compareArray instead of this value.
        /// </summary>
        private uint MBM_FC21(byte CanId, int IomId, StandardModuleModel.ModuleType type, int recNr, byte[] arr)
        {
            // Die Kommunikation (USB Datenaustausch) ist unterbrochen. Alle Tasks werden gestoppt.
            if (getConnectionState() != BulkEnums.USBConnectionStates.Connection_OK)
            {
                internalReconnect(DeviceNr);
            }
            uint err = 0xff;
            try
            {
                IntPtr buf = Marshal.AllocHGlobal(arr.Length);
                Marshal.Copy(arr, 0, buf, arr.Length);

                err = _MBM_FC21(DeviceNr, CanId, (byte) IomId, (byte) type, (ushort) recNr, (ushort) arr.Length,
                    buf);
            }
            catch (Exception ex)
            {
                _pool.Release();
                throw ex;
            }
            return err; //1 = ok, 2= Bad Response
        }

        /// <summary>
        ///     Bit 0 to 7: can id count, Bit 8 to 15: own can id
        /// </summary>
        private ushort readCanInfo()
        {
            _pool.WaitOne();
            // Die Kommunikation (USB Datenaustausch) ist unterbrochen. Alle Tasks werden gestoppt.
            reconnectHoldingSlot();
            uint tmp = _CANInfo(DeviceNr);
            _pool.Release();
            return (ushort) tmp;
        }

        /// <summary>
        /// Reads 128 bytes of configuration flash at a byte address. A return of 0 leads to one
        /// reconnect and one more read. A status of 0xFF throws "CanError-Timeout".
        /// </summary>
        private byte[] readCM_Flash(byte CanId, uint address)
        {
            _pool.WaitOne();
            var arr = new byte[LargeTransferSize];
            var status = 0;
            // Die Kommunikation (USB Datenaustausch) ist unterbrochen. Alle Tasks werden gestoppt.
            try
            {
                if (getConnectionState() != BulkEnums.USBConnectionStates.Connection_OK)
                {
                    internalReconnect(DeviceNr);
                }
                IntPtr dataArray = Marshal.AllocHGlobal(LargeTransferSize);
                if (_Read32Konfig_L(DeviceNr, CanId, address, dataArray) == 0)
                {
                    internalReconnect(DeviceNr);
                    _Read32Konfig_L(DeviceNr, CanId, address, dataArray);
                }
                Marshal.Copy(dataArray, arr, 0, LargeTransferSize);
                Marshal.FreeHGlobal(dataArray);
                status = USBBULK_Status();
            }
            catch (Exception ex)
            {
                _pool.Release();
                throw ex;
            }

            if (status == STATUS_ERROR)
            {
                _pool.Release();
                throw new Exception("CanError-Timeout");
            }
            _pool.Release();
            return arr;
        }

        private void readFlash(MemoryStream mem, byte canId)
        {
            // Parsing starts at offset 4, after the header whose bytes 2 and 3 hold the list
            // count.
            var pos = 4L; // streamposition, workingPosition(last reading position)
            uint currentList = 0;
            uint listCnt = 0; // currentList if no more lists are there any more
            var FirstText = false;
            var FirstAdditionalData = false;
            var FirstAdditionalModuleParameter = false;
            var FirstAdditionalModuleValues = false;

            for (uint param_address = 0; param_address < V6CFG_WORD_SIZE*2; param_address += (uint) LargeTransferSize)
            {
                var arr = readCM_Flash(canId, param_address);
                mem.Write(arr, 0, arr.Length);
                // The count can only be read once the first block is in the stream, so it is read
                // here.
                if (param_address == 0) listCnt = getListCount(mem); //number of lists in cs 

                if (currentList < listCnt)
                {
                    BulkDecompiler.ReadKonfigListsAsFarAsPossible(mem, ref pos, ref currentList, ref listCnt);
                    if (pos >= 65031)
                    {
                        break;
                    }
                }
                else
                {
                    // After the lists, the four sections are parsed one after another as each flag
                    // gets set. Each helper may need several more blocks before it sets its flag.
                    if (!FirstText)
                    {
                        BulkDecompiler.ReadText(mem, ref pos, ref FirstText);
                    }
                    if (FirstText && !FirstAdditionalData)
                    {
                        BulkDecompiler.ReadAdditionalData(mem, ref pos, ref FirstAdditionalData);
                    }
                    if (FirstText & FirstAdditionalData && !FirstAdditionalModuleParameter)
                    {
                        BulkDecompiler.ReadAdditionalModulParams(mem, ref pos, ref FirstAdditionalModuleParameter);
                    }
                    if (FirstText & FirstAdditionalData & FirstAdditionalModuleParameter && !FirstAdditionalModuleValues)
                    {
                        BulkDecompiler.ReadModuleVals(mem, ref pos, ref FirstAdditionalModuleValues);
                    }
                    // With all four sections found, no more data is read once the stream reaches
                    // past pos and pos is below 32,768.
                    if (FirstText & FirstAdditionalData & FirstAdditionalModuleParameter & FirstAdditionalModuleValues)
                    {
                        if (mem.Length > pos)
                        {
                            if (pos < V6CFG_WORD_SIZE*2)
                                //added 2016, to remove bad extra "FixModuleValues->TeachAll" found on some samples - no real sideeffect assumed
                            {
                                break;
                            }
                        }
                    }
                }
                if (pos >= 1018976350)
                {
                    break;
                }
                if (100.0/(V6CFG_WORD_SIZE*2)*param_address > 100)
                {
                    break;
                }
                changeStatus(Math.Round((decimal) (100.0/(V6CFG_WORD_SIZE*2)*param_address), 2,
                    MidpointRounding.AwayFromZero) + " %");
            }

            changeStatus("100.00 %");
            mem.Seek(0, SeekOrigin.Begin);
        }

        /// <summary>
        /// Reads the info structure for one module through _MBM_FC17. A reply other than 2 throws
        /// ConfigurationCorruptedException, and a status of 0xFF throws "CanError-Timeout". An
        /// IomTyp of 0 in the result means no module.
        /// </summary>
        private BulkEnums.NFO readInfo(byte CanId, int IomId)
        {
            _pool.WaitOne();
            // Die Kommunikation (USB Datenaustausch) ist unterbrochen. Alle Tasks werden gestoppt.
            reconnectHoldingSlot();
            BulkEnums.NFO tmp;
            var status = 0;
            try
            {
                var buf = Marshal.AllocHGlobal(Marshal.SizeOf(typeof (BulkEnums.NFO)));
                var blanc = new BulkEnums.NFO();
                // The buffer is first filled from an empty NFO, so any field the native side
                // leaves untouched reads as the struct's default.
                Marshal.StructureToPtr(blanc, buf, false);
                if (_MBM_FC17(DeviceNr, CanId, IomId, buf) != 2) //2 ist ok
                {
                    throw new ConfigurationCorruptedException();
                }
                tmp = (BulkEnums.NFO) Marshal.PtrToStructure(buf, typeof (BulkEnums.NFO));
                Marshal.FreeHGlobal(buf);
                status = USBBULK_Status();
            }
            catch (Exception ex)
            {
                _pool.Release();
                throw ex;
            }

            if (status == STATUS_ERROR)
            {
                _pool.Release();
                throw new Exception("CanError-Timeout");
            }
            _pool.Release();

            return tmp;
        }

        /// <summary>
        /// Reads the parameter registers of each module into an array indexed by module id, with 67
        /// slots for ids 0 to 66. Types without a case leave their slot null.
        /// </summary>
        private Dictionary<ConfigItems.MODULE, object>[] readModuleParameters(List<StandardModuleModel> modules, byte canId)
        {
            var ret = new Dictionary<ConfigItems.MODULE, object>[67];
            foreach (var module in modules)
            {
                switch (module.type)
                {
                    case StandardModuleModel.ModuleType.MM:
                        ret[module.id] = new Dictionary<ConfigItems.MODULE, object>();
                        ret[module.id].Add(ConfigItems.MODULE.MM_LOGFILTER,
                            new MetaModule.LogLevel((LoggingLevels) mLoggingLevel));
                        module.specificValues[ConfigItems.MODULE.MM_CONSIDER_DAYLIGHT_SAVING_TIME] =
                            ReadDLS_L(canId).getUseDaylightSaving();
                        break;
                    case StandardModuleModel.ModuleType.DM:
                    case StandardModuleModel.ModuleType.DMX:
                        ret[module.id] = new Dictionary<ConfigItems.MODULE, object>();
                        // The division is integer division, done before the decimal cast: raw 250
                        // gives 2, not 2.5. writeModuleParameter multiplies by 100 again.
                        ret[module.id].Add(ConfigItems.MODULE.DM_TURN_DELAY,
                            (decimal) (readFromModuleRW(canId, module.id,
                                ModulePDUAAdresses[StandardModuleModel.ModuleType.DM][
                                    ConfigItems.MODULE.DM_TURN_DELAY][0][0])/PARAM_LENGTH));
                        ret[module.id].Add(ConfigItems.MODULE.DM_ON_DELAY,
                            (decimal) (readFromModuleRW(canId, module.id,
                                ModulePDUAAdresses[StandardModuleModel.ModuleType.DM][
                                    ConfigItems.MODULE.DM_ON_DELAY][0][0])/PARAM_LENGTH));
                        break;
                    case StandardModuleModel.ModuleType.IDM:
                        ret[module.id] = new Dictionary<ConfigItems.MODULE, object>();
                        // Divided as a decimal: raw 1500 gives 1.5.
                        ret[module.id].Add(ConfigItems.MODULE.IDM_HYSTERESE,
                            readFromModuleRW(canId, module.id,
                                ModulePDUAAdresses[StandardModuleModel.ModuleType.IDM][
                                    ConfigItems.MODULE.IDM_HYSTERESE][0][0])/1000m);
                        var lkkUpRaw = readFromModuleRW(canId, module.id,
                                ModulePDUAAdresses[StandardModuleModel.ModuleType.IDM][
                                ConfigItems.MODULE.IDM_STROKE_EVALUATION_PERCENT_1][0][0]);
                        // Percentages are capped at 100: raw 150 gives 100.
                        var lkkUp = lkkUpRaw < 100 ? lkkUpRaw : 100;
                        var lkkDownRaw = readFromModuleRW(canId, module.id,
                                ModulePDUAAdresses[StandardModuleModel.ModuleType.IDM][
                                ConfigItems.MODULE.IDM_STROKE_EVALUATION_PERCENT_2][0][0]);
                        var lkkDown = lkkDownRaw < 100 ? lkkDownRaw : 100;
                        ret[module.id].Add(ConfigItems.MODULE.IDM_STROKE_EVALUATION_PERCENT_1,
                            (decimal) lkkUp);
                        ret[module.id].Add(ConfigItems.MODULE.IDM_STROKE_EVALUATION_PERCENT_2,
                            (decimal) lkkDown);
                        break;
                    case StandardModuleModel.ModuleType.PM:
                        ret[module.id] = new Dictionary<ConfigItems.MODULE, object>();
                        ret[module.id].Add(ConfigItems.MODULE.PM_PME_COUNT,
                            (decimal) readFromModuleRW(canId, module.id,
                                ModulePDUAAdresses[StandardModuleModel.ModuleType.PM][
                                    ConfigItems.MODULE.PM_PME_COUNT][0][0]));
                        // Akku.getAkku rebuilds the battery type from the three registers listed
                        // for PM_BATTERY_TYPE, in that order.
                        var temp =
                            Akku.getAkku(
                                readFromModuleRW(canId, module.id,
                                    ModulePDUAAdresses[StandardModuleModel.ModuleType.PM][
                                        ConfigItems.MODULE.PM_BATTERY_TYPE][0][0]),
                                readFromModuleRW(canId, module.id,
                                    ModulePDUAAdresses[StandardModuleModel.ModuleType.PM][
                                        ConfigItems.MODULE.PM_BATTERY_TYPE][1][0]),
                                readFromModuleRW(canId, module.id,
                                    ModulePDUAAdresses[StandardModuleModel.ModuleType.PM][
                                        ConfigItems.MODULE.PM_BATTERY_TYPE][2][0]));
                        ret[module.id].Add(ConfigItems.MODULE.PM_BATTERY_TYPE, temp);
                        break;
                    case StandardModuleModel.ModuleType.WM:
                        readWMParameters(canId, module, ref ret);
                        break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Like ReadString, but with a sub-command byte that picks the first or the next log entry.
        /// </summary>
        private EMBMessage ReadStringv2(byte CanId, ReadStringSubCommands com)
        {
            _pool.WaitOne();
            // Die Kommunikation (USB Datenaustausch) ist unterbrochen. Alle Tasks werden gestoppt.
            try
            {
                if (getConnectionState() != BulkEnums.USBConnectionStates.Connection_OK)
                {
                    internalReconnect(DeviceNr);
                }
                uint timestamp = 0;
                IntPtr intPtr = _ReadStringv2(DeviceNr, CanId, (byte) com, ref timestamp);
                if (intPtr == IntPtr.Zero)
                {
                    _pool.Release();
                    return null;
                }
                string ret = Marshal.PtrToStringBSTR(intPtr);
                Marshal.FreeBSTR(intPtr);
                ret = ret.Replace("\n", "\r\n");
                var m = new EMBMessage(ret, timestamp);
                _pool.Release();
                return m;
            }
            catch (Exception ex)
            {
                _pool.Release();
                throw ex;
            }
        }

        /// <summary>
        /// Reads the WM registers into the same parameter map that writeWMParameters writes back.
        /// Register 1011 holds the direction indicator, 1012 and 1013 the wind and rain sensor
        /// modes, 438, 442 and 443 the thresholds in tenths, and 160 the selected threshold.
        /// </summary>
        private void readWMParameters(byte canId, StandardModuleModel module,
            ref Dictionary<ConfigItems.MODULE, object>[] moduleParameters)
        {
            moduleParameters[module.id] = new Dictionary<ConfigItems.MODULE, object>();
            moduleParameters[module.id].Add(ConfigItems.MODULE.WM_USE_WIND_DIRECTION_INDICATOR,
                (readFromModuleRW(canId, module.id, 1011) == 0) ? false : true);

            #region wind_sensor

            ushort sensor_mode = readFromModuleRW(canId, module.id, 1012);
            // Wind register: 1 means mode 0 active, 3 means mode 1 active, and anything else means
            // inactive with mode 0. writeWMParameters maps the same way in reverse.
            switch (sensor_mode)
            {
                case 1:
                    moduleParameters[module.id].Add(ConfigItems.MODULE.WM_WIND_SENSOR_MODE, 0);
                    moduleParameters[module.id].Add(ConfigItems.MODULE.WM_WIND_SENSOR_ACTIVE, true);
                    break;
                case 3:
                    moduleParameters[module.id].Add(ConfigItems.MODULE.WM_WIND_SENSOR_MODE, 1);
                    moduleParameters[module.id].Add(ConfigItems.MODULE.WM_WIND_SENSOR_ACTIVE, true);
                    break;
                default:
                    moduleParameters[module.id].Add(ConfigItems.MODULE.WM_WIND_SENSOR_ACTIVE, false);
                    moduleParameters[module.id].Add(ConfigItems.MODULE.WM_WIND_SENSOR_MODE, 0);
                    break;
            }

            #endregion

            #region rain_sensor

            // Rain register: 1 means mode 0 active, 2 means mode 1 active, and anything else means
            // inactive.
            sensor_mode = readFromModuleRW(canId, module.id, 1013);
            switch (sensor_mode)
            {
                case 1:
                    moduleParameters[module.id].Add(ConfigItems.MODULE.WM_RAIN_SENSOR_MODE, 0);
                    moduleParameters[module.id].Add(ConfigItems.MODULE.WM_RAIN_SENSOR_ACTIVE, true);
                    break;
                case 2:
                    moduleParameters[module.id].Add(ConfigItems.MODULE.WM_RAIN_SENSOR_MODE, 1);
                    moduleParameters[module.id].Add(ConfigItems.MODULE.WM_RAIN_SENSOR_ACTIVE, true);
                    break;
                default:
                    moduleParameters[module.id].Add(ConfigItems.MODULE.WM_RAIN_SENSOR_ACTIVE, false);
                    moduleParameters[module.id].Add(ConfigItems.MODULE.WM_RAIN_SENSOR_MODE, 0);
                    break;
            }

            #endregion

            #region wind_threshold
            // Tenths to a decimal: raw 25 gives 2.5.
            moduleParameters[module.id].Add(ConfigItems.MODULE.WM_LOWER_THRESHOLD,
                readFromModuleRW(canId, module.id, 438)/10m);
            moduleParameters[module.id].Add(ConfigItems.MODULE.WM_MIDDLE_THRESHOLD,
                readFromModuleRW(canId, module.id, 442)/10m);
            moduleParameters[module.id].Add(ConfigItems.MODULE.WM_HIGH_THRESHOLD,
                readFromModuleRW(canId, module.id, 443)/10m);
            #endregion

            // Takes the low two bits; 3 is treated like 0.
            switch (readFromModuleRW(canId, module.id, 160) & 3)
            {
                case 1:
                    moduleParameters[module.id].Add(ConfigItems.MODULE.WM_THRESHOLD_SELECTED, 1);
                    break;
                case 2:
                    moduleParameters[module.id].Add(ConfigItems.MODULE.WM_THRESHOLD_SELECTED, 2);
                    break;
                default:
                    moduleParameters[module.id].Add(ConfigItems.MODULE.WM_THRESHOLD_SELECTED, 0);
                    break;
            }
        }

        /// <summary>
        /// Full 128-byte blocks go out through writeCM_EE_Array, and the remaining bytes up to
        /// EEADR_CFGEND one at a time. jalbeTiaParams must reach EEADR_CFGEND.
        /// </summary>
        private void SaveAnlagenParamenter(int CanId, byte[] jalbeTiaParams)
        {
            int i;
            // The loop bound rounds the block length down to a multiple of 128. Buffer.BlockCopy
            // throws if jalbeTiaParams is shorter than i + 128.
            for (i = BulkEnums.EEADR_START;
                i <= (BulkEnums.EEADR_CFGEND - BulkEnums.EEADR_START)/128*128;
                i += 128)
            {
                var tmp = new byte[128];
                Buffer.BlockCopy(jalbeTiaParams, i, tmp, 0, 128);
                writeCM_EE_Array((byte) CanId, (uint) i, tmp);
            }
            // The remaining bytes, up to and including EEADR_CFGEND, go out one CM_WriteEE command
            // each.
            for (; i <= BulkEnums.EEADR_CFGEND; i++)
            {
                writeCM_EE_Value((byte) CanId, (uint) i, jalbeTiaParams[i]);
            }
        }

        /// <summary>
        /// Builds the version, production date and hardware version strings from the info struct
        /// and stores them on the model. The available-firmware text is split on whitespace; only
        /// when it has at least three words are the first and third taken as version and beta.
        /// </summary>
        private void setHardwareInfos(ref StandardModuleModel model, BulkEnums.NFO nfo)
        {
            string tVer = nfo.AppMainVersion + "." + nfo.AppSubVersion1 + "." + nfo.AppSubVersion2;
            var tmp = Firmware.getAvailableFirmwareInfo((Firmware.ModuleType) nfo.IomTyp).Split();
            string availableFirmwareVersion = "";
            string beta = "";
            if (tmp.Length > 2)
            {
                availableFirmwareVersion = tmp[0];
                beta = tmp[2];
            }
            // The production date is joined as day.month.year from the raw struct fields, without
            // zero padding.
            string prodDate = nfo.AppDay + "." + nfo.AppMonth + "." + nfo.AppYear;
            string hwVersion = nfo.HwVer.ToString();
            if (model.type == StandardModuleModel.ModuleType.CM)
            {
                // The parts are compared as numbers: "1.2.9" counts as older than "1.2.55", and
                // "1.10.0" counts as newer. The flag is only ever set, never cleared.
                if (new Version(tVer).CompareTo(new Version(1, 2, 55)) < 0)
                {
                    mIsOldVersion = true;
                }
            }
            model.setHardwareInfos(tVer, availableFirmwareVersion, prodDate, beta, hwVersion);
        }

        /// <summary>
        /// Divides by 1000: raw 1500 gives "1.5 A".
        /// </summary>
        private string ToAmper(ushort val)
        {
            return (val/1000d).ToString("0.0") + " A";
        }

        private string ToVolt(ushort val)
        {
            return (val/1000d).ToString("0.0") + " V";
        }

        /// <summary>
        /// Each phase runs in its own try. An exception in the flash phase restores the timeout and
        /// the Modbus thread and is passed on; one in the EEPROM phase ends that phase silently, and
        /// the closing record 2048 still runs.
        /// </summary>
        private void updateNewModules(Stream flash, Stream eeprom, byte[] arr, byte canId, byte moduleId, StandardModuleModel.ModuleType ty, ProgressBar progressBar = null)
        {
            #region FLASH

            try
            {
                // Die Inhalte den FLASH-Bereichs in den CM schreiben.
                flash.Seek(0, SeekOrigin.Begin);
                // Die Datei parsen.
                var parser = new HexFileParser(new StreamReader(flash));
                // HexFileParser parses the flash image into a 32,768-byte buffer, and
                // calcInvertCRC16 then works up to the highest address the parser saw.
                byte[] buffer = parser.parseFile(32*1024);
                buffer = parser.calcInvertCRC16(buffer, parser.getMaxAddr());
                // Die Max Position bekommen, so kann man bestimmen, was bereits auf dem Modul ist und was nicht überschrieben werden muss. Das geht schneller.
                if (progressBar != null)
                    progressBar.Minimum = 0;
                if (progressBar != null)
                    progressBar.Maximum = 2048 + 5;
                if (progressBar != null)
                    progressBar.Value = 0;
                Application.DoEvents();
                // The longer timeout and the paused Modbus thread last for the whole transfer. The
                // catch below undoes both if the flash phase throws; otherwise they are undone
                // after record 2048.
                SetTimeout(DefTimeout_Large);
                SendCommand(canId, BulkEnums.BulkCommands.MBM_ThreadHold, 0, 0);
                for (int i = 0; i < arr.Length; i++)
                {
                    arr[i] = 0xFF;
                }
                Application.DoEvents();
                // Reads register 101 and writes it back with bit 15 set, through direct native
                // calls with no semaphore, retry or status check. After a one-second wait, record
                // 0 is written as all 0xFF.
                var kurz = _MBM_FC03(DeviceNr, canId, moduleId, 101);
                kurz = (ushort) (kurz | 0x8000);
                kurz = _MBM_FC06(DeviceNr, canId, moduleId, 101, (ushort) kurz);

                Thread.Sleep(1000);
                MBM_FC21(canId, moduleId, ty, 0, arr);
                Thread.Sleep(20);
                // blocks ends up as the index of the highest 128-byte block that starts below the
                // maximum address. A maximum of 1000 gives eight blocks, starting at 0 through
                // 896, so blocks = 7.
                var blocks = 0;
                for (var i = 0; i < buffer.Length; i += 128)
                    if (i < parser.getMaxAddr()) blocks++;
                blocks--;
                if (progressBar != null) progressBar.Minimum = 0;
                if (progressBar != null) progressBar.Maximum = blocks;
                var j = 0;
                Application.DoEvents();
                // Blocks are written from the highest down to block 0. Only the top block is
                // skipped when it is all 0xFF; every lower block is written even when empty.
                for (var i = blocks; i >= 0; i--)
                {
                    for (var l = 0; l < arr.Length; l++)
                        arr[l] = buffer[i*128 + l];
                    var notEmpty = false;
                    for (var l = 0; l < arr.Length; l++)
                        if (arr[l] != 0xFF)
                            notEmpty = true;
                    if (!notEmpty && i < blocks) notEmpty = true;
                    if (notEmpty)
                    {
                        var c = 0;
                        MBM_FC21(canId, moduleId, ty, i, arr);
                        Thread.Sleep(10);
                        // A block is rewritten until the read-back matches. After ten rewrites a
                        // message box appears, and the loop moves on to the next block.
                        while (!compareArray(arr, canId, moduleId, ty, i))
                        {
                            c++;
                            if (c == 10)
                            {
                                MessageBox.Show("Error writing Modul " + moduleId + "flash.",
                                    "Error writing Modul ", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                break;
                            }
                            MBM_FC21(canId, moduleId, ty, i, arr);
                            Thread.Sleep(10);
                        }
                    }
                    if (progressBar != null) progressBar.Value = j;
                    j++;
                    Application.DoEvents();
                }
                if (progressBar != null)
                    progressBar.Value = blocks;
                Application.DoEvents();
            }

            catch
            {
                SetTimeout(DefTimeout);
                SendCommand(canId, BulkEnums.BulkCommands.MBM_ThreadGo, 0, 0);
                throw;
            }

            #endregion FLASH

            #region EEPROM

            // EEPROM phase: records 2035 down to 2032, each taking the 128 bytes at (record −
            // 2032) × 128 of a 2,048-byte buffer, so record 2035 takes bytes 384 to 511. Blocks
            // that are all 0xFF are skipped.
            try
            {
                // Die Inhalte den EEPROM-Bereichs in den CM schreiben.
                eeprom.Seek(0, SeekOrigin.Begin);
                // Die Datei parsen.
                var parser = new HexFileParser(new StreamReader(eeprom));
                byte[] buffer = parser.parseFile(2*1024);
                Application.DoEvents();
                if (progressBar != null)
                    progressBar.Minimum = 2032;
                if (progressBar != null)
                    progressBar.Maximum = 2032 + 3;
                var j = 2032;
                Application.DoEvents();
                for (var i = 2032 + 3; i >= 2032; i--)
                {
                    for (var l = 0; l < arr.Length; l++)
                        arr[l] = buffer[(i - 2032)*128 + l];
                    var notEmpty = false;

                    // Prüfe ob bereits Daten im Datenbereich vorhanden sind. Falls ja, nichts ändern.
                    foreach (var t in arr)
                    {
                        if (t != 0xFF)
                        {
                            notEmpty = true;
                        }
                    }
                    // Schreibe die Daten auf das Modul
                    if (notEmpty)
                    {
                        var c = 0;
                        MBM_FC21(canId, moduleId, ty, i, arr);
                        Thread.Sleep(10);
                        // Record 2032 is 0x7F0, which compareArray always accepts, so it is
                        // written once without a check.
                        while (!compareArray(arr, canId, moduleId, ty, i))
                        {
                            c++;
                            if (c == 10)
                            {
                                MessageBox.Show(strings._ERROR_MODULE + " " + moduleId,
                                    strings._ERROR, MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                                break;
                            }
                            MBM_FC21(canId, moduleId, ty, i, arr);
                            Thread.Sleep(10);
                        }
                    }
                    if (progressBar != null)
                        progressBar.Value = j;
                    j++;
                    Application.DoEvents();
                }
                if (progressBar != null) progressBar.Value = 2032 + 3;
                Application.DoEvents();
            }

            catch
            {
            }

            #endregion EEPROM

            if (progressBar != null)
                progressBar.Minimum = 0;
            if (progressBar != null)
                progressBar.Maximum = 2048 + 5;
            if (progressBar != null)
                progressBar.Value = 0;
            Application.DoEvents();

            // Mit den alten Geräten im BL herumzumachen hilft nicht, also gleich jump to loader falls ein Gerät geupdated hat.
            {
                for (var i = 0; i < arr.Length; i++)
                {
                    arr[i] = 0xFF;
                }
                // After both phases, record 2048 is written as all 0xFF; then the Modbus thread
                // resumes and the default timeout returns.
                MBM_FC21(canId, moduleId, ty, 2048, arr);
                Thread.Sleep(1000);

                SendCommand(canId, BulkEnums.BulkCommands.MBM_ThreadGo, 0, 0);
                // und modbusstack neustarten
                SetTimeout(DefTimeout);
            }

            if (progressBar != null)
                progressBar.Minimum = 0;
            if (progressBar != null)
                progressBar.Maximum = 2048 + 5;
            if (progressBar != null)
                progressBar.Value = 0;
            Application.DoEvents();
        }

        /// <summary>
        /// Same steps as updateNewModules, with a fixed flash size: 80 blocks of 128 bytes (10,240
        /// bytes), written from block 79 down to 0. Here the longer timeout and the Modbus pause
        /// are set before the try, and the catch that undoes them covers only the flash phase.
        /// </summary>
        private void updateOldModules(Stream flash, Stream eeprom, byte[] arr, byte canId, int moduleId, StandardModuleModel.ModuleType ty, ProgressBar progressBar = null)
        {
            if (progressBar != null)
                progressBar.Minimum = 0;
            if (progressBar != null)
                progressBar.Maximum = 2048 + 5;
            if (progressBar != null)
                progressBar.Value = 0;
            if (progressBar != null)
                progressBar.Visible = true;
            Application.DoEvents();
            SetTimeout(DefTimeout_Large);
            SendCommand(canId, BulkEnums.BulkCommands.MBM_ThreadHold, 0, 0);
            Application.DoEvents();
            #region FLASH

            try
            {
                // Die Inhalte den FLASH-Bereichs in den CM schreiben.
                flash.Seek(0, SeekOrigin.Begin);
                // Die Datei parsen.
                var parser = new HexFileParser(new StreamReader(flash));
                byte[] buffer = parser.parseFile(80*0x80);
                for (var i = 0; i < arr.Length; i++)
                {
                    arr[i] = 0xFF;
                }
                // Sets bit 15 of register 101 through direct native calls, as in updateNewModules.
                var kurz = _MBM_FC03(DeviceNr, canId, (byte) moduleId, 101);
                kurz = (ushort) (kurz | 0x8000);
                kurz = _MBM_FC06(DeviceNr, canId, (byte) moduleId, 101, (ushort) kurz);
                Thread.Sleep(1000);
                MBM_FC21(canId, (byte) moduleId, ty, 0, arr);
                Thread.Sleep(20);
                if (progressBar != null) progressBar.Minimum = 0;
                if (progressBar != null) progressBar.Maximum = 79;
                var j = 0;
                Application.DoEvents();
                for (var i = 79; i >= 0; i--)
                {
                    for (var l = 0; l < arr.Length; l++)
                        arr[l] = buffer[i*128 + l];
                    var notEmpty = false;
                    for (var l = 0; l < arr.Length; l++)
                        if (arr[l] != 0xFF)
                            notEmpty = true;
                    // i is at most 79, so this sets notEmpty for every block, and all 80 are
                    // written, empty or not.
                    if (!notEmpty && i < 80) notEmpty = true;
                    if (notEmpty)
                    {
                        var c = 0;
                        MBM_FC21(canId, moduleId, ty, i, arr);
                        Thread.Sleep(10);
                        while (!compareArray(arr, canId, (byte) moduleId, ty, i))
                        {
                            c++;
                            if (c == 10)
                            {
                                MessageBox.Show("error module" + moduleId, "error", MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                                break;
                            }
                            MBM_FC21(canId, moduleId, ty, i, arr);
                            Thread.Sleep(10);
                        }
                    }
                    if (progressBar != null) progressBar.Value = j;
                    j++;
                    Application.DoEvents();
                }
                if (progressBar != null)
                    progressBar.Value = 79;
                Application.DoEvents();
            }


            catch
            {
                SetTimeout(DefTimeout);
                SendCommand(canId, BulkEnums.BulkCommands.MBM_ThreadGo, 0, 0);
                throw;
            }

            #endregion FLASH

            #region EEPROM

            try
            {
                // Die Inhalte den EEPROM-Bereichs in den CM schreiben.
                eeprom.Seek(0, SeekOrigin.Begin);
                // Die Datei parsen.
                var parser = new HexFileParser(new StreamReader(eeprom));
                byte[] buffer = parser.parseFile(2*1024);
                if (progressBar != null) progressBar.Minimum = 2032;
                if (progressBar != null) progressBar.Maximum = 2032 + 3;
                var j = 2032;
                Application.DoEvents();
                for (var i = 2032 + 3; i >= 2032; i--)
                {
                    for (var l = 0; l < arr.Length; l++)
                        arr[l] = buffer[(i - 2032)*128 + l];
                    var notEmpty = false;

                    //Prüfe ob bereits Daten im Datenbereich vorhanden sind. Falls ja, nichts ändern...
                    foreach (var t in arr)
                    {
                        if (t != 0xFF)
                        {
                            notEmpty = true;
                        }
                    }
                    //Schreibe daten auf Modul
                    if (notEmpty)
                    {
                        var c = 0;
                        MBM_FC21(canId, moduleId, ty, i, arr);
                        Thread.Sleep(10);
                        while (!compareArray(arr, canId, (byte) moduleId, ty, i))
                        {
                            c++;
                            if (c == 10)
                            {
                                MessageBox.Show("error module" + moduleId, "error", MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                                break;
                            }
                            MBM_FC21(canId, moduleId, ty, i, arr);
                            Thread.Sleep(10);
                        }
                    }
                    if (progressBar != null)
                        progressBar.Value = j;
                    j++;
                    Application.DoEvents();
                }
                if (progressBar != null)
                    progressBar.Value = 2032 + 3;
                Application.DoEvents();
            }

            catch
            {
            }

            #endregion EEPROM

            if (progressBar != null)
                progressBar.Minimum = 0;
            if (progressBar != null)
                progressBar.Maximum = 2048 + 5;
            if (progressBar != null)
                progressBar.Value = 0;
            Application.DoEvents();

            // Mit den alten Geräten im BL herumzumachen hilft nicht, also gleich jump to loader falls ein Gerät geupdated hat.
            {
                for (var i = 0; i < arr.Length; i++)
                {
                    arr[i] = 0xFF;
                }
                MBM_FC21(canId, moduleId, ty, 2048, arr);
                Thread.Sleep(1000);

                SendCommand(canId, BulkEnums.BulkCommands.MBM_ThreadGo, 0, 0);
                // und modbusstack neustarten
                SetTimeout(DefTimeout);
            }

            if (progressBar != null)
                progressBar.Minimum = 0;
            if (progressBar != null)
                progressBar.Maximum = 2048 + 5;
            if (progressBar != null)
                progressBar.Value = 0;
            Application.DoEvents();
        }

        /// <summary>
        /// Writes module parameters directly to the registers. MM gets daylight saving rules; DM
        /// and DMX get delays scaled by 100; PM gets its count and battery constants; WM gets its
        /// settings; IDM gets hysteresis and stroke percentages. DMX uses the DM register
        /// addresses.
        /// </summary>
        private void writeModuleParameter(List<StandardModuleModel> modules, Dictionary<ConfigItems.MODULE, object>[] moduleParameters, byte canId)
        {
            foreach (var module in modules)
            {
                switch (module.type)
                {
                    case StandardModuleModel.ModuleType.MM:
                        // The rules are computed for this PC's current time zone and the current
                        // year, with daylight saving on or off according to the MM setting, then
                        // written with WriteDLS_L.
                        var dls = new TimeZones();
                        dls.setTimeZones(TimeZone.CurrentTimeZone, DateTime.Now.Year, (bool) module.specificValues[ConfigItems.MODULE.MM_CONSIDER_DAYLIGHT_SAVING_TIME]);
                        WriteDLS_L(canId, dls);
                        break;
                    case StandardModuleModel.ModuleType.DM:
                    case StandardModuleModel.ModuleType.DMX:
                        // Convert.ToInt16 first rounds the stored value half to even: 2.5 becomes
                        // 2 and is written as 200.
                        writeToModule(canId, module.id,
                            //works for DM and DMX
                            (ushort) ModulePDUAAdresses[StandardModuleModel.ModuleType.DM][ConfigItems.MODULE.DM_TURN_DELAY][0][0],
                            (ushort)
                                (Convert.ToInt16(moduleParameters[module.id][ConfigItems.MODULE.DM_TURN_DELAY])*
                                 PARAM_LENGTH));
                        writeToModule(canId, module.id,
                            //works for DM and DMX
                            (ushort) ModulePDUAAdresses[StandardModuleModel.ModuleType.DM][ConfigItems.MODULE.DM_ON_DELAY][0][0],
                            (ushort) (Convert.ToInt16(moduleParameters[module.id][ConfigItems.MODULE.DM_ON_DELAY])*
                                      PARAM_LENGTH));
                        break;
                    case StandardModuleModel.ModuleType.PM:
                        // The count is written unscaled, after Convert.ToUInt16 rounds half to
                        // even.
                        writeToModule(canId, module.id,
                            (ushort) ModulePDUAAdresses[StandardModuleModel.ModuleType.PM][ConfigItems.MODULE.PM_PME_COUNT][0][0],
                            Convert.ToUInt16(moduleParameters[module.id][ConfigItems.MODULE.PM_PME_COUNT]));
                        // When the stored value is null the is-test fails, and the fixed fallbacks
                        // 220, 154 and 960 are written instead.
                        var temp = (Akku) moduleParameters[module.id][ConfigItems.MODULE.PM_BATTERY_TYPE];
                        writeToModule(canId, module.id,
                            (ushort) ModulePDUAAdresses[StandardModuleModel.ModuleType.PM][ConfigItems.MODULE.PM_BATTERY_TYPE][0][0],
                            (ushort) (temp is Akku ? temp.GetLR1KonstSt() : 220));
                        writeToModule(canId, module.id,
                            (ushort) ModulePDUAAdresses[StandardModuleModel.ModuleType.PM][ConfigItems.MODULE.PM_BATTERY_TYPE][1][0],
                            (ushort) (temp is Akku ? temp.GetLR2KonstSt() : 154));
                        writeToModule(canId, module.id,
                            (ushort) ModulePDUAAdresses[StandardModuleModel.ModuleType.PM][ConfigItems.MODULE.PM_BATTERY_TYPE][2][0],
                            (ushort) (temp is Akku ? temp.GetDauer() : 960));
                        break;
                    case StandardModuleModel.ModuleType.WM:
                        writeWMParameters(canId, module, ref moduleParameters);
                        break;
                    case StandardModuleModel.ModuleType.IDM:
                        // Hysteresis goes back to thousandths: 1.5 is written as 1500.
                        writeToModule(canId, module.id, (ushort) ModulePDUAAdresses[StandardModuleModel.ModuleType.IDM][ConfigItems.MODULE.IDM_HYSTERESE][0][0],
                            (ushort)((decimal)moduleParameters[module.id][ConfigItems.MODULE.IDM_HYSTERESE] * 1000));
                        writeToModule(canId, module.id, (ushort) ModulePDUAAdresses[StandardModuleModel.ModuleType.IDM][ConfigItems.MODULE.IDM_STROKE_EVALUATION_PERCENT_1][0][0],
                           Convert.ToUInt16(moduleParameters[module.id][ConfigItems.MODULE.IDM_STROKE_EVALUATION_PERCENT_1]));
                        writeToModule(canId, module.id, (ushort) ModulePDUAAdresses[StandardModuleModel.ModuleType.IDM][ConfigItems.MODULE.IDM_STROKE_EVALUATION_PERCENT_2][0][0],
                            Convert.ToUInt16(moduleParameters[module.id][ConfigItems.MODULE.IDM_STROKE_EVALUATION_PERCENT_2]));
                        break;
                }
            }
        }

        /// <summary>
        /// Reverses readWMParameters. Convert.ToUInt16 rounds the thresholds half to even before
        /// scaling: 2.5 becomes 2, so 438 gets 20 and 437 gets 19.
        /// </summary>
        private void writeWMParameters(byte canId, StandardModuleModel module,
            ref Dictionary<ConfigItems.MODULE, object>[] moduleParameters)
        {
            // true writes 1 and false writes 0; readWMParameters reads any nonzero value as true.
            writeToModule(canId, module.id, 1011,
                (ushort) ((((bool) moduleParameters[module.id][ConfigItems.MODULE.WM_USE_WIND_DIRECTION_INDICATOR])
                    ? 1
                    : 0)));

            #region wind_sensor

            var use_sensor = (bool) moduleParameters[module.id][ConfigItems.MODULE.WM_WIND_SENSOR_ACTIVE];
            var sensor_mode = Convert.ToUInt16(moduleParameters[module.id][ConfigItems.MODULE.WM_WIND_SENSOR_MODE]);
            if (use_sensor)
            {
                switch (sensor_mode)
                {
                    case 0:
                        writeToModule(canId, module.id, 1012, 1);
                        break;
                    case 1:
                        writeToModule(canId, module.id, 1012, 3);
                        break;
                    default:
                        writeToModule(canId, module.id, 1012, 0);
                        break;
                }
            }
            else
            {
                writeToModule(canId, module.id, 1012, 0);
            }

            #endregion

            #region rain_sensor

            use_sensor = (bool) moduleParameters[module.id][ConfigItems.MODULE.WM_RAIN_SENSOR_ACTIVE];
            sensor_mode = Convert.ToUInt16(moduleParameters[module.id][ConfigItems.MODULE.WM_RAIN_SENSOR_MODE]);
            if (use_sensor)
            {
                switch (sensor_mode)
                {
                    case 0:
                        writeToModule(canId, module.id, 1013, 1);
                        break;
                    case 1:
                        writeToModule(canId, module.id, 1013, 2);
                        break;
                    default:
                        writeToModule(canId, module.id, 1013, 0);
                        break;
                }
            }
            else
            {
                writeToModule(canId, module.id, 1013, 0);
            }

            #endregion

            // Register 437 gets the lower threshold in tenths minus one, and 438 the value itself;
            // readWMParameters reads only 438.
            writeToModule(canId, module.id, 437,
                (ushort) (Convert.ToUInt16(moduleParameters[module.id][ConfigItems.MODULE.WM_LOWER_THRESHOLD])*
                    10 - 1));
            writeToModule(canId, module.id, 438,
                (ushort) (Convert.ToUInt16(moduleParameters[module.id][ConfigItems.MODULE.WM_LOWER_THRESHOLD])*10));
            writeToModule(canId, module.id, 442,
                (ushort) (Convert.ToUInt16(moduleParameters[module.id][ConfigItems.MODULE.WM_MIDDLE_THRESHOLD])*
                    10));
            writeToModule(canId, module.id, 443,
                (ushort) (Convert.ToUInt16(moduleParameters[module.id][ConfigItems.MODULE.WM_HIGH_THRESHOLD])*10));
            // The selection is written as the whole of register 160, so its upper bits become 0;
            // readWMParameters looks only at the low two bits.
            writeToModule(canId, module.id, 160,
                Convert.ToUInt16(moduleParameters[module.id][ConfigItems.MODULE.WM_THRESHOLD_SELECTED]));
        }

        /// <summary>
        /// Thrown by reconnect and internalReconnect when the adapter cannot be opened. The class
        /// is private, so outside code can catch it only as Exception, and the retry wrappers pass
        /// on just its message in a plain Exception.
        /// </summary>
        [Serializable]
        private class DeviceNotConnectedException : Exception
        {
            public DeviceNotConnectedException()
            {
            }

            public DeviceNotConnectedException(string message) : base(message)
            {
            }

            protected DeviceNotConnectedException(SerializationInfo info, StreamingContext context) : base(info, context)
            {
            }
        }
    }
}
