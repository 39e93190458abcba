/*
 * Converts between enum members and the text in their WpfDisplayNameAttribute, as extension
 * methods on IValueConverter for use inside WPF value converters. Both directions look the
 * attribute up by reflection over the enum's fields.
 */
using System;
using System.Windows.Data;
using System.Reflection;

namespace Brivevex.Wpf.Types
{
  public static class Extensions
  {
    /// <summary>
    /// Конвертирует значение конкретного элемента перечисления в WpfDisplayName
    /// Например, true -> "да"
    /// </summary>
    public static object ConvertEnumTodisplayName<TEnum>(this IValueConverter converter, object value)
      where TEnum : struct
    {
      // The value must be a boxed TEnum whose member carries WpfDisplayNameAttribute. ToString
      // gives the member name, which GetField resolves to its declaration.
      var sourceValue = (TEnum)value;
      var realEnumType = sourceValue.GetType();
      var fieldInfo = realEnumType.GetField(sourceValue.ToString());
      WpfDisplayNameAttribute customAttribute = fieldInfo.
          GetCustomAttribute<WpfDisplayNameAttribute>();
      return customAttribute.Value;
    }
    /// <summary>
    /// Конвертирует WpfDisplayName элемента перечисления в значение этого элемента.
    /// Например, "да" -> true
    /// </summary>
    public static object ConvertDisplayNameToEnum<TEnum>(this IValueConverter converter, object value)
      where TEnum : struct
    {
      var stringValue = value as string;
      if(stringValue == null)
      {
        return default(TEnum);
      }
      if(string.IsNullOrEmpty(stringValue))
      {
        return default(TEnum);
      }
      var enumType = typeof(TEnum);
      // GetFields also returns the enum's instance value field; it has no attribute and is
      // skipped. The first field whose display text equals the input wins; unmatched input yields
      // default(TEnum).
      var enumValues = enumType.GetFields();
      foreach(var enumValue in enumValues)
      {
        var wpfAttribute = enumValue.GetCustomAttribute<WpfDisplayNameAttribute>();
        if(wpfAttribute != null && wpfAttribute.Value.Equals(value))
        {
          return enumValue.GetValue(null);
        }
      }
      return default(TEnum);
    }
  }
}
