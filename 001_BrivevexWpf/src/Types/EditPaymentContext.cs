/*
 * Edits a list of partial payments in a popup, leaving the incoming collection's membership
 * unchanged until Save. The constructor copies every incoming sum that has a known type into
 * EditingSumms and maps each original to its copy. Add and Remove change only EditingSumms, and
 * removed rows are remembered. Save writes the surviving copies back into their originals, appends
 * new rows to the incoming collection and removes originals whose copies were deleted, then sets
 * Handled and hides the popup. A collection-change handler enables Add only while there are fewer
 * rows than payment types, and Remove only while more than one row remains.
 */
using Brivevex.Wpf.Commands;
using Brivevex.Wpf.Types.PopUpDataContexs;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace Brivevex.Wpf.Types
{
    public class EditPaymentContext : ValidatingInputsPopUpContext
    {
        public enum HandledAction
        {
            Cancel = 0,
            Save = 1
        }

        private int m_MaxCount;
        private long m_Total;
        private PartialSummCollection m_IncomedSumms;
        private List<PartialSumm> m_toDelete;
        /// <summary>
        /// Maps each incoming sum to the copy shown for it; Save uses it to find which originals to
        /// update or delete.
        /// </summary>
        private Dictionary<PartialSumm, PartialSumm> m_BaseSummsMap = new Dictionary<PartialSumm, PartialSumm>();
        private bool m_IsErrorSumm;

        #region Properties

        public PartialSummCollection EditingSumms { get; private set; }

        public HandledAction Handled { get; private set; }

        #region IsErrorSumm

        public bool IsErrorSumm
        {
            get => m_IsErrorSumm;
            set
            {
                if (m_IsErrorSumm == value) return;
                m_IsErrorSumm = value;
                OnPropertyChanged(nameof(IsErrorSumm));
            }
        }
        #endregion

        #endregion

        #region Commands

        #region AddCommand

        public ActionCommand AddCommand { get; private set; }

        /// <summary>
        /// Adds a row for the first payment type, in Helpers.AllPaymentTypes order, that no row
        /// uses yet. When every type is used, nothing is added.
        /// </summary>
        private void Add()
        {
            var all = Helpers.AllPaymentTypes;
            foreach (var pt in all)
            {
                if (EditingSumms.Any(s => s.SelectedType == pt)) continue;
                EditingSumms.Add(new PartialSumm(pt));
                break;
            }
        }
        #endregion

        #region RemoveCommand

        public RelayCommand<PartialSumm> RemoveCommand { get; private set; }

        /// <summary>
        /// Remembers every removed row so Save can drop the incoming sum it was copied from.
        /// </summary>
        private void Remove(PartialSumm summ)
        {
            // A null row, or one not in EditingSumms, is ignored, so each removal is recorded at
            // most once.
            if (summ == null) return;
            if (!EditingSumms.Remove(summ)) return;
            if (m_toDelete == null)
            {
                m_toDelete = new List<PartialSumm>();
            }

            m_toDelete.Add(summ);
        }
        #endregion

        #region SaveCommand

        /// <summary>
        /// Each read of the property builds a new command.
        /// </summary>
        public ActionCommand SaveCommand => new ActionCommand(Save, true);

        private void Save()
        {
            //Соблюдаем порядок повторяющихся типов
            foreach (var map in m_BaseSummsMap)
            {
                // A copy that is still present means its row was kept. The original takes the
                // copy's Type and Value, and the copy is taken out so the next loop sees only rows
                // added in this popup.
                var s = EditingSumms.FirstOrDefault(t => t == map.Value);
                if (s != null)
                {
                    var toUpd = map.Key;
                    toUpd.Type = s.Type;
                    toUpd.Value = s.Value;

                    EditingSumms.Remove(s);
                }
            }

            foreach (var s in EditingSumms)
            {
                // Rows whose combo has no payment type selected are not added.
                if (s.SelectedType == PaymentType.UnKnown) continue;

                m_IncomedSumms.Add(new PartialSumm(s.SelectedType) { Value = s.Value });
            }

            if (m_toDelete != null)
            {
                foreach (var td in m_toDelete)
                {
                    if (td.SelectedType == PaymentType.UnKnown) continue;

                    // Removes the incoming sum the row was copied from; a row added in this popup
                    // has none.
                    var findedSumm = m_BaseSummsMap.FirstOrDefault(m => m.Value == td).Key;
                    if (findedSumm != null)
                    {
                        m_IncomedSumms.Remove(findedSumm);
                    }
                }
            }

            // Handled is set before the popup is hidden, so code that reads it afterwards sees
            // Save.
            Handled = HandledAction.Save;
            App.HidePopUp();
        }

        #endregion

        #region CancelCommand

        public ActionCommand CancelCommand => new ActionCommand(Cancel, true);

        private void Cancel()
        {
            // Handled starts as Cancel (0), so it reads Cancel even if it is read before this line
            // runs.
            App.HidePopUp();
            Handled = HandledAction.Cancel;
        }

        #endregion


        #endregion

        #region Constructor

        public EditPaymentContext(PartialSummCollection partialSumms) : base()
        {
            if (partialSumms == null) throw new ArgumentNullException(nameof(partialSumms));

            m_IncomedSumms = partialSumms;

            // EditingSumms is the collection created by InitInputs; it is cleared and refilled
            // only when there are incoming sums.
            if (partialSumms.Count > 0)
            {
                EditingSumms.Clear();

                foreach (var s in m_IncomedSumms)
                {
                    // Sums with no payment type selected are neither copied nor mapped, so Save
                    // leaves them untouched in the incoming collection.
                    if (s.SelectedType == PaymentType.UnKnown) continue;

                    m_Total += s.Value.AsLong();

                    // The copy is given the same MoneyInput object as the original, not a new one.
                    var newS = new PartialSumm(s.SelectedType) { Value = s.Value };
                    EditingSumms.Add(newS);

                    m_BaseSummsMap.Add(s, newS);
                }
            }

            SubscribeCollection(EditingSumms, true);

            RemoveCommand = new RelayCommand<PartialSumm>(Remove, true);
            AddCommand = new ActionCommand(Add, true);

            // The number of payment types caps the row count; the two Executable lines apply the
            // change handler's rule to the initial rows.
            m_MaxCount = Helpers.AllPaymentTypes.Length;

            AddCommand.Executable = EditingSumms.Count < m_MaxCount;
            RemoveCommand.Executable = EditingSumms.Count > 1;
        }


        #endregion

        protected override void InitInputs()
        {
            EditingSumms = new PartialSummCollection();
        }

        protected override void InitBaseValidatingRules()
        {
        }

        public void SubscribeCollection(PartialSummCollection collection, bool subscribe)
        {
            if (collection == null) return;

            if (subscribe)
            {
                collection.CollectionChanged += Collection_CollectionChanged;
            }
            else
            {
                collection.CollectionChanged -= Collection_CollectionChanged;
            }
        }

        private void Collection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            AddCommand.Executable = EditingSumms.Count < m_MaxCount;
            RemoveCommand.Executable = EditingSumms.Count > 1;
        }

        #region IDisposable

        public override void Dispose()
        {
            try
            {
                // Unsubscribes before dropping the reference; any exception from here or from the
                // base disposal is swallowed.
                if (EditingSumms != null)
                {
                    SubscribeCollection(EditingSumms, false);

                    EditingSumms = null;
                }

                base.Dispose();
            }
            catch { }
        }

        #endregion
    }
}
