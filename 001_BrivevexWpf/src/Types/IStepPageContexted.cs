/*
 * Contract for pages that hold a settable context object and compare it with another.
 */
namespace Brivevex.Wpf.Types
{
	public interface IStepPageContexted
	{
		object WorkflowPageContext { get; set; }
		bool IsEqualsContext(object newContext);
	}
}
