/*
 * Rebuilds weather event groups from decoded event lists. detectGroups scans event list 1 for jump
 * entries, follows each to its target list and recognises two layouts. One has a target that
 * begins with a WM_E_TASTEN or WM_E_ANALOG entry; the other is marked by parameter 128 with no
 * group id, and its target begins with PFAD_START. For either, it gathers sensors, then actors,
 * closing values and priority from DM_LUEFTUNG entries, then names from groupTexts, adding the
 * group only if a group index was found. removeKnxPartsFromWetter turns KNX send commands into
 * sensors and deletes their jump entries from list 1.
 */
using JALBETIA.HardwareLayer.Bulk.Models;
using JALBETIA.ManagerLayer.Models.EventGroups;
using JALBETIA.ManagerLayer.Models.Modules;
using JALBETIA.ManagerLayer.Models.Sensors;
using JALBETIALIB.Konfig;
using System;
using System.Collections;
using System.Collections.Generic;

namespace JALBETIA.HardwareLayer.Bulk.Decompile
{
    /// <summary>
    /// Holds no state; every member is static.
    /// </summary>
    class Weather
    {
        /// <summary>
        /// Detecting WeatherGroups
        /// </summary>
        /// <param name="eventGroups">Eventgroups</param>
        /// <param name="eventLists">Eventlists</param>
        /// <param name="modules">Modules</param>
        /// <param name="groupTexts">Texts</param>
        public static void detectGroups(ref List<ManagerLayer.Models.EventGroups.EventGroupModel> eventGroups, List<EventList> eventLists, Dictionary<int, List<ManagerLayer.Models.Modules.StandardModuleModel>> modules, Hashtable groupTexts, int localCanId)
        {


            // Only list 1 is searched for group starts.
            EventList eventList = ListHelper.getEventListByIndex(1, eventLists);
            // i counts groups already added and forms the "W" + i text key below.
            int i = 0;
            foreach (Entry entry in eventList.getEntries())
            {
                // Candidates are jumps with both parameters set, a U16 first parameter and a
                // non-zero first target list.
                if (entry.GetFunktion() == Entry.Functions.sprungstart && entry.GetParam(0) != null && entry.GetParam(1) != null && entry.GetEreignisListe().Length > 0 && entry.GetEreignisListe()[0] != 0 && entry.GetParam(0).GetType() == ParamTypeEnum.U16)
                {
                    // The first entry of the target list decides which layout applies.
                    Entry entry1 = ListHelper.getEventListByIndex(entry.GetEreignisListe()[0], eventLists).GetEintrag(0);

                    // Create a weather group
                    EventGroupModel.Weather weatherGroup = new EventGroupModel.Weather("");
                    // groupIndex stays 0 unless a parameter word carries the group-identifier
                    // bits; a group still at 0 at the end is not added.
                    ushort groupIndex = 0;

                    if (entry1 != null && (entry1.GetFunktion() == Entry.Functions.WM_E_TASTEN || entry1.GetFunktion() == Entry.Functions.WM_E_ANALOG))
                    {

                        // Detect Groups
                        foreach (ushort paramValue in (ushort[])entry.GetParam(1).GetValue())
                        {
                            // The low 9 bits give the index, and the last marked word wins; a
                            // marked word whose low bits are 0x00C gives group 12.
                            if ((paramValue & BulkEnums.GROUP_IDENTIFIER) == BulkEnums.GROUP_IDENTIFIER)
                            {
                                groupIndex = (ushort)(paramValue & 0x1FF);
                            }
                        }

                        //IMK
                        var knxRains = new List<IAuSensorActor>();
                        // Each IMK module replaces knxRains, so only the last IMK module on this
                        // CAN id contributes KNX sensors.
                        foreach (StandardModuleModel module in modules[localCanId])
                        {
                            if (module.type == StandardModuleModel.ModuleType.IMK)
                            {
                                // The KNX id passed is the low byte of the last parameter word
                                // above 0xFF.
                                knxRains = removeKnxPartsFromWetter(rightExtendedLocalKNXWetterID((ushort[])entry.GetParam(1).GetValue()), eventLists, module);
                            }
                        }

                        foreach (IAuSensorActor knxSensor in knxRains)
                        {
                            weatherGroup.addSensor(knxSensor);
                        }

                        // Add rain and wind sensors
                        foreach (int id in ListHelper.cleanSensorList(entry.GetParam(1).GetValueAsList(), modules[localCanId]))
                        {
                            // A WM_E_TASTEN start yields rain sensors and a WM_E_ANALOG start
                            // yields wind sensors for the same cleaned id list.
                            if(entry1.GetFunktion() == Entry.Functions.WM_E_TASTEN)
                            {
                                weatherGroup.addSensor(new RainSensor(ListHelper.getModuleById(modules[localCanId], (ushort)id)));
                            }else
                            if(entry1.GetFunktion() == Entry.Functions.WM_E_ANALOG)
                            {
                                weatherGroup.addSensor(new WindSensor(ListHelper.getModuleById(modules[localCanId], (ushort)id)));
                            }
                            
                        }

                        // Add actors and config
                        EventList eventList1 = ListHelper.getEventListByIndex(entry1.GetEreignisListe()[1], eventLists);

                        // When no list exists for target index 1, target index 2 is used instead.
                        if(eventList1 == null)
                        {
                            eventList1 = ListHelper.getEventListByIndex(entry1.GetEreignisListe()[2], eventLists);
                        }

                        foreach (Entry entry2 in eventList1.getEntries())
                        {
                            List<IAuSensorActor> actorList = new List<IAuSensorActor>();

                            switch (entry2.GetFunktion())
                            {
                                // DM_LUEFTUNG carries the close time in parameter 0, the priority
                                // in parameter 1 and the actor list in parameter 2.
                                case Entry.Functions.DM_LUEFTUNG:
                                    actorList = ListHelper.convertListToActors(entry2.GetParam(2).GetValueAsList(), modules, localCanId, ManagerLayer.Controllers.EventGroups.EventGroupController.Type.WEATHER);

                                    // Values above 2 pack two settings: the high byte is the speed
                                    // and the low byte is the streak plus 128; 0x0596 gives speed
                                    // 5 and streak 0x96 - 128 = 22.
                                    if((ushort)entry2.GetParam(0).GetValue() > 2)
                                    {
                                        ushort closeTime = (ushort)entry2.GetParam(0).GetValue();
                                        weatherGroup.closeingSpeed = (decimal)(byte)(closeTime >> 8);
                                        weatherGroup.closeingStreak = (decimal)(byte)((closeTime & 0xFF) - 128);
                                    }

                                    foreach (var actor in actorList)
                                    {
                                        // In this layout SimpleRelaisActor instances are not added
                                        // to the group's actors.
                                        if (!(actor is ManagerLayer.Models.Actors.SimpleRelaisActor))
                                        {
                                            weatherGroup.addActor(actor);
                                        }
                                    }
                                    
                                    // Set for each DM_LUEFTUNG entry, so the last one wins; it is
                                    // reduced to 4 bits at the end.
                                    weatherGroup.priority = (decimal)(ushort)entry2.GetParam(1).GetValue();
                                    break;

                                default:
                                    break;
                            }
                          
                        }

                     


                        ListHelper.extractSignalRelais(weatherGroup, eventList1, modules, localCanId, ManagerLayer.Controllers.EventGroups.EventGroupController.Type.WEATHER);
                    }
                    else if ((ushort)entry.GetParam(0).GetValue() == 128 && !hasGroupId((ushort[])entry.GetParam(1).GetValue()) && entry1 != null && entry1.GetFunktionAsInt() == (int)Entry.Functions.PFAD_START)
                    {
                        weatherGroup = new EventGroupModel.Weather("");

                        // Detect Groups
                        foreach (ushort paramValue in (ushort[])entry.GetParam(1).GetValue())
                        {
                            if ((paramValue & BulkEnums.GROUP_IDENTIFIER) == BulkEnums.GROUP_IDENTIFIER)
                            {
                                groupIndex = (ushort)(paramValue & 0x1FF);
                            }
                        }

                        // Here the sensor ids come from the PFAD_START entry's parameter 0, not
                        // from the jump.
                        List<int> sensorIds = (List<int>)entry1.GetParam(0).GetValueAsList();
                        sensorIds = ListHelper.cleanSensorList(sensorIds, modules[localCanId]);

                        // Add rain and wind sensors
                        ushort[] events = (ushort[])entry1.GetEreignisListe();
                        int eventCountOffset = 0;

                        // A non-zero event 1 marks a rain branch; each module whose id is in the
                        // cleaned list contributes its weather rain sensor.
                        if (events[1] > 0)
                        {
                            foreach (int id in sensorIds)
                            {
                                foreach (StandardModuleModel module in modules[localCanId])
                                {
                                    if (module.id == id)
                                    {
                                        weatherGroup.addSensor(module.getSensor(ManagerLayer.Controllers.EventGroups.EventGroupController.Type.WEATHER, AuSensorActorType.RAIN));
                                    }
                                }
                            }

                            eventCountOffset++;
                        }

                        if (events[2] > 0)
                        {
                            foreach (int id in sensorIds)
                            {
                                foreach (StandardModuleModel module in modules[localCanId])
                                {
                                    if (module.id == id)
                                    {
                                        weatherGroup.addSensor(module.getSensor(ManagerLayer.Controllers.EventGroups.EventGroupController.Type.WEATHER, AuSensorActorType.WIND));
                                    }
                                }
                            }

                            // Wind adds 2, so the offset indexes the target that holds the
                            // actions: rain only gives 1, wind only 2, both 3, neither 0.
                            eventCountOffset++;
                            eventCountOffset++;
                        }

                        // Add actors and config
                        EventList eventList1 = ListHelper.getEventListByIndex(entry1.GetEreignisListe()[eventCountOffset], eventLists);

                        for (int k = 0; k < eventList1.getEntries().Count; k++)
                        {
                            Entry entry2 = eventList1.getEntries()[k];
                            List<IAuSensorActor> actorList = new List<IAuSensorActor>();

                            switch (entry2.GetFunktion())
                            {
                                case Entry.Functions.DM_LUEFTUNG:
                                    actorList = ListHelper.convertListToActors(entry2.GetParam(2).GetValueAsList(), modules, localCanId, ManagerLayer.Controllers.EventGroups.EventGroupController.Type.WEATHER);

                                    if ((ushort)entry2.GetParam(0).GetValue() > 2)
                                    {
                                        ushort closeTime = (ushort)entry2.GetParam(0).GetValue();
                                        weatherGroup.closeingSpeed = (decimal)(byte)(closeTime >> 8);
                                        weatherGroup.closeingStreak = (decimal)(byte)((closeTime & 0xFF) - 128);
                                    }

                                    // Unlike the first layout, every converted actor is added,
                                    // relay actors included, and extractSignalRelais runs once per
                                    // DM_LUEFTUNG entry.
                                    weatherGroup.actors.AddRange(actorList);
                                    weatherGroup.priority = (decimal)(ushort)entry2.GetParam(1).GetValue();

                                    ListHelper.extractSignalRelais(weatherGroup, eventList1, modules, localCanId, ManagerLayer.Controllers.EventGroups.EventGroupController.Type.WEATHER);
                                    break;

                                default:
                                    break;
                            }

                        }

                    }


                    // Only groups with a non-zero index are added, and only then does i advance.
                    if (groupIndex != 0)
                    {
                        // The key is looked up as a boxed UInt16, and Hashtable equality is
                        // type-sensitive, so a name stored under an Int32 key with the same number
                        // is not found here.
                        if (groupTexts.ContainsKey(groupIndex))
                        {
                            string names = groupTexts[groupIndex] as string;
                            if(names != null)
                            {
                                string[] name = names.Split(new char[] { '@' });
                                // The text must split on '@' into exactly two parts, name and
                                // description; otherwise the names are left unchanged.
                                if (name.Length == 2)
                                {
                                    weatherGroup.name = name[0];
                                    weatherGroup.description = name[1];
                                }
                            }
                        }
                        else
                        {
                            string names = null;
                            // Fallback keys are tried in order: "W" plus the number of groups
                            // added so far, then "ÜW" plus the group index. These texts separate
                            // name and description with " ||| ", and parts beyond the second are
                            // ignored; "North ||| Awning" gives the name "North".
                            if (groupTexts.ContainsKey("W" + i))
                            {
                                names = groupTexts["W" + i] as string;
                            }else
                            if (groupTexts.ContainsKey("ÜW" + groupIndex))
                            {
                                names = groupTexts["ÜW" + groupIndex] as string;
                            }

                            if(names != null)
                            {
                                string[] name = names.Split(new String[] { " ||| " }, StringSplitOptions.None);
                                if (name.Length > 1)
                                {
                                    weatherGroup.name = name[0];
                                    weatherGroup.description = name[1];
                                }
                            }                           
                        }

                        // Keeps only the low 4 bits, so a priority of 0x23 becomes 3.
                        weatherGroup.priority = (int)weatherGroup.priority & 0x0F;

                        weatherGroup.groupId = groupIndex;
                        eventGroups.Add(weatherGroup);
                        i++;
                    }
                }
            }
        }

