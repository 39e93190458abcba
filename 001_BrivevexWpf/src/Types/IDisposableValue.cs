/*
 * IDisposable whose implementers also report whether disposal applies to them.
 */
using System;


namespace Brivevex.Wpf.Types
{
	public interface IDisposableValue : IDisposable
	{
		bool IsDisposable
		{
			get;
		}
	}
}
