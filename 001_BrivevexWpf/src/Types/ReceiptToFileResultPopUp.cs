/*
 * Fills an error-info popup from a receipt save result. On success it shows a title and the file
 * path; on failure it shows a title and the exception message, which is empty when there is no
 * exception.
 */
using Brivevex.Wpf.Types.OperationResults;

namespace Brivevex.Wpf.Types
{
    public class ReceiptToFileResultPopUp : StandartErrorInfo
    {
        public ReceiptToFileResultPopUp(SaveReceiptToJsonResult operationResult)
        {
            if(operationResult.IsSuccess)
            {
                Title = "Сохранение завершено";
                Text = $"Данные чека сохранены в файл\r\n{operationResult.FilePathName}";
            }
            else
            {
                Title = "Ошибка";
                Text = $"Не удалось сохранить данные о чеке.\r\nОшибка: {operationResult.Exception?.Message}";
            }
        }
    }
}
