using System;

namespace Brivevex.Core.Kkt
{
    /// <summary>
    /// Аттрибут сериализации для представления поля в виде массива строк в запросе<br/>
    /// все тэги-элементы массива будут иметь имя в виде:<br/>
    /// [string]_n<br/>
    /// где [string] - это входное имя тэга,<br/>
    /// а [n] - порядковый номер элемента в массиве<br/>
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{DebugDisplay()}")]
    public class TagArrayAttribute : Attribute
    {
        /// <summary>
        /// порядковый номер элемента в массиве
        /// </summary>
        public int Number { get; private set; }

        /// <summary>
        /// Конструктор для задания порядкового номера элемента в массиве
        /// </summary>
        /// <param name="number">порядковый номер элемента в массиве</param>
        public TagArrayAttribute(int number)
        {
            // Used to build tag names of the form name_n for array elements.
            this.Number = number;
        }

        private String DebugDisplay()
        {
            return this.Number.ToString();
        }
    }

    /// <summary>
    /// Carries the wire string for an enum field, allowing it to differ from the member name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    [System.Diagnostics.DebuggerDisplay("{DebugDisplay()}")]
    public class EnumTagValueAttribute : Attribute
    {
        public String TagValue { get; private set; }

        public EnumTagValueAttribute(String value)
        {
            this.TagValue = value;
        }

        private String DebugDisplay()
        {
            return this.TagValue;
        }
    }

    /// <summary>
    /// Аттрибут сериализации для представления полей в виде multiply collection в запросе<br/>
    /// все тэги-элементы коллекции будут иметь имя в виде:<br/>
    /// [string]_counter_n_[x],<br/>
    /// где [string] - это входное имя тэга,<br/>
    /// [n] - счетчик коллекций<br/>
    /// [x] - порядковый номер элемента в коллекции
    /// </summary>
    [Obsolete("обход вложенных коллекций тегов не реализован")]
    [System.Diagnostics.DebuggerDisplay("{DebugDisplay()}")]
    public class TagValuesCollectionAttribute : Attribute
    {
        /// <summary>
        /// порядковый номер элемента в коллекции
        /// </summary>
        public int Number { get; private set; }

        /// <summary>
        /// Конструктор для задания порядкового номера элемента коллекции
        /// </summary>
        /// <param name="number">порядковый номер элемента в коллекции</param>
        public TagValuesCollectionAttribute(int number)
        {
            this.Number = number;
        }

        private String DebugDisplay()
        {
            return this.Number.ToString();
        }
    }

    /// <summary>
    /// Marker only; it carries no data.
    /// </summary>
    public class TagCustomTypeAttribute : Attribute
    {
        public TagCustomTypeAttribute()
        {
            
        }
    }
}
