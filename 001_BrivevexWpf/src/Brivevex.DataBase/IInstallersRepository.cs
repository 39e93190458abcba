using Brivevex.Shared;

namespace Brivevex.DataBase
{
    /// <summary>
    /// Where the program's installers are published.
    /// </summary>
    public interface IInstallersRepository
    {
        byte[] GetLastInstaller();
        IRevisionInfo GetLastRevisionInfo();
        bool HasNewVersion(IVersionInfo currentVersion);
    }
}
