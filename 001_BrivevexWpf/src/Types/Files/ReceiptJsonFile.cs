/*
 * Writes receipt data as JSON into the receipts directory. The first save creates a new uniquely
 * named file from the construction time, and later saves overwrite that same file. FileInfo is
 * refreshed after every save.
 */
using System;
using System.IO;
using Newtonsoft.Json;

using Brivevex.DataBase.IO;
using Brivevex.Wpf.Types.OperationResults;
using Brivevex.Wpf.ViewModel;

namespace Brivevex.Wpf.Types.Files
{
    public class ReceiptJsonFile : JsonFile<ReceiptJsonData>
    {
        /// <summary>
        /// Taken once in the constructor, so the file name reflects when this object was created,
        /// not when it was first saved.
        /// </summary>
        private readonly DateTime GeneratedTime;
        /// <summary>
        /// Empty until the first save; from then on every save writes back to this path.
        /// </summary>
        private string m_LastFileName;

        public ReceiptJsonData Data { get; private set; }

        protected override string Directory => DataBase.IO.Directory.Receipts;

        public ReceiptJsonFile(ReceiptJsonData data)
        {
            Data = data;
            GeneratedTime = DateTime.Now;
        }

        public void Save()
        {
            Save(Data);
        }
        public void Save(ReceiptJsonData data)
        {
            string content = JsonConvert.SerializeObject(data);
            // The first save of this instance, so a fresh file name must be chosen.
            if (string.IsNullOrEmpty(m_LastFileName))
            {
                // The time part follows yyyyMMdd_HHmmss, so an object created at 14:05:09 yields a
                // name ending in _140509.
                string fileName = "Receipt_" + GeneratedTime.ToString("yyyyMMdd_HHmmss");
                string uniqueName = DataBase.IO.Directory.GetUniqueFileName(DataBase.IO.Directory.Receipts, fileName, ".json");

                File.WriteAllText(uniqueName, content);
                m_LastFileName = uniqueName;
            }
            else
            {
                File.WriteAllText(m_LastFileName, content);
            }

            // Refreshed after each write so the inherited FileInfo points at the file just
            // written.
            this.FileInfo = new FileInfo(m_LastFileName);
        }
        [Obsolete("Передумал использовать")]
        public override void Save(string pathName = null)
        {
            throw new NotSupportedException();
        }
    }
}
