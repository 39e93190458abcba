/*
 * ObservableCollection that calls the SubscribeItem hook for every non-null item as it is added or
 * removed. Subclasses attach and detach handlers in that hook, and Dispose clears the collection
 * so that every item is detached.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace Brivevex.Wpf.Types
{
	public class SubscribingObservableCollection<TParam> : ObservableCollection<TParam>, IDisposable
	{
		protected override void InsertItem(int index, TParam item)
		{
			// The hook runs after the insert, so handlers are attached only after the
			// collection-changed notification has gone out.
			base.InsertItem(index, item);
			if (item != null)
				SubscribeItem(item, true);
		}
		protected override void RemoveItem(int index)
		{
			// Items are detached before removal; any error there is swallowed so the removal still
			// happens.
			try
			{
				var item = Items[index];
				if (item != null)
					SubscribeItem(item, false);
            }
            catch { }

            base.RemoveItem(index);
		}
		protected override void ClearItems()
		{
			// Clearing raises a single reset rather than one removal per item, so each item is
			// detached here first.
			foreach (var item in Items)
			{
				if (item != null)
					SubscribeItem(item, false);
            }
            base.ClearItems();
		}

		/// <summary>
		/// Does nothing here; subscribe is true when attaching and false when detaching.
		/// </summary>
		protected virtual void SubscribeItem(TParam item, bool subscribe) { }

        public virtual void Dispose()
        {
            try { ClearItems(); } catch { }
        }

        /// <summary>
        /// The property name defaults to the calling member's name.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName]string prop = "")
        {
            OnPropertyChanged(new PropertyChangedEventArgs(prop));
        }
	}
}
