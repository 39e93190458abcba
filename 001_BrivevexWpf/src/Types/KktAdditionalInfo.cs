/*
 * Stores extra data kept for a KKT (its name) keyed by registration number, for serialization into
 * the KKT collection file. Equality and hashing use only the registration number, so entries with
 * different names but the same number are equal.
 */
using Brivevex.Wpf.Constants;
using System;
using System.Diagnostics;
using System.Security.Cryptography.X509Certificates;

namespace Brivevex.Wpf.Types
{
    [Serializable]
    [DebuggerDisplay("{DebugDisplay()}")]
    public class KktAdditionalInfo : IKktRnmHolder
    {
		public string KktRegNumber { get; set; }
		/// <summary>
		/// This default holds only after the parameterless constructor; the other constructor
		/// overwrites it, even with null.
		/// </summary>
		public string Name { get; set; } = Constants.Global.DefaultKktName;

        /// <summary>
        /// Создать описание ККТ
        /// </summary>
        /// <param name="name">Имя ККТ</param>
        /// <param name="kktRegNumber">Регистрационный номер ККТ</param>
        public KktAdditionalInfo(string name, string kktRegNumber)
        {
            this.Name = name;
            this.KktRegNumber = kktRegNumber;
        }

        /// <summary>
        /// Kept for XML deserialization, which needs a parameterless constructor.
        /// </summary>
        [Obsolete("Для сериализатора")]
        public KktAdditionalInfo()
        { }

        private string DebugDisplay()
        {
            return KktRegNumber + " | " + Name;
        }

		public override int GetHashCode()
        {
            return KktRegNumber?.GetHashCode() ?? 0;
        }

		public override bool Equals(object obj)
        {
            // Any IKktRnmHolder, KktInfo included, compares equal when the registration numbers
            // match; names are ignored.
            if (obj is IKktRnmHolder others)
                return Equals(others);
            return base.Equals(obj);
        }

		public bool Equals(IKktRnmHolder obj)
        {
            // По всем обязательным полям
            if (obj == null) return false;
            if (this.KktRegNumber == null)
            {
                if (obj.KktRegNumber != null)
                    return false;
            }
            else if (!this.KktRegNumber.Equals(obj.KktRegNumber))
                return false;
            return true;
        }
    }
}
