/*
 * Numbers four operation kinds 1 to 4; zero, the default, names none.
 */
namespace Brivevex.Core.Kkt
{
    public enum OPERATION_TYPE
    {
        INCOME = 1,
        INCOME_RETURN = 2,
        EXPENSE = 3,
        EXPENSE_RETURN = 4,
    }
}
