/*
 * Nothing here reads or writes a device: the class only holds data, built once by the static
 * constructor and shared through public static fields. To find where an option sits, a caller
 * first finds the inner list of configWordsReference that contains it. That list's index is the
 * word number. The caller then reads the option's mask from optionAdresses. Both lookups go by
 * enum name, so the two tables must be edited together. Each of the 54 options appears in some
 * word and has a mask. Module parameters take a separate path, from module type to parameter to
 * {address, default} pairs.
 */
using System.Collections.Generic;

namespace JALBETIA.HardwareLayer.Bulk.Models
{
    /// <summary>
    /// Static lookup tables for the panel's configuration words: which option sits in which word,
    /// its bit mask in that word, and each module parameter's register address and default.
    /// </summary>
    public class Adresses
    {
        /// <summary>
        /// The outer index is the config word number. Words 4 to 7 and 9 hold no options but keep
        /// their places so that later words keep their numbers.
        /// </summary>
        public static List<List<Options>> configWordsReference;
        /// <summary>
        /// For each module type and parameter, a list of {register address, default value} pairs.
        /// Each dictionary is per module type, so PM and WM can both use address 1011 without
        /// clashing.
        /// </summary>
        public static Dictionary<ManagerLayer.Models.Modules.StandardModuleModel.ModuleType, Dictionary<ManagerLayer.Models.Modules.ConfigItems.MODULE, int[][]>> ModulePDUAAdresses;
        /// <summary>
        /// The bit mask of each option within its config word, which is found through
        /// configWordsReference. Some masks cover more than one bit, so they act as field values
        /// rather than single flags.
        /// </summary>
        public static Dictionary<Options, byte> optionAdresses;

        /// <summary>
        /// Values of a two-bit field at mask 24, bits 3 and 4. Two names share 0, so turning the
        /// number 0 back into a name yields only one of them.
        /// </summary>
        public enum Option_States
        {
            /// <summary>
            /// Masking a config word with 24 leaves 0, 8, 16 or 24. For example, 26 &amp; 24 = 24,
            /// which is WARNING_RESET_FAULT_RELEASE_AND_READ_SD.
            /// </summary>
            ALARM_AT_BGU_SD_FAULT_SET_ALARM = 0,
            WARNING_RESET_FAULT_SHOW_AND_CLOSE = 0,
            /// <summary>
            /// 16 is bit 4 alone and 8 is bit 3 alone, and 8 | 16 = 24. The same three numbers are
            /// the masks of CM_BGU_RESET_SURVEILLANCE_TRIGGER_SHEV, _OFF and _REEVALUATE_SD in word
            /// 2.
            /// </summary>
            WARNING_RESET_FAULT_SET_ALARM = 16,
            WARNING_RESET_FAULT_RELEASE_ON_FAULT = 8,
            WARNING_RESET_FAULT_RELEASE_AND_READ_SD = 24
        }

        /// <summary>
        /// Members are numbered implicitly. Inserting one shifts the numbers of all later members.
        /// The tables here look options up by name, but anything that stores these numbers would
        /// change meaning.
        /// </summary>
        public enum Options
        {
            //###########################################
            // COMMAND PARAMS
            // 0
            SWITCH_MODE,
            /// <summary>
            /// Implicit values start at 0: SWITCH_MODE is 0, this member is 1 and
            /// SWITCH_OPEN_OPTION is 2. All three sit in config word 1, with masks 1, 2 and 4.
            /// </summary>
            SWITCH_CLOSE_OPTION,
            SWITCH_OPEN_OPTION,

            // 1
            CM_ALARM_AT_BGU_FAULT,
            /// <summary>
            /// The numbered comments in this enum group options and are not word numbers. This
            /// member has the value 4 and sits in word 2, while CM_ALARM_AT_BGU_FAULT above sits in
            /// word 3.
            /// </summary>
            CM_WARNING_BGU_FAULT,
            CM_ALARM_AT_SD1_FAULT,
            CM_WARNING_SD1_FAULT,
            CM_ALARM_AT_SD2_FAULT,
            CM_WARNING_SD2_FAULT,
            /// <summary>
            /// Its mask of 24 spans two bits in word 3, so it names a field whose values are those
            /// of Option_States, not a single flag.
            /// </summary>
            CM_WARNING_RESET_FAULT,
            CM_SD1_SET_TO_BMZ,
            CM_SD2_SET_TO_BMZ,
            /// <summary>
            /// Value 12, the last of this group. It is stored in word 0 with mask 4.
            /// </summary>
            CM_CUSTOM_NOTIFICATION_BEHAVIOUR,
            
