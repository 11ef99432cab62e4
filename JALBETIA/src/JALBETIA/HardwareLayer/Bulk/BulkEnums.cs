using JALBETIAFirmware;

namespace JALBETIA.HardwareLayer.Bulk
{
    public static class BulkEnums
    {
        //----- Begin Start-Address to load and store pages to. 
        public static int EEADR_START = 1;
		/// <summary>
		/// Worked value: with EEADR_START = 1 this is 99.
		/// </summary>
		public static int EEADR_SMLASTB = EEADR_START + 98;				// address of EEPROM containing the Serial ID of created Main software  1+98 =99
		/// <summary>
		/// Placed one byte below the serial ID address, so it is 98.
		/// </summary>
		public static int EEADR_CHKSUM = EEADR_SMLASTB - 1;				// Checksum for complete EEPROM
		/// <summary>
		/// Worked value: 98 - 38 = 60, so the stored time block sits 38 bytes below the checksum.
		/// </summary>
		public static int EEADR_SAVETIME = EEADR_CHKSUM - 38;			// Date and TIme internal struct (TDateTime). 99-1-38 =60!
        /// <summary>
        /// Worked value: 1 + 748 = 749, the last configuration address. The other EEADR values are
        /// derived from EEADR_START, so changing it moves all of them.
        /// </summary>
        public static int EEADR_CFGEND = EEADR_START + 748;             // letzte Speicherstelle im EEPROM konfiguration, 749 (mssen so bleiben, aber ha_list nachpflegen!)

        // information about modules
        public static int MODCONF_BEGIN = 100;
        public static int MODCONF_PARTSIZE = 10;
        public static int GROUP_IDENTIFIER = 0xFE00;
        

         //part definition
         // part1:check-summer, start, end
         // part2: Außentemperatur eine Art S-Hein-Funktion i n zwei Teilstücken.
         // part3 Zeit...
         // part4: Flashstruktur, inkl. Parameteränderungen
         // part5..72 sind für Module reserviert, die "per Anlage" gebraucht werden
         // part73...127 no Idea
             
         //Seite 0: Check-Summe
         //Seite 1: BEGIN
         //...sebe 72 Ende

         
        public enum USBConnectionStates
        {
            Connection_OK,
			Connection_USB_ERROR,
			/// <summary>
			/// Set explicitly to 0xFF, so the first two members stay 0 and 1 and there is a gap
			/// before this one.
			/// </summary>
			Connection_USBOK_CANERROR=0xFF,

        }


        // herstellerspezifische Befehle
        public enum BulkCommands
        {
            /// <summary>
            /// The numeric values are the command bytes sent to the device, so they must match what
            /// the firmware expects and cannot be renumbered.
            /// </summary>
            CM_ReadEE = 163, // 0x3b in Ram laden
            CM_ReadEE_L = 147,
            CM_WriteEE = 161, // 0x29 RAM Kopie nach EEPROM Flash schreiben eevs
            CM_WriteEE_L = 151,
            CM_EraseEE = 185, // Kopie aus löschen
            CM_ReadCfg = 187, // 0x3b in Ram laden
            CM_WriteCfg = 193,
            CM_WriteCfg_L = 149,
            CM_Info = 173,
            CM_ModulInfo = 225,
            CAN_Info = 175,
            CAN_All_State = 153,
            CM_ReadTraceLog = 155,
            Read32Konfig_L = 145,
            MBM_FC06 = 207,
            MBM_FC07 = 209,
            MBM_FC8 = 169,
            MBM_FC17 = 203,
            MBM_FC04 = 205,
            MBM_FC20 = 167,
            MBM_FC03 = 171,
            MBM_ThreadHold = 189,
            MBM_ThreadGo = 191,
            CM_GReinit = 197,
            ReadString = 222,
            EEPROM_Invalidate = 199,
            EEPROM_Save = 201,
            CM_SetTime = 243,
            CM_GetTime = 245,
            CM_SetServTime = 247,
            CM_GetServTime = 249,
            MBM_InitIom = 195, // Init in den Modus versetzen

            //Bootloaderspezifische Befehle
            MBM_FC21 = 165,
            EraseFlash = 215,
            ReadFlash = 213,
            WriteFlash = 211,
            SetStatusFlash = 217,  
            JumpToLoader = 218,
            WhichMode = 220,


        }

        public enum EMBMode {EMBMode_Bootloader=1, EMBMode_Konfig=2, EMBMode_Unknown =3};

        public enum FlashStatus
        { 
            FLASH_BUSY = 1,    //!<  Busy flag indicating an operation is in progress
            FLASH_ERROR_PG = 2,        //!<  Programming error occured (incorrect address or attempt to modify contents of a page) 
            FLASH_ERROR_WRP = 3,   //!<  Write protection error flag set
            FLASH_COMPLETE = 4,  //!<  Operation completed successfully
            FLASH_TIMEOUT = 5
        }
        public enum FlashFlags
        {
            FLASH_FLAG_PGERR = 4,     //!< FLASH Program error flag 
        }


