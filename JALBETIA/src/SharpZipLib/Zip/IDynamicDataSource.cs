using System.IO;

namespace SharpZipLib.Zip
{
	/// <summary>
	/// Defines the contract for a data source whose value can change depending on specified criteria.
	/// </summary>
	/// <remarks>Where a <see cref="IStaticDataSource"/> always returns the same value regardless of any options specified
	/// a dynamic source can return a value based on the current entry and its name.</remarks>
	public interface IDynamicDataSource
	{
		/// <summary>
		/// Returns a stream for the given <paramref name="entry">entry</paramref>.  Unlike a static source the name is always provided.
		/// Typically the <paramref name="entry">entry's</paramref> name property would be used where an entry should be able
		/// to modify data being added for that item.
		/// </summary>
		/// <param name="entry">The <see cref="ZipEntry">entry</see> to use.</param>
		/// <param name="name">The name of the entry.</param>
		/// <returns>A <see cref="Stream"/> for the current <paramref name="entry"/>.</returns>
		Stream GetSource(ZipEntry entry, string name);
	}
}
