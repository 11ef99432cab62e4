/*
 * Turns a weather event group into controller event lists. It registers the group text and raises
 * the group priority for rain and wind sensors. For each sensor kind present it builds a weather
 * list holding the sensor IDs, plus an IOM entry that feeds those sensors and a group marker into
 * that list. It then adds a DM list and a reset-priority list, each given relay switch entries.
 * insertGroup is the entry point, and the rest appends to the shared eventlists, whose contents at
 * each step give the next list number through ListHelper.getNextFreeNumber, so insertion order
 * shapes the numbering.
 */
using JALBETIA.HardwareLayer.Bulk.Models;
using JALBETIA.ManagerLayer.Models.Actors;
using JALBETIA.ManagerLayer.Models.EventGroups;
using JALBETIA.ManagerLayer.Models.Sensors;
using JALBETIALIB.Konfig;
using System;
using System.Collections;
using System.Collections.Generic;

namespace JALBETIA.HardwareLayer.Bulk.Compile
{
    static class Weather
    {
        /// <summary>
        /// Hashtable.Add throws if groupTexts already holds this group id, so a group can be
        /// inserted only once per table. The stored text is the name and description joined by "@".
        /// </summary>
        public static void insertGroup(EventGroupModel.Weather weatherGroup, List<EventList> eventlists, Configuration configuration, ref Hashtable groupTexts)
        {
            ushort reservedGroupId = (ushort)weatherGroup.groupId;
            groupTexts.Add(reservedGroupId, weatherGroup.name + "@" + weatherGroup.description);
            insertNewGroup(weatherGroup, reservedGroupId, configuration.canId, eventlists);
        }

        /// <summary>
        /// Builds a one-entry list numbered listIndex whose U16List parameter holds the sensor IDs.
        /// These come from sensorLines1, or from sensorLines2 when the first is empty, so
        /// sensorLines1 must be non-empty whenever sensorLines2 is null.
        /// </summary>
        private static EventList getWeatherEvent(Entry.Functions function, int listIndex, List<ushort> sensorLines1, List<ushort> sensorLines2 = null)
        {
            List<ushort> sensorLines = sensorLines1.Count > 0 ? sensorLines1 : sensorLines2;
            ushort[] sensorLinesArray = new ushort[sensorLines.Count];
            List<Parameter> paramList = new List<Parameter>();
            Parameter windList = new Parameter(ParamTypeEnum.U16List);
            EventList eventlist = new EventList();

            eventlist.SetIndex(listIndex);

            Entry newEntry = new Entry(function);
            for (int i = 0; i < sensorLines.Count; i++)
            {
                sensorLinesArray[i] = sensorLines[i];
            }

            windList.SetValue(sensorLinesArray);
            paramList.Add(windList);
            newEntry.SetParams(paramList);

            //Ereignislisten
            sensorLinesArray = new ushort[5] {(ushort)(listIndex + 2),0,0,0,0};

            // Slot 0 always holds listIndex+2, and slots 1 to 3 get listIndex+1 depending on which
            // lists have sensors. Slot 1 is for the first list, slot 2 for the second, and slot 3
            // only when both do. Example: listIndex 10 with both lists non-empty gives
            // {12,11,11,11,0}, and only the second list gives {12,0,11,0,0}.
            if (sensorLines2 == null)
            {
                sensorLinesArray[1] = (ushort)(listIndex + 1);
                sensorLinesArray[2] = 0;
                sensorLinesArray[3] = 0;
                sensorLinesArray[4] = 0;
            }
            else
            {
                if ((sensorLines1.Count > 0) && (sensorLines2.Count>0))
                {
                    sensorLinesArray[3] = (ushort)(listIndex + 1);
                }
                if (sensorLines1.Count > 0)
                {
                    sensorLinesArray[1] = (ushort)(listIndex + 1);
                }

                if (sensorLines2.Count > 0)
                {
                    sensorLinesArray[2] = (ushort)(listIndex + 1);
                }
            }

            // When neither list has sensors, no entry is kept and null is returned.
            if ((sensorLines1.Count > 0) || ((sensorLines2 != null) && (sensorLines2.Count > 0)))
            {
                newEntry.SetEreig(sensorLinesArray);
                eventlist.addEntry(newEntry);
                return eventlist;
            }

            return null;
        }

