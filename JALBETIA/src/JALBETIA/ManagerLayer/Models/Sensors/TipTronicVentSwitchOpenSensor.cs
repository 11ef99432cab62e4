/*
 * Sensor for the open contact of one of the numbered TipTronic switches, grouped with vent events.
 * The switch number given at construction decides both the displayed name, the localized switch
 * label followed by the number, and the sensor/actor type reported.
 */
using System;
using JALBETIALIB.Konfig;
using JALBETIA.ManagerLayer.Models.Modules;
using JALBETIA.ManagerLayer.Controllers.EventGroups;
using JALBETIA.Resources.Languages;

namespace JALBETIA.ManagerLayer.Models.Sensors
{
    [Serializable]
    public class TipTronicVentSwitchOpenSensor : AuSensor
    {
	    private readonly int mSwitchId;

	    public TipTronicVentSwitchOpenSensor(StandardModuleModel module, int switchId) : base(module)
	    {
		    this.mSwitchId = switchId;
	    }

	    public override EventGroupController.Type getEventGroupType()
	    {
		    return EventGroupController.Type.VENT;
	    }

	    public override string getName(bool showUsage = true)
	    {
		    // showUsage is ignored; no usage count is appended here.
		    return strings._SWITCH + " " + this.mSwitchId;
	    }

	    public override AuSensorActorType getSensorActorType()
	    {
		    // Switch ids 1 to 4 map to their own types; any other id, for example 0 or 5, falls
		    // back to the switch-one type.
		    switch (this.mSwitchId)
		    {
			    case 1:
				    return AuSensorActorType.TIPTRONIC_SWITCH_ONE_OPEN;
			    case 2:
				    return AuSensorActorType.TIPTRONIC_SWITCH_TWO_OPEN;
			    case 3:
				    return AuSensorActorType.TIPTRONIC_SWITCH_THREE_OPEN;
			    case 4:
				    return AuSensorActorType.TIPTRONIC_SWITCH_FOUR_OPEN;
			    default:
				    return AuSensorActorType.TIPTRONIC_SWITCH_ONE_OPEN;
		    }
	    }
    }
}
