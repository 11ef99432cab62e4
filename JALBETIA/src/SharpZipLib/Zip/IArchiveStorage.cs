using System.IO;

namespace SharpZipLib.Zip
{
	/// <summary>
	/// Defines facilities for data storage when updating Zip Archives.
	/// </summary>
	public interface IArchiveStorage
	{
		/// <summary>
		/// Gets a value indicating the update mode applicable to this instance.
		/// </summary>
		/// <seealso cref="ZipFile.FileUpdateMode"/>
		/// <remarks>Direct mode <see cref="FileUpdateMode.Direct"/> is not suitable for storing archive updates.
		/// A temporary file as per <see cref="FileUpdateMode.Safe">safe mode</see> is required.</remarks>
		FileUpdateMode UpdateMode {
			// Getter only, so callers cannot change the mode through this interface. The value
			// decides whether updates go through a temporary copy or straight to the original
			// stream by way of the methods below.
			get;
		}

		/// <summary>
		/// Get the stream to use as temporary storage.
		/// </summary>
		/// <returns>Returns a temporary output <see cref="Stream"/>.</returns>
		/// <remarks>The returned stream must support reading, writing, seeking, and setting the length.</remarks>
		Stream GetTemporaryOutput();

		/// <summary>
		/// Convert a temporary output stream to a final stream.
		/// </summary>
		/// <returns>The resulting final <see cref="Stream"/>.</returns>
		/// <remarks>The returned stream must be readable and writeable.</remarks>
		Stream ConvertTemporaryToFinal();

		/// <summary>
		/// Make a temporary copy of the original stream.
		/// </summary>
		/// <param name="stream">The <see cref="Stream"/> to copy.</param>
		/// <remarks>The returned stream must be readable, writeable and seekable.</remarks>
		Stream MakeTemporaryCopy(Stream stream);

		/// <summary>
		/// Return a stream suitable for performing direct updates on the original source.
		/// </summary>
		/// <param name="stream">The <see cref="Stream"/> to open for direct update.</param>
		/// <returns>A <see cref="Stream"/> suitable for direct updating.</returns>
		/// <remarks>If direct updating isnt suitable or supported a temporary copy of the data <see cref="MakeTemporaryCopy">is made</see></remarks>
		Stream OpenForDirectUpdate(Stream stream);

		/// <summary>
		/// Disposes this instance.
		/// </summary>
		void Dispose();
	}
}
