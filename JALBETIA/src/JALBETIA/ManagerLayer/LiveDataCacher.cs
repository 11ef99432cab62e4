/*
 * Caches the latest live values per CAN id and module id, keyed by MODULE, in one static
 * three-level dictionary that every caller shares. updateData writes values in as they arrive and
 * getData reads single entries back. synchronizeLoadedDataWithModels copies cached values into
 * freshly loaded module models so that they start with current readings.
 */
using System.Collections.Generic;
using System.Linq;
using JALBETIA.ManagerLayer.Models.Modules;
using static JALBETIA.ManagerLayer.Models.Modules.ConfigItems;

namespace JALBETIA.ManagerLayer
{
    public class LiveDataCacher
    {
        /// <summary>
        /// The levels are CAN id, then module id, then MODULE key; because the field is static, the
        /// data would be shared even if more than one instance were created.
        /// </summary>
        private static Dictionary<byte, Dictionary<byte, Dictionary<MODULE, object>>> mLiveData = new Dictionary<byte, Dictionary<byte, Dictionary<MODULE, object>>>();
        private static LiveDataCacher mInstance;

        public static LiveDataCacher getInstance()
        {
            return mInstance ?? (mInstance = new LiveDataCacher());
        }

        public object getData(byte canId, byte moduleId, MODULE key)
        {
            // Each level is checked before it is indexed, so a missing CAN id, module or key
            // yields null instead of a KeyNotFoundException; a stored null value reads the same
            // way.
            if(mLiveData.ContainsKey((canId)) && mLiveData[canId].ContainsKey(moduleId) && mLiveData[canId][moduleId].ContainsKey(key))
            {
                return mLiveData[canId][moduleId][key];
            }

            return null;
        }

        public void synchronizeLoadedDataWithModels(List<StandardModuleModel> models)
        {
            foreach(StandardModuleModel model in models)
            {
                // A model whose CAN id and module id have no cache entry is left untouched.
                if (mLiveData.ContainsKey(model.canId) && mLiveData[model.canId].ContainsKey(model.id))
                {
                    foreach (var liveValue in model.liveValues)
                    {
                        // This walks each inner dictionary by position with ElementAt, which
                        // rescans from the start at each step. It only fills keys the model
                        // already has: cached keys that are absent from the model are not added,
                        // and model values with no cached counterpart keep their loaded value.
                        for (var i = 0; i < liveValue.Value.Count; i++)
                        {
                            if (mLiveData[model.canId][model.id].ContainsKey(liveValue.Value.ElementAt(i).Key))
                            {
                                model.liveValues[liveValue.Key][liveValue.Value.ElementAt(i).Key] =
                                    mLiveData[model.canId][model.id][liveValue.Value.ElementAt(i).Key];
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Inserts or overwrites one value and creates any missing level. For example, on an empty
        /// cache updateData(3, 5, k, v) builds 3 → {5 → {k → v}}, and a repeat call with the same
        /// ids and key replaces v.
        /// </summary>
        public void updateData(byte canId, byte moduleId, MODULE key, object value)
        {
            if (mLiveData.ContainsKey(canId))
            {
                if (mLiveData[canId].ContainsKey(moduleId))
                {
                    if (mLiveData[canId][moduleId].ContainsKey(key))
                    {
                        mLiveData[canId][moduleId][key] = value;
                    }
                    else
                    {
                        mLiveData[canId][moduleId].Add(key, value);
                    }
                }
                else
                {
                    mLiveData[canId].Add(moduleId, new Dictionary<MODULE, object>
                    {
                        {key, value}
                    });
                }
            }
            else
            {
                mLiveData.Add(canId, new Dictionary<byte, Dictionary<MODULE, object>>
                {
                    {
                        moduleId,
                        new Dictionary<MODULE, object>
                        {
                            {
                                key, value
                            }
                        }
                    }
                });
            }
        }
    }
}
