/*
 * Marker for public properties; GetRequiredInputs collects the inputs held by marked properties.
 */
using System;

namespace Brivevex.Wpf.Types
{
	 [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
	public class InputRequiredAttribute : Attribute
	{
	}
}
