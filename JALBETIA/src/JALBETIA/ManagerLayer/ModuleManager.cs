/*
 * Holds the module models of each unit in a dictionary keyed by CAN id, behind a singleton that
 * throws on a second construction. Units are added whole and cleared together. Queries either
 * filter modules by type or collect actors and sensors whose event group type matches. Per-unit
 * lookups return an empty list, an empty string or null for an unknown CAN id rather than
 * throwing. getAllModsFromType keeps a key for every CAN id even when no module matches, which
 * callers must allow for.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JALBETIA.ManagerLayer.Controllers.EventGroups;
using JALBETIA.ManagerLayer.Controllers.Modules;
using JALBETIA.ManagerLayer.Models.Modules;
using JALBETIALIB.Konfig;

namespace JALBETIA.ManagerLayer
{
    public class ModuleManager
    {
        private static ModuleManager mInstance;
        
        /// <summary>
        /// The controller is created with the manager and only exposed read-only; it is not used
        /// elsewhere in this class.
        /// </summary>
        private ModuleController mModuleController = new ModuleController();
        private Dictionary<byte, List<StandardModuleModel>> mModuleModels = new Dictionary<byte, List<StandardModuleModel>>();

        public ModuleManager()
        {
            if (mInstance != null)
            {
                throw new Exception();
            }
            
            mInstance = this;
        }

        public static ModuleManager getInstance()
        {
            return mInstance;
        }
        
        public ModuleController moduleController
        {
            get { return mModuleController; }
        }

        /// <summary>
        /// Returns the live dictionary, so callers iterating it see and share the manager's current
        /// state.
        /// </summary>
        public Dictionary<byte, List<StandardModuleModel>> moduleModels
        {
            get { return mModuleModels; }
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException if the CAN id is already present. The list is
        /// stored as given, not copied.
        /// </summary>
        public void addModules(byte key, List<StandardModuleModel> modules)
        {
            mModuleModels.Add(key, modules);
        }

        public void clearAllModules()
        {
            mModuleModels.Clear();
        }

        /// <summary>
        /// Collects the actors of every module on the unit whose event group type equals type; an
        /// unknown canId gives an empty list.
        /// </summary>
        public List<IAuSensorActor> getAllActorsForType(byte canId, EventGroupController.Type type)
        {
            List<IAuSensorActor> resultList = new List<IAuSensorActor>();

            if (mModuleModels.ContainsKey(canId))
            {
                foreach (StandardModuleModel model in mModuleModels[canId])
                {
                    foreach (IAuSensorActor actor in model.actors)
                    {
                        if (actor.getEventGroupType() == type)
                        {
                            resultList.Add(actor);
                        }
                    }
                }
            }

            return resultList;
        }
        
        public List<byte> getAllCanIds()
        {
            List<byte> ids = new List<byte>();
            foreach (byte key in mModuleModels.Keys)
            {
                ids.Add(key);
            }

            return ids;
        }

        /// <summary>
        /// Each stored CAN id gets an entry even when no module matches. For example, units 1 with
        /// [MM, DM] and 2 with [DM] queried for MM give {1: [MM], 2: []}.
        /// </summary>
        public Dictionary<byte, List<StandardModuleModel>> getAllModsFromType(StandardModuleModel.ModuleType type)
        {
            Dictionary<byte, List<StandardModuleModel>> resultDict = new Dictionary<byte, List<StandardModuleModel>>();
            foreach (KeyValuePair<byte, List<StandardModuleModel>> moduleModelPair in mModuleModels)
            {
                resultDict.Add(moduleModelPair.Key,
                    moduleModelPair.Value.Where(n => n.type == type).ToList());
            }

            return resultDict;
        }

        public List<IAuSensorActor> getAllSensorsForType(byte canId, EventGroupController.Type type)
        {
            List<IAuSensorActor> resultList = new List<IAuSensorActor>();

            if (mModuleModels.ContainsKey(canId))
            {
                foreach (StandardModuleModel model in mModuleModels[canId])
                {
                    foreach (IAuSensorActor actor in model.sensors)
                    {
                        if (actor.getEventGroupType() == type)
                        {
                            resultList.Add(actor);
                        }
                    }
                }
            }

            return resultList;
        }
        /// <summary>
        /// Unlike the per-unit overload, this builds one entry per stored CAN id, with an empty
        /// list where no sensor matches.
        /// </summary>
        public Dictionary<byte, List<IAuSensorActor>> getAllSensorsForType(EventGroupController.Type type)
        {
            Dictionary<byte, List<IAuSensorActor>> resultList = new Dictionary<byte, List<IAuSensorActor>>();

            foreach (KeyValuePair<byte, List<StandardModuleModel>> moduleModel in mModuleModels)
            {
                List<IAuSensorActor> resultInnerList = new List<IAuSensorActor>();
                foreach (StandardModuleModel model in moduleModel.Value)
                {
                    foreach (IAuSensorActor actor in model.sensors)
                    {
                        if (actor.getEventGroupType() == type)
                        {
                            resultInnerList.Add(actor);
                        }
                    }
                }
                resultList.Add(moduleModel.Key, resultInnerList);
            }

            return resultList;
        }

        /// <summary>
        /// Returns the first module with that id on the unit, or null when the CAN id is unknown or
        /// no module matches.
        /// </summary>
        public StandardModuleModel getModuleModel(byte canId, byte moduleId)
        {
            if (mModuleModels.ContainsKey(canId))
            {
                foreach (StandardModuleModel model in mModuleModels[canId])
                {
                    if (model.id == moduleId)
                    {
                        return model;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// For a known CAN id the stored list itself is returned, so changes to it reach the
        /// manager; otherwise a new empty list is returned.
        /// </summary>
        public List<StandardModuleModel> getModules(byte canId)
        {
            if (mModuleModels.ContainsKey(canId))
            {
                return mModuleModels[canId];
            }

            return new List<StandardModuleModel>();
        }

        /// <summary>
        /// The unit's name is the name of its first MM module; an empty string comes back when
        /// there is none.
        /// </summary>
        public string getNameFromUnit(byte canId)
        {
            if (mModuleModels.ContainsKey(canId))
            {
                foreach (StandardModuleModel model in mModuleModels[canId])
                {
                    if (model.type == StandardModuleModel.ModuleType.MM)
                    {
                        return model.name;
                    }
                }
            }

            return "";
        }

        /// <summary>
        /// True as soon as any unit has at least one module of the type, since getAllModsFromType
        /// also lists units with no match.
        /// </summary>
        internal bool containsModuleOfType(StandardModuleModel.ModuleType moduleType)
        {
            foreach (KeyValuePair<byte, List<StandardModuleModel>> moduleModels in getAllModsFromType(moduleType))
            {
                if (moduleModels.Value.Count > 0)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
