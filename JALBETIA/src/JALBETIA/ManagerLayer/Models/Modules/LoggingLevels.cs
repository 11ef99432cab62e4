namespace JALBETIA.ManagerLayer.Models.Modules
{
    /// <summary>
    /// Log filter of the control unit; the number is the byte stored in the unit.
    /// </summary>
    public enum LoggingLevels
    {
        LOG_FINE,
        LOG_INFO,
        LOG_ALARM,
        LOG_ERROR
    }
}
