/*
 * Restores a weather module's settings from a raw parameter image: it reads the module's block of
 * configuration bytes, copies any prepared module-specific values, derives two delays from
 * configuration words and picks a name from a text table.
 */
using JALBETIA.HardwareLayer.Bulk.Models;
using JALBETIA.ManagerLayer.Models.Actors;
using JALBETIA.ManagerLayer.Models.Modules;
using static JALBETIA.ManagerLayer.Models.Modules.ConfigItems;
using System.Collections.Generic;
using System.Collections;

namespace JALBETIA.HardwareLayer.Bulk.Decompile
{
    class WM
    {
        internal static void decompile(WeatherModule module, byte[] jalbeTiaParameters, Dictionary<ConfigItems.MODULE, object>[] moduleParameters, Hashtable groupTexts)
        {
            // Ten consecutive bytes starting at MODCONF_PARTSIZE × id + MODCONF_BEGIN form this
            // module's block, so each id indexes a fixed-size slot.
            ConfigWordsWrapper cww = new ConfigWordsWrapper(new byte[] {
                jalbeTiaParameters[(BulkEnums.MODCONF_PARTSIZE * module.id) + BulkEnums.MODCONF_BEGIN + 0],
                jalbeTiaParameters[(BulkEnums.MODCONF_PARTSIZE * module.id) + BulkEnums.MODCONF_BEGIN + 1],
                jalbeTiaParameters[(BulkEnums.MODCONF_PARTSIZE * module.id) + BulkEnums.MODCONF_BEGIN + 2],
                jalbeTiaParameters[(BulkEnums.MODCONF_PARTSIZE * module.id) + BulkEnums.MODCONF_BEGIN + 3],
                jalbeTiaParameters[(BulkEnums.MODCONF_PARTSIZE * module.id) + BulkEnums.MODCONF_BEGIN + 4],
                jalbeTiaParameters[(BulkEnums.MODCONF_PARTSIZE * module.id) + BulkEnums.MODCONF_BEGIN + 5],
                jalbeTiaParameters[(BulkEnums.MODCONF_PARTSIZE * module.id) + BulkEnums.MODCONF_BEGIN + 6],
                jalbeTiaParameters[(BulkEnums.MODCONF_PARTSIZE * module.id) + BulkEnums.MODCONF_BEGIN + 7],
                jalbeTiaParameters[(BulkEnums.MODCONF_PARTSIZE * module.id) + BulkEnums.MODCONF_BEGIN + 8],
                jalbeTiaParameters[(BulkEnums.MODCONF_PARTSIZE * module.id) + BulkEnums.MODCONF_BEGIN + 9]
            }, Models.Adresses.configWordsReference);

            //***** Modulspezifische Werte *****
            if (moduleParameters[(int)module.id] != null)
                foreach (KeyValuePair<ConfigItems.MODULE, object> item in moduleParameters[(int)module.id])
                    module.specificValues[item.Key] = item.Value;

            // Copied values are applied first, so both delay entries overwrite anything
            // moduleParameters held under the same keys.
            module.specificValues[ConfigItems.MODULE.WM_SWITCH_ON_DELAY] = (decimal)cww.words[7];

            // words[5] is the high byte and words[4] the low one, e.g. 0x01 and 0x2C give 300.
            module.specificValues[ConfigItems.MODULE.WM_SWITCH_OFF_DELAY] = (decimal)(cww.words[5] << 8 | cww.words[4]);

            // A name under "@" plus the id wins; if that key exists but is not a string, no name
            // is set and the "M" key is not tried.
            if (groupTexts.ContainsKey("@" + module.id))
            {
                if (groupTexts["@" + module.id] is string)
                    module.commonValues[ConfigItems.MODULE.NAME] = (string)groupTexts["@" + module.id];
            }
            else if (groupTexts.ContainsKey("M" + module.id) && groupTexts["M" + module.id] is string)
                module.commonValues[ConfigItems.MODULE.NAME] = (string)groupTexts["M" + module.id];
        }
    }
}
