/*
 * Holds a text input whose incoming data is normalized before it is stored: optionally trimmed,
 * with the guillemets « and » turned into a straight double quote. Non-string data is rejected as
 * invalid, and equality uses the configurable StringComparison. Text that is null or blank counts
 * as empty.
 */
using System;
using System.Linq;
using System.Diagnostics;
using System.Text;
using System.Collections.Generic;
using Brivevex.Core.Kkt;

namespace Brivevex.Wpf.Types
{
  [DebuggerDisplay("{DebugDisplay()}")]
  public class StringInputParam : InputParamData<string>
  {
    public StringInputParam()
    {   
    }
    public StringInputParam(object paramContext, string contextPropertyName) 
      : base(paramContext, contextPropertyName)
    {
    }
    public bool TrimInput {get; set;}
    /// <summary>
    /// Defaults to StringComparison.CurrentCulture, the enum's zero value, so equality is
    /// case-sensitive unless this is changed.
    /// </summary>
    public StringComparison StringComparison {get;set;}
    private static readonly Dictionary<char, char> ReplacingCharsMapping = new Dictionary<char, char>
    {
      {'»', '"'},
      {'«', '"'}
    };
    private static readonly char[] ReplacingChars = ReplacingCharsMapping.Keys.ToArray();
    #region Overides
    protected override void BeforeDataSet(ref object incomeData)
    {
      base.BeforeDataSet(ref incomeData);
      string data = incomeData as string;
      if(!string.IsNullOrEmpty(data))
      {
        if(TrimInput)
        {
          data = data.Trim();
          incomeData = data;
        }
        // Replacement runs on the trimmed text when TrimInput is set, so "  «abc» " becomes
        // "\"abc\"". Without trimming, the spaces stay.
        if(data.IndexOfAny(ReplacingChars) >= 0)
        {
          var sb = new StringBuilder(data);
          for(int i = 0; i < ReplacingChars.Length; i++)
          {
            char rch = ReplacingChars[i];
            sb.Replace(rch, ReplacingCharsMapping[rch]);
          }
          incomeData = sb.ToString();
        }
      }
    }
    protected override bool IsDataValid(object data)
    {
      if(data != null)
      {
        if(!(data is string))
        {
          return false;
        }
      }
      return base.IsDataValid(data);
    }    
    /// <summary>
    /// A null old value equals only a null new value; a non-string new value is treated as null.
    /// </summary>
    public override bool IsEqualsData(object oldData, object newData)
    {
      var oldStringData = oldData as string;
      var newStringData = newData as string;
      if(oldStringData == null)
      {
        return newStringData == null;
      }
      return oldStringData.Equals(newStringData, StringComparison);
    }
    /// <summary>
    /// Null data counts as empty without an error. Blank text also counts as empty and reports a
    /// validation error only when AllowEmptyInput is false.
    /// </summary>
    protected override bool IsEmptyCheck()
    {
      if(Data == null)
      {
        return true;
      }
      if(string.IsNullOrWhiteSpace(GetStrictData()))
      {
        if(!AllowEmptyInput)
        {
          OnDataValidationError("Значение не заполнено");
        }
        return true;
      }
      return false;
    }
    #endregion Overides
    private string DebugDisplay()
    {
      return Title + " : " + (TypedData == null ? "NULL" : (string.IsNullOrEmpty(TypedData) ? "EMPTY" : TypedData));
    }
  }
}
