/*
 * Fills an IntelligentDriveModule's settings from the raw parameter byte array. It copies the
 * module's ten configuration bytes, found at an offset derived from module.id, into a
 * ConfigWordsWrapper so option bits can be read with getValue. Preset entries from
 * moduleParameters are copied into specificValues first, and the values decoded from the words
 * then overwrite or add to them. The notification contacts and the stroke reactions fall back to
 * ListHelper, which reads them from the event lists. Finally, a name from groupTexts goes into
 * commonValues.
 */
using JALBETIA.HardwareLayer.Bulk.Models;
using System;
using System.Collections.Generic;
using JALBETIA.HardwareLayer.Bulk;
using JALBETIA.ManagerLayer.Models.Modules;
using static JALBETIA.ManagerLayer.Models.Modules.ConfigItems;
using JALBETIA.ManagerLayer.Models;
using static JALBETIA.ManagerLayer.Models.Modules.DriveModule;
using System.Collections;

namespace JALBETIA.HardwareLayer.Bulk.Decompile {
    internal class IDM {
        internal static void decompile(IntelligentDriveModule module, byte[] jalbeTiaParameters, Dictionary<MODULE, object>[] moduleParameters, List<StandardModuleModel> modules, List<EventList> eventlists, Hashtable groupTexts, int localCanId) {
            // The block for module id n starts at MODCONF_PARTSIZE * n + MODCONF_BEGIN and is ten
            // bytes long. For example, id 3 reads the bytes from 3 * MODCONF_PARTSIZE +
            // MODCONF_BEGIN through that index + 9. The array must reach that far or indexing
            // throws IndexOutOfRangeException.
            ConfigWordsWrapper words = new ConfigWordsWrapper(new byte[] {jalbeTiaParameters[BulkEnums.MODCONF_PARTSIZE * module.id + BulkEnums.MODCONF_BEGIN],
                                                            jalbeTiaParameters[BulkEnums.MODCONF_PARTSIZE * module.id+BulkEnums.MODCONF_BEGIN+1],
                                                            jalbeTiaParameters[BulkEnums.MODCONF_PARTSIZE * module.id+BulkEnums.MODCONF_BEGIN+2],
                                                            jalbeTiaParameters[BulkEnums.MODCONF_PARTSIZE * module.id+BulkEnums.MODCONF_BEGIN+3],
                                                            jalbeTiaParameters[BulkEnums.MODCONF_PARTSIZE * module.id+BulkEnums.MODCONF_BEGIN+4],
                                                            jalbeTiaParameters[BulkEnums.MODCONF_PARTSIZE * module.id+BulkEnums.MODCONF_BEGIN+5],
                                                            jalbeTiaParameters[BulkEnums.MODCONF_PARTSIZE * module.id+BulkEnums.MODCONF_BEGIN+6],
                                                            jalbeTiaParameters[BulkEnums.MODCONF_PARTSIZE * module.id+BulkEnums.MODCONF_BEGIN+7],
                                                            jalbeTiaParameters[BulkEnums.MODCONF_PARTSIZE * module.id+BulkEnums.MODCONF_BEGIN+8],
                                                            jalbeTiaParameters[BulkEnums.MODCONF_PARTSIZE * module.id+BulkEnums.MODCONF_BEGIN+9] }, Adresses.configWordsReference);
            // A null entry means no preset values for this module. Presets are copied before
            // decoding, so any key decoded below replaces the preset value.
            if (moduleParameters[module.id] != null) {
                foreach (var par in moduleParameters[module.id]) {
                    module.specificValues[par.Key] = par.Value;
                }
            }
            // Each step of a byte is 0.02 V: words[6] = 120 gives 240 / 100 = 2.4, then 10 - 2.4 = 7.6.
            module.specificValues[MODULE.IDM_HIGHER] = 10 - Convert.ToDecimal(words.words[6]) * 2 / 100;
            // words[7] = 149 gives 298 / 100 = 2.98.
            module.specificValues[MODULE.IDM_LOWER] = Convert.ToDecimal(words.words[7]) * 2 / 100;
            // The raw byte is stored unscaled, from 0 to 255.
            module.specificValues[MODULE.IDM_ALLOWED_WIND_DIRECTION] = (int)words.words[8];
            // An option is on when getValue returns exactly the value stored for it in
            // optionAdresses. When they differ, the key is not set to false; any preset value is
            // kept.
            if (words.getValue(Adresses.Options.SWITCH_CLOSE_OPTION) == Adresses.optionAdresses[Adresses.Options.SWITCH_CLOSE_OPTION]) {
                module.specificValues[MODULE.IDM_VENT_MODE_CLOSE_SUSTAIN_W_STOP] = true;
            }
            if (words.getValue(Adresses.Options.SWITCH_OPEN_OPTION) == Adresses.optionAdresses[Adresses.Options.SWITCH_OPEN_OPTION]) {
                module.specificValues[MODULE.IDM_VENT_MODE_OPEN_SUSTAIN_W_STOP] = true;
            }
            // Both bits set gives the combined option and one bit gives that side. With neither
            // bit set, contact 1's notification is worked out from the event lists instead.
            if (words.getValue(Adresses.Options.DM_NOTIFICATION_CONTACT_1_CLOSE)> 0 && words.getValue(Adresses.Options.DM_NOTIFICATION_CONTACT_1_OPEN) > 0) {
                module.specificValues[MODULE.DM_NOTIFICATION_CONTACT_1] = new NotContactOption(NotContactOption.Value.LOCK_SIG_OPEN_AND_CLOSE);
            } else if (words.getValue(Adresses.Options.DM_NOTIFICATION_CONTACT_1_OPEN) > 0) {
                module.specificValues[MODULE.DM_NOTIFICATION_CONTACT_1] = new NotContactOption(NotContactOption.Value.LOCK_SIG_OPEN);
            } else if (words.getValue(Adresses.Options.DM_NOTIFICATION_CONTACT_1_CLOSE) > 0) {
                module.specificValues[MODULE.DM_NOTIFICATION_CONTACT_1] = new NotContactOption(NotContactOption.Value.LOCK_SIG_CLOSE);
            } else {
                module.specificValues[MODULE.DM_NOTIFICATION_CONTACT_1] = ListHelper.extracDMRelaisNotification(1,module, eventlists, localCanId);

            }
            // Same decision for contact 2, with extracDMRelaisNotification given 2.
            if (words.getValue(Adresses.Options.DM_NOTIFICATION_CONTACT_2_CLOSE) > 0 && words.getValue(Adresses.Options.DM_NOTIFICATION_CONTACT_2_OPEN) > 0) {
                module.specificValues[MODULE.DM_NOTIFICATION_CONTACT_2] = new NotContactOption(NotContactOption.Value.LOCK_SIG_OPEN_AND_CLOSE);
            } else if (words.getValue(Adresses.Options.DM_NOTIFICATION_CONTACT_2_OPEN) > 0) {
                module.specificValues[MODULE.DM_NOTIFICATION_CONTACT_2] = new NotContactOption(NotContactOption.Value.LOCK_SIG_OPEN);
            } else if (words.getValue(Adresses.Options.DM_NOTIFICATION_CONTACT_2_CLOSE) > 0) {
                module.specificValues[MODULE.DM_NOTIFICATION_CONTACT_2] = new NotContactOption(NotContactOption.Value.LOCK_SIG_CLOSE);
            } else {
                module.specificValues[MODULE.DM_NOTIFICATION_CONTACT_2] = ListHelper.extracDMRelaisNotification(2,module, eventlists, localCanId);
            }
            // Unlike the vent mode flags, this key is always written, as true or false.
            module.specificValues[MODULE.IDM_USE_ANALOG_INPUT] = words.getValue(Adresses.Options.IDM_POTI_USAGE) == Adresses.optionAdresses[Adresses.Options.IDM_POTI_USAGE];
            int tmpVar = words.words[2];
            // Bytes above 100 are clamped: 150 becomes 100, while 0 to 100 pass through unchanged.
            module.specificValues[MODULE.IDM_THRESHOLD_MANUAL_OPEN] = (tmpVar <= 100) ? tmpVar : 100;
            int tmpVar2 = words.words[3];
            module.specificValues[MODULE.IDM_THRESHOLD_MANUAL_CLOSE] = (tmpVar2 <= 100) ? tmpVar2 : 100;
            if (words.getValue(Adresses.Options.IDM_AUTO_VENTILATION_ON) == Adresses.optionAdresses[Adresses.Options.IDM_AUTO_VENTILATION_ON]) {
                module.specificValues[MODULE.IDM_USE_RUNTIME_MODE] = true;
                // The value is 16 bits with the low byte first. For example, words[5] = 1 and
                // words[4] = 44 give 256 + 44 = 300. It is only written when auto ventilation is
                // on; otherwise any preset value stays.
                module.specificValues[MODULE.IDM_DRIVES_CLOSE_AFTER] = (decimal)((words.words[5] << 8) | (words.words[4]));
            } else {
                module.specificValues[MODULE.IDM_USE_RUNTIME_MODE] = false;
            }
            // Both stroke reactions come only from the event lists and the module list, not from
            // the configuration words.
            module.specificValues[MODULE.IDM_STROKE_EVALUATION_REACTION_1] = ListHelper.extractIDMStrokeSurveillance(1, eventlists, modules, module.id, localCanId);
            module.specificValues[MODULE.IDM_STROKE_EVALUATION_REACTION_2] = ListHelper.extractIDMStrokeSurveillance(2, eventlists, modules, module.id, localCanId);

            // The "@" key takes priority over the "M" key. A non-string entry leaves the name
            // unchanged and does not fall through to "M".
            if (groupTexts.ContainsKey("@" + module.id)) {
                string name = groupTexts["@" + module.id] as string;
                if (name != null) module.commonValues[MODULE.NAME] = name;
            } else if (groupTexts.ContainsKey("M" + module.id)) {
                string name = groupTexts["M" + module.id] as string;
                if (name != null) module.commonValues[MODULE.NAME] = name;
            }
        }
    }
}
