/*
 * Pairs one Vent event group with ushort index slots for its action lists and evaluations; the
 * constructor stores the group and Models returns that same reference.
 */
using JALBETIA.HardwareLayer;
using static JALBETIA.ManagerLayer.Models.EventGroups.EventGroupModel;

namespace JALBETIA.HardwareLayer.Bulk.Compile {
    public class MetaVentGroup {
        /// <summary>
        /// Each index field stays zero until set from outside, because the constructor assigns only
        /// mGroup.
        /// </summary>
        public ushort mActionListCloseIDMIndex;
        public ushort mActionListCloseIndex;
        public ushort mActionListCloseKNXIndex;
        public ushort mActionListKNXSetValueIndex;
        public ushort mActionListOpenIDMIndex;
        public ushort mActionListOpenIndex;
        public ushort mActionListOpenKNXIndex;
        public ushort mActionListPrioIndex;
        public ushort mActionListSetValueIndex;
        public ushort mActionListStopIndex;
        public ushort mEvaluationIDMIndex;
        public ushort mEvaluationIndex;
        public ushort mEvaluationKNXIndex;
        public ManagerLayer.Models.EventGroups.EventGroupModel.Vent mGroup;

        public MetaVentGroup(ManagerLayer.Models.EventGroups.EventGroupModel.Vent newGroup) {
            mGroup=newGroup;
        }

        /// <summary>
        /// Returns the stored group itself, so changes made through it show in mGroup.
        /// </summary>
        public ManagerLayer.Models.EventGroups.EventGroupModel.Vent Models {
            get {
                return mGroup;
            }
        }
    }
}
