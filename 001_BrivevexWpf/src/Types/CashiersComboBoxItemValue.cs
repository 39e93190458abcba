/*
 * Combo box entry that holds a cashier record as its Value and shows the cashier's FIO as its
 * Title.
 */
using Brivevex.Core;

namespace Brivevex.Wpf.Types
{
    public class CashiersComboBoxItemValue : ComboBoxBoolValueParam
    {
        public CashiersComboBoxItemValue()
        {
        }

        public CashiersComboBoxItemValue(CashierInfo cashier)
            : this()
        {
            // A null cashier leaves Title and Value unset, giving an empty entry rather than an
            // exception.
            if (cashier != null)
            {
                Title = cashier.FIO;
                Value = cashier;
            }
        }

        public CashiersComboBoxItemValue(object context, string contextProperty)
            : base(context, contextProperty)
        { }

        public CashiersComboBoxItemValue(object context, string contextProperty, CashierInfo cashier)
            : this(context, contextProperty)
        {
            if (cashier != null)
            {
                Title = cashier.FIO;
                Value = cashier;
            }
        }

        /// <summary>
        /// Null when Value is empty or holds something other than a CashierInfo.
        /// </summary>
        public CashierInfo Cashier => Value as CashierInfo;
    }
}
