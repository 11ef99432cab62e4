/*
 * Sensor for a vent switch button, grouped with vent events. Its sensor/actor type is worked out
 * once in the constructor from the module's type, the button function and the button location,
 * then stored and returned unchanged by getSensorActorType. The name is the module's name and id,
 * optionally followed by the usage count from the EventGroupManager singleton.
 */
using JALBETIA.ManagerLayer.Models.Modules;
using JALBETIA.ManagerLayer.Controllers.EventGroups;
using JALBETIALIB.Konfig;
using static JALBETIA.ManagerLayer.Models.Modules.ConfigItems;
using System;

namespace JALBETIA.ManagerLayer.Models.Sensors
{
    [Serializable]
    public class VentSwitchSensor : AuSensor
    {
	    public enum ButtonType
	    {
		    EXTERNAL,
		    FRONT_PANEL
	    }

	    public enum Function
	    {
		    OPEN,
		    CLOSE,
		    STOP
	    }

	    /// <summary>
	    /// Set only by setVentSwitchSensorType; stays at the enum's default value if no case
	    /// matches.
	    /// </summary>
	    private AuSensorActorType mVentSwitchSensorType;

	    public VentSwitchSensor(StandardModuleModel module, Function direction, ButtonType type) : base(module)
	    {
		    this.setVentSwitchSensorType(module, direction, type);
	    }

	    public override EventGroupController.Type getEventGroupType()
	    {
		    return EventGroupController.Type.VENT;
	    }

	    public override string getName(bool showUsage = true)
	    {
		    // With showUsage false the name is just module name plus id, for example a module
		    // named "M" with id 3 gives "M3".
		    return this.mModule.name + this.mModule.id + (showUsage 
				    ? EventGroupManager.getInstance().getUsageCount(this) 
				    : "");
	    }

	    public override AuSensorActorType getSensorActorType()
	    {
		    return this.mVentSwitchSensorType;
	    }

	    private void setVentSwitchSensorType(StandardModuleModel module, Function direction, ButtonType type)
	    {
		    // CM and SM modules always get the CSM external-button types and ignore ButtonType, so
		    // an SM module with FRONT_PANEL and OPEN still yields
		    // CSM_VENT_SWITCH_EXTERNAL_BUTTON_OPEN.
		    if (module.type == StandardModuleModel.ModuleType.CM || module.type == StandardModuleModel.ModuleType.SM)
		    {
			    switch (direction)
			    {
				    case Function.OPEN:
					    this.mVentSwitchSensorType = AuSensorActorType.CSM_VENT_SWITCH_EXTERNAL_BUTTON_OPEN;
					    return;
				    case Function.CLOSE:
					    this.mVentSwitchSensorType = AuSensorActorType.CSM_VENT_SWITCH_EXTERNAL_BUTTON_CLOSE;
					    return;
				    case Function.STOP:
					    this.mVentSwitchSensorType = AuSensorActorType.CSM_VENT_SWITCH_EXTERNAL_BUTTON_STOP;
					    return;
				    // A Function value outside OPEN, CLOSE and STOP leaves the type unset.
				    default:
					    return;
			    }
		    }
		    else
		    {
			    switch (direction)
			    {
				    case Function.OPEN:
					    // For other module types the button location chooses the type, for example
					    // FRONT_PANEL with OPEN yields VENT_SWITCH_FRONT_PANEL_OPEN.
					    this.mVentSwitchSensorType = (type == ButtonType.EXTERNAL ? AuSensorActorType.VENT_SWITCH_EXTERNAL_BUTTON_OPEN : AuSensorActorType.VENT_SWITCH_FRONT_PANEL_OPEN);
					    break;
				    case Function.CLOSE:
					    this.mVentSwitchSensorType = (type == ButtonType.EXTERNAL ? AuSensorActorType.VENT_SWITCH_EXTERNAL_BUTTON_CLOSE : AuSensorActorType.VENT_SWITCH_FRONT_PANEL_CLOSE);
					    break;
				    case Function.STOP:
					    this.mVentSwitchSensorType = (type == ButtonType.EXTERNAL ? AuSensorActorType.VENT_SWITCH_EXTERNAL_BUTTON_STOP : AuSensorActorType.VENT_SWITCH_FRONT_PANEL_STOP);
					    break;
				    default:
					    return;
			    }
		    }
	    }
    }
}
