/*
 * Pairs a string key with a WPF DataTemplate; a plain settable holder with no logic.
 */
using System.Windows;

namespace Brivevex.Wpf.Types
{
	public class KeyTemplateItem
	{
		#region Properties

		public string Key { get; set; }

		public DataTemplate DataTemplate { get; set; }

		#endregion

		#region C-Tor

		public KeyTemplateItem()
		{
		}

		#endregion
	}
}
