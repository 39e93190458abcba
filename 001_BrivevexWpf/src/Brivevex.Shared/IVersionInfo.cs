using System;

namespace Brivevex.Shared
{
    /// <summary>
    /// A version of the program: its version string and the time it was built or published.
    /// </summary>
    public interface IVersionInfo
    {
        string Version { get; }
        DateTime DateTime { get; }
    }

    /// <summary>
    /// A published revision of the installer: its version, MD5 checksum (in the form
    /// Brivevex.Core.Global.GetMD5Hash gives) and size.
    /// </summary>
    public interface IRevisionInfo : IVersionInfo
    {
        string CheckSum { get; }
        long FileSizeKb { get; }
    }
}
