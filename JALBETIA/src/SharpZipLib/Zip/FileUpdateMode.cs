namespace SharpZipLib.Zip
{
	/// <summary>
	/// Identifies how entries in zip files are updated.  <see cref="ZipFile"/> for more information.
	/// </summary>
	public enum FileUpdateMode
	{
		/// <summary>
		/// Safe mode ensures data is intact if a failure occurs takes extra memory and is slower
		/// </summary>
		Safe,

		/// <summary>
		/// Direct mode dispenses with extra resources during updates but speed is sacrificed because
		/// if a failure occurs during the update archive integrity is endanged.
		/// </summary>
		Direct,
	}
}
