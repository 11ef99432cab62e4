/*
 * Declares byte order, license level and license kind enums for product registration.
 */
namespace ProductRegistration
{
    public enum EndianType
    {
        LittleEndian = 0,
        BigEndian = 1
    }

    public enum LicenseLevel
    {
        View,
        Basic,
        All,
    }

    public enum LicenseType
    {
        permanent,
        temporarily,
    }
}
