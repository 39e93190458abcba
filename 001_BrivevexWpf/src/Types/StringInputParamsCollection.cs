/*
 * Keeps a list of string inputs, exposing those that implement ITag as its tags. It tracks
 * IsAllSetted, which becomes true only when no item is empty.
 */
using System.Collections.Generic;
using System.Linq;
using Brivevex.Core.Kkt;

namespace Brivevex.Wpf.Types
{
  public class StringInputParamsCollection: InputParamsCollection<StringInputParam, string>, IKktTagsCollection
  {
    private bool m_IsAllSetted;
    public bool IsAllSetted
    {
      get {return m_IsAllSetted;}
      set
      {
        if(value == m_IsAllSetted) return;
        m_IsAllSetted = value;
        OnPropertyChanged("IsAllSetted");
      }
    }

    #region KktTagCollections
    public IEnumerable<ITag> GetTags()
    {
      // Items that do not implement ITag are skipped by OfType.
      return Items.OfType<ITag>();
    }

    public void SetTag(ITag tag)
    {
      TagHelper.MapTag(tag, GetTags());
    }
    #endregion KktTagCollections
    #region Overrides
    protected override void SubscribeItem(StringInputParam item, bool subscribe)
    {
      if(subscribe)
      {
        item.PropertyChanged += Item_PropertyChanged;
      }
      else
      {
        item.PropertyChanged -= Item_PropertyChanged;
      }
    }

    private void Item_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      // Only Data changes count. An empty sender sets IsAllSetted to false at once; otherwise all
      // items are scanned. The value stays as it is until some item's Data changes.
      if(e.PropertyName == "Data")
      {
        var senderData = sender as StringInputParam;
        if(senderData != null)
        {
          if(senderData.IsEmpty)
          {
            IsAllSetted = false;
          }
          else
          {
            IsAllSetted = Items.All(i => !i.IsEmpty);
          }
        }
      }
    }

    #endregion Overrides
  }
}
