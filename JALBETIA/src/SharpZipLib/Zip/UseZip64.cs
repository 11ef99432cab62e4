namespace SharpZipLib.Zip
{
	/// <summary>
	/// Defines the desired handling when writing Zip64 archives.
	/// </summary>
	public enum UseZip64
	{
		/// <summary>
		/// Dont use Zip64  
		/// </summary>
		Off,
		/// <summary>
		/// Always use Zip64.
		/// </summary>
		On,
		/// <summary>
		/// Use Zip64 when needed.
		/// </summary>
		Dynamic
	}
}
