/*
 * Result of saving a receipt to JSON: either success with the saved file path, or an error
 * carrying the exception.
 */
using Brivevex.Core.Common;

namespace Brivevex.Wpf.Types.OperationResults
{
    public class SaveReceiptToJsonResult : OperationResult
    {
        public string FilePathName { get; set; }

        public SaveReceiptToJsonResult(string fileName) : base(OperationResultState.Success)
        {
            FilePathName = fileName;
        }

        public SaveReceiptToJsonResult(System.Exception ex) : base(ex, OperationResultState.Error) { }
    }
}
