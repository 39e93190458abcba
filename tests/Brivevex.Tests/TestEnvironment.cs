using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace Brivevex.Tests
{
    internal static class TestEnvironment
    {
        /// <summary>
        /// The program keeps its files under the user's application data; the tests' own folder
        /// stands in for it, so no run touches the real one.
        /// </summary>
        [ModuleInitializer]
        internal static void UseOwnApplicationData()
        {
            string folder = Path.Combine(Path.GetTempPath(), "Brivevex.Tests." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
        }
    }
}
