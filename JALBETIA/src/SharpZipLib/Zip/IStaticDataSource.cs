using System.IO;

namespace SharpZipLib.Zip
{
	/// <summary>
	/// Defines the contract for a data source that can supply data on demand.
	/// </summary>
	/// <remarks>Typically implementations of this interface are used to supply data for an
	/// entry once rather than for random access.</remarks>
	public interface IStaticDataSource
	{
		/// <summary>
		/// Get the data source reading from the start if required.
		/// </summary>
		/// <returns>Returns a <see cref="Stream"/> for the data source.</returns>
		Stream GetSource();
	}
}
