/*
 * Contract for an editable item list whose changes are committed through SaveChanges.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Brivevex.Wpf.Commands;


namespace Brivevex.Wpf.Types
{
	public interface IEditingCollection<TItem>
	{
		IList<TItem> Collection { get; }
		void SaveChanges();
	}
}
