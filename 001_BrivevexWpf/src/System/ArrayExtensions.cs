/*
 * Checks whether an array is either null or has zero elements.
 */
namespace System
{
    public static class ArrayExtensions
    {
        public static bool IsNullOrEmpty<T>(this T[] _this)
        {
            if (_this == null) return true;
            if (_this.Length == 0) return true;
            return false;
        }
    }
}
