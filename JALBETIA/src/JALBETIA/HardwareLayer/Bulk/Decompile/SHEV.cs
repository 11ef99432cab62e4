/*
 * Rebuilds SHEV event-group models from the event lists of one bus node, and writes related flags
 * into the module models it is given. detectGroups walks the main list, eventLists[0], and treats
 * each entry with function 0 and a U16 first parameter of 8 as a group call. A group is created
 * only when the list that entry points to contains an SM_E_ANALOG entry. For each such group it
 * gathers trigger sensors, the alarm and reset action lists, drive actors, priority, start delay,
 * lock-override times, signal relays and texts by calling the private helpers in a fixed order,
 * then appends the model to eventGroups. Several helpers also set values in specificValues of the
 * passed modules, so the module dictionary is changed as a side effect.
 */
using JALBETIA.ManagerLayer.Controllers.EventGroups;
using JALBETIA.ManagerLayer.Models.Modules;
using JALBETIALIB.Konfig;
using JALBETIA.HardwareLayer.Bulk;
using JALBETIA.HardwareLayer.Bulk.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using JALBETIA.ManagerLayer.Models.EventGroups;
using JALBETIA.ManagerLayer.Models.Sensors;

namespace JALBETIA.HardwareLayer.Bulk.Decompile
{
    /// <summary>
    /// Stateless helpers; every method works only on its arguments and on the models reachable from
    /// them.
    /// </summary>
    public static class SHEV
    {
        /// <summary>
        /// Selects which action list ListHelper.getActionList returns for an SM_E_ANALOG entry:
        /// ALARM gives the list run when the alarm is set, RESET the list run when it is reset.
        /// </summary>
        public enum ActionListType
        { ALARM, RESET}

