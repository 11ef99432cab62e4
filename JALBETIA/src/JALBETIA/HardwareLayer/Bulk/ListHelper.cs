using System;
using System.Collections.Generic;
using System.Linq;
using static JALBETIA.HardwareLayer.Bulk.Decompile.SHEV;
using JALBETIA.HardwareLayer.Bulk.Models;
using JALBETIA.ManagerLayer;
using JALBETIA.ManagerLayer.Controllers.EventGroups;
using JALBETIA.ManagerLayer.Models.Actors;
using JALBETIA.ManagerLayer.Models.EventGroups;
using JALBETIA.ManagerLayer.Models.Modules;
using JALBETIALIB.Konfig;
using JALBETIA.HardwareLayer.Bulk.Compile;
using static JALBETIA.HardwareLayer.Bulk.Compile.MetaVentGroup;
using static JALBETIA.HardwareLayer.Bulk.Models.Entry;
using static JALBETIA.ManagerLayer.Models.Modules.DriveModule;
using static JALBETIA.ManagerLayer.Models.Modules.MetaModule;

namespace JALBETIA.HardwareLayer.Bulk
{
    /// <summary>
    /// Holds only static helpers. Callers share state solely through the List&lt;EventList&gt; they
    /// pass in and through IOM_ALL_DM_INDEX.
    /// </summary>
    public class ListHelper
    {
        /// <summary>
        /// Fixed index of the all-DM list created by creatAllDMList and read back by
        /// extracDMRelaisNotification. getNextFreeNumber hands out only indexes above it, so
        /// dynamically created lists never take this number. It is a mutable static, so a change
        /// affects every later compile.
        /// </summary>
        public static int IOM_ALL_DM_INDEX = 2;


        /// <summary>
        /// Casts each module id to ushort in input order. Duplicates are kept, and an empty input
        /// gives an empty list.
        /// </summary>
        public static List<ushort> convertToUInt16List(List<StandardModuleModel> modules)
        {

            List<ushort> list = new List<ushort>();
            foreach (StandardModuleModel module in modules)
            {
                list.Add((ushort)module.id);
            }
            return list;

        }
        /// <summary>
        /// Turns actionList into a delayed version of itself. Its current entries go into a newly
        /// numbered list, and actionList keeps only a timer start for timerIdOn with the given
        /// delay, plus a timer stop for timerIdOff when that is non-zero. A TMR_EVENT entry in list
        /// 1 then links timerIdOn to the new list, so the original actions are reached through the
        /// timer instead of directly.
        /// </summary>
        public static void delayEventList(ref List<EventList> eventlists, ref EventList actionList, int delay, int timerIdOn, int timerIdOff = 0)
        {
            // The entries are taken before resetEntries so they can be placed into the delayed
            // list afterwards.
            List<Entry> entries = actionList.getEntries();
            actionList.resetEntries();
            actionList.addEntry(TimerManager.getActivationEntry(timerIdOn, delay));
            // Zero marks "no second timer", so a timer with id 0 can never be stopped through this
            // method.
            if (timerIdOff != 0)
            {
                actionList.addEntry(TimerManager.getDeaktivationEntry(timerIdOff));
            }


            // The delayed list receives the next free index above all existing ones, so it cannot
            // clash with actionList or any other list.
            EventList delayedList = getnewEventList(ref eventlists, entries);

            // The new list's index is narrowed to ushort to fit the linked-list slot of the timer
            // entry.
            getNewIOMTimerEntry(ref eventlists, (ushort)timerIdOn, (ushort)delayedList.GetIndex());
        }


