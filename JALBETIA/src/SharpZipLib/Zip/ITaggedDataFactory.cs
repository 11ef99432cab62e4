namespace SharpZipLib.Zip
{
	/// <summary>
	/// Defines methods used when creating <see cref="ITaggedData">tagged data</see> instances.
	/// </summary>
	/// <remarks>Implementing this interface allows decompression of tagged data independent of
	/// the tag when length is specified.</remarks>
	internal interface ITaggedDataFactory
	{
		/// <summary>
		/// Create a tagged data instance
		/// </summary>
		/// <param name="tag">Tag of data.</param>
		/// <param name="data">Raw data of tag.</param>
		/// <param name="offset">Offset of first byte to use.</param>
		/// <param name="count">Number of bytes to use.</param>
		ITaggedData Create(short tag, byte[] data, int offset, int count);
	}
}