            // 2
            CM_BGU_SURVEILLANCE_TRIGGER_SHEV,
            CM_BGU_SURVEILLANCE_OFF,
            CM_SD1_SURVEILLANCE_TRIGGER_SHEV,
            CM_SD1_SURVEILLANCE_OFF,
            CM_SD2_SURVEILLANCE_TRIGGER_SHEV,
            CM_SD2_SURVEILLANCE_OFF,
            CM_BGU_RESET_SURVEILLANCE_TRIGGER_SHEV,
            CM_BGU_RESET_SURVEILLANCE_OFF,
            /// <summary>
            /// The three BGU reset options share bits 3 and 4 of word 2, with masks 16, 8 and 24. A
            /// plain test such as (word &amp; 8) != 0 is also true when the field holds 24, so
            /// these must be compared as whole field values after masking with 24.
            /// </summary>
            CM_BGU_RESET_SURVEILLANCE_REEVALUATE_SD,

            // 3
            DM_WIND_DIRECTION_N,
            /// <summary>
            /// Values 22 to 29. Each direction has its own bit in word 8, so several directions can
            /// be set together: N and S give 1 | 16 = 17.
            /// </summary>
            DM_WIND_DIRECTION_NO,
            DM_WIND_DIRECTION_O,
            DM_WIND_DIRECTION_SO,
            DM_WIND_DIRECTION_S,
            DM_WIND_DIRECTION_SW,
            DM_WIND_DIRECTION_W,
            DM_WIND_DIRECTION_NW,

            // 4
            DM_NOTIFICATION_CONTACT_1_OPEN,
            /// <summary>
            /// The contact masks in word 1 do not follow enum order: 1_OPEN is 64, 1_CLOSE is 16,
            /// 2_CLOSE is 8 and 2_OPEN is 32.
            /// </summary>
            DM_NOTIFICATION_CONTACT_1_CLOSE,
            DM_NOTIFICATION_CONTACT_2_CLOSE,
            DM_NOTIFICATION_CONTACT_2_OPEN,
            DM_MODE_MAGNET,
            DM_MODE_GAS,
            DM_MODE_TIMED,
            DM_MODE_AUTO_CLOSE,
            IDM_RESTORE_LOWER_PRIORITY,
            IDM_POTI_USAGE,
            IDM_AUTO_VENTILATION_ON,
            /// <summary>
            /// Value 41. It is grouped here with DM and IDM options but is stored in word 0 with
            /// mask 8.
            /// </summary>
            CM_FRONT_BTN_RESET,

            // 5 //Betriebsklassen
            RM_RELAIS_1_COLLECTED,
            /// <summary>
            /// Each relay has a _COLLECTED and a _TIMED member with consecutive values, 42 and 43
            /// for relay 1.
            /// </summary>
            RM_RELAIS_1_TIMED,

            // 6
            RM_RELAIS_2_COLLECTED,
            RM_RELAIS_2_TIMED,

            // 7
            RM_RELAIS_3_COLLECTED,
            RM_RELAIS_3_TIMED,

            // 8
            RM_RELAIS_4_COLLECTED,
            RM_RELAIS_4_TIMED,

            // 9
            RM_RELAIS_5_COLLECTED,
            RM_RELAIS_5_TIMED,

            // 10
            RM_RELAIS_6_COLLECTED,
            /// <summary>
            /// Last member, with value 53, so the enum has 54 members numbered 0 to 53.
            /// </summary>
            RM_RELAIS_6_TIMED

        }

