/*
 * Marker attribute for properties, allowed once per property and inherited by overrides.
 */
using System;

namespace Brivevex.Wpf.Types
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class NextStepRequiredAttribute : Attribute
    {
        public NextStepRequiredAttribute() { }
    }
}