        /// <summary>
        /// sensorList is changed in place by appending the group marker GROUP_IDENTIFIER | groupId
        /// after the sensor IDs. The IOM entry therefore carries both the sensors and the group,
        /// with event array {listId, 0}. The DM list is added before the reset list, and each
        /// number is requested against eventlists as it stands after the previous add. The relay
        /// entries are written last into both lists.
        /// </summary>
        private static void insertIntoEventlist(byte localCanID, ref List<ushort> sensorList, EventGroupModel.Weather group, int groupId, ushort iomType, int listId, ref List<EventList> eventlists)
        {
            sensorList.Add((ushort)((int)BulkEnums.GROUP_IDENTIFIER | groupId));
            ListHelper.getNewIOMEntry(iomType, ListHelper.convertToUInt16Array(sensorList), new ushort[] { (ushort)listId, 0 }, ref eventlists);
            int DMListId = ListHelper.AddEreignisListe(ref eventlists, ListHelper.getDMEventList(localCanID, 5, ListHelper.getNextFreeNumber(eventlists), (ushort)group.priority, group, (ushort)group.closeingSpeed, (ushort)group.closeingStreak, true));
            int RWAResetId = ListHelper.AddEreignisListe(ref eventlists, ListHelper.getResetPrioEventList(localCanID, ListHelper.getNextFreeNumber(eventlists), (ushort)group.priority, group, true));
            InsertSignalModulRelais(DMListId, RWAResetId, group.getActorsFromType(AuSensorActorType.RELAIS), eventlists, localCanID);
        }

        /// <summary>
        /// Changes group.priority on the model itself, adding 16 when rain sensors exist and 32
        /// when wind sensors exist, before any DM or reset list reads it. Example: priority 3 with
        /// both kinds becomes 51. Running this twice on the same model adds the increments again.
        /// </summary>
        private static void insertNewGroup(EventGroupModel.Weather group, ushort groupId, byte localCanID, List<EventList> eventlists)
        {
            if (group.getSensorsFromType(localCanID, AuSensorActorType.RAIN).Count>0)
            {
                group.priority += 16;
            }

            if (group.getSensorsFromType(localCanID, AuSensorActorType.WIND).Count > 0)
            {
                group.priority += 32;
            }

            // KNX sensors are handled first with IOM type 128, then wired rain with 16, then wind
            // with 8. Each kind appends its lists in turn, so this order fixes the list numbers.
            if (ListHelper.getSensorsIds(group, localCanID, new Type[] { typeof(KNXRainSensor), typeof(KNXWindSensor) }).Count > 0)
            {
                insertWeatherEvent(Entry.Functions.BM_E_WIND_REGEN, 128, groupId, localCanID, group, ref eventlists);               
            }

            if (ListHelper.getSensorsIds(group, localCanID, new Type[] { typeof(RainSensor) }).Count > 0)
            {
                insertWeatherEvent(Entry.Functions.WM_E_TASTEN, 16, groupId, localCanID, group, ref eventlists);
            }

            if (ListHelper.getSensorsIds(group, localCanID, new Type[] { typeof(WindSensor) }).Count > 0)
            {
                insertWeatherEvent(Entry.Functions.WM_E_ANALOG, 8, groupId, localCanID, group, ref eventlists);
            }

        }

        /// <summary>
        /// Every SIG_SWITCHREL entry already in either list is removed first. After this, the lists
        /// hold exactly one reset entry and one close entry for each actor in lst.
        /// </summary>
        private static void InsertSignalModulRelais(int listCloseId, int listResetId, List<IAuSensorActor> lst, List<EventList> eventlists, byte canId)
        {
            EventList eventResetList = ListHelper.getEventListByIndex(listResetId, eventlists);
            EventList eventCloseList = ListHelper.getEventListByIndex(listCloseId, eventlists);

            while (eventResetList.ContriansFkt(Entry.Functions.SIG_SWITCHREL))
            {
                Entry r = eventResetList.Get1stFktEintrag(Entry.Functions.SIG_SWITCHREL);
                eventResetList.RemoveEintrag(r);
            }

            while (eventCloseList.ContriansFkt(Entry.Functions.SIG_SWITCHREL))
            {
                Entry r = eventCloseList.Get1stFktEintrag(Entry.Functions.SIG_SWITCHREL);
                eventCloseList.RemoveEintrag(r);
            }

            // foreach casts every element of lst to SimpleRelaisActor. The word parameter packs
            // the timeout into the high byte and (outputId-1)*10 into the low byte, adding 1 for
            // the close entry. Example: timeout 5 and outputId 3 give 1300 for reset and 1301 for
            // close.
            foreach (SimpleRelaisActor actor in lst)
            {
                Entry newEntry = new Entry();
                newEntry.SetFunktion((int)Entry.Functions.SIG_SWITCHREL);
                List<Parameter> paramList = new List<Parameter>();
                Parameter param = new Parameter(ParamTypeEnum.U16Word);
                param.SetValue((ushort)((actor.timeout << 8) | ((actor.outputId - 1) * 10)));
                paramList.Add(param);
                param = new Parameter(ParamTypeEnum.U16List);
                // On the local CAN id the module address is the module id alone. Otherwise the
                // module's CAN id sits in the high byte plus the module id, so CAN 2 with module 4
                // gives 516.
                param.SetValue(new ushort[] { (ushort)(((actor.module.canId == canId) ? 0 : (actor.module.canId << 8)) + actor.module.id) });
                paramList.Add(param);
                newEntry.SetParams(paramList);
                ushort[] Ereig = new ushort[0];
                newEntry.SetEreig(Ereig);
                eventResetList.addEntry(newEntry);

                //CLOSE-LISTE
                newEntry = new Entry();
                newEntry.SetFunktion((int)Entry.Functions.SIG_SWITCHREL);
                paramList = new List<Parameter>();
                param = new Parameter(ParamTypeEnum.U16Word);
                param.SetValue((ushort)((actor.timeout << 8) | (((actor.outputId - 1) * 10)+1)));
                paramList.Add(param);
                param = new Parameter(ParamTypeEnum.U16List);
                param.SetValue(new ushort[] { (ushort)(((actor.module.canId == canId) ? 0 : (actor.module.canId << 8)) + actor.module.id) });
                paramList.Add(param);
                newEntry.SetParams(paramList);
                Ereig = new ushort[0];
                newEntry.SetEreig(Ereig);
                eventCloseList.addEntry(newEntry);
            }
        }

