/*
 * Builds the view for a KNX module. The status tab gets a static-data group holding hardware
 * information and a firmware-update control, followed by a live-data group filled from the
 * supplied live values. No settings produce dependent values.
 */
using System.Collections.Generic;
using JALBETIA.PresentationLayer.CustomUiElements;
using JALBETIA.ManagerLayer.Models.Modules;
using static JALBETIA.ManagerLayer.Models.Modules.ConfigItems;

namespace JALBETIA.PresentationLayer.Views.Modules.KNX
{
    class KNXModuleView : StandardModuleView
    {
        public KNXModuleView(bool isPropertyTabPage)
            : base(isPropertyTabPage, true)
        {
        }

        public override void initializeUi(byte moduleId, Dictionary<string, Dictionary<MODULE, object>> liveValues)
        {
            AuFlowLayoutGroupBox groupBoxStaticData = mStatusTabPage.getNewFlowLayoutGroupBox("_STATIC_DATA");
            addHardwareInfos(groupBoxStaticData, moduleId);
            addFirmwareUpdate(groupBoxStaticData, false);
            AuFlowLayoutGroupBox groupBoxLiveData = mStatusTabPage.getNewFlowLayoutGroupBox("_LIVE_DATA");
            addLiveDataKnx(groupBoxLiveData, liveValues);
        }

        /// <summary>
        /// Returns a new empty list on every call, so callers get no dependent values whatever the
        /// model holds.
        /// </summary>
        protected override List<MODULE> setDependentValues(StandardModuleModel model)
        {
			// KNX IC has no configurable parameters:
			return new List<MODULE>(); 
        }
    }
}
