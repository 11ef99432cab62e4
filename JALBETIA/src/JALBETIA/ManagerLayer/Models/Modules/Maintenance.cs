namespace JALBETIA.ManagerLayer.Models.Modules
{
    /// <summary>
    /// Behaviour of the unit once the maintenance date has passed; the number is the parameter of
    /// the CSM_WARTUNG entry.
    /// </summary>
    public enum Maintenance : ushort
    {
        WARNING_LED_FLASHES,
        WARNING_LED_FLASHES_AND_CM_NOTIFICATION_RELAIS_ACTS,
        VENTILATION_OPEN_BLOCKED,
        VENTILATION_OPEN_BLOCKED_AND_FLASHING,
        VENTILATION_OPEN_BLOCKED_FLASHING_NOTIFICATION_RELAIS,
        VENTILATION_OPEN_BLOCKED_AND_ALTERNATIVE_FLASHING,
        VENTILATION_OPEN_BLOCKED_ALTERNATIVE_FLASHING_NOTIFICATION_RELAIS,
        ALTERNATIVE_OPERATION_FLASHES,
        ALTERNATIVE_OPERATION_FLASHES_AND_NOTIFICATION_RELAIS_ACTS
    }
}
