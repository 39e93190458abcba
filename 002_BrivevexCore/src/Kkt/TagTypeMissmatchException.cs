/*
 * Exception that records the tag number and the full runtime type name of the offending value. A
 * null value is recorded as "NULL", so TypeName is never null.
 */
using System;

namespace Brivevex.Core.Kkt
{
	public class TagTypeMissmatchException : Exception
    {
        /// <summary>
        /// Unlike TypeName, Number can be changed after construction.
        /// </summary>
        public int Number { get; set; }

        public string TypeName { get; private set; }

        public TagTypeMissmatchException(int number, object obj, string message = "Tag type missmatch exception", Exception innerException = null)
            : base(message, innerException)
        {
            Number = number;
            TypeName = obj == null ? "NULL" : obj.GetType().FullName;
        }
    }
}
