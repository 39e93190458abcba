/*
 * Contract for items that expose a key naming their item template.
 */
namespace Brivevex.Wpf.Types
{
	public interface ICustomDataTemplateItem
	{
		string ItemTemplateKey
		{
			get;
		}
	}
}
