/*
 * An observable collection of product rows that keeps two summary flags. Each inserted row is
 * registered with a shared Validator under a rule that calls it non-valid while it is not valid or
 * is empty. Changes to the Validator's IsValid are copied into IsValid. IsEmpty is recomputed on
 * every collection change and whenever a row raises a change named IsEmpty. A row is taken out of
 * the Validator before it leaves the collection, and Dispose unsubscribes from the Validator and
 * disposes it.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Brivevex.Wpf.Types
{
    public class ProductsCollection : SubscribingObservableCollection<ProductRowDataContext>, IDisposable
    {
        /// <summary>
        /// Starts true, and IsValid starts false, matching a collection with no rows.
        /// </summary>
        private bool m_IsEmpty = true;
        private bool m_IsValid;

        #region Properties

        public bool IsEmpty
        {
            get => m_IsEmpty;
            set
            {
                if (m_IsEmpty == value) return;
                m_IsEmpty = value;
                OnPropertyChanged(nameof(IsEmpty));
            }
        }

        public bool IsValid
        {
            get => m_IsValid;
            set
            {
                if (m_IsValid == value) return;
                m_IsValid = value;
                OnPropertyChanged(nameof(IsValid));
            }
        }
        #endregion

        #region Constructor

        private Validator m_Validator = new Validator();

        public ProductsCollection() : base()
        {
            SubscribeValidator(m_Validator, true);
        }

        protected override void InsertItem(int index, ProductRowDataContext item)
        {
            base.InsertItem(index, item);

            // The rule answers Skip for any property other than IsValid or IsEmpty, so unrelated
            // row changes do not alter the result.
            m_Validator.Add(item, nameof(ProductRowDataContext.IsEmpty),
                            (npc, name) =>
                            {
                                var pr = npc as ProductRowDataContext;
                                if (pr == null) return PropertyValidationResult.UnKnown;

                                if (name == nameof(ProductRowDataContext.IsValid) || name == nameof(ProductRowDataContext.IsEmpty))
                                {
                                    if (!pr.IsValid || pr.IsEmpty)
                                    {
                                        return PropertyValidationResult.NonValid;
                                    }

                                    return PropertyValidationResult.Valid;
                                }

                                return PropertyValidationResult.Skip;
                            });
        }

        protected override void RemoveItem(int index)
        {
            // The row is read before the base removal, while the index still points at it.
            var item = Items[index];
            m_Validator.Remove(item);
            base.RemoveItem(index);
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);
            IsEmpty = IsEmptyCheck();
        }

        protected override void SubscribeItem(ProductRowDataContext item, bool subscribe)
        {
            // Adds or removes this class's handler on top of the base subscription; after the base
            // call, null rows are skipped.
            base.SubscribeItem(item, subscribe);

            if (item == null) return;

            if (subscribe)
            {
                item.PropertyChanged += Item_PropertyChanged;
            }
            else
            {
                item.PropertyChanged -= Item_PropertyChanged;
            }
        }

        private void SubscribeValidator(Validator validator, bool subscribe)
        {
            if (validator == null) return;

            if (subscribe)
            {
                validator.PropertyChanged += Validator_PropertyChanged;
            }
            else
            {
                validator.PropertyChanged -= Validator_PropertyChanged;
            }
        }

        private void Validator_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName==nameof(IsValid))
            {
                // A sender that is not a Validator sets IsValid to false.
                IsValid = (sender as Validator)?.IsValid ?? false;
            }
        }

        #endregion

        /// <summary>
        /// Counts only rows; it does not look at each row's own IsEmpty.
        /// </summary>
        private bool IsEmptyCheck()
        {
            if (Items == null || Items.Count == 0)
            {
                return true;
            }

            return false;
        }

        #region IDisposable

        public override void Dispose()
        {
            try
            {
                // The handler is detached before the Validator is disposed; any exception is
                // swallowed.
                SubscribeValidator(m_Validator, false);
                m_Validator.Dispose();
                base.Dispose();
            }
            catch { }
        }

        #endregion

        #region Events handling

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IsEmpty))
            {
                IsEmpty = IsEmptyCheck();
            }
        }
        #endregion
    }
}
