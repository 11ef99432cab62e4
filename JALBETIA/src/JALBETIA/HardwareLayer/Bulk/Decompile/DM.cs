using JALBETIA.ManagerLayer.Models.Modules;
using System;
using System.Collections;
using System.Collections.Generic;
using JALBETIA.HardwareLayer.Bulk.Models;

namespace JALBETIA.HardwareLayer.Bulk.Decompile
{
    class DM
    {
        /// <summary>
        /// module.id must index both moduleParameters and a full block in jalbeTiaParameters, or an
        /// IndexOutOfRangeException ends the call. Results go only into the module passed in, and
        /// nothing is returned.
        /// </summary>
        internal static void decompile(DriveModule module, byte[] jalbeTiaParameters, Dictionary<ManagerLayer.Models.Modules.ConfigItems.MODULE, Object>[] moduleParameters,List<EventList> eventlists,Hashtable groupTexts, int localCanId)
        {

            // The block starts at MODCONF_PARTSIZE * module.id + MODCONF_BEGIN, so blocks sit back
            // to back. For example, module 2 reads ten bytes from 2 * MODCONF_PARTSIZE +
            // MODCONF_BEGIN.
            ConfigWordsWrapper conf_word = new ConfigWordsWrapper(new byte[] {jalbeTiaParameters[BulkEnums.MODCONF_PARTSIZE * module.id + BulkEnums.MODCONF_BEGIN],
            jalbeTiaParameters[BulkEnums.MODCONF_PARTSIZE * module.id + BulkEnums.MODCONF_BEGIN+1],
            jalbeTiaParameters[BulkEnums.MODCONF_PARTSIZE * module.id + BulkEnums.MODCONF_BEGIN + 2],
            jalbeTiaParameters[BulkEnums.MODCONF_PARTSIZE * module.id + BulkEnums.MODCONF_BEGIN + 3],
            jalbeTiaParameters[BulkEnums.MODCONF_PARTSIZE * module.id + BulkEnums.MODCONF_BEGIN + 4],
            jalbeTiaParameters[BulkEnums.MODCONF_PARTSIZE * module.id + BulkEnums.MODCONF_BEGIN + 5],
            jalbeTiaParameters[BulkEnums.MODCONF_PARTSIZE * module.id + BulkEnums.MODCONF_BEGIN + 6],
            jalbeTiaParameters[BulkEnums.MODCONF_PARTSIZE * module.id + BulkEnums.MODCONF_BEGIN + 7],
            jalbeTiaParameters[BulkEnums.MODCONF_PARTSIZE * module.id + BulkEnums.MODCONF_BEGIN + 8],
                jalbeTiaParameters[BulkEnums.MODCONF_PARTSIZE * module.id + BulkEnums.MODCONF_BEGIN + 9]}, Adresses.configWordsReference);

            // Apply special settings
            if (moduleParameters[module.id] != null)
            {
                // A null entry means this module has no special settings. Otherwise every pair is
                // copied, replacing keys already present.
                foreach (KeyValuePair<ManagerLayer.Models.Modules.ConfigItems.MODULE, Object> conf in moduleParameters[module.id])
                {
                    module.specificValues[conf.Key] = conf.Value;
                }
            }


            // Magnet is tested before gas, so if both match, magnet wins and no duration is
            // decoded. A mode counts as set only when getValue returns exactly the value held for
            // it in Adresses.optionAdresses.
            if (conf_word.getValue(Adresses.Options.DM_MODE_MAGNET) == (Adresses.optionAdresses[Adresses.Options.DM_MODE_MAGNET]))
            {
                module.specificValues[ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_OPERATION_MODE] = (int)DriveModule.VentilationModes.RaflamatMagnet;
            }
            else if (conf_word.getValue(Adresses.Options.DM_MODE_GAS) == (Adresses.optionAdresses[Adresses.Options.DM_MODE_GAS]))
            {
                module.specificValues[ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_OPERATION_MODE] = (int)DriveModule.VentilationModes.Rda;

                // The 16-bit duration takes words[3] as the high part and words[2] as the low
                // part, so words[3]=1 and words[2]=44 give 256 | 44 = 300, stored as decimal.
                module.specificValues[ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_DGB_DURATION] = (decimal)(
                    Convert.ToInt32(
                    ((conf_word.words[3] << 8) |
                    (conf_word.words[2]))));
            }
            else //default
            {
                module.specificValues[ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_OPERATION_MODE] = (int)DriveModule.VentilationModes.Raflamat;
                // Runtime (words 3/2) and duration (words 5/4) use the same layout and are stored
                // as decimal, which the cast in the timed check relies on.
                module.specificValues[ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_VENT_RUNTIME] = (decimal)(
                     (conf_word.words[3] << 8) |
                     (conf_word.words[2]));
                module.specificValues[ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_VENT_DURATION] = (decimal)(
                     (conf_word.words[5] << 8) |
                     (conf_word.words[4]));


                if (conf_word.getValue(Adresses.Options.DM_MODE_TIMED) == (Adresses.optionAdresses[Adresses.Options.DM_MODE_TIMED]))
                {
                    // A runtime of 65000 or more leaves the flag untouched.
                    if ((decimal)module.specificValues[ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_VENT_RUNTIME] < 65000)
                    {
                        module.specificValues[ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_USE_VENT_RUNTIME] = true;
                    }
                }
                if(conf_word.getValue(Adresses.Options.DM_MODE_AUTO_CLOSE) == (Adresses.optionAdresses[Adresses.Options.DM_MODE_AUTO_CLOSE]))
                {
                    // Neither use flag is ever set to false here, so without the option any
                    // special-settings value remains.
                    module.specificValues[ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_USE_VENT_DURATION] = true;
                }


            }
            // The off delay (words 7/6) is stored as a boxed int rather than a decimal, so readers
            // must unbox it as int.
            module.specificValues[ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_OFF_DELAY] = ((conf_word.words[7] << 8) | (conf_word.words[6]));

            module.specificValues[ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_ALLOWED_WIND_DIRECTION] = (int)conf_word.words[8];

            #region OPEN
            // These tests use inequality: sustain is chosen when SWITCH_OPEN_OPTION differs from
            // its optionAdresses entry, then sustain-with-stop when SWITCH_MODE differs, else
            // deadman. Exactly one is true, and every branch clears step-auto.
            if (conf_word.getValue(Adresses.Options.SWITCH_OPEN_OPTION) != Adresses.optionAdresses[Adresses.Options.SWITCH_OPEN_OPTION]){
                module.specificValues[ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_VENT_MODE_OPEN_SUSTAIN] = true;
                module.specificValues[ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_VENT_MODE_OPEN_SUSTAIN_W_STOP] = false;
                module.specificValues[ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_VENT_MODE_OPEN_DEADMAN] = false;
                module.specificValues[ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_VENT_MODE_OPEN_STEP_AUTO] = false;
            }
            else if (conf_word.getValue(Adresses.Options.SWITCH_MODE) != Adresses.optionAdresses[Adresses.Options.SWITCH_MODE]){
                module.specificValues[ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_VENT_MODE_OPEN_SUSTAIN] = false;
                module.specificValues[ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_VENT_MODE_OPEN_SUSTAIN_W_STOP] = true;
                module.specificValues[ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_VENT_MODE_OPEN_DEADMAN] = false;
                module.specificValues[ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_VENT_MODE_OPEN_STEP_AUTO] = false;
            }
            else
            {
                module.specificValues[ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_VENT_MODE_OPEN_SUSTAIN] = false;
                module.specificValues[ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_VENT_MODE_OPEN_SUSTAIN_W_STOP] = false;
                module.specificValues[ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_VENT_MODE_OPEN_DEADMAN] = true;
                module.specificValues[ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_VENT_MODE_OPEN_STEP_AUTO] = false;
            }
            #endregion

            #region CLOSE
            // Closing makes the same three-way choice from SWITCH_CLOSE_OPTION. It reuses the
            // SWITCH_MODE test from opening, so when neither switch option picks sustain, both
            // directions get the same sustain-with-stop or deadman result.
            if (conf_word.getValue(Adresses.Options.SWITCH_CLOSE_OPTION) != Adresses.optionAdresses[Adresses.Options.SWITCH_CLOSE_OPTION])
            {
                module.specificValues[ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_VENT_MODE_CLOSE_SUSTAIN] = true;
                module.specificValues[ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_VENT_MODE_CLOSE_SUSTAIN_W_STOP] = false;
                module.specificValues[ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_VENT_MODE_CLOSE_DEADMAN] = false;
            }
            else if (conf_word.getValue(Adresses.Options.SWITCH_MODE) != Adresses.optionAdresses[Adresses.Options.SWITCH_MODE])
            {
                module.specificValues[ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_VENT_MODE_CLOSE_SUSTAIN] = false;
                module.specificValues[ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_VENT_MODE_CLOSE_SUSTAIN_W_STOP] = true;
                module.specificValues[ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_VENT_MODE_CLOSE_DEADMAN] = false;
            }
            else
            {
                module.specificValues[ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_VENT_MODE_CLOSE_SUSTAIN] = false;
                module.specificValues[ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_VENT_MODE_CLOSE_SUSTAIN_W_STOP] = false;
                module.specificValues[ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_VENT_MODE_CLOSE_DEADMAN] = true;
            }
            #endregion

            //Notification Contact


            if ((conf_word.getValue(Adresses.Options.DM_NOTIFICATION_CONTACT_1_OPEN) > 0) && (conf_word.getValue(Adresses.Options.DM_NOTIFICATION_CONTACT_1_CLOSE) > 0))
            {
                // The contact bits are tested for any nonzero value, not against optionAdresses.
                // Both bits give open-and-close, and a single bit gives only that signal.
                module.specificValues[ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_NOTIFICATION_CONTACT_1] = new DriveModule.NotContactOption(DriveModule.NotContactOption.Value.LOCK_SIG_OPEN_AND_CLOSE);
            }
            else if ((conf_word.getValue(Adresses.Options.DM_NOTIFICATION_CONTACT_1_OPEN) > 0))
            {
                module.specificValues[ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_NOTIFICATION_CONTACT_1] = new DriveModule.NotContactOption(DriveModule.NotContactOption.Value.LOCK_SIG_OPEN);
            }
            else if ((conf_word.getValue(Adresses.Options.DM_NOTIFICATION_CONTACT_1_CLOSE) > 0))
            {
                module.specificValues[ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_NOTIFICATION_CONTACT_1] = new DriveModule.NotContactOption(DriveModule.NotContactOption.Value.LOCK_SIG_CLOSE);
            }

            else
            {
                // With neither bit set, ListHelper derives contact 1 from the event lists for this
                // module and localCanId.
                module.specificValues[ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_NOTIFICATION_CONTACT_1] =
                ListHelper.extracDMRelaisNotification(1, module, eventlists, localCanId);
            }




            if ((conf_word.getValue(Adresses.Options.DM_NOTIFICATION_CONTACT_2_OPEN) > 0) && (conf_word.getValue(Adresses.Options.DM_NOTIFICATION_CONTACT_2_CLOSE) > 0))
            {
                // Contact 2 repeats the contact 1 logic with its own bits and relay number 2.
                module.specificValues[ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_NOTIFICATION_CONTACT_2] = new DriveModule.NotContactOption(DriveModule.NotContactOption.Value.LOCK_SIG_OPEN_AND_CLOSE);
            }
            else if ((conf_word.getValue(Adresses.Options.DM_NOTIFICATION_CONTACT_2_OPEN) > 0))
            {
                module.specificValues[ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_NOTIFICATION_CONTACT_2] = new DriveModule.NotContactOption(DriveModule.NotContactOption.Value.LOCK_SIG_OPEN);
            }
            else if ((conf_word.getValue(Adresses.Options.DM_NOTIFICATION_CONTACT_2_CLOSE) > 0))
            {
                module.specificValues[ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_NOTIFICATION_CONTACT_2] = new DriveModule.NotContactOption(DriveModule.NotContactOption.Value.LOCK_SIG_CLOSE);
            }
            else
            {
                module.specificValues[ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_NOTIFICATION_CONTACT_2] =
                    ListHelper.extracDMRelaisNotification(2, module, eventlists, localCanId);
            }


            //Groups

            if (groupTexts.ContainsKey("@" + module.id)){
                // The "@" key wins over "M", so module 3 checks "@3" and then "M3". If "@3" exists
                // but does not hold a string, the name stays unchanged and "M3" is never
                // consulted.
                var tmp = groupTexts["@" + module.id] as string;
                if (tmp != null) { 
                    // The name goes into commonValues, not specificValues. Without a matching
                    // string the existing name is kept.
                    module.commonValues[ManagerLayer.Models.Modules.ConfigItems.MODULE.NAME] = (String)tmp;
                }
            }
            else if (groupTexts.ContainsKey("M" + module.id))
            {
                
                var tmp = groupTexts["M" + module.id] as string;
                if (tmp != null)
                {
                    module.commonValues[ManagerLayer.Models.Modules.ConfigItems.MODULE.NAME] = (String)tmp;
                }
            }
        }
    }
}
