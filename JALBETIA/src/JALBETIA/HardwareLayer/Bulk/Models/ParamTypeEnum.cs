namespace JALBETIA.HardwareLayer.Bulk.Models
{
    /// <summary>
    /// Type of an entry parameter, as given by the ParamType columns of Funktionen.xml. A word is
    /// stored like any other 16-bit value, so U16Word is U16.
    /// </summary>
    public enum ParamTypeEnum
    {
        U16 = 0,
        U16List = 1,
        U16Word = U16
    }
}
