/*
 * Contract for pages that expose their ReRegistratonWorkflowContext through a read-only property.
 */
using Brivevex.Wpf.ViewModel;

namespace Brivevex.Wpf.Types
{
	public interface IReRegistrationPage
	{
		ReRegistratonWorkflowContext Context { get; }
	}
}
