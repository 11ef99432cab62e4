namespace JALBETIA.ManagerLayer.Models.Modules
{
    /// <summary>
    /// What a relay output does for its event group.
    /// </summary>
    public enum RelaisActorFunction
    {
        NONE,
        OPEN,
        CLOSE,
        STOP,
        POWER_SAVING_MODE
    }
}
