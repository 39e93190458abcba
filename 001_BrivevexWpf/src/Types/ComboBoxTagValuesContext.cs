/*
 * Combo box context that exposes the selection as a tag with a fixed Number. Whenever a
 * SelectedValue notification is raised, the selected item first writes itself into its bound
 * context property, so the model follows the combo box selection.
 */
using Brivevex.Core.Kkt;
using System.Runtime.CompilerServices;

namespace Brivevex.Wpf.Types
{
    public class ComboBoxTagValuesContext : ComboBoxInputDataContextBase<ComboBoxTagValuesCollection, ComboBoxTagValueItem>, ICustomTagContainer, ITag
    {
        /// <summary>
        /// Null when there is no collection, nothing is selected, or the selected item is not an
        /// array tag.
        /// </summary>
        public ITag Tag => ValuesCollection?.AsTag();

        public int Number { get; private set; }

        public ComboBoxTagValuesContext(int tagNumber)
        {
            Number = tagNumber;
        }

        protected override void OnPropertyChanged([CallerMemberName] string prop = "")
        {
            // Runs before the base notification, so the context property is written before
            // listeners hear of the change.
            if (prop == nameof(SelectedValue))
            {
                SelectedValue?.UpdateContextProperty();
            }
            base.OnPropertyChanged(prop);
        }
    }
}
