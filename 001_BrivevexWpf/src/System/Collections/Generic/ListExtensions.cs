/*
 * Checks whether a list is either null or has no elements.
 */
namespace System.Collections.Generic
{
    public static class ListExtensions
    {
        public static bool IsNullOrEmpty<T>(this List<T> _this)
        {
            if (_this == null) return true;
            if (_this.Count == 0) return true;
            return false;
        }
    }
}
