/*
 * Tracks a set of objects that raise PropertyChanged, each with its own check function, and keeps
 * an overall IsValid flag. Every property change on a tracked object reruns its check. The result
 * is cached per object, and IsValid is recomputed only when that cached result changes. Derived
 * classes can hook OnItemAdded and OnItemRemoved, and IsValidChanged fires after the property
 * notification.
 */
using Brivevex.Wpf.ViewModel;
using Brivevex.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;

namespace Brivevex.Wpf.Types
{
    [DebuggerDisplay("{DebugDisplay()}")]
    public class Validator : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Holds one check per tracked object; the function receives the object and the name of the
        /// changed property.
        /// </summary>
        private readonly Dictionary<INotifyPropertyChanged, Func<INotifyPropertyChanged, string, PropertyValidationResult>> m_validatingObjects = new Dictionary<INotifyPropertyChanged,Func<INotifyPropertyChanged,string,PropertyValidationResult>>();
        /// <summary>
        /// Holds the last stored result per object. Skip results are never stored, so an object may
        /// be tracked without having an entry here.
        /// </summary>
        private readonly Dictionary<INotifyPropertyChanged, PropertyValidationResult> m_checkResults = new Dictionary<INotifyPropertyChanged, PropertyValidationResult>();

        private bool m_IsValid = true;

        public event Action<Validator> IsValidChanged;

        public bool IsValid
        {
            get { return m_IsValid; }
            private set
            {
                if (m_IsValid == value)
                {
                    return;
                }
                m_IsValid = value;
                OnPropertyChanged(nameof(IsValid));
                this.IsValidChanged?.Invoke(this);
            }
        }

        protected virtual void OnItemAdded(INotifyPropertyChanged item)
        {
        }

        protected virtual void OnItemRemoved(INotifyPropertyChanged item)
        {
        }

        public void Add(INotifyPropertyChanged propertyChanged, string defaultCheckPropertyName,  Func<INotifyPropertyChanged, string, PropertyValidationResult> check)
        {
            if (propertyChanged == null)
            {
                throw new ArgumentNullException(nameof(propertyChanged));
            }
            if (check == null)
            {
                throw new ArgumentNullException(nameof(check));
            }
            if (m_validatingObjects.ContainsKey(propertyChanged))
            {
                // Re-adding an object only replaces its check: it is not subscribed twice and
                // OnItemAdded is not called again.
                m_validatingObjects[propertyChanged] = check;
            }
            else
            {
                m_validatingObjects.Add(propertyChanged, check);
                this.Subscribe(propertyChanged, true);
                this.OnItemAdded(propertyChanged);
            }

            // Checks the object immediately with the given property name, so a newly added invalid
            // input makes IsValid false right away.
            if (SafeCheckInstance(propertyChanged, defaultCheckPropertyName))
            {
                this.IsValid = TotalValidCheck();
            }
        }

        public void Remove(INotifyPropertyChanged propertyChanged)
        {
            if (propertyChanged == null) return;
            RemoveInternal(propertyChanged);
            this.IsValid = TotalValidCheck();
        }

        private void RemoveInternal(INotifyPropertyChanged propertyChanged)
        {
            // Unsubscribes before forgetting the object, so its later changes no longer reach this
            // validator.
            this.Subscribe(propertyChanged, false);
            this.m_validatingObjects.Remove(propertyChanged);
            this.m_checkResults.Remove(propertyChanged);
            this.OnItemRemoved(propertyChanged);
        }

        public void Clear()
        {
            foreach (var item in this.m_validatingObjects.Keys.ToList())
            {
                RemoveInternal(item);
            }            
            // With no results left the total is valid, so it is set directly.
            this.IsValid = true;
        }

        private void Subscribe(INotifyPropertyChanged propertyChanged, bool subscribe)
        {
            if (propertyChanged == null) return;
            if (subscribe)
            {
                propertyChanged.PropertyChanged += PropertyChanged_PropertyChanged;
            }
            else
            {
                propertyChanged.PropertyChanged -= PropertyChanged_PropertyChanged;
            }
        }


        private bool SafeCheckInstance(INotifyPropertyChanged propertyChanged, string propertyName)
        {
            PropertyValidationResult result = PropertyValidationResult.UnKnown;
            try
            {
                // A check that throws is recorded as Error, which TotalValidCheck does not count
                // as invalid.
                result = this.m_validatingObjects[propertyChanged].Invoke(propertyChanged, propertyName);
            }
            catch
            {
                result = PropertyValidationResult.Error;
            }

            // Returns true only when the stored result is new or differs from the last one.
            // Example: NonValid followed by NonValid again returns false on the second call, so
            // IsValid is not recomputed.
            if (result == PropertyValidationResult.Skip) return false;

            if (this.m_checkResults.ContainsKey(propertyChanged))
            {
                if (this.m_checkResults[propertyChanged] != result)
                {
                    this.m_checkResults[propertyChanged] = result;
                    return true;
                }
            }
            else
            {
                this.m_checkResults.Add(propertyChanged, result);
                return true;
            }
            return false;
        }

        private void PropertyChanged_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!(sender is INotifyPropertyChanged p))
            {
                return;
            }

            if (SafeCheckInstance(p, e.PropertyName))
            {
                this.IsValid = TotalValidCheck();
            }
        }

        protected virtual bool TotalValidCheck()
        {
            foreach (var result in this.m_checkResults)
            {
                // Only NonValid makes the total false; UnKnown and Error both pass, and an empty
                // set counts as valid.
                if (result.Value == PropertyValidationResult.NonValid) return false;
            }
            return true;
        }

        public virtual void Dispose()
        {
            // Unsubscribes from every tracked object, so disposal detaches all handlers.
            this.Clear();
        }

        private string DebugDisplay()
        {
            return $"Count: {m_validatingObjects.Count} | IsValid: {this.IsValid}";
        }
    }
}