        /// <summary>
        /// Find if the Entryparams contain a groupId
        /// </summary>
        /// <param name="ids"></param>
        /// <returns>Contains it or not</returns>
        public static bool hasGroupId(ushort[] ids)
        {
            // True when any word has high byte 0xFF, that is a value from 0xFF00 to 0xFFFF;
            // [0x0107, 0xFF03] gives true and an empty array gives false.
            bool hasGroupId = false;
            foreach (ushort id in ids)
            {
                if ((id >> 8) == 0xFF)
                {
                    hasGroupId = true;
                }
            }

            return hasGroupId;
        }

        /// <summary>
        /// Filtert die KNX-Bestandteile der Wettergruppe heraus und entfernt die zugehörigen Einträge
        /// aus der Eventlist, um Ausführungen zu vermeiden.
        /// </summary>
        /// <returns>Gefundene KNX-Sensoren</returns>
        public static List<IAuSensorActor> removeKnxPartsFromWetter(int id, List<EventList> eventlists, StandardModuleModel module)
        {
            var sensors = new List<IAuSensorActor>();

            // List 1 is changed in place: each matching jump entry is removed, so later scans of
            // that list no longer see it.
            EventList eventList = ListHelper.getEventListByIndex(1, eventlists);

            for (int i = 0; i < eventList.getEntries().Count; i++)
            {
                Entry entry = eventList.GetEintrag(i);

                // A matching jump has a U16 parameter 0 equal to 4, a first target other than list
                // 1, and the same KNX id as id.
                if (entry.GetFunktionAsInt() == (int)Entry.Functions.sprungstart && entry.GetParam(0).GetType() == ParamTypeEnum.U16 && (ushort)entry.GetParam(0).GetValue() == 4 && entry.GetEreignisListe()[0] != 1 &&
                   rightExtendedLocalKNXWetterID((ushort[])entry.GetParam(1).GetValue()) == id)
                {
                    EventList eventListInput = ListHelper.getEventListByIndex(entry.GetEreignisListe()[0], eventlists);

                    for (int j = 0; j < eventListInput.getEntries().Count; j++)
                    {
                        Entry entryInput = eventListInput.getEntries()[j];

                        switch (entryInput.GetFunktionAsInt())
                        {
                            case (int)Entry.Functions.SENDEBEFEHL:
                                // Each SENDEBEFEHL in the target list becomes a notification-relay
                                // KNX sensor built from its parameter 0; other entries are
                                // ignored.
                                KnxSensor sensor = new KnxSensor(module, (ushort)entryInput.GetParam(0).GetValue(), ManagerLayer.Controllers.EventGroups.EventGroupController.Type.WEATHER, KnxSensor.Type.NOTIFICATION_RELAIS);
                                sensors.Add(sensor);
                                break;

                            default:
                                break;
                        }

                    }

                    eventList.RemoveEintrag(entry);
                }
            }

            return sensors;
        }

        /// <summary>
        /// Returns the low byte of the last parameter word above 0xFF, or 0 when none exceeds 0xFF;
        /// [0x0003, 0xFF12, 0x0107] gives 0x07.
        /// </summary>
        public static byte rightExtendedLocalKNXWetterID(ushort[] ids)
        {
            byte id = 0;

            foreach (ushort extendedID in ids)
            {
                if (extendedID > 0xFF)
                {
                    id = (byte)(extendedID & 0xFF);
                }
            }

            return id;
        }
    }
}
