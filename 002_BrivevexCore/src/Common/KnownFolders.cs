/*
 * Turns known-folder identifiers, kept as GUID strings, into file-system paths with the Windows
 * shell function SHGetKnownFolderPath. The public GetPath fixes the flags. A private overload
 * parses the GUID, calls the native function, copies the returned Unicode string and frees the
 * native buffer.
 */
using System;
using System.Runtime.InteropServices;

namespace Brivevex.Core.Common
{
    /// <summary>
    /// Bit flags passed as the dwFlags argument of SHGetKnownFolderPath; values can be combined
    /// with bitwise OR.
    /// </summary>
    [Flags]
    internal enum KnownFolderFlags : uint
    {
        SimpleIDList = 0x00000100,
        NotParentRelative = 0x00000200,
        DefaultPath = 0x00000400,
        Init = 0x00000800,
        NoAlias = 0x00001000,
        DontUnexpand = 0x00002000,
        DontVerify = 0x00004000,
        Create = 0x00008000,
        NoAppcontainerRedirection = 0x00010000,
        AliasOnly = 0x80000000
    }

    /// <summary>
    /// KnownFolders
    /// </summary>
    public static class KnownFolders
    {
        /// <summary>
        /// Each value must parse as a Guid, because GetPath passes it to new Guid; a malformed
        /// string throws FormatException before the native call.
        /// </summary>
        public static readonly string Contacts = "{56784854-C6CB-462B-8169-88E350ACB882}";
        public static readonly string Desktop = "{B4BFCC3A-DB2C-424C-B029-7FE99A87C641}";
        public static readonly string Documents = "{FDD39AD0-238F-46AF-ADB4-6C85480369C7}";
        public static readonly string Downloads = "{374DE290-123F-4565-9164-39C4925E467B}";
        public static readonly string Favorites = "{1777F761-68AD-4D8A-87BD-30B759FA33DD}";
        public static readonly string Links = "{BFB9D5E0-C6A9-404C-B2B2-AE6DB6AF4968}";
        public static readonly string Music = "{4BD8D571-6D19-48D3-BE97-422220080E43}";
        public static readonly string Pictures = "{33E28130-4E1E-4676-835A-98395C3BC3BB}";
        public static readonly string SavedGames = "{4C5C32FF-BB9D-43B0-B5B4-2D72E54EAAA4}";
        public static readonly string SavedSearches = "{7D1D3A04-DEBB-4115-95CF-2F29DA2920DA}";
        public static readonly string Videos = "{18989B1D-99B5-455B-841C-AB7C74E4DDFC}";

        [DllImport("Shell32.dll")]
        private static extern int SHGetKnownFolderPath([MarshalAs(UnmanagedType.LPStruct)]Guid rfid, uint dwFlags, IntPtr hToken, out IntPtr ppszPath);

        public static string GetPath(string knownFolder, bool defaultUser)
        {
            // DontVerify asks the shell for the path without checking that the folder exists.
            return GetPath(knownFolder, KnownFolderFlags.DontVerify, defaultUser);
        }

        private static string GetPath(string knownFolder, KnownFolderFlags flags, bool defaultUser)
        {
            // A token of -1 selects the default user profile, and 0 selects the current user.
            int result = SHGetKnownFolderPath(new Guid(knownFolder), (uint)flags, new IntPtr(defaultUser ? -1 : 0), out IntPtr outPath);
            if (result >= 0)
            {
                string path = Marshal.PtrToStringUni(outPath);
                // The shell allocates the string in COM task memory, so it is freed once it has
                // been copied into a managed string.
                Marshal.FreeCoTaskMem(outPath);
                return path;
            }
            else
            {
                // A negative HRESULT means failure and becomes the exception's ErrorCode.
                throw new ExternalException("Unable to retrieve the known folder path. It may not be available on this system.", result);
            }
        }
    }
}
