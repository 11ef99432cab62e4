/*
 * Compiles vent-group models into numbered event lists of entries. Each entry carries a function
 * code, typed parameters and an array of the event-list indexes it targets. insertGroup builds one
 * group's evaluation list and its open, close and spare action lists, then fills them with drive,
 * relay, LED, delay and reset-button entries. insertSurveillance then adds fault-watch lists for
 * drive and smoke modules. Both work on the caller's eventlists, and eventlists[0] receives
 * top-level entries such as IOM_EVENT and DELAYSTART. insertSurveillance must run after the groups
 * are inserted, because saveSMSurveillance only finds evaluation lists that already exist.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JALBETIA.HardwareLayer.Bulk;
using JALBETIA.HardwareLayer.Bulk.Models;
using JALBETIA.ManagerLayer;
using JALBETIA.ManagerLayer.Controllers.EventGroups;
using JALBETIA.ManagerLayer.Models.Actors;
using JALBETIA.ManagerLayer.Models.EventGroups;
using JALBETIA.ManagerLayer.Models.Modules;
using JALBETIA.ManagerLayer.Models.Sensors;
using JALBETIALIB.Konfig;
using System.Reflection;


namespace JALBETIA.HardwareLayer.Bulk.Compile
{
    /// <summary>
    /// SHEV has no fields of its own. Outside its arguments it only touches the timer pool behind
    /// TimerManager, and every list it builds or edits lives in the eventlists the caller passes
    /// in.
    /// </summary>
    static class SHEV
    {
        /// <summary>
        /// Compiles one vent group into event lists. configurations must hold an entry for
        /// localCanId, or its indexer throws KeyNotFoundException, and groupTexts must not already
        /// hold this groupId. Local module ids appear as their plain id, remote ones as (canId
        /// &lt;&lt; 8) + id. The steps run in a fixed order: the lists are created, entries are
        /// added, and then the delay step moves finished action entries behind timers. An entry
        /// added to an action list after that step is not moved behind a timer.
        /// </summary>
        public static void insertGroup(EventGroupModel.SHEV shevGroup, List<EventList> eventlists, Dictionary<byte, Configuration> configurations, ref Hashtable groupTexts, Hashtable moduleHash, byte localCanId)
        {
            // Create MetaSHEVGroup
            MetaSHEVGroup group = new MetaSHEVGroup(shevGroup);

            // Create new Evaluation EventList
            Models.Entry newSeEntry = getNewSHEVGroupEntry(ref group, ref eventlists);

            // Define reserved Groupbit for SHEV
            int groupBit = group.mGroup.groupId;

            // Get Sensors from SmokeExtractionVent group
            List<ushort> groupSensors = ListHelper.getSensorsIds(group.mGroup, localCanId);

            // Add group identifier
            groupSensors.Add((ushort)(BulkEnums.GROUP_IDENTIFIER | groupBit));

            // Hashtable.Add throws ArgumentException on a duplicate key, so two groups with the
            // same groupId cannot share one groupTexts table. The stored text is the name and the
            // description joined by '@'.
            groupTexts.Add(groupBit, shevGroup.name + "@" + shevGroup.description);

            // Set Evaluation EventList parameters
            newSeEntry.SetParams(new List<Models.Parameter>()
            {
                new Parameter(ParamTypeEnum.U16Word, (ushort)8),
                new Parameter(ParamTypeEnum.U16List, groupSensors.ToArray())
            });

            // smkre2 collects the CM and SM modules of this group whose relay trigger option
            // converts to 2. It becomes the module list of every CSM_MELDERELAIS entry the group
            // gets. Convert.ToInt16 throws FormatException on a string that is not a number.
            List<ushort> smkre2 = new List<ushort>();
            // Write eventual smoke detectors 2 [sensors] in model
            foreach (KeyValuePair<byte, Configuration> item in configurations)
            {
                // Every configuration is scanned, but the match is against groupSensors, which
                // hold local ids as plain values. Remote modules are matched by their global id.
                foreach (StandardModuleModel module in item.Value.modules)
                {
                    // Check if Module belongs to group 
                    if (groupSensors.Contains((module.canId == localCanId) ? (ushort)module.id : (ushort)((module.canId << 8) + module.id)))
                    {
                        // Check if CM or SM
                        if (module.type == StandardModuleModel.ModuleType.CM || module.type == StandardModuleModel.ModuleType.SM)
                        {
                            // Check if Module has RELAIS_TRIGGER OPTION == Smoke Alarm
                            if (System.Convert.ToInt16(module.specificValues[ConfigItems.MODULE.CM_NOTIFICATION_RELAIS_TRIGGER]) == 2)
                            {
                                // Uses the same id form as groupSensors so that the lists can be
                                // compared. With localCanId 1, a module with canId 1 and id 4
                                // gives 4, and a module with canId 3 and id 4 gives (3 << 8) + 4 =
                                // 772.
                                smkre2.Add((module.canId == localCanId) ? module.id : (UInt16)((module.canId << 8) + module.id));
                            }
                        }
                    }
                }
            }

            #region SHEVbehaviour

            // Get Evaluation List from Group
            EventList actionListEvaluation = ListHelper.getEventListByIndex(group.mEvaluationIndex, eventlists);

            ushort smokeListOpen = 0;
            ushort smokeListClose = 0;

            // With the direction inverted the two lists swap roles, so every entry below that
            // points at smokeListOpen or smokeListClose follows the group's direction without
            // further checks. Example: with open list 12, close list 13 and an inverted group,
            // smokeListOpen is 13 and smokeListClose is 12.
            smokeListOpen = group.mGroup.isDirectionInverted ? group.mActionListSHEVClose : group.mActionListSHEVOpen;
            smokeListClose = group.mGroup.isDirectionInverted ? group.mActionListSHEVOpen : group.mActionListSHEVClose;


            List<ushort> smokeOf10secoverride = new List<ushort>();
            // This list's count acts as a switch below. When it is above zero, the spare list is
            // wired into SM_E_ANALOG, the STOP word of DM_RWA_NOTZU becomes 1, open relays are
            // dropped for inverted groups, and the spare list gets its own DM_RWA_NOTZU. The list
            // also feeds the LED entries, which localize it in place.
            smokeOf10secoverride = configurations[localCanId].getModulesWithOptionEnabled(group.mGroup.getSensorsIdsByModuleType(StandardModuleModel.ModuleType.CM, StandardModuleModel.ModuleType.SM), ConfigItems.MODULE.CM_SHEV_10_SEC_OVERRIDE);

            //Find Entry with SM_E_ANALOG function
            Models.Entry smEntry = actionListEvaluation?.getFirstEntryWithFunction(Models.Entry.Functions.SM_E_ANALOG);

            // The breaking-glass sensors become the only parameter of the SM_E_ANALOG entry below.
            List<ushort> brokenGlasSensors = ListHelper.getSensorsIds(group.mGroup, localCanId, typeof(BreakingGlassUnitOpenSensor));

            // smEntry is the SM_E_ANALOG entry that getNewSHEVGroupEntry placed in the fresh
            // evaluation list. SetParams replaces its whole parameter list.
            smEntry.SetParams(new List<Models.Parameter>()
            {
                new Parameter(ParamTypeEnum.U16List, brokenGlasSensors.ToArray()), // [sensors] DM EREIG
            });

            // Three targets: the set list, the reset list, and the spare list only when some
            // sensor has the 10-second override, else 0. Example: with lists 12, 13 and 14 and one
            // override sensor this gives {12, 13, 14}, or {13, 12, 14} when inverted.
            smEntry.SetEreig(new ushort[] { smokeListOpen, smokeListClose, ((smokeOf10secoverride.Count > 0) ? group.mActionListSHEVUnused : (ushort)0), });

            List<ushort> used = new List<ushort>();
            // Only module.id is taken, so each detector-one sensor appears by its bare id, with no
            // canId in the high byte.
            foreach (IAuSensorActor actor in group.mGroup.getSensorsFromType(localCanId, AuSensorActorType.SMOKE_DETECTOR_ONE))
            {
                used.Add((ushort)(actor.module.id));
            }

            //Add open ausfuehrungen smokedetector one
            if (used.Count > 0)
            {
                // The detector-one entry holds the sensor list, priority 2 and two further words,
                // with targets {set, 0, set, reset}. It is added only when the group has at least
                // one such sensor.
                actionListEvaluation.addEntry(new Models.Entry(
                    Models.Entry.Functions.SM_RWA_NOTAUF,
                    new List<Parameter>()
                    {
                        new Parameter(ParamTypeEnum.U16List, used), // [sensors] DM EREIG
                        new Parameter(ParamTypeEnum.U16Word, (ushort)2), // Prio
                        new Parameter(ParamTypeEnum.U16Word, (ushort)0),  // Auszufuehrend
                        new Parameter(ParamTypeEnum.U16Word, (ushort)16)  // Quelle
                    },
                    new ushort[] { smokeListOpen, 0, smokeListOpen, smokeListClose }
                ));
            }

            // This SM_E_STOERUNG starts with five zero targets. Together with SM_E_ANALOG it marks
            // this list as a vent-group evaluation list. saveSMSurveillance searches for exactly
            // that pair and writes the five targets, so removing either entry leaves the group
            // without smoke fault lists.
            actionListEvaluation.addEntry(new Models.Entry(
                Models.Entry.Functions.SM_E_STOERUNG,
                new List<Parameter>()
                {
                    new Parameter(ParamTypeEnum.U16List, new ushort[] { 248 }),
                },
                new ushort[5]
            ));

            //Add close ausfuehrungen smokedetector two
            used = new List<ushort>();
            foreach (IAuSensorActor actor in group.mGroup.getSensorsFromType(localCanId, AuSensorActorType.SMOKE_DETECTOR_TWO))
            {
                used.Add((ushort)(actor.module.id));
            }

            if (used.Count > 0)
            {
                // Same shape as the detector-one entry, but with priority 3 and targets {0, set,
                // set, reset}, so its first two targets are swapped.
                actionListEvaluation.addEntry(new Models.Entry(
                    Models.Entry.Functions.SM_RWA_NOTAUF,
                    new List<Parameter>()
                    {
                        new Parameter(ParamTypeEnum.U16List, used), // [sensors] DM EREIG
                        new Parameter(ParamTypeEnum.U16Word, (ushort)3), // Prio
                        new Parameter(ParamTypeEnum.U16Word, (ushort)0),  // Auszufuehrend
                        new Parameter(ParamTypeEnum.U16Word, (ushort)16)  // Quelle
                    },
                    new ushort[] { 0, smokeListOpen, smokeListOpen, smokeListClose }
                ));
            }


            //Add NOTAUF-ZU ausfuehrungen for surveillance
            List<ushort> dmSurveillance = ListHelper.getSensorsIds(group.mGroup, localCanId, typeof(DriveLineFailureSensor));
            // The set and reset list indexes passed here already follow the inverted direction.
            if (dmSurveillance.Count > 0)
                insertDMSurveillance(smokeListOpen, smokeListClose, dmSurveillance, eventlists);

            // Set Relais for activation 
            EventList actionListOpen = ListHelper.getEventListByIndex(group.mActionListSHEVOpen, eventlists);
            ushort[] openRelays = new ushort[] { };

            // These are the global CM/SM sensor ids of the group. The same List instance is later
            // handed to the LED calls, which rewrite local entries to their low byte in place.
            List<ushort> watchers = group.mGroup.getSensorsIdsByModuleTypeGlobalized(StandardModuleModel.ModuleType.CM, StandardModuleModel.ModuleType.SM);

            // The open list switches the drive relays only when it performs an allowed action: set
            // alarm when not inverted, reset alarm when inverted. Example: an inverted group with
            // isCanResetAlarm true and isCanSetAlarm false gets its actor ids here, while
            // closeRelays below stays empty.
            if ((group.mGroup.isDirectionInverted && group.mGroup.isCanResetAlarm) || (!group.mGroup.isDirectionInverted && group.mGroup.isCanSetAlarm))
            {
                openRelays = ListHelper.getActorsIds(group.mGroup, localCanId).ToArray();
            }

            // DM_RWA_NOTAUF words: STOP is 1 for inverted groups, followed by the group priority.
            // The relay list is empty for an inverted group that has drive surveillance sensors or
            // 10-second override sensors.
            actionListOpen.addEntry(new Models.Entry(Models.Entry.Functions.DM_RWA_NOTAUF,
            new List<Parameter>()
            {
                    new Parameter(ParamTypeEnum.U16Word, group.mGroup.isDirectionInverted ? (ushort)1 : (ushort)0), // STOP AUEZU
                    new Parameter(ParamTypeEnum.U16Word, (ushort)group.mGroup.priority),
                    new Parameter(ParamTypeEnum.U16List, ((group.mGroup.isDirectionInverted && (dmSurveillance.Count > 0 || smokeOf10secoverride.Count > 0)) ? new ushort[] { } : openRelays))
            }));

            // Add SM-RELAIS
            actionListOpen.addEntry(new Models.Entry(Models.Entry.Functions.CSM_MELDERELAIS,
            new List<Parameter>()
            {
                    new Parameter(ParamTypeEnum.U16Word, group.mGroup.isDirectionInverted ? (ushort)0 : (ushort)1), // AUF
                    new Parameter(ParamTypeEnum.U16Word, (ushort)0), // FixierungReset
                    new Parameter(ParamTypeEnum.U16List, smkre2.ToArray()), // [MODULKENNUNGEN]
            }));

            // Set close relays
            EventList actionListClose = ListHelper.getEventListByIndex(group.mActionListSHEVClose, eventlists);
            ushort[] closeRelays = new ushort[] { };

            // This mirrors the open-side rule: the close list switches relays for reset alarm when
            // not inverted, and for set alarm when inverted.
            if ((!group.mGroup.isDirectionInverted && group.mGroup.isCanResetAlarm) || (group.mGroup.isDirectionInverted && group.mGroup.isCanSetAlarm))
            {
                closeRelays = ListHelper.getActorsIds(group.mGroup, localCanId).ToArray();
            }

            // DM_RWA_NOTZU is used when the group closes on reset, or when the group is inverted
            // and the close list performs set alarm. Otherwise the close list only gets
            // DM_RESET_ALARMSTATE for the same relays. The STOP word is 1 for inverted groups or
            // when any 10-second override sensor exists.
            if (group.mGroup.isClosedWhenReset || (group.mGroup.isDirectionInverted && group.mGroup.isCanSetAlarm))
            {
                actionListClose.addEntry(new Models.Entry(Models.Entry.Functions.DM_RWA_NOTZU,
                new List<Parameter>()
                {
                        new Parameter(ParamTypeEnum.U16Word, group.mGroup.isDirectionInverted || smokeOf10secoverride.Count > 0 ? (ushort)1 : (ushort)0), // STOP AUEZU
                        new Parameter(ParamTypeEnum.U16Word, (ushort)group.mGroup.priority),
                        new Parameter(ParamTypeEnum.U16List, closeRelays)
                }));
            }
            else
            {
                actionListClose.addEntry(new Models.Entry(Models.Entry.Functions.DM_RESET_ALARMSTATE,
                new List<Parameter>()
                {
                        new Parameter(ParamTypeEnum.U16Word, (ushort)group.mGroup.priority),
                        new Parameter(ParamTypeEnum.U16List, closeRelays)
                }));
            }

            // The smkReRelais step further down rewrites this entry's parameters, and that step
            // adds such an entry when isCanResetAlarm is false.
            if (group.mGroup.isCanResetAlarm)
            {
                actionListClose.addEntry(new Models.Entry(Models.Entry.Functions.CSM_MELDERELAIS,
                new List<Parameter>()
                {
                        new Parameter(ParamTypeEnum.U16Word, group.mGroup.isDirectionInverted ? (ushort)1 : (ushort)0), // Zu
                        new Parameter(ParamTypeEnum.U16Word, (ushort)1), // FixierungReset
                        new Parameter(ParamTypeEnum.U16List, smkre2.ToArray()), // [MODULKENNUNGEN]
                }));
            }

            // Reset Melderlinie if activated in configps.
            List<ushort> crmd = configurations[localCanId].getModulesWithOptionEnabled(ListHelper.getSensorsIds(group.mGroup, localCanId), ConfigItems.MODULE.CM_SHEV_RESET_SMDL_ON_RESET);
            // crmd holds the local group sensors that have the line-reset option. The reset entry
            // goes into whichever list performs reset alarm: the close list normally, the open
            // list for inverted groups. No entry is added when the group may not reset.
            if (crmd.Count > 0 && group.mGroup.isCanResetAlarm)
                ((group.mGroup.isDirectionInverted ? actionListOpen : actionListClose)).addEntry(new Models.Entry(Models.Entry.Functions.CSM_MELDELINE_RESET,
                new List<Parameter>()
                {
                        new Parameter(ParamTypeEnum.U16Word, (ushort)0), // Zu
                        new Parameter(ParamTypeEnum.U16Word, (ushort)0), // FixierungReset
                        new Parameter(ParamTypeEnum.U16List, crmd.ToArray()), // [MODULKENNUNGEN]
                }));

            // Create lonely Ausfuehrung
            if (smokeOf10secoverride.Count > 0)
            {
                // The spare list gets one DM_RWA_NOTZU for all group actors, whatever the set and
                // reset flags say. It is built under the same condition that makes SM_E_ANALOG
                // target this list.
                EventList unused = ListHelper.getEventListByIndex(group.mActionListSHEVUnused, eventlists);
                unused.addEntry(new Models.Entry(Models.Entry.Functions.DM_RWA_NOTZU,
                new List<Parameter>()
                {
                        new Parameter(ParamTypeEnum.U16Word, (ushort)0), // Spezialbehandlung
                        new Parameter(ParamTypeEnum.U16Word, (ushort)group.mGroup.priority),
                        new Parameter(ParamTypeEnum.U16List, ListHelper.getActorsIds(group.mGroup, localCanId))
                }));
            }
            #endregion

            #region SetModulleds

            // Set MODULE-LEDS [NOT AUF ZU]
            List<ushort> allSensorsFromSmcmOfGroup = ListHelper.convertToUInt16List(configurations[localCanId].getSensorsOfModuleType(group.mGroup, StandardModuleModel.ModuleType.CM, StandardModuleModel.ModuleType.SM));
            // From here the LED calls use watchers, the global CM/SM ids. They share one List, so
            // later calls see the in-place localization done by the first call.
            allSensorsFromSmcmOfGroup = watchers;
            // Each call writes two SM_SET_LED_NOT_AUF_ZU entries, one with word opt and one with
            // 256 | opt. Not inverted: the open list gets 1 and 257, the spare list 512 and 768,
            // and the close list 0 and 256. Inverted swaps the 0 and 1 values and the flags. The
            // module lists are empty when the matching flag is false.
            if (group.mGroup.isDirectionInverted)
            {
                Add_SetLedNotAufZuifNeeded(group.mActionListSHEVOpen, 0, allSensorsFromSmcmOfGroup, new List<ushort>(), eventlists, group.mGroup.isCanResetAlarm, localCanId);
                // smokeOf10secoverride is passed as UsedMods here and localized in place. The
                // close-list call that follows therefore receives it with local ids as
                // Used10SecMods.
                Add_SetLedNotAufZuifNeeded(group.mActionListSHEVUnused, 512, smokeOf10secoverride, new List<ushort>(), eventlists, group.mGroup.isCanResetAlarm, localCanId);
                Add_SetLedNotAufZuifNeeded(group.mActionListSHEVClose, 1, allSensorsFromSmcmOfGroup, smokeOf10secoverride, eventlists, group.mGroup.isCanSetAlarm, localCanId);
            }
            else
            {
                Add_SetLedNotAufZuifNeeded(group.mActionListSHEVOpen, 1, allSensorsFromSmcmOfGroup, new List<ushort>(), eventlists, group.mGroup.isCanSetAlarm, localCanId);
                // The same in-place localization of smokeOf10secoverride happens here, before the
                // close call reads it.
                Add_SetLedNotAufZuifNeeded(group.mActionListSHEVUnused, 512, smokeOf10secoverride, new List<ushort>(), eventlists, group.mGroup.isCanSetAlarm, localCanId);
                Add_SetLedNotAufZuifNeeded(group.mActionListSHEVClose, 0, allSensorsFromSmcmOfGroup, smokeOf10secoverride, eventlists, group.mGroup.isCanResetAlarm, localCanId);
            }

            // The close list index is used whatever the direction. An existing CSM_MELDERELAIS is
            // reused, or else an empty one is added. After this step the list holds one such entry
            // with words (inverted ? 1 : 0, 1) and the smkre2 modules, even when isCanResetAlarm
            // is false.
            EventList smkReRelais = ListHelper.getEventListByIndex(group.mActionListSHEVClose, eventlists);
            Models.Entry ree;
            if (smkReRelais.ContriansFkt(Models.Entry.Functions.CSM_MELDERELAIS))
            {
                ree = smkReRelais.tryGet1stFktEintrag(Models.Entry.Functions.CSM_MELDERELAIS);
            }
            else
            {
                ree = new Models.Entry(Models.Entry.Functions.CSM_MELDERELAIS);
                smkReRelais.addEntry(ree);
            }

            ushort smk_mclm_set_clear = group.mGroup.isDirectionInverted ? (ushort)1 : (ushort)0;

            ree.SetFunktion(Models.Entry.Functions.CSM_MELDERELAIS);
            ree.SetParams(new List<Parameter>()
            {
                new Parameter(ParamTypeEnum.U16Word,smk_mclm_set_clear), // ZU
                new Parameter(ParamTypeEnum.U16Word, (ushort)1),
                new Parameter(ParamTypeEnum.U16List, smkre2.ToArray())
            });

            // Relay-actor switching goes into the set list (open, or close when inverted) when
            // isCanSetAlarm is true, and into the reset list when isCanResetAlarm is true.
            InsertSignalModulRelais(eventlists, group.mGroup.isDirectionInverted ? group.mActionListSHEVClose : group.mActionListSHEVOpen, group.mGroup.isDirectionInverted ? group.mActionListSHEVOpen : group.mActionListSHEVClose, group.mGroup.getActorsFromType(AuSensorActorType.RELAIS), group.mGroup.isCanSetAlarm, group.mGroup.isCanResetAlarm, !group.mGroup.isDirectionInverted, localCanId);
            #endregion


            // Insert SHEV Part of ManualOverride
            InsertOverrideSKPart2(moduleHash, group.mGroup, group.mGroup.isDirectionInverted ? actionListClose : actionListOpen, group.mGroup.isDirectionInverted ? actionListOpen : actionListClose);

            #region Delay handling

            // Here close names the set list: open normally, close when inverted. gs is its first
            // entry at this moment.
            EventList close = ListHelper.getEventListByIndex(group.mGroup.isDirectionInverted ? group.mActionListSHEVClose : group.mActionListSHEVOpen, eventlists);
            Models.Entry gs = close.GetEintrag(0);

            // -1 marks that no timer was taken. A timer comes from TimerManager only when
            // startDelay is positive, one for each direction the group may perform.
            int t = -1;
            int t2 = -1;

            if (group.mGroup.isCanSetAlarm && group.mGroup.startDelay > 0)
            {
                t = TimerManager.GetTimer();
            }

            if (group.mGroup.isCanResetAlarm && group.mGroup.startDelay > 0)
            {
                t2 = TimerManager.GetTimer();
            }

            // Example: startDelay 30 with both flags set takes timers A and B. The set list's
            // actions move behind a delay on A, and the list also gets a reset entry for B. The
            // reset list's actions move behind B, with a reset entry for A. If the group cannot
            // set, the set list is not delayed and only gets the reset entry for the reset timer.
            if (group.mGroup.startDelay > 0)
            {
                if (group.mGroup.isCanSetAlarm)
                {
                    if (t > -1)
                        DelayBrand(eventlists, group.mGroup, close, gs, t, t2);
                }
                else if (t2 > -1)
                {
                    close.addEntry(TimerManager.getResetTimer(t2));
                }
            }

            // Second pass over the reset list (close normally, open when inverted). It mirrors the
            // first pass with the two timers swapped.
            close = ListHelper.getEventListByIndex(group.mGroup.isDirectionInverted ? group.mActionListSHEVOpen : group.mActionListSHEVClose, eventlists);
            gs = close.GetEintrag(0);
            if (group.mGroup.startDelay > 0)
            {
                if (group.mGroup.isCanResetAlarm)
                {
                    if (t2 > -1)
                        DelayBrand(eventlists, group.mGroup, close, gs, t2, t);
                }
                else if (t > -1)
                {
                    close.addEntry(TimerManager.getResetTimer(t));
                }
            }
            #endregion

            // SHEV-Ende
            insertResetButtonBehaviour(configurations[localCanId], eventlists, group, actionListClose, actionListOpen);
        }

        /// <summary>
        /// Builds fault-watch lists for every module of the local configuration; configurations
        /// must contain localCanId. cmsmNotificationBehaviour holds the CM/SM ids allowed into
        /// relay entries, in global or local form. SM and CM modules are only collected here and
        /// written by saveSMSurveillance at the end. DM, DMX and IDM modules are written one by one
        /// through saveDMSurveillance.
        /// </summary>
        internal static void insertSurveillance(List<ushort> cmsmNotificationBehaviour, Dictionary<byte, Configuration> configurations, ref List<EventList> eventlists, byte localCanId)
        {
            //for each sensor from sensor model
            //get all sensors from all smkes that are using the sensor
            Dictionary<ushort, List<ushort>> smcmWatchers = new Dictionary<ushort, List<ushort>>();

            // cmsmReleais keeps local modules by low byte only, matching how the watchers are
            // stored. Example with localCanId 2: 0x0205 becomes 5, and 0x0305 stays 0x0305.
            List<ushort> cmsmReleais = new List<ushort>();

            foreach (ushort i in cmsmNotificationBehaviour)
            {
                cmsmReleais.Add((i >> 8 == localCanId) ? (ushort)(i & 255) : i);
            }

            // For each module, watchers collects without duplicates the CM/SM sensors of every
            // vent group, in any configuration, whose id list contains this module.
            foreach (StandardModuleModel sensor in configurations[localCanId].modules)
            {
                // Spell all switches associated with it
                List<ushort> watchers = new List<ushort>();

                foreach (KeyValuePair<byte, Configuration> item in configurations)
                {
                    foreach (EventGroupModel smoke in item.Value.getEventGroupModelsFromType(EventGroupController.Type.SHEV))
                    {
                        List<ushort> wtchrs = smoke.getSensorsIdsByModuleTypeGlobalized(StandardModuleModel.ModuleType.CM, StandardModuleModel.ModuleType.SM);

                        // A group matches when its id list holds this module's global id, built
                        // from the local canId, e.g. canId 2 and id 7 give 0x0207.
                        if (ListHelper.getAllIds(smoke).Contains((ushort)((localCanId << 8) + sensor.id)))
                        {
                            foreach (ushort w in wtchrs)
                            {
                                // Local watchers are kept by low byte, as in cmsmReleais.
                                ushort lw = (w >> 8 == localCanId) ? (ushort)(w & 255) : w;
                                if (!watchers.Contains(lw))
                                    watchers.Add(lw);
                            }
                        }
                    }
                }

                // Module types not listed here get no surveillance.
                switch (sensor.type)
                {
                    case StandardModuleModel.ModuleType.SM:
                    case StandardModuleModel.ModuleType.CM:
                        // Dictionary.Add throws ArgumentException if two modules of the local
                        // configuration share an id.
                        smcmWatchers.Add((ushort)sensor.id, watchers);
                        break;
                    case StandardModuleModel.ModuleType.DM:
                    case StandardModuleModel.ModuleType.DMX:
                    case StandardModuleModel.ModuleType.IDM:
                        {
                            // smc narrows the watchers to those in cmsmReleais. Only these go into
                            // the drive module's relay entries.
                            List<ushort> smc = new List<ushort>();
                            foreach (ushort w in watchers)
                            {
                                //if it is smoke watcher
                                if (cmsmReleais.Contains(w))
                                    smc.Add(w);
                            }

                            saveDMSurveillance(sensor.id, watchers, smc, ref eventlists, localCanId);
                            break;
                        }
                }
            }

            // All Modules are inserted in smcmWatchers
            // lets now edit structure for smoke surveillance

            saveSMSurveillance(smcmWatchers, cmsmReleais, ref eventlists, configurations[localCanId].modules, localCanId);
        }

        /// <summary>
        /// Replaces the SM_SET_LED_NOT_AUF_ZU entries of one list with two new ones: word opt with
        /// UsedMods, then word 256 | opt with Used10SecMods, both without targets. UsedMods is
        /// modified in place, so the caller's list also ends up in local form.
        /// </summary>
        private static void Add_SetLedNotAufZuifNeeded(UInt16 listtoInsertInto, int opt, List<UInt16> UsedMods, List<UInt16> Used10SecMods, List<EventList> eventlists, bool useit, byte canId)
        {
            // Local ids are cut to their low byte. Example with canId 2: 0x0207 becomes 7, while
            // 0x0307 stays. When canId is 0, values below 256 match the test, but the mask leaves
            // them unchanged.
            for (int i = 0; i < UsedMods.Count; i++)
            {
                if (UsedMods[i] >> 8 == canId)
                {
                    UsedMods[i] = (ushort)(byte)(UsedMods[i] & 255);
                }
            }


            EventList eve = ListHelper.getEventListByIndex(listtoInsertInto, eventlists);
            // All older LED entries are removed first, so a second call on the same list replaces
            // them instead of adding more.
            while (eve.ContriansFkt(Models.Entry.Functions.SM_SET_LED_NOT_AUF_ZU))
            {
                eve.RemoveEintrag(eve.Get1stFktEintrag(Models.Entry.Functions.SM_SET_LED_NOT_AUF_ZU));
            }

            Models.Entry add = new Models.Entry(0);
            add.SetFunktion(Models.Entry.Functions.SM_SET_LED_NOT_AUF_ZU);
            List<Parameter> para = new List<Parameter>();
            Parameter par = new Parameter(ParamTypeEnum.U16Word);
            par.SetValue((ushort)opt);
            para.Add(par);

            par = new Parameter(ParamTypeEnum.U16List);
            ushort[] v = new ushort[UsedMods.Count];

            for (int i = 0; i < UsedMods.Count; i++)
            {
                v[i] = UsedMods[i];
            }

            // When useit is false both module lists are emptied, but the two entries are still
            // added.
            if (!useit)
                v = new ushort[] { };

            par.SetValue(v);
            para.Add(par);
            add.SetParams(para);
            v = new ushort[] { };
            add.SetEreig(v);
            eve.addEntry(add);

            add = new Models.Entry(0);
            add.SetFunktion(Models.Entry.Functions.SM_SET_LED_NOT_AUF_ZU);
            para = new List<Parameter>();
            par = new Parameter(ParamTypeEnum.U16Word);
            // Example: opt 0 gives 256, opt 1 gives 257, and opt 512 gives 768.
            par.SetValue((ushort)(256 | opt));
            para.Add(par);

            par = new Parameter(ParamTypeEnum.U16List);
            v = new ushort[Used10SecMods.Count];

            for (int i = 0; i < Used10SecMods.Count; i++)
            {
                v[i] = Used10SecMods[i];
            }

            if (!useit)
                v = new ushort[] { };

            par.SetValue(v);
            para.Add(par);
            add.SetParams(para);
            v = new ushort[] { };
            add.SetEreig(v);
            eve.addEntry(add);
        }

        /// <summary>
        /// Sets up smoke fault watching for the CM/SM modules in targets, which saveSMSurveillance
        /// passes as the modules in no vent group. It reuses a matching structure found in
        /// eventlists[0] or builds one. The structure is an IOM entry whose first target list holds
        /// SM_E_STOERUNG, which targets five lists that each hold an SM_STOERUNG. Finally targets
        /// is written into the IOM and SM_E_STOERUNG entries.
        /// </summary>
        private static void addSMSurveillance(List<ushort> targets, ref List<EventList> eventlists)
        {
            EventList evaluation = eventlists[0];

            bool ok = false;
            Models.Entry orignalDM = null;

            Models.Entry dmSM = new Models.Entry(Models.Entry.Functions.SM_E_STOERUNG);
            List<Models.Entry> orignalSMsStoer = new List<Models.Entry>();

            Models.Entry smSM = new Models.Entry(Models.Entry.Functions.SM_STOERUNG);
            // Exceptions inside the search are caught and ignored, so an entry whose target list
            // cannot be read is skipped. When several entries match, the last one wins.
            foreach (Models.Entry e in evaluation.getEntries())
            {
                try
                {
                    if (e.GetParams() != null && e.GetParams().Count > 1 && e.GetEreignisListe().Length > 0)
                    {
                        EventList suml = ListHelper.getEventListByIndex(e.GetEreignisListe()[0], eventlists);

                        // In this class only the list built below starts with SM_E_STOERUNG.
                        // Vent-group evaluation lists start with SM_E_ANALOG, so they are not
                        // matched here.
                        if (suml.getEntries()[0].GetFunktion() == Models.Entry.Functions.SM_E_STOERUNG)
                        {
                            orignalDM = e;
                            dmSM = suml.getEntries()[0];
                            ok = true;
                        }
                    }
                }
                catch (Exception)
                {

                }
            }

            if (ok)
            {
                // On reuse, slot 0 of the SM_E_STOERUNG targets yields smSM, and slots 1 to 4
                // yield the four numbered SM_STOERUNG entries.
                smSM = ListHelper.getEventListByIndex(dmSM.GetEreignisListe()[0], eventlists).Get1stFktEintrag(Models.Entry.Functions.SM_STOERUNG);

                orignalSMsStoer = new List<Models.Entry>(){
                        ListHelper.getEventListByIndex(dmSM.GetEreignisListe()[1],eventlists).Get1stFktEintrag(Models.Entry.Functions.SM_STOERUNG),
                        ListHelper.getEventListByIndex(dmSM.GetEreignisListe()[2],eventlists).Get1stFktEintrag(Models.Entry.Functions.SM_STOERUNG),
                        ListHelper.getEventListByIndex(dmSM.GetEreignisListe()[3],eventlists).Get1stFktEintrag(Models.Entry.Functions.SM_STOERUNG),
                        ListHelper.getEventListByIndex(dmSM.GetEreignisListe()[4],eventlists).Get1stFktEintrag(Models.Entry.Functions.SM_STOERUNG)
                };
            }
            else
            {
                // In a fresh build, smSM gets word 0 and an empty list. Each of the four new lists
                // gets an SM_STOERUNG numbered 1 to 4 with the 248 list, plus a CSM_MELDERELAIS
                // with words 0, 0 and no modules.
                smSM.SetParams(new List<Models.Parameter>() { new Models.Parameter(ParamTypeEnum.U16Word, (ushort)0),
                     new Models.Parameter(ParamTypeEnum.U16List, new ushort[]{}) });

                EventList evSM = ListHelper.getnewEventList(ref eventlists);
                evSM.addEntry(smSM);
                List<EventList> orignalSMs = new List<EventList>();

                int dfn = 1;
                for (int i = 0; i < 4; i++)
                {
                    EventList Evn = ListHelper.getnewEventList(ref eventlists);
                    orignalSMs.Add(Evn);
                    Evn.addEntry(new Models.Entry(Models.Entry.Functions.SM_STOERUNG, new List<Models.Parameter>() {
                        new Models.Parameter(ParamTypeEnum.U16Word, (ushort)dfn++),
                        new Models.Parameter(ParamTypeEnum.U16List, new ushort[]{248})
                    }));

                    Evn.addEntry(new Models.Entry(Models.Entry.Functions.CSM_MELDERELAIS, new List<Models.Parameter>() {
                            new Models.Parameter(ParamTypeEnum.U16Word, (ushort)0),
                            new Models.Parameter(ParamTypeEnum.U16Word, (ushort)0),
                            new Models.Parameter(ParamTypeEnum.U16List, new ushort[]{})
                    }));
                }

                dmSM.SetParams(new List<Models.Parameter>() { new Models.Parameter(ParamTypeEnum.U16List, new ushort[] { 248 }) });
                // Slot 0 is smSM's list and slots 1 to 4 are the numbered lists.
                // saveSMSurveillance writes the same layout.
                ushort[] akElist = new ushort[5];
                akElist[0] = (ushort)evSM.GetIndex();
                akElist[1] = (ushort)orignalSMs[0].GetIndex();
                akElist[2] = (ushort)orignalSMs[1].GetIndex();
                akElist[3] = (ushort)orignalSMs[2].GetIndex();
                akElist[4] = (ushort)orignalSMs[3].GetIndex();

                dmSM.SetEreig(akElist);

                EventList dmSMl = ListHelper.getnewEventList(ref eventlists);

                dmSMl.addEntry(dmSM);

                // The new IOM entry gets word 8 and the target modules, with targets {list holding
                // dmSM, 0}.
                orignalDM = ListHelper.getNewIOMEntry(8, targets.ToArray(), new ushort[2], ref eventlists);
                orignalDM.SetEreig(new ushort[] { (ushort)dmSMl.GetIndex(), 0 });
            }

            if (orignalDM != null)
            {
                // Parameters are replaced by index, so the IOM entry must already have at least
                // two parameters and dmSM at least one.
                orignalDM.GetParams()[1] = new Models.Parameter(ParamTypeEnum.U16List, targets.ToArray());
                dmSM.GetParams()[0] = new Models.Parameter(ParamTypeEnum.U16List, targets.ToArray());
                Parameter o = new Models.Parameter(ParamTypeEnum.U16List, new ushort[] { 248 });

                // orignalSMsStoer is only filled on reuse, since freshly built entries already
                // hold the 248 list from construction. All these entries share one Parameter
                // instance.
                foreach (Models.Entry e in orignalSMsStoer)
                {
                    e.GetParams()[1] = o;
                }
                smSM.GetParams()[1] = o;
            }
        }

        /// <summary>
        /// Puts a start delay in front of one action list er. Drive, line-reset, relay, LED and
        /// signal-relay entries move out of er into a new list. er then holds a DELAY on timer ii
        /// for rea.startDelay, plus a reset entry for t2 when t2 is not -1. eventlists[0] gets a
        /// DELAYSTART that links timer ii to the new list.
        /// </summary>
        private static void DelayBrand(List<EventList> eventlists, EventGroupModel.SHEV rea, EventList er, Models.Entry e, int ii, int t2)
        {
            // CSM and SM RELAIS und CSM_MELDELINE_RESET
            EventList timer = ListHelper.getnewEventList(ref eventlists);

            // The moved entries are grouped by function in the order of these loops. Entries of
            // other functions, such as DM_RESET_ALARMSTATE or the DELAY entries from
            // InsertOverrideSKPart2, stay in er and are not delayed.
            while (er.ContriansFkt(Models.Entry.Functions.DM_RWA_NOTAUF))
            {
                Models.Entry f = er.Get1stFktEintrag(Models.Entry.Functions.DM_RWA_NOTAUF);
                er.RemoveEintrag(f);
                timer.addEntry(f);
            }
            while (er.ContriansFkt(Models.Entry.Functions.DM_RWA_NOTZU))
            {
                Models.Entry f = er.Get1stFktEintrag(Models.Entry.Functions.DM_RWA_NOTZU);
                er.RemoveEintrag(f);
                timer.addEntry(f);
            }

            while (er.ContriansFkt(Models.Entry.Functions.CSM_MELDELINE_RESET))
            {
                Models.Entry f = er.Get1stFktEintrag(Models.Entry.Functions.CSM_MELDELINE_RESET);
                er.RemoveEintrag(f);
                timer.addEntry(f);
            }

            while (er.ContriansFkt(Models.Entry.Functions.CSM_MELDERELAIS))
            {
                Models.Entry f = er.Get1stFktEintrag(Models.Entry.Functions.CSM_MELDERELAIS);
                er.RemoveEintrag(f);
                timer.addEntry(f);
            }

            while (er.ContriansFkt(Models.Entry.Functions.SM_SET_LED_NOT_AUF_ZU))
            {
                Models.Entry f = er.Get1stFktEintrag(Models.Entry.Functions.SM_SET_LED_NOT_AUF_ZU);
                er.RemoveEintrag(f);
                timer.addEntry(f);
            }

            while (er.ContriansFkt(Models.Entry.Functions.CSM_MELDERELAIS))
            {
                Models.Entry f = er.tryGet1stFktEintrag(Models.Entry.Functions.CSM_MELDERELAIS);
                er.RemoveEintrag(f);
                timer.addEntry(f);
            }

            while (er.ContriansFkt(Models.Entry.Functions.SIG_SWITCHREL))
            {
                Models.Entry f = er.Get1stFktEintrag(Models.Entry.Functions.SIG_SWITCHREL);
                er.RemoveEintrag(f);
                timer.addEntry(f);
            }

            // DELAY words are the timer number, startDelay cast to ushort, and 6. The entry has no
            // targets.
            e = new Models.Entry(0);
            e.SetFunktion(Models.Entry.Functions.DELAY);

            List<Parameter> para = new List<Parameter>();
            Parameter par = new Parameter(ParamTypeEnum.U16Word);
            par.SetValue((ushort)ii);

            para.Add(par);

            par = new Parameter(ParamTypeEnum.U16Word);
            par.SetValue((ushort)rea.startDelay);
            para.Add(par);

            par = new Parameter(ParamTypeEnum.U16Word);
            par.SetValue((ushort)6);
            para.Add(par);

            e.SetParams(para);

            ushort[] ereig = new ushort[0];
            e.SetEreig(ereig);
            er.addEntry(e);

            if (t2 > -1)
                er.addEntry(TimerManager.getResetTimer(t2));

            // START

            EventList akl = eventlists[0];

            // DELAYSTART goes into eventlists[0], not into er. Its first target is the list
            // holding the moved entries.
            e = new Models.Entry(0);
            para = new List<Parameter>();
            e.SetFunktion(Models.Entry.Functions.DELAYSTART);
            par = new Parameter(ParamTypeEnum.U16Word);
            par.SetValue((ushort)ii);
            para.Add(par);
            e.SetParams(para);

            ereig = new ushort[2];
            ereig[0] = (ushort)timer.GetIndex();
            ereig[1] = 0;
            e.SetEreig(ereig);
            akl.addEntry(e);



        }

        /// <summary>
        /// Creates four lists in this order: evaluation, open, close and spare. Their indexes are
        /// stored in group, and the evaluation list gets a bare SM_E_ANALOG entry. The returned IOM
        /// entry has word 8, a one-element zero sensor list that insertGroup replaces, and targets
        /// {evaluation index, 0}.
        /// </summary>
        private static Models.Entry getNewSHEVGroupEntry(ref MetaSHEVGroup group, ref List<EventList> eventlists)
        {
            EventList newEventList = ListHelper.getnewEventList(ref eventlists);
            group.mEvaluationIndex = (UInt16)newEventList.GetIndex();

            group.mActionListSHEVOpen = (UInt16)ListHelper.getnewEventList(ref eventlists).GetIndex();
            group.mActionListSHEVClose = (UInt16)ListHelper.getnewEventList(ref eventlists).GetIndex();
            group.mActionListSHEVUnused = (UInt16)ListHelper.getnewEventList(ref eventlists).GetIndex();

            newEventList.addEntry(new Models.Entry(Models.Entry.Functions.SM_E_ANALOG));

            return ListHelper.getNewIOMEntry(8, new ushort[1], new ushort[] { group.mEvaluationIndex, 0 }, ref eventlists);
        }

        /// <summary>
        /// Watches a group's drive-line failure sensors. A new list holds DM_E_STOERUNG_ALARM with
        /// the 248 list. An IOM_EVENT with word 8 and these sensors is added to eventlists[0],
        /// targeting that list.
        /// </summary>
        private static void insertDMSurveillance(ushort setAlarmList, ushort resetAlarmList, List<ushort> dlSurveillanceSensors, List<EventList> eventlists)
        {
            // Failure Sensor Evaluation
            EventList actionListDM = ListHelper.getnewEventList(ref eventlists);

            Models.Entry actionListDMe = new Models.Entry(0);
            actionListDMe.SetFunktion(Models.Entry.Functions.DM_E_STOERUNG_ALARM);
            List<Parameter> para = new List<Parameter>();
            Parameter par = new Parameter(ParamTypeEnum.U16List);
            par.SetValue(new ushort[] { (ushort)248 });
            para.Add(par);
            actionListDMe.SetParams(para);

            // The target order is reset list first, then set list, the opposite of the SM_E_ANALOG
            // targets.
            actionListDMe.SetEreig(new ushort[2] { resetAlarmList, setAlarmList });

            actionListDM.addEntry(actionListDMe);

            EventList iomTriggered = eventlists[0];  //erste Ablaufsteuerung
            Models.Entry iom = new Models.Entry(0);

            iom.SetFunktion(Models.Entry.Functions.IOM_EVENT);
            para = new List<Parameter>();
            par = new Parameter(ParamTypeEnum.U16Word);
            par.SetValue((ushort)8);
            para.Add(par);

            par = new Parameter(ParamTypeEnum.U16List);
            ushort[] modules = new ushort[dlSurveillanceSensors.Count];
            for (int i = 0; i < dlSurveillanceSensors.Count; i++)
            {
                modules[i] = dlSurveillanceSensors[i];
            }
            par.SetValue(modules);

            para.Add(par);
            iom.SetParams(para);
            ushort[] ereife = new ushort[2];
            ereife[0] = (ushort)actionListDM.GetIndex();
            ereife[1] = 0;
            iom.SetEreig(ereife);

            iomTriggered.addEntry(iom);
        }

        /// <summary>
        /// For each group actor found in h, adds one DELAY entry to each of the two lists. h must
        /// be keyed by boxed ushort, because a boxed int key never equals a boxed ushort. The
        /// values must be boxed ints, or the (int) unboxing throws InvalidCastException.
        /// </summary>
        private static void InsertOverrideSKPart2(Hashtable h, EventGroupModel.SHEV shevGroup, EventList actionListOpen, EventList actionListClose)
        {
            // SK_e Daten inserten
            foreach (IAuSensorActor shevSensorActor in shevGroup.actors)
            {
                // This is the global id of the actor's module. Example: canId 1 and id 12 give
                // 0x010C, which is 268.
                ushort id = (ushort)((shevSensorActor.module.canId << 8) | shevSensorActor.module.id);

                if (h.ContainsKey(id))
                {
                    Models.Entry e = new Models.Entry(0);
                    e.SetFunktion(Models.Entry.Functions.DELAY);
                    List<Parameter> para = new List<Parameter>();
                    Parameter par = new Parameter(ParamTypeEnum.U16Word);
                    par.SetValue((ushort)((int)h[id]));
                    para.Add(par);
                    par = new Parameter(ParamTypeEnum.U16Word);
                    // The open side gets the timer from h, the module's DM_IGNORE_LOCK_INPUT_AFTER
                    // value and 6. Convert.ToInt16 throws FormatException on a string that is not
                    // a number.
                    par.SetValue((ushort)Convert.ToInt16(shevSensorActor.module.specificValues[ConfigItems.MODULE.DM_IGNORE_LOCK_INPUT_AFTER]));
                    para.Add(par);
                    par = new Parameter(ParamTypeEnum.U16Word);
                    par.SetValue((ushort)6);
                    para.Add(par);
                    e.SetParams(para);
                    ushort[] ereig = new ushort[0];
                    e.SetEreig(ereig);
                    actionListOpen.addEntry(e);


                    // The close side uses the same timer, with both other words 0.
                    e = new Models.Entry(0);
                    e.SetFunktion(Models.Entry.Functions.DELAY);
                    para = new List<Parameter>();
                    par = new Parameter(ParamTypeEnum.U16Word);
                    par.SetValue((ushort)((int)h[id]));
                    para.Add(par);
                    par = new Parameter(ParamTypeEnum.U16Word);
                    par.SetValue((ushort)0);
                    para.Add(par);
                    par = new Parameter(ParamTypeEnum.U16Word);
                    par.SetValue((ushort)0);
                    para.Add(par);
                    e.SetParams(para);
                    ereig = new ushort[0];
                    e.SetEreig(ereig);
                    actionListClose.addEntry(e);
                }
            }
        }

        /// <summary>
        /// Looks at the group's CM/SM modules that have the front-button reset option. For these it
        /// builds a list with one CSM_ACTION whose fifth target is the reset list, and an IOM entry
        /// with word 16 and those modules pointing at that list. Nothing is added when no module
        /// has the option.
        /// </summary>
        private static void insertResetButtonBehaviour(Configuration configuration, List<EventList> eventlists, MetaSHEVGroup group, EventList actionListClose, EventList actionListOpen)
        {
            List<ushort> groupSensorModules = ListHelper.convertToUInt16List(configuration.getSensorsOfModuleType(group.mGroup, StandardModuleModel.ModuleType.CM, StandardModuleModel.ModuleType.SM));

            // Watchers for FrontResetButton
            List<ushort> smAndCm = (configuration.getModulesWithOptionEnabled(groupSensorModules, ConfigItems.MODULE.CM_FRONT_BTN_DOES_RESET));

            if (smAndCm.Count > 0)
            {
                // The reset list follows the direction: close normally, open when inverted.
                EventList actionlist = (group.mGroup.isDirectionInverted ? actionListOpen : actionListClose);

                List<Models.Entry> evl = new List<Models.Entry>();

                evl.Add(new Models.Entry(Models.Entry.Functions.CSM_ACTION, new List<Parameter>()
                {
                   new Parameter(ParamTypeEnum.U16List, new ushort[]{248})
                },
                new ushort[] { 0, 0, 0, 0, (ushort)actionlist.GetIndex() })
                );

                EventList sev = ListHelper.getnewEventList(ref eventlists, evl);

                ListHelper.getNewIOMEntry(16, smAndCm.ToArray(), new UInt16[] { (ushort)sev.GetIndex(), 0 }, ref eventlists);
            }
        }

        /// <summary>
        /// Replaces the SIG_SWITCHREL entries of the set and reset lists. It adds one entry per
        /// relay actor in lst for each allowed direction. Every actor in lst must be a
        /// SimpleRelaisActor, or the cast throws InvalidCastException.
        /// </summary>
        private static void InsertSignalModulRelais(List<EventList> eventlists, int actionOpenIndex, int actionCloseIndex, List<IAuSensorActor> lst, bool useopen, bool useclose, bool isInverted, byte canId)
        {
            EventList open = ListHelper.getEventListByIndex(actionOpenIndex, eventlists);
            EventList close = ListHelper.getEventListByIndex(actionCloseIndex, eventlists);

            // All SIG_SWITCHREL entries are removed first, so calling again does not duplicate
            // them.
            while (open.ContriansFkt(Models.Entry.Functions.SIG_SWITCHREL))
            {
                Models.Entry ent = open.Get1stFktEintrag(Models.Entry.Functions.SIG_SWITCHREL);
                open.RemoveEintrag(ent);
            }

            while (close.ContriansFkt(Models.Entry.Functions.SIG_SWITCHREL))
            {
                Models.Entry ent = close.Get1stFktEintrag(Models.Entry.Functions.SIG_SWITCHREL);
                close.RemoveEintrag(ent);
            }


            foreach (IAuSensorActor actor in lst)
            {
                if (useopen)
                {
                    Models.Entry e = new Models.Entry(0);
                    e.SetFunktion(Models.Entry.Functions.SIG_SWITCHREL);
                    List<Parameter> para = new List<Parameter>();
                    Parameter par = new Parameter(ParamTypeEnum.U16Word);
                    // The word holds the timeout in the high byte and an output code in the low
                    // byte. The set code is (outputId - 1) * 10 + 1, and the reset code is one
                    // less. Example: outputId 2 and timeout 5 give set 5 * 256 + 11 = 1291 and
                    // reset 1290. Only the low byte of timeout survives the shift and the cast.
                    ushort aeh = (ushort)((((SimpleRelaisActor)(actor)).outputId - 1) * 10 + 1);
                    ushort tim = (ushort)(((SimpleRelaisActor)(actor)).timeout);
                    par.SetValue((ushort)((tim << 8) + aeh));
                    para.Add(par);
                    par = new Parameter(ParamTypeEnum.U16List);
                    ushort[] ar = new ushort[1];
                    // The conditional binds after ==, so a local module gives just its id and a
                    // remote one gives (canId << 8) + id.
                    ar[0] = (ushort)((actor.module.canId == canId ? 0 : actor.module.canId << 8) + actor.module.id);
                    par.SetValue(ar);
                    para.Add(par);
                    e.SetParams(para);
                    ushort[] ereig = new ushort[0];
                    e.SetEreig(ereig);
                    open.addEntry(e);
                }

                if (useclose)
                {
                    Models.Entry e = new Models.Entry(0);
                    e.SetFunktion(Models.Entry.Functions.SIG_SWITCHREL);
                    List<Parameter> para = new List<Parameter>();
                    Parameter par = new Parameter(ParamTypeEnum.U16Word);

                    ushort aeh = (ushort)((((SimpleRelaisActor)(actor)).outputId - 1) * 10);
                    ushort tim = (ushort)(((SimpleRelaisActor)(actor)).timeout);

                    par.SetValue((ushort)((tim << 8) + aeh));


                    para.Add(par);
                    par = new Parameter(ParamTypeEnum.U16List);
                    ushort[] ar = new ushort[1];
                    ar[0] = (ushort)((actor.module.canId == canId ? 0 : actor.module.canId << 8) + actor.module.id);
                    par.SetValue(ar);
                    para.Add(par);
                    e.SetParams(para);
                    ushort[] ereig = new ushort[0];
                    e.SetEreig(ereig);
                    close.addEntry(e);
                }
            }

        }

        /// <summary>
        /// Returns sensors followed by each id of smcmWatchers that is not yet present, in order.
        /// Duplicates already inside sensors are kept. Example: {3, 5} and {5, 7, 7} give {3, 5,
        /// 7}.
        /// </summary>
        private static ushort[] merge(UInt16[] sensors, List<UInt16> smcmWatchers)
        {
            List<ushort> tmp = new List<ushort>(sensors);

            foreach (ushort i in new List<ushort>(smcmWatchers))
            {
                if (!tmp.Contains(i))
                    tmp.Add(i);
            }

            return tmp.ToArray();
        }

        /// <summary>
        /// Sets up fault watching for one drive module, modID. targets are the CM/SM watchers of
        /// its vent groups, and cmsmReleais is the subset that goes into relay entries. It reuses
        /// an IOM entry in eventlists[0] that lists modID, or one with an empty list, provided its
        /// first target holds DM_E_STOERUNG. Otherwise it builds the chain: IOM entry, then the
        /// DM_E_STOERUNG list, then two lists. Parameters are rewritten in both cases.
        /// </summary>
        private static void saveDMSurveillance(ushort modID, List<ushort> targets, List<ushort> cmsmReleais, ref List<EventList> eventlists, byte localCanId)
        {
            EventList evaluation = eventlists[0];
            bool ok = false;
            Models.Entry orignalDM = new Models.Entry(0);

            Models.Entry dmSM = new Models.Entry(0);
            Models.Entry orignalSMDM = new Models.Entry(0);
            Models.Entry plausStoer = new Models.Entry(0);
            Models.Entry plausStoerRelais = new Models.Entry(0);
            Models.Entry orignalSMRelais = new Models.Entry(0);

            // targets is the caller's list and is localized in place. Example: with localCanId 2,
            // 0x0207 becomes 7.
            for(int i=0; i< targets.Count; i++)
            {
                if (targets[i]>>8 == localCanId)
                {
                    targets[i] = (ushort)(targets[i] & 255);
                }
            }

            // Exceptions are swallowed here too, and the last matching entry wins.
            foreach (Models.Entry e in evaluation.getEntries())
            {
                try
                {
                    if (e.GetParams() != null && e.GetParams().Count > 1)
                    {
                        if (e.GetParams()[1].GetValue() is ushort[])
                        {
                            foreach (ushort u in (ushort[])e.GetParams()[1].GetValue())
                            {
                                if (u == modID)
                                {
                                    EventList suml = ListHelper.getEventListByIndex(e.GetEreignisListe()[0], eventlists);

                                    if (suml != null && suml.ContriansFkt(Models.Entry.Functions.DM_E_STOERUNG))
                                    {
                                        orignalDM = e;
                                        ok = true;
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {

                }
            }

            // As a second choice, an entry whose module list is empty and whose first target holds
            // DM_E_STOERUNG is taken over for this module.
            if (!ok)
            {
                foreach (Models.Entry e in evaluation.getEntries())
                {
                    try
                    {
                        if (e.GetParams() != null && e.GetParams().Count > 1)
                        {
                            if (e.GetParams()[1].GetType() == ParamTypeEnum.U16List && ((ushort[])e.GetParams()[1].GetValue()).Length == 0)
                            {
                                EventList suml = ListHelper.getEventListByIndex(e.GetEreignisListe()[0], eventlists);

                                if (suml != null && suml.ContriansFkt(Models.Entry.Functions.DM_E_STOERUNG))
                                {
                                    orignalDM = e;
                                    ok = true;
                                }
                            }
                        }
                    }
                    catch
                    {

                    }
                }
            }

            // Slot 0 of DM_E_STOERUNG's targets supplies one SM_STOERUNG and the relay entry that
            // gets words (1, 1). Slot 1 supplies the other SM_STOERUNG and the relay entry with
            // words (0, 1).
            if (ok)
            {
                dmSM = ListHelper.getEventListByIndex(orignalDM.GetEreignisListe()[0], eventlists).tryGet1stFktEintrag(Models.Entry.Functions.DM_E_STOERUNG);
                orignalSMDM = ListHelper.getEventListByIndex(dmSM.GetEreignisListe()[0], eventlists).tryGet1stFktEintrag(Models.Entry.Functions.SM_STOERUNG);
                plausStoer = ListHelper.getEventListByIndex(dmSM.GetEreignisListe()[1], eventlists).tryGet1stFktEintrag(Models.Entry.Functions.SM_STOERUNG);

                plausStoerRelais = ListHelper.getEventListByIndex(dmSM.GetEreignisListe()[1], eventlists).getOrCreateFirstFoundEntryByFunction(Models.Entry.Functions.CSM_MELDERELAIS);

                orignalSMRelais = ListHelper.getEventListByIndex(dmSM.GetEreignisListe()[0], eventlists).getOrCreateFirstFoundEntryByFunction(Models.Entry.Functions.CSM_MELDERELAIS);

            }
            else
            {
                // neues einfuegen
                orignalDM.SetFunktion(Models.Entry.Functions.IOM_EVENT);

                // The module list holds modID only when there are watchers, but after the branch
                // it is set to {modID} in every case.
                orignalDM.SetParams(new List<Models.Parameter>() { new Models.Parameter(ParamTypeEnum.U16Word, (ushort)8),
                     new Models.Parameter(ParamTypeEnum.U16List, (targets.Count != 0 ? new ushort[]{ modID } : new ushort[]{})) });
                evaluation.addEntry(orignalDM);
                // Each new list is created with index 0, numbered with getNextFreeNumber, and
                // added to eventlists before the next list is numbered.
                EventList dmSMl = new EventList(0);
                dmSMl.addEntry(dmSM);
                dmSMl.SetIndex(ListHelper.getNextFreeNumber(eventlists));
                ListHelper.AddEreignisListe(ref eventlists, dmSMl);

                ushort[] akElist = new ushort[2];

                akElist[0] = (ushort)dmSMl.GetIndex();
                orignalDM.SetEreig(akElist);

                dmSM.SetFunktion(Models.Entry.Functions.DM_E_STOERUNG);

                dmSM.SetParams(new List<Models.Parameter>() { new Models.Parameter(ParamTypeEnum.U16List, new ushort[] { 248 }) });

                // hlpeer holds DM_STOERUNG word 0, the SM_STOERUNG with word 0, and the relay
                // entry that later gets words (1, 1).
                EventList hlpeer = new EventList(0);
                Models.Entry St = new Models.Entry(0);
                hlpeer.addEntry(St);
                St.SetFunktion(Models.Entry.Functions.DM_STOERUNG);
                St.SetParams(new List<Models.Parameter>() { new Models.Parameter(ParamTypeEnum.U16Word, (ushort)0), new Models.Parameter(ParamTypeEnum.U16List, new ushort[] { 248 }) });


                hlpeer.addEntry(plausStoer);
                plausStoer.SetFunktion(Models.Entry.Functions.SM_STOERUNG);
                plausStoer.SetParams(new List<Models.Parameter>() { new Models.Parameter(ParamTypeEnum.U16Word, (ushort)0), new Models.Parameter(ParamTypeEnum.U16List, new ushort[] { }) });
                hlpeer.addEntry(orignalSMRelais);
                orignalSMRelais.SetFunktion(Models.Entry.Functions.CSM_MELDERELAIS);
                hlpeer.SetIndex(ListHelper.getNextFreeNumber(eventlists));
                ListHelper.AddEreignisListe(ref eventlists, hlpeer);

                // hlpSMPen mirrors hlpeer with word 1, and its relay entry later gets words (0,
                // 1).
                EventList hlpSMPen = new EventList(0);
                St = new Models.Entry(0);
                hlpSMPen.addEntry(St);
                St.SetFunktion(Models.Entry.Functions.DM_STOERUNG);
                St.SetParams(new List<Models.Parameter>() { new Models.Parameter(ParamTypeEnum.U16Word, (ushort)1), new Models.Parameter(ParamTypeEnum.U16List, new ushort[] { 248 }) });


                hlpSMPen.addEntry(orignalSMDM);
                orignalSMDM.SetFunktion(Models.Entry.Functions.SM_STOERUNG);
                orignalSMDM.SetParams(new List<Models.Parameter>() { new Models.Parameter(ParamTypeEnum.U16Word, (ushort)1), new Models.Parameter(ParamTypeEnum.U16List, new ushort[] { }) });
                hlpSMPen.addEntry(plausStoerRelais);
                plausStoerRelais.SetFunktion(Models.Entry.Functions.CSM_MELDERELAIS);
                hlpSMPen.SetIndex(ListHelper.getNextFreeNumber(eventlists));
                ListHelper.AddEreignisListe(ref eventlists, hlpSMPen);

                akElist = new ushort[2];
                akElist[0] = (ushort)dmSMl.GetIndex();
                // DM_E_STOERUNG gets six target slots. Only the first two are filled, with hlpeer
                // and hlpSMPen.
                ushort[] akElistDm = new ushort[6];
                akElistDm[0] = (ushort)hlpeer.GetIndex();
                akElistDm[1] = (ushort)hlpSMPen.GetIndex();
                dmSM.SetEreig(akElistDm);


            }


            // These are the final values for both branches. The IOM entry lists modID. Both
            // SM_STOERUNG entries share one Parameter holding targets, and both relay entries
            // share one holding cmsmReleais.
            orignalDM.GetParams()[1] = new Models.Parameter(ParamTypeEnum.U16List, new ushort[] { modID });
            Parameter forDM = new Models.Parameter(ParamTypeEnum.U16List, targets.ToArray());

            Parameter forRelias = new Models.Parameter(ParamTypeEnum.U16List, cmsmReleais.ToArray());

            orignalSMDM.GetParams()[1] = forDM;
            plausStoer.GetParams()[1] = forDM;
            plausStoerRelais.SetParams(new List<Models.Parameter>() { new Models.Parameter(ParamTypeEnum.U16Word, (ushort)0),
                     new Models.Parameter(ParamTypeEnum.U16Word, (ushort)1), forRelias
                });
            orignalSMRelais.SetParams(new List<Models.Parameter>() { new Models.Parameter(ParamTypeEnum.U16Word, (ushort)1),
                     new Models.Parameter(ParamTypeEnum.U16Word, (ushort)1), forRelias
                });
        }

        /// <summary>
        /// Writes smoke fault lists for each vent-group evaluation list referenced from
        /// eventlists[0]. It then hands the CM/SM modules covered by none of them to
        /// addSMSurveillance. smcmWatchers maps each local CM/SM id to the watchers of the groups
        /// containing it, and cmsmRelais limits which ids go into relay entries.
        /// </summary>
        private static void saveSMSurveillance(Dictionary<UInt16, List<UInt16>> smcmWatchers, List<UInt16> cmsmRelais, ref List<EventList> eventlists, List<StandardModuleModel> modules, byte localCanId)
        {
            List<UInt16> allModules = new List<ushort>();

            // allModules starts with every local CM/SM id, and ids found in a group are removed
            // below.
            foreach (StandardModuleModel m in modules)
            {
                if (m.type == StandardModuleModel.ModuleType.CM || m.type == StandardModuleModel.ModuleType.SM)
                    allModules.Add((ushort)m.id);
            }

            foreach (Models.Entry e in eventlists[0].getEntries())
            {
                if (e.GetParams() != null && e.GetParams().Count > 1 && e.GetEreignisListe().Length > 0)
                {
                    EventList evSMDM = ListHelper.getEventListByIndex(e.GetEreignisListe()[0], eventlists);

                    // An entry qualifies when its first target list holds both SM_E_ANALOG and
                    // SM_E_STOERUNG, as the evaluation list from insertGroup does. Its second
                    // parameter is the group's sensor list.
                    if (evSMDM != null && evSMDM.ContriansFkt(Models.Entry.Functions.SM_E_ANALOG) && evSMDM.ContriansFkt(Models.Entry.Functions.SM_E_STOERUNG))
                    {
                        // This loop has no try block, so a second parameter that is not a ushort[]
                        // throws InvalidCastException.
                        ushort[] overActingList = (ushort[])e.GetParams()[1].GetValue();

                        Models.Entry evSMStoer = evSMDM.Get1stFktEintrag(Models.Entry.Functions.SM_E_STOERUNG);

                        // The lists are rebuilt unless SM_E_STOERUNG already targets four existing
                        // lists and the SM_STOERUNG of list 1 holds this same array instance. The
                        // comparison is by reference.
                        if (evSMStoer.GetEreignisListe().Length == 0 || ListHelper.getEventListByIndex(evSMStoer.GetEreignisListe()[1], eventlists) == null ||
                            ListHelper.getEventListByIndex(evSMStoer.GetEreignisListe()[2], eventlists) == null || ListHelper.getEventListByIndex(evSMStoer.GetEreignisListe()[3], eventlists) == null ||
                            ListHelper.getEventListByIndex(evSMStoer.GetEreignisListe()[4], eventlists) == null || (ushort[])ListHelper.getEventListByIndex(evSMStoer.GetEreignisListe()[1], eventlists).Get1stFktEintrag(Models.Entry.Functions.SM_STOERUNG).GetParams()[1].GetValue() != overActingList)
                        {
                            List<Models.Entry> orignalSMsStoer = new List<Models.Entry>();
                            List<Models.Entry> orignalSMsRelais = new List<Models.Entry>();

                            List<EventList> orignalSMs = new List<EventList>();

                            // evSM holds an SM_STOERUNG with word 0 and a relay entry. The four
                            // further lists each hold an SM_STOERUNG numbered 1 to 4 plus a relay
                            // entry, and evSMStoer targets evSM followed by the four.
                            Models.Entry dmSM = new Models.Entry(0);
                            EventList evSM = new EventList(0);
                            evSM.addEntry(dmSM);
                            dmSM.SetFunktion(Models.Entry.Functions.SM_STOERUNG);
                            dmSM.SetParams(new List<Models.Parameter>() { new Models.Parameter(ParamTypeEnum.U16Word, (ushort)0),
                     new Models.Parameter(ParamTypeEnum.U16List, new ushort[]{}) });

                            Models.Entry smSM = new Models.Entry(0);
                            evSM.addEntry(smSM);
                            smSM.SetFunktion(Models.Entry.Functions.CSM_MELDERELAIS);

                            evSM.SetIndex(ListHelper.getNextFreeNumber(eventlists));
                            ListHelper.AddEreignisListe(ref eventlists, evSM);

                            int dfn = 1;
                            for (int i = 0; i < 4; i++)
                            {
                                EventList Evn = new EventList(0);

                                orignalSMsStoer.Add(Evn.addEntry(new Models.Entry(Models.Entry.Functions.SM_STOERUNG, new List<Models.Parameter>() {
                        new Models.Parameter(ParamTypeEnum.U16Word, (ushort)dfn++),
                        new Models.Parameter(ParamTypeEnum.U16List, new ushort[]{248})
                    })));

                                orignalSMsRelais.Add(Evn.addEntry(new Models.Entry(Models.Entry.Functions.CSM_MELDERELAIS, new List<Models.Parameter>() {
                            new Models.Parameter(ParamTypeEnum.U16Word, (ushort)0),
                            new Models.Parameter(ParamTypeEnum.U16Word, (ushort)0),
                            new Models.Parameter(ParamTypeEnum.U16List, new ushort[]{})
                    })));

                                // Each list is numbered and added inside the loop, so the four
                                // lists get distinct indexes.
                                Evn.SetIndex(ListHelper.getNextFreeNumber(eventlists));
                                ListHelper.AddEreignisListe(ref eventlists, Evn);
                                orignalSMs.Add(Evn);
                            }

                            ushort[] akElist = new ushort[5];
                            akElist[0] = (ushort)evSM.GetIndex();
                            akElist[1] = (ushort)orignalSMs[0].GetIndex();
                            akElist[2] = (ushort)orignalSMs[1].GetIndex();
                            akElist[3] = (ushort)orignalSMs[2].GetIndex();
                            akElist[4] = (ushort)orignalSMs[3].GetIndex();

                            evSMStoer.SetEreig(akElist);

                            

                            // Iterates a copy of the group's own ids, so merged watchers are not
                            // expanded again. Example: group ids {3, 5}, watchers of 3 {3, 7} and
                            // watchers of 5 {5} give {3, 5, 7}, and 3 and 5 leave allModules.
                            // List.Remove drops only the first occurrence and ignores an absent
                            // id.
                            foreach (UInt16 u in (ushort[])overActingList.Clone())
                            {
                                if (smcmWatchers.ContainsKey(u))
                                {

                                    overActingList = merge(overActingList, smcmWatchers[u]);
                                }

                                allModules.Remove(u);

                            }

                            Models.Parameter forActors = new Parameter(ParamTypeEnum.U16List, overActingList);
                            List<ushort> reLa = new List<ushort>();

                            foreach (ushort u in overActingList)
                            {
                                // Ids at or above 0xFF00 are skipped. Other ids go into the relay
                                // list only if cmsmRelais holds them.
                                if (u < 0XFF00)
                                {
                                    if (cmsmRelais.Contains(u))
                                    {
                                        reLa.Add(u);
                                    }
                                }
                            }

                            Models.Parameter forRelays = new Parameter(ParamTypeEnum.U16List, reLa.ToArray());
                            //Generate Units which start their own SM-Evaluations

                            foreach (Models.Entry Ev in orignalSMsStoer)
                            {
                                // All four numbered SM_STOERUNG entries and evSM's SM_STOERUNG
                                // share forActors. The relay entries get words (0, 1) in the four
                                // lists and (1, 1) in evSM, all with forRelays.
                                Ev.GetParams()[1] = forActors;
                            }

                            foreach (Models.Entry evl in orignalSMsRelais)
                            {
                                evl.SetParams(new List<Models.Parameter>() { new Models.Parameter(ParamTypeEnum.U16Word, (ushort)0),
                     new Models.Parameter(ParamTypeEnum.U16Word, (ushort)1), forRelays
                });
                            }

                            dmSM.GetParams()[1] = forActors;
                            smSM.SetParams(new List<Models.Parameter>() { new Models.Parameter(ParamTypeEnum.U16Word, (ushort)1),
                     new Models.Parameter(ParamTypeEnum.U16Word, (ushort)1), forRelays
                });

                        }

                    }
                }
            }


            // Modules left here belong to no qualifying group and go to addSMSurveillance.
            addSMSurveillance(allModules, ref eventlists);
        }
    }
}