        /// <summary>
        /// The runtime runs this once, before the first access to any static member of Adresses.
        /// The three tables do not depend on each other, so their order here does not matter. A
        /// duplicate key in either dictionary initializer would throw. After that, every later use
        /// of the class fails with TypeInitializationException.
        /// </summary>
        static Adresses()
        {
            // Each Add appends at the next index, so a list's position in this sequence is its
            // word number. In word 0 several options share a mask. For example, 4 belongs to
            // CM_CUSTOM_NOTIFICATION_BEHAVIOUR, DM_MODE_MAGNET, IDM_POTI_USAGE and
            // RM_RELAIS_3_COLLECTED, so a bit alone does not identify the option.
            configWordsReference = new List<List<Options>>();
            // Word 0. The RM_RELAIS_x_COLLECTED masks reuse the same bits as the _TIMED ones in
            // word 1. They differ only by the word they belong to.
            configWordsReference.Add(new List<Options>() { Options.CM_FRONT_BTN_RESET, Options.CM_CUSTOM_NOTIFICATION_BEHAVIOUR, Options.DM_MODE_MAGNET, Options.DM_MODE_GAS, Options.DM_MODE_TIMED, Options.DM_MODE_AUTO_CLOSE, Options.IDM_RESTORE_LOWER_PRIORITY, Options.IDM_POTI_USAGE, Options.IDM_AUTO_VENTILATION_ON, Options.RM_RELAIS_1_COLLECTED, Options.RM_RELAIS_2_COLLECTED, Options.RM_RELAIS_3_COLLECTED, Options.RM_RELAIS_4_COLLECTED, Options.RM_RELAIS_5_COLLECTED, Options.RM_RELAIS_6_COLLECTED });
            // Word 1 holds the switch options, the SD-to-BMZ flags, the surveillance-off flags,
            // the notification contacts and the timed relays.
            configWordsReference.Add(new List<Options>() { Options.SWITCH_MODE, Options.SWITCH_CLOSE_OPTION, Options.CM_SD1_SET_TO_BMZ, Options.CM_SD2_SET_TO_BMZ, Options.SWITCH_OPEN_OPTION, Options.SWITCH_OPEN_OPTION, Options.CM_BGU_SURVEILLANCE_OFF, Options.CM_SD1_SURVEILLANCE_OFF, Options.CM_SD2_SURVEILLANCE_OFF, Options.DM_NOTIFICATION_CONTACT_1_CLOSE, Options.DM_NOTIFICATION_CONTACT_1_OPEN, Options.DM_NOTIFICATION_CONTACT_2_CLOSE, Options.DM_NOTIFICATION_CONTACT_2_OPEN, Options.RM_RELAIS_1_TIMED, Options.RM_RELAIS_2_TIMED, Options.RM_RELAIS_3_TIMED, Options.RM_RELAIS_4_TIMED, Options.RM_RELAIS_5_TIMED, Options.RM_RELAIS_6_TIMED });
            // Word 2. CM_BGU_RESET_SURVEILLANCE_* form the two-bit field at mask 24 described
            // under Option_States.
            configWordsReference.Add(new List<Options>() { Options.CM_WARNING_BGU_FAULT, Options.CM_ALARM_AT_SD1_FAULT, Options.CM_ALARM_AT_SD2_FAULT, Options.CM_BGU_SURVEILLANCE_TRIGGER_SHEV, Options.CM_SD1_SURVEILLANCE_TRIGGER_SHEV, Options.CM_SD2_SURVEILLANCE_TRIGGER_SHEV, Options.CM_BGU_RESET_SURVEILLANCE_TRIGGER_SHEV, Options.CM_BGU_RESET_SURVEILLANCE_OFF, Options.CM_BGU_RESET_SURVEILLANCE_REEVALUATE_SD });
            // Word 3. CM_WARNING_RESET_FAULT, with mask 24, is the field whose states are listed
            // in Option_States.
            configWordsReference.Add(new List<Options>() { Options.CM_ALARM_AT_BGU_FAULT, Options.CM_WARNING_SD1_FAULT, Options.CM_WARNING_SD2_FAULT, Options.CM_WARNING_RESET_FAULT });
            configWordsReference.Add(new List<Options>() {  });
            configWordsReference.Add(new List<Options>() {  });
            configWordsReference.Add(new List<Options>() {  });
            configWordsReference.Add(new List<Options>() {  });
            // Word 8 has one bit per wind direction: N = 1, NO = 2, and so on up to NW = 128.
            configWordsReference.Add(new List<Options>() { Options.DM_WIND_DIRECTION_N, Options.DM_WIND_DIRECTION_NO, Options.DM_WIND_DIRECTION_O, Options.DM_WIND_DIRECTION_SO, Options.DM_WIND_DIRECTION_S, Options.DM_WIND_DIRECTION_SW, Options.DM_WIND_DIRECTION_W, Options.DM_WIND_DIRECTION_NW });
            // Word 9 is the last, so the outer list has 10 entries, indices 0 to 9. A new word
            // added after it would get index 10.
            configWordsReference.Add(new List<Options>() {  });

            #region ModulePDUAAdresses
            // Five module types are added below: DM, DMX, IDM, PM and WM. The indexer throws
            // KeyNotFoundException for any other type, and TryGetValue avoids this. DM and DMX get
            // equal but separately created dictionaries and arrays, so changing one leaves the
            // other as it is.
            ModulePDUAAdresses = new Dictionary<ManagerLayer.Models.Modules.StandardModuleModel.ModuleType, Dictionary<ManagerLayer.Models.Modules.ConfigItems.MODULE, int[][]>>();

            //DM
            ModulePDUAAdresses.Add(ManagerLayer.Models.Modules.StandardModuleModel.ModuleType.DM, new Dictionary<ManagerLayer.Models.Modules.ConfigItems.MODULE, int[][]>()
            {
                {ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_TURN_DELAY,      new int[][]{ new int[]{1002, 10}}},
                {ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_ON_DELAY,        new int[][]{ new int[]{1003, 0}}}
            });


            //DMX
            ModulePDUAAdresses.Add(ManagerLayer.Models.Modules.StandardModuleModel.ModuleType.DMX, new Dictionary<ManagerLayer.Models.Modules.ConfigItems.MODULE, int[][]>()
            {
                {ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_TURN_DELAY,      new int[][]{ new int[]{1002, 10}}},
                {ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_ON_DELAY,        new int[][]{ new int[]{1003, 0}}}
            });



            //IDM
            ModulePDUAAdresses.Add(ManagerLayer.Models.Modules.StandardModuleModel.ModuleType.IDM, new Dictionary<ManagerLayer.Models.Modules.ConfigItems.MODULE, int[][]>()
            {
                {ManagerLayer.Models.Modules.ConfigItems.MODULE.IDM_HYSTERESE,                  new int[][]{ new int[]{829, 500} } },
                {ManagerLayer.Models.Modules.ConfigItems.MODULE.IDM_STROKE_EVALUATION_PERCENT_1,new int[][]{ new int[]{455, 255} } },
                {ManagerLayer.Models.Modules.ConfigItems.MODULE.IDM_STROKE_EVALUATION_PERCENT_2,new int[][]{ new int[]{456, 255} } }
            });

            //PM
            ModulePDUAAdresses.Add(ManagerLayer.Models.Modules.StandardModuleModel.ModuleType.PM, new Dictionary<ManagerLayer.Models.Modules.ConfigItems.MODULE, int[][]>()
            {
                {ManagerLayer.Models.Modules.ConfigItems.MODULE.PM_PME_COUNT,   new int[][]{ new int[]{1011, 0}}},
                {ManagerLayer.Models.Modules.ConfigItems.MODULE.PM_BATTERY_TYPE,new int[][]{ new int[]{1025, 220}, new int[]{1026, 154}, new int[]{1027, 960} }   }
 
            });

            //WM
            ModulePDUAAdresses.Add(ManagerLayer.Models.Modules.StandardModuleModel.ModuleType.WM, new Dictionary<ManagerLayer.Models.Modules.ConfigItems.MODULE, int[][]>()
            {
                {ManagerLayer.Models.Modules.ConfigItems.MODULE.WM_USE_WIND_DIRECTION_INDICATOR,    new int[][]{ new int[]{1011, 0}}},
                {ManagerLayer.Models.Modules.ConfigItems.MODULE.WM_WIND_SENSOR_MODE,                new int[][]{ new int[]{1012, 3}}},
                {ManagerLayer.Models.Modules.ConfigItems.MODULE.WM_RAIN_SENSOR_MODE,                new int[][]{ new int[]{1013, 2}}},
                {ManagerLayer.Models.Modules.ConfigItems.MODULE.WM_LOWER_THRESHOLD,                 new int[][]{ new int[]{438, 20}}},
                {ManagerLayer.Models.Modules.ConfigItems.MODULE.WM_MIDDLE_THRESHOLD,                new int[][]{ new int[]{442, 40}} },
                {ManagerLayer.Models.Modules.ConfigItems.MODULE.WM_HIGH_THRESHOLD,                  new int[][]{ new int[]{443, 60}} },
                {ManagerLayer.Models.Modules.ConfigItems.MODULE.WM_THRESHOLD_SELECTED,              new int[][]{ new int[]{160, 0}}}
            });
            #endregion


            

            #region param
            // The masks are bytes, so each lies from 0 to 255 and reaches at most bit 7, as with
            // DM_WIND_DIRECTION_NW at 128. The numbered comments in this initializer are not word
            // numbers either: the contact options under 9 sit in word 1. Every Options value has a
            // key here, so the indexer finds a mask for any of the 54 members.
            optionAdresses = new Dictionary<Options, byte>()
            {
                //&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&
                //SW Param
                //0
                {Options.SWITCH_MODE,               1 },
                {Options.SWITCH_CLOSE_OPTION,       2},
                {Options.SWITCH_OPEN_OPTION,        4},

                //1
                {Options.CM_ALARM_AT_BGU_FAULT,     1},
                {Options.CM_WARNING_BGU_FAULT,      8},
                {Options.CM_ALARM_AT_SD1_FAULT,     2},
                {Options.CM_WARNING_SD1_FAULT,      16},
                {Options.CM_ALARM_AT_SD2_FAULT,     4},
                {Options.CM_WARNING_SD2_FAULT,      32},
                {Options.CM_WARNING_RESET_FAULT,    24},
                {Options.CM_SD1_SET_TO_BMZ,         64},
                {Options.CM_SD2_SET_TO_BMZ,         128},

                //2
                {Options.CM_BGU_SURVEILLANCE_TRIGGER_SHEV, 1},
                {Options.CM_BGU_SURVEILLANCE_OFF,   8},
                {Options.CM_SD1_SURVEILLANCE_TRIGGER_SHEV, 2},
                {Options.CM_SD1_SURVEILLANCE_OFF,   16},
                {Options.CM_SD2_SURVEILLANCE_TRIGGER_SHEV, 4},
                {Options.CM_SD2_SURVEILLANCE_OFF,   32},

                {Options.CM_BGU_RESET_SURVEILLANCE_TRIGGER_SHEV, 16},
                {Options.CM_BGU_RESET_SURVEILLANCE_OFF, 8},
                {Options.CM_BGU_RESET_SURVEILLANCE_REEVALUATE_SD, 24},

                //3
                {Options.CM_FRONT_BTN_RESET, 8 },
                {Options.CM_CUSTOM_NOTIFICATION_BEHAVIOUR, 4 },

                //4
                {Options.DM_WIND_DIRECTION_N,    1},
                {Options.DM_WIND_DIRECTION_NO,   2},
                {Options.DM_WIND_DIRECTION_O,    4},
                {Options.DM_WIND_DIRECTION_SO,   8},
                {Options.DM_WIND_DIRECTION_S,    16},
                {Options.DM_WIND_DIRECTION_SW,   32},
                {Options.DM_WIND_DIRECTION_W,    64},
                {Options.DM_WIND_DIRECTION_NW,   128},

                //9
                {Options.DM_NOTIFICATION_CONTACT_1_CLOSE,   16},
                {Options.DM_NOTIFICATION_CONTACT_1_OPEN,    64},
                {Options.DM_NOTIFICATION_CONTACT_2_CLOSE,   8},
                {Options.DM_NOTIFICATION_CONTACT_2_OPEN,    32},

                //11
                {Options.DM_MODE_GAS,           8},
                {Options.DM_MODE_MAGNET,        4},
                {Options.DM_MODE_AUTO_CLOSE,    2},
                {Options.DM_MODE_TIMED,         1},
                //5
                {Options.IDM_RESTORE_LOWER_PRIORITY,64},
                {Options.IDM_POTI_USAGE,        4 },
                {Options.IDM_AUTO_VENTILATION_ON, 2},

                //26
                {Options.RM_RELAIS_1_COLLECTED, 1},
                {Options.RM_RELAIS_1_TIMED, 1},

                {Options.RM_RELAIS_2_COLLECTED, 2},
                {Options.RM_RELAIS_2_TIMED, 2},

                {Options.RM_RELAIS_3_COLLECTED, 4},
                {Options.RM_RELAIS_3_TIMED, 4},

                {Options.RM_RELAIS_4_COLLECTED, 8},
                {Options.RM_RELAIS_4_TIMED, 8},

                {Options.RM_RELAIS_5_COLLECTED, 16},
                {Options.RM_RELAIS_5_TIMED, 16},

                {Options.RM_RELAIS_6_COLLECTED, 32},
                {Options.RM_RELAIS_6_TIMED, 32}
            };
            #endregion
        }
    }
}
