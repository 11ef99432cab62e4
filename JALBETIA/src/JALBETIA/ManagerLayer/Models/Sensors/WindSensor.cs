/*
 * Wind sensor attached to a module, grouped with weather events; its type is always WIND, and its
 * name joins the module name and id, the localized type label and optionally a usage count.
 */
using JALBETIA.ManagerLayer.Controllers.EventGroups;
using JALBETIA.ManagerLayer.Models.Modules;
using JALBETIALIB.Konfig;
using System;

namespace JALBETIA.ManagerLayer.Models.Sensors
{
    [Serializable]
    public class WindSensor : AuSensor
    {
	    public WindSensor(StandardModuleModel module) : base(module)
	    {
	    }

	    public override EventGroupController.Type getEventGroupType()
	    {
		    return EventGroupController.Type.WEATHER;
	    }

	    public override string getName(bool showUsage = true)
	    {
		    // The text key is "_" followed by the enum name, so WIND is looked up as "_WIND".
		    return this.mModule.name + this.mModule.id + " " + Languages.getString("_" +
		                                                    this.getSensorActorType().ToString()) + (showUsage 
				        ? EventGroupManager.getInstance().getUsageCount(this) 
				        : "");
	    }

	    public override AuSensorActorType getSensorActorType()
	    {
		    return AuSensorActorType.WIND;
	    }
    }
}
