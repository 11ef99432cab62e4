/*
 * Holds one EventGroupModel.SHEV, set by the constructor and returned by Models, next to four
 * public ushort fields for action-list and evaluation indices that the class never sets itself.
 */
using JALBETIA.ManagerLayer.Models.EventGroups;

namespace JALBETIA.HardwareLayer.Bulk.Compile
{
    public class MetaSHEVGroup
    {
        public ushort mActionListSHEVClose;
        public ushort mActionListSHEVOpen;
        public ushort mActionListSHEVUnused;
        public ushort mEvaluationIndex;

        //SHEVS
        public EventGroupModel.SHEV mGroup;

        public MetaSHEVGroup(EventGroupModel.SHEV newGroup)
        {
            mGroup = newGroup;
        }

        public EventGroupModel.SHEV Models
        {
            get
            {
                return mGroup;
            }
        }
    }
}
