/*
 * Base collection for step titles that listens to each title's PropertyChanged. It renumbers the
 * visible titles on insert, on remove and on a visibility change, and deselects all other titles
 * when one becomes selected.
 */
using System.ComponentModel;
using Brivevex.Wpf.Types;
using Brivevex.Wpf.Types.Model;
using Brivevex.Wpf.ViewModel;

namespace Brivevex.Wpf.ViewModel.TabItemModels
{
    public abstract class WorkflowStepsTitlesCollection<TDisplayInfo> : SubscribingObservableCollection<TDisplayInfo>
        where TDisplayInfo : StepDisplayInfo
    {
        protected override void InsertItem(int index, TDisplayInfo item)
        {
            base.InsertItem(index, item);
            ReIndexSteps();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            ReIndexSteps();
        }

        /// <summary>
        /// Attaches or detaches the handler that drives renumbering and single selection; null
        /// titles are skipped.
        /// </summary>
        protected override void SubscribeItem(TDisplayInfo title, bool subscribe)
        {
            if (title == null) { return; }

            if (subscribe)
            {
                title.PropertyChanged += Title_PropertyChanged;
            }
            else
            {
                title.PropertyChanged -= Title_PropertyChanged;
            }
        }

        private void Title_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(StepDisplayInfo.IsVisible))
            {
                ReIndexSteps();
                return;
            }

            // Deselecting the others raises IsSelected again but with false, so the handler does
            // not recurse.
            if (e.PropertyName == nameof(StepDisplayInfo.IsSelected))
            {
                var step = sender as StepDisplayInfo;
                if (step?.IsSelected == true)
                    UnSelectOthers(step);
            }
        }

        private void UnSelectOthers(StepDisplayInfo selected)
        {
            foreach (var item in Items)
            {
                if (item != selected)
                    item.IsSelected = false;
            }
        }

        /// <summary>
        /// Numbers visible titles 1, 2, 3 and so on in order, while hidden ones keep their previous
        /// VisibleIndex. Example: visible, hidden, visible gives 1, unchanged, 2.
        /// </summary>
        private void ReIndexSteps()
        {
            int index = 0;
            foreach (var item in Items)
            {
                if (item != null && item.IsVisible)
                {
                    index++;
                    item.VisibleIndex = index;
                }
            }
        }
    }
}
