using System.Collections.Generic;

namespace Brivevex.Core.Kkt
{
    /// <summary>
    /// Коллекция тегов KKT
    /// </summary>
    public interface IKktTagsCollection
    {
        /// <summary>
        /// Установить значение тега
        /// </summary>
        /// <param name="tag">Тег</param>
        void SetTag(ITag tag);
        /// <summary>
        /// Получить теги
        /// </summary>
        /// <returns>Перечень тегов</returns>
        IEnumerable<ITag> GetTags();
    }
}
