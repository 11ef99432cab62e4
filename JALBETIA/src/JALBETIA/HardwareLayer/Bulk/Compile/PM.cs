/*
 * Turns a power module's settings into event lists. It copies two specific values into the
 * module's parameter dictionary, then builds a powergood list, a power failure list and a battery
 * failure list whose entries depend on the surveillance settings. The failure list is delayed by a
 * timer when a delay is set. A status list then points at the three lists by index, an IOM entry
 * points at the status list, and the module name goes into groupTexts. All lists are taken from
 * the shared eventlists through ListHelper.
 */
using JALBETIA.HardwareLayer.Bulk.Models;
using JALBETIA.ManagerLayer;
using JALBETIA.ManagerLayer.Models.Modules;
using static JALBETIA.ManagerLayer.Models.Modules.ConfigItems;
using System;
using System.Collections;
using System.Collections.Generic;

namespace JALBETIA.HardwareLayer.Bulk.Compile
{
    class PM
    {
        internal static void compile(JALBETIA.ManagerLayer.Models.Modules.PowerModule module, ref Dictionary<MODULE, Object>[] moduleParameters, ref List<EventList> eventlists, ref Hashtable groupTexts)
        {
            #region PM
            // Replaces any dictionary already stored for this module id. Of the specific values,
            // only PM_PME_COUNT and PM_BATTERY_TYPE are copied in; all other keys fall to the
            // empty default branch.
            moduleParameters[(int)module.id] = new Dictionary<MODULE, Object>();
            foreach (var item in module.specificValues)
            {
                switch (item.Key)
                {
                    case MODULE.PM_PME_COUNT:
                        moduleParameters[(int)module.id][item.Key] = item.Value;
                        break;
                    case MODULE.PM_BATTERY_TYPE:
                        moduleParameters[(int)module.id][item.Key] = item.Value;
                        break;
                    default:
                        break;
                }
            }
            //Powergood | Entlastung
            EventList powergoodList = ListHelper.getnewEventList(ref eventlists);
            // PM_POWERGOOD is the first entry of powergoodList. Any SHEV_VENT or SET_TMR entries
            // added below come after it.
            powergoodList.addEntry(new Entry(Entry.Functions.PM_POWERGOOD));

            //Powerfail Eventlist
            EventList powerfailureList = ListHelper.getnewEventList(ref eventlists);

            //Powerfail-Surveillance Menu
            if (Surveillance.SHOW_FAILURE_AND_OPEN_WINDOWS == (Surveillance)Convert.ToUInt16(module.specificValues[MODULE.PM_POWER_SURVEILLANCE]) || Surveillance.SHOW_FAILURE_AND_CLOSE_WINDOWS == (Surveillance)Convert.ToUInt16(module.specificValues[MODULE.PM_POWER_SURVEILLANCE]) || Surveillance.POWER_SAVING_MODE == (Surveillance)Convert.ToUInt16(module.specificValues[MODULE.PM_POWER_SURVEILLANCE]))
            {
                // Added for three modes, before the switch below, so PM_MAINSFAIL comes ahead of
                // any mode-specific action. POWER_SAVING_MODE hits the switch default and gets
                // only this entry.
                powerfailureList.addEntry(new Entry(Entry.Functions.PM_MAINSFAIL));
            }
            switch ((Surveillance)Convert.ToUInt16(module.specificValues[MODULE.PM_POWER_SURVEILLANCE]))
            {
                case Surveillance.SHOW_FAILURE_AND_CLOSE_WINDOWS:
                    // The second word is 5 * 256 = 1280, so the high byte is 5 and the low byte is
                    // 0.
                    powerfailureList.addEntry(new Entry(Entry.Functions.SHEV_OPEN, new List<Parameter>() { new Parameter(ParamTypeEnum.U16Word, (ushort)5), new Parameter(ParamTypeEnum.U16Word, (ushort)(5 * 256)), new Parameter(ParamTypeEnum.U16List, new ushort[] { 254 }) }));
                    break;
                // ALLOW_VENT adds only PM_FAULT_MAINS_REMOVE and leaves powergoodList unchanged.
                case Surveillance.ALLOW_VENT:
                    powerfailureList.addEntry(new Entry(Entry.Functions.PM_FAULT_MAINS_REMOVE));
                    break;
                case Surveillance.SHOW_FAILURE_AND_OPEN_WINDOWS:
                    powerfailureList.addEntry(new Entry(Entry.Functions.SHEV_OPEN, new List<Parameter>() { new Parameter(ParamTypeEnum.U16Word, (ushort)4), new Parameter(ParamTypeEnum.U16Word, (ushort)9), new Parameter(ParamTypeEnum.U16List, new ushort[] { 254 }) }));
                    powerfailureList.addEntry(new Entry(Entry.Functions.SHEV_CLOSE, new List<Parameter>() { new Parameter(ParamTypeEnum.U16Word, (ushort)1), new Parameter(ParamTypeEnum.U16Word, (ushort)9), new Parameter(ParamTypeEnum.U16List, new ushort[] { 254 }) }));
                    break;
                case Surveillance.ALLOW_VENT_CLOSE:
                    // This mode adds a matching entry to both lists. Both use the word 256 * 2 + 5
                    // = 517; the failure list passes 1 and the powergood list passes 0.
                    // ALLOW_VENT_OPEN below has the same shape with 256 * 1 + 5 = 261.
                    powerfailureList.addEntry(new Entry(Entry.Functions.SHEV_VENT, new List<Parameter>() { new Parameter(ParamTypeEnum.U16Word, (ushort)(256 * 2 + 5)), new Parameter(ParamTypeEnum.U16Word, (ushort)1), new Parameter(ParamTypeEnum.U16List, new ushort[] { 254 }) }));
                    powergoodList.addEntry(new Entry(Entry.Functions.SHEV_VENT, new List<Parameter>() { new Parameter(ParamTypeEnum.U16Word, (ushort)(256 * 2 + 5)), new Parameter(ParamTypeEnum.U16Word, (ushort)0), new Parameter(ParamTypeEnum.U16List, new ushort[] { 254 }) }));
                    break;
                case Surveillance.ALLOW_VENT_OPEN:
                    powerfailureList.addEntry(new Entry(Entry.Functions.SHEV_VENT, new List<Parameter>() { new Parameter(ParamTypeEnum.U16Word, (ushort)(256 * 1 + 5)), new Parameter(ParamTypeEnum.U16Word, (ushort)1), new Parameter(ParamTypeEnum.U16List, new ushort[] { 254 }) }));
                    powergoodList.addEntry(new Entry(Entry.Functions.SHEV_VENT, new List<Parameter>() { new Parameter(ParamTypeEnum.U16Word, (ushort)(256 * 1 + 5)), new Parameter(ParamTypeEnum.U16Word, (ushort)0), new Parameter(ParamTypeEnum.U16List, new ushort[] { 254 }) }));
                    break;
                default:
                    break;
            }
            //Powerfail Delay List
            if (Convert.ToUInt16(module.specificValues[MODULE.PM_POWER_FAIL_DELAY_TIME]) > 0)
            {
                // A delay of 0 skips this block, so no timer is taken and powergoodList gets no
                // SET_TMR entry.
                int powerFailDelayTimer = TimerManager.GetTimer();
                // powerfailureList is passed by ref, so afterwards it may refer to a different
                // list. The index read for the status entry is taken from whatever it then refers
                // to.
                ListHelper.delayEventList(ref eventlists, ref powerfailureList, Convert.ToUInt16(module.specificValues[MODULE.PM_POWER_FAIL_DELAY_TIME]), powerFailDelayTimer);
                // Uses the same timer number as the delay, followed by two zero words. This ties
                // the powergood list to the timer that delays the failure list.
                powergoodList.addEntry(new Entry(Entry.Functions.SET_TMR, new List<Parameter>() { new Parameter(ParamTypeEnum.U16Word, (ushort)powerFailDelayTimer), new Parameter(ParamTypeEnum.U16Word, (ushort)0), new Parameter(ParamTypeEnum.U16Word, (ushort)0) }));
            }

            //Akku-Surveillance Menu
            EventList akkufailureList = ListHelper.getnewEventList(ref eventlists);
            // akkufailureList is created for every setting, so its index exists for the status
            // entry even when the list stays empty. Each of the three SHOW_FAILURE values adds
            // PM_BATFAIL first.
            switch ((Surveillance)Convert.ToUInt16(module.specificValues[MODULE.PM_AKKU_SURVEILLANCE]))
            {
                case Surveillance.SHOW_FAILURE:
                case Surveillance.SHOW_FAILURE_AND_OPEN_WINDOWS:
                case Surveillance.SHOW_FAILURE_AND_CLOSE_WINDOWS:
                    akkufailureList.addEntry(new Entry(Entry.Functions.PM_BATFAIL));
                    break;
                default:
                    break;
            }
            switch ((Surveillance)Convert.ToUInt16(module.specificValues[MODULE.PM_AKKU_SURVEILLANCE]))
            {
                case Surveillance.SHOW_FAILURE_AND_OPEN_WINDOWS:
                    // The two window modes differ only in the first word, 0 here and 1 in the next
                    // case.
                    akkufailureList.addEntry(new Entry(Entry.Functions.SHEV_OPEN, new List<Parameter>() { new Parameter(ParamTypeEnum.U16Word, (ushort)0), new Parameter(ParamTypeEnum.U16Word, (ushort)1), new Parameter(ParamTypeEnum.U16List, new ushort[] { 254 }) }));
                    break;
                case Surveillance.SHOW_FAILURE_AND_CLOSE_WINDOWS:
                    akkufailureList.addEntry(new Entry(Entry.Functions.SHEV_OPEN, new List<Parameter>() { new Parameter(ParamTypeEnum.U16Word, (ushort)1), new Parameter(ParamTypeEnum.U16Word, (ushort)1), new Parameter(ParamTypeEnum.U16List, new ushort[] { 254 }) }));
                    break;
                default:
                    break;
            }

            //Resigned State List
            EventList resignedStateList = ListHelper.getnewEventList(ref eventlists);
            // The order of the index array matters: powergood, power failure, battery failure,
            // then two zeros. All three lists must already exist before this line.
            resignedStateList.addEntry(new Entry(Entry.Functions.SYSTEM_MODULE_STATUS, new List<Parameter>() { new Parameter(ParamTypeEnum.U16List, new ushort[] { 248 }) }, new ushort[] { (ushort)powergoodList.GetIndex(), (ushort)powerfailureList.GetIndex(), (ushort)akkufailureList.GetIndex(), 0, 0 }));
            // Links the status list into an IOM entry by its index, so resignedStateList has to be
            // built before this call.
            ListHelper.getNewIOMEntry((ushort)32, new ushort[] { 249 }, new ushort[] { (ushort)resignedStateList.GetIndex(), 0 }, ref eventlists);

            // Hashtable.Add throws on a duplicate key. Compiling two modules with the same id into
            // one groupTexts therefore fails with "@" plus that id.
            groupTexts.Add("@" + module.id, module.commonValues[MODULE.NAME].ToString());
            #endregion
        }
    }
}
