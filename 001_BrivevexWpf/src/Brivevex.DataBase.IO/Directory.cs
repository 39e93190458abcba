using System;
using System.IO;

namespace Brivevex.DataBase.IO
{
    /// <summary>
    /// The program's folders under the user's application data, created when missing.
    /// </summary>
    public static class Directory
    {
        public static string MachineBaseDirectory => Ensure(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Brivevex"));

        public static string Data => Ensure(Path.Combine(MachineBaseDirectory, "Data"));

        public static string Receipts => Ensure(Path.Combine(MachineBaseDirectory, "Receipts"));

        /// <summary>
        /// A full path in dir for name and ext (".json") that no file takes yet: name + ext, else
        /// name_1 + ext, name_2 + ext, ...
        /// </summary>
        public static string GetUniqueFileName(string dir, string name, string ext)
        {
            Ensure(dir);
            string pathName = Path.Combine(dir, name + ext);
            for (int i = 1; File.Exists(pathName); i++)
                pathName = Path.Combine(dir, name + "_" + i + ext);
            return pathName;
        }

        private static string Ensure(string dir)
        {
            System.IO.Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
