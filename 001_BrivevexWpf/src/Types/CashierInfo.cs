/*
 * Represents a cashier with a full name and an INN. Each of these properties is mapped to a
 * numeric tag, so values can be read and written through TagHelper, and each raises a change
 * notification only on a real change. Equality and hashing use both FIO and INN, which lets
 * collections find a cashier by value; LastSelected takes no part in them. The tag list is built
 * from this object on first request and reused afterwards.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Brivevex.Core.Kkt;
using Brivevex.Wpf.ViewModel;

namespace Brivevex.Wpf.Types
{
    [Serializable]
    [DebuggerDisplay("{DebugDisplay()}")]
    public class CashierInfo : ViewModelBase, IKktTagsCollection
    {
        private IEnumerable<ITag> m_tags;
        private string m_FIO;
        private string m_INN;
        private bool m_LastSelected;

        [Tag(1021)]
        public string FIO
        {
            get { return m_FIO; }
            set
            {
                if (m_FIO == value)
                {
                    return;
                }

                m_FIO = value;
                this.OnPropertyChanged(nameof(FIO));
            }
        }
        [Tag(1203)]
        public string INN
        {
            get { return m_INN; }
            set
            {
                if (m_INN == value)
                {
                    return;
                }

                m_INN = value;
                this.OnPropertyChanged(nameof(INN));
            }
        }
        public bool LastSelected
        {
            get { return m_LastSelected; }
            set
            {
                if (m_LastSelected == value)
                {
                    return;
                }

                m_LastSelected = value;
                this.OnPropertyChanged(nameof(LastSelected));
            }
        }

        /// <summary>
        /// Заменить значения
        /// </summary>
        public void Replace(CashierInfo info)
        {
            // Only FIO and INN are copied; LastSelected and the cached tag list stay as they are,
            // and a null source is ignored.
            if (info == null)
                return;

            this.FIO = info.FIO;
            this.INN = info.INN;
        }

        /// <summary>
        /// Вернуть пустой флаг
        /// </summary>
        public bool IsEmpty()
        {
            // A cashier with an INN but no FIO still counts as empty.
            return string.IsNullOrEmpty(this.FIO);
        }

        public override int GetHashCode()
        {
            // Hash of INN and FIO joined into one string, so cashiers that Equals treats as equal
            // share a hash; a null part joins as empty text.
            return (m_INN + m_FIO)?.GetHashCode() ?? 0;
        }

        public override bool Equals(object obj)
        {
            var casher = obj as CashierInfo;
            if (casher != null)
                return Equals(casher);
            // An object that is not a CashierInfo falls back to the base comparison.
            return base.Equals(obj);
        }

        public bool Equals(CashierInfo obj)
        {
            // По всем обязательным полям
            if (obj == null) return false;
            // A null FIO equals only a null FIO; the INN is compared either way.
            if (this.m_FIO == null)
            {
                if (obj.FIO != null) return false;
            }
            else if (!this.m_FIO.Equals(obj.FIO))
                return false;

            if (this.m_INN == null)
                return obj.m_INN == null;
            else return this.m_INN.Equals(obj.INN);
        }

        private string DebugDisplay()
        {
            return this.FIO + " | " + this.INN;
        }

        public void SetTag(ITag tag)
        {
            // Passes the incoming tag together with this cashier's tag list to TagHelper.MapTag;
            // GetTags builds that list first if needed.
            TagHelper.MapTag(tag, GetTags());
        }

        public IEnumerable<ITag> GetTags()
        {
            // The list is built once and then reused on every later call.
            if (m_tags == null)
            {
                m_tags = TagHelper.GetTags(this);
            }
            return m_tags;
        }
    }
}
