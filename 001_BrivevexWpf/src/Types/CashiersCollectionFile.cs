/*
 * Stores the cashier list as an XML file, by default in the machine base directory, and lets
 * callers edit the list in memory before saving. The serializer reads and writes the list through
 * the Items array. IEditingCollection consumers get the live list and call SaveChanges to write it
 * back. Add, Replace and Remove find cashiers with CashierInfo.Equals, that is by FIO and INN.
 * Load and Save fall back to the default path when none is given.
 */
using Brivevex.DataBase.IO;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace Brivevex.Wpf.Types
{
    /// <summary>
    /// Файл с кассирами
    /// </summary>
    [Serializable]
    public class CashiersCollectionFile : XmlFile, IEditingCollection<CashierInfo>
    {
        /// <summary>
        /// Имя файла по умолчанию
        /// </summary>
        public static readonly string DefaultFileName = "Cashiers.xml";
        public static readonly string DefaultFolder = Brivevex.DataBase.IO.Directory.MachineBaseDirectory;


        private List<CashierInfo> m_contentField = new List<CashierInfo>();

        /// <summary>
        /// Содержимое хранилища, доступное по схеме
        /// </summary>
		[XmlArray(ElementName = "Content")]
        [XmlArrayItem("Cashier", IsNullable = false)]
        public CashierInfo[] Items
        {
            get
            {
                // Each read returns a fresh array copy; writing into that array leaves the stored
                // list unchanged, though the cashier objects are shared.
                return m_contentField.ToArray();
            }
            set
            {
                // The list becomes a copy of the given array, with any duplicates it holds; a null
                // array makes the List constructor throw.
                m_contentField = new List<CashierInfo>(value);
            }
        }

        [XmlIgnore]
        IList<CashierInfo> IEditingCollection<CashierInfo>.Collection
        {
            get
            {
                // Hands out the live list, so edits through IEditingCollection take effect
                // directly and are written by SaveChanges.
                return m_contentField;
            }
        }

        /// <summary>
        /// Переопределение сохранения
        /// </summary>
        public override void Save(string pathName = null)
        {
            // Path order: the explicit argument, then the file this object was loaded from, then
            // the default path.
            if (string.IsNullOrEmpty(pathName))
            {
                if (this.FileInfo != null)
                    pathName = this.FileInfo.FullName;
                else
                    pathName = GetDefaultFilePathName();
            }
            Serialize(this, pathName);
        }

        /// <summary>
        /// Добавить
        /// </summary>
        public void Add(CashierInfo info)
        {
            if (info == null)
                return;
            if (m_contentField.Contains(info))
                return;// С точки зрения файла, если уже есть, то ничего не делаем и считаем, что отработали корректно
            m_contentField.Add(info);
        }

        /// <summary>
        /// Заменить или добавить
        /// </summary>
        public void Replace(CashierInfo info)
        {
            if (info == null)
                return;
            // A match has the same FIO and INN, so replacing it only swaps the object instance.
            // The new object is appended at the end, which changes the list order.
            var item = m_contentField.FirstOrDefault(i => info.Equals(i));
            ReplaceInternal(item, info);
        }

        private void ReplaceInternal(CashierInfo info, CashierInfo replaceBy)
        {
            // No match: append the replacement, unless it is null too.
            if (info == null)
            {
                if (replaceBy != null)
                    m_contentField.Add(replaceBy);

                return;
            }
            m_contentField.Remove(info);
            m_contentField.Add(replaceBy);
        }

        /// <summary>
        /// Удалить
        /// </summary>
        public void Remove(CashierInfo info)
        {
            if (info == null)
                return;

            // Matching uses Equals, so the first cashier with the same FIO and INN is removed even
            // if it is a different object.
            if (m_contentField.Contains(info))
                m_contentField.Remove(info);
        }

        public void Update(IEnumerable<CashierInfo> newItems)
        {
            if (newItems == null)
                return;
            // The list is cleared first and then matches newItems exactly, duplicates and nulls
            // included; a null sequence leaves it untouched.
            m_contentField.Clear();
            foreach (var item in newItems)
            {
                m_contentField.Add(item);
            }
        }

        protected override XmlFile GetDefault()
        {
            return new CashiersCollectionFile();
        }

        public static CashiersCollectionFile Load(string FilePath = null)
        {
            if (string.IsNullOrEmpty(FilePath))
                FilePath = GetDefaultFilePathName();
            // The as cast yields null if Deserialize returns an object of some other type.
            return Deserialize<CashiersCollectionFile>(FilePath, false) as CashiersCollectionFile;
        }

        protected override string GetDefaultFileName()
        {
            // Returns the full default path, not only the file name.
            return GetDefaultFilePathName();
        }

        private static string GetDefaultFilePathName()
        {
            return Path.Combine(DefaultFolder, DefaultFileName);
        }

        void IEditingCollection<CashierInfo>.SaveChanges()
        {
            // Calls Save with no path, so the path order in Save applies.
            this.Save();
        }
    }
}