        /// <summary>
        /// Rain and wind each get one weather list covering all sensors of that type and one set of
        /// follow-up lists. KNX sensors get a separate weather list per sensor id, with that id's
        /// rain and wind matches passed as the two lists, so slots 1 to 3 show which kinds matched.
        /// Only that id and the group marker go into its IOM entry.
        /// </summary>
        private static void insertWeatherEvent(Entry.Functions eventType, ushort iomType, ushort groupId, byte localCanID, EventGroupModel.Weather group, ref List<EventList> eventlists)
        {
            EventList newEvent;
            int eventIndex = 0;
            List<ushort> sensorList = new List<ushort>();

            switch (eventType)
            {
                case Entry.Functions.WM_E_TASTEN:
                    // Create new Weather  Event list
                    newEvent = getWeatherEvent(eventType, ListHelper.getNextFreeNumber(eventlists), ListHelper.getSensorsIds(group, localCanID, new Type[] {typeof(RainSensor)}), null);
                    eventlists.Add(newEvent);
                    // eventIndex is the number the weather list was created with, and the IOM
                    // entry points to it.
                    eventIndex = newEvent.GetIndex();

                    // Insert into other event lists
                    sensorList = ListHelper.getSensorsIds(group, localCanID, new Type[] { typeof(RainSensor)});
                    insertIntoEventlist(localCanID, ref sensorList, group, groupId, iomType, eventIndex, ref eventlists);
                    break;
                case Entry.Functions.WM_E_ANALOG:

                    // Create new Weather Event list
                    newEvent = getWeatherEvent(eventType, ListHelper.getNextFreeNumber(eventlists), ListHelper.getSensorsIds(group, localCanID, new Type[] { typeof(WindSensor) }), null);
                    eventlists.Add(newEvent);
                    eventIndex = newEvent.GetIndex();

                    // Insert into other event lists
                    sensorList = ListHelper.getSensorsIds(group, localCanID, new Type[] { typeof(WindSensor) });
                    insertIntoEventlist(localCanID, ref sensorList, group, groupId, iomType, eventIndex, ref eventlists);
                    break;
                case Entry.Functions.BM_E_WIND_REGEN:
                    foreach (ushort id in ListHelper.getSensorsIds(group, localCanID, new Type[] { typeof(KNXRainSensor), typeof(KNXWindSensor) }))
                    {
                        // Create new Weather Event list
                        newEvent = getWeatherEvent(eventType, ListHelper.getNextFreeNumber(eventlists), ListHelper.getSensorsFromId(id, group, localCanID, new Type[] { typeof(KNXRainSensor) }), ListHelper.getSensorsFromId(id, group, localCanID, new Type[] { typeof(KNXWindSensor) }));
                        eventlists.Add(newEvent);
                        eventIndex = newEvent.GetIndex();

                        // Insert into other event lists
                        sensorList = new List<ushort>() { id};
                        insertIntoEventlist(localCanID, ref sensorList, group, groupId, iomType, eventIndex, ref eventlists);
                    }
                    break;
            }
        }
    }
}
