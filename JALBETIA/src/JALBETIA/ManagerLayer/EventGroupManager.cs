/*
 * Keeps one shared list of event group models and answers queries on it, reading module data from
 * the ModuleManager singleton. A model that is added is merged into a stored model with the same
 * assigned group id, type and actor set; otherwise it gets a numbered default name if it has none
 * and is appended. Display containers are built per type: either one super container spanning
 * every CAN id, or one container per CAN id that has an MM module. Usage counting walks the actors
 * or sensors of every stored model, and for relay actors also the notification settings of drive
 * modules. setGroupIds gives every model an id, so the merge check in addEventGroupModel can match
 * them afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JALBETIA.ManagerLayer.Controllers.EventGroups;
using JALBETIA.ManagerLayer.Models;
using JALBETIA.ManagerLayer.Models.Actors;
using JALBETIA.ManagerLayer.Models.EventGroups;
using JALBETIA.ManagerLayer.Models.Modules;
using static JALBETIA.ManagerLayer.Models.Modules.ConfigItems;
using JALBETIA.ManagerLayer.Models.Sensors;
using JALBETIA.PresentationLayer;
using JALBETIA.Resources.Languages;
using JALBETIALIB.Konfig;

namespace JALBETIA.ManagerLayer
{
    /// <summary>
    /// Singleton: the constructor stores the first instance and throws on any later construction,
    /// so getInstance returns null until one instance has been created.
    /// </summary>
    public class EventGroupManager
    {
        private static EventGroupManager mInstance;
        
        private readonly List<EventGroupModel> mEventGroupModels = new List<EventGroupModel>();

        /// <summary>
        /// Hands out the live list rather than a copy, so a caller that adds or removes entries
        /// changes the manager's state directly.
        /// </summary>
        public List<EventGroupModel> eventGroupModels
        {
            get { return mEventGroupModels; }
        }

        public EventGroupManager()
        {
            if (mInstance != null)
            {
                throw new Exception();
            }

            mInstance = this;
        }

        public static EventGroupManager getInstance()
        {
            return mInstance;
        }

        public void clearModels()
        {
            eventGroupModels.Clear();
        }

        /// <summary>
        /// TIME groups are returned for every canId; other groups only when their
        /// getAllInvolvedCanIds contains canId.
        /// </summary>
        public List<EventGroupModel> getAllEventGroupModels(byte canId)
        {
            List<EventGroupModel> resultList = new List<EventGroupModel>();
            foreach (EventGroupModel eventGroupModel in eventGroupModels)
            {
                if (eventGroupModel.getAllInvolvedCanIds().Contains(canId) || eventGroupModel.type == EventGroupController.Type.TIME)
                {
                    resultList.Add(eventGroupModel);
                }
            }

            return resultList;
        }

        public List<EventGroupModel> getAllEventGroupModelsByType(EventGroupController.Type type)
        {
            List<EventGroupModel> resultList = new List<EventGroupModel>();
            foreach (EventGroupModel eventGroupModel in eventGroupModels)
            {
                if (eventGroupModel.type == type)
                {
                    resultList.Add(eventGroupModel);
                }
            }

            return resultList;
        }

        /// <summary>
        /// If a match is found, the incoming model is merged into the stored one and is not stored
        /// itself. A groupId of -1 never matches, so such models are always appended.
        /// </summary>
        internal void addEventGroupModel(EventGroupModel eventGroupModel)
        {
            foreach (EventGroupModel model in eventGroupModels)
            {
                if (model.groupId != -1 && model.type == eventGroupModel.type && model.groupId == eventGroupModel.groupId && aktorsAreEqual(model.actors, eventGroupModel.actors))
                {
                    model.mergeGroup(eventGroupModel);
                    return;
                }
            }

            // Only unnamed models get a default name, built from a type-specific label and a
            // counter one above the number of stored models of the same type. For example, with
            // two VENT groups stored, a new VENT group gets the vent label followed by " 3". Any
            // type other than VENT, WEATHER or TIME keeps the fire-group label.
            if (eventGroupModel.name.Equals(""))
            {
                String defaultText = strings._FIREGROUP;
                switch (eventGroupModel.type)
                {
                    case EventGroupController.Type.VENT:
                        defaultText = strings._VENTGROUP;
                        break;
                    case EventGroupController.Type.WEATHER:
                        defaultText = strings._WEATHERGROUP;
                        break;
                    case EventGroupController.Type.TIME:
                        defaultText = strings._TIME;
                        break;
                }

                int counter = 1;
                foreach (EventGroupModel model in eventGroupModels)
                {
                    if (model.type == eventGroupModel.type)
                    {
                        counter++;
                    }
                }
                
                // The counter is taken before the add on the next line, so the new model does not
                // count itself.
                eventGroupModel.name = defaultText + " " + counter;
            }
            eventGroupModels.Add(eventGroupModel);
        }

        /// <summary>
        /// Lists count as equal when their lengths match and each actor of the first is found in
        /// the second by Contains; order is ignored. Repeats are not tallied, so [a, a, b] and [a,
        /// b, b] compare equal.
        /// </summary>
        private static bool aktorsAreEqual(List<IAuSensorActor> actors1, List<IAuSensorActor> actors2)
        {
            if (actors1.Count != actors2.Count)
            {
                return false;
            }

            foreach (IAuSensorActor iAuSensorActor in actors1)
            {
                if (!actors2.Contains(iAuSensorActor))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Both branches keep models of the given type whose involved CAN ids contain canId. For
        /// TIME, the call goes through EventGroupModel.Time, so each TIME-typed model must be of
        /// that class or the cast throws.
        /// </summary>
        private List<EventGroupModel> getEventGroupModels(byte canId, EventGroupController.Type type)
        {
            List<EventGroupModel> resultList = new List<EventGroupModel>();
            foreach (EventGroupModel eventGroupModel in eventGroupModels)
            {
                if (type != EventGroupController.Type.TIME)
                {
                    if (eventGroupModel.type == type && eventGroupModel.getAllInvolvedCanIds().Contains(canId))
                    {
                        resultList.Add(eventGroupModel);
                    }
                }
                else if (eventGroupModel.type == type && ((EventGroupModel.Time) eventGroupModel).getAllInvolvedCanIds().Contains(canId))
                {
                    resultList.Add(eventGroupModel);
                }
            }

            return resultList;
        }

        /// <summary>
        /// Super groups are selected by type alone, with no CAN id filter, since the super
        /// container spans all units.
        /// </summary>
        private List<EventGroupModel> getSuperEventGroupModels(EventGroupController.Type type)
        {
            List<EventGroupModel> resultList = new List<EventGroupModel>();
            foreach (EventGroupModel eventGroupModel in eventGroupModels)
            {
                if (eventGroupModel.isSuperGroup && eventGroupModel.type == type)
                {
                    resultList.Add(eventGroupModel);
                }
            }

            return resultList;
        }

        internal void addEventGroupModels(List<EventGroupModel> newEventGroupModels)
        {
            foreach (EventGroupModel model in newEventGroupModels)
            {
                addEventGroupModel(model);
            }
        }

        /// <summary>
        /// The containers are built anew on each call from the current models and modules, so a
        /// caller holding an older list does not see later changes.
        /// </summary>
        internal List<EventGroupContainerBase> createEventGroupContainers(EventGroupController.Type type)
        {
            List<EventGroupContainerBase> resultList = new List<EventGroupContainerBase>();

            // Wir brauchen nur eine SUperEventGroup, wenn mehr als ein Modul angebunden ist.
            IDictionary<byte, List<StandardModuleModel>> allMods =
                ModuleManager.getInstance().getAllModsFromType(StandardModuleModel.ModuleType.MM);
            // allMods holds every CAN id, empty ones too, so only units that actually have an
            // MM module are counted.
            if (type != EventGroupController.Type.TIME && allMods.Count(e => e.Value.Count > 0) > 1)
            {
                // The super container gets every key of allMods, including CAN ids without an MM
                // module, and uses the type's name as its label. For example, with CAN ids 1 and 2
                // each holding an MM module, a VENT call gives one super container over [1, 2]. If
                // only CAN id 1 has one, the call gives a single per-unit container for CAN id 1
                // instead. TIME always takes the per-unit path.
                resultList.Add(new SuperEventGroupContainer(type,
                    allMods.Keys.Where<byte>(e => true).ToList<byte>(), type.ToString(),
                    getSuperEventGroupModels(type)));
            }
            else
            {
                foreach (KeyValuePair<byte, List<StandardModuleModel>> allMod in allMods)
                {
                    if (allMod.Value.Count == 0)
                    {
                        continue;
                    }

                    // Each per-unit container is named after the first MM module of that unit and
                    // holds that unit's groups of the type.
                    resultList.Add(new EventGroupContainer(type, allMod.Key, allMod.Value[0].name,
                        getEventGroupModels(allMod.Key, type)));
                }
            }

            return resultList;
        }

        /// <summary>
        /// Only per-unit containers are searched, so the super container, which has no single
        /// canId, gives an empty list. canId 0 is the default lookup.
        /// </summary>
        internal List<string> getAllEventGroupsName(EventGroupController.Type type, byte canId = 0)
        {
            // Only the first container with a matching canId is used; when none matches, an empty
            // list is returned.
            foreach (EventGroupContainer eventGroupContainer in createEventGroupContainers(type).OfType<EventGroupContainer>())
            {
                if (eventGroupContainer.canId == canId)
                {
                    return eventGroupContainer.getAllGroupsName();
                }
            }

            return new List<string>();
        }

        /// <summary>
        /// Counts how often a sensor or actor is used and returns the count formatted for display.
        /// Actors and sensors match only when module type, CAN id and module id all agree. Module
        /// types not listed in the switches add nothing.
        /// </summary>
        internal string getUsageCount(IAuSensorActor sensorActor)
        {
            int counter = 0;
            foreach (EventGroupModel eventGroupModel in eventGroupModels)
            {
                if (sensorActor is AuActor)
                {
                    foreach (IAuSensorActor aktor in eventGroupModel.actors)
                    {
                        if (sensorActor.module.type == aktor.module.type &&
                            sensorActor.module.canId == aktor.module.canId && sensorActor.module.id == aktor.module.id)
                        {
                            switch (sensorActor.module.type)
                            {
                                case StandardModuleModel.ModuleType.DM:
                                case StandardModuleModel.ModuleType.DMX:
                                case StandardModuleModel.ModuleType.IDM:
                                    // For these drive module types, every matching actor entry
                                    // counts, without comparing outputs.
                                    counter++;
                                    break;
                                case StandardModuleModel.ModuleType.RM6:
                                    // Each RM6 actor here must be a SimpleRelaisActor; only
                                    // entries on the same relay output count.
                                    if (((SimpleRelaisActor) sensorActor).outputId == ((SimpleRelaisActor) aktor).outputId)
                                    {
                                        counter++;
                                    }
                                    break;
                            }
                        }
                    }
                }
                else if (sensorActor is AuSensor)
                {
                    foreach (IAuSensorActor sensor in eventGroupModel.sensors)
                    {
                        // Sensors without a module are skipped before the module fields are read.
                        if (sensor.module == null)
                        {
                            continue;
                        }

                        if (sensorActor.module.type == sensor.module.type &&
                            sensorActor.module.canId == sensor.module.canId && sensorActor.module.id == sensor.module.id)
                        {
                            switch (sensorActor.module.type)
                            {
                                case StandardModuleModel.ModuleType.CM:
                                case StandardModuleModel.ModuleType.SM:
                                case StandardModuleModel.ModuleType.DM:
                                case StandardModuleModel.ModuleType.WM:
                                case StandardModuleModel.ModuleType.DMX:
                                case StandardModuleModel.ModuleType.IDM:
                                    if (sensorActor.equals(sensor))
                                    {
                                        counter++;
                                    }

                                    break;
                                case StandardModuleModel.ModuleType.IMK:
                                    // On IMK modules the kind of sensor decides: KNX sensors match
                                    // by switchId alone, while RAIN and WIND sensors use equals.
                                    switch (sensorActor.getSensorActorType())
                                    {
                                        case AuSensorActorType.KNX:
                                            if (sensorActor is KnxSensor && sensor is KnxSensor &&
                                                ((KnxSensor) sensorActor).switchId == ((KnxSensor) sensor).switchId)
                                            {
                                                counter++;
                                            }

                                            break;
                                        case AuSensorActorType.RAIN:
                                        case AuSensorActorType.WIND:
                                            if (sensorActor.equals(sensor))
                                            {
                                                counter++;
                                            }

                                            break;
                                    }

                                    break;
                            }
                        }
                    }
                }
            }

            // This check runs after the group scan for any SimpleRelaisActor, adding each drive
            // module notification setting that points at this relay. For example, a relay output
            // used in one group and set as DM notification contact 1 gives " (2)".
            if (sensorActor is SimpleRelaisActor)
            {
                foreach (KeyValuePair<byte, List<StandardModuleModel>> keyValuePair in ModuleManager.getInstance()
                    .moduleModels)
                foreach (StandardModuleModel standardModuleModelse in keyValuePair.Value)
                {
                    switch (standardModuleModelse.type)
                    {
                        case StandardModuleModel.ModuleType.DM:
                        case StandardModuleModel.ModuleType.DMX:
                        case StandardModuleModel.ModuleType.IDM:
                            foreach (KeyValuePair<MODULE, object> keyValuePair2 in standardModuleModelse.specificValues)
                            {
                                switch (keyValuePair2.Key)
                                {
                                    case MODULE.DM_NOTIFICATION_CONTACT_1:
                                    case MODULE.DM_NOTIFICATION_CONTACT_2:
                                    case MODULE.IDM_STROKE_EVALUATION_REACTION_1:
                                    case MODULE.IDM_STROKE_EVALUATION_REACTION_2:
                                        // The values stored under these four keys must be
                                        // DriveModule.NotContactOption, or the cast throws.
                                        DriveModule.NotContactOption notificationEvent =
                                            (DriveModule.NotContactOption) keyValuePair2.Value;
                                        if (sensorActor.module.canId == notificationEvent.canId &&
                                            sensorActor.module.id == notificationEvent.moduleId &&
                                            ((SimpleRelaisActor) sensorActor).outputId == notificationEvent.relaisId)
                                        {
                                            counter++;
                                        }
                                        break;
                                }
                            }
                            break;
                    }
                }
            }

            // A count of 3 is returned as " (3)", with the leading space and parentheses.
            return " (" + counter + ")";
        }

        internal void removeModel(EventGroupModel eventGroupModel)
        {
            // List.Remove drops the first entry that equals the argument and does nothing if the
            // model is absent.
            eventGroupModels.Remove(eventGroupModel);
        }

        /// <summary>
        /// Numbers the models in list order starting at 1, so three models get 1, 2 and 3. Earlier
        /// ids are overwritten, including -1, which lets every renumbered model match in
        /// addEventGroupModel's merge check.
        /// </summary>
        internal void setGroupIds()
        {
            int i = 1;
            foreach (var model in mEventGroupModels)
            {
                model.groupId = i++;
            }
        }
    }
}
