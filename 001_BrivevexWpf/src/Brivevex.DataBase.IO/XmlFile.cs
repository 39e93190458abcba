using System.IO;
using System.Xml.Serialization;

namespace Brivevex.DataBase.IO
{
    /// <summary>
    /// A file that holds one object serialized with XmlSerializer.
    /// </summary>
    public abstract class XmlFile
    {
        /// <summary>
        /// The file this object was loaded from or last saved to; null before either.
        /// </summary>
        [XmlIgnore]
        public FileInfo FileInfo { get; private set; }

        public virtual void Save(string pathName = null)
        {
            Serialize(this, string.IsNullOrEmpty(pathName) ? FileInfo?.FullName ?? Path.Combine(Directory.Data, GetDefaultFileName()) : pathName);
        }

        protected static void Serialize(XmlFile file, string pathName)
        {
            System.IO.Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(pathName)));
            using (var stream = File.Create(pathName))
                new XmlSerializer(file.GetType()).Serialize(stream, file);
            file.FileInfo = new FileInfo(pathName);
        }

        /// <summary>
        /// The file's content; where there is no file, T's default, or FileNotFoundException when
        /// throwIfMissing.
        /// </summary>
        protected static XmlFile Deserialize<T>(string pathName, bool throwIfMissing) where T : XmlFile, new()
        {
            if (!File.Exists(pathName))
            {
                if (throwIfMissing)
                    throw new FileNotFoundException("XML file not found", pathName);
                return new T().GetDefault();
            }

            XmlFile file;
            using (var stream = File.OpenRead(pathName))
                file = (XmlFile)new XmlSerializer(typeof(T)).Deserialize(stream);
            file.FileInfo = new FileInfo(pathName);
            return file;
        }

        protected abstract XmlFile GetDefault();

        protected abstract string GetDefaultFileName();
    }
}