        /// <summary>
        /// Every value except ANY_RELAISMODUL6 fits in one byte; 0x100 does not, so that entry
        /// needs more than a single byte wherever it is sent.
        /// </summary>
        public enum IOMIDenum
        {
            ONLY_DM_MODULES = 0xf6,     //port oeffnet
                                        // beide Modularten werden angesprochen
            ONLY_IDM_MODULES = 0xf7,
            EVENT_SOURCE = 0xf8,        //port oeffnet port mit eventlist status
            ANY_Modul = 0xfb,
            ANY_WEATHERMODUL = 0xfc,    //bc count, klima
            ANY_SENSORMODUL = 0xfd,
            ANY_DRIVEMODULE = 0xfe,
            ANY_CONTROLMODUL = 0xff,
            ANY_RELAISMODUL6 = 0x100,      // damit man auch modul disablen kann
            ANY_POWERMODUL = 0xf9,      // liefert spannung und stromdaten

        }

        public enum DriveModulEndlageEnum
        {
            Nicht_vorhanden = 0,
            Endlagemeldung_Zu,
            Endlagemeldung_Auf,
            Endlagemeldung_Blink_Zu,
            Endlagemeldung_Blink_Auf,
            Sperreingang_Auf,
            Sperreingang_Zu,
            Sperreingang_Auf_Zu

        };

        public enum DMLEDCommand
        {
            CLOSE_OFF = 0,
            CLOSE_BLINK_FAST = 3,
            OPEN_OFF = 10,
            OPEN_BLINK_FAST = 13,
        }

        public enum DMVentCommandContext
        {
            OPEN = 0,
            CLOSE = 1,
            STOP = 2,
            IDM_VALUE = 3,
            KNX_VALUE = 4,
        }

        /// <summary>
        /// The values are single bits, so several key states can be combined into one byte.
        /// </summary>
        public enum DMTastenStatus
        {
            NA = 0,   
            ZU = 0x01,
            AUF = 0x02,
            STOP = 0x04,
            L_L_ZU = 0x08,
            L_L_AUF = 0x10,
            L_L_STOP = 0x20,
            E_A_ZU = 0x40,
            E_A_AUF = 0x80,
        }

        public enum DMSetPrioCommand
        {
            RESET_PRIO = 0x01
        }

        /// <summary>
        /// Byte layout for module data, so field order and types are significant.
        /// </summary>
        public struct IOM_DATA
        {
            public byte id;
            public byte IomTyp;
            public byte fc7;
        }

        /// <summary>
        /// Not in numeric order: IOM_CM is 22 and IOM_CCC is 100, while the others run from 1 to 8.
        /// </summary>
        public enum IOMType
        {
            None = 0,
            IOM_CM  = 22,
			IOM_DM  = 1,
            IOM_SM  = 2,
			IOM_PM  = 3,
			IOM_DMX = 4,
            IOM_WM  = 5,
			IOM_RM6 = 6,
            IOM_IMK = 7,
            IOM_IDM = 8,
			IOM_CCC = 100,
		}

        public enum FC08Fnc
        {
            MODBUS_FC08_LOOPBACK_CLR_CTR = 10, 
            MODBUS_FC08_LOOPBACK_BUS_MSG_CTR = 11,
            MODBUS_FC08_LOOPBACK_BUS_CRC_CTR = 12,  
            MODBUS_FC08_LOOPBACK_BUS_EXCEPT_CTR = 13,
            MODBUS_FC08_LOOPBACK_SLAVE_MSG_CTR = 14,
            MODBUS_FC08_LOOPBACK_SLAVE_NO_RESP_CTR = 15,
        }

        /// <summary>
        /// Version and date fields are kept as separate bytes, with only the year stored as a
        /// short.
        /// </summary>
        public struct NFO
        {
            public byte HwVer;
            public byte IomTyp;
            
            public byte KernelMainVersion;
            public byte KernelSubVersion1;
            public byte KernelSubVersion2;
            public byte KernelDay;
            public byte KernelMonth;
            public short KernelYear;

            public byte AppMainVersion;
            public byte AppSubVersion1;
            public byte AppSubVersion2;
            public byte AppDay;
            public byte AppMonth;
            public short AppYear;
  
            public uint SerNo;
        }


        public struct CMINFO
        {
            public byte CortexRevision;
            public byte CortexVariante;
            public ushort FlashSize;
            public ushort RAMSize;
            public ushort UniqueID0;
            public ushort UniqueID1;
            public ushort UniqueID2;
            public ushort UniqueID3;
            public ushort UniqueID4;
            public ushort UniqueID5;
            public ushort OSVersion;
        }


    }
}
