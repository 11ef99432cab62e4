/*
 * Writes the meta module's CAN addresses, maintenance state and afterclocking flag straight into
 * fixed offsets of the global parameter array, then registers its name in groupTexts.
 */
using JALBETIA.ManagerLayer.Models.Modules;
using static JALBETIA.ManagerLayer.Models.Modules.ConfigItems;
using System;
using System.Collections;

namespace JALBETIA.HardwareLayer.Bulk.Compile {
    class MM {

        internal static void compile(MetaModule module, ref byte[] jalbeTiaParameters, ref Hashtable groupTexts, ref System.Collections.Generic.List<Models.EventList> eventlists) {
            jalbeTiaParameters[0x3A] = (byte)Convert.ToInt16(module.specificValues[MODULE.MM_CAN_ADDRESS]);
            jalbeTiaParameters[0x3B] = (byte)Convert.ToInt16(module.specificValues[MODULE.MM_CAN_LAST_ADDRESS]);
            // Clearing bit 0x04 first keeps a disabled maintenance from leaving an older flag set.
            jalbeTiaParameters[41] &= 0xFB;
            if((bool)module.specificValues[MODULE.MM_MAINTENANCE_ENABLED]) {
                jalbeTiaParameters[41] |= 0x04;
                // The fraction is dropped and the low four bytes go out little-endian, e.g.
                // 0x01020304 gives 04 03 02 01 at 0x34 to 0x37.
                long time = (long)(Convert.ToDouble(module.specificValues[MODULE.MM_MAINTENANCE_DATE_TIME]));
                jalbeTiaParameters[0x34] = (byte)time;
                jalbeTiaParameters[0x35] = (byte)(time >> 8);
                jalbeTiaParameters[0x36] = (byte)(time >> 16);
                jalbeTiaParameters[0x37] = (byte)(time >> 24);

                ListHelper.setMaintenanceMode(module.specificValues[MODULE.MM_MAINTENANCE_PAST_BEHAVIOUR], ref eventlists);


            }
            // Bit 0x08 of byte 40 is inverted: it is set when afterclocking is off.
            if(!(bool)module.specificValues[MODULE.MM_ENABLE_DM_AFTERCLOCKING]) {
                jalbeTiaParameters[40] |= 0x08;
            } else {
                jalbeTiaParameters[40] &= 0xF7;
            }
            groupTexts.Add("@" + module.id, module.commonValues[MODULE.NAME].ToString());
        }
    }
}
