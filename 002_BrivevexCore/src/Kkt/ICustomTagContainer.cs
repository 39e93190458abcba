namespace Brivevex.Core.Kkt
{
    /// <summary>
    /// Специально учитывает Внешнюю маркировку, что не может быть использовано корректно по причине настроек наследования версий, не позволяющее использовать несколько тегов одного типа в базовом.
    /// </summary>
    public interface ICustomTagContainer : ITag
    {
        /// <summary>
        /// CustomTag
        /// </summary>
        ITag Tag { get; }
    }
}
