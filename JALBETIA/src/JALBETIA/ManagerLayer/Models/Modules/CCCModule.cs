/*
 * Module model for the CCC type; it only tags the shared StandardModuleModel state with
 * ModuleType.CCC and adds no values of its own.
 */
using JALBETIA.ManagerLayer.Models.Modules;
using System;
using System.Collections.Generic;

namespace JALBETIA.ManagerLayer.Models.Modules {
    [Serializable]
    public class CCCModule : StandardModuleModel {

        public CCCModule(string name, byte id, byte canId, Dictionary<string, Dictionary<ConfigItems.MODULE, object>> liveData)
            : base(name, id, canId, liveData) {
            mType = ModuleType.CCC;
        }
    }
}
