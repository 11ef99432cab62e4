/*
 * Compiles one ventilation event group into the numbered event lists that the hardware runs. The
 * output is an evaluation list fed by an IOM entry, separate action lists for open, close, stop
 * and priority reset, and further evaluation and action lists for IDM and KNX sensors. insertGroup
 * allocates the list indexes through getNewVentGroupEntry and stores them on a MetaVentGroup,
 * which the other methods read and extend. insertVentActionListEntries fills each action list with
 * DM/DMX and IDM commands, priority resets, relay switches and, when the group has a start delay,
 * the timer handling from delayActions. The shared state is the MetaVentGroup indexes and the
 * group's timer ids, so the order of calls inside insertGroup matters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JALBETIA.ManagerLayer;
using JALBETIA.ManagerLayer.Controllers.EventGroups;
using JALBETIA.ManagerLayer.Models.Actors;
using JALBETIA.ManagerLayer.Models.EventGroups;
using JALBETIA.ManagerLayer.Models.Modules;
using JALBETIA.ManagerLayer.Models.Sensors;
using JALBETIA.HardwareLayer.Bulk.Models;
using JALBETIALIB.Konfig;

namespace JALBETIA.HardwareLayer.Bulk.Compile
{
    /// <summary>
    /// Stateless helper class: all results are written into the passed event lists, the
    /// MetaVentGroup and the group model, so callers must pass the same list collection through a
    /// whole compile run.
    /// </summary>
    static class Vent
    {
        /// <summary>/// Fuegt eine Gruppe in die Liste der EventLists ein.
        /// Vorher werden die ActionLists für das Oeffnen, Schliessen und Stoppen generiert. (abhängig von der Gruppe)
        /// Dann wird in die Actionlists die nötigen Actions eingefuegt. (abhängig von den verknuepften Sensoren mit der Gruppe)
        /// Dann wird in die EvaluationList die nötigen Evaluationen eingefuegt.(abhängig von den verknuepften Sensoren mit der Gruppe)
        /// </summary>
        public static void insertGroup(EventGroupModel.Vent ventGroup, List<EventList> eventlists, Configuration newConfiguration, ref Hashtable groupTexts)
        {
            // The module list is only needed by the IDM pass, which searches it for IDM modules
            // linked to the group.
            var logicModules = newConfiguration.modules;

            byte localCanId = newConfiguration.canId;

            // A null group adds nothing: no lists, no text entry and no timers are allocated.
            if (ventGroup != null)
            {
                // The MetaVentGroup wraps the model and collects every list index allocated below,
                // all of which start as 0 until assigned.
                MetaVentGroup group = new MetaVentGroup(ventGroup);
                ushort groupId = (ushort)group.mGroup.groupId;

                //EvaluationList
                Entry IOM_OR_Entry = getNewVentGroupEntry(ref group, ref eventlists);

                // Collects the sensor ids for the group's main IOM entry; the group itself is
                // appended with the group identifier bit set so the group id also triggers
                // evaluation.
                List<ushort> sensorIds = ListHelper.getSensorsIds(group.mGroup, localCanId);
                sensorIds.Add((ushort)(BulkEnums.GROUP_IDENTIFIER | groupId));
                // Hashtable.Add throws when the key already exists, so compiling the same group id
                // twice in one run fails here.
                groupTexts.Add(groupId, ventGroup.name + "@" + ventGroup.description);

                // Overwrites the parameters of the IOM entry created in getNewVentGroupEntry with
                // the constant command 16 and the real sensor list, replacing the single zero
                // sensor it was created with.
                IOM_OR_Entry.SetParams(new List<Parameter>() { 
                                new Parameter(ParamTypeEnum.U16Word,  (ushort)16), 
                                new Parameter(ParamTypeEnum.U16List,  sensorIds.ToArray()) }); 

                // The IDM pass runs before the KNX pass; the KNX evaluation entry lists the IDM
                // open and close lists among its targets, and both passes share the guard that
                // creates those lists only once.
                insertIDMOrKNXVentilation(Entry.Functions.IDM_E_LUEFTUNG, ref group, localCanId, ref eventlists, logicModules, groupId);
                insertIDMOrKNXVentilation(Entry.Functions.BM_E_UPDATE, ref group, localCanId, ref eventlists, logicModules, groupId);


                // Timers are taken only when there is a start delay and the direction is allowed;
                // delayActions reads timerOpen and timerClose when the open and close action lists
                // below are built.
                if (group.mGroup.startDelay > 0 && group.mGroup.canOpen)
                {
                    group.mGroup.timerOpen = TimerManager.GetTimer();
                }
                if (group.mGroup.startDelay > 0 && group.mGroup.canClose)
                {
                    group.mGroup.timerClose = TimerManager.GetTimer();

                }

                // The open and close lists are always allocated, but they stay empty when the
                // group cannot move in that direction.
                if (group.mGroup.canOpen)
                {
                    insertVentActionListEntries(ref eventlists, ListHelper.getEventListByIndex(group.mActionListOpenIndex, eventlists), BulkEnums.DMVentCommandContext.OPEN, group.mGroup, (int)group.mGroup.priority, localCanId);
                }
                if (group.mGroup.canClose)
                {
                    insertVentActionListEntries(ref eventlists, ListHelper.getEventListByIndex(group.mActionListCloseIndex, eventlists), BulkEnums.DMVentCommandContext.CLOSE, group.mGroup, (int)group.mGroup.priority, localCanId);
                }

                // The stop list is filled regardless of canOpen and canClose, so a group can
                // always be stopped.
                insertVentActionListEntries(ref eventlists, ListHelper.getEventListByIndex(group.mActionListStopIndex, eventlists), BulkEnums.DMVentCommandContext.STOP, group.mGroup, (int)group.mGroup.priority, localCanId);

                // The priority list only holds a reset of the group priority on all DM, DMX and
                // IDM actors.
                EventList actionListPrio = ListHelper.getEventListByIndex(group.mActionListPrioIndex, eventlists);
                actionListPrio.addEntry(getResetPrioEntry(group.mGroup, localCanId));

                if (group.mGroup.startDelay > 0)
                {
                    // With a start delay, the priority reset itself is also postponed, using a
                    // fresh timer of its own.
                    ListHelper.delayEventList(ref eventlists, ref actionListPrio, (int)group.mGroup.startDelay, TimerManager.GetTimer());
                }

                ListHelper.AddTimerEvents(group, eventlists, newConfiguration.eventGroups);

            }
        }

        /// <summary>
        /// Adds or merges a relay switch command in the action list. The parameter packs the
        /// timeout in the high byte and ((outputId - 1) * 10) plus 1 for on or 0 for off in the low
        /// byte; for timeout 3, output 2 and on this is (3 &lt;&lt; 8) | 11 = 779. The relay is
        /// addressed as (moduleId &lt;&lt; 8) + module.id.
        /// </summary>
        public static void insertRelaisEntry(SimpleRelaisActor relais, bool switchRelaisOn, EventList actionList, ushort localCanId)
        {

            ushort switchParam = (ushort)((relais.timeout << 8) | (((relais.outputId - 1) * 10) + (switchRelaisOn ? 1 : 0)));
            // A relay on the local CAN node is addressed with node 0; a relay on another node uses
            // that node's CAN id, e.g. canId 5 and module id 3 give address (5 << 8) + 3 = 1283.
            ushort moduleId = (ushort)((relais.module.canId != localCanId) ? relais.module.canId : 0);

            bool canOptimize = false;

            // Looks for an existing SIG_SWITCHREL entry for the same module whose parameter
            // differs by exactly one, which means the same output and timeout in the opposite
            // state.
            foreach (var entry in actionList.getEntries())
            {
                if (entry.GetFunktion() == Entry.Functions.SIG_SWITCHREL)
                {
                    if (entry.GetParam(1).GetValueAsList().Contains((short)((moduleId << 8) + relais.module.id)))
                    {
                        // An on value and its off value differ by one, e.g. 779 and 778, so this
                        // test finds the opposite command for the same relay output.
                        if ((ushort)entry.GetParam(0).GetValue() == (switchParam - 1) ||
                            (ushort)entry.GetParam(0).GetValue() == (switchParam + 1))
                        {
                            //Parameter GEFUNDEN (+1 oder -1) und nun auf den aktuellen Paramater (= switchParam) setzen um Entry zu optimieren
                            canOptimize = true;
                            // When switching on, the found entry is changed to the on value. When
                            // switching off, the found entry keeps its current value. In both
                            // cases no new entry is added.
                            if (switchRelaisOn)
                            {
                                //Nur einschalten setzten, wenn ausser schalten genutzt werden soll
                                entry.GetParam(0).SetValue(switchParam);
                                continue;
                            }
                        }
                    }
                }
            }
            // Without a matching entry, a new SIG_SWITCHREL entry for this single relay is
            // appended.
            if (!canOptimize)
            {
                actionList.addEntry(new Entry(Entry.Functions.SIG_SWITCHREL,
                        new List<Parameter>(){
                            new Parameter(ParamTypeEnum.U16Word,  switchParam),
                            new Parameter(ParamTypeEnum.U16List, new ushort[]{ ((ushort)(((moduleId << 8) + relais.module.id)))})
                        }));
            }
        }

        /// <summary>
        /// Adds start-delay handling to an action list: open and value contexts run the list
        /// delayed on the open timer, close runs it on the close timer, and stop cancels both
        /// timers. An LED command is appended except for stop.
        /// </summary>
        private static void delayActions(EventList actionList, EventGroupModel.Vent eventGroup, BulkEnums.DMVentCommandContext context, BulkEnums.DMLEDCommand ledCommand, List<EventList> eventlists)
        {
            int delayedTimerId = -1;


            switch (context)
            {
                case BulkEnums.DMVentCommandContext.OPEN:
                case BulkEnums.DMVentCommandContext.IDM_VALUE:
                case BulkEnums.DMVentCommandContext.KNX_VALUE:
                    // The open timer is the one that delays, and the close timer is passed as the
                    // opposing one, so opening and closing use separate timers.
                    ListHelper.delayEventList(ref eventlists, ref actionList, (int)eventGroup.startDelay, eventGroup.timerOpen, eventGroup.timerClose);
                    delayedTimerId = eventGroup.timerOpen;
                    break;
                case BulkEnums.DMVentCommandContext.CLOSE:
                    ListHelper.delayEventList(ref eventlists, ref actionList, (int)eventGroup.startDelay, eventGroup.timerClose, eventGroup.timerOpen);
                    delayedTimerId = eventGroup.timerClose;
                    break;
                case BulkEnums.DMVentCommandContext.STOP:
                    // Stop is not delayed; it deactivates both pending timers, so a delayed open
                    // or close that has not yet run is cancelled.
                    actionList.addEntry(TimerManager.getDeaktivationEntry(eventGroup.timerClose));
                    actionList.addEntry(TimerManager.getDeaktivationEntry(eventGroup.timerOpen));
                    break;
            }


            // delayedTimerId stays -1 only for the stop context or an unmatched context, so only
            // delayed lists get the LED command.
            if (delayedTimerId != -1)
            {
                // The LED entry carries the command chosen by the caller (fast blink for open and
                // close, OPEN_OFF otherwise) and an empty id list.
                actionList.addEntry(new Entry(Entry.Functions.DM_SWITCH_LED,
                                new List<Parameter>(){
                                new Parameter(ParamTypeEnum.U16Word, (ushort)ledCommand),
                                new Parameter(ParamTypeEnum.U16List, new ushort[]{ })}));
            }
        }


        /// <summary>
        /// Allocates five new event lists in a fixed order (evaluation, open, close, stop,
        /// priority), records their indexes on the group and returns a new IOM entry that points at
        /// the evaluation list.
        /// </summary>
        private static Entry getNewVentGroupEntry(ref MetaVentGroup group, ref List<EventList> eventlists)
        {
            EventList evaluationList = ListHelper.getnewEventList(ref eventlists);
            group.mEvaluationIndex = (ushort)evaluationList.GetIndex();
            group.mActionListOpenIndex = (ushort)ListHelper.getnewEventList(ref eventlists).GetIndex();
            group.mActionListCloseIndex = (ushort)ListHelper.getnewEventList(ref eventlists).GetIndex();
            group.mActionListStopIndex = (ushort)ListHelper.getnewEventList(ref eventlists).GetIndex();
            group.mActionListPrioIndex = (ushort)ListHelper.getnewEventList(ref eventlists).GetIndex();

            // The BM_LDF entry takes the constant 248 as its only parameter and branches to the
            // four action lists. The trailing 0 in its target list is what makes it differ from
            // the following BM_LDFMUL entry.
            evaluationList.addEntry(new Entry(Entry.Functions.BM_LDF, new List<Parameter>() { new Parameter(ParamTypeEnum.U16List, new ushort[] { 248 }) },
                new ushort[] { group.mActionListOpenIndex, group.mActionListCloseIndex, group.mActionListStopIndex, group.mActionListPrioIndex, 0 }));



            evaluationList.addEntry(new Entry(Entry.Functions.BM_LDFMUL, new List<Parameter>() { new Parameter(ParamTypeEnum.U16List, new ushort[] { 248 }) },
                new ushort[] { group.mActionListOpenIndex, group.mActionListCloseIndex, group.mActionListStopIndex, group.mActionListPrioIndex }));

            // The IOM entry is created with a single zero sensor; insertGroup replaces its
            // parameters with the real command and sensor list afterwards.
            return ListHelper.getNewIOMEntry(16, new ushort[1], new ushort[] { group.mEvaluationIndex, 0 }, ref eventlists);
        }


        /// <summary>
        /// Builds a DM_DELSETLV entry with the fixed first parameter 1 and the group priority,
        /// addressed to all of the group's DM, DMX and IDM actors.
        /// </summary>
        private static Entry getResetPrioEntry(EventGroupModel.Vent eventGroup, byte localCanID)
        {
            // The priority is cast to int and then to ushort, so only its low 16 bits reach the
            // parameter.
            int prio = (int)eventGroup.priority;
            return new Entry(Entry.Functions.DM_DELSETLV,
                       new List<Parameter>(){
                                new Parameter(ParamTypeEnum.U16Word, (ushort)1),
                                new Parameter(ParamTypeEnum.U16Word, (ushort)prio),
                                new Parameter(ParamTypeEnum.U16List, eventGroup.getActorsIdsByModuleType(localCanID, 
                                    new StandardModuleModel.ModuleType[] { StandardModuleModel.ModuleType.DM, StandardModuleModel.ModuleType.DMX, StandardModuleModel.ModuleType.IDM }))});
        }

        /// <summary>
        /// Adds the IDM or KNX evaluation for one group, depending on the function passed. For each
        /// matching sensor it lazily creates an evaluation list and its IOM entry, shared open and
        /// close lists, and a per-sensor set-value list, then adds the evaluation entry. A group
        /// without matching sensors gets nothing from this call.
        /// </summary>
        private static void insertIDMOrKNXVentilation(Entry.Functions function, ref MetaVentGroup group, byte localCanID, ref List<EventList> eventlists, List<StandardModuleModel> modules, ushort groupId)
        {
            List<ushort> evaluationSensors = new List<ushort>();
            List<IAuSensorActor> specificSensors = new List<IAuSensorActor>();
            // The defaults (IOM command 8, IDM value context) apply to the IDM pass; the KNX case
            // overrides them with command 4 and the KNX value context.
            ushort evaluationListIndex = 0;
            ushort iomCommand = 8;
            BulkEnums.DMVentCommandContext context = BulkEnums.DMVentCommandContext.IDM_VALUE;
            switch (function)
            {
                case Entry.Functions.BM_E_UPDATE:
                    // KNX evaluation is triggered by the group's KNX sensors plus the group id
                    // with the group identifier bit set.
                    evaluationSensors = ListHelper.getSensorsIds(group.mGroup, localCanID, typeof(KnxSensor));
                    evaluationSensors.Add((ushort)(groupId | BulkEnums.GROUP_IDENTIFIER));
                    specificSensors = group.mGroup.getSensorsFromType(localCanID, AuSensorActorType.KNX);
                    evaluationListIndex = group.mEvaluationKNXIndex;
                    iomCommand = 4;
                    context = BulkEnums.DMVentCommandContext.KNX_VALUE;
                    break;
                case Entry.Functions.IDM_E_LUEFTUNG:
                    evaluationSensors = group.mGroup.getSensorsIdsByModuleType(new StandardModuleModel.ModuleType[] { StandardModuleModel.ModuleType.IDM });
                    evaluationSensors.Add((ushort)(groupId | BulkEnums.GROUP_IDENTIFIER));
                    // Each IDM module whose id appears among the evaluation sensors contributes
                    // its external open-button sensor for vent groups.
                    foreach (var module in modules)
                    {
                        if (evaluationSensors.Contains((ushort)(module.id)) && module.type == StandardModuleModel.ModuleType.IDM)
                        {
                            specificSensors.Add(module.getSensor(EventGroupController.Type.VENT, AuSensorActorType.VENT_SWITCH_EXTERNAL_BUTTON_OPEN));
                        }
                    }
                    // evaluationListIndex is a local copy; the evaluation list created below is
                    // not written back to the group, so each call starts from the group's stored
                    // index.
                    evaluationListIndex = group.mEvaluationIDMIndex;
                    break;
            }

            foreach (var specificSensor in specificSensors)
            {
                // The evaluation list and its IOM entry are created once, on the first sensor;
                // later sensors add their entries to the same list.
                if (evaluationListIndex == 0)
                {
                    evaluationListIndex = (ushort)ListHelper.getnewEventList(ref eventlists).GetIndex();
                    ListHelper.getNewIOMEntry(iomCommand, evaluationSensors.ToArray(), new ushort[] { evaluationListIndex, 0 }, ref eventlists);
                }
                // The shared open and close lists are created once per group, guarded by the open
                // index. Both passes use this guard, so a KNX pass after the IDM pass reuses the
                // IDM lists.
                if (group.mActionListOpenIDMIndex == 0)
                {
                    group.mActionListOpenIDMIndex = (ushort)ListHelper.getnewEventList(ref eventlists).GetIndex();
                    group.mActionListCloseIDMIndex = (ushort)ListHelper.getnewEventList(ref eventlists).GetIndex();
                    if (group.mGroup.canOpen)
                    {
                        insertVentActionListEntries(ref eventlists, ListHelper.getEventListByIndex(group.mActionListOpenIDMIndex, eventlists), BulkEnums.DMVentCommandContext.OPEN, group.mGroup, (int)group.mGroup.priority, localCanID);
                        // These lists end with a priority reset, so a sensor-triggered open or
                        // close returns the actors to the group priority.
                        ListHelper.getEventListByIndex(group.mActionListOpenIDMIndex, eventlists).addEntry(getResetPrioEntry(group.mGroup, localCanID));
                    }
                    if (group.mGroup.canClose)
                    {
                        insertVentActionListEntries(ref eventlists, ListHelper.getEventListByIndex(group.mActionListCloseIDMIndex, eventlists), BulkEnums.DMVentCommandContext.CLOSE, group.mGroup, (int)group.mGroup.priority, localCanID);
                        ListHelper.getEventListByIndex(group.mActionListCloseIDMIndex, eventlists).addEntry(getResetPrioEntry(group.mGroup, localCanID));
                    }
                }
                if (function == Entry.Functions.IDM_E_LUEFTUNG)
                {
                    // Each sensor gets its own set-value list. The group field is overwritten each
                    // time, so the evaluation entry added below refers to the list just created.
                    group.mActionListSetValueIndex = (ushort)ListHelper.getnewEventList(ref eventlists).GetIndex();
                    // The priority parameter sets bit 8 on top of the group priority, e.g.
                    // priority 2 gives 256 | 2 = 258, and the IDM module id is passed for encoding
                    // into the command.
                    insertVentActionListEntries(ref eventlists, ListHelper.getEventListByIndex(group.mActionListSetValueIndex, eventlists), context, group.mGroup, 256 | (int)group.mGroup.priority, localCanID, specificSensor.module.id);
                }
                else
                {
                    group.mActionListKNXSetValueIndex = (ushort)ListHelper.getnewEventList(ref eventlists).GetIndex();
                    // For KNX, the high byte carries the switch id minus one, e.g. switch id 3 and
                    // priority 2 give (2 << 8) | 2 = 514.
                    insertVentActionListEntries(ref eventlists, ListHelper.getEventListByIndex(group.mActionListKNXSetValueIndex, eventlists), context, group.mGroup, (((KnxSensor)specificSensor).switchId - 1) << 8 | (int)group.mGroup.priority, localCanID, specificSensor.module.id);
                    // The KNX open and close lists are created once per group, like the IDM lists,
                    // and reset the priority at the end.
                    if (group.mActionListOpenKNXIndex == 0)
                    {
                        group.mActionListOpenKNXIndex = (ushort)ListHelper.getnewEventList(ref eventlists).GetIndex();
                        group.mActionListCloseKNXIndex = (ushort)ListHelper.getnewEventList(ref eventlists).GetIndex();
                        if (group.mGroup.canOpen)
                        {
                            insertVentActionListEntries(ref eventlists, ListHelper.getEventListByIndex(group.mActionListOpenKNXIndex, eventlists), BulkEnums.DMVentCommandContext.OPEN, group.mGroup, (int)group.mGroup.priority, localCanID);
                            ListHelper.getEventListByIndex(group.mActionListOpenKNXIndex, eventlists).addEntry(getResetPrioEntry(group.mGroup, localCanID));
                        }
                        if (group.mGroup.canClose)
                        {
                            insertVentActionListEntries(ref eventlists, ListHelper.getEventListByIndex(group.mActionListCloseKNXIndex, eventlists), BulkEnums.DMVentCommandContext.CLOSE, group.mGroup, (int)group.mGroup.priority, localCanID);
                            ListHelper.getEventListByIndex(group.mActionListCloseKNXIndex, eventlists).addEntry(getResetPrioEntry(group.mGroup, localCanID));
                        }
                    }
                }
                if (function == Entry.Functions.IDM_E_LUEFTUNG)
                {
                    // The IDM evaluation entry carries the opening and closing streak, the module
                    // id, a fixed 1 and the constant 248. It branches to the shared IDM open and
                    // close lists and to this sensor's set-value list.
                    ListHelper.getEventListByIndex(evaluationListIndex, eventlists).addEntry(new Entry(Entry.Functions.IDM_E_LUEFTUNG,
                                new List<Parameter>(){
                                    new Parameter(ParamTypeEnum.U16Word, (ushort)group.mGroup.openingStreak), 
                                    new Parameter(ParamTypeEnum.U16Word, (ushort)group.mGroup.closeingStreak), 
                                    new Parameter(ParamTypeEnum.U16Word, (ushort)specificSensor.module.id), 
                                    new Parameter(ParamTypeEnum.U16Word, (ushort)1),
                                    new Parameter(ParamTypeEnum.U16List, new ushort[]{248})},
                        new ushort[] { group.mActionListOpenIDMIndex, group.mActionListCloseIDMIndex, group.mActionListSetValueIndex }));

                }
                else
                {
                    // The KNX evaluation entry carries the switch id, both streaks, the module id,
                    // the switch id minus one and the module id as a list. It can branch to the
                    // KNX lists, the group stop list, the IDM lists and this sensor's set-value
                    // list.
                    ListHelper.getEventListByIndex(evaluationListIndex, eventlists).addEntry(new Entry(Entry.Functions.BM_E_UPDATE,
                                new List<Parameter>(){
                                    new Parameter(ParamTypeEnum.U16Word, (ushort)((KnxSensor)specificSensor).switchId), 
                                    new Parameter(ParamTypeEnum.U16Word, (ushort)group.mGroup.openingStreak), 
                                    new Parameter(ParamTypeEnum.U16Word, (ushort)group.mGroup.closeingStreak), 
                                    new Parameter(ParamTypeEnum.U16Word, (ushort)specificSensor.module.id), 
                                    new Parameter(ParamTypeEnum.U16Word, (ushort)(((KnxSensor)specificSensor).switchId - 1)), 
                                    new Parameter(ParamTypeEnum.U16List, new ushort[]{(((ushort)specificSensor.module.id))})},
                        new ushort[] { group.mActionListOpenKNXIndex, group.mActionListCloseKNXIndex, group.mActionListStopIndex, group.mActionListOpenIDMIndex, group.mActionListCloseIDMIndex, group.mActionListKNXSetValueIndex }));
                    // Each KNX sensor also gets a report IOM entry that lists the group's DM/DMX
                    // actors and its IDM actors as separate groups.
                    ListHelper.getNewKNXReportIOMEntry(
                        specificSensor.module.id,
                        (ushort)((KnxSensor)specificSensor).switchId, 
                        group.mGroup.getActorsIdsByModuleType(localCanID, new StandardModuleModel.ModuleType[] { StandardModuleModel.ModuleType.DM, StandardModuleModel.ModuleType.DMX }).ToArray(),
                        group.mGroup.getActorsIdsByModuleType(localCanID, new StandardModuleModel.ModuleType[] { StandardModuleModel.ModuleType.IDM }).ToArray(),
                        ref eventlists);
                }
            }
        }

        /// <summary>
        /// Appends the actor commands for one context to an action list: one DM_LUEFTUNG entry for
        /// DM and DMX actors, one for IDM actors, a priority reset for stop and value contexts,
        /// relay switches, and the delay handling when the group has a start delay.
        /// </summary>
        private static void insertVentActionListEntries(ref List<EventList> eventlists, EventList actionList, BulkEnums.DMVentCommandContext context, EventGroupModel.Vent eventGroup, int prio, byte localCanID, int idmId = 0)
        {

            ushort dmCommand = 0;
            ushort idmCommand = 0;
            // OPEN_OFF stays the LED command for stop and value contexts; only open and close pick
            // a fast blink.
            BulkEnums.DMLEDCommand ledCommand = BulkEnums.DMLEDCommand.OPEN_OFF;

            switch (context)
            {
                case BulkEnums.DMVentCommandContext.OPEN:
                    dmCommand = eventGroup.getCommandOpen();
                    idmCommand = eventGroup.getCommandOpenIDM();
                    ledCommand = BulkEnums.DMLEDCommand.OPEN_BLINK_FAST;
                    break;
                case BulkEnums.DMVentCommandContext.CLOSE:
                    dmCommand = eventGroup.getCommandClose();
                    idmCommand = eventGroup.getCommandCloseIDM();
                    ledCommand = BulkEnums.DMLEDCommand.CLOSE_BLINK_FAST;
                    break;
                case BulkEnums.DMVentCommandContext.STOP:
                    // Stop sends the fixed command 2 to both DM/DMX and IDM actors; the value
                    // contexts send 2 only to DM/DMX, since IDM actors get an encoded value below.
                    dmCommand = 2;
                    idmCommand = 2;
                    break;
                case BulkEnums.DMVentCommandContext.IDM_VALUE:
                case BulkEnums.DMVentCommandContext.KNX_VALUE:
                    dmCommand = 2;
                    break;
            }

            //Senden ohne priorität oder mit prio da es einen 230 DM gibt.
            List<ushort> sensorIds = new List<ushort>();
            sensorIds.AddRange(eventGroup.getActorsIdsByModuleType(localCanID, new StandardModuleModel.ModuleType[] { StandardModuleModel.ModuleType.DM }));
            sensorIds.AddRange(eventGroup.getActorsIdsByModuleType(localCanID, new StandardModuleModel.ModuleType[] { StandardModuleModel.ModuleType.DMX }));

            // DM and DMX actors share one entry with the context command and the priority passed
            // in by the caller.
            actionList.addEntry(new Entry(Entry.Functions.DM_LUEFTUNG,
                                        new List<Parameter>(){
                                            new Parameter(ParamTypeEnum.U16Word, dmCommand), 
                                            new Parameter(ParamTypeEnum.U16Word, (ushort)prio),
                                            new Parameter(ParamTypeEnum.U16List, sensorIds.ToArray())}));

            sensorIds = new List<ushort>();
            // The id list is rebuilt so that the second entry addresses only IDM actors.
            sensorIds.AddRange(eventGroup.getActorsIdsByModuleType(localCanID, new StandardModuleModel.ModuleType[] { StandardModuleModel.ModuleType.IDM })); ;

            switch (context)
            {
                case BulkEnums.DMVentCommandContext.OPEN:
                case BulkEnums.DMVentCommandContext.CLOSE:
                case BulkEnums.DMVentCommandContext.STOP:
                    actionList.addEntry(new Entry(Entry.Functions.DM_LUEFTUNG,
                   new List<Parameter>(){
                                            new Parameter(ParamTypeEnum.U16Word, idmCommand), 
                                            new Parameter(ParamTypeEnum.U16Word, (ushort)prio),
                                            new Parameter(ParamTypeEnum.U16List, sensorIds.ToArray())}));
                    break;
                case BulkEnums.DMVentCommandContext.IDM_VALUE:
                case BulkEnums.DMVentCommandContext.KNX_VALUE:
                    // The value command packs openingSpeed + 128 into the high byte and the IDM id
                    // into the low byte, e.g. speed 50 and id 7 give (178 << 8) | 7 = 45575. With
                    // the default idmId of 0 the low byte is 0.
                    actionList.addEntry(new Entry(Entry.Functions.DM_LUEFTUNG,
                   new List<Parameter>(){
                                            new Parameter(ParamTypeEnum.U16Word, (ushort)((((int)eventGroup.openingSpeed + 128) << 8) | idmId)), 
                                            new Parameter(ParamTypeEnum.U16Word, (ushort)prio),
                                            new Parameter(ParamTypeEnum.U16List, sensorIds.ToArray())}));
                    break;
            }

            // Open and close get no reset here; insertIDMOrKNXVentilation appends it to its own
            // open and close lists, and insertGroup keeps it in the separate priority list.
            switch (context)
            {
                case BulkEnums.DMVentCommandContext.STOP:
                case BulkEnums.DMVentCommandContext.IDM_VALUE:
                case BulkEnums.DMVentCommandContext.KNX_VALUE:
                    actionList.addEntry(getResetPrioEntry(eventGroup, localCanID));
                    break;
            }

            //RELAIS
            foreach (var relaisActor in eventGroup.getActorsFromType(AuSensorActorType.RELAIS))
            {
                // Relay actors that are not SimpleRelaisActor are skipped.
                SimpleRelaisActor actor;
                if ((actor = (relaisActor as SimpleRelaisActor)) != null)
                {

                    // A relay is switched on only when its function matches the context. For the
                    // IDM and KNX value contexts no case matches, so every relay gets a switch-off
                    // command.
                    bool switchRelaisOn = false;
                    switch (context)
                    {
                        case BulkEnums.DMVentCommandContext.OPEN:
                            switchRelaisOn = actor.function == RelaisActorFunction.OPEN;
                            break;
                        case BulkEnums.DMVentCommandContext.CLOSE:
                            switchRelaisOn = actor.function == RelaisActorFunction.CLOSE;
                            break;
                        case BulkEnums.DMVentCommandContext.STOP:
                            switchRelaisOn = actor.function == RelaisActorFunction.STOP;
                            break;
                    }

                    // Because insertRelaisEntry merges with opposite entries for the same output,
                    // repeated calls on one list do not add duplicate commands.
                    insertRelaisEntry(actor, switchRelaisOn, actionList, localCanID);
                }
            }


            // Without a start delay, the list runs immediately and gets no timer or LED entries.
            if (eventGroup.startDelay != 0)
            {
                delayActions(actionList, eventGroup, context, ledCommand, eventlists);
            }
        }
    }
}
