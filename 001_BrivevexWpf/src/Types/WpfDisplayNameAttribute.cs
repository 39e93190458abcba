/*
 * Declares an attribute that carries one string and can be put on fields only, at most once each.
 */
namespace Brivevex.Wpf.Types
{
    using System;

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class WpfDisplayNameAttribute : Attribute
    {
        public string Value { get; set; }

        public WpfDisplayNameAttribute(string value)
        {
            // The constructor argument is stored as given, including null.
            this.Value = value;
        }
    }
}
