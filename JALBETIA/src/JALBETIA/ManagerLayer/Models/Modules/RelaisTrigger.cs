namespace JALBETIA.ManagerLayer.Models.Modules
{
    /// <summary>
    /// When the CM notification relay switches; the compile compares the numbers.
    /// </summary>
    public enum RelaisTrigger
    {
        OFF = 0,
        SWITCHED_WHEN_FAULT_OF_GROUP = 1,
        SWITCHED_WHEN_IS_SHEV = 2
    }
}
