using JALBETIA.HardwareLayer.Bulk.Decompile;
using JALBETIA.HardwareLayer.Bulk.Models;
using JALBETIA.ManagerLayer.Models.Modules;
using static JALBETIA.ManagerLayer.Models.Modules.ConfigItems;
using System;
using System.Collections;
using System.Collections.Generic;

namespace JALBETIA.HardwareLayer.Bulk.Compile
{
    /// <summary>
    /// Compiles a weather module into its ten config bytes, the counterpart of Decompile.WM. The
    /// sensor and threshold settings go to moduleParameters and are written to the module
    /// registers.
    /// </summary>
    class WM
    {
        internal static void compile(WeatherModule module, ref byte[] jalbeTiaParameters, ref Dictionary<MODULE, object>[] moduleParameters, ref Hashtable groupTexts)
        {
            moduleParameters[module.id] = new Dictionary<MODULE, object>();
            foreach (KeyValuePair<MODULE, object> parameter in module.specificValues)
            {
                if (parameter.Key != MODULE.WM_SWITCH_ON_DELAY && parameter.Key != MODULE.WM_SWITCH_OFF_DELAY)
                {
                    moduleParameters[module.id][parameter.Key] = parameter.Value;
                }
            }

            ConfigWordsWrapper cww = new ConfigWordsWrapper(new byte[10], Adresses.configWordsReference);
            // Switch-on delay in word 7, switch-off delay split into word 5 (high) and word 4 (low).
            cww.words[7] = (byte)Convert.ToUInt16(module.specificValues[MODULE.WM_SWITCH_ON_DELAY]);
            ushort offDelay = Convert.ToUInt16(module.specificValues[MODULE.WM_SWITCH_OFF_DELAY]);
            cww.words[5] = (byte)(offDelay >> 8);
            cww.words[4] = (byte)(offDelay & 0xFF);

            for (int i = 0; i < BulkEnums.MODCONF_PARTSIZE; i++)
            {
                jalbeTiaParameters[BulkEnums.MODCONF_PARTSIZE * module.id + BulkEnums.MODCONF_BEGIN + i] = cww.words[i];
            }

            groupTexts.Add("@" + module.id, module.commonValues[MODULE.NAME].ToString());
        }
    }
}
