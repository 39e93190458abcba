/*
 * View model for a combo box input that delegates selection to a values collection and republishes
 * it as bindable properties. The context listens to the collection's SelectedIndexChanged event;
 * each change recomputes IsEmpty and raises SelectedIndex and SelectedValue notifications, so
 * bindings follow selections made here or inside the collection. SelectedValue and SelectedIndex
 * hold no state of their own and read straight from the collection. Helpers read the selected
 * item's Value as a struct or a reference type, and Dispose unhooks, disposes and empties the
 * collection.
 */
using Brivevex.Wpf.ViewModel;
using System;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Brivevex.Wpf.Types
{
    public abstract class ComboBoxInputDataContextBase<TCollection, TItem> : ViewModelBase, IValidatableComboBoxInput, IDisposable
        where TCollection : ComboBoxValuesInputParamsCollection<TItem>
        where TItem : ComboBoxBoolValueParam
    {
        /// <summary>
        /// Если true, то позволяем сохранение с пустым/невыбранным значением
        /// </summary>
        public bool AllowEmptyInput { get; set; }

        private string m_Title;
        public string Title
        {
            get => m_Title;
            set
            {
                if (m_Title == value)
                    return;

                m_Title = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Коллекция возможных значений параметра
        /// </summary>
        private TCollection m_ValuesCollection;
        public TCollection ValuesCollection
        {
            get => m_ValuesCollection;
            set
            {
                if (m_ValuesCollection == value)
                    return;

                // Unhook before the assignment and hook after it: SubscribeCollection acts on the
                // current ValuesCollection, so reversing the order would leave the old collection
                // attached and the new one unheard.
                SubscribeCollection(false);
                m_ValuesCollection = value;
                OnPropertyChanged();
                SubscribeCollection(true);
            }
        }

        /// <summary>
        /// Надпись, которая будет появляться, если в параметре не выбрано значение )))
        /// </summary>
        private string m_NotSelectedText;

        public string NotSelectedText
        {
            get => m_NotSelectedText;
            set
            {
                m_NotSelectedText = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Выбранное в данный момент значение
        /// </summary>
        public TItem SelectedValue
        {
            // Null when no collection is set.
            get => ValuesCollection?.SelectedValue;
            set
            {
                if (SelectedValue == value)
                    return;
                // A collection must be set before assigning a value different from the current
                // one, or this line throws.
                ValuesCollection.SelectedValue = value;
                OnPropertyChanged();
            }
        }

        public Nullable<TValue> TryGetSelectedStruct<TValue>()
            where TValue : struct
        {
            try
            {
                // The cast unboxes, so it needs the exact type: a Value holding a boxed int 5
                // gives 5 for TValue int but null for long, since the failing cast is caught; no
                // selection also gives null.
                return SelectedValue == null ? default(TValue?) : (TValue)SelectedValue.Value;
            }
            catch
            {
                return default(TValue?);
            }
        }

        public TValue GetSelectedValue<TValue>()
            where TValue : class
        {
            // Null when nothing is selected; a Value of another reference type throws
            // InvalidCastException.
            return (TValue)SelectedValue?.Value;
        }

        /// <summary>
        /// Находит индекс элемента по значению Value
        /// </summary>
        /// <param name="value">Значение Value в CashiersComboBoxItemValue</param>
        /// <returns>Индекс элемента, или значение меньше 0, если элемент не найден</returns>
        public int FindIndexByValue<TValue>(TValue value)
        {
            // Returns the first item whose Contains accepts the value; ValuesCollection must be
            // set, as the loop reads the field directly.
            foreach (var item in m_ValuesCollection)
            {
                if (item.Contains(value))
                {
                    return m_ValuesCollection.IndexOf(item);
                }
            }

            return -1;
        }

        /// <summary>
        /// Starts true, matching a fresh context with no selection; kept in step by the
        /// SelectedIndexChanged handler.
        /// </summary>
        private bool m_IsEmpty = true;
        public bool IsEmpty
        {
            get => m_IsEmpty;
            set
            {
                if (m_IsEmpty == value)
                    return;

                m_IsEmpty = value;
                OnPropertyChanged();
            }
        }

        public int SelectedIndex
        {
            // -1 without a collection, the same value that means no selection.
            get => ValuesCollection?.SelectedIndex ?? -1;
            set
            {
                if (SelectedIndex == value)
                    return;

                // No notification here; it comes from the SelectedIndexChanged handler when the
                // collection raises that event.
                ValuesCollection.SelectedIndex = value;
            }
        }

        private bool m_IsEditable = true;
        /// <summary>
        /// Доступно ли изменение значений
        /// </summary>
        public bool IsEditable
        {
            get => m_IsEditable;
            set
            {
                if (m_IsEditable == value)
                    return;
                m_IsEditable = value;
                OnPropertyChanged();
            }
        }

        #region Private Methods

        private void SubscribeCollection(bool subscribe)
        {
            if (ValuesCollection == null)
                return;

            if (subscribe)
            {
                ValuesCollection.SelectedIndexChanged += ValuesCollection_SelectedIndexChanged;
            }
            else
            {
                ValuesCollection.SelectedIndexChanged -= ValuesCollection_SelectedIndexChanged;
            }
        }

        private void ValuesCollection_SelectedIndexChanged(object sender)
        {
            // A negative index means nothing is selected, e.g. -1 after the selection is cleared.
            IsEmpty = ValuesCollection.SelectedIndex < 0;
            if (IsEmpty)
            {
                SelectedValue = default(TItem);
            }
            else
            {
                SelectedValue = ValuesCollection.SelectedValue;
            }

            // Raised explicitly because the SelectedValue setter returns early when its value
            // already matches the collection, as it does in the else branch.
            OnPropertyChanged(nameof(SelectedIndex));
            OnPropertyChanged(nameof(SelectedValue));
        }
        #endregion

        public virtual void Dispose()
        {
            if (ValuesCollection != null)
            {
                try
                {
                    // Unhooked first so any index-change event raised while the items are disposed
                    // and cleared no longer reaches this context; failures during teardown are
                    // swallowed.
                    SubscribeCollection(false);
                    foreach (var value in ValuesCollection)
                    {
                        value.Dispose();
                    }
                    ValuesCollection.Clear();
                }
                catch
                {

                }
            }
        }
    }
}
