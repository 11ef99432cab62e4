/*
 * Empty internal class whose only constructor takes no arguments and does nothing.
 */
namespace JALBETIA.HardwareLayer
{
    internal class AuInternetConnection
    {
	    public AuInternetConnection()
	    {
	    }
	}
}
