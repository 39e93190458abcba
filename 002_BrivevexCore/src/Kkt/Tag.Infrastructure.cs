/*
 * Tags are read from objects whose properties carry TagAttribute, TagArrayAttribute or
 * TagCustomTypeAttribute; TagHelper.GetTags wraps each such property in a container bound to the
 * owning instance. TagArrayPropertyContainer is the string-array container. TagHelper.MapTags
 * copies values between two tag sets by number, unwrapping custom containers, trimming strings,
 * assigning arrays and appending single array items. Mismatched numbers or kinds raise
 * TagNumberMissmatchException or TagTypeMissmatchException, and TagInfo.Get raises
 * TagNotFoundException for an unknown number.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace Brivevex.Core.Kkt
{
	#region PUBLIC TAGS
	#region TAG CONTAINERS
	#region TAG CONTAINER PROPERTIES
	/// <summary>
	/// Exposes a string[] property of one object as a tag. Value goes through reflection on every
	/// access, so reads see the instance's current value and writes go straight into it.
	/// </summary>
	[DebuggerDisplay("{DebugDisplay()}")]
	public class TagArrayPropertyContainer : IStringArrayTag
	{
		private readonly PropertyInfo m_pi;

        private readonly Object m_instance;

        public string[] Value
        {
            get => m_pi.GetValue(m_instance) as string[];
            set => m_pi.SetValue(m_instance, value);            
        }

        public int Number { get; private set; }

        /// <summary>
        /// Rejects a negative number and null arguments; Value reads null when the property holds
        /// something other than a string[].
        /// </summary>
        public TagArrayPropertyContainer(int number, PropertyInfo pi, Object instance)
		{			
            if (number < 0)
				throw new IndexOutOfRangeException(nameof(number));

			Number = number;

            if (pi == null)
				throw new ArgumentNullException(nameof(pi));

            this.m_pi = pi;

            if (instance == null)
				throw new ArgumentNullException(nameof(instance));

            this.m_instance = instance;
        }

        /// <summary>
        /// A null item is ignored, and an item with a different number throws
        /// TagNumberMissmatchException.
        /// </summary>
        public void AppendValue(IStringArrayItem arrayItem, bool skipIfExist = true)
        {
            if (arrayItem == null)
                return;

            if (arrayItem.Number != this.Number)
            {
                throw new TagNumberMissmatchException(arrayItem.Number, this.Number);
            }
            AppendValue(arrayItem.Value, skipIfExist);
        }

        /// <summary>
        /// Null or empty values are ignored; a value already present is skipped unless
        /// skipIfExist is false.
        /// </summary>
        public void AppendValue(string itemValue, bool skipIfExist = true)
        {
            if (String.IsNullOrEmpty(itemValue))
                return;

            string[] myValue = this.Value;

            if (myValue == null)
            {
                myValue = new string[0];
            }

            if (skipIfExist && myValue.Any(v => v == itemValue))
                return;

            // Array.Resize makes a new array one longer, which is written back through the setter.
            // For example, [a] plus b gives [a, b], and adding a again with skipIfExist true
            // leaves it unchanged.
            int lastElement = myValue.Length;

            Array.Resize(ref myValue, myValue.Length + 1);
            myValue[lastElement] = itemValue;
            Value = myValue;
        }

        /// <summary>
        /// The hash is built from Number and the joined values, so it changes whenever Value
        /// changes. ["ab","c"] and ["a","bc"] hash alike, and Equals then tells them apart.
        /// </summary>
        public override Int32 GetHashCode()
        {
            if (Value == null || Value.Length == 0)
                return Number.GetHashCode();

            return (Number.ToString() + String.Concat(Value)).GetHashCode();
        }

        /// <summary>
        /// Equal to any IStringArrayTag with the same number and the same values in the same order.
        /// Two null arrays are equal, but a null and an empty array are not.
        /// </summary>
        public override bool Equals(Object obj)
        {
            if (obj == this)
                return true;

            var x = obj as IStringArrayTag;

            if (x != null && Number == x.Number)
            {
                if (Value == null || x.Value == null)
                    return Value == x.Value;

                return Value.SequenceEqual(x.Value);
            }


            return false;
        }

        private string DebugDisplay()
        {
            return Number.ToString();
        }

        /// <summary>
        /// Exact, case-sensitive match; null or empty search text and a null or empty array both
        /// give false.
        /// </summary>
        public Boolean Contains(String value)
        {
            if (String.IsNullOrEmpty(value))
                return false;

            String[] myValue = this.Value;

            if (myValue == null || myValue.Length == 0)
                return false;

            return myValue.Any(v => value == v);
        }
    }
	#endregion TAG CONTAINER PROPERTIES
		#endregion TAG CONTAINERS
		
	#region ATTRIBUTES
	/// <summary>
	/// Marks a property as a single string tag with the given number; GetTags checks it before
	/// TagArrayAttribute and TagCustomTypeAttribute.
	/// </summary>
	[DebuggerDisplay("{DebugDisplay()}")]
	public class TagAttribute : Attribute
	{
		public Int32 Number { get; private set; }

		public TagAttribute(Int32 number)
		{
			Number = number;
		}

		private string DebugDisplay()
		{
			return Number.ToString();
		}
	}
	#endregion ATTRIBUTES
	
	/// <summary>
	/// Name and number of a known tag; Get throws TagNotFoundException instead of returning null
	/// when the repository has no match.
	/// </summary>
	public class TagInfo : ITag
	{
		public string Name { get; set; }

        public int Number { get; set; }

		public static TagInfo Get(Int32 number)
        {
            TagInfo info = TagRepository.FirstOrDefault(number);
            if (info == null)
				throw new TagNotFoundException(number);
			
            return info;
        }
	}
	
    #region EXCEPTIONS
	#region TAG NOT FOUND EXCEPTION
	public class TagNotFoundException : Exception
	{
		public Int32 Number { get; set; }

        public TagNotFoundException(Int32 number, string message = null, Exception innerException = null)
			: base(message ?? $"Tag '{number}' was not found", innerException)
		{
            Number = number;
        }
	}
	#endregion TAG NOT FOUND EXCEPTION
	#region TAG NUMBER MISSMATCH EXCEPTION
	public class TagNumberMissmatchException : Exception
	{
		public Int32 FirstNumber { get; private set; }

        public Int32 SecondNumber { get; private set; }

        /// <summary>
        /// Callers pass the incoming or source tag's number first and the container's or target's
        /// number second.
        /// </summary>
        public TagNumberMissmatchException(Int32 firstNumber, Int32 secondNumber, string message = "Tag number missmatch exception", Exception innerException = null)
			: base(message, innerException)
		{
            FirstNumber = firstNumber;
            SecondNumber = secondNumber;
        }
	}
	#endregion TAG NUMBER MISSMATCH EXCEPTION	
	#endregion EXCEPTIONS
	#endregion PUBLIC TAGS

	#region HELPERS
	public static class TagHelper
    {
	    /// <summary>
	    /// Collects the tags of an object by wrapping its public properties marked with a tag
	    /// attribute; the IKktTagsCollection implementations build their own GetTags from this.
	    /// </summary>
	    public static IEnumerable<ITag> GetTags(Object tagsContainer)
        {
            if (tagsContainer == null)
                return Enumerable.Empty<ITag>();

            var htc = tagsContainer as IKktTagsCollection;

            // The cast gives the object itself, so this never calls the object's own GetTags, which
            // would call back here for the collections that build their tags by reflection.
            if (htc != null && htc != tagsContainer) 
                return htc.GetTags();              			
	
	        // The HashSet drops tags that compare equal, such as two array containers with the
	        // same number and values.
	        var tags = new HashSet<ITag>();
            // A property with several tag attributes is wrapped only by the first of TagAttribute,
            // TagArrayAttribute and TagCustomTypeAttribute. A custom-type property adds its
            // current value, and only when that value is a non-null ITag.
            foreach (var pi in tagsContainer.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                var tag = pi.GetCustomAttribute<TagAttribute>();
                if (tag != null)
                    tags.Add(new TagStringPropertyContainer(tag.Number, pi, tagsContainer));

                else
                {
                    var tagArr = pi.GetCustomAttribute<TagArrayAttribute>();
                    if (tagArr != null)
                        tags.Add(new TagArrayPropertyContainer(tagArr.Number, pi, tagsContainer));

                    else
                    {
                        var tct = pi.GetCustomAttribute<TagCustomTypeAttribute>();
                        if (tct != null)
                        {
                            var t = pi.GetValue(tagsContainer) as ITag;
                            if (t != null)
                                tags.Add(t);
                        }
                    }
                }
            }
            
            return tags;
        }

        public static void MapTags(IKktTagsCollection fromCollection, IKktTagsCollection toCollection)
        {
            MapTags(fromCollection.GetTags(), toCollection.GetTags());
        }

        /// <summary>
        /// Nothing happens when either side is null or empty. Each source tag goes to the target
        /// tag with the same number, and source tags with no match are skipped.
        /// </summary>
        public static void MapTags(IEnumerable<ITag> fromCollection, IEnumerable<ITag> toCollection)
        {
            if (fromCollection == null || !fromCollection.Any())
                return;

            if (toCollection == null || !toCollection.Any())
                return;

            foreach (var fromTag in fromCollection)
            {
                MapTag(fromTag, toCollection);
            }
        }


        public static void MapTag(ITag tag, IEnumerable<ITag> toCollection)
        {
            if (tag == null)
                return;

            var endTag = toCollection.GetTagByNumber(tag.Number);
            MapTag(tag, endTag);            
        }

        /// <summary>
        /// Checks numbers first, then unwraps custom containers on the target side before the
        /// source side, and copies by kind. A string is trimmed (" 12 " becomes "12"; null and
        /// empty pass unchanged), an array is assigned to the target, and a single array item is
        /// appended with duplicates skipped. Any other pairing throws TagTypeMissmatchException.
        /// </summary>
        public static void MapTag(ITag from, ITag to)
        {
            if (from == null || to == null)
                return;

            if (from.Number != to.Number)
                throw new TagNumberMissmatchException(from.Number, to.Number);

            var toTagContainer = to as ICustomTagContainer;
            if (toTagContainer != null)
            {
                MapTag(from, toTagContainer.Tag);
                return;
            }

            var fromTagContainer = from as ICustomTagContainer;
            if (fromTagContainer != null)
            {
                MapTag(fromTagContainer.Tag, to);
                return;
            }

            var fromTag = from as IStringTag;
            if (fromTag != null)
            {
                var toTag = to as IStringTag;
                if (toTag != null)
                {
                    toTag.Value = String.IsNullOrEmpty(fromTag.Value) ? fromTag.Value : fromTag.Value.Trim();
                    return;
                }

                throw new TagTypeMissmatchException(to.Number, to);
            }

            var fromArrTag = from as IStringArrayTag;
            if (fromArrTag != null)
            {
                var toArrTag = to as IStringArrayTag;
                if (toArrTag != null)
                {
                    toArrTag.Value = fromArrTag.Value;
                    return;
                }

                throw new TagTypeMissmatchException(to.Number, to);
            }

            var fromArrTagItem = from as IStringArrayItem;
            if (fromArrTagItem != null)
            {
                var toArrTag = to as IStringArrayTag;
                if (toArrTag != null)
                {
                    toArrTag.AppendValue(fromArrTagItem);
                    return;
                }

                throw new TagTypeMissmatchException(to.Number, to);
            }
            
            throw new TagTypeMissmatchException(from.Number, from, "Mapping for the tag type is not implemented");
        }

        #region Private functions
        /// <summary>
        /// Returns the first tag with the number, unwrapped if it is a custom container, or null
        /// when none matches; as an extension method it is what MapTag calls on toCollection.
        /// </summary>
        private static ITag GetTagByNumber(this IEnumerable<ITag> collection, Int32 number)
        {
            var tag = collection.FirstOrDefault(t => t.Number == number);
            if (tag == null)
                return null;

            var tagContainer = tag as ICustomTagContainer;
            if (tagContainer != null)
                return tagContainer.Tag;
            
            return tag;
        }
        #endregion
    }
	#endregion  HELPERS
}