        /// <summary>
        /// checks if the wartungsbehavior entry is in the first 16w eventList and deletes it
        /// </summary>
        /// <param name="eventLists">all eventlist from the compile</param>
        /// <returns>null if it is the default behavior otherwise returns the chosen maintencenceBehavior</returns>
        public static MaintenanceBehavior determinWartungsMode(List<EventList> eventLists)
        {
            // Stays null when list 1 has no CSM_WARTUNG entry, which the summary treats as the
            // default behaviour.
            MaintenanceBehavior behavior = null;

            EventList list = getEventListByIndex(1, eventLists);

            // Only one CSM_WARTUNG entry is read and removed per call.
            if (list.ContriansFkt(Entry.Functions.CSM_WARTUNG))
            {
                Entry entry = list.Get1stFktEintrag(Entry.Functions.CSM_WARTUNG);

                // The first parameter's value is cast to Maintenance without any range check, so
                // whatever number is stored passes through.
                behavior = new MaintenanceBehavior((Maintenance)entry.GetParam(0).GetValue());

                // The entry is removed after reading, so a second call on the same lists returns
                // null unless setMaintenanceMode wrote a new entry in between.
                list.RemoveEintrag(entry);

            }

            return behavior;

        }
        /// <summary>
        /// if there is a vent group that contains a DM ereignis or IDM Ereignis the method will return the associated
        /// or for that group reserved(dynamically created) actionlist
        /// </summary>
        /// <param name="alarmEntry">alarmEntry for that vent group (e.g. the one that contains dm_ereignis)</param>
        /// <param name="type">door or wind</param>
        /// <param name="eventlists">all lists of the compile</param>
        /// <returns>returns the associated actionlist</returns>
        public static EventList getActionList(Entry alarmEntry, ActionListType type, ref List<EventList> eventlists)
        {

            // The numeric value of type selects the slot of the alarm entry's linked lists that
            // names the candidate action list. For example, a type with value 1 uses the second
            // slot.
            EventList list = getEventListByIndex(alarmEntry.GetEreignisListe()[(int)type], eventlists);

            bool override1 = false;
            ushort timerId = 0;
            // Only the first SET_TMR entry in the list is considered; the loop stops there.
            foreach (Entry entry in list.getEntries())
            {

                if (entry.GetFunktion() == Functions.SET_TMR)
                {
                    timerId = (ushort)entry.GetParam(0).GetValue();
                    // The redirect is taken only when the SET_TMR entry's second parameter is
                    // non-zero and CheckIfTimerContainsOverwrite returns false. That means the
                    // timer has at least one TMR_EVENT entry with a linked list, and none of those
                    // lists contains DM_OVERRIDE.
                    override1 = ((ushort)entry.GetParam(1).GetValue()) == 0 ? false : !(CheckIfTimerContainsOverwrite(timerId, ref eventlists));
                    break;
                }
            }
            if (override1)
            {
                // May return null when no TMR_EVENT entry for the timer passes the type check in
                // getActionListFromTimer, or when its linked index names no list.
                return getActionListFromTimer(timerId, ref eventlists);
            }
            else
            {
                return list;
            }
        }
        /// <summary>
        /// Searches the first list of the collection for a TMR_EVENT entry whose first parameter
        /// has numeric type 0 and value timerId. It returns the list named in that entry's first
        /// linked slot. Entries whose first slot is 0 are passed over, so the search continues to a
        /// later entry for the same timer; null means no usable entry exists.
        /// </summary>
        public static EventList getActionListFromTimer(ushort timerId, ref List<EventList> eventlists)
        {
            EventList tlist = eventlists[0];
            for (int n = 0; n < tlist.getEntries().Count; n++)
            {
                Entry entry2 = tlist.GetEintrag(n);
                if (entry2.GetFunktionAsInt() == (int)Functions.TMR_EVENT)
                {
                    if ((int)entry2.GetParam(0).GetType() == 0)
                    {
                        ushort v = (ushort)entry2.GetParam(0).GetValue();
                        if (v == timerId)
                        {
                            if (entry2.GetEreignisListe()[0] != 0)
                            {
                                return getEventListByIndex(entry2.GetEreignisListe()[0], eventlists);
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Builds one 16-bit address per actor module: module id in the low byte, CAN id in the
        /// high byte, with the local CAN id written as 0. For example, canId 3 and id 17 give
        /// 0x0311 (785), while a local module with id 17 gives 17. Actors without a module are
        /// skipped, and a repeated address is added once.
        /// </summary>
        public static List<ushort> getActorsIds(EventGroupModel mGroup, byte localCanId)
        {
            List<ushort> ids = new List<ushort>();
            //get relais
            foreach (IAuSensorActor actor in mGroup.actors)
            {
                if (actor.module != null)
                {
                    ushort id = (ushort)(((ushort)(actor.module.canId == localCanId ? 0 : actor.module.canId) << 8) + actor.module.id);
                    if (!ids.Contains(id))
                        ids.Add(id);
                }
            }
            return ids;

        }
        /// <summary>
        /// Collects module ids from DM_OVERRIDE entries reached through timer entries. Every entry
        /// in the first list with function code 15, a U16Word first parameter equal to timer and a
        /// non-zero first slot is followed to its list. That list contributes only when its first
        /// entry is DM_OVERRIDE. Ids are appended in order without removing duplicates.
        /// </summary>
        public static List<int> GetDMIDforTimerID(ushort timer, List<EventList> eventlists)
        {
            List<int> list = new List<int>();
            EventList eventList = eventlists[0];
            for (int j = 0; j < eventList.getEntries().Count; j++)
            {
                Entry entry = eventList.GetEintrag(j);
                if (entry.GetFunktionAsInt() == 15 && entry.GetParam(0).GetType() == ParamTypeEnum.U16Word && (ushort)entry.GetParam(0).GetValue() == timer && entry.GetEreignisListe()[0] != 0)
                {
                    EventList eventList2 = getEventListByIndex(entry.GetEreignisListe()[0], eventlists);
                    if (eventList2 != null && eventList2.getEntries().Count > 0)
                    {
                        Entry entry2 = eventList2.GetEintrag(0);

                        if (entry2.GetFunktion() == Functions.DM_OVERRIDE)
                        {
                            // The first parameter of DM_OVERRIDE must hold a ushort array; any
                            // other stored type makes this cast throw InvalidCastException.
                            ushort[] array = (ushort[])entry2.GetParam(0).GetValue();
                            ushort[] array2 = array;
                            foreach (ushort item in array2)
                            {
                                list.Add(item);
                            }
                        }
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Returns the first list in collection order that contains the function anywhere, which
        /// need not be the one with the lowest index. Returns null when no list contains it.
        /// </summary>
        public static EventList getEventListByFunction(Entry.Functions function, List<EventList> eventlists)
        {
            foreach (EventList eventList in eventlists)
            {
                if (eventList.ContriansFkt(function))
                {
                    return eventList;
                }
            }

            return null;
        }

        /// <summary>
        /// Linear search by stored index, not by position. If two lists share an index, the earlier
        /// one in the collection wins; null is returned when none matches.
        /// </summary>
        public static EventList getEventListByIndex(int i, List<EventList> eventLists)
        {
            foreach (EventList eventList in eventLists)
            {
                if (eventList.GetIndex() == i)
                {
                    return eventList;
                }
            }

            return null;
        }
        /// <summary>
        /// Returns the first module whose id equals modId, or null. In extractSignalRelais a null
        /// result simply fails the RelaisModule test.
        /// </summary>
        public static StandardModuleModel getModuleById(List<StandardModuleModel> modules, ushort modId)
        {
            foreach (StandardModuleModel module in modules)
            {
                if (module.id == modId)
                {
                    return module;
                }
            }
            return null;
        }
        /// <summary>
        /// Creates, numbers and registers a list in one step. The index is taken before the list is
        /// appended, so it is one above the highest existing index (at least IOM_ALL_DM_INDEX + 1)
        /// and never equals an index already present. Passing null or omitting entries gives an
        /// empty list.
        /// </summary>
        public static EventList getnewEventList(ref List<EventList> eventlists, List<Entry> entries = null)
        {
            EventList newEventList = new EventList(0);            //0 default.... 

            if (entries != null)
            {
                foreach (var entry in entries)
                {
                    // Each added entry is a new Entry constructed from the source entry, not the
                    // source object itself.
                    newEventList.addEntry(new Entry(entry));
                }

            }
            newEventList.SetIndex(getNextFreeNumber(eventlists));
            eventlists.Add(newEventList);
            return newEventList;
        }





        /// <summary>
        /// Appends an IOM_EVENT entry with the event id and module list to the first list of the
        /// collection, and returns it. The entry always gets two linked slots. An array of exactly
        /// two ids is used as given; any other length keeps only its first id followed by 0, e.g.
        /// {5, 6, 7} becomes {5, 0}. An empty array throws IndexOutOfRangeException.
        /// </summary>
        public static Entry getNewIOMEntry(ushort eventID, ushort[] moduleIdList, ushort[] actionlistIDs, ref List<EventList> eventlists)
        {
            Entry entry = new Entry(Entry.Functions.IOM_EVENT, new List<Parameter>
            {
                new Parameter(ParamTypeEnum.U16Word, eventID),
                new Parameter(ParamTypeEnum.U16List, moduleIdList)
            }, (actionlistIDs.Length == 2) ? actionlistIDs : new ushort[2] { actionlistIDs[0], 0 });
            // The entry goes to the first element of the collection, which is not necessarily the
            // list with index 1.
            eventlists[0].addEntry(entry);
            return entry;
        }

        /// <summary>
        /// Filters like getSensorsIds but also requires the module id to equal id, so the result is
        /// either empty or the single element id. An empty type list accepts every sensor type.
        /// Types are compared exactly, so subclasses of a listed type do not match.
        /// </summary>
        public static List<ushort> getSensorsFromId(int id, EventGroupModel mGroup, byte localCanId, params Type[] type)
        {
            List<ushort> ids = new List<ushort>();
            foreach (IAuSensorActor sensor in mGroup.sensors)
            {
                if (type.Length == 0 || type.Contains(sensor.GetType()))
                {
                    if (sensor.module != null)
                    {
                        if (!ids.Contains((ushort)sensor.module.id))
                        {
                            if (sensor.module.canId == localCanId && sensor.module.id == id)
                                ids.Add((ushort)sensor.module.id);
                        }
                    }

                }
            }
            return ids;

        }

        /// <summary>
        /// Returns the ids of local sensor modules only, without any CAN prefix, each once. Sensors
        /// on other CAN ids and sensors without a module are left out.
        /// </summary>
        public static List<ushort> getSensorsIds(EventGroupModel mGroup, byte localCanId, params Type[] type)
        {
            List<ushort> ids = new List<ushort>();
            foreach (IAuSensorActor sensor in mGroup.sensors)
            {
                if (type.Length == 0 || type.Contains(sensor.GetType()))
                {
                    if (sensor.module != null)
                    {
                        if (!ids.Contains((ushort)sensor.module.id))
                        {
                            if (sensor.module.canId == localCanId)
                                ids.Add((ushort)sensor.module.id);
                        }

                    }
                }
            }
            return ids;

        }




        /// <summary>
        /// generate the DM driveline notifications
        /// </summary>
        /// <param name="modules">all modules</param>
        /// <param name="eventlists">all eventlist</param>
        /// <param name="localCanId">the local can id</param>
        public static void setDriveLineNotificationEntries(List<StandardModuleModel> modules, ref List<EventList> eventlists, ushort localCanId)
        {
            // For each MK contact, DMs set to END_POS_OPEN land in the On list and DMs set to
            // END_POS_CLOSE in the Off list. gatherInfosForNotificationRelais fills both lists.
            List<ushort> listofRelaisOnForMK1 = new List<ushort>();
            List<ushort> listofRelaisOffForMK1 = new List<ushort>();

            List<ushort> listofRelaisOnForMK2 = new List<ushort>();
            List<ushort> listofRelaisOffForMK2 = new List<ushort>();
            //  for mk1 and mk2a
            Dictionary<ushort, NotContactOption> rm6wRelaisForMK1List = new Dictionary<ushort, NotContactOption>();  //the module dict to map the 
            Dictionary<ushort, NotContactOption> rm6wRelaisForMK2List = new Dictionary<ushort, NotContactOption>();  //the module dict to map the 

            // Only DM, DMX and IDM modules are examined; every other module type contributes
            // nothing.
            foreach (StandardModuleModel standardModuleModel in modules)
            {
                if (standardModuleModel.type == StandardModuleModel.ModuleType.DM || standardModuleModel.type == StandardModuleModel.ModuleType.DMX || standardModuleModel.type == StandardModuleModel.ModuleType.IDM)
                {
                    // Both notification contacts are gathered for the same module, each into its
                    // own set of per-contact collections.
                    gatherInfosForNotificationRelais(1, standardModuleModel, ref listofRelaisOnForMK1, ref listofRelaisOffForMK1, ref rm6wRelaisForMK1List);
                    gatherInfosForNotificationRelais(2, standardModuleModel, ref listofRelaisOnForMK2, ref listofRelaisOffForMK2, ref rm6wRelaisForMK2List);
                    if (standardModuleModel.type == StandardModuleModel.ModuleType.IDM)
                    {
                        // IDMs also get their stroke-evaluation reactions written right away:
                        // reaction 1 with MK number 2 and reaction 2 with 4. These are the values
                        // extractIDMStrokeSurveillance maps back to index 1 and 2. The lists are
                        // numbered before the all-DM list exists, which cannot collide because
                        // getNextFreeNumber never returns IOM_ALL_DM_INDEX.
                        insertNotification(standardModuleModel, (NotContactOption)standardModuleModel.specificValues[JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.IDM_STROKE_EVALUATION_REACTION_1], 2, ref eventlists, localCanId);
                        insertNotification(standardModuleModel, (NotContactOption)standardModuleModel.specificValues[JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.IDM_STROKE_EVALUATION_REACTION_2], 4, ref eventlists, localCanId);

                    }


                }



            }
            // The all-DM list is created only after the loop, at the fixed index. Its first entry
            // is the vent entry from addDMEVentBStandardLists, and extracDMRelaisNotification
            // relies on that position and on the four DM_E_KEY_B entries that follow.
            EventList allDMList = creatAllDMList(ref eventlists);
            addDMEVentBStandardLists(ref allDMList, ref eventlists);

            // Four single-entry lists each send Reserv_Rezyklieranforderung1 to 248, with values
            // 11, 1, 10 and 0. insertAufZuAn writes the same values for end-position
            // notifications: 11 then 10 for open, 0 then 1 for close.
            EventList allMK1Recycling = getnewEventList(ref eventlists);
            allMK1Recycling.addEntry(new Entry(Functions.Reserv_Rezyklieranforderung1, new List<Parameter> { new Parameter(ParamTypeEnum.U16Word, (ushort)11), new Parameter(ParamTypeEnum.U16List, new ushort[] { 248 }) }));
            EventList allMK2Recycling = getnewEventList(ref eventlists);
            allMK2Recycling.addEntry(new Entry(Functions.Reserv_Rezyklieranforderung1, new List<Parameter> { new Parameter(ParamTypeEnum.U16Word, (ushort)1), new Parameter(ParamTypeEnum.U16List, new ushort[] { 248 }) }));
            EventList allMK1NRecycling = getnewEventList(ref eventlists);
            allMK1NRecycling.addEntry(new Entry(Functions.Reserv_Rezyklieranforderung1, new List<Parameter> { new Parameter(ParamTypeEnum.U16Word, (ushort)10), new Parameter(ParamTypeEnum.U16List, new ushort[] { 248 }) }));
            EventList allMK2NRecycling = getnewEventList(ref eventlists);
            allMK2NRecycling.addEntry(new Entry(Functions.Reserv_Rezyklieranforderung1, new List<Parameter> { new Parameter(ParamTypeEnum.U16Word, (ushort)0), new Parameter(ParamTypeEnum.U16List, new ushort[] { 248 }) }));

            // The order of these four entries is fixed: positions 1 to 4 of the all-DM list hold
            // MK2 On, MK1 Off, MK2 Off and MK1 On. extracDMRelaisNotification reads positions 2
            // and 4 for contact 1 and positions 3 and 1 for contact 2, so reordering them changes
            // which option is read back. Each entry has four linked slots, with the recycling
            // lists in slots 0 and 2 or in slots 1 and 3.
            allDMList.addEntry(new Entry(Functions.DM_E_KEY_B, new List<Parameter> { new Parameter(ParamTypeEnum.U16List, listofRelaisOnForMK2.ToArray()) }, new ushort[] { (ushort)allMK1Recycling.GetIndex(), 0, (ushort)allMK1NRecycling.GetIndex(), 0 }));
            allDMList.addEntry(new Entry(Functions.DM_E_KEY_B, new List<Parameter> { new Parameter(ParamTypeEnum.U16List, listofRelaisOffForMK1.ToArray()) }, new ushort[] { 0, (ushort)allMK2Recycling.GetIndex(), 0, (ushort)allMK2NRecycling.GetIndex() }));
            allDMList.addEntry(new Entry(Functions.DM_E_KEY_B, new List<Parameter> { new Parameter(ParamTypeEnum.U16List, listofRelaisOffForMK2.ToArray()) }, new ushort[] { (ushort)allMK2Recycling.GetIndex(), 0, (ushort)allMK2NRecycling.GetIndex(), 0 }));
            allDMList.addEntry(new Entry(Functions.DM_E_KEY_B, new List<Parameter> { new Parameter(ParamTypeEnum.U16List, listofRelaisOnForMK1.ToArray()) }, new ushort[] { 0, (ushort)allMK1Recycling.GetIndex(), 0, (ushort)allMK1NRecycling.GetIndex() }));

            //now for these relais the previos notifications are inserted
            createListsForDMNotificationRelais(1, rm6wRelaisForMK1List, allDMList, ref eventlists, localCanId);
            // The DM_E_MKREAD entries are appended after all DM_E_KEY_B entries, contact 1 first,
            // then contact 2.
            createListsForDMNotificationRelais(2, rm6wRelaisForMK2List, allDMList, ref eventlists, localCanId);
            // Last comes an IOM_EVENT with event id 16 and module list {254} in the first list of
            // the collection, whose first linked slot is the all-DM list.
            getNewIOMEntry(16, new ushort[] { 254 }, new ushort[] { (ushort)allDMList.GetIndex(), 0 }, ref eventlists);

        }

        #region driveLine logic
        /// <summary>
        /// The four linked slots of the DM_E_LUEFTUNG_B entry follow the command number: slot 0
        /// leads to command 0 and slot 3 to command 3. On a freshly created all-DM list this entry
        /// becomes position 0, which extracDMRelaisNotification passes over when it reads positions
        /// 1 to 4.
        /// </summary>
        internal static void addDMEVentBStandardLists(ref EventList allDMList, ref List<EventList> eventlists)
        {
            EventList eventListA = getnewEventList(ref eventlists);
            // One list is made for each vent command, 0 to 3, each moving the DM that sent the event
            // (248). The all-DM list links them all from a single DM_E_LUEFTUNG_B entry below.
            eventListA.addEntry(new Entry(Functions.DM_LUEFTUNG, new List<Parameter> { new Parameter(ParamTypeEnum.U16Word, (ushort)0), new Parameter(ParamTypeEnum.U16Word, (ushort)1), new Parameter(ParamTypeEnum.U16List, new ushort[] { 248 }) }));
            EventList eventListB = getnewEventList(ref eventlists);
            eventListB.addEntry(new Entry(Functions.DM_LUEFTUNG, new List<Parameter> { new Parameter(ParamTypeEnum.U16Word, (ushort)1), new Parameter(ParamTypeEnum.U16Word, (ushort)1), new Parameter(ParamTypeEnum.U16List, new ushort[] { 248 }) }));
            EventList eventListC = getnewEventList(ref eventlists);
            eventListC.addEntry(new Entry(Functions.DM_LUEFTUNG, new List<Parameter> { new Parameter(ParamTypeEnum.U16Word, (ushort)2), new Parameter(ParamTypeEnum.U16Word, (ushort)1), new Parameter(ParamTypeEnum.U16List, new ushort[] { 248 }) }));
            EventList eventListD = getnewEventList(ref eventlists);
            eventListD.addEntry(new Entry(Functions.DM_LUEFTUNG, new List<Parameter> { new Parameter(ParamTypeEnum.U16Word, (ushort)3), new Parameter(ParamTypeEnum.U16Word, (ushort)1), new Parameter(ParamTypeEnum.U16List, new ushort[] { 248 }) }));

            allDMList.addEntry(new Entry(Functions.DM_E_LUEFTUNG_B, new List<Parameter> { new Parameter(ParamTypeEnum.U16List, new ushort[0]) }, new ushort[4] { (ushort)eventListA.GetIndex(), (ushort)eventListB.GetIndex(), (ushort)eventListC.GetIndex(), (ushort)eventListD.GetIndex() }));
        }


        #endregion
        #region dynamic event list generatior
        /// <summary>
        /// adds the given event list to all event lists
        /// </summary>
        /// <param name="eventLists">all eventlists</param>
        /// <param name="eventList">the list to add</param>
        /// <returns>the index of the added list or -1 if there is none</returns>
        internal static int AddEreignisListe(ref List<EventList> eventLists, EventList eventList)
        {
            // Returns -1 and adds nothing for null. Otherwise the list is appended with whatever
            // index it already has, so callers set the index first, as insertNotification,
            // insertAufZuAn and insertMk1RM6 do with getNextFreeNumber.
            int erg = -1;
            if (eventList != null)
            {
                eventLists.Add(eventList);
                erg = eventList.GetIndex();
            }
            return erg;
        }

        #endregion

        #region methodsForFarMoreSmall

        /// <summary>
        /// Adds a weekly timer entry to list 1 for each time event group of the configuration being
        /// written that targets this vent group. The entry points at the group's open, close or
        /// priority-reset action list.
        /// </summary>
        internal static void AddTimerEvents(MetaVentGroup group, List<EventList> eventlists, List<EventGroupModel> eventGroups)
        {
            // Each matching time group adds its own entry, so two time groups for the same vent
            // group give two timer entries in list 1.
            foreach (EventGroupModel.Time zes in eventGroups.OfType<EventGroupModel.Time>())
            {
                if (zes.timedGroup.equals(group.mGroup))
                {
                    switch (zes.action)
                    {
                        case (EventGroupModel.Time.TIME_ACTION.OPEN):
                            AddTimerSub(group.mActionListOpenIndex, zes, zes.action, eventlists);
                            break;
                        case (EventGroupModel.Time.TIME_ACTION.CLOSE):
                            AddTimerSub(group.mActionListCloseIndex, zes, zes.action, eventlists);
                            break;
                        case (EventGroupModel.Time.TIME_ACTION.PRIO_RESET):
                            AddTimerSub(group.mActionListPrioIndex, zes, zes.action, eventlists);
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Builds an entry with function code 54 whose parameters are the day value from getDays
        /// and the time, with linked slots {t, 0}, and appends it to list 1. Since AddTimerEvents
        /// passes zes.action as type, the guard always holds when called from there.
        /// </summary>
        internal static void AddTimerSub(int t, EventGroupModel.Time zes, EventGroupModel.Time.TIME_ACTION type, List<EventList> eventlists)
        {
            if (zes.action == type)
            {
                Entry newEntry = new Entry(0);
                newEntry.SetFunktion(54);
                List<Parameter> paramList = new List<Parameter>();
                Parameter prm = new Parameter(ParamTypeEnum.U16Word);
                prm.SetValue(zes.getDays());
                paramList.Add(prm);
                prm = new Parameter(ParamTypeEnum.U16Word);
                prm.SetValue(zes.time);
                paramList.Add(prm);
                newEntry.SetParams(paramList);
                newEntry.SetEreig(new ushort[2] { (ushort)t, 0 });
                //Add technical timer in aktions list 1
                getEventListByIndex(1, eventlists).addEntry(newEntry);
            }

        }

        /// <summary>
        /// Expands sensor module ids into concrete module ids. The first test passes exactly when
        /// the low byte is 254 or 255, and the second test adds nothing beyond it; such an id
        /// stands for every WM module, and 252 stands for every module. Any other id below 255 is
        /// kept only if a module with that id exists. So 254 or 510 gives all WM ids, 253 is looked
        /// up directly, and 256 is dropped. The output can contain duplicates.
        /// </summary>
        internal static List<int> cleanSensorList(List<int> sensorModuleIds, List<StandardModuleModel> modules)
        {
            List<int> erg = new List<int>();

            foreach (int id in sensorModuleIds)
            {

                if ((id & 254) == 254 && (id & 252) == 252)
                {
                    //alle weather module
                    foreach (StandardModuleModel standardModuleModel in modules)
                    {
                        if (standardModuleModel.type == StandardModuleModel.ModuleType.WM)
                        {
                            //modules ids
                            erg.Add(standardModuleModel.id);
                        }
                    }
                }
                else if (id == 252)
                {
                    foreach (StandardModuleModel standardModuleModel in modules)
                    {
                        //modules ids
                        erg.Add(standardModuleModel.id);
                    }
                }

                else if (id < 255)
                {
                    foreach (StandardModuleModel standardModuleModel in modules)
                    {
                        if (standardModuleModel.id == id)
                        {
                            erg.Add(id);
                        }
                    }
                }





            }

            return erg;
        }

        /// <summary>
        /// Decodes each packed id (CAN id in the high byte, module id in the low byte, 0 meaning
        /// localCanId) and asks the matching modules for their actor of the given type. Module ids
        /// equal to the BulkEnums.IOMIDenum group values select every DM/DMX, every IDM or every
        /// drive module on that CAN id; other values select by exact id. For example, 0x0305 looks
        /// for module 5 on CAN id 3. Ids whose CAN id has no entry in modules yield nothing.
        /// </summary>
        internal static List<IAuSensorActor> convertListToActors(List<int> list, Dictionary<int, List<StandardModuleModel>> modules, int localCanId, EventGroupController.Type type)
        {
            List<IAuSensorActor> result = new List<IAuSensorActor>();
            foreach (int i in list)

            {
                int moduleId = i & 0xff;
                int canId = (i >> 8) == 0 ? localCanId : (i >> 8);

                if (modules.ContainsKey(canId))
                {
                    List<StandardModuleModel> tmpModules = canId == localCanId ? modules[localCanId] : modules[canId];
                    switch (moduleId)
                    {
                        case (int)BulkEnums.IOMIDenum.ONLY_DM_MODULES:
                            foreach (StandardModuleModel smm in tmpModules)
                            {
                                if (smm.type == StandardModuleModel.ModuleType.DM || smm.type == StandardModuleModel.ModuleType.DMX)
                                {
                                    result.Add(smm.getActor(type));
                                }
                            }
                            break;
                        case (int)BulkEnums.IOMIDenum.ONLY_IDM_MODULES:
                            foreach (StandardModuleModel smm in tmpModules)
                            {
                                if (smm.type == StandardModuleModel.ModuleType.IDM)
                                {
                                    result.Add(smm.getActor(type));
                                }
                            }
                            break;
                        case (int)BulkEnums.IOMIDenum.ANY_DRIVEMODULE:
                            foreach (StandardModuleModel smm in tmpModules)
                            {
                                if (smm.type == StandardModuleModel.ModuleType.DM || smm.type == StandardModuleModel.ModuleType.DMX || smm.type == StandardModuleModel.ModuleType.IDM)
                                {
                                    result.Add(smm.getActor(type));
                                }
                            }
                            break;

                        default:
                            foreach (StandardModuleModel smm in tmpModules)


                            {
                                if (smm.id == moduleId)

                                {
                                    result.Add(smm.getActor(type));
                                }
                            }
                            break;

                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns a new array with the list's elements in order; an empty list gives an empty
        /// array.
        /// </summary>
        internal static ushort[] convertToUInt16Array(List<ushort> list)
        {
            return list.Select(i => i).ToList().ToArray();
        }

        /// <summary>
        /// Uses the fixed IOM_ALL_DM_INDEX instead of a computed number. A second call adds another
        /// list with the same index, and getEventListByIndex then finds the earlier one.
        /// </summary>
        internal static EventList creatAllDMList(ref List<EventList> eventlists)
        {
            EventList allDMList = new EventList(0);
            allDMList.SetIndex(IOM_ALL_DM_INDEX);
            eventlists.Add(allDMList);
            return allDMList;
        }

        /// <summary>
        /// For each DM that reports through a relay, creates an on list and an off list with one
        /// SIG_SWITCHREL entry each. The relay word is (outputId - 1) * 10 + 1 for on and (outputId
        /// - 1) * 10 for off. The target is (CAN id &lt;&lt; 8) + relay module id, with the local
        /// CAN id written as 0. For example, relay 4 on module 7 at CAN id 5 (local id 1) gives
        /// words 31 and 30 and target 0x0507 (1287).
        /// </summary>
        internal static void createListsForDMNotificationRelais(int mkNr, Dictionary<ushort, NotContactOption> listOfDMsControllingRM6wRelais, EventList allDMList, ref List<EventList> eventlists, ushort localCanId)
        {
            foreach (ushort moduleId in listOfDMsControllingRM6wRelais.Keys)
            {
                NotContactOption notOption = listOfDMsControllingRM6wRelais[moduleId];
                ushort outputId = notOption.relaisId;
                int dmID = notOption.moduleId;
                int canId = notOption.canId == localCanId ? 0 : notOption.canId;
                Entry entryOn = new Entry(Functions.SIG_SWITCHREL, new List<Parameter> { new Parameter(ParamTypeEnum.U16Word, (ushort)(((outputId - 1) * 10) + 1)), new Parameter(ParamTypeEnum.U16List, new ushort[1] { (ushort)((canId << 8) + dmID) }) });                                                //try  to access the module (dm) with its outputId (the mk2-a Notification-Relay-Id of the controlling dm) this may fail, if there is no such module connected (module/output component in cfg file required) this shows that there is no mk2-notification-relais of a controlling DM connected
                Entry entryOff = new Entry(Functions.SIG_SWITCHREL, new List<Parameter> { new Parameter(ParamTypeEnum.U16Word, (ushort)((outputId - 1) * 10)), new Parameter(ParamTypeEnum.U16List, new ushort[1] { (ushort)((canId << 8) + dmID) }) });


                // The DM_E_MKREAD entry added below holds the MK number and the id of the DM whose
                // notification this is (the dictionary key), while the relay module comes from the
                // option. Slot 0 links the on list and slot 1 the off list, the order
                // extracDMRelaisNotification relies on.
                EventList ListOn = getnewEventList(ref eventlists, new List<Entry> { entryOn });                                     // cfg path outer DM CFG. outputConfiguration.outputModuleConfiguration  outputId and moduleId
                EventList ListOff = getnewEventList(ref eventlists, new List<Entry> { entryOff });

                //one of mk1-Notif- or mk2-Notifr-(one of all on)  for the controlling DM
                allDMList.addEntry(new Entry(Functions.DM_E_MKREAD, new List<Parameter> { new Parameter(ParamTypeEnum.U16Word, (ushort)mkNr), new Parameter(ParamTypeEnum.U16List, new ushort[1] { moduleId }) }, new ushort[] { (ushort)ListOn.GetIndex(), (ushort)ListOff.GetIndex() }));

            }
        }

        /// <summary>
        /// Reads back the notification option of one DM contact from the all-DM list. Contact 1
        /// uses positions 2 and 4, contact 2 positions 3 and 1. Membership in the first array gives
        /// END_POS_CLOSE and in the second END_POS_OPEN, mirroring how
        /// gatherInfosForNotificationRelais filled the Off and On lists. Otherwise the DM_E_MKREAD
        /// entries are searched for this module and contact, and a matching relay is decoded into
        /// an RM6_CONTACT option.
        /// </summary>
        internal static NotContactOption extracDMRelaisNotification(int index, StandardModuleModel module, List<EventList> eventlists, int localCanId)
        {
            ushort[] mk2aOn = { }, mk2aOff = { };
            // Found by index, so a result other than NONE needs an all-DM list written earlier,
            // for example by setDriveLineNotificationEntries.
            EventList allDMEventList = getEventListByIndex(IOM_ALL_DM_INDEX, eventlists);
            if (allDMEventList != null)
            {
                // At least five entries are needed, since position 0 is the vent entry. With
                // fewer, both arrays stay empty and only the DM_E_MKREAD search below can match.
                if (allDMEventList.getEntries().Count >= 5)
                {
                    mk2aOn = (ushort[])allDMEventList.GetEintrag(index == 1 ? 2 : 3).GetParam(0).GetValue();
                    mk2aOff = (ushort[])allDMEventList.GetEintrag(index == 1 ? 4 : 1).GetParam(0).GetValue();

                }

                if (mk2aOn.Contains((ushort)module.id))                                                                                                    // That the dm is in the mk2AOn-List is checked here yes this could just be tested with out the determine function.
                {
                    NotContactOption notContOption = new NotContactOption(NotContactOption.Value.END_POS_CLOSE);                                       //it also works without it *just* be carefull if you change this function this if branch is different

                    return notContOption;
                }
                else
                {
                    if (mk2aOff.Contains((ushort)module.id))
                    {
                        NotContactOption notContOption = new NotContactOption(NotContactOption.Value.END_POS_OPEN);

                        return notContOption;
                    }
                    else
                    {
                        foreach (Entry entry in allDMEventList.getEntries())
                        {
                            // DM_E_KEY_B entries that list modules are passed over; only
                            // DM_E_MKREAD entries are examined further.
                            if (entry.GetFunktion() == Functions.DM_E_KEY_B && ((ushort[])entry.GetParam(0).GetValue()).Length != 0)
                                continue;                                                                   //praktisch -> prüfe Funktion, da niemals andere Herangegangen wird.... NOP

                            if (entry.GetFunktion() == Functions.DM_E_MKREAD)     // in der DM_E_MKREAD DAS MKNR (index == 1 oder ==2) falls dieses der index ist finde heraus ob die MK-Meldung auch von der module stammt _>  gültigkeit 
                            {
                                // Slot 0 of a DM_E_MKREAD entry is the on list, whose first entry
                                // is the SIG_SWITCHREL written by
                                // createListsForDMNotificationRelais. Its parameters are decoded
                                // before the module match is tested.
                                Entry allRelaisListEntry = getEventListByIndex(entry.GetEreignisListe()[0], eventlists).GetEintrag(0);                  //kommt die meldung vom richtigen modul steht in den Parametern von dem allRelaisListEntrys diese Listen-ID für eine weitere Eventliste  (index==1||2) und in der 1. liste finde den mk2_Relais des modules
                                int v = (ushort)entry.GetParam(0).GetValue();
                                int v2 = ((ushort[])allRelaisListEntry.GetParam(1).GetValue())[0];

                                // A CAN byte of 0 means the local CAN id, reversing the encoding
                                // used when the entry was written.
                                ushort codisign = (ushort)((ushort)(v2 >> 8) == 0 ? (ushort)localCanId : (ushort)(v2 >> 8));

                                // Integer division undoes the on-word encoding: word 31 gives 31 /
                                // 10 + 1 = 4, narrowed to a byte.
                                ushort outputId = (byte)((ushort)allRelaisListEntry.GetParam(0).GetValue() / 10 + 1);

                                foreach (ushort modId in ((ushort[])(entry.GetParam(1).GetValue())))
                                {

                                    // The option is returned only when this DM is in the entry's
                                    // module list and the entry's MK number equals the requested
                                    // contact.
                                    if (module.id == modId && v == index)
                                    {
                                        NotContactOption notContOption = new NotContactOption(NotContactOption.Value.RM6_CONTACT, codisign, (ushort)(v2 & 0xff), outputId);         //RM6 Contakt -> RM6 Relais Nr und ModulID

                                        return notContOption;
                                    }
                                }


                            }
                        }
                    }
                }
            }
            NotContactOption notNone = new NotContactOption(NotContactOption.Value.NONE); //no Notification Relais

            return notNone;


        }


        /// <summary>
        /// Recovers the relay option of an IDM stroke-evaluation reaction written by
        /// insertNotification and insertMk1RM6. It walks function-0 entries in the first list whose
        /// first parameter is 32 (the 0x20 insertNotification writes) and follows slot 0 to the
        /// list holding IDM_E_STEERUNG entries. There, MK number 2 matches index 1 and 4 matches
        /// index 2. Only entries whose slot-0 list has a SIG_SWITCHREL count, so END_POS reactions,
        /// which insertAufZuAn writes as recycling entries, come back as NONE.
        /// </summary>
        internal static NotContactOption extractIDMStrokeSurveillance(int index, List<EventList> eventlists, List<StandardModuleModel> modules, int moduleId, int localCanId)
        {


            EventList tlist = eventlists[0];


            List<EventList> eventListsForIDM = new List<EventList>();
            List<Entry> v_32entry = new List<Entry>();

            for (int i = 0; i < tlist.getEntries().Count; i++)
            {

                Entry entry2 = tlist.GetEintrag(i);

                if (entry2.GetFunktionAsInt() == 0)
                {
                    if (entry2.GetParam(0).GetType() == ParamTypeEnum.U16Word)
                    {

                        ushort v = (ushort)entry2.GetParam(0).GetValue();

                        if (v == 32)                                                                                 //for DM-e Fehler
                        {

                            // Every matching function-0 entry is followed, so the entries of
                            // several IDMs are checked in turn until one lists moduleId.
                            EventList eventListForTimer = getEventListByIndex(entry2.GetEreignisListe()[0], eventlists);
                            for (int j = 0; j < eventListForTimer.getEntries().Count; j++)
                            {
                                if (eventListForTimer.getEntries()[j].GetFunktionAsInt() == (int)Functions.IDM_E_STEERUNG)
                                {
                                    Entry fehlerEntry = eventListForTimer.getEntries()[j];

                                    int o = (ushort)fehlerEntry.GetParam(0).GetValue();

                                    EventList imAllgMk1ListeIDMEventList = getEventListByIndex(fehlerEntry.GetEreignisListe()[0], eventlists);


                                    if ((index == 1 && o == 2) || (index == 2 && o == 4))
                                    {
                                        if (imAllgMk1ListeIDMEventList.Get1stFktEintrag(Functions.SIG_SWITCHREL) != null)
                                        {


                                            eventListsForIDM.Add(getEventListByIndex(fehlerEntry.GetEreignisListe()[0], eventlists));         //AufZu
                                            eventListsForIDM.Add(getEventListByIndex(fehlerEntry.GetEreignisListe()[1], eventlists));         //Timer (per konfiguration (idm e_fehler == 5->liste) (idm e_fehler == 6-> gesteuert) gesteuert ist priznipiell de ======ERsten=========
                                            if (!eventListsForIDM.Contains(eventListForTimer))
                                                eventListsForIDM.Add(eventListForTimer);

                                            if (!v_32entry.Contains(entry2))
                                            {
                                                v_32entry.Add(entry2);
                                            }



                                            // The relay is decoded as in
                                            // extracDMRelaisNotification: the low byte of the
                                            // target is the relay module, the high byte is the CAN
                                            // id with 0 meaning local, and word / 10 + 1 is the
                                            // relay number, e.g. 21 gives 3.
                                            Entry IdmEntry = imAllgMk1ListeIDMEventList.Get1stFktEintrag(Functions.SIG_SWITCHREL);

                                            ushort[] t = (ushort[])IdmEntry.GetParam(1).GetValue();
                                            ushort canSignal = (ushort)(t[0] & 0xff);
                                            ushort canId = (ushort)(((ushort)(t[0] >> 8)) == 0 ? localCanId : (ushort)(t[0] >> 8));
                                            byte outputId = (byte)((ushort)IdmEntry.GetParam(0).GetValue() / 10 + 1);

                                            // The IDM id is compared with the function-0 entry's
                                            // module list, which insertNotification fills with the
                                            // single module id.
                                            foreach (ushort mod in (ushort[])(entry2.GetParam(1).GetValue()))
                                            {
                                                if (moduleId == mod)
                                                {
                                                    NotContactOption notContOption = new NotContactOption(NotContactOption.Value.RM6_CONTACT, (ushort)canId, (ushort)canSignal, (ushort)outputId);         //RM6 Contakt -> RM6 Relais Nr und ModulID

                                                    return notContOption;

                                                }
                                            }


                                        }





                                    }




                                }
                            }



                        }


                    }





                }
            }

            NotContactOption notnone = new NotContactOption(NotContactOption.Value.NONE); //no Notification Relais

            return notnone;


        }



        /// <summary>
        /// Moves every SIG_SWITCHREL entry out of pa into group as relay actors. The first
        /// parameter carries the timeout in its high byte and the relay word in its low byte, the
        /// layout addSignalEntry writes; 0x0515, for example, gives timeout 5 and relay 21 / 10 + 1
        /// = 3. The first element of the second parameter is the relay module address: CAN id high
        /// and module id low, with 0 meaning canId.
        /// </summary>
        internal static void extractSignalRelais(EventGroupModel group, EventList pa, Dictionary<int, List<StandardModuleModel>> modules, int canId, EventGroupController.Type type)
        {
            if (pa != null)
            {
                while (pa.ContriansFkt(Functions.SIG_SWITCHREL))
                {



                    Entry fklsE = pa.Get1stFktEintrag(Functions.SIG_SWITCHREL);
                    ushort canSignalAdress = ((ushort[])fklsE.GetParam(1).GetValue())[0];

                    ushort sigId = (ushort)(canSignalAdress & 0xff);
                    // Entries for unknown CAN ids, non-relay modules or outputs without an actor
                    // add nothing to the group.
                    if (modules.ContainsKey(canSignalAdress >> 8 == 0 ? canId : canSignalAdress >> 8))
                    {

                        List<StandardModuleModel> tmpModules = canSignalAdress >> 8 == 0 ? modules[canId] : modules[canSignalAdress >> 8];

                        ushort ergSignalOutId = (ushort)(((ushort)fklsE.GetParam(0).GetValue() & 0xff) / 10 + 1);
                        ushort timeout = (ushort)((ushort)fklsE.GetParam(0).GetValue() >> 8);
                        StandardModuleModel module = getModuleById(tmpModules, sigId);
                        if (module is RelaisModule)
                        {
                            IAuSensorActor actor = ((RelaisModule)module).getActor(ergSignalOutId, type, RelaisActorFunction.NONE);
                            if (actor != null)
                            {
                                ((SimpleRelaisActor)actor).timeout = timeout;
                                group.addActor(actor);
                            }

                        }
                    }
                    // The entry just read is removed whether or not an actor was created; this
                    // removal is what lets the while condition eventually become false.
                    pa.RemoveEintrag(fklsE);




                }


            }

        }

        /// <summary>
        /// Sorts one contact of one DM into the Off list (END_POS_CLOSE), the On list
        /// (END_POS_OPEN) or the RM6 dictionary (RM6_CONTACT); NONE or any other value adds
        /// nothing. The On and Off lists can receive the same id twice if a module is passed twice,
        /// whereas the dictionary keeps one option per module id.
        /// </summary>
        internal static void gatherInfosForNotificationRelais(int contactID, StandardModuleModel module, ref List<ushort> listOfDMsForOn, ref List<ushort> listOfDMsForOff, ref Dictionary<ushort, NotContactOption> listOfDMsControllingRM6wRelais)
        {
            NotContactOption options = contactID == 1 ? (NotContactOption)module.specificValues[ConfigItems.MODULE.DM_NOTIFICATION_CONTACT_1] : (NotContactOption)module.specificValues[ConfigItems.MODULE.DM_NOTIFICATION_CONTACT_2];


            if (options.value == NotContactOption.Value.RM6_CONTACT)                                  //if this DM want to use an RM6.WR (DM includes rm6wr and caclulates the signaladr)
            {                                                                                     //U16ListnOnly needs one component thus we collect all in a list 
                if (!listOfDMsControllingRM6wRelais.ContainsKey((ushort)module.id))
                    listOfDMsControllingRM6wRelais.Add((ushort)module.id, options);
                // The assignment after the conditional add makes the last option written for a
                // module id the one that is kept.
                listOfDMsControllingRM6wRelais[(ushort)module.id] = options;
            }
            else
            {
                switch (options.value)
                {
                    case NotContactOption.Value.END_POS_OPEN:
                        listOfDMsForOn.Add((ushort)module.id);
                        break;
                    case NotContactOption.Value.END_POS_CLOSE:
                        listOfDMsForOff.Add((ushort)module.id);
                        break;
                }                                                                                               //falls NONE beacuase no Option is coded nothing happens
            }
        }
        #endregion



        /// <summary>
        ///     gibt alle Module anhand groups returns a list with all Modules in group
        /// </summary>
        /// <param name="group">the evenetgoup</param>
        /// <returns></returns>
        internal static List<ushort> getAllIds(EventGroupModel group)
        {
            // Unlike getActorsIds, the CAN id is always placed in the high byte, even the local
            // one, so local modules never come out as bare module ids. Actors are listed before
            // sensors, each address once.
            List<ushort> ids = new List<ushort>();
            foreach (IAuSensorActor actor in group.actors)
            {
                if (!ids.Contains((ushort)((actor.module.canId << 8) + actor.module.id)))
                {
                    ids.Add((ushort)((actor.module.canId << 8) + actor.module.id));
                }
            }
            foreach (IAuSensorActor sensor in group.sensors)
            {
                if (!ids.Contains((ushort)((sensor.module.canId << 8) + sensor.module.id)))
                {
                    ids.Add((ushort)((sensor.module.canId << 8) + sensor.module.id));
                }
            }

            return ids;
        }

        /// <summary>
        ///     Gibt eine DM Eventlist zurück die als Dachklappen- Drehlinienbedienung verwendet werden kann
        /// </summary>
        /// <param name="localCanID">die lokale can-ID</param>
        /// <param name="function">die gewünschte Funktion (DM_LUEFTUNG, ...)</param>
        /// <param name="listIndex">Die interne Indexnummer für diese Liste</param>
        /// <param name="priority">die gewünschte elementare Priorität</param>
        /// <param name="group">Die DM-Gruppe, die verknüpft werden soll</param>
        /// <returns>eine fertge Liste im binären Datenformat</returns>
        internal static EventList getDMEventList(byte localCanID, int function, int listIndex, ushort priority, EventGroupModel group, ushort closingSpeed, ushort closingStreak, bool isStandardWM = true)
        {
            // Builds a vent list at listIndex. The first entry carries word 1, the priority and
            // the DM and DMX actor ids. A second entry of the same function is added only when the
            // group has IDMs, and a DM_E_WIND entry with words 0, 0 and target 248 is appended
            // when isStandardWM is true.
            EventList ergebnis = new EventList();
            ergebnis.SetIndex(listIndex);

            Entry newEntry = new Entry(function);

            List<ushort> dmList = group.getActorsIdsByModuleType(localCanID, StandardModuleModel.ModuleType.DM, StandardModuleModel.ModuleType.DMX);
            List<ushort> idmList = group.getActorsIdsByModuleType(localCanID, StandardModuleModel.ModuleType.IDM);
            List<Parameter> param = new List<Parameter>
            {
                new Parameter(ParamTypeEnum.U16Word, (ushort)1),
                new Parameter(ParamTypeEnum.U16Word, priority),
                new Parameter(ParamTypeEnum.U16List, dmList.ToArray())
            };

            newEntry.SetParams(param);

            ergebnis.addEntry(newEntry);

            if (idmList.Count > 0)
            {
                Entry newEntry2 = new Entry(function);
                // The IDM word packs closingSpeed into the high byte and closingStreak + 128 into
                // the low byte: speed 3 and streak 10 give 0x0300 | 138 = 906. A streak above 127
                // carries into the speed byte. With closingSpeed of at least 1 the word is 256 or
                // more, which is how getIdmVentEntryFromList tells this entry apart from the DM
                // entry's word 1.
                param = new List<Parameter>
                {
                    new Parameter(ParamTypeEnum.U16Word, (ushort)(closingSpeed << 0x08 | (closingStreak + 128))),
                    new Parameter(ParamTypeEnum.U16Word, priority),
                    new Parameter(ParamTypeEnum.U16List, idmList.ToArray())
                };
                newEntry2.SetParams(param);
                ergebnis.addEntry(newEntry2);
            }

            if (isStandardWM)
            {
                newEntry = new Entry((int)Functions.DM_E_WIND);
                param = new List<Parameter>
                {
                    new Parameter(ParamTypeEnum.U16Word, (ushort)0),
                    new Parameter(ParamTypeEnum.U16Word, (ushort)0),
                    new Parameter(ParamTypeEnum.U16List, new ushort[] { 248 })
                };
                newEntry.SetParams(param);

                ergebnis.addEntry(newEntry);
            }

            return ergebnis;
        }

        /// <summary>
        /// Returns the first DM_LUEFTUNG entry whose first word is below 256, which for a list
        /// built by getDMEventList with that function is the DM entry. Returns null if there is
        /// none.
        /// </summary>
        internal static Entry getDmVentEntryFromList(EventList ventList)
        {
            foreach (Entry entry in ventList.getEntries())
            {
                if (entry.GetFunktion() == Functions.DM_LUEFTUNG && (ushort)entry.GetParam(0).GetValue() < 256)
                {
                    return entry;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first DM_LUEFTUNG entry whose first word is 256 or more, which
        /// getDMEventList produces for IDMs when closingSpeed is non-zero. Returns null otherwise.
        /// </summary>
        internal static Entry getIdmVentEntryFromList(EventList ventList)
        {
            foreach (Entry entry in ventList.getEntries())
            {
                if (entry.GetFunktion() == Functions.DM_LUEFTUNG && (ushort)entry.GetParam(0).GetValue() >= 256)
                {
                    return entry;
                }
            }
            return null;
        }

        /// <summary>
        /// Appends a BM_POSRUECKMELD entry to list 1 with the id, the step time and both lists, and
        /// with no linked lists.
        /// </summary>
        internal static Entry getNewKNXReportIOMEntry(ushort id, ushort schrittTime, ushort[] list1, ushort[] list2, ref List<EventList> eventlists)
        {
            Entry toReturn = new Entry(Functions.BM_POSRUECKMELD, new List<Parameter>
            {
                new Parameter(ParamTypeEnum.U16Word, id),
                new Parameter(ParamTypeEnum.U16Word, schrittTime),
                new Parameter(ParamTypeEnum.U16List,list1),
                new Parameter(ParamTypeEnum.U16List,list2)
            }, new ushort[0]);
            getEventListByIndex(1, eventlists).addEntry(toReturn);
            return toReturn;
        }

        /// <summary>
        /// Returns one above the highest index in use, but never less than IOM_ALL_DM_INDEX + 1:
        /// indexes {0, 1, 2} give 3, {1, 7} give 8, and an empty collection gives 3. A list must be
        /// added before the next call, otherwise two lists get the same number; insertAufZuAn and
        /// insertMk1RM6 add each list right after numbering it.
        /// </summary>
        internal static int getNextFreeNumber(List<EventList> eventlists)
        {
            int highest = 0;
            foreach (EventList eventlist in eventlists)
            {
                if (eventlist.GetIndex() > highest)
                {
                    highest = eventlist.GetIndex();
                }
            }

            if (highest > IOM_ALL_DM_INDEX)
            {
                return highest + 1;
            }
            return IOM_ALL_DM_INDEX + 1;
        }

        /// <summary>
        /// Builds a list at listIndex with a DM_LOCK entry (word 1, the priority and all DM, DMX
        /// and IDM actor ids). When isStandardWM is true it also adds a DM_E_WIND entry with words
        /// 1 and 0 and target 0xF8, which is 248.
        /// </summary>
        internal static EventList getResetPrioEventList(byte localCanID, int listIndex, ushort priority, EventGroupModel group,bool isStandardWM = true)
        {
            EventList ergebnis = new EventList();
            ergebnis.SetIndex(listIndex);

            Entry newEntry = new Entry((int)Functions.DM_LOCK);

            List<Parameter> param = new List<Parameter>();
            param.Add(new Parameter(ParamTypeEnum.U16Word, (ushort)1));
            param.Add(new Parameter(ParamTypeEnum.U16Word, priority));
            List<ushort> dmList = group.getActorsIdsByModuleType(localCanID, StandardModuleModel.ModuleType.DM, StandardModuleModel.ModuleType.DMX, StandardModuleModel.ModuleType.IDM);
            param.Add(new Parameter(ParamTypeEnum.U16List, dmList.ToArray()));


            newEntry.SetParams(param);

            ergebnis.addEntry(newEntry);

            if (isStandardWM)
            {
                Entry newEntry2 = new Entry((int)Functions.DM_E_WIND);
                param = new List<Parameter>();
                param.Add(new Parameter(ParamTypeEnum.U16Word, (ushort)1));
                param.Add(new Parameter(ParamTypeEnum.U16Word, (ushort)0));
                param.Add(new Parameter(ParamTypeEnum.U16List, new ushort[] { 0xf8 }));

                newEntry2.SetParams(param);

                ergebnis.addEntry(newEntry2);
            }

            return ergebnis;
        }
        /// <summary>
        /// Writes the reaction of one module as a function-0 entry with 0x20 and the module id into
        /// the first list of the collection, linked to a new list that receives the reaction
        /// entries. END_POS_OPEN and END_POS_CLOSE go through insertAufZuAn as MK1 without blink,
        /// and RM6_CONTACT goes through insertMk1RM6. idMK ends up in the IDM_E_STEERUNG entry,
        /// where extractIDMStrokeSurveillance compares it.
        /// </summary>
        internal static void insertNotification(StandardModuleModel module, NotContactOption value, int idMK, ref List<EventList> eventlists, ushort localCanId)
        {
            if ((int)value.value == 0)

                return;                                     //NONE = NOP  Option equals no Notification is thus nothing is inserted


            // The first list of the collection is where extractIDMStrokeSurveillance and
            // isRMWatching later look for these function-0 entries.
            EventList erEiDM = eventlists[0];




            Entry erEiDMEntry1 = new Entry(0);                                                              //Insert Module in EreignisListe1
            EventList erEiDM2 = new EventList();                                                            //creatd known ->
            // The new list is numbered and added before the reaction lists are made, so it takes
            // the lowest of the new indexes and they follow it.
            erEiDM2.SetIndex(ListHelper.getNextFreeNumber(eventlists));
            AddEreignisListe(ref eventlists, erEiDM2);


            erEiDMEntry1.SetFunktion(0);                                                                    //DM_E_FEHLER                                                       function
            List<Parameter> paramList = new List<Parameter>();
            ushort DmNumber = 0x20;                                                                         //default in lists for DM
            Parameter param1 = new Parameter(ParamTypeEnum.U16Word);
            param1.SetValue(DmNumber);
            paramList.Add(param1);                                                                          //DM-NR.--> Module is a DM-events for all DMs under this number are processed

            Parameter param2 = new Parameter(ParamTypeEnum.U16List);
            param2.SetValue(new ushort[1] { module.id });
            paramList.Add(param2);                                                                          //List of IDMs affected


            erEiDMEntry1.SetParams(paramList);


            // Slot 1 stays 0, so only the new list is linked.
            erEiDMEntry1.SetEreig(new ushort[2] { (ushort)erEiDM2.GetIndex(), 0 });                         //den action list um eine liste erweitert -> new Created List with
            erEiDM.addEntry(erEiDMEntry1);                                                                  //Entry!!!!!!!

            switch (value.value)
            {
                case NotContactOption.Value.END_POS_OPEN:
                    insertAufZuAn(erEiDM2, module.id, true, true, idMK, false, ref eventlists);
                    break;
                case NotContactOption.Value.END_POS_CLOSE:
                    insertAufZuAn(erEiDM2, module.id, false, true, idMK, false, ref eventlists);
                    break;
                case NotContactOption.Value.RM6_CONTACT:                                                                                                     //this only refers to IDMs  IDMs can only report on one relais
                    insertMk1RM6(idMK, erEiDM2, module, value, ref eventlists, localCanId);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// For every list containing kindOfFault, each entry of that function gets a SIG_SWITCHREL
        /// to targetsig added to its linked lists. Slot 0 receives optZ and the other slots optA.
        /// SM_E_STOERUNG uses slots 0 to 4, DM_E_STOERUNG slots 0 and 1, and PM_E_STOERUNG slots 0
        /// to 2; other functions add nothing. A slot holding 0 is skipped inside addSignalEntry.
        /// </summary>
        internal static void insertSignalIntoFault(Functions kindOfFault, ushort targetsig, ushort optA, ushort optZ, int delay, ref List<EventList> eventlists)
        {
            //well this evetlist is standard found in every config!!!!!!!!!!!!
            foreach (EventList eventList in eventlists)
            {
                if (eventList.ContriansFkt(kindOfFault))
                {
                    foreach (Entry entry in eventList.getEntries())
                    {                                                                                 //6.101.103 this one use all entries in lists containing the fault
                        if (entry.GetFunktion() == kindOfFault)                                      //DM: FS|OEF|GEF     PM: FS|CEF|OEF|GEF
                        {

                            switch (kindOfFault)
                            {
                                case Functions.SM_E_STOERUNG:

                                    addSignalEntry(entry.GetEreignisListe()[0], targetsig, optZ, delay, ref eventlists);

                                    addSignalEntry(entry.GetEreignisListe()[1], targetsig, optA, delay, ref eventlists);
                                    addSignalEntry(entry.GetEreignisListe()[2], targetsig, optA, delay, ref eventlists);
                                    addSignalEntry(entry.GetEreignisListe()[3], targetsig, optA, delay, ref eventlists);
                                    addSignalEntry(entry.GetEreignisListe()[4], targetsig, optA, delay, ref eventlists);
                                    break;
                                case Functions.DM_E_STOERUNG:

                                    addSignalEntry(entry.GetEreignisListe()[0], targetsig, optZ, delay, ref eventlists);

                                    addSignalEntry(entry.GetEreignisListe()[1], targetsig, optA, delay, ref eventlists);

                                    break;
                                case Functions.PM_E_STOERUNG:

                                    addSignalEntry(entry.GetEreignisListe()[0], targetsig, optZ, delay, ref eventlists);

                                    addSignalEntry(entry.GetEreignisListe()[1], targetsig, optA, delay, ref eventlists);
                                    addSignalEntry(entry.GetEreignisListe()[2], targetsig, optA, delay, ref eventlists);
                                    break;

                                default:
                                    break;
                            }

                        }
                    }
                }
            }
        }
        /// <summary>
        /// Checks whether a relay output is already used for a notification. Function-0 entries in
        /// the first list lead to a list whose first entry must have the given function, as in the
        /// IDM_E_STEERUNG layout insertNotification writes. That entry's slot-0 list is then
        /// scanned for a SIG_SWITCHREL aimed at this actor. A target above 0xFF carries its own CAN
        /// id; otherwise the relay module must be on localCanId.
        /// </summary>
        internal static bool isRMWatching(SimpleRelaisActor actor, Functions function, List<EventList> eventLists, byte localCanId)
        {

            bool realfound = true;

            EventList tlist = eventLists[0];


            for (int i = 0; i < tlist.getEntries().Count; i++)
            {

                Entry entry2 = tlist.GetEintrag(i);

                if (entry2.GetFunktionAsInt() == 0)
                {
                    EventList eventListMk = getEventListByIndex(entry2.GetEreignisListe()[0], eventLists);
                    if (eventListMk != null)
                    {
                        Entry mkEntry = eventListMk.GetEintrag(0);
                        if (mkEntry != null && mkEntry.GetFunktion() == function)    //ode dme mk1 or mk2a     
                        {

                            if (realfound)
                            {
                                // Only slot 0 of the IDM_E_STEERUNG entry is scanned, which in
                                // insertMk1RM6's layout is the on list.
                                foreach (Entry aufZuAnEntry in getEventListByIndex(mkEntry.GetEreignisListe()[0], eventLists).getEntries())              //iterate trough the list associatete to the mkcall  
                                {

                                    if (aufZuAnEntry.GetFunktion() == Functions.SIG_SWITCHREL)
                                    {
                                        ushort relts = ((ushort[])aufZuAnEntry.GetParam(1).GetValue())[0];

                                        if (relts > 0xff)                                        //it is this actor
                                        {
                                            byte canId = (byte)(relts >> 8);
                                            relts = (ushort)((ushort)relts & 0xff);
                                            if (actor.module.id == relts && actor.module.canId == canId)
                                            {
                                                // The relay word divided by 10 is the relay number
                                                // minus 1, so both the on word (x * 10 + 1) and the
                                                // off word (x * 10) match; word 21 or 20 fits
                                                // outputId 3.
                                                if ((ushort)((ushort)aufZuAnEntry.GetParam(0).GetValue() / 10) == actor.outputId - 1)
                                                {
                                                    return true;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (actor.module.canId == localCanId && actor.module.id == relts)
                                            {
                                                if ((ushort)((ushort)aufZuAnEntry.GetParam(0).GetValue() / 10) == actor.outputId - 1)
                                                {
                                                    return true;
                                                }
                                            }

                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// A function-0 entry with a U16Word first parameter counts as a vent group when its slot-0
        /// list exists and holds no function-25 entry. Then the first vent-type entry decides.
        /// DM_E_LUEFTUNG or IDM_E_LUEFTUNG means yes, and SM_E_LUEFTUNG means yes unless its first
        /// four linked slots are all 0. A list with none of these gives false.
        /// </summary>
        internal static bool isVentGroup(Entry entry, List<EventList> eventLists)
        {
            if (entry.GetFunktionAsInt() == 0x00 && entry.GetParam(0).GetType() == ParamTypeEnum.U16Word && getEventListByIndex(entry.GetEreignisListe()[0], eventLists) != null)
            {
                if (!isWMLüftung(entry.GetEreignisListe()[0], eventLists))
                {
                    foreach (Entry fktEn in getEventListByIndex(entry.GetEreignisListe()[0], eventLists).getEntries())
                    {
                        if (fktEn.GetFunktion() == Functions.DM_E_LUEFTUNG || fktEn.GetFunktion() == Functions.IDM_E_LUEFTUNG)
                        {
                            return true;
                        }
                        else if (fktEn.GetFunktion() == Functions.SM_E_LUEFTUNG)
                        {
                            if (fktEn.GetEreignisListe()[0] == 0 && fktEn.GetEreignisListe()[1] == 0 && fktEn.GetEreignisListe()[2] == 0 && fktEn.GetEreignisListe()[3] == 0)
                            {
                                return false;
                            }
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// True when the list with this index contains an entry with function code 25. False also
        /// when no list has the index.
        /// </summary>
        internal static bool isWMLüftung(int list, List<EventList> eventLists)
        {

            EventList eventList = getEventListByIndex(list, eventLists);
            if (eventList != null)
            {
                foreach (Entry entry in eventList.getEntries())
                {
                    if (entry.GetFunktionAsInt() == 25)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Writes the maintenance behaviour into list 1 as a CSM_WARTUNG entry with the value as
        /// its only word and no linked lists, the form determinWartungsMode reads back. Nothing is
        /// written when list 1 does not exist. behavior must be a MaintenanceBehavior, otherwise
        /// the cast throws InvalidCastException.
        /// </summary>
        internal static void setMaintenanceMode(object behavior, ref List<EventList> eventlists)
        {
            //Wartung
            EventList pa = getEventListByIndex(1, eventlists);
            if (pa == null)
            {
                return;
            }
            Entry fi = new Entry(0);
            fi.SetFunktion(Functions.CSM_WARTUNG);
            List<Parameter> fp = new List<Parameter>();
            Parameter pf = new Parameter(ParamTypeEnum.U16Word);
            ushort var = Convert.ToUInt16(((MaintenanceBehavior)behavior).behavior);
            pf.SetValue(var);
            fp.Add(pf);
            fi.SetParams(fp);

            ushort[] pq = new ushort[] { };
            fi.SetEreig(pq);
            if (pa.ContriansFkt(Functions.CSM_WARTUNG))
            {
                fi = pa.Get1stFktEintrag(Functions.CSM_WARTUNG);
            }
            pa.addEntry(fi);

        }


        /// <summary>
        /// Appends one SIG_SWITCHREL entry to list listNr; listNr 0 means an unused slot and adds
        /// nothing. The word packs the timeout into the high byte over opt: timeout 5 and opt 21
        /// give (5 &lt;&lt; 8) | 21 = 1301 (0x0515), the layout extractSignalRelais decodes. The
        /// ushort cast drops any bits above 16.
        /// </summary>
        private static void addSignalEntry(int listNr, ushort SigId, ushort opt, int timeout, ref List<EventList> eventlists)
        {
            if (listNr != 0)
            {
                EventList erUSl = getEventListByIndex(listNr, eventlists);
                Entry erEfehlerA3CVar4 = new Entry(0);
                erEfehlerA3CVar4.SetFunktion(Entry.Functions.SIG_SWITCHREL);
                List<Parameter> param2 = new List<Parameter>();
                Parameter p1f2 = new Parameter(ParamTypeEnum.U16Word);


                opt = (ushort)((timeout << 8) | opt);

                p1f2.SetValue(opt);
                param2.Add(p1f2);
                Parameter p2f2 = new Parameter(ParamTypeEnum.U16List);
                p2f2.SetValue(new ushort[1] { SigId });
                param2.Add(p2f2);
                erEfehlerA3CVar4.SetParams(param2);

                erEfehlerA3CVar4.SetEreig(new ushort[] { });

                erUSl.addEntry(erEfehlerA3CVar4);
            }



        }

        /// <summary>
        /// Returns true when the first list of the collection has no TMR_EVENT for this timer with
        /// a linked list, or when one such linked list contains DM_OVERRIDE. Returns false when
        /// such entries exist but none of their lists holds DM_OVERRIDE. getActionList follows the
        /// timer only in the false case.
        /// </summary>
        private static bool CheckIfTimerContainsOverwrite(ushort timer, ref List<EventList> eventlists)
        {
            bool erg = true;

            EventList tlist = eventlists[0];


            for (int i = 0; i < tlist.getEntries().Count; i++)
            {

                Entry entry2 = tlist.GetEintrag(i);

                if (entry2.GetFunktionAsInt() == (int)Functions.TMR_EVENT)
                {
                    if (entry2.GetParam(0).GetType() == ParamTypeEnum.U16Word)
                    {

                        ushort v = (ushort)entry2.GetParam(0).GetValue();
                        if (v == timer)
                        {
                            // Entries whose first slot is 0 do not count and leave erg unchanged.
                            if (entry2.GetEreignisListe()[0] != 0)
                            {
                                erg = false;
                                EventList tmp = getEventListByIndex(entry2.GetEreignisListe()[0], eventlists);
                                if (tmp != null && tmp.getEntries().Count > 0)
                                {
                                    if (tmp.ContriansFkt(Functions.DM_OVERRIDE))
                                        return true;



                                }
                            }
                        }
                    }

                }
            }
            return erg;
        }

        /// <summary>
        /// Adds a TMR_EVENT for timerID to list 1 with linked slots {actionListIndex, 0};
        /// delayEventList uses it to tie a timer to the delayed list.
        /// </summary>
        private static Entry getNewIOMTimerEntry(ref List<EventList> eventlists, ushort timerID, ushort actionListIndex)
        {
            Entry entry = new Entry(Entry.Functions.TMR_EVENT, new List<Parameter>
            {
                new Parameter(ParamTypeEnum.U16Word, timerID)
            }, new ushort[2] { actionListIndex, 0 });
            var tmp = getEventListByIndex(1, eventlists);
            tmp.addEntry(entry);
            return entry;
        }

        /// <summary>
        /// Creates two new lists, numbered in turn, and adds to erEiDM an IDM_E_STEERUNG entry for
        /// idMk and moduleId that links to both. Each list gets one Reserv_Rezyklieranforderung1
        /// entry aimed at 248. The ismk1 branches set the same values, so only isauf and blink
        /// matter: open gives 11 (12 with blink) then 10, and closed gives 0 then 1 (2 with blink).
        /// </summary>
        private static void insertAufZuAn(EventList erEiDM, byte moduleId, bool isauf, bool ismk1, int idMk, bool blink, ref List<EventList> eventlists)
        {
            EventList erEiDM2 = new EventList();
            erEiDM2.SetIndex(getNextFreeNumber(eventlists));
            AddEreignisListe(ref eventlists, erEiDM2);
            EventList erEiDM1 = new EventList();
            erEiDM1.SetIndex(getNextFreeNumber(eventlists));
            AddEreignisListe(ref eventlists, erEiDM1);

            Entry fehlerZuEiDMEntry1 = new Entry(0);

            fehlerZuEiDMEntry1.SetFunktion(Functions.IDM_E_STEERUNG);
            List<Parameter> pl1 = new List<Parameter>();


            Parameter param1 = new Parameter(ParamTypeEnum.U16Word);

            param1.SetValue((ushort)idMk);

            pl1.Add(param1);
            Parameter param2 = new Parameter(ParamTypeEnum.U16List);
            param2.SetValue(new ushort[1] { moduleId });           //List of DM affected
            pl1.Add(param2);
            fehlerZuEiDMEntry1.SetParams(pl1);
            fehlerZuEiDMEntry1.SetEreig(new ushort[2] { (ushort)erEiDM2.GetIndex(), (ushort)erEiDM1.GetIndex() });
            erEiDM.addEntry(fehlerZuEiDMEntry1);

            Entry fehlerZuEiDMEntry2 = new Entry(0);
            fehlerZuEiDMEntry2.SetFunktion(Functions.Reserv_Rezyklieranforderung1);
            List<Parameter> pl2 = new List<Parameter>();


            Parameter param3 = new Parameter(ParamTypeEnum.U16Word);          //itszt der Timer

            if (ismk1 && !isauf)
            {
                param3.SetValue((ushort)0);         //wartezeit                                      //PRIO
            }
            if (!ismk1 && !isauf)
            {
                param3.SetValue((ushort)0);
            }
            if (ismk1 && isauf)
            {
                if (blink)           //verlängerung MK1
                {
                    param3.SetValue((ushort)12);
                }
                else
                {
                    param3.SetValue((ushort)11);
                }
            }
            if (!ismk1 && isauf)
            {

                if (blink)           //verlängerung MK1
                {
                    param3.SetValue((ushort)12);
                }
                else
                {
                    param3.SetValue((ushort)11);
                }
            }

            pl2.Add(param3);
            Parameter param4 = new Parameter(ParamTypeEnum.U16List);
            param4.SetValue(new ushort[1] { 248 });           //List of DM affected
            pl2.Add(param4);
            fehlerZuEiDMEntry2.SetParams(pl2);
            fehlerZuEiDMEntry2.SetEreig(new ushort[] { });

            erEiDM2.addEntry(fehlerZuEiDMEntry2);

            //////Aktion Liste 1s

            fehlerZuEiDMEntry2 = new Entry(0);
            fehlerZuEiDMEntry2.SetFunktion(Functions.Reserv_Rezyklieranforderung1);
            pl2 = new List<Parameter>();


            param3 = new Parameter(ParamTypeEnum.U16Word);       //itszt der Timer

            if (ismk1 && !isauf)
            {
                if (blink)
                {
                    param3.SetValue((ushort)2);
                }
                else
                {
                    param3.SetValue((ushort)1);
                }                                    //PRIO
            }
            if (!ismk1 && !isauf)
            {
                if (blink)
                {
                    param3.SetValue((ushort)2);
                }
                else
                {
                    param3.SetValue((ushort)1);
                }
            }
            if (ismk1 && isauf)
            {
                param3.SetValue((ushort)10);
            }
            if (!ismk1 && isauf)
            {
                param3.SetValue((ushort)10);
            }

            pl2.Add(param3);
            param4 = new Parameter(ParamTypeEnum.U16List);
            param4.SetValue(new ushort[1] { 248 });           //List of DM affected
            pl2.Add(param4);
            fehlerZuEiDMEntry2.SetParams(pl2);
            fehlerZuEiDMEntry2.SetEreig(new ushort[] { });

            erEiDM1.addEntry(fehlerZuEiDMEntry2);

        }

        /// <summary>
        /// Creates an on list and an off list, each with one SIG_SWITCHREL to the configured relay.
        /// It then adds to erEiDM an IDM_E_STEERUNG entry for idMK1 and the module id that links to
        /// them in that order. The relay word is ((relaisId - 1) &amp; 0xFF) * 10 + 1 for on, and
        /// the same without + 1 for off, so relay 3 gives 21 and 20.
        /// </summary>
        private static void insertMk1RM6(int idMK1, EventList erEiDM, StandardModuleModel module, NotContactOption options, ref List<EventList> eventlists, ushort localCanId)
        {
            EventList erEiDM1 = new EventList();                                                            //creatd known ->
            erEiDM1.SetIndex(ListHelper.getNextFreeNumber(eventlists));
            AddEreignisListe(ref eventlists, erEiDM1);
            EventList erEiDM2 = new EventList();                                                            //creatd known ->
            erEiDM2.SetIndex(ListHelper.getNextFreeNumber(eventlists));
            AddEreignisListe(ref eventlists, erEiDM2);

            //Eintrag 1 in ActionListe irgendwno

            Entry erEiDME1 = new Entry(0);

            erEiDME1.SetFunktion(Functions.IDM_E_STEERUNG);
            List<Parameter> pleDME1 = new List<Parameter>();


            Parameter paramDME1 = new Parameter(ParamTypeEnum.U16Word);

            paramDME1.SetValue((ushort)idMK1);

            pleDME1.Add(paramDME1);
            Parameter paramDME2 = new Parameter(ParamTypeEnum.U16List);
            paramDME2.SetValue(new ushort[] { module.id });           //List of DM affected
            pleDME1.Add(paramDME2);
            erEiDME1.SetParams(pleDME1);
            erEiDME1.SetEreig(new ushort[2] { (ushort)erEiDM1.GetIndex(), (ushort)erEiDM2.GetIndex() });
            erEiDM.addEntry(erEiDME1);

            Entry erEiDME2 = new Entry(0);
            erEiDME2.SetFunktion(Functions.SIG_SWITCHREL);
            List<Parameter> pleDME2 = new List<Parameter>();


            Parameter p1f2 = new Parameter(ParamTypeEnum.U16Word);          //itszt der Timer
            p1f2.SetValue((ushort)(((options.relaisId - 1) & 0xff) * 10 + 1));
            pleDME2.Add(p1f2);

            Parameter p2f2 = new Parameter(ParamTypeEnum.U16List);
            // Despite its name, this is the packed target address: (CAN id << 8) + moduleId, with
            // the local CAN id written as 0. The same value is reused in the off entry.
            ushort canId = (ushort)((((options.canId != localCanId) ? options.canId : 0) << 8) + options.moduleId);
            p2f2.SetValue(new ushort[1] { canId });           //List of DM affected
            pleDME2.Add(p2f2);
            erEiDME2.SetParams(pleDME2);
            erEiDME2.SetEreig(new ushort[] { });

            erEiDM1.addEntry(erEiDME2);


            ///ZWEITE AKTIONSLISTe

            erEiDME2 = new Entry(0);
            erEiDME2.SetFunktion(Functions.SIG_SWITCHREL);
            pleDME2 = new List<Parameter>();


            p1f2 = new Parameter(ParamTypeEnum.U16Word);          //itszt der Timer
            p1f2.SetValue((ushort)(((options.relaisId - 1) & 0xff) * 10));
            pleDME2.Add(p1f2);

            p2f2 = new Parameter(ParamTypeEnum.U16List);
            p2f2.SetValue(new ushort[1] { canId });           //List of DM affected
            pleDME2.Add(p2f2);
            erEiDME2.SetParams(pleDME2);
            erEiDME2.SetEreig(new ushort[] { });

            erEiDM2.addEntry(erEiDME2);
        }
    }
}
