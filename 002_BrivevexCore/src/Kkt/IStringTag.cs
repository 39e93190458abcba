namespace Brivevex.Core.Kkt
{
    /// <summary>
    /// Строковый тег
    /// </summary>
    public interface IStringTag : ITag
    {
        /// <summary>
        /// Получить/Установить значение элемента или NULL, если он не имеет значения
        /// </summary>
        string Value { get; set; }
    }
}
