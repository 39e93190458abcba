/*
 * Stores KKT descriptions (a name per registration number) in an XML file under the data
 * directory. Entries live in a hash set that, through KktAdditionalInfo equality, keeps one entry
 * per registration number. The serializer reads and writes them through the Items array. KktInfo
 * loads this file, finds or adds its entry and saves the file when a KKT's name changes.
 */
using Brivevex.Core.Kkt;
using Brivevex.DataBase.IO;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace Brivevex.Wpf.Types
{
    /// <summary>
    /// Файл с описаниями ККТ
    /// </summary>
    [Serializable]
    public class KktCollectionFile : XmlFile
    {
        /// <summary>
        /// Имя файла по умолчанию
        /// </summary>
        public static readonly string DefaultFileName = "Kkts.xml";

        private HashSet<KktAdditionalInfo> m_contentField = new HashSet<KktAdditionalInfo>();

		[XmlArray(ElementName = "Items")]
        [XmlArrayItem("Kkt", IsNullable = false)]
        public KktAdditionalInfo[] Items
        {
            get
            {
                return m_contentField.ToArray();
            }
            set
            {
                // Building the set drops entries whose registration number repeats, keeping the
                // first, so a file with duplicates loads one entry per number; a null array
                // throws.
                m_contentField = new HashSet<KktAdditionalInfo>(value);
            }
        }

        public override void Save(string pathName = null)
        {
            if (string.IsNullOrEmpty(pathName))
            {
                // Path order: the explicit argument, then the loaded file, then Kkts.xml in the
                // data directory.
                if (this.FileInfo != null)
                    pathName = this.FileInfo.FullName;
                else
                    pathName = Path.Combine(Brivevex.DataBase.IO.Directory.Data, DefaultFileName);
            }
            Serialize(this, pathName);
        }

        /// <summary>
        /// Добавить
        /// </summary>
        public void Add(KktAdditionalInfo info)
        {
            if (info == null)
                return;
            // Contains matches by registration number, so adding a renamed entry for a known
            // number keeps the old name; Replace handles that case.
            if (m_contentField.Contains(info))
                return;// С точки зрения файла, если уже есть, то ничего не делаем и считаем, что отработали корректно
            m_contentField.Add(info);
        }

        /// <summary>
        /// Заменить или добавить
        /// </summary>
        public void Replace(KktAdditionalInfo info)
        {
            if (info == null)
                return;
            // The stored entry with the same registration number is removed before the new one is
            // added. Add alone would be refused, because the set treats both as equal.
            var item = m_contentField.FirstOrDefault(i => info.Equals(i));
            if (item == null)
            {
                m_contentField.Add(info);
                return;
            }
            m_contentField.Remove(item);
            m_contentField.Add(info);
        }

        /// <summary>
        /// Удалить
        /// </summary>
        public void Remove(KktAdditionalInfo info)
        {
            if (info == null)
                return;

            if (m_contentField.Contains(info))
                m_contentField.Remove(info);
        }

        /// <summary>
        /// Найти описание для ККТ
        /// </summary>
        public KktAdditionalInfo Find(string regNumber)
        {
            if (string.IsNullOrEmpty(regNumber))
                return null;

            // Matches with string ==; the empty check means an entry stored with a null or empty
            // number is never found here.
            return m_contentField.FirstOrDefault(i => i.KktRegNumber == regNumber);
        }

        protected override XmlFile GetDefault()
        {
            return new KktCollectionFile();
        }

        public static KktCollectionFile Load(string pathName = null)
        {
            if (string.IsNullOrEmpty(pathName))
                pathName = Path.Combine(Brivevex.DataBase.IO.Directory.Data, DefaultFileName);

            return Deserialize<KktCollectionFile>(pathName, false) as KktCollectionFile;
        }

        protected override string GetDefaultFileName()
        {
            // Unlike Save and Load, this returns the bare file name without the data directory.
            return DefaultFileName;
        }
    }
}
