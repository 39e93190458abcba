namespace Brivevex.Core.Kkt
{
    /// <summary>
    /// Строковый тег массив
    /// </summary>
    public interface IStringArrayTag : ITag
    {
        /// <summary>
        /// Массив значений
        /// </summary>
        string[] Value { get; set; }
        /// <summary>
        /// Добавить значение
        /// </summary>
        /// <param name="arrayItem">Аддитивный элемент</param>
        /// <param name="skipIfExist">Пропускать добавление, если данное значение уже содержится в массиве</param>
        void AppendValue(IStringArrayItem arrayItem, bool skipIfExist = true);
        /// <summary>
        /// Добавить значение
        /// </summary>
        /// <param name="itemValue">Аддитивное значение</param>
        /// <param name="skipIfExist">Пропускать добавление, если данное значение уже содержится в массиве</param>
        void AppendValue(string itemValue, bool skipIfExist = true);
        /// <summary>
        /// Массив содержит <paramref name="value"/>
        /// </summary>
        /// <param name="value">Параметр</param>
        bool Contains(string value);
    }
}
