using System;

namespace SharpZipLib.Zip
{
	/// <summary>
	/// Delegate invoked when testing archives
	/// </summary>
	public delegate void ZipTestResultHandler(TestStatus status, string message);
}
