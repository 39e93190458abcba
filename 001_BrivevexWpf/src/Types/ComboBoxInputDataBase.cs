/*
 * Backs a single-choice combo box whose entries are ticked flags that carry a value. Setting
 * SelectedIndex in ComboBoxValuesInputParamsCollection picks an item, ticks it and unticks the
 * rest. Ticking sets the item's Data, and a bound ComboBoxBoolValueParam then writes its Value,
 * not the flag, to the context property.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Brivevex.Wpf.Types
{
    /// <summary>
    /// Only fixes the generic arguments of its base; it declares no members of its own.
    /// </summary>
    public class ComboBoxInputData : ComboBoxInputDataContextBase<ComboBoxBoolParamsCollection, ComboBoxBoolValueParam>, IDisposable
    {

    }

    public class ComboBoxBoolValueParam : BoolInputParam
    {
        public virtual object Value { get; set; }
        public ComboBoxBoolValueParam()
        {

        }

        public ComboBoxBoolValueParam(object context, string contextProperty) : base(context, contextProperty)
        {
        }

        /// <summary>
        /// Writes Value to the bound property instead of the bool flag, and only when the entry is
        /// ticked. For example, checking a cashier entry sets the context's SelectedCashier to that
        /// cashier; unticking it leaves the property to the entry ticked instead.
        /// </summary>
        protected override void SetContextProperty(object newData)
        {
            if (IsChecked)
                base.SetContextProperty(Value);
        }
        /// <summary>
        /// Disposes Value only when it is an IDisposableValue that reports IsDisposable, then
        /// clears it and runs the base cleanup. Any exception is swallowed, so disposal never
        /// throws.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (Value != null)
                {
                    if (Value is IDisposableValue value)
                    {
                        if (value.IsDisposable)
                        {
                            try
                            {
                                value.Dispose();
                            }
                            catch { }
                        }
                    }
                    Value = null;
                }
                base.Dispose();
            }
            catch { }

        }

        /// <summary>
        /// A null argument matches only an entry with no Value; otherwise Value.Equals decides, so
        /// a type's own equality override is honoured.
        /// </summary>
        public virtual bool Contains(object value)
        {
            if (value == null)
                return Value == null;
            return Value != null && Value.Equals(value);
        }
    }

    public class ComboBoxValuesInputParamsCollection<TItem> : BoolInputParamsCollectionBase<TItem> where TItem : ComboBoxBoolValueParam
    {
        public event Action<object> SelectedIndexChanged;
        public TItem SelectedValue
        {
            get { return m_SelectedValue; }
            set
            {
                if (m_SelectedValue == value) return;
                m_SelectedValue = value;
                OnValueSelected(value);
                OnPropertyChanged("SelectedValue");
            }
        }
        private TItem m_SelectedValue;

        public int SelectedIndex
        {
            get { return m_SelectedIndex; }
            set
            {
                if (m_SelectedIndex == value) return;
                m_SelectedIndex = value;
                // An index outside 0..Count-1, such as 3 with three items, clears SelectedValue.
                // SelectedValue is updated before the index notification and the
                // SelectedIndexChanged event, so handlers see both in step.
                if (value > -1 && value < Items.Count)
                {
                    SelectedValue = Items[value];
                }
                else SelectedValue = null;


                OnPropertyChanged("SelectedIndex");
                SelectedIndexChanged?.Invoke(this);
            }
        }
        private int m_SelectedIndex = -1;

        public ComboBoxValuesInputParamsCollection()
        {
            SingleSelectMode = true;
        }
        protected override void OnItemSelected(TItem item)
        {
            base.OnItemSelected(item);
        }

        /// <summary>
        /// A null selection returns early and leaves the existing ticks as they are. Setting Data
        /// true on the chosen entry is what, for a context-bound entry, pushes its Value to the
        /// context.
        /// </summary>
        private void OnValueSelected(TItem value)
        {
            if (value == null) return;
            foreach (var item in Items)
            {
                if (item == value)
                    item.Data = true;
                else item.Data = false;
            }
        }
    }
}
