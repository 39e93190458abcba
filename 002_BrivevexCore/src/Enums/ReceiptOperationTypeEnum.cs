/*
 * Receipt operation types numbered 1 to 4, so the default value 0 matches none of them.
 */
namespace Brivevex.Core.Enums
{
    /// <summary>
    /// ReceiptOperationTypeEnum
    /// </summary>
    public enum ReceiptOperationTypeEnum
    {
        INCOME = 1,
        INCOME_RETURN = 2,
        EXPENSE = 3,
        EXPENSE_RETURN = 4
    }
}
