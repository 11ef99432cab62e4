namespace JALBETIA.ManagerLayer.Models.Modules
{
    /// <summary>
    /// Surveillance settings of the CM/SM inputs and of mains and battery. 0 to 3 are the codes
    /// the CM compile and decompile map to option bits; the ids also serve as radio button ids.
    /// </summary>
    public enum Surveillance
    {
        OFF = 0,
        SHOW_FAILURE = 1,
        SHOW_FAILURE_AND_TRIGGER_SHEV = 2,
        SHOW_FAILURE_AND_EVALUATE_SMOKEDETECTOR = 3,
        SHOW_FAILURE_AND_OPEN_WINDOWS,
        SHOW_FAILURE_AND_CLOSE_WINDOWS,
        OPEN_WINDOWS,
        CLOSE_WINDOWS,
        POWER_SAVING_MODE,
        ALLOW_VENT,
        ALLOW_VENT_OPEN,
        ALLOW_VENT_CLOSE
    }
}
