/*
 * Sets a RelaisModule's relay signal flags from its ten configuration bytes, located in the
 * parameter array by module.id. Each byte block is wrapped in ConfigWordsWrapper and read option
 * by option. For each of six relays, the collected option is checked first, and the timed option
 * only when collected does not match. So at most one of the two flags is set per relay, and only
 * true values are written. Finally, a name from groupTexts goes into commonValues.
 */
using JALBETIA.HardwareLayer.Bulk.Models;
using JALBETIA.HardwareLayer.Bulk;
using JALBETIA.ManagerLayer.Models.Modules;
using static JALBETIA.ManagerLayer.Models.Modules.ConfigItems;
using JALBETIA.ManagerLayer.Models;
using static JALBETIA.ManagerLayer.Models.Modules.DriveModule;
using System.Collections;

namespace JALBETIA.HardwareLayer.Bulk.Decompile {
    internal class RM {
        internal static void decompile(RelaisModule module, byte[] jalbeTiaParameters, Hashtable groupTexts) {
            // The block for module id n starts at MODCONF_PARTSIZE * n + MODCONF_BEGIN. The array
            // must hold ten bytes from there on, or indexing throws.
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
            // An option matches when getValue equals the value stored for it in optionAdresses. If
            // the collected option matches, the timed one is never read for this relay, even if it
            // also matches.
            if (words.getValue(Adresses.Options.RM_RELAIS_1_COLLECTED) == Adresses.optionAdresses[Adresses.Options.RM_RELAIS_1_COLLECTED]) {
                module.specificValues[MODULE.RM_R1_COLLECTED_SIGNAL] = true;
            }else if (words.getValue(Adresses.Options.RM_RELAIS_1_TIMED) == Adresses.optionAdresses[Adresses.Options.RM_RELAIS_1_TIMED]) {
                module.specificValues[MODULE.RM_R1_TIMED_SIGNAL] = true;
            }
            // Relays 2 to 6 repeat the same collected-before-timed check, each with its own pair
            // of option addresses and keys.
            if (words.getValue(Adresses.Options.RM_RELAIS_2_COLLECTED) == Adresses.optionAdresses[Adresses.Options.RM_RELAIS_2_COLLECTED]) {
                module.specificValues[MODULE.RM_R2_COLLECTED_SIGNAL] = true;
            } else if (words.getValue(Adresses.Options.RM_RELAIS_2_TIMED) == Adresses.optionAdresses[Adresses.Options.RM_RELAIS_2_TIMED]) {
                module.specificValues[MODULE.RM_R2_TIMED_SIGNAL] = true;
            }
            if (words.getValue(Adresses.Options.RM_RELAIS_3_COLLECTED) == Adresses.optionAdresses[Adresses.Options.RM_RELAIS_3_COLLECTED]) {
                module.specificValues[MODULE.RM_R3_COLLECTED_SIGNAL] = true;
            } else if (words.getValue(Adresses.Options.RM_RELAIS_3_TIMED) == Adresses.optionAdresses[Adresses.Options.RM_RELAIS_3_TIMED]) {
                module.specificValues[MODULE.RM_R3_TIMED_SIGNAL] = true;
            }
            if (words.getValue(Adresses.Options.RM_RELAIS_4_COLLECTED) == Adresses.optionAdresses[Adresses.Options.RM_RELAIS_4_COLLECTED]) {
                module.specificValues[MODULE.RM_R4_COLLECTED_SIGNAL] = true;
            } else if (words.getValue(Adresses.Options.RM_RELAIS_4_TIMED) == Adresses.optionAdresses[Adresses.Options.RM_RELAIS_4_TIMED]) {
                module.specificValues[MODULE.RM_R4_TIMED_SIGNAL] = true;
            }
            if (words.getValue(Adresses.Options.RM_RELAIS_5_COLLECTED) == Adresses.optionAdresses[Adresses.Options.RM_RELAIS_5_COLLECTED]) {
                module.specificValues[MODULE.RM_R5_COLLECTED_SIGNAL] = true;
            } else if (words.getValue(Adresses.Options.RM_RELAIS_5_TIMED) == Adresses.optionAdresses[Adresses.Options.RM_RELAIS_5_TIMED]) {
                module.specificValues[MODULE.RM_R5_TIMED_SIGNAL] = true;
            }
            if (words.getValue(Adresses.Options.RM_RELAIS_6_COLLECTED) == Adresses.optionAdresses[Adresses.Options.RM_RELAIS_6_COLLECTED]) {
                module.specificValues[MODULE.RM_R6_COLLECTED_SIGNAL] = true;
            } else if (words.getValue(Adresses.Options.RM_RELAIS_6_TIMED) == Adresses.optionAdresses[Adresses.Options.RM_RELAIS_6_TIMED]) {
                module.specificValues[MODULE.RM_R6_TIMED_SIGNAL] = true;
            }


            // The "@" key takes priority over the "M" key. A non-string entry under "@" leaves the
            // name unchanged and does not fall back to "M".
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
