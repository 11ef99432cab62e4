/*
 * Rebuilds vent group models from decoded controller event lists. Event list 1 is scanned for
 * group source entries, and for each one the linked evaluation list and its open, close and stop
 * action lists are read to collect trigger sensors, KNX sensors, drive actors, relay actors,
 * speeds, priority, names and timed events. detectGroups runs the whole pass and calls the private
 * helpers in a fixed order. Several helpers remove the entries they consume from the shared event
 * lists, so later steps and later groups only see what is left. Module words in drive, relay and
 * KNX entries carry the module id in the low byte and the CAN line in the high byte, where 0
 * stands for the local line. Finished groups go into the caller's list, and their timed events are
 * also registered with the EventGroupManager singleton.
 */
using JALBETIA.HardwareLayer.Bulk.Compile;
using JALBETIA.HardwareLayer.Bulk.Models;
using JALBETIA.ManagerLayer;
using JALBETIA.ManagerLayer.Controllers.EventGroups;
using JALBETIA.ManagerLayer.Models.Actors;
using JALBETIA.ManagerLayer.Models.EventGroups;
using JALBETIA.ManagerLayer.Models.Modules;
using JALBETIA.ManagerLayer.Models.Sensors;
using JALBETIA.Resources.Languages;
using JALBETIALIB.Konfig;
using System.Collections;
using System.Collections.Generic;

namespace JALBETIA.HardwareLayer.Bulk.Decompile
{
    /// <summary>
    /// Keeps no state of its own: every method works only on the lists, dictionaries and tables
    /// passed in, plus the EventGroupManager singleton used for timed events.
    /// </summary>
    public static class Vent
    {

