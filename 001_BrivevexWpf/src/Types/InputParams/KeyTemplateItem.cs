/*
 * Selects a WPF data template by key. Items that implement ICustomDataTemplateItem name a key, and
 * the selector returns the first configured template with that key. In every other case it falls
 * back to DefaultTemplate.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Brivevex.Wpf.Types.InputParams
{
	/// <summary>
	/// Pairs a key string with the template to use for items that name that key.
	/// </summary>
	public class KeyTemplateItem
	{
		public string Key { get; set; }
		public DataTemplate DataTemplate { get; set; }
	}
	public class CustomItemTemplateSelector : DataTemplateSelector
	{
		public CustomItemTemplateSelector()
		{
			ItemTemplates = new System.Collections.Generic.List<KeyTemplateItem>();
        }

		public DataTemplate DefaultTemplate { get; set; }
		public System.Collections.Generic.List<KeyTemplateItem> ItemTemplates { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			// With no templates configured, the result is DefaultTemplate.
			if(!ItemTemplates.IsNullOrEmpty())
			{
				var templateDefiner = item as ICustomDataTemplateItem;
				if(templateDefiner != null)
				{
					if(!string.IsNullOrEmpty(templateDefiner?.ItemTemplateKey))
					{
						// Keys are compared with ordinal ==, and with duplicate keys the earliest
						// entry wins. An entry that matches but has a null template also falls
						// through to DefaultTemplate.
						var template = System.Linq.Enumerable.FirstOrDefault(ItemTemplates, t => t.Key == templateDefiner.ItemTemplateKey)?.DataTemplate;
						if (template != null)
							return template;
					}
				}
			}
			return DefaultTemplate;
        }
    }
}