        /// <summary>
        /// Appends one SHEV model to eventGroups for each qualifying group call in eventLists[0].
        /// modules is keyed by bus id, and canId selects the node whose modules are matched against
        /// local ids. groupTexts maps int group numbers, or the string keys built below, to text.
        /// The method also sets override and reset flags in module specificValues as it goes.
        /// </summary>
        internal static void detectGroups(ref List<EventGroupModel> eventGroups, List<EventList> eventLists, Dictionary<int, List<StandardModuleModel>> modules, Hashtable groupTexts, int canId)
        {
            // The main list at index 0 holds the group call entries; every other list is reached
            // from it through event-list indices.
            EventList localString = eventLists[0];

            // Counts the groups actually added so far; it is only incremented after
            // eventGroups.Add, so skipped entries do not advance it.
            int SpareGroup = 0;

            for (int i = 0; i < localString.getEntries().Count; i++)
            {
                Entry entry = localString.GetEintrag(i);
                int group_id = 0;
                // A group call is an entry with function 0 whose first parameter is a U16 equal to
                // 8; its second parameter carries the group's id masks.
                if (entry.GetFunktionAsInt() == 0 && entry.GetParam(0).GetType() == ParamTypeEnum.U16 && (ushort)entry.GetParam(0).GetValue() == 8)
                {
                    foreach (ushort idMask in (ushort[])entry.GetParam(1).GetValue())
                    {
                        // Only masks carrying all GROUP_IDENTIFIER bits hold the group number. If
                        // several masks match, the last one wins; if none match, group_id stays 0.
                        if ((idMask & (ushort)BulkEnums.GROUP_IDENTIFIER) == BulkEnums.GROUP_IDENTIFIER)
                        {
                            // Masking with 511 keeps the low nine bits, so a value of 0x20C would
                            // give 12.
                            group_id = idMask & 511;
                        }
                    }

                    // The first event-list index of the call entry names the list describing this
                    // group; a missing list means no group is built for this entry.
                    EventList ereignisTyp1Id0 = ListHelper.getEventListByIndex(entry.GetEreignisListe()[0], eventLists);

                    if (ereignisTyp1Id0 != null)
                    {
                        Entry start_it = ereignisTyp1Id0.GetEintrag(0);
                        // Only groups whose list contains an SM_E_ANALOG entry become SHEV models;
                        // all other group calls are ignored here.
                        if (ereignisTyp1Id0.ContriansFkt(Entry.Functions.SM_E_ANALOG))
                        {
                            EventGroupModel.SHEV sh = EventGroupModel.getNewModel(EventGroupController.Type.SHEV, "") as EventGroupModel.SHEV;
                            EventList local_ls = ListHelper.getEventListByIndex(entry.GetEreignisListe()[0], eventLists);


                            //Auslösung Goodlock Override
                            Entry secGoodLockActivation = local_ls.GetXndFktEintrag(2, 18);
                            // Every id in the first parameter of this entry that matches a CM or
                            // SM module on this node gets the 10-second override flag. Other
                            // module types are left alone.
                            if ( secGoodLockActivation != null)
                            {
                                foreach (ushort sensor_ident in ((ushort[])secGoodLockActivation.GetParam(0).GetValue()))
                                {
                                    foreach (StandardModuleModel smodel in modules[canId])
                                    {
                                        if (sensor_ident == smodel.id)
                                        {
                                            if (smodel.type == StandardModuleModel.ModuleType.CM || smodel.type == StandardModuleModel.ModuleType.SM)
                                            {
                                                smodel.specificValues[ConfigItems.MODULE.CM_SHEV_10_SEC_OVERRIDE] = true;
                                            }

                                        }
                                    }
                                }
                            }

                      

                            // findDelay is only run when at least one qualifying timer with third
                            // parameter 6 is reachable, so startDelay stays at the model's default
                            // otherwise.
                            if (CheckforSchliessfolge(local_ls, eventLists))
                            {
                                findDelay(sh, local_ls, eventLists);
                            }

                            // Every entry in the group's list is checked once for each id mask of
                            // the group call, so an entry can add more than one sensor.
                            foreach (Entry callEntry in local_ls.getEntries())
                            {
                               foreach (ushort groupIdMask in (ushort[])entry.GetParam(1).GetValue())
                                {
                                    ushort chID = groupIdMask;

                                    // A mask of 0xFF is matched as channel 0.
                                    if (chID == 0xFF)
                                    {
                                        chID = 0;
                                    }

                                    // Entries with an empty id list are skipped, so the sensor
                                    // lookup below is never done for them.
                                    if (callEntry.GetFunktion() == Entry.Functions.SM_E_ANALOG && ((ushort[])callEntry.GetParam(0).GetValue()).Length != 0)
                                    {
                                        List<ushort> eventList = new List<ushort>((ushort[])callEntry.GetParam(0).GetValue());
                                        // The value 0xF8 in the entry's id list matches any
                                        // channel, so such an entry adds a sensor for every mask
                                        // of the group call.
                                        if (eventList.Contains(chID) || eventList.Contains(0xF8))
                                        {
                                            sh.sensors.Add(new BreakingGlassUnitOpenSensor(ListHelper.getModuleById(modules[canId], chID)));
                                        }

                                        // A non-zero third event-list index on the SM_E_ANALOG
                                        // entry marks every CM or SM module in its id list with
                                        // the 10-second override flag. The same flag is set above
                                        // from the entry found with GetXndFktEintrag.
                                        if (callEntry.GetEreignisListe()[2] != 0)
                                        {
                                            foreach (ushort sensor_ident in eventList)
                                            {
                                                foreach (StandardModuleModel smodel in modules[canId])
                                                {
                                                    if (sensor_ident == smodel.id)
                                                    {
                                                        if (smodel.type == StandardModuleModel.ModuleType.CM || smodel.type == StandardModuleModel.ModuleType.SM)
                                                        {
                                                            smodel.specificValues[ConfigItems.MODULE.CM_SHEV_10_SEC_OVERRIDE] = true;
                                                        }

                                                    }
                                                }
                                            }
                                        }
                                    }

                                    else if (callEntry.GetFunktion() == Entry.Functions.SM_RWA_NOTAUF) // RWA | Notauf
                                    {
                                        // && binds before ||, so this passes when list 0 is set,
                                        // or when list 3 is set and the second parameter is 2. The
                                        // sensor is then added with the value 1.
                                        if (callEntry.GetEreignisListe()[0] != 0 || callEntry.GetEreignisListe()[3] != 0 &&  (ushort)callEntry.GetParam(1).GetValue() == 2)
                                        {
                                            List<ushort> eventList = new List<ushort>((ushort[])callEntry.GetParam(0).GetValue());
                                            if (eventList.Contains(chID) || eventList.Contains(0xF8))
                                            {
                                                sh.sensors.Add(new SmokeDetectorSensor(ListHelper.getModuleById(modules[canId], chID), 1));
                                            }
                                        }

                                        // Same precedence as above: this passes when list 1 is
                                        // set, or when list 3 is set and the second parameter is
                                        // 3. The sensor is then added with the value 2.
                                        if (callEntry.GetEreignisListe()[1] != 0 || callEntry.GetEreignisListe()[3] != 0 && (ushort)callEntry.GetParam(1).GetValue() == 3)
                                        {
                                            List<ushort> eventList = new List<ushort>((ushort[])callEntry.GetParam(0).GetValue());
                                            if ((eventList.Contains(chID) || eventList.Contains(0xF8)))
                                            {
                                                sh.sensors.Add(new SmokeDetectorSensor(ListHelper.getModuleById(modules[canId], chID), 2));
                                            }
                                        }
                                    }
                                }
                            }

                         
                            // start_it is the first entry of the group's list. Both calls only
                            // ever set a flag to true, so their order does not change the result.
                            IdentNotZuMeldeReset(start_it.GetEreignisListe()[1], eventLists, modules[canId]);
                            IdentNotZuMeldeReset(start_it.GetEreignisListe()[0], eventLists, modules[canId]);

                            
                            ereignisTyp1Id0 = ListHelper.getEventListByIndex(entry.GetEreignisListe()[0], eventLists);

                            Entry e_analog = ereignisTyp1Id0.getFirstEntryWithFunction(Entry.Functions.SM_E_ANALOG);
                            Entry rwa_notauf = ereignisTyp1Id0.getFirstEntryWithFunction(Entry.Functions.SM_RWA_NOTAUF);

                            // The alarm and reset action lists come from the first SM_E_ANALOG
                            // entry. Either may be null; the lookup also receives eventLists by
                            // ref.
                            EventList ereignisTyp1Id1Set = ListHelper.getActionList(e_analog, ActionListType.ALARM, ref eventLists);
                            EventList ereignisTyp1Id1Reset = ListHelper.getActionList(e_analog, ActionListType.RESET, ref eventLists);

                            // Cleared once here. The set branch and the reset branch below can
                            // each set it to true, so it ends true if either side uses the
                            // opposite drive command.
                            sh.isDirectionInverted = false;
                            // When SM_E_ANALOG yields no action list, the first SM_RWA_NOTAUF
                            // entry's third index supplies the alarm list and its fourth index the
                            // reset list.
                            if (ereignisTyp1Id1Set == null && rwa_notauf != null)
                            {
                                ereignisTyp1Id1Set = ListHelper.getEventListByIndex(rwa_notauf.GetEreignisListe()[2], eventLists);
                            }
                            if (ereignisTyp1Id1Reset == null && rwa_notauf != null)
                            {
                                ereignisTyp1Id1Reset = ListHelper.getEventListByIndex(rwa_notauf.GetEreignisListe()[3], eventLists);
                            }

                            // Starts empty so the actor step below can test Length even when no
                            // drive command was found.
                            ushort[] usedDMIdsShev = new ushort[0];

                            // If no alarm list exists, the group cannot set an alarm. A list
                            // without drive commands leaves isCanSetAlarm as the model already had
                            // it, unless the switch-relay check below changes it.
                            if (ereignisTyp1Id1Set == null) // ohne Event Liste Sensoren auslösen?
                            {
                                sh.isCanSetAlarm = false;
                            }

                            else if (ereignisTyp1Id1Set.ContriansFkt(Entry.Functions.DM_RWA_NOTAUF) || ereignisTyp1Id1Set.ContriansFkt(Entry.Functions.DM_RWA_NOTZU))
                            {
                                // DM_RWA_NOTAUF is preferred. Falling back to DM_RWA_NOTZU marks
                                // the direction as inverted.
                                Entry entrySet = ereignisTyp1Id1Set.Get1stFktEintrag(Entry.Functions.DM_RWA_NOTAUF);
                                if (entrySet == null)
                                {
                                    sh.isDirectionInverted = true;
                                    entrySet = ereignisTyp1Id1Set.Get1stFktEintrag(Entry.Functions.DM_RWA_NOTZU);
                                }

                                // The third parameter holds the drive ids and the second the
                                // priority; an empty id list means the group cannot set an alarm
                                // through drives.
                                usedDMIdsShev = (ushort[])entrySet.GetParam(2).GetValue();

                                sh.priority = (int)(ushort)entrySet.GetParam(1).GetValue();

                                sh.isCanSetAlarm = usedDMIdsShev.Length != 0;

                            }

                            // A switch relay in the alarm list is a second way to set the alarm.
                            // It is only checked when the drive commands did not already allow it.
                            Entry entry_schaltrelais = ereignisTyp1Id1Set != null ? ereignisTyp1Id1Set.Get1stFktEintrag(Entry.Functions.SIG_SWITCHREL) : null;
                            if (!sh.isCanSetAlarm && entry_schaltrelais != null)
                            {
                                sh.isCanSetAlarm = ((ushort[])entry_schaltrelais.GetParam(1).GetValue()).Length != 0;
                            }

                            ushort[] usedDMIdsResh = new ushort[0];

                            // Mirrors the alarm side. Here DM_RWA_NOTZU is the normal reset
                            // command, and finding only DM_RWA_NOTAUF marks the direction as
                            // inverted.
                            if (ereignisTyp1Id1Reset == null) // ohne Event Liste Sensoren zurücksetzten?
                            {
                                sh.isCanResetAlarm = false;
                            }

                            else if (ereignisTyp1Id1Reset.ContriansFkt(Entry.Functions.DM_RWA_NOTAUF) || ereignisTyp1Id1Reset.ContriansFkt(Entry.Functions.DM_RWA_NOTZU) || ereignisTyp1Id1Reset.ContriansFkt(Entry.Functions.DM_RESET_ALARMSTATE))
                            {
                                Entry entrieReset = ereignisTyp1Id1Reset.Get1stFktEintrag(Entry.Functions.DM_RWA_NOTZU);
                                if (entrieReset == null)
                                {
                                    entrieReset = ereignisTyp1Id1Reset.Get1stFktEintrag(Entry.Functions.DM_RWA_NOTAUF);

                                    if (entrieReset != null)
                                    {
                                        sh.isDirectionInverted = true;
                                    }
                                }
                                // Collects the ids of CM and SM modules on any node that own one
                                // of this group's sensors and carry the 10-second override flag.
                                // It is only used to decide isCanResetAlarm for inverted groups.
                                List<ushort> extendedSmokeDetectorId = new List<ushort>();
                                foreach (KeyValuePair<int, List<StandardModuleModel>> keypair in modules)
                                {
                                    foreach (StandardModuleModel module in keypair.Value)
                                    {
                                        foreach (IAuSensorActor sensormodel in module.sensors)
                                        {
                                            if (sh.sensors.Contains(sensormodel) )
                                            {
                                                if(module.type == StandardModuleModel.ModuleType.CM || module.type == StandardModuleModel.ModuleType.SM)
                                                {
                                                    // The value is cast straight to bool, so it must
                                                    // already be stored for every CM and SM module that
                                                    // owns one of this group's sensors.
                                                    if((bool) module.specificValues[ConfigItems.MODULE.CM_SHEV_10_SEC_OVERRIDE])
                                                    {
                                                        extendedSmokeDetectorId.Add((ushort)module.id);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                if (entrieReset != null)
                                {
                                    // A drive command in the reset list means the drives move on
                                    // reset; a DM_RESET_ALARMSTATE reset only clears the alarm
                                    // state.
                                    sh.isClosedWhenReset = true;

                                    usedDMIdsResh = (ushort[])entrieReset.GetParam(2).GetValue();

                                    // When both lists carry drive commands, this overwrites the
                                    // priority taken from the alarm list.
                                    sh.priority = (int)(ushort)entrieReset.GetParam(1).GetValue();

                                    // For an inverted group, any overriding smoke detector makes
                                    // resetting possible even when the reset entry lists no drive
                                    // ids.
                                    if (sh.isDirectionInverted && extendedSmokeDetectorId.Count > 0)
                                    {
                                        sh.isCanResetAlarm = true;
                                    }
                                    else
                                    {
                                        sh.isCanResetAlarm = usedDMIdsResh.Length != 0;
                                    }
                                }


                                else
                                {
                                    // For DM_RESET_ALARMSTATE the ids come from the second
                                    // parameter, not the third as with the drive commands.
                                    Entry setBackAlarm = ereignisTyp1Id1Reset.Get1stFktEintrag(Entry.Functions.DM_RESET_ALARMSTATE);
                                    if (setBackAlarm != null) // Reset von Zentrale
                                    {
                                        sh.isClosedWhenReset = false;
                                        usedDMIdsResh = (ushort[])setBackAlarm.GetParam(1).GetValue();

                                        sh.isCanResetAlarm = usedDMIdsResh.Length != 0;

                                    }
                                }

                                // As on the alarm side, a switch relay enables resetting only when
                                // nothing above already did.
                                Entry entry_schaltrelais_reset = ereignisTyp1Id1Reset.Get1stFktEintrag(Entry.Functions.SIG_SWITCHREL);

                                if (!sh.isCanResetAlarm && entry_schaltrelais_reset != null)
                                {
                                    sh.isCanResetAlarm = ((ushort[])entry_schaltrelais_reset.GetParam(1).GetValue()).Length != 0;
                                }
                            }

                            // Actors come from the alarm-side drive ids. The reset-side ids are
                            // used only when the alarm side gave none, so a group never gets
                            // actors from both.
                            if (usedDMIdsShev.Length != 0)
                            {
                                addActorToGroup(ref sh, usedDMIdsShev, modules, canId);
                            }

                            else if (usedDMIdsResh.Length != 0)
                            {
                                addActorToGroup(ref sh, usedDMIdsResh, modules, canId);
                            }

                            // Receives both lists and swaps them itself when the direction is
                            // inverted, so it must run after isDirectionInverted is final.
                            DetectSperrOverrideTime(sh, ereignisTyp1Id1Set, ereignisTyp1Id1Reset, eventLists, modules[canId]); 

                            // Signal relays are taken from both the alarm and the reset list; a
                            // null list is passed through as is.
                            ListHelper.extractSignalRelais(sh, ereignisTyp1Id1Set, modules, canId, EventGroupController.Type.SHEV);
                            ListHelper.extractSignalRelais(sh, ereignisTyp1Id1Reset, modules, canId, EventGroupController.Type.SHEV);

                            // Drive-line failure inputs are only linked for non-inverted groups
                            // that have an alarm list. This may turn isCanSetAlarm on after the
                            // checks above.
                            if (!sh.isDirectionInverted && ereignisTyp1Id1Set != null)
                            {                                
                                DetectDMStörungenInput(sh, ereignisTyp1Id1Set.GetIndex(), eventLists, modules[canId]);
                            }

                            sh.groupId = group_id;

                            // The int group number is tried first. Its text must split at '@' into
                            // exactly two parts, for example "Hall@North wing"; otherwise name and
                            // description stay unchanged.
                            if (groupTexts.ContainsKey(group_id))
                            {
                                string temp = groupTexts[group_id] as string;
                                if (temp != null)
                                {
                                    string[] temp_arr = temp.Split(new char[] { '@' });
                                    if (temp_arr.Length == 2)
                                    {
                                        sh.name = temp_arr[0];
                                        sh.description = temp_arr[1];
                                    }
                                }
                            }
                            else
                            {
                                string temp = null;

                                // Without a numbered text, the first fallback key is built from a
                                // running count of groups found so far, the second from the group number.
                                // The parts are split at " ||| ", and only the first two are used.
                                if (groupTexts.ContainsKey("B" + SpareGroup))
                                {
                                    temp = groupTexts["B" + SpareGroup] as string;
                                }
                                else if (groupTexts.ContainsKey("ÜB" + group_id))
                                {
                                    temp = groupTexts["ÜB" + group_id] as string;
                                }

                                if (temp != null)
                                {
                                    string[] temp_arr = temp.Split(new string[] { " ||| " }, StringSplitOptions.None);
                                    if (temp_arr.Length > 1)
                                    {
                                        sh.name = (string)(temp_arr[0]);
                                        sh.description = (string)(temp_arr[1]);
                                    }
                                }
                            }

                            // SpareGroup is only advanced here, so "B" + n addresses the n-th
                            // added SHEV group, counted from 0.
                            eventGroups.Add(sh);
                            SpareGroup++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds the SHEV actor of each module addressed by the ids. The ref parameter lets addActor
        /// act on the same model the caller holds.
        /// </summary>
        private static void addActorToGroup(ref EventGroupModel.SHEV reak, ushort[] usedDMIdsShev, Dictionary<int, List<StandardModuleModel>> modules, int localCanId)
        {

            foreach (ushort sensorID in usedDMIdsShev)
            {
                // 0xFE selects every DriveModule and IntelligentDriveModule on the local node,
                // whatever their ids.
                if (sensorID == 0xfe)
                {
                    foreach (StandardModuleModel model in modules[localCanId])
                    {
                        if (model is DriveModule || model is IntelligentDriveModule)
                        {
                            reak.addActor(model.getActor(EventGroupController.Type.SHEV));
                        }
                    }
                }
                else
                {
                    // The high byte is a node id and the low byte a module id; a high byte of 0
                    // means the local node. For example, 0x0305 selects module 5 on node 3, and
                    // 0x0007 selects module 7 on localCanId.
                    int module_can_id = (sensorID >> 8) == 0 ? localCanId : (sensorID >> 8);

                    // Ids that point to a node missing from the dictionary are skipped without
                    // error.
                    if (modules.ContainsKey(module_can_id))
                    {
                        foreach (StandardModuleModel model in modules[module_can_id])
                        {
                            // Relay and meta modules never become actors, even when their id
                            // matches.
                            if (model.id == (sensorID & 0xFF) && !(model is RelaisModule) && !(model is MetaModule))
                            {
                                reak.addActor(model.getActor(EventGroupController.Type.SHEV));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true as soon as any input entry reaches a SET_TMR whose third parameter is 6 and
        /// whose timer is not overridden. Entries with function 0x12 are followed through their
        /// lists 0 and 1, and entries with function 0x04 through lists 2 and 3.
        /// </summary>
        private static bool CheckforSchliessfolge(EventList er, List<EventList> eventLists)
        {
            foreach (Entry b in er.getEntries())
            {
                if (b.GetFunktionAsInt() == 0x12) // EV_INPUT_STATE_ON
                {
                    EventList e = ListHelper.getEventListByIndex(b.GetEreignisListe()[0], eventLists);
                    if (e != null)
                    {
                        foreach (Entry entry in e.getEntries())
                        {
                            if (entry.GetFunktionAsInt() == 0x10) // SET_TMR
                            {
                                // The override check runs before the test of the third parameter,
                                // so it is evaluated for every SET_TMR found.
                                if (!CheckIfTimerContainsOverwrite((ushort)entry.GetParam(0).GetValue(), eventLists) && (ushort)entry.GetParam(2).GetValue() == 6) // goodlock
                                {
                                    return true;
                                }
                            }
                        }
                    }

                    e = ListHelper.getEventListByIndex(b.GetEreignisListe()[1], eventLists);

                    if (e != null)
                    {
                        foreach (Entry entry in e.getEntries())
                        {
                            if (entry.GetFunktionAsInt() == 0x10) // SET_TMR
                            {
                                if (!CheckIfTimerContainsOverwrite((ushort)entry.GetParam(0).GetValue(), eventLists) && (ushort)entry.GetParam(2).GetValue() == 6) // goodlock
                                {
                                    return true;
                                }
                            }
                        }
                    }

                }

                if (b.GetFunktionAsInt() == 0x04) // EV_INPUT_STATE_OFF
                {
                    EventList f = ListHelper.getEventListByIndex(b.GetEreignisListe()[2], eventLists);
                    if (f != null)
                    {
                        foreach (Entry entry in f.getEntries())
                        {
                            if (entry.GetFunktionAsInt() == 0x10) // SET_TMR
                            {
                                if (!CheckIfTimerContainsOverwrite((ushort)entry.GetParam(0).GetValue(), eventLists) && (ushort)entry.GetParam(2).GetValue() == 6) // goodlock
                                {
                                    return true;
                                }
                            }
                        }
                    }

                    f = ListHelper.getEventListByIndex(b.GetEreignisListe()[3], eventLists);
                    if (f != null)
                    {
                        foreach (Entry entry in f.getEntries())
                        {
                            if (entry.GetFunktionAsInt() == 0x10) // SET_TMR
                            {
                                if (!CheckIfTimerContainsOverwrite((ushort)entry.GetParam(0).GetValue(), eventLists) && (ushort)entry.GetParam(2).GetValue() == 6) // goodlock
                                {
                                    return true;
                                }
                            }
                        }
                    }

                }
            }

            return false;
        }

        /// <summary>
        /// Scans the main list for entries with function 0x0F that start the given timer through a
        /// non-zero first list. It returns true if any such list contains DM_OVERRIDE, and also
        /// when no entry starts the timer at all. It returns false only when starting entries exist
        /// and none leads to an override.
        /// </summary>
        private static bool CheckIfTimerContainsOverwrite(ushort timer, List<EventList> eventlists)
        {
            bool IsTimerNeverStarted = true;
            EventList local_eventlist = eventlists[0];
            for (int j = 0; j < local_eventlist.getEntries().Count; j++)
            {
                Entry startTimer = local_eventlist.GetEintrag(j);
                // The U16 type check guards the ushort cast of the first parameter; starters whose
                // first list index is 0 are not counted.
                if (startTimer.GetFunktionAsInt() == 0x0F && startTimer.GetParam(0).GetType() == ParamTypeEnum.U16  && (ushort)startTimer.GetParam(0).GetValue() == timer && startTimer.GetEreignisListe()[0] != 0)
                {
                    IsTimerNeverStarted = false;
                    EventList startlist = ListHelper.getEventListByIndex(startTimer.GetEreignisListe()[0], eventlists);
                    
                    if (startlist != null && startlist.getEntries().Count > 0 && startlist.ContriansFkt(Entry.Functions.DM_OVERRIDE)) //DM-Override
                    {
                        return true;
                    }
                }
            }
            return IsTimerNeverStarted;

        }

        /// <summary>
        /// Links drive-line failure inputs to the group whose alarm list has index setAlarmListId.
        /// Every group call in the main list is checked, not just the one being built, so drives
        /// from other group calls can end up as sensors of this group.
        /// </summary>
        private static void DetectDMStörungenInput(EventGroupModel.SHEV reak, int setAlarmListId, List<EventList> eventLists, List<StandardModuleModel> modules)
        {
            EventList el = eventLists[0];
            for (int k = 0; k < el.getEntries().Count; k++)
            {
                Entry entryCall = el.GetEintrag(k);

                // Uses the same group call test as detectGroups: function 0 with a U16 first
                // parameter of 8.
                if (entryCall.GetFunktionAsInt() == 0 && entryCall.GetParam(0).GetType() == ParamTypeEnum.U16 && (ushort)entryCall.GetParam(0).GetValue() == 8)
                {
                    EventList eventListDMStörung = ListHelper.getEventListByIndex(entryCall.GetEreignisListe()[0], eventLists);

                    if (eventListDMStörung != null)
                    {
                        Entry sensorEntry = eventListDMStörung.GetEintrag(0);

                        // Only the first entry of the list is checked, and only a
                        // DM_E_STOERUNG_ALARM entry there counts as a fault input.
                        if (sensorEntry.GetFunktion() == Entry.Functions.DM_E_STOERUNG_ALARM)
                        {
                            EventList smoke_alarm_direct_set = ListHelper.getEventListByIndex(sensorEntry.GetEreignisListe()[1], eventLists);
                            if (smoke_alarm_direct_set != null)
                            {
                                // The fault's second list matches when it is the alarm list
                                // itself, or when it starts a timer whose action list is the alarm
                                // list.
                                bool isOnSetAlarmList = smoke_alarm_direct_set.GetIndex() == setAlarmListId;

                                if (!isOnSetAlarmList && smoke_alarm_direct_set.ContriansFkt(Entry.Functions.SET_TMR))
                                {
                                    isOnSetAlarmList = ListHelper.getActionListFromTimer((ushort)smoke_alarm_direct_set.Get1stFktEintrag(Entry.Functions.SET_TMR).GetParam(0).GetValue(), ref eventLists).GetIndex() == setAlarmListId;
                                }

                                if (isOnSetAlarmList)
                                {
                                    reak.isCanSetAlarm = true;
                                    // Each id of the group call is looked up among this node's
                                    // modules; if several match, the last DriveModule or
                                    // IntelligentDriveModule found is used.
                                    for (int i = 0; i < ((ushort[])entryCall.GetParam(1).GetValue()).Length; i++)
                                    {
                                        ushort sensormodel = ((ushort[])entryCall.GetParam(1).GetValue())[i];
                                        StandardModuleModel DSKKiModel = null;
                                        foreach (StandardModuleModel smodel in modules)
                                        {
                                            if (smodel.id == sensormodel)
                                            {
                                                if (smodel is DriveModule)
                                                {
                                                    DSKKiModel = smodel as DriveModule;
                                                }
                                                else if (smodel is IntelligentDriveModule)
                                                {
                                                    DSKKiModel = smodel as IntelligentDriveModule;
                                                }

                                            }
                                        }

                                        if (DSKKiModel != null)
                                        {
                                            // Ids that match no drive module add nothing, but
                                            // isCanSetAlarm has already been set to true above.
                                            reak.sensors.Add(DSKKiModel.getSensor(EventGroupController.Type.SHEV, AuSensorActorType.DRIVE_LINE_FAILURE));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// eventList is the alarm list and pz the reset list. For an inverted group they are
        /// swapped first, so the reset list is scanned instead.
        /// </summary>
        private static void DetectSperrOverrideTime(EventGroupModel.SHEV reak, EventList eventList, EventList pz, List<EventList> eventlists, List<StandardModuleModel> modules)
        {
            // The swap only changes the local parameters; the caller's variables keep their lists.
            if (reak.isDirectionInverted)
            {
                EventList localEventList = pz;
                pz = eventList;
                eventList = localEventList;
            }

            if (eventList != null)
            {
                foreach (Entry timerStarter in eventList.getEntries())
                {
                    if (timerStarter.GetFunktion() == Entry.Functions.SET_TMR)
                    {

                        ushort timerID = (ushort)timerStarter.GetParam(0).GetValue();
                        ushort timerTime = (ushort)timerStarter.GetParam(1).GetValue();

                        // Each SET_TMR gives a timer id and a time. The modules tied to the timer
                        // through ListHelper get the lock-ignore flag and that time as a decimal.
                        List<int> localIds = ListHelper.GetDMIDforTimerID(timerID, eventlists);

                        foreach (StandardModuleModel model in modules)
                        {
                            if (localIds.Contains(model.id))
                            {
                                // Only modules of this node are matched. If several timers reach
                                // the same module, the last one processed sets the time.
                                model.specificValues[ConfigItems.MODULE.DM_USE_IGNORE_LOCK_INPUT] = true;
                                model.specificValues[ConfigItems.MODULE.DM_IGNORE_LOCK_INPUT_AFTER] = (decimal)timerTime;
                            }
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Sets startDelay from the second parameter of every qualifying SET_TMR found, so the last
        /// match wins. A third parameter of 0 passes the outer test but changes nothing.
        /// </summary>
        private static void findDelay(EventGroupModel.SHEV reak, EventList er, List<EventList> eventLists)
        {
            foreach (Entry b in er.getEntries())
            {
                if (b.GetFunktionAsInt() == 0x12) // EV_INPUT_STATE_ON
                {
                    // For an entry with function 0x12, the main list is scanned first, then the
                    // entry's list 1. CheckforSchliessfolge instead looks at lists 0 and 1 for
                    // this case.
                    EventList e = eventLists[0];
                    for (int j = 0; j < e.getEntries().Count; j++)
                    {
                        Entry entry = e.getEntries()[j];
                        if (entry.GetFunktionAsInt() == 0x10 && !CheckIfTimerContainsOverwrite((ushort)entry.GetParam(0).GetValue(), eventLists)) // SET_TMR
                        {
                            ushort Zeit = (ushort)entry.GetParam(2).GetValue();
                            if (Zeit == 6 || Zeit == 0)
                            {
                                if (Zeit == 6) // GOODLOCK
                                {
                                    reak.startDelay = (int)((ushort)entry.GetParam(1).GetValue());
                                }
                            }
                        }
                    }

                    e = ListHelper.getEventListByIndex(b.GetEreignisListe()[1], eventLists);

                    if (e != null)
                    {
                        for (int j = 0; j < e.getEntries().Count; j++)
                        {
                            Entry entry = e.getEntries()[j];
                            if (entry.GetFunktionAsInt() == 0x10 && !CheckIfTimerContainsOverwrite((ushort)entry.GetParam(0).GetValue(), eventLists)) // SET_TMR
                            {
                                ushort Zeit = (ushort)entry.GetParam(2).GetValue();

                                if (Zeit == 6 || Zeit == 0)
                                {
                                    if (Zeit == 6) // GOODLOCK
                                    {
                                        reak.startDelay = (int)((ushort)entry.GetParam(1).GetValue());
                                    }
                                }
                            }
                        }
                    }

                }

                // For an entry with function 0x04, lists 2 and 3 are scanned, as in
                // CheckforSchliessfolge.
                if (b.GetFunktionAsInt() == 0x04) // EV_INPUT_STATE_OFF
                {
                    EventList f = ListHelper.getEventListByIndex(b.GetEreignisListe()[2], eventLists);
                    if (f != null)
                    {
                        for (int j = 0; j < f.getEntries().Count; j++)
                        {
                            Entry entry = f.getEntries()[j];
                            if (entry.GetFunktionAsInt() == 0x10 && !CheckIfTimerContainsOverwrite((ushort)entry.GetParam(0).GetValue(), eventLists)) // SET_TMR
                            {
                                ushort Zeit = (ushort)entry.GetParam(2).GetValue();
                                if (Zeit == 6 || Zeit == 0)
                                {
                                    if (Zeit == 6) // GOODLOCK
                                    {
                                        reak.startDelay = (int)((ushort)entry.GetParam(1).GetValue());
                                    }
                                }
                            }
                        }
                    }

                    f = ListHelper.getEventListByIndex(b.GetEreignisListe()[3], eventLists);

                    if (f != null)
                    {
                        for (int j = 0; j < f.getEntries().Count; j++)
                        {
                            Entry entry = f.getEntries()[j];
                            if (entry.GetFunktionAsInt() == 0x10 && !CheckIfTimerContainsOverwrite((ushort)entry.GetParam(0).GetValue(), eventLists)) // SET_TMR
                            {
                                ushort Zeit = (ushort)entry.GetParam(2).GetValue();
                                if (Zeit == 6 || Zeit == 0)
                                {
                                    if (Zeit == 6) // GOODLOCK
                                    {
                                        reak.startDelay = (int)((ushort)entry.GetParam(1).GetValue());
                                    }
                                }
                            }
                        }
                    }

                }
            }
        }


        /// <summary>
        /// Marks CM and SM modules whose ids appear in the third parameter of any function-7 entry
        /// of the given list, so they are reset with the group. An index that resolves to no list
        /// does nothing.
        /// </summary>
        private static void IdentNotZuMeldeReset(int listnr, List<EventList> eventlists, List<StandardModuleModel> modules)
        {
            EventList eventList = ListHelper.getEventListByIndex(listnr, eventlists);
            if (eventList != null)
            {
                foreach (var entry in eventList.getEntries())
                {
                    if (entry.GetFunktionAsInt() == 7)
                    {
                        // Any exception while reading or applying one entry is discarded, and the
                        // loop continues with the next entry. Flags already set for that entry
                        // stay set.
                        try
                        {
                            foreach (ushort sensor_id in (ushort[])entry.GetParam(2).GetValue())
                            {
                                foreach (StandardModuleModel smodel in modules)
                                {
                                    if (smodel.type == StandardModuleModel.ModuleType.CM || smodel.type == StandardModuleModel.ModuleType.SM)
                                    {
                                        if (sensor_id == smodel.id)
                                        {
                                            smodel.specificValues[ConfigItems.MODULE.CM_SHEV_RESET_SMDL_ON_RESET] = true;
                                        }
                                    }
                                }
                            }
                        }
                        catch { }

                    }
                }
            }
        }

        /// <summary>
        /// Returns true when every id is either at most 0xFF or has a high byte of 0xFF. For
        /// example, 0x0042 and 0xFF05 pass, 0x0105 fails, and an empty array gives true.
        /// </summary>
        private static bool rightExtendedID(ushort[] ids)
        {
            bool works = true;
            foreach (ushort id in ids)
            {
                // A ushort shifted right by 8 leaves only its high byte, so this compares the node
                // part of an extended id.
                if (id > 0xFF && (id >> 8) != 0xFF)
                {
                    works = false;
                }
            }
            return works;
        }
    }
}