        /// <summary>
        /// Identify individual vent groups in eventlist.
        /// Extracts groups from eventlist and module informations.
        /// Removes processed event entries from list of entries and module lists.
        /// </summary>
        /// <param name="eventGroups">will be filled with VentGroup instances</param>
        /// <param name="eventLists">list of eventlists; entries will be processed and removed</param>
        /// <param name="modules">list lists of modules; contained entries will be processed and removed</param>
        /// <example>
        /// Obviously any reed-sensor is one atom of a logic, but all dependen reed-sensors and motors form one group.
        /// </example>
        internal static void detectGroups(ref List<EventGroupModel> eventGroups, List<EventList> eventLists, Dictionary<int, List<StandardModuleModel>> modules, Hashtable groupTexts, int localCanId)
        {
            // Event list 1 holds the group source entries scanned below, and it is the same index
            // that the helpers look up and edit.
            EventList er = ListHelper.getEventListByIndex(1, eventLists);

            // Counts only the groups actually added, not every source entry. It forms the "R" +
            // idx key for group texts, so the first added group reads "R0".
            int idx = 0;

            // Vent Groups have been formerly defined as ReakQuelleGlied --> paramter 0 = 0 --> parameter 1 = moduels out of same ReakGruppe
            while (er.Get1stFktEintrag(Entry.Functions.BM_POSRUECKMELD) != null)
            {
                // Only one part of eventlist
                er.RemoveEintrag(er.Get1stFktEintrag(Entry.Functions.BM_POSRUECKMELD));
            }

            // Count is read again on every pass because entries of this list are removed during
            // the loop, both above and inside the helpers.
            for (int x = 0; x < er.getEntries().Count; x++)
            {
                Entry quelle = er.GetEintrag(x);
                // Stays 0 when quelle is not a vent group. 0 is also what getGroupId returns when
                // no parameter word is above 255.
                ushort groupId = 0;
                // ReakQuelleGlied: parameter 0 needs to be 0
                if (ListHelper.isVentGroup(quelle, eventLists))
                {
                    // new Logic; newGlied initialisation
                    MetaVentGroup newVentGroup = new MetaVentGroup((EventGroupModel.getNewModel(EventGroupController.Type.VENT, "")) as EventGroupModel.Vent);

                    // Reset default behavior of can-versions older than 4.4.1.2
                    newVentGroup.mGroup.canClose = false;
                    // Both flags are raised again further down, and only from the open and close
                    // drive entries of this group.
                    newVentGroup.mGroup.canOpen = false;

                    // all other dependent reed-sensor entries
                    // Glied-Funktion: CM-Reedkontakt = parameter 1 of related reakQuelleGlied
                    // split groupId from paramter 1
                    groupId = getGroupId((ushort[])quelle.GetParam(1).GetValue());
                    // remove active movement infos from eventlist
                    ushort[] rate = removeIdmAnalogParts(groupId, eventLists);

                    // streaks for advanced logic
                    newVentGroup.mGroup.openingStreak = rate[0];
                    // These streaks are only defaults. If an open or close IDM entry is found
                    // below, its parameter 0 overwrites them. With no matching analog entry, rate
                    // stays {0, 0}.
                    newVentGroup.mGroup.closeingStreak = rate[1];

                    // added support for KNX-sensors and switches.
                    foreach(IAuSensorActor sa in removeKnxParts(groupId, eventLists, modules, localCanId))
                    {
                        // The sensors come from BM_E_UPDATE entries. These are reached from source
                        // entries with parameter 0 = 4 that share this groupId, and those source
                        // entries are removed from list 1 in the same call.
                        newVentGroup.mGroup.addSensor(sa);
                    }
                    // the helpers above removed entries of this list; re-align x with quelle
                    x = er.getEntries().IndexOf(quelle);

                    // CheckforSchliessfolge
                    if (CheckforSchliessfolge(ListHelper.getEventListByIndex(quelle.GetEreignisListe()[0], eventLists), eventLists))
                    {
                        // convert advanced logic to simple logic
                        SchliessfolgeRückbau(newVentGroup.mGroup, ListHelper.getEventListByIndex(quelle.GetEreignisListe()[0], eventLists), eventLists);
                    }

                    #region Trigger
                    // Triggers: each trigger in group state row needs to be added as reedContact
                    foreach (ushort trigger in (ushort[])quelle.GetParam(1).GetValue())
                    {
                        // external trigger
                        if (trigger == 255)
                        {
                            // Value 255 in the trigger row stands for every CM or SM module on the
                            // local line. Each of them gets an external open button sensor.
                            foreach (StandardModuleModel moduleModel in modules[localCanId])
                            {
                                if (moduleModel.type == StandardModuleModel.ModuleType.CM ||
                                    moduleModel.type == StandardModuleModel.ModuleType.SM)
                                {
                                    newVentGroup.mGroup.addSensor(
                                        moduleModel.getSensor(EventGroupController.Type.VENT, AuSensorActorType.CSM_VENT_SWITCH_EXTERNAL_BUTTON_OPEN)
                                        );
                                }
                            }
                        }
                        // other triggers
                        else if (trigger < 255)
                        {
                            // Plain module ids are matched only on the local line. Words above 255
                            // carry the group id and fall through both branches without adding a
                            // sensor. Example: the row {3, 255, 0x0107} adds the button of module
                            // 3, the buttons of every local CM/SM, and nothing for 0x0107, whose
                            // low byte 7 is the group id.
                            foreach (StandardModuleModel moduleModel in modules[localCanId])
                            {
                                if (moduleModel.id == trigger)
                                {
                                    // DM, DMX and IDM modules get the plain vent button sensor
                                    // type, while CM and SM get the CSM variant. A module of any
                                    // other type with a matching id adds nothing.
                                    if (moduleModel.type == StandardModuleModel.ModuleType.DM ||
                                        moduleModel.type == StandardModuleModel.ModuleType.DMX ||
                                        moduleModel.type == StandardModuleModel.ModuleType.IDM)
                                    {
                                        newVentGroup.mGroup.addSensor(
                                            moduleModel.getSensor(EventGroupController.Type.VENT, AuSensorActorType.VENT_SWITCH_EXTERNAL_BUTTON_OPEN)
                                            );
                                    }
                                    else if (moduleModel.type == StandardModuleModel.ModuleType.CM ||
                                        moduleModel.type == StandardModuleModel.ModuleType.SM)
                                    {
                                        newVentGroup.mGroup.addSensor(
                                            moduleModel.getSensor(EventGroupController.Type.VENT, AuSensorActorType.CSM_VENT_SWITCH_EXTERNAL_BUTTON_OPEN)
                                            );
                                    }
                                }
                            }
                        }
                    }
                    #endregion

                    #region Actors
                    // Each Reed-Contact triggers factor 3 event Glied (Action)
                    // Each Reed-Contact triggers factor 1 state row Glied (Evaluation); parameter 2 is the state row
                    var evalIndex = quelle.GetEreignisListe()[0];
                    // The first entry of the evaluation list is taken as the movement trigger. Its
                    // follow lists 0, 1 and 2 are the open, close and stop action lists.
                    EventList evaluationErFkt = ListHelper.getEventListByIndex(evalIndex, eventLists);
                    // Stored so that extractZeitEreignisse can recognise timed entries that point
                    // at rows just after this index.
                    newVentGroup.mEvaluationIndex = evalIndex;

                    // Entry with Function 19,3 - ActionListe is trigger for vent group movement
                    Entry events = evaluationErFkt.GetEintrag(0);
                    EventList actionList;
                    // DM entries give the drive lines (parameter 2) and the timer number
                    // (parameter 1). IDM entries give analog drives (parameter 2) with speed and
                    // streak packed into parameter 0.
                    Entry openDm, openIdm, closeDm, closeIdm;

                    // OPEN
                    actionList = ListHelper.getEventListByIndex(events.GetEreignisListe()[0], eventLists);
                    // The open, close and stop indices are read back by extractSignalRelais, which
                    // looks the lists up again by these values.
                    newVentGroup.mActionListOpenIndex = (ushort)actionList.GetIndex();
                    openDm = ListHelper.getDmVentEntryFromList(actionList);
                    openIdm = ListHelper.getIdmVentEntryFromList(actionList);
                    // strip leading analog drive from eventlist. temporary: uc will always start leading drive imidiatly after deactivation of the vent-group.
                    if (openIdm != null)
                    {
                        // The entry leaves the action list but stays in openIdm. Its drives and
                        // speed are still read further down.
                        actionList.RemoveEintrag(openIdm);
                    }

                    // CLOSE
                    actionList = ListHelper.getEventListByIndex(events.GetEreignisListe()[1], eventLists);
                    newVentGroup.mActionListCloseIndex = (ushort)actionList.GetIndex();
                    closeDm = ListHelper.getDmVentEntryFromList(actionList);
                    closeIdm = ListHelper.getIdmVentEntryFromList(actionList);
                    // strip leading analog drive from eventlist. temporary: uc will always start leading drive imidiatly after deactivation of the vent-group.
                    if (closeIdm != null)
                    {
                        actionList.RemoveEintrag(closeIdm);
                    }

                    // STOP
                    actionList = ListHelper.getEventListByIndex(events.GetEreignisListe()[2], eventLists);
                    // The stop list is optional. When it is missing, mActionListStopIndex is not
                    // set here and stopDm and stopIdm stay null.
                    if (actionList != null)
                        newVentGroup.mActionListStopIndex = (ushort)actionList.GetIndex();

                    Entry stopDm = null, stopIdm = null;
                    if (actionList != null)
                    { 
                        stopDm = ListHelper.getDmVentEntryFromList(actionList);
                        stopIdm = ListHelper.getIdmVentEntryFromList(actionList);
                        // strip leading analog drive from eventlist. idm delete is needed for compatibility to FW 4.2.3.3.
                        actionList.RemoveEintrag(stopIdm);
                    }

                    // With no DM entries, the IDM entries stand in as the drives and the stop entry.
                    if(openDm == null && closeDm == null)
                    {
                        openDm = openIdm;
                        closeDm = closeIdm;
                        // Example: open and close lists that hold only IDM entries make those
                        // entries act as DM entries below. Their parameter 1 then sets the
                        // priority and their parameter 2 the drive lines. They are still processed
                        // a second time as IDM entries.
                        if (stopDm == null) stopDm = stopIdm;
                    }
                    #endregion

                    #region Meta Data
                    // This runs before the DM check below. Relay actors are therefore attached,
                    // and SIG_SWITCHREL entries taken out of the action lists, even for a group
                    // that is later not added.
                    extractSignalRelais(ref newVentGroup, eventLists, modules, localCanId);

                    if (openDm != null || closeDm != null)
                    {
                        // A group is only added when its stop list holds a DM entry or a stand-in
                        // IDM entry. Groups without one are dropped together with their timed events.
                        if (stopDm != null)
                        {
                            // Parameter 2 of a DM entry is its array of drive words. A null entry
                            // yields a null array through the ?. operator, and the matching
                            // direction is then skipped below.
                            ushort[] openDrives = (ushort[])openDm?.GetParam(2).GetValue();
                            ushort[] closeDrives = (ushort[])closeDm?.GetParam(2).GetValue();

                            // Timer nr is described in dm drive
                            int timerParam = 0;
                            // The priority comes from parameter 1 of the first DM entry present,
                            // in the order open, close, stop. Example: 12 gives priority 12, while
                            // 255 or more gives 0.
                            if (openDm != null)
                                timerParam = (ushort)openDm.GetParam(1).GetValue();
                            else if (closeDm != null)
                                timerParam = (ushort)closeDm.GetParam(1).GetValue();
                            else if (stopDm != null)
                                timerParam = (ushort)stopDm.GetParam(1).GetValue();
                            else
                                newVentGroup.mGroup.priority = (decimal)0;
                            newVentGroup.mGroup.priority = (decimal)(timerParam >= 255 ? 0 : timerParam);

                            // Drive-Lines
                            ushort[] havingActors = null;

                            // Open Actors
                            if (openDrives != null)
                            {
                                // canOpen only shows whether the open action list still has
                                // entries after its IDM entry and relay entries were removed
                                // above.
                                newVentGroup.mGroup.canOpen = ListHelper.getEventListByIndex(events.GetEreignisListe()[0], eventLists).getEntries().Count > 0; // it is possible to have empty open event lists
                                havingActors = openDrives;
                            }
                            // Close Actors
                            if (closeDrives != null)
                            {
                                newVentGroup.mGroup.canClose = ListHelper.getEventListByIndex(events.GetEreignisListe()[1], eventLists).getEntries().Count > 0; // it is possible to have empty close event lists
                                // Only one drive array is used for the DM drive lines. It is the
                                // open array, replaced by the close array only when that one is
                                // strictly longer. Example: open {5, 6} and close {5, 6, 7} use
                                // the close array, while equal lengths keep the open one.
                                if (havingActors == null || havingActors.Length < closeDrives.Length)
                                    havingActors = closeDrives;
                            }

                            // Psos might be leading the drive
                            if(openIdm != null)
                            {
                                // actors
                                foreach (ushort drive in (ushort[])openIdm.GetParam(2).GetValue())
                                {
                                    ushort line = (ushort)(drive >> 8) == 0 ? (ushort)localCanId : (ushort)(drive >> 8);
                                    foreach (StandardModuleModel moduleModel in modules[line])
                                    {
                                        if (moduleModel.id == (drive & 0xff))
                                        {
                                            newVentGroup.mGroup.addActor(
                                                new DriveLineActor(moduleModel, EventGroupController.Type.VENT)
                                                );
                                        }
                                    }
                                    // This is set for every listed drive. An IDM entry with an
                                    // empty drive array therefore leaves canOpen as the DM step
                                    // set it.
                                    newVentGroup.mGroup.canOpen = true;
                                }
                                ushort recTime = (ushort)openIdm.GetParam(0).GetValue();
                                // assign analog antriebe
                                newVentGroup.mGroup.openingSpeed = (ushort)(recTime >> 8);
                                // Parameter 0 packs the speed in the high byte and the streak plus
                                // 128 in the low byte, overwriting the streak from
                                // removeIdmAnalogParts. Example: 0x0A8C gives speed 10 and streak
                                // 140 - 128 = 12. A low byte below 128 wraps through the byte
                                // cast, so 0x7E gives 254.
                                newVentGroup.mGroup.openingStreak = (byte)((recTime & 0xff) - 128);
                            }
                            
                            if(closeIdm != null)
                            { 
                                // actors
                                foreach (ushort drive in (ushort[])closeIdm.GetParam(2).GetValue())
                                {
                                    ushort line = (ushort)(drive >> 8) == 0 ? (ushort)localCanId : (ushort)(drive >> 8);
                                    foreach (StandardModuleModel moduleModel in modules[line])
                                    {
                                        if (moduleModel.id == (drive & 0xff))
                                        {
                                            newVentGroup.mGroup.addActor(
                                                new DriveLineActor(moduleModel, EventGroupController.Type.VENT)
                                                );
                                        }
                                    }
                                    newVentGroup.mGroup.canClose = true;
                                }
                                ushort recTime = (ushort)closeIdm.GetParam(0).GetValue();
                                // assign analog antriebe
                                newVentGroup.mGroup.closeingSpeed = (ushort)(recTime >> 8);
                                // The close side uses the same packing as the open side. Example:
                                // 0x0580 gives closing speed 5 and streak 0.
                                newVentGroup.mGroup.closeingStreak = (byte)((recTime & 0xff) - 128);
                            }

                            // drive lines of the dm entries
                            if (havingActors != null)
                            {
                                // A drive can appear both here and in the IDM entries, and
                                // addActor is called for each appearance.
                                foreach (ushort drive in havingActors)
                                {
                                    // all central modules
                                    if (drive == 254)
                                    {
                                        // Drive value 254 stands for every CM and SM module on the
                                        // local line.
                                        foreach (StandardModuleModel moduleModel in modules[localCanId])
                                        {
                                            if (moduleModel.type == StandardModuleModel.ModuleType.CM ||
                                                moduleModel.type == StandardModuleModel.ModuleType.SM)
                                            {
                                                newVentGroup.mGroup.addActor(
                                                    new DriveLineActor(moduleModel, EventGroupController.Type.VENT)
                                                    );
                                            }
                                        }
                                    }
                                    else
                                    {
                                        ushort line = (ushort)(drive >> 8) == 0 ? (ushort)localCanId : (ushort)(drive >> 8);
                                        // A drive word whose line is missing from the module
                                        // dictionary is skipped here instead of being looked up.
                                        if (modules.ContainsKey(line))
                                        {
                                            foreach (StandardModuleModel moduleModel in modules[line])
                                            {
                                                if (moduleModel.id == (drive & 0xff))
                                                {
                                                    newVentGroup.mGroup.addActor(
                                                        new DriveLineActor(moduleModel, EventGroupController.Type.VENT)
                                                        );
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // Vent-group names out groups txt
                            #region legacy Win7 lun parsing
                            if (groupTexts.ContainsKey((ushort)groupId))    // The groupID as key does we correctly sort the textline.
                            {
                                // Hashtable compares boxed keys by type and value, so this branch
                                // only finds texts stored under a ushort key. Any other key type
                                // leads to the string-key branch.
                                string line = groupTexts[(ushort)groupId] as string;
                                if (line != null)
                                {
                                    string[] lines = line.Split('@');
                                    // The text has the form "name@description". Any number of '@'
                                    // other than exactly one leaves the name and description
                                    // unset.
                                    if (lines.Length == 2)
                                    {
                                        newVentGroup.mGroup.groupId = groupId;
                                        newVentGroup.mGroup.name = lines[0];
                                        newVentGroup.mGroup.description = lines[1];
                                    }
                                }
                            }
                            else // Support for group texts out of dll source
                            {
                                string line = null;
                                // The "R" key is tried first, using the number of groups added so
                                // far, and then "ÜR" with the group id. Example: the third added
                                // group, with group id 7, looks for "R2" and then "ÜR7".
                                if (groupTexts.ContainsKey("R" + idx)) // Support to parse Keys out of standard dll. No support at ReakQuelleGlied-Entry
                                    line = groupTexts["R" + idx] as string;
                                else if (groupTexts.ContainsKey("ÜR" + groupId))
                                    line = groupTexts["ÜR" + groupId] as string;
                                if (line != null)
                                {
                                    string[] lines = line.Split(new string[] { " ||| " }, System.StringSplitOptions.None);
                                    // The text is split on " ||| ". At least two parts are needed,
                                    // and any parts after the second are ignored.
                                    if (lines.Length > 1)
                                    {
                                        newVentGroup.mGroup.groupId = groupId;
                                        newVentGroup.mGroup.name = lines[0];
                                        newVentGroup.mGroup.description = lines[1];
                                    }
                                }
                            }
                            #endregion

                            // Set again so that the group id is stored even when no text matched.
                            newVentGroup.mGroup.groupId = groupId;
                            eventGroups.Add((EventGroupModel.Vent)newVentGroup.mGroup);
                            //set global groupindex for unique group identification
                            idx++;

                            // adding timed groups
                            extractZeitEreignisse(newVentGroup, eventLists, (byte)localCanId, ref eventGroups);
                        }
                    }
                    #endregion
                }
            }
        }

        /// <summary>
        /// Detects the Schliessfolge layout. It returns true as soon as any GROUP_DEACTIVATE or
        /// GROUP_ACTIVATE entry of list a leads, through its follow list 0 or 1, to a SET_TMR entry
        /// whose parameter 2 is 6. Entries are only read here, never removed; SchliessfolgeRückbau
        /// does the removal.
        /// </summary>
        private static bool CheckforSchliessfolge(EventList a, List<EventList> eventLists)
        {
            foreach (Entry actions in a.getEntries())
            {
                if (actions.GetFunktionAsInt() == (int)Entry.Functions.GROUP_DEACTIVATE ||
                    actions.GetFunktionAsInt() == (int)Entry.Functions.GROUP_ACTIVATE)
                {
                    foreach (Entry entry in ListHelper.getEventListByIndex(actions.GetEreignisListe()[0], eventLists).getEntries())
                    {
                        if (entry.GetFunktionAsInt() == (int)Entry.Functions.SET_TMR &&
                            (ushort)entry.GetParam(2).GetValue() == 6)
                            return true;
                    }

                    foreach (Entry entry in ListHelper.getEventListByIndex(actions.GetEreignisListe()[1], eventLists).getEntries())
                    {
                        if (entry.GetFunktionAsInt() == (int)Entry.Functions.SET_TMR &&
                            (ushort)entry.GetParam(2).GetValue() == 6)
                            return true;
                    }
                }
            }
            return false;
        }

        // Activating and deactivating relais signals a move of the vent group. standard dm cant manage this relais.
        private static void extractSignalRelais(ref MetaVentGroup group, List<EventList> eventlists, Dictionary<int, List<StandardModuleModel>> moduleLists, int localCanId)
        {
            // The action list indices were stored by detectGroups before this call, so the lists
            // are found again by index.
            EventList openList = ListHelper.getEventListByIndex(group.mActionListOpenIndex, eventlists);
            EventList closeList = ListHelper.getEventListByIndex(group.mActionListCloseIndex, eventlists);
            EventList stopList = ListHelper.getEventListByIndex(group.mActionListStopIndex, eventlists);

            // Each pass handles the first SIG_SWITCHREL entry of the open, close and stop lists
            // together. The loop continues while the open or close list still has one, so stop
            // entries on their own do not keep it running.
            while ((openList != null && openList.ContriansFkt(Entry.Functions.SIG_SWITCHREL)) || (closeList != null && closeList.ContriansFkt(Entry.Functions.SIG_SWITCHREL)))
            {
                Entry openEntrie = openList.Get1stFktEintrag(Entry.Functions.SIG_SWITCHREL);
                Entry closeEntrie = closeList.Get1stFktEintrag(Entry.Functions.SIG_SWITCHREL);
                Entry stopEntrie = stopList.Get1stFktEintrag(Entry.Functions.SIG_SWITCHREL);

                bool hasOpenDM = false, hasCloseDM = false, hasStopDM = false;
                // An odd parameter 0 marks the relay entry as one that becomes an actor. Entries
                // with an even value are removed below without adding an actor.
                if (openEntrie != null && (ushort)openEntrie.GetParam(0).GetValue() % 2 != 0) hasOpenDM = true;
                if (closeEntrie != null && (ushort)closeEntrie.GetParam(0).GetValue() % 2 != 0) hasCloseDM = true;
                if (stopEntrie != null && (ushort)stopEntrie.GetParam(0).GetValue() % 2 != 0) hasStopDM = true;

                // Entry: [open, close]

                foreach (KeyValuePair<int, List<StandardModuleModel>> entry in moduleLists)
                {
                    foreach (StandardModuleModel module in entry.Value)
                    {
                        // Word 0 of parameter 1 names the relay module, decoded like a drive word.
                        // The low byte is compared with module.id, and the high byte, with 0
                        // meaning localCanId, is compared with module.canId.
                        if (openEntrie != null &&
                            (((ushort[])openEntrie.GetParam(1).GetValue())[0] & 0xff) == module.id &&
                            ((((ushort[])openEntrie.GetParam(1).GetValue())[0] >> 8) == 0 ? localCanId : ((ushort[])openEntrie.GetParam(1).GetValue())[0] >> 8) == module.canId &&
                            hasOpenDM)
                        {
                            // Parameter 0 packs the timeout in the high byte and the relay number
                            // in the low byte as (low / 10) + 1. Example: 0x0515 gives timeout 5
                            // and low byte 21, which is odd, so the relay is 21 / 10 + 1 = 3.
                            ushort timeout = (ushort)((ushort)openEntrie.GetParam(0).GetValue() >> 8);
                            // The matched module is used as a RelaisModule, and the actor it
                            // returns is used as a SimpleRelaisActor so that the timeout can be
                            // set.
                            IAuSensorActor sensorActor = ((RelaisModule)module).getActor((ushort)(((ushort)openEntrie.GetParam(0).GetValue() & 0xff) / 10 + 1), EventGroupController.Type.VENT, RelaisActorFunction.OPEN);
                            ((SimpleRelaisActor)sensorActor).timeout = timeout;
                            group.mGroup.addActor(sensorActor);
                        }

                        // The stop entry is handled in the same way, using
                        // RelaisActorFunction.STOP.
                        if (stopEntrie != null &&
                            (((ushort[])stopEntrie.GetParam(1).GetValue())[0] & 0xff) == module.id &&
                            ((((ushort[])stopEntrie.GetParam(1).GetValue())[0] >> 8) == 0 ? localCanId : ((ushort[])stopEntrie.GetParam(1).GetValue())[0] >> 8) == module.canId &&
                            hasStopDM)
                        {
                            ushort timeout = (ushort)((ushort)stopEntrie.GetParam(0).GetValue() >> 8);
                            IAuSensorActor sensorActor = ((RelaisModule)module).getActor((ushort)(((ushort)stopEntrie.GetParam(0).GetValue() & 0xff) / 10 + 1), EventGroupController.Type.VENT, RelaisActorFunction.STOP);
                            ((SimpleRelaisActor)sensorActor).timeout = timeout;
                            group.mGroup.addActor(sensorActor);
                        }

                        if (closeEntrie != null &&
                            (((ushort[])closeEntrie.GetParam(1).GetValue())[0] & 0xff) == module.id &&
                            ((((ushort[])closeEntrie.GetParam(1).GetValue())[0] >> 8) == 0 ? localCanId : ((ushort[])closeEntrie.GetParam(1).GetValue())[0] >> 8) == module.canId &&
                            hasCloseDM)
                        {
                            ushort timeout = (ushort)((ushort)closeEntrie.GetParam(0).GetValue() >> 8);
                            IAuSensorActor sensorActor = ((RelaisModule)module).getActor((ushort)(((ushort)closeEntrie.GetParam(0).GetValue() & 0xff) / 10 + 1), EventGroupController.Type.VENT, RelaisActorFunction.CLOSE);
                            ((SimpleRelaisActor)sensorActor).timeout = timeout;
                            group.mGroup.addActor(sensorActor);
                        }

                        // Matching uses the captured entries, so removing them during the module
                        // scan does not change the comparisons for later modules. This removal is
                        // what lets the next while pass reach the following SIG_SWITCHREL entry.
                        if(openEntrie != null)  openList.RemoveEintrag(openEntrie);
                        if (closeEntrie != null) closeList.RemoveEintrag(closeEntrie);
                        if (stopEntrie != null) stopList.RemoveEintrag(stopEntrie);
                    }
                }
            }
        }


        #region Time based vent events
        // Timer based events
        private static void extractZeitEreignisse(MetaVentGroup reak, List<EventList> eventlists, byte canId, ref List<EventGroupModel> eventgroups)
        {
            // Scans list 1 for SM_ASDAY entries with exactly two follow lists. These entries are
            // read but left in the list.
            EventList a = ListHelper.getEventListByIndex(1, eventlists);

            for (int x = 0; x < a.getEntries().Count; x++)
            {
                Entry t = a.getEntries()[x];
                // Follow list 0 is compared with offsets from the evaluation index: +1 opens, +2
                // closes and +4 resets the priority. Example: evaluation index 40 matches 41, 42
                // and 44, while 43 creates nothing.
                if (t.GetFunktionAsInt() == (int)Entry.Functions.SM_ASDAY &&
                    t.GetEreignisListe().Length == 2)
                {
                    // Event is State-Row of group
                    if(t.GetEreignisListe()[0] == reak.mEvaluationIndex + 1) 
                    {
                        // The name is the localized action word followed by the group's ToString.
                        // Parameter 0 holds the days and parameter 1 the time.
                        EventGroupModel.Time time = new EventGroupModel.Time(strings._OPEN + " " + reak.mGroup.ToString(), canId);
                        time.setDays((ushort)t.GetParam(0).GetValue());
                        time.time = (ushort)t.GetParam(1).GetValue();
                        time.action = EventGroupModel.Time.TIME_ACTION.OPEN;
                        time.timedGroup = reak.mGroup;

                        // Each timed model is registered with the EventGroupManager singleton and
                        // also appended to the caller's list.
                        EventGroupManager.getInstance().addEventGroupModel(time);

                        eventgroups.Add(time);
                    }

                    if (t.GetEreignisListe()[0] == reak.mEvaluationIndex + 2) 
                    {
                        EventGroupModel.Time time = new EventGroupModel.Time(strings._CLOSE + " " + reak.mGroup.ToString(), canId);
                        time.setDays((ushort)t.GetParam(0).GetValue());
                        time.time = (ushort)t.GetParam(1).GetValue();
                        time.action = EventGroupModel.Time.TIME_ACTION.CLOSE;
                        time.timedGroup = reak.mGroup;

                        EventGroupManager.getInstance().addEventGroupModel(time);

                        eventgroups.Add(time);
                    }

                    // might be prio triggering or closing events
                    if (t.GetEreignisListe()[0] == reak.mEvaluationIndex + 4) 
                    {
                        EventGroupModel.Time time = new EventGroupModel.Time(strings._PRIO_RESET + " " + reak.mGroup.ToString(), canId);
                        time.setDays((ushort)t.GetParam(0).GetValue());
                        time.time = (ushort)t.GetParam(1).GetValue();
                        time.action = EventGroupModel.Time.TIME_ACTION.PRIO_RESET;
                        time.timedGroup = reak.mGroup;
                        //group time events
                        EventGroupManager.getInstance().addEventGroupModel(time);

                        eventgroups.Add(time);
                    }
                }
            }
        }
        #endregion

        // Due to new created groups switches lacked untill a reakquellglied-entry was found. Now groupIDs are correctly extracted.
        #region IDM seek out groupID
        private static byte getGroupId(ushort[] ids)
        {
            // Returns the low byte of the last word above 255, or 0 when no word is above 255; 255
            // itself does not count as a group word. Example: {3, 0x0107, 255} gives 7, and {3,
            // 255} gives 0.
            byte groupId = 0;
            foreach(ushort id in ids)
            {
                if(id > 255)
                {
                    groupId = (byte)(id & 0xff);
                }
            }
            return groupId;
        }
        #endregion

        #region Analog-Antrieb seek out
        /// <summary>
        /// Consumes the source entries of list 1 that belong to groupId and have function 0 and
        /// parameter 0 equal to 8 with value type 0. It returns the IDM_E_LUEFTUNG rates from their
        /// first follow list as {open, close}, keeping only the low byte of each parameter. When
        /// several entries match, the last one with an IDM_E_LUEFTUNG entry wins; with none, both
        /// rates are 0.
        /// </summary>
        private static ushort[] removeIdmAnalogParts(int groupId, List<EventList> eventLists)
        {
            // 1:(1)Open 2:(2)Close
            ushort[] rate = new ushort[2];
            EventList er = ListHelper.getEventListByIndex(1, eventLists);

            for (int x = 0; x < er.getEntries().Count; x++)
            {
                Entry rea = er.GetEintrag(x);
                if (rea.GetFunktionAsInt() == 0 && rea.GetParam(0).GetType() == 0 &&
                    (ushort)rea.GetParam(0).GetValue() == 8 &&
                    getGroupId((ushort[])rea.GetParam(1).GetValue()) == groupId)
                {
                    // Defines related evaluation state-rows
                    Entry rea2 = ListHelper.getEventListByIndex(rea.GetEreignisListe()[0], eventLists).Get1stFktEintrag(Entry.Functions.IDM_E_LUEFTUNG);
                    if (rea2 != null)
                    {
                        rate[0] = (byte)(ushort)rea2.GetParams()[0].GetValue();
                        rate[1] = (byte)(ushort)rea2.GetParams()[1].GetValue();
                    }
                    // Removing an entry shifts later entries down, so x steps back to check the
                    // entry that moved into its place.
                    er.RemoveEintrag(rea);
                    x--;
                }
            }
            return rate;
        }

        #endregion

        #region Respond to knx-sensors
        /// <summary>
        /// Consumes the source entries of list 1 that belong to groupId and have function 0 and
        /// parameter 0 equal to 4. For each BM_E_UPDATE entry in their first follow list, it builds
        /// a KNX sensor for every module found. A missing follow list just yields no sensors for
        /// that source entry, which is still removed.
        /// </summary>
        private static List<IAuSensorActor> removeKnxParts(int groupId, List<EventList> eventlists, Dictionary<int, List<StandardModuleModel>> modules, int localCanId)
        {
            List<IAuSensorActor> knxSensors = new List<IAuSensorActor>();
            EventList er = ListHelper.getEventListByIndex(1, eventlists);

            for (int x = 0; x < er.getEntries().Count; x++)
            {
                Entry rea = er.GetEintrag(x);

                if (rea.GetFunktionAsInt() == 0 && rea.GetParam(0).GetType() == 0 &&
                    (ushort)rea.GetParam(0).GetValue() == 4 &&
                    getGroupId((ushort[])rea.GetParam(1).GetValue()) == groupId)
                {
                    EventList escList = ListHelper.getEventListByIndex(rea.GetEreignisListe()[0], eventlists);

                    for (int u = 0; escList != null && u < escList.getEntries().Count; u++)
                    {
                        Entry esc = escList.getEntries()[u];

                        // Supported
                        if (esc.GetFunktion() == Entry.Functions.BM_E_UPDATE)
                        {
                            ushort bdm = ((ushort[])esc.GetParam(5).GetValue())[0];
                            ushort bdmId = (ushort)(bdm & 0xff);

                            List<StandardModuleModel> modList;

                            //line?
                            if (bdm >> 8 == 0)
                                modList = modules[localCanId];
                            else
                                modList = modules[bdm >> 8];

                            foreach (StandardModuleModel mod in modList)
                            {
                                if (mod.id == bdmId)
                                {
                                    // Parameter 0 of the BM_E_UPDATE entry is passed to the sensor
                                    // as its state Glied. One sensor is added for each module in
                                    // the line list with the matching id.
                                    ushort stateGlied = (ushort)esc.GetParam(0).GetValue();
                                    knxSensors.Add(new KnxSensor(
                                        mod, 
                                        stateGlied,
                                        EventGroupController.Type.VENT,
                                        KnxSensor.Type.NOTIFICATION_RELAIS
                                        ));
                                }
                            }
                        }
                    }
                    // The same index step-back after removal applies here. The sensor's module line is
                    // decoded like drive words, with high byte 0 meaning the local line.
                    er.RemoveEintrag(rea);
                    x--;
                }
            }

            return knxSensors;
        }
        #endregion

        #region Remove Trigger Rebend
        /// <summary>
        /// Copies the follow-list-0 entries of every SM_ON entry in list 1 whose parameter 0 equals
        /// timerNr into er, then removes those SM_ON entries from list 1. Removal waits until the
        /// scan ends so that list 1 does not change under the foreach. The caller scans er by index
        /// and reads Count again on each pass, so it also visits the appended entries.
        /// </summary>
        private static void RemoveTriggerRebend(int timerNr, EventList er, List<EventList> eventLists)
        {
            //give vent advanced logic behavior to front triggers and close sequences.
            EventList a = ListHelper.getEventListByIndex(1, eventLists);
            List<Entry> entriesToRemove = new List<Entry>();
            foreach (Entry entry in a.getEntries())
            {
                if (entry.GetFunktionAsInt() == (int)Entry.Functions.SM_ON &&
                    (ushort)entry.GetParam(0).GetValue() == timerNr)
                {
                    foreach (Entry entry2 in ListHelper.getEventListByIndex(entry.GetEreignisListe()[0], eventLists).getEntries())
                    {
                        er.addEntry(entry2);
                    }
                    entriesToRemove.Add(entry);
                }
            }

            foreach (Entry e in entriesToRemove)
            {
                a.RemoveEintrag(e);
            }
        }
        #endregion

        #region Remove Schließfolge
        /// <summary>
        /// Rewrites the Schliessfolge layout found by CheckforSchliessfolge, for each
        /// GROUP_DEACTIVATE or GROUP_ACTIVATE entry of er. Follow lists 0 and 1 lose their SET_TMR
        /// entries with code 0 or 6 and all DM_SWITCH_LED entries. Follow list 2 loses every
        /// SET_TMR and DM_SWITCH_LED entry. A code-6 timer also sets startDelay and pulls in the
        /// trigger entries for its timer number; when there are several, the last one sets
        /// startDelay.
        /// </summary>
        private static void SchliessfolgeRückbau(EventGroupModel.Vent reak, EventList er, List<EventList> eventLists)
        {
            // old fw manage vents this way
            foreach (Entry ereignis in er.getEntries())
            {
                if (ereignis.GetFunktionAsInt() == (int)Entry.Functions.GROUP_DEACTIVATE ||
                    ereignis.GetFunktionAsInt() == (int)Entry.Functions.GROUP_ACTIVATE)
                {
                    EventList a = ListHelper.getEventListByIndex(ereignis.GetEreignisListe()[0], eventLists);
                    List<Entry> entriesToRemove = new List<Entry>();
                    // Matches are collected and removed after the loop so that the index scan is
                    // not shifted. SET_TMR entries with other codes stay in the list.
                    for (int x = 0; x < a.getEntries().Count; x++)
                    {
                        Entry entry = a.getEntries()[x];
                        if (entry.GetFunktionAsInt() == (int)Entry.Functions.SET_TMR)
                        {
                            ushort code = (ushort)entry.GetParam(2).GetValue();
                            if (code == 0x06 || code == 0x00)
                            {
                                entriesToRemove.Add(entry);
                                // Disable time interval to be triggered by vent triggers. New Version doesnt use timed vent triggers.
                                if(code == 0x06)
                                {
                                    reak.startDelay = (decimal)(ushort)entry.GetParam(1).GetValue();
                                    // Parameter 0 of the timer entry is the timer number matched
                                    // against SM_ON entries in list 1. Example: a code-6 SET_TMR
                                    // with parameters {3, 20, 6} sets startDelay to 20 and moves
                                    // the follow entries of every SM_ON for timer 3 into this
                                    // list.
                                    RemoveTriggerRebend((ushort)entry.GetParam(0).GetValue(), a, eventLists);
                                }
                            }
                        }
                    }
                    foreach (Entry entry in entriesToRemove)
                    {
                        a.RemoveEintrag(entry);
                    }
                    // Schließfolge: Weitergabemelden sont nothing
                    while (a.ContriansFkt(Entry.Functions.DM_SWITCH_LED))
                    {
                        a.RemoveEintrag(
                            a.Get1stFktEintrag(Entry.Functions.DM_SWITCH_LED)
                            );
                    }

                    entriesToRemove = new List<Entry>();
                    // The close follow list gets the same treatment as follow list 0, including
                    // the startDelay update.
                    a = ListHelper.getEventListByIndex(ereignis.GetEreignisListe()[1], eventLists);
                    for (int x = 0; x < a.getEntries().Count; x++)
                    {
                        Entry entry = a.getEntries()[x];
                        if (entry.GetFunktionAsInt() == (int)Entry.Functions.SET_TMR)
                        {
                            ushort code = (ushort)entry.GetParam(2).GetValue();
                            if (code == 0x06 || code == 0x00)
                            {
                                entriesToRemove.Add(entry);
                                if (code == 0x06)
                                {
                                    reak.startDelay = (decimal)(ushort)entry.GetParam(1).GetValue();
                                    RemoveTriggerRebend((ushort)entry.GetParam(0).GetValue(), a, eventLists);
                                }
                            }
                        }
                    }
                    foreach (Entry entry in entriesToRemove)
                    {
                        a.RemoveEintrag(entry);
                    }
                    // Schließfolge: Weitergabemelden sont nothing
                    while (a.ContriansFkt(Entry.Functions.DM_SWITCH_LED))
                    {
                        a.RemoveEintrag(
                            a.Get1stFktEintrag(Entry.Functions.DM_SWITCH_LED)
                            );
                    }
                    // Unlike follow lists 0 and 1, this list loses every SET_TMR whatever its
                    // code, and startDelay is not changed.
                    a = ListHelper.getEventListByIndex(ereignis.GetEreignisListe()[2], eventLists);
                    // protects stop event-list agains timer sets.
                    while (a.ContriansFkt(Entry.Functions.SET_TMR))
                    {
                        a.RemoveEintrag(
                            a.Get1stFktEintrag(Entry.Functions.SET_TMR)
                            );
                    }
                    while (a.ContriansFkt(Entry.Functions.DM_SWITCH_LED))
                    {
                        a.RemoveEintrag(
                            a.Get1stFktEintrag(Entry.Functions.DM_SWITCH_LED)
                            );
                    }
                }
            }
        }
        #endregion
    }
}
