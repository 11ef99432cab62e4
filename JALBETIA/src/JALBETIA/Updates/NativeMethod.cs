using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace JALBETIA.Updates
{
    /// <summary>
    /// Windows token calls used by CheckDownloadableUpdates.IsProcessElevated.
    /// </summary>
    internal static class NativeMethod
    {
        [DllImport("advapi32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool OpenProcessToken(IntPtr hProcess, UInt32 desiredAccess, out SafeTokenHandle hToken);

        [DllImport("advapi32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool GetTokenInformation(SafeTokenHandle hToken, TOKEN_INFORMATION_CLASS tokenInfoClass, IntPtr pTokenInfo, Int32 tokenInfoLength, out Int32 returnLength);

        [DllImport("kernel32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool CloseHandle(IntPtr handle);
    }

    /// <summary>
    /// Access token handle, closed with CloseHandle.
    /// </summary>
    internal sealed class SafeTokenHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        private SafeTokenHandle() : base(true)
        {
        }

        protected override bool ReleaseHandle()
        {
            return NativeMethod.CloseHandle(handle);
        }
    }

    /// <summary>
    /// Access rights for OpenProcessToken.
    /// </summary>
    internal enum TOKENRIGHTS : uint
    {
        TOKEN_QUERY = 0x0008,
    }

    /// <summary>
    /// Information classes for GetTokenInformation.
    /// </summary>
    internal enum TOKEN_INFORMATION_CLASS
    {
        TokenElevation = 20,
    }

    /// <summary>
    /// Answer of GetTokenInformation for TokenElevation: non-zero when elevated.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct TOKEN_ELEVATION
    {
        public Int32 TokenIsElevated;
    }
}
