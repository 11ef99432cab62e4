using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using JALBETIA.HardwareLayer.Bulk.Models;
using JALBETIA.ManagerLayer.Models.Modules;
using static JALBETIA.ManagerLayer.Models.Modules.ConfigItems;

using static JALBETIA.HardwareLayer.Bulk.BulkEnums;
using static JALBETIA.HardwareLayer.Bulk.Models.Adresses;
using static JALBETIA.HardwareLayer.Bulk.Models.Entry.Functions;

namespace JALBETIA.HardwareLayer.Bulk.Decompile
{
    static class CMSM
    {
        /// <summary>
        /// Some outputs are written only in some branches: the BMZ signal lines, the relay
        /// duration, the reset surveillance and the name. When those branches are not taken, the
        /// values already in module survive.
        /// </summary>
        internal static void decompile(SensorModule module, byte[] jalbeTiaParameters, List<EventList> eventlists, Hashtable groupTexts)
        {
            // The module's block is ten bytes starting at MODCONF_PARTSIZE * module.id +
            // MODCONF_BEGIN, so for module.id 2 it starts at 2 * MODCONF_PARTSIZE + MODCONF_BEGIN.
            // configWordsReference tells the wrapper which options live in which of these bytes.
            ConfigWordsWrapper words = new ConfigWordsWrapper(new byte[] {
                jalbeTiaParameters[JALBETIA.HardwareLayer.Bulk.BulkEnums.MODCONF_PARTSIZE * module.id + JALBETIA.HardwareLayer.Bulk.BulkEnums.MODCONF_BEGIN + 0],
                jalbeTiaParameters[JALBETIA.HardwareLayer.Bulk.BulkEnums.MODCONF_PARTSIZE * module.id + JALBETIA.HardwareLayer.Bulk.BulkEnums.MODCONF_BEGIN + 1],
                jalbeTiaParameters[JALBETIA.HardwareLayer.Bulk.BulkEnums.MODCONF_PARTSIZE * module.id + JALBETIA.HardwareLayer.Bulk.BulkEnums.MODCONF_BEGIN + 2],
                jalbeTiaParameters[JALBETIA.HardwareLayer.Bulk.BulkEnums.MODCONF_PARTSIZE * module.id + JALBETIA.HardwareLayer.Bulk.BulkEnums.MODCONF_BEGIN + 3],
                jalbeTiaParameters[JALBETIA.HardwareLayer.Bulk.BulkEnums.MODCONF_PARTSIZE * module.id + JALBETIA.HardwareLayer.Bulk.BulkEnums.MODCONF_BEGIN + 4],
                jalbeTiaParameters[JALBETIA.HardwareLayer.Bulk.BulkEnums.MODCONF_PARTSIZE * module.id + JALBETIA.HardwareLayer.Bulk.BulkEnums.MODCONF_BEGIN + 5],
                jalbeTiaParameters[JALBETIA.HardwareLayer.Bulk.BulkEnums.MODCONF_PARTSIZE * module.id + JALBETIA.HardwareLayer.Bulk.BulkEnums.MODCONF_BEGIN + 6],
                jalbeTiaParameters[JALBETIA.HardwareLayer.Bulk.BulkEnums.MODCONF_PARTSIZE * module.id + JALBETIA.HardwareLayer.Bulk.BulkEnums.MODCONF_BEGIN + 7],
                jalbeTiaParameters[JALBETIA.HardwareLayer.Bulk.BulkEnums.MODCONF_PARTSIZE * module.id + JALBETIA.HardwareLayer.Bulk.BulkEnums.MODCONF_BEGIN + 8],
                jalbeTiaParameters[JALBETIA.HardwareLayer.Bulk.BulkEnums.MODCONF_PARTSIZE * module.id + JALBETIA.HardwareLayer.Bulk.BulkEnums.MODCONF_BEGIN + 9]
            }, configWordsReference);

            // Open mode precedence: a clear SWITCH_OPEN_OPTION gives sustain, otherwise a clear
            // SWITCH_MODE gives sustain with stop, otherwise deadman. An option listed in no byte
            // reads as 0 and so counts as clear. Step-auto is always written false.
            if (words.getValue(Options.SWITCH_OPEN_OPTION) != optionAdresses[Options.SWITCH_OPEN_OPTION])
            {
                module.specificValues[MODULE.CM_VENT_MODE_OPEN_SUSTAIN] = true;
                module.specificValues[MODULE.CM_VENT_MODE_OPEN_SUSTAIN_W_STOP] = false;
                module.specificValues[MODULE.CM_VENT_MODE_OPEN_DEADMAN] = false;
                module.specificValues[MODULE.CM_VENT_MODE_OPEN_STEP_AUTO] = false;
            }
            else if (words.getValue(Options.SWITCH_MODE) != optionAdresses[Options.SWITCH_MODE])
            {
                module.specificValues[MODULE.CM_VENT_MODE_OPEN_SUSTAIN] = false;
                module.specificValues[MODULE.CM_VENT_MODE_OPEN_SUSTAIN_W_STOP] = true;
                module.specificValues[MODULE.CM_VENT_MODE_OPEN_DEADMAN] = false;
                module.specificValues[MODULE.CM_VENT_MODE_OPEN_STEP_AUTO] = false;
            }
            else
            {
                module.specificValues[MODULE.CM_VENT_MODE_OPEN_SUSTAIN] = false;
                module.specificValues[MODULE.CM_VENT_MODE_OPEN_SUSTAIN_W_STOP] = false;
                module.specificValues[MODULE.CM_VENT_MODE_OPEN_DEADMAN] = true;
                module.specificValues[MODULE.CM_VENT_MODE_OPEN_STEP_AUTO] = false;
            }

            // Close mode uses the same precedence and reads the same SWITCH_MODE bit as the open
            // mode, so that one bit drives both sustain-with-stop choices.
            if (words.getValue(Options.SWITCH_CLOSE_OPTION) != optionAdresses[Options.SWITCH_CLOSE_OPTION])
            {
                module.specificValues[MODULE.CM_VENT_MODE_CLOSE_SUSTAIN] = true;
                module.specificValues[MODULE.CM_VENT_MODE_CLOSE_SUSTAIN_W_STOP] = false;
                module.specificValues[MODULE.CM_VENT_MODE_CLOSE_DEADMAN] = false;
            }
            else if (words.getValue(Options.SWITCH_MODE) != optionAdresses[Options.SWITCH_MODE])
            {
                module.specificValues[MODULE.CM_VENT_MODE_CLOSE_SUSTAIN] = false;
                module.specificValues[MODULE.CM_VENT_MODE_CLOSE_SUSTAIN_W_STOP] = true;
                module.specificValues[MODULE.CM_VENT_MODE_CLOSE_DEADMAN] = false;
            }
            else
            {
                module.specificValues[MODULE.CM_VENT_MODE_CLOSE_SUSTAIN] = false;
                module.specificValues[MODULE.CM_VENT_MODE_CLOSE_SUSTAIN_W_STOP] = false;
                module.specificValues[MODULE.CM_VENT_MODE_CLOSE_DEADMAN] = true;
            }

            // The signal line flags are only ever set to true here; a clear bit leaves whatever
            // value the module already held.
            if (words.getValue(Options.CM_SD1_SET_TO_BMZ) == optionAdresses[Options.CM_SD1_SET_TO_BMZ])
            {
                module.specificValues[MODULE.CM_BMZ_SIGNAL_LINE_1] = true;
            }
            if (words.getValue(Options.CM_SD2_SET_TO_BMZ) == optionAdresses[Options.CM_SD2_SET_TO_BMZ])
            {
                module.specificValues[MODULE.CM_BMZ_SIGNAL_LINE_2] = true;
            }


            // Each of the three surveillance settings tests the option ending in TRIGGER_SHEV
            // first, mapping it to SHOW_FAILURE, then the OFF option. It falls back to
            // SHOW_FAILURE_AND_TRIGGER_SHEV when neither is set, and if both are set the
            // TRIGGER_SHEV option wins.
            if (words.getValue(Options.CM_BGU_SURVEILLANCE_TRIGGER_SHEV) == optionAdresses[Options.CM_BGU_SURVEILLANCE_TRIGGER_SHEV])
            {
                module.specificValues[MODULE.CM_BREAK_GLASS_UNIT_OPEN_SURVEILLANCE] = Surveillance.SHOW_FAILURE;
            }
            else if (words.getValue(Options.CM_BGU_SURVEILLANCE_OFF) == optionAdresses[Options.CM_BGU_SURVEILLANCE_OFF])
            {
                module.specificValues[MODULE.CM_BREAK_GLASS_UNIT_OPEN_SURVEILLANCE] = Surveillance.OFF;
            }
            else
            {
                module.specificValues[MODULE.CM_BREAK_GLASS_UNIT_OPEN_SURVEILLANCE] = Surveillance.SHOW_FAILURE_AND_TRIGGER_SHEV;
            }

            if (words.getValue(Options.CM_SD1_SURVEILLANCE_TRIGGER_SHEV) == optionAdresses[Options.CM_SD1_SURVEILLANCE_TRIGGER_SHEV])
            {
                module.specificValues[MODULE.CM_SMOKE_DETECTOR_LINE_1_SURVEILLANCE] = Surveillance.SHOW_FAILURE;
            }
            else if (words.getValue(Options.CM_SD1_SURVEILLANCE_OFF) == optionAdresses[Options.CM_SD1_SURVEILLANCE_OFF])
            {
                module.specificValues[MODULE.CM_SMOKE_DETECTOR_LINE_1_SURVEILLANCE] = Surveillance.OFF;
            }
            else
            {
                module.specificValues[MODULE.CM_SMOKE_DETECTOR_LINE_1_SURVEILLANCE] = Surveillance.SHOW_FAILURE_AND_TRIGGER_SHEV;
            }

            if (words.getValue(Options.CM_SD2_SURVEILLANCE_TRIGGER_SHEV) == optionAdresses[Options.CM_SD2_SURVEILLANCE_TRIGGER_SHEV])
            {
                module.specificValues[MODULE.CM_SMOKE_DETECTOR_LINE_2_SURVEILLANCE] = Surveillance.SHOW_FAILURE;
            }
            else if (words.getValue( Options.CM_SD2_SURVEILLANCE_OFF) == optionAdresses[Options.CM_SD2_SURVEILLANCE_OFF])
            {
                module.specificValues[MODULE.CM_SMOKE_DETECTOR_LINE_2_SURVEILLANCE] = Surveillance.OFF;
            }
            else
            {
                module.specificValues[MODULE.CM_SMOKE_DETECTOR_LINE_2_SURVEILLANCE] = Surveillance.SHOW_FAILURE_AND_TRIGGER_SHEV;
            }

            // Tested in this order: REEVALUATE_SD, TRIGGER_SHEV, OFF, then REEVALUATE_SD reading
            // 0.
            if (words.getValue(Options.CM_BGU_RESET_SURVEILLANCE_REEVALUATE_SD) == optionAdresses[Options.CM_BGU_RESET_SURVEILLANCE_REEVALUATE_SD])
            {
                module.specificValues[MODULE.CM_BREAK_GLASS_UNIT_RESET_SURVEILLANCE] = Surveillance.SHOW_FAILURE_AND_EVALUATE_SMOKEDETECTOR;
            }
            else if (words.getValue(Options.CM_BGU_RESET_SURVEILLANCE_TRIGGER_SHEV) == optionAdresses[Options.CM_BGU_RESET_SURVEILLANCE_TRIGGER_SHEV])
            {
                module.specificValues[MODULE.CM_BREAK_GLASS_UNIT_RESET_SURVEILLANCE] = Surveillance.SHOW_FAILURE_AND_TRIGGER_SHEV;
            }
            else if (words.getValue(Options.CM_BGU_RESET_SURVEILLANCE_OFF) == optionAdresses[Options.CM_BGU_RESET_SURVEILLANCE_OFF])
            {
                module.specificValues[MODULE.CM_BREAK_GLASS_UNIT_RESET_SURVEILLANCE] = Surveillance.OFF;
            }
            else if (words.getValue(Options.CM_BGU_RESET_SURVEILLANCE_REEVALUATE_SD) == 0)
            {
                module.specificValues[MODULE.CM_BREAK_GLASS_UNIT_RESET_SURVEILLANCE] = Surveillance.SHOW_FAILURE;
            }

            if (words.getValue(Options.CM_FRONT_BTN_RESET) == optionAdresses[Options.CM_FRONT_BTN_RESET])
            {
                module.specificValues[MODULE.CM_FRONT_BTN_DOES_RESET] = true;
            }
            else
            {
                module.specificValues[MODULE.CM_FRONT_BTN_DOES_RESET] = false;
            }

            // Five-bit value spread over two bytes: bits 5-7 of byte 2 become bits 0-2, and bits
            // 0-1 of byte 3 become bits 3-4, giving 0 to 31. Example: byte 2 = 0x60 gives 3 and
            // byte 3 = 0x02 gives 16, so the setting is 19.
            int relaisTimeSetting = ((words.words[2] >> 5 | (words.words[3]) << 3) & 0b0011111);
            // Zero means permanent switching; in that case CM_NOTIFICATION_RELAIS_DURATION is not
            // written and keeps its previous value.
            if (relaisTimeSetting > 0)
            {
                module.specificValues[MODULE.CM_NOTIFICATION_RELAIS_SWITCHING_BEHAVIOUR_PERMANENT] = false;
                module.specificValues[MODULE.CM_NOTIFICATION_RELAIS_SWITCHING_BEHAVIOUR_TIMED] = true;
                module.specificValues[MODULE.CM_NOTIFICATION_RELAIS_DURATION] = relaisTimeSetting;
            }
            else
            {
                module.specificValues[MODULE.CM_NOTIFICATION_RELAIS_SWITCHING_BEHAVIOUR_PERMANENT] = true;
                module.specificValues[MODULE.CM_NOTIFICATION_RELAIS_SWITCHING_BEHAVIOUR_TIMED] = false;
            }


            // Fault functions are searched before the SHEV functions, so a module found through
            // both gets SWITCHED_WHEN_FAULT_OF_GROUP.
            if (determineBehaviourBy(module.id, new List<Entry.Functions> { SM_E_STOERUNG, DM_E_STOERUNG }, eventlists))
            {
                module.specificValues[MODULE.CM_NOTIFICATION_RELAIS_TRIGGER] = RelaisTrigger.SWITCHED_WHEN_FAULT_OF_GROUP;
            }
            else if (determineBehaviourBy(module.id, new List<Entry.Functions> { SM_RWA_NOTAUF, SM_E_ANALOG }, eventlists))
            {
                module.specificValues[MODULE.CM_NOTIFICATION_RELAIS_TRIGGER] = RelaisTrigger.SWITCHED_WHEN_IS_SHEV;
            }
            else
            {
                module.specificValues[MODULE.CM_NOTIFICATION_RELAIS_TRIGGER] = RelaisTrigger.OFF;
            }

            // Keys are the prefix plus the decimal module id, e.g. "@7" and then "M7" for id 7.
            // The "M" key is consulted only when no "@" key exists. An "@" value that is not a
            // string leaves the name unchanged.
            if (groupTexts.ContainsKey("@" + module.id))
            {
                string name = groupTexts["@" + module.id] as string;
                if (name != null)
                {
                    module.commonValues[MODULE.NAME] = name;
                    return;
                }
            }
            else if (groupTexts.ContainsKey("M" + module.id))
            {
                string name = groupTexts["M" + module.id] as string;
                if (name != null)
                {
                    module.commonValues[MODULE.NAME] = name;
                }
            }
        }

