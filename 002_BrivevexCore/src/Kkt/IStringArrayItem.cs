namespace Brivevex.Core.Kkt
{
    /// <summary>
    /// Для тегов типа массив строк элемент с данным интерфейсом является элемент строки текста
    /// </summary>
    public interface IStringArrayItem : ITag
    {
        /// <summary>
        /// Значение
        /// </summary>
        string Value { get; }
    }
}
