/*
 * Defines the kinds of sensors and actors and the contract each implements: its owning module,
 * whether it is dual or multiple, an equality check, its event group type, a display name and its
 * kind.
 */
using JALBETIA.ManagerLayer.Controllers.EventGroups;
using JALBETIA.ManagerLayer.Models.Modules;

namespace JALBETIALIB.Konfig
{
    /// <summary>
    /// Values are implicit and start at zero, so inserting or reordering members shifts every later
    /// number; NONE is not zero, so default(AuSensorActorType) is BREAKING_GLASS_UNIT_OPEN.
    /// </summary>
    public enum AuSensorActorType
    {
        BREAKING_GLASS_UNIT_OPEN,
        BREAKING_GLASS_UNIT_CLOSE,
        BREAKING_GLASS_UNIT_FAILURE,
        SMOKE_DETECTOR_FAULT_ONE,
        SMOKE_DETECTOR_FAULT_TWO,
        SMOKE_DETECTOR_ONE,
        SMOKE_DETECTOR_TWO,
        VENT_SWITCH_FRONT_PANEL_OPEN,
        VENT_SWITCH_FRONT_PANEL_CLOSE,
        VENT_SWITCH_FRONT_PANEL_STOP,
        VENT_SWITCH_EXTERNAL_BUTTON_OPEN,
        VENT_SWITCH_EXTERNAL_BUTTON_CLOSE,
        VENT_SWITCH_EXTERNAL_BUTTON_STOP,
        CSM_VENT_SWITCH_EXTERNAL_BUTTON_OPEN,
        CSM_VENT_SWITCH_EXTERNAL_BUTTON_CLOSE,
        CSM_VENT_SWITCH_EXTERNAL_BUTTON_STOP,
        RAIN,
        WIND,
        DRIVE_LINE_FAILURE,
        DRIVE_LINE,
        KNX,
        RELAIS,
        TIPTRONIC_ELEMENT,
        TIPTRONIC_SWITCH_ONE_OPEN,
        TIPTRONIC_SWITCH_TWO_OPEN,
        TIPTRONIC_SWITCH_THREE_OPEN,
        TIPTRONIC_SWITCH_FOUR_OPEN,
        TIPTRONIC_SWITCH_ONE_CLOSE,
        TIPTRONIC_SWITCH_TWO_CLOSE,
        TIPTRONIC_SWITCH_THREE_CLOSE,
        TIPTRONIC_SWITCH_FOUR_CLOSE,
        POWER_SUPPLY,
        BATTERY_PACK,
        SYSTEM_VOLTAGE,
        TEMPERATURE,
        CONTROL_MODULE,
        CONTROL_MODULE_LINE_BREAK,
        CONTROL_MODULE_SHORT_CIRCUIT,
        DRIVE_MODULE,
        WEATHER_MODULE,
        NONE,
        CONTROL_MODULE_RESET_SWITCH_CLOSE,
        TIMESTAMP,
        /// <summary>
        /// Weekday members are not in calendar order, so their numeric values cannot be compared to
        /// order days.
        /// </summary>
        WEEKDAY_THURSDAY,
        WEEKDAY_MONDAY,
        WEEKDAY_TUESDAY,
        WEEKDAY_WEDNESDAY,
        WEEKDAY_FRIDAY,
        WEEKDAY_SATURDAY
    }

    public enum State
    {
        dual,
        multiple
    }

    public interface IAuSensorActor
    {
        StandardModuleModel module { get; }
        State state { get; }
        bool equals(IAuSensorActor sensorActor);
        EventGroupController.Type getEventGroupType();
        /// <summary>
        /// The default of true is fixed into each caller at compile time, so changing it only
        /// affects code that is rebuilt.
        /// </summary>
        string getName(bool showUsage = true);
        AuSensorActorType getSensorActorType();
    }
}
