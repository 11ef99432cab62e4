/*
 * Contract for deciding whether a given name passes a scan filter.
 */
namespace SharpZipLib.Core
{
	public interface IScanFilter
	{
		bool IsMatch(string name);
	}
}
