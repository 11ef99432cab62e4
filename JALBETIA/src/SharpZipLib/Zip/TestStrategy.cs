namespace SharpZipLib.Zip
{
	/// <summary>
	/// Operation to perform after an individual test result is notified.
	/// </summary>
	public enum TestStrategy
	{
		/// <summary>
		/// Stop testing after the first error has been detected.
		/// </summary>
		FindFirstError,

		/// <summary>
		/// Continue testing after an error has been detected and report all problems.
		/// </summary>
		FindAllErrors
	}
}
