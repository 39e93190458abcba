/*
 * Represents a boolean fiscal flag identified by a tag number and exchanged as "1" or "0".
 * Whenever Data changes, OnDataChanged derives a bool from a bool or string value. Unless a
 * subclass sets SkipSetValue, it then writes the matching "1" or "0" back through the IStringTag
 * view, which KktTagValue also reads and writes.
 */
using System.Diagnostics;
using Brivevex.Core.Kkt;

namespace Brivevex.Wpf.Types
{
  [DebuggerDisplay("{DebugDisplay()}")]
  public class KktFlagInputParam : BoolInputParam, IKktParamFlag, IStringTag
  {
    protected virtual bool SkipSetValue {get;}
    public KktFlagInputParam(int number)
    {
      Number = number;
    }
    public KktFlagInputParam(int number, object paramContext, string contextPropertyName)
      : base(paramContext, contextPropertyName)
    {
      Number = number;
    }
    public int Number { get; private set; }
    public virtual string Value
    {
      get {return TypedData == false ? "0" : "1";}
      set
      {
        // Parsing goes through GetBoolValue, so only a trimmed "1" gives true. For example " 1 "
        // gives true, while "yes", "" or null give false.
        bool boolValue = this.GetBoolValue(value);
        Data = boolValue;
      }
    }
    protected override void OnDataChanged(object newData)
    {
      base.OnDataChanged(newData);
      var isValueTrue = false;
      if(newData is bool)
      {
        isValueTrue = (bool)newData;
      }
      else if(newData is string)
      {
        isValueTrue = this.GetBoolValue(newData as string);
      }
      // A subclass overrides SkipSetValue to true to keep the string view from being rewritten on
      // each data change.
      if(!SkipSetValue)
        ((IStringTag)this).Value = isValueTrue ? "1" : "0";
    }
    #region IKktFlag
    #region IStringTag
    public string KktTagValue
    {
      get {return ((IStringTag)this).Value;}
      set {((IStringTag)this).Value = value;}
    }

    #endregion
    protected bool GetBoolValue(string rawData)
    {
      bool boolValue = false;
      if(string.IsNullOrEmpty(rawData))
      {
        boolValue = false;
        return boolValue;
      }
      switch(rawData.Trim())
      {
        case "1":
          boolValue = true;
          break;
        case "0":
          boolValue = false;
          break;
        default:
          boolValue = false;
          break;
      }
      return boolValue;
    }
    #endregion
    private string DebugDisplay()
    {
      return $"{Number} : {TypedData}";
    }
  }
}
