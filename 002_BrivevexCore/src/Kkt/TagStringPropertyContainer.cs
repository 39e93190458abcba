/*
 * Binds a tag number to one string property of one object through reflection, so reading or
 * writing Value works directly on that object's property. Equality and hashing use only Number.
 * Containers for different objects or properties with the same number are therefore equal and
 * collapse to one entry in a HashSet<ITag>. They also match any other ITag with that number.
 */
using System;
using System.Diagnostics;
using System.Reflection;

namespace Brivevex.Core.Kkt
{
	[DebuggerDisplay("{DebugDisplay()}")]
	public class TagStringPropertyContainer : IStringTag
    {
        public int Number { get; private set; }

        private readonly PropertyInfo m_pi;
        private readonly object m_instance;

        public string Value
        {
            get
            {
                // A property whose value is not a string reads as null.
                return m_pi.GetValue(m_instance) as string;
            }

            set
            {
                // Reflection throws if the property cannot take a string or has no setter.
                m_pi.SetValue(m_instance, value);
            }
        }

        public TagStringPropertyContainer(int number, PropertyInfo pi, object instance)
        {
            // Zero is accepted; only negative numbers are rejected.
            if (number < 0)
            {
                throw new IndexOutOfRangeException("number");
            }
            
            Number = number;
            
            if (pi == null)
            {
                throw new ArgumentNullException("pi");
            }

            m_pi = pi;

            if (instance == null)
            {
                throw new ArgumentNullException("instance");
            }

            m_instance = instance;
        }

        public override int GetHashCode()
        {
            return Number.GetHashCode();
        }

        /// <summary>
        /// Any ITag with the same Number counts as equal, whatever its type or bound object.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }

            var tag = obj as ITag;

            return tag != null && tag.Number == Number;
        }

        private string DebugDisplay()
        {
            // The debugger shows only the number, not the value.
            return Number.ToString();
        }
    }
}
