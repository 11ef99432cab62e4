/*
 * Fills a MetaModule's settings from fixed positions in the parameter byte array rather than from
 * a per-module block. It reads two feedback times, a maintenance timestamp and flag bits, and
 * takes the log filter from moduleParameters. The past-maintenance behaviour comes from
 * ListHelper, which reads it from the event lists. The name is taken from groupTexts, with the "@"
 * key checked before "Z".
 */
using JALBETIA.HardwareLayer.Bulk.Models;
using JALBETIA.ManagerLayer.Models.Modules;
using System.Collections;
using System.Collections.Generic;
using static JALBETIA.ManagerLayer.Models.Modules.ConfigItems;


namespace JALBETIA.HardwareLayer.Bulk.Decompile {
    internal class MM {
        internal static void decompile(MetaModule module, byte[] jalbeTiaParameters, Dictionary<MODULE, object>[] moduleParameters, Hashtable groupTexts, List<EventList> eventLists) {
            // 0xFF is treated as unset and stored as 0; other byte values are kept as they are.
            module.specificValues[MODULE.MM_ALTERNATEFEEDBACK_FAIL_TIME] = (decimal)(jalbeTiaParameters[58] == 0xFF ? 0 : jalbeTiaParameters[58]);
            module.specificValues[MODULE.MM_ALTERNATEFEEDBACK_OK_TIME] = (decimal)(jalbeTiaParameters[59] == 0xFF ? 0 : jalbeTiaParameters[59]);
            // moduleParameters[module.id] must be non-null and contain MM_LOGFILTER, or this
            // throws.
            module.specificValues[MODULE.MM_LOGFILTER] =  moduleParameters[module.id][MODULE.MM_LOGFILTER];
            byte[] wartungsbytes = new byte[4];
            wartungsbytes[0] = jalbeTiaParameters[52];
            wartungsbytes[1] = jalbeTiaParameters[53];
            wartungsbytes[2] = jalbeTiaParameters[54];
            wartungsbytes[3] = jalbeTiaParameters[55];
            // Bytes 52 to 55 are combined with the low byte first. The shifts run in int, so four
            // 0xFF bytes sum to -1 rather than 0xFFFFFFFF.
            long wartungsdatum = (wartungsbytes[3] << 24) + (wartungsbytes[2] << 16) + (wartungsbytes[1] << 8) + wartungsbytes[0];
            // All bytes at 0xFF means no maintenance is stored, and none of the three maintenance
            // keys is written.
            if(wartungsdatum != 0x00000000FFFFFFFF && wartungsdatum != -1) {
                // Bit mask 4 of byte 41 turns maintenance on.
                if((jalbeTiaParameters[41] & 4) == 4) {
                    module.specificValues[MODULE.MM_MAINTENANCE_ENABLED] = true;
                } else {
                    module.specificValues[MODULE.MM_MAINTENANCE_ENABLED] = false;
                }
                module.specificValues[MODULE.MM_MAINTENANCE_DATE_TIME] = wartungsdatum;
                module.specificValues[MODULE.MM_MAINTENANCE_PAST_BEHAVIOUR] = ListHelper.determinWartungsMode(eventLists);
            }
            // The value is inverted: it is true when bit mask 8 of byte 40 is clear.
            module.specificValues[MODULE.MM_ENABLE_DM_AFTERCLOCKING] = (jalbeTiaParameters[40] & 8) != 8;


            if (groupTexts.ContainsKey("@" + module.id)) {
                string name = groupTexts["@" + module.id] as string;
                if (name != null) module.commonValues[MODULE.NAME] = name;
            } else if (groupTexts.ContainsKey("Z")) {
                string name = groupTexts["Z"] as string;
                if (name != null) module.commonValues[MODULE.NAME] = name;
            }

        }

    }
}
