/*
 * A text input whose tag value is the base tag value's UTF-8 bytes in Base64. It returns null when
 * that value is null, empty or only white space.
 */
using System;

namespace Brivevex.Wpf.Types
{
    /// <summary>
    /// Код
    /// </summary>
    public class MarkerCodeInput : TagValueStringInput
    {
        public MarkerCodeInput() : base(2000)
        {
           
        }

        public MarkerCodeInput(object paramContext, string contextPropertyName) : 
            base(2000, paramContext, contextPropertyName)
        {
       
        }

        public override string AsTagValue()
        {
            var data = base.AsTagValue();
            if (!string.IsNullOrWhiteSpace(data))
                return Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(data));
            return null;
        }
    }
}
