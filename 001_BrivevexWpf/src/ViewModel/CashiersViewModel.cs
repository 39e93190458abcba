/*
 * Holds the editable list of cashiers, filled from CashiersCollectionFile when the view model is
 * constructed. Add and Edit open an EditCashierContext popup and pass this object to it as the
 * IEditingCollection, so the popup works on the same list and calls SaveChanges. Delete removes
 * the matching entry and writes the list back at once. SaveChanges reloads the file, applies the
 * whole in-memory list through Update, then saves. Any exception while saving is caught and
 * ignored.
 */
using Brivevex.Wpf.Commands;
using Brivevex.Wpf.Windows;
using Brivevex.Wpf.Types;
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;

namespace Brivevex.Wpf.ViewModel
{
    public class CashiersViewModel : ViewModelBase, IEditingCollection<CashierInfo>
    {
        private ObservableCollection<CashierInfo> m_Cashiers;
        #region Commands
        /// <summary>
        /// A new command object is built each time the property is read.
        /// </summary>
        public ActionCommand AddCommand => new ActionCommand(Add);
        private void Add()
        {
            App.ShowPopUp(new EditCashierContext(this));
        }

        public RelayCommand<CashierInfo> EditCommand =>
                new RelayCommand<CashierInfo>(Edit);
        private void Edit(CashierInfo cashier)
        {
            App.ShowPopUp(new EditCashierContext(this, cashier));
        }

        public RelayCommand<CashierInfo> DeleteCommand =>
                    new RelayCommand<CashierInfo>(Delete);
        private void Delete(CashierInfo cashier)
        {
            // Matches by Equals rather than by reference and skips null entries, so a copy equal
            // to a listed cashier still removes that entry.
            var item = this.Cashiers.FirstOrDefault(c => c?.Equals(cashier) ?? false);
            if (item != null)
            {
                this.Cashiers.Remove(item);
                SaveChanges();
            }
        }
        #endregion COMMANDS



        public ObservableCollection<CashierInfo> Cashiers
        {
            get => this.m_Cashiers;
            set
            {
                if (this.m_Cashiers == value) return;
                this.m_Cashiers = value;
                this.OnPropertyChanged(nameof(Cashiers));
            }
        }

        public CashiersViewModel()
        {
            UpdateCashiers();
        }

        private void UpdateCashiers()
        {
            Cashiers = new ObservableCollection<CashierInfo>(CashiersCollectionFile.Load().Items);
        }


        #region IEditingCollection 

        /// <summary>
        /// Returns the same instance as Cashiers, so changes made through it show in the bound
        /// list.
        /// </summary>
        public IList<CashierInfo> Collection => this.m_Cashiers;
        public void SaveChanges()
        {
            try
            {
                var cashiers = CashiersCollectionFile.Load();
                cashiers.Update(this.Cashiers);//сохранение изменений в коллекции в файл
                cashiers.Save(); //Сохранение в файл на диск
            }
            catch
            {
            }
        }
        #endregion IEditingCollection

    }
}
