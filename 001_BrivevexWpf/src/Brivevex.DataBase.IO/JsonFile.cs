using System.IO;
using Newtonsoft.Json;

namespace Brivevex.DataBase.IO
{
    /// <summary>
    /// A file that holds data of type T as JSON, in the folder Directory names.
    /// </summary>
    public abstract class JsonFile<T>
    {
        protected abstract string Directory { get; }

        [JsonIgnore]
        public FileInfo FileInfo { get; protected set; }

        /// <summary>
        /// Writes this object to pathName, or to a new file named after the type in Directory.
        /// </summary>
        public virtual void Save(string pathName = null)
        {
            if (string.IsNullOrEmpty(pathName))
                pathName = IO.Directory.GetUniqueFileName(Directory, GetType().Name, ".json");
            File.WriteAllText(pathName, JsonConvert.SerializeObject(this));
            FileInfo = new FileInfo(pathName);
        }
    }
}
