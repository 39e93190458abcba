/*
 * Keeps two summary flags over a collection of checkable items, IsAnySetted and IsAllSetted, up to
 * date as items are added or ticked. Each item's PropertyChanged is hooked through SubscribeItem,
 * and a Data change is routed to OnItemSelectionChanged, which splits into OnItemSelected or
 * OnItemUnSelected. Items added already checked enter the same path, so the flags stay consistent
 * whether state comes from insertion or from later edits. With SingleSelectMode on, selecting an
 * item clears the others, and those clears come back through the handler as unselections.
 */
using System.ComponentModel;
using System.Linq;

namespace Brivevex.Wpf.Types
{
    public class BoolInputParamsCollection : BoolInputParamsCollectionBase<BoolInputParam>
    {
    }

    public abstract class BoolInputParamsCollectionBase<TInput> : InputParamsCollection<TInput, bool>
        where TInput : BoolInputParam
    {
        private bool m_IsAnySetted = false;
        public bool IsAnySetted
        {
            get => m_IsAnySetted;
            set
            {
                // Equal values return early, so a recount that yields the same answer raises no
                // notification.
                if (value == m_IsAnySetted)
                    return;
                m_IsAnySetted = value;
                OnPropertyChanged(nameof(IsAnySetted));
            }
        }

        private bool m_IsAllSetted = false;
        public bool IsAllSetted
        {
            get => m_IsAllSetted;
            set
            {
                if (value == m_IsAllSetted)
                    return;

                m_IsAllSetted = value;
                OnPropertyChanged(nameof(IsAllSetted));
            }
        }

        /// <summary>
        /// Read on every selection; when true, ticking an item while another is already set clears
        /// every other item.
        /// </summary>
        public bool SingleSelectMode { get; set; }

        /// <summary>
        /// An item that is added already checked updates the flags just as if it had been ticked;
        /// an unchecked one means not all items are set.
        /// </summary>
        protected override void InsertItem(int index, TInput item)
        {
            base.InsertItem(index, item);
            if (item.IsChecked)
                Item_PropertyChanged(item, new PropertyChangedEventArgs(nameof(BoolInputParam.Data)));
            else
                IsAllSetted = false;
        }

        /// <summary>
        /// Must be called in matching pairs; a second subscribe would make each Data change run the
        /// selection logic twice.
        /// </summary>
        protected override void SubscribeItem(TInput item, bool subscribe)
        {
            if (subscribe)
            {
                item.PropertyChanged += Item_PropertyChanged;
            }
            else
            {
                item.PropertyChanged -= Item_PropertyChanged;
            }
        }

        /// <summary>
        ///  Метод для изменения состояния выделения всех элементов.
        ///  Например: при ChangeSelectedAll(true) - всем элементам коллекции будет выставлено значение Selected = true
        /// </summary>
        /// <param name="isSelected">
        /// Состояние выделения, которое нужно выставить всем элементам коллекции.
        /// </param>
        public void ChangeSelectedAll(bool isSelected)
        {
            // Each assignment goes through Item_PropertyChanged like a user tick, so the flags
            // follow; in SingleSelectMode, setting true makes each item clear the ones set before
            // it, leaving only the last checked.
            foreach (var item in Items)
            {
                item.Data = isSelected;
            }
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Data changes count as selection changes; other item notifications are ignored,
            // and senders that aren't TInput are skipped.
            if (e.PropertyName == nameof(BoolInputParam.Data))
            {
                if (sender is TInput input)
                {
                    OnItemSelectionChanged(input);
                }
            }
        }



        protected virtual void OnItemSelectionChanged(TInput item)
        {
            if (item.IsChecked)
                OnItemSelected(item);
            else
                OnItemUnSelected(item);
        }

        protected virtual void OnItemSelected(TInput item)
        {

            // First selection: nothing was set before, so there is nothing to clear even in
            // SingleSelectMode.
            if (IsAnySetted == false)
            {
                IsAnySetted = true; // Выставить признак выбора

                if (Items.Count == 1)
                    IsAllSetted = true;
            }
            else if (SingleSelectMode)
            {
                // Each cleared item raises its own Data change and comes back through
                // OnItemUnSelected, which recounts IsAnySetted.
                foreach (var i in Items)
                    if (item != i)
                        i.Data = false; // Снимаем выбор со всех элементов
            }

            // Final recount over all items: 3 items with 2 checked gives false, 3 of 3 gives true.
            IsAllSetted = Items.All(i => i.IsChecked);
        }

        protected virtual void OnItemUnSelected(TInput item)
        {
            // When nothing was set, unticking changes neither flag; otherwise IsAnySetted is
            // recounted because other items may still be checked, and IsAllSetted is false because
            // at least this item is not.
            if (IsAnySetted)
            {
                IsAnySetted = Items.Any(i => i.IsChecked);
                IsAllSetted = false;
            }
        }
    }
}
