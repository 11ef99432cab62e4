/*
 * Turns an intelligent drive module's settings into its ten-byte configuration slot in the shared
 * parameter array and records its name. A few values are passed through unchanged into a fresh
 * per-module dictionary. The rest are scaled or cast into bytes, or turned into option flags
 * through a ConfigWordsWrapper built over ten zeroed bytes. Once every word is filled, the ten
 * bytes are copied into the slot that starts at MODCONF_BEGIN plus MODCONF_PARTSIZE times the
 * module id, and the name goes into groupTexts under "@" plus the id.
 */
using JALBETIA.HardwareLayer.Bulk.Decompile;
using JALBETIA.HardwareLayer.Bulk.Models;
using JALBETIA.ManagerLayer.Models.Modules;
using static JALBETIA.ManagerLayer.Models.Modules.ConfigItems;
using System;
using System.Collections;
using System.Collections.Generic;

namespace JALBETIA.HardwareLayer.Bulk.Compile {
    class IDM {


        internal static void compile(IntelligentDriveModule module, ref byte[] jalbeTiaParameters, ref Dictionary<MODULE, object>[] moduleParameters, ref Hashtable groupTexts) {
            // Replaces any dictionary stored earlier for this id, so a repeated compile starts
            // from an empty set.
            moduleParameters[module.id] = new Dictionary<MODULE, object>();
            // Starting from ten zeroed bytes means any word or option not set below is written out
            // as zero.
            ConfigWordsWrapper idmConfigWords = new ConfigWordsWrapper(new byte[0xa],
               Adresses.configWordsReference);
            // Only the two stroke evaluation percentages and the hysteresis are copied as given;
            // this loop ignores every other key.
            foreach(KeyValuePair<MODULE, object> parameter in module.specificValues) {
                switch(parameter.Key) {
                    case MODULE.IDM_STROKE_EVALUATION_PERCENT_1:
                    case MODULE.IDM_STROKE_EVALUATION_PERCENT_2:
                    case MODULE.IDM_HYSTERESE:
                        moduleParameters[module.id][parameter.Key] = parameter.Value;
                        break;
                }
            }

            // Scales a value from 0 to 5 V by 100 and halves it, e.g. 2.4 gives 120, so each step
            // of the byte is 0.02 V.
            idmConfigWords.words[7] = (byte)((Convert.ToDecimal(module.specificValues[MODULE.IDM_LOWER])*100)/2);
            // Stores the distance of the upper limit from 10, scaled the same way, e.g. 7.6 gives
            // (10-7.6)*100/2 = 120.
            idmConfigWords.words[6] = (byte)(((10-Convert.ToDecimal(module.specificValues[MODULE.IDM_HIGHER]))*100)/2);
            // The decimal casts above truncate and then throw OverflowException when out of byte
            // range. For example, a lower limit of 2.45 gives 122, while 5.12 or more throws, as
            // does an upper limit of 4.88 or less or above 10. This cast from ushort instead keeps
            // only the low eight bits in an unchecked context.
            idmConfigWords.words[8] = (byte)Convert.ToUInt16(module.specificValues[MODULE.IDM_ALLOWED_WIND_DIRECTION]);
                
            // Each flag must be stored as a boxed bool; any other type throws
            // InvalidCastException, and a missing key throws KeyNotFoundException.
            if((bool)module.specificValues[MODULE.IDM_VENT_MODE_CLOSE_SUSTAIN_W_STOP]) {
                idmConfigWords.setValue(Adresses.Options.SWITCH_CLOSE_OPTION);
                
            }
            if((bool)module.specificValues[MODULE.IDM_VENT_MODE_OPEN_SUSTAIN_W_STOP]) {
                idmConfigWords.setValue(Adresses.Options.SWITCH_OPEN_OPTION);
                
            }
            // The combined choice sets both the open and the close flag, while RM6_CONTACT and any
            // other value leave this contact's flags clear.
            switch(((DriveModule.NotContactOption)module.specificValues[MODULE.DM_NOTIFICATION_CONTACT_1]).value) {
                case DriveModule.NotContactOption.Value.LOCK_SIG_OPEN:
                    idmConfigWords.setValue(Adresses.Options.DM_NOTIFICATION_CONTACT_1_OPEN);
                    break;
                case DriveModule.NotContactOption.Value.LOCK_SIG_CLOSE:
                    idmConfigWords.setValue(Adresses.Options.DM_NOTIFICATION_CONTACT_1_CLOSE);
                    break;
                case DriveModule.NotContactOption.Value.LOCK_SIG_OPEN_AND_CLOSE:
                    idmConfigWords.setValue(Adresses.Options.DM_NOTIFICATION_CONTACT_1_CLOSE);
                    idmConfigWords.setValue(Adresses.Options.DM_NOTIFICATION_CONTACT_1_OPEN);
                    break;
                case DriveModule.NotContactOption.Value.RM6_CONTACT:
                    break;
                default:
                    break;
            }
            // Same mapping as contact 1, applied to the contact 2 options.
            switch(((DriveModule.NotContactOption)module.specificValues[MODULE.DM_NOTIFICATION_CONTACT_2]).value) {
                case DriveModule.NotContactOption.Value.LOCK_SIG_OPEN:
                    idmConfigWords.setValue(Adresses.Options.DM_NOTIFICATION_CONTACT_2_OPEN);
                    break;
                case DriveModule.NotContactOption.Value.LOCK_SIG_CLOSE:
                    idmConfigWords.setValue(Adresses.Options.DM_NOTIFICATION_CONTACT_2_CLOSE);
                    break;
                case DriveModule.NotContactOption.Value.LOCK_SIG_OPEN_AND_CLOSE:
                    idmConfigWords.setValue(Adresses.Options.DM_NOTIFICATION_CONTACT_2_CLOSE);
                    idmConfigWords.setValue(Adresses.Options.DM_NOTIFICATION_CONTACT_2_OPEN);
                    break;
                case DriveModule.NotContactOption.Value.RM6_CONTACT:
                    break;
                default:
                    break;
            }
            if((bool)module.specificValues[MODULE.IDM_USE_ANALOG_INPUT]) {
                idmConfigWords.setValue(Adresses.Options.IDM_POTI_USAGE);
            }
            
            // Convert.ToInt16 throws outside the Int16 range, and the byte cast then keeps only
            // the low eight bits in an unchecked context.
            idmConfigWords.words[0x2] = (byte)Convert.ToInt16(module.specificValues[MODULE.IDM_DRIVES_CLOSE_TO_POSITION]);
            idmConfigWords.words[0x3] = (byte)Convert.ToInt16(module.specificValues[MODULE.IDM_DRIVES_CLOSE_WITH_SPEED]);
            if((bool)module.specificValues[MODULE.IDM_USE_RUNTIME_MODE]) {
                idmConfigWords.setValue(Adresses.Options.IDM_AUTO_VENTILATION_ON);
                // The close-after time is stored little-endian across words 4 and 5, e.g. 300
                // gives 0x2C then 0x01; with runtime mode off both words stay zero.
                idmConfigWords.words[0x4] = (byte)(Convert.ToInt32(module.specificValues[MODULE.IDM_DRIVES_CLOSE_AFTER]) & 0xFF);
                idmConfigWords.words[0x5] = (byte)((Convert.ToInt32(module.specificValues[MODULE.IDM_DRIVES_CLOSE_AFTER]) >> 8));
            }
            jalbeTiaParameters[BulkEnums.MODCONF_PARTSIZE * module.id + BulkEnums.MODCONF_BEGIN + 0] = idmConfigWords.words[0];
            jalbeTiaParameters[BulkEnums.MODCONF_PARTSIZE * module.id + BulkEnums.MODCONF_BEGIN + 1] = idmConfigWords.words[1];
            jalbeTiaParameters[BulkEnums.MODCONF_PARTSIZE * module.id + BulkEnums.MODCONF_BEGIN + 2] = idmConfigWords.words[2];
            jalbeTiaParameters[BulkEnums.MODCONF_PARTSIZE * module.id + BulkEnums.MODCONF_BEGIN + 3] = idmConfigWords.words[3];
            jalbeTiaParameters[BulkEnums.MODCONF_PARTSIZE * module.id + BulkEnums.MODCONF_BEGIN + 4] = idmConfigWords.words[4];
            jalbeTiaParameters[BulkEnums.MODCONF_PARTSIZE * module.id + BulkEnums.MODCONF_BEGIN + 5] = idmConfigWords.words[5];
            jalbeTiaParameters[BulkEnums.MODCONF_PARTSIZE * module.id + BulkEnums.MODCONF_BEGIN + 6] = idmConfigWords.words[6];
            jalbeTiaParameters[BulkEnums.MODCONF_PARTSIZE * module.id + BulkEnums.MODCONF_BEGIN + 7] = idmConfigWords.words[7];
            jalbeTiaParameters[BulkEnums.MODCONF_PARTSIZE * module.id + BulkEnums.MODCONF_BEGIN + 8] = idmConfigWords.words[8];
            jalbeTiaParameters[BulkEnums.MODCONF_PARTSIZE * module.id + BulkEnums.MODCONF_BEGIN + 9] = idmConfigWords.words[9];
            // Hashtable.Add throws ArgumentException if this id already has a name, and by then
            // the slot bytes have already been written.
            groupTexts.Add("@" + module.id, module.commonValues[MODULE.NAME].ToString());
        }
    }
}
