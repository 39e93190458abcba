/*
 * A collection of KktStringFlagParam items that share one tag Number, exposing the checked items'
 * strings as an array. When built with a PropertyInfo and an instance, it writes the current array
 * into that property by reflection. This write happens on each selection change and each Value
 * assignment. Null items are dropped, and items with another number throw
 * TagNumberMissmatchException.
 */
using Brivevex.Core.Kkt;
using System;
using System.Diagnostics;
using System.Reflection;
using System.Linq;

namespace Brivevex.Wpf.Types
{
	[DebuggerDisplay("{DebugDisplay()}")]
	public class KktStringFlagParamsCollection : BoolInputParamsCollectionBase<KktStringFlagParam>, IStringArrayTag
	{
		#region Fields
		private readonly PropertyInfo m_bindedProperty;
		private readonly object m_bindedInstance;
		private readonly bool m_binded;
		#endregion Fields

		#region Properties
		public int Number { get; private set; }

		public string[] Value
		{
			get
			{
				// Duplicates collapse: checked items "A", "A" and an unchecked "B" give ["A"].
				return Items
					.Where(i => i.IsChecked)
					.Select(i => i.Value)
					.Distinct()
					.ToArray();

			}
			set
			{
				// Assignment replaces the selection rather than merging; null or empty leaves
				// everything unchecked and returns before the explicit write to the bound
				// property.
				foreach (var p in Items) p.IsChecked = false;
				if (value == null || value.Length == 0) return;

				foreach (var v in value)
				{
					// Only the first item with a matching string is checked; values with no
					// matching item are ignored.
					var p = Items.FirstOrDefault(i => i.Value == v);
					if (p != null) p.IsChecked = true;
				}
				if (m_binded)
				{
					// The checked values, as the getter gives them.
					m_bindedProperty.SetValue(m_bindedInstance, Value);
				}
			}
		}
		#endregion Properties



		#region C-Tor
		public KktStringFlagParamsCollection(int number)
		{
			Number = number;
		}

		public KktStringFlagParamsCollection(int number, PropertyInfo pi, object bindedInstance) : this(number)
		{
			if (pi == null) throw new ArgumentNullException(nameof(pi));

			m_bindedProperty = pi;


			if (bindedInstance == null) throw new ArgumentNullException(nameof(bindedInstance));

			m_bindedInstance = bindedInstance;

			m_binded = true;
		}

		#endregion C-Tor


		#region Methods

		protected override void InsertItem(int index, KktStringFlagParam item)
		{
			if (item == null) return;

			if (item.Number != Number) throw new TagNumberMissmatchException(Number, item.Number);

			base.InsertItem(index, item);
		}

		public void AppendValue(IStringArrayItem arrayItem, bool skipIfExist = true)
		{
			if (arrayItem == null) return;

			// An item from another tag number throws instead of being matched by string.
			if (arrayItem.Number != Number) throw new TagNumberMissmatchException(Number, arrayItem.Number);

			AppendValue(arrayItem.Value, skipIfExist);
		}

		public void AppendValue(string itemValue, bool skipIfExist = true)
		{
			// Checks the first item whose string matches; nothing is added when no item matches.
			var dataParam = Items.FirstOrDefault(i => i.Value == itemValue);
			if (dataParam != null) dataParam.IsChecked = true;
		}

		public bool Contains(string value)
		{
			// Only checked items count, so an unchecked item with this string gives false.
			return Items
				.Where(i => i.IsChecked)
				.Any(i => i.Value == value);
		}

		protected override void OnItemSelectionChanged(KktStringFlagParam item)
		{
			base.OnItemSelectionChanged(item);

			if (m_binded)
			{
				m_bindedProperty.SetValue(m_bindedInstance, Value);
			}
		}

		#region Debug

		private string DebugDisplay()
		{
			// Example: number 5 with "x" checked shows "5" : [ "x" ].
			return $"\"{Number}\" : [ {string.Join(", ", Items.Where(i => i.IsChecked).Select(i => "\"" + i.Value + "\""))} ]";
		}
		#endregion Debug
		#endregion Methods
	}
}