        /// <summary>
        /// Walks a three-level chain of event lists. Each entry of eventlists[0] points through its
        /// first index to a second-tier list. In that list, the first entry with a searched
        /// function points through its first two indices to lists that may hold a CSM_MELDERELAIS
        /// entry, whose parameter 2 lists module ids. Returns true as soon as one such list
        /// contains modid, and false after the whole walk.
        /// </summary>
        private static bool determineBehaviourBy(ushort modid, List<Models.Entry.Functions> searchedFunctions, List<EventList> eventlists)
        {
            foreach (Entry eintrag in eventlists[0].getEntries())
            {
                // Entries without any event list index are skipped, and only the first index is
                // followed.
                if (eintrag.GetEreignisListe().Length != 0)
                {
                    EventList tierTwo = ListHelper.getEventListByIndex(eintrag.GetEreignisListe()[0], eventlists);

                    foreach (Models.Entry.Functions func in searchedFunctions)
                    {
                        if (tierTwo.ContriansFkt(func))
                        {
                            // The function entry is expected to carry at least two event list
                            // indices; a lookup that yields null is skipped.
                            for (int a = 0; a < 2; a++)
                            {
                                EventList currentEnvl = ListHelper.getEventListByIndex(tierTwo.tryGet1stFktEintrag(func).GetEreignisListe()[a], eventlists);
                                if (currentEnvl != null && currentEnvl.ContriansFkt(CSM_MELDERELAIS))
                                {
                                    // Parameter 2 of the relay entry is read as a ushort[] of
                                    // module ids.
                                    if (new List<ushort>((ushort[])currentEnvl.tryGet1stFktEintrag(CSM_MELDERELAIS)?.GetParam(2)?.GetValue()).Contains(modid))
                                    {
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }
    }
}
