/*
 * Contract for pages that offer an ActionCommand for going to the previous page.
 */
using Brivevex.Wpf.Commands;

namespace Brivevex.Wpf.Types
{
	public interface INavigatingPage
	{
		ActionCommand PreviosPageCommand { get; }
	}
}
