/*
 * Holds one control unit's setup: its CAN id and name taken from a MetaModule, its module models,
 * its event groups and a block of operation parameter bytes. Both constructors fill the same
 * fields: one works from raw models plus a parameter block, the other from live module
 * controllers. The static getDefaultEventGroups sorts modules into CM, SM, drive and weather
 * modules and builds default SHEV, VENT and WEATHER groups. It assigns drive-module actors to
 * sensor modules by id range. The instance queries scan mModuleModels or mEventGroupModels
 * linearly and return new lists, while equals compares identity, groups and modules position by
 * position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JALBETIA.ManagerLayer.Controllers.EventGroups;
using JALBETIA.ManagerLayer.Controllers.Modules;
using JALBETIA.ManagerLayer.Models.EventGroups;
using JALBETIA.ManagerLayer.Models.Modules;
using static JALBETIA.ManagerLayer.Models.Modules.ConfigItems;
using JALBETIALIB.Konfig;

namespace JALBETIA.HardwareLayer
{
    [Serializable]
    public class Configuration
    {
        /// <summary>
        /// Number of leading bytes copied from a unit parameter block into mOperationParameters;
        /// DEFAULT_PARAMETERS holds exactly this many bytes.
        /// </summary>
        public const int OPERATION_PARAM_LENGTH = 100;
        public const int UNIT_PARAM_LENGTH = 750;
        public static byte[] DEFAULT_PARAMETERS = {
            0xFF, 0x00, 0x64, 0x04, 0x05, 0xC8, 0xA0, 0x8C, 0x80, 0x3E, 
            0xE0, 0x2E, 0x3E, 0x03, 0xE0, 0x2E, 0xE8, 0x03, 0x70, 0x17, 
            0xB0, 0x04, 0x70, 0x17, 0x00, 0x00, 0x70, 0x17, 0xB0, 0x04, 
            0x70, 0x17, 0xB0, 0x04, 0xC8, 0x00, 0x32, 0x00, 0x2C, 0x01, 
            0x47, 0x00, 0x00, 0x00, 0x14, 0xE0, 0x2E, 0x03, 0x77, 0x10, 
            0x00, 0x00, 0xFF, 0xFF, 0xFF, 0xFF, 0x80, 0x3E, 0x00, 0x00, 
            0x00, 0x00, 0x00, 0x00, 0xA8, 0x61, 0xFF, 0xFF, 0xFF, 0xFF, 
            0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 
            0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 
            0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0x00, 0x00
        };
        private byte mCanId;
        private string mUnitName;
        private List<EventGroupModel> mEventGroupModels = new List<EventGroupModel>();
        private List<StandardModuleModel> mModuleModels = new List<StandardModuleModel>();
        /// <summary>
        /// Cloned so that writing to one configuration's parameters never alters the shared static
        /// default array or any other instance.
        /// </summary>
        private byte[] mOperationParameters = (byte[])DEFAULT_PARAMETERS.Clone();

        /// <summary>
        /// Takes the name and CAN id from the first MetaModule in moduleModels and keeps both lists
        /// by reference, without copying them. If no module is a MetaModule, the name stays null
        /// and canId stays 0.
        /// </summary>
        public Configuration(List<StandardModuleModel> moduleModels, List<EventGroupModel> eventGroupModels, byte[] unitParams)
        {
            foreach (var module in moduleModels)
            {
                if (module is MetaModule)
                {
                    mUnitName = ((MetaModule)module).name;
                    mCanId = ((MetaModule)module).canId;
                    break;
                }
            }

            mEventGroupModels = eventGroupModels;
            mModuleModels = moduleModels;
            // Only a block of at least OPERATION_PARAM_LENGTH bytes replaces the defaults, and
            // only its first 100 bytes are used. A 750-byte block contributes bytes 0 to 99, while
            // a 50-byte block is ignored and the defaults stay. A null block throws on Length.
            if (unitParams.Length >= OPERATION_PARAM_LENGTH)
            {
                for (var i = 0; i < OPERATION_PARAM_LENGTH; i++)
                {
                    mOperationParameters[i] = unitParams[i];
                }
            }
        }

        /// <summary>
        /// Every MetaModule found overwrites the name and CAN id, so the last one wins. The models
        /// are appended to this instance's own list instead of adopting a caller's list, and the
        /// operation parameters stay at the defaults.
        /// </summary>
        public Configuration(List<EventGroupModel> eventGroupModels, List<ModuleController> moduleControllers)
        {
            foreach (ModuleController controller in moduleControllers)
            {
                StandardModuleModel module = controller.model;
                if (module is MetaModule)
                {
                    mUnitName = ((MetaModule)module).name;
                    mCanId = ((MetaModule)module).canId;
                }
                mModuleModels.Add(module);
            }
            mEventGroupModels = eventGroupModels;
        }

        /// <summary>
        /// Gibt die CAN-Id der Steuereinheit zurück
        /// </summary>
        public byte canId => mCanId;
        
        /// <summary>
        /// eventGroups and modules return the internal lists, so changes made through them change
        /// this configuration.
        /// </summary>
        public List<EventGroupModel> eventGroups => mEventGroupModels;

        public List<StandardModuleModel> modules => mModuleModels;
        
        /// <summary>
        /// Der anwenderdefinierte Name der Anlage
        /// </summary>
        public string name => mUnitName;
        
        /// <summary>
        /// The array itself is returned, so writes by a caller change this configuration's
        /// parameters.
        /// </summary>
        public byte[] operationParameters => mOperationParameters;
        

        /// <summary>
        /// Builds default groups in a fixed order: one SHEV and one VENT group for the CM, one SHEV
        /// group per SM, one VENT group per SM, one VENT group per drive module, and one WEATHER
        /// group only if a weather module exists. Two SMs, three drive modules and a weather module
        /// yield 2 + 2 + 2 + 3 + 1 = 10 groups.
        /// </summary>
        public static List<EventGroupModel> getDefaultEventGroups(
            List<StandardModuleModel> specificModuleModels)
        {
            List<EventGroupModel> eventGroups = new List<EventGroupModel>();

            SensorModule mWeather = null;
            List<SensorModule> mSensorModules = new List<SensorModule>();
            List<StandardModuleModel> mDriveModules = new List<StandardModuleModel>();
            List<WeatherModule> mWeatherModules = new List<WeatherModule>();

            // Upper id bound for the CM's SHEV drive modules when there are no SMs; getCMSHEVGroup
            // replaces it with the first SM's id otherwise.
            int startCM = 65;
            
            // Each module lands in at most one bucket: a later CM replaces an earlier one, and
            // modules of other kinds are dropped. SMs and drive modules keep input order, which
            // decides the id bounds computed by the group builders.
            foreach (StandardModuleModel module in specificModuleModels)
            {
                if (module is SensorModule && ((SensorModule)module).type == StandardModuleModel.ModuleType.CM)
                {
                    mWeather = (SensorModule)module;
                }
                else if (module is SensorModule && ((SensorModule)module).type == StandardModuleModel.ModuleType.SM)
                {
                    mSensorModules.Add((SensorModule)module);
                }
                else if (module is DriveModule || module is IntelligentDriveModule)
                {
                    mDriveModules.Add(module);
                }
                else if (module is WeatherModule)
                {
                    mWeatherModules.Add((WeatherModule)module);
                }
            }

            // The CM groups are built even without a CM; they then hold no sensors but still
            // collect drive actors.
            eventGroups.Add(getCMSHEVGroup(mWeather, mSensorModules, mDriveModules, startCM));

            eventGroups.Add(getCMVentGroup(mWeather, mDriveModules));

            int count = 2;
            foreach (SensorModule sm in mSensorModules)
            {
                eventGroups.Add(getSMSHEVGroup(sm, mSensorModules, mDriveModules, count));
                count++;
            }
                
            count = 2;
            foreach (SensorModule sm in mSensorModules)
            {
                eventGroups.Add(getSmVentGroup(sm, mSensorModules, mDriveModules, count));
                count++;
            }

            foreach (StandardModuleModel dm in mDriveModules)
            {
                eventGroups.Add(getDMVentGroup(dm, count));
                count++;
            }

            count = 1;
            if (mWeatherModules.Count > 0)
            {
                eventGroups.Add(getWmWeatherGroup(mWeatherModules, mDriveModules, count));
            }

            return eventGroups;
        }

        /// <summary>
        /// Vergleicht dieses Konfigurationsobjekt mit einem anderen um zu schauen, ob sie 
        /// die selben Einstellungen besitzen.
        /// </summary>
        /// <param name="configuration">Die zu vergleichende Konfiguration</param>
        /// <returns>true, falls es die gleichen Einstellunge sind</returns>
        public bool equals(Configuration configuration)
        {
            // The identity check fails only when both CAN id and unit name differ; matching either
            // one lets the comparison go on. A null argument still ends in false, at the latest at
            // the group-count check.
            if (canId != configuration?.canId)
            {
                if (mUnitName != configuration?.name)
                {
                    return false;
                }
            }

            // Groups and modules are compared index by index with their own equals, so the same
            // items in a different order count as different.
            if (mEventGroupModels.Count != configuration?.eventGroups.Count)
            {
                return false;
            }

            for (int i = 0; i < mEventGroupModels.Count; i++)
            {
                if (!mEventGroupModels[i].equals(configuration.eventGroups[i]))
                {
                    return false;
                }
            }

            if (mModuleModels.Count != configuration.modules.Count)
            {
                return false;
            }
            
            for (int i = 0; i < mModuleModels.Count; i++)
            {
                if (!mModuleModels[i].equals(configuration.modules[i]))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Vergleicht, ob die benötigten Module für die Anlage dieser Konfiguration vorhanden sind.
        /// </summary>
        /// <param name="modules">Die im Netz vorhandenen Module.</param>
        /// <returns>true, falls die benötigten im Netz vohanden sind.</returns>
        public bool equalsJalbeTiaConstruction(List<StandardModuleModel> modules)
        {
            // Only module types are compared, position by position; ids and settings are ignored,
            // so a network listing the same types in another order does not match.
            if (mModuleModels.Count != modules.Count)
            {
                return false;
            }
            for (int i = 0; i < mModuleModels.Count; i++)
            {
                if (mModuleModels[i].type != modules[i].type)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Gibt alle Aktoren für einen bestimmten Ereignisgruppentyp zurück
        /// </summary>
        /// <param name="type">Der Typ für die Aktoren</param>
        public List<IAuSensorActor> getAllActorsForType(EventGroupController.Type type)
        {
            // Actors come out grouped by module in mModuleModels order; an empty list means no
            // module has an actor for that type.
            List<IAuSensorActor> actors = new List<IAuSensorActor>();

            foreach (StandardModuleModel module in mModuleModels)
            {
                foreach (IAuSensorActor actor in module.actors)
                {
                    if (actor.getEventGroupType() == type)
                    {
                        actors.Add(actor);
                    }
                }
            }


            return actors;
        }

        /// <summary>
        /// Gibt alle Sensoren für einen bestimmten Ereignisgruppentyp zurück
        /// </summary>
        /// <param name="type">Der Typ für die Sensoren</param>
        public List<IAuSensorActor> getAllSensorsForType(EventGroupController.Type type)
        {
            // Same scan as getAllActorsForType, but over each module's sensors.
            List<IAuSensorActor> sensors = new List<IAuSensorActor>();

            foreach (StandardModuleModel module in mModuleModels)
            {
                foreach (IAuSensorActor sensor in module.sensors)
                {
                    if (sensor.getEventGroupType() == type)
                    {
                        sensors.Add(sensor);
                    }
                }
            }

            return sensors;
        }

        /// <summary>
        /// Gibt alle Module eines Typen zurück
        /// </summary>
        /// <param name="type"></param> Der Typ, nach dem geschaut wird.
        /// <returns>Alle Module des bestimmten typs</returns>
        public List<StandardModuleModel> getModulesOfType(StandardModuleModel.ModuleType type)
        {
            List<StandardModuleModel> foundModules = new List<StandardModuleModel>();
            foreach (StandardModuleModel module in mModuleModels)
            {
                if (module.type == type)
                {
                    foundModules.Add(module);
                }
            }

            return foundModules;
        }

        /// <summary>
        /// Filters eventGroups by type, keeping list order; the list is new, but the group models
        /// in it are shared.
        /// </summary>
        internal IEnumerable<EventGroupModel> getEventGroupModelsFromType(EventGroupController.Type type)
        {
            List<EventGroupModel> groupModels = new List<EventGroupModel>();

            foreach (var group in eventGroups)
            {
                if (group.type == type)
                {
                    groupModels.Add(group);
                }
            }

            return groupModels;
        }

        /// <summary>
        /// Goes through the preset ids in order and adds an id once for every module with that id
        /// whose value for option is a bool set to true. A missing key or a non-bool value counts
        /// as not enabled. Duplicate preset ids give duplicate results, and ids with no matching
        /// module are dropped.
        /// </summary>
        internal List<ushort> getModulesWithOptionEnabled(List<ushort> presetList,
            MODULE option)
        {
            List<ushort> result = new List<ushort>();
            foreach (ushort presetId in presetList)
            {
                // Widened to uint for the comparison with module.id and cast back when added, so
                // returned values equal the preset ids.
                uint id = presetId;
                foreach (StandardModuleModel module in mModuleModels)
                {
                    if (module.id == id)
                    {
                        if (module.specificValues.ContainsKey(option))
                        {
                            if (module.specificValues[option] is bool)
                            {
                                if ((bool) module.specificValues[option])
                                {
                                    result.Add((ushort)id);
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the owning module of each sensor in the group, limited to modules of this
        /// configuration whose type is among the given types. A module with several matching
        /// sensors appears once per sensor.
        /// </summary>
        internal List<StandardModuleModel> getSensorsOfModuleType(EventGroupModel.SHEV mGroup,
            params StandardModuleModel.ModuleType[] types)
        {
            List<StandardModuleModel> foundModules = new List<StandardModuleModel>();
            foreach (IAuSensorActor sensor in mGroup.sensors)
            {
                if (mModuleModels.Contains(sensor.module))
                {
                    if (types.Contains(sensor.module.type))
                    {
                        foundModules.Add(sensor.module);
                    }
                }
                
            }

            return foundModules;
        }

        /// <summary>
        /// SHEV group for the CM with priority 0: the CM's SHEV sensors plus the SHEV actors of
        /// every drive module whose id is below limit. For example, SMs 10 and 20 with drive
        /// modules 5, 12 and 25 give limit 10, so only module 5 contributes; with no SMs the limit
        /// stays 65.
        /// </summary>
        private static EventGroupModel getCMSHEVGroup(
            SensorModule cm,
            List<SensorModule> sms,
            List<StandardModuleModel> dms,
            int limit)
        {
            EventGroupModel model = EventGroupModel.getNewModel(
                EventGroupController.Type.SHEV, "");
            model.priority = 0;

            if (cm != null)
            {
                foreach (IAuSensorActor sensor in cm.sensors)
                {
                    if (sensor.getEventGroupType() == model.type)
                    {
                        model.sensors.Add(sensor);
                    }
                }
            }

            if (sms.Count > 0)
            {
                limit = sms[0].id;
            }

            foreach (StandardModuleModel module in dms)
            {
                if (module.id < limit)
                {
                    foreach (IAuSensorActor actor in module.actors)
                    {
                        if (actor.getEventGroupType() == model.type)
                        {
                            model.addActor(actor);
                        }
                    }
                }
            }


            return model;
        }

        /// <summary>
        /// VENT group for the CM with priority 3; unlike the CM's SHEV group, it takes VENT actors
        /// from every drive module, with no id bound.
        /// </summary>
        private static EventGroupModel getCMVentGroup(
            SensorModule cm,
            List<StandardModuleModel> dms)
        {
            EventGroupModel model = EventGroupModel.getNewModel(
                EventGroupController.Type.VENT, "");
            model.priority = 3;

            if (cm != null)
            {
                foreach (IAuSensorActor sensor in cm.sensors)
                {
                    if (sensor.getEventGroupType() == model.type)
                    {
                        model.sensors.Add(sensor);
                    }
                }
            }

            foreach (StandardModuleModel dm in dms)
            {
                foreach (IAuSensorActor actor in dm.actors)
                {
                    if (actor.getEventGroupType() == model.type)
                    {
                        model.addActor(actor);
                    }
                }
            }

            return model;
        }

        /// <summary>
        /// Per-drive-module VENT group with priority 1, holding only that module's own VENT sensors
        /// and actors.
        /// </summary>
        private static EventGroupModel getDMVentGroup(
            StandardModuleModel dm,
            int count)
        {
            EventGroupModel model = EventGroupModel.getNewModel(
                EventGroupController.Type.VENT, "");
            model.priority = 1;

            foreach (IAuSensorActor sensor in dm.sensors)
            {
                if (sensor.getEventGroupType() == model.type)
                {
                    model.sensors.Add(sensor);
                }
            }

            foreach (IAuSensorActor actor in dm.actors)
            {
                if (actor.getEventGroupType() == model.type)
                {
                    model.addActor(actor);
                }
            }

            return model;
        }

        /// <summary>
        /// SHEV group for one SM with priority 0: its SHEV sensors plus the SHEV actors of drive
        /// modules whose ids lie strictly between this SM's id and the next bound.
        /// </summary>
        private static EventGroupModel getSMSHEVGroup(
            SensorModule sm,
            List<SensorModule> sms,
            List<StandardModuleModel> dms,
            int count)
        {
            EventGroupModel model = EventGroupModel.getNewModel(
                EventGroupController.Type.SHEV, "");
            model.priority = 0;

            foreach (IAuSensorActor sensor in sm.sensors)
            {
                if (sensor.getEventGroupType() == model.type)
                {
                    model.sensors.Add(sensor);
                }
            }

            // The bound is 65 for the last SM in the list. Otherwise it is the id of the first
            // listed SM with a higher id, or 65 if there is none. With SMs 10 and 20 and drive
            // modules 5, 12 and 25, SM 10 gets bound 20 and takes module 12, and SM 20 gets 65 and
            // takes module 25.
            int maxId = 65;
            if (sms.Last() != sm)
            {
                foreach (SensorModule module in sms)
                {
                    if (module.id > sm.id)
                    {
                        maxId = module.id;
                        break;
                    }
                }
            }

            foreach (StandardModuleModel module in dms)
            {
                if (module.id > sm.id && module.id < maxId)
                {
                    foreach (IAuSensorActor actor in module.actors)
                    {
                        if (actor.getEventGroupType() == model.type)
                        {
                            model.addActor(actor);
                        }
                    }
                }
            }

            return model;
        }

        /// <summary>
        /// Uses the same drive-module id range as getSMSHEVGroup, but collects VENT sensors and
        /// actors, with priority 2.
        /// </summary>
        private static EventGroupModel getSmVentGroup(
            SensorModule sm,
            List<SensorModule> sms,
            List<StandardModuleModel> dms,
            int count)
        {
            EventGroupModel model = EventGroupModel.getNewModel(
                EventGroupController.Type.VENT, "");
            model.priority = 2;

            foreach (IAuSensorActor sensor in sm.sensors)
            {
                if (sensor.getEventGroupType() == model.type)
                {
                    model.sensors.Add(sensor);
                }
            }
            
            int maxId = 65;
            if (sms.Last() != sm)
            {
                foreach (SensorModule module in sms)
                {
                    if (module.id > sm.id)
                    {
                        maxId = module.id;
                        break;
                    }
                }
            }
            
            foreach (StandardModuleModel module in dms)
            {
                if (module.id > sm.id && module.id < maxId)
                {
                    foreach (IAuSensorActor actor in module.actors)
                    {
                        if (actor.getEventGroupType() == model.type)
                        {
                            model.addActor(actor);
                        }
                    }
                }
            }

            return model;
        }

        /// <summary>
        /// Single WEATHER group with priority 4, pooling the WEATHER sensors of all weather modules
        /// and the WEATHER actors of all drive modules.
        /// </summary>
        private static EventGroupModel getWmWeatherGroup(
            List<WeatherModule> wms,
            List<StandardModuleModel> dms,
            int count)
        {
            EventGroupModel model = EventGroupModel.getNewModel(
                EventGroupController.Type.WEATHER, "");
            model.priority = 4;

            foreach (WeatherModule wm in wms)
            {
                foreach (IAuSensorActor sensor in wm.sensors)
                {
                    if (sensor.getEventGroupType() == model.type)
                    {
                        model.sensors.Add(sensor);
                    }
                }
            }

            foreach (StandardModuleModel dm in dms)
            {
                foreach (IAuSensorActor actor in dm.actors)
                {
                    if (actor.getEventGroupType() == model.type)
                    {
                        model.addActor(actor);
                    }
                }
            }

            return model;
        }
    }
}
