namespace SharpZipLib.Core
{
	/// <summary>
	/// Transforms names of files and directories.
	/// </summary>
	public interface INameTransform
	{
		/// <summary>
		/// Transform a file name.
		/// </summary>
		/// <param name="name">The name to transform.</param>
		/// <returns>The transformed name.</returns>
		string TransformFile(string name);

		/// <summary>
		/// Transform a directory name.
		/// </summary>
		/// <param name="name">The name to transform.</param>
		/// <returns>The transformed name.</returns>
		string TransformDirectory(string name);
	}
}
