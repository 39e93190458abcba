/*
 * Presents the saved cashiers in a non-editable combobox and lets a cashier editor add to it. The
 * constructor fills ValuesCollection from CashiersCollectionFile and preselects
 * App.Context.CurrentCashier, and each item is bound back to this object's SelectedCashier
 * property. Through IEditingCollection, an editor reads Collection, appends new CashierInfo
 * objects to that list and then calls SaveChanges, which merges them into the combobox and selects
 * them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brivevex.Wpf.ViewModel;
using NLog;
using Brivevex.Wpf.Commands;
using System.Windows.Threading;
using System.Windows;
using Brivevex.Wpf.Windows;

using Brivevex.Wpf.Types.Workflow;

namespace Brivevex.Wpf.Types
{
    public class CashiersComboboxInput : ComboBoxInputDataContextBase<CashiersComboBoxValuesCollection, CashiersComboBoxItemValue>, IEditingCollection<CashierInfo>, IDisposable
    {
        private WorkflowPage m_PreviosPage;
        private IList<CashierInfo> m_ValuesListView;

        private static NLog.ILogger Logger = NLog.LogManager.GetLogger(nameof(CashiersComboboxInput));
        public ActionCommand AddCashierCommand => new ActionCommand(AddCashier);

        /// <summary>
        /// Closes the current pop-up before navigating to the cashier list, passing along the
        /// stored page reference.
        /// </summary>
        private void AddCashier()
        {
            App.HidePopUp();
            BusinessActions.ViewCashiers(this.m_PreviosPage);
        }

        public CashiersComboboxInput() : base()
        {
            this.Title = "Кассир";
            this.IsEditable = false;
            this.ValuesCollection = new CashiersComboBoxValuesCollection();
            this.LoadCashiers();
        }
        public CashierInfo SelectedCashier
        {
            get => this.GetSelectedValue<CashierInfo>();
            set
            {
                // Setting a cashier that is not in the list leaves the selection as it was, but
                // the change notification is still raised.
                if (GetSelectedValue<CashierInfo>() == value)
                {
                    return;
                }
                SelectCashier(value);
                OnPropertyChanged(nameof(SelectedCashier));
            }
        }
        IList<CashierInfo> IEditingCollection<CashierInfo>.Collection
        {
            get
            {
                // The list is built once on first read and is not refreshed afterwards, and
                // entries whose Cashier is null are left out. Editors add to this list, and
                // SaveChanges relies on it being the same instance.
                if (m_ValuesListView == null)
                {
                    m_ValuesListView = this.ValuesCollection.Select(v => v.Cashier).Where(c => c != null).ToList();
                }
                return m_ValuesListView;
            }
        }
        private void LoadCashiers()
        {
            try
            {
                this.ValuesCollection.Clear();
                var items = CashiersCollectionFile.Load()?.Items ?? Enumerable.Empty<CashierInfo>();
                // With no stored cashiers the method returns before selecting anything. A thrown
                // exception is only logged, so the list may stay partly filled.
                if (items.Any() == false) return;
                foreach (var item in items)
                {
                    this.ValuesCollection.Add(CreateItem(item));
                }
                var previosCashier = App.Context.CurrentCashier;
                this.SelectCashier(previosCashier);
            }
            catch (Exception ex)
            {
                Logger.Error(ex, $"LoadCashiers exception on CashiersComboboxInput");
            }
        }

        private CashiersComboBoxItemValue CreateItem(CashierInfo cashier)
        {
            return new CashiersComboBoxItemValue(this, nameof(SelectedCashier), cashier);
        }
        
        public void SelectCashier(CashierInfo cashier)
        {
            // Matching uses CashierInfo.Equals, and a null or unmatched cashier leaves
            // SelectedIndex unchanged.
            if (cashier == null) return;
            int index = -1;
            foreach (var value in this.ValuesCollection)
            {
                index++;
                if (cashier.Equals(value.Cashier))
                {
                    this.ValuesCollection.SelectedIndex = index;                    
                    return;
                }
            }
        }

        public override void Dispose()
        {
            base.Dispose();
            this.m_PreviosPage = null;
        }

        void IEditingCollection<CashierInfo>.SaveChanges()
        {
            if (m_ValuesListView == null)
            {
                Logger.Warn("Trying to save changes IEditingCollection on combobox with not initialized list collection. Saving is skipped");
                return;
            }
            // Items that are already present by Equals are skipped, and each new one is added and
            // selected. After several additions, the last new cashier ends up selected.
            foreach (var item in m_ValuesListView)
            {
                if (this.ValuesCollection.Any(i => item.Equals(i.Cashier))) continue;
                this.ValuesCollection.Add(CreateItem(item));
                SelectCashier(item);
            }
        }
    }
}
