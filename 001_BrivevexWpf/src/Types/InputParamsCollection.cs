/*
 * Defines the input parameter model. InputParamData wraps a loosely typed Data value behind a
 * setter pipeline, InputParamData<TData> adds typed access and a cast-based type check, and
 * BoolInputParam and DateTimeInputParam supply emptiness and equality for their types. A write to
 * Data passes BeforeDataSet, the type check, the equality check and IsDataValid; it then clears
 * the error, stores the value, recomputes IsEmpty and raises change notifications. When the
 * parameter is built with a context object and a property name, each accepted value is also copied
 * onto that property by reflection before DataChanged fires. InputParamsIndex hands out a running
 * number.
 */
using Brivevex.Wpf.ViewModel;
using NLog;
using System;
using System.Diagnostics;
using System.Reflection;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Brivevex.Wpf.Types
{
    public static class InputParamsIndex
    {
        private static uint _index = 0;
        /// <summary>
        /// Pre-increments, so the first call returns 1.
        /// </summary>
        public static uint Next { get { return ++_index; } }
    }

    [DebuggerDisplay("{DebugDisplay()}")]
    public class BoolInputParam : InputParamData<bool>
    {
        public bool IsChecked
        {
            get { return TypedData; }
            set
            {
                // Routes through Data so the full pipeline and its notifications run; an unchanged
                // value skips it.
                if (value != TypedData) Data = value;
            }
        }

        public BoolInputParam() : base() { }
        public BoolInputParam(object paramContext, string contextPropertyName) : base(paramContext, contextPropertyName)
        {

        }

        protected override void OnDataChanged(object newData)
        {
            base.OnDataChanged(newData);
            OnPropertyChanged("IsChecked");
        }

        /// <summary>
        /// Both arguments are unboxed as bool. In the Data setter this runs only after
        /// CheckDataType has rejected null, and m_Data starts as false, so both sides are real
        /// bools there.
        /// </summary>
        public override bool IsEqualsData(object oldData, object newData)
        {
            return (bool)oldData == (bool)newData;
        }

        /// <summary>
        /// m_IsEmpty starts true and is recomputed only by a Data write, so a new flag reads as
        /// empty until its first change. After that Data is never null and this returns false.
        /// </summary>
        protected override bool IsEmptyCheck()
        {
            if (Data == null)
                return true;
            return false;
        }

        string DebugDisplay()
        {
            return $"{Title} : {IsChecked}";
        }
    }
    [DebuggerDisplay("{DebugDisplay()}")]
    public abstract class InputParamData : ViewModelBase, IDisposable, ICustomDataTemplateItem
    {
        public event Action<InputParamData> DataChanged;
        public event Action<InputParamData> IsEmptyChanged;

        /// <summary>
        /// Set by every accepted Data write and read back by the TypedData setter to tell whether
        /// its assignment got through.
        /// </summary>
        [Obsolete("Только для TypedData")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool m_baseDataChanged = false;

        public string Title
        {
            get { return m_Title; }
            set
            {
                m_Title = value;
                OnPropertyChanged("Title");
            }
        }

        public object Data
        {
            get { return m_Data; }
            set
            {
                // Each guard returns silently and raises nothing, leaving the old value, IsEmpty
                // and any error message untouched. For example, writing the same value twice stops
                // at IsEqualsData on the second write.
                BeforeDataSet(ref value);
                if (!CheckDataType(value))
                {
                    return;
                }
                if (IsEqualsData(m_Data, value))
                    return;
                if (!IsDataValid(value))
                {
                    return;
                }

                HandleErrorMessage(nameof(Data), string.Empty);
                BeforeValueSet(ref value);
                m_Data = value;
                m_baseDataChanged = true;
                // Recomputed after the store so IsEmptyCheck sees the new value; IsEmptyChanged
                // fires only when the flag flips.
                IsEmpty = IsEmptyCheck();
                OnPropertyChanged("Data");
                OnDataChanged(m_Data);
                // The context write comes after OnDataChanged, so derived notifications such as
                // IsChecked are raised before the bound property changes. DataChanged fires last.
                if (m_contextBinded)
                    SetContextProperty(m_Data);
                DataChanged?.Invoke(this);
            }
        }
        public string Description
        {
            get { return m_Description; }
            set
            {
                m_Description = value;
                OnPropertyChanged("Description");
                HasDescription = !string.IsNullOrWhiteSpace(value);
            }
        }
        public bool IsEmpty
        {
            get { return m_IsEmpty; }
            set
            {
                if (m_IsEmpty == value)
                    return;
                m_IsEmpty = value;
                OnPropertyChanged("IsEmpty");
                IsEmptyChanged?.Invoke(this);
            }
        }
        public bool IsEnabled
        {
            get { return m_IsEnabled; }
            set
            {
                if (m_IsEnabled == value)
                    return;
                m_IsEnabled = value;
                OnPropertyChanged("IsEnabled");
            }
        }
        public bool IsVisible
        {
            get { return m_IsVisible; }
            set
            {
                if (m_IsVisible == value)
                    return;
                m_IsVisible = value;
                OnPropertyChanged("IsVisible");
            }
        }
        public bool HasDescription
        {
            get { return m_HasDescription; }
            set
            {
                m_HasDescription = value;
                OnPropertyChanged("HasDescription");
            }
        }
        public double InputControlMaxWidth
        {
            get { return m_InputControlMaxWidth; }
            set
            {
                m_InputControlMaxWidth = value;
                OnPropertyChanged("InputControlMaxWidth");
            }
        }
        public string ContextPropertyName { get { return m_ContextPropertyName; } }
        public virtual string ItemTemplateKey { get; protected set; }
        public bool AllowEmptyInput { get; set; } = true;
        /// <summary>
        /// True only for the two-argument constructor; the parameterless constructor leaves no
        /// context to write to.
        /// </summary>
        private readonly bool m_contextBinded = false;
        private object m_ParamContext;
        private string m_ContextPropertyName;
        private string m_Title;
        private object m_Data;
        private string m_Description;
        private bool m_IsEmpty = true;
        private bool m_IsEnabled = true;
        private bool m_IsVisible = true;
        private bool m_HasDescription = false;
        private double m_InputControlMaxWidth;

        public InputParamData() : base() { m_contextBinded = false; }
        public InputParamData(object paramContext, string contextPropertyName) : base()
        {
            if (paramContext == null)
                throw new ArgumentNullException(nameof(paramContext));
            if (contextPropertyName == null)
                throw new ArgumentNullException(nameof(contextPropertyName));
            m_ParamContext = paramContext;
            m_ContextPropertyName = contextPropertyName;
            m_contextBinded = true;
        }

        /// <summary>
        /// Looks up a public property by name on the context's runtime type. A missing property is
        /// skipped silently, while a value of the wrong type makes PropertyInfo.SetValue throw.
        /// </summary>
        protected virtual void SetContextProperty(object newData)
        {
            if (m_contextBinded)
            {
                var p = m_ParamContext.GetType().GetProperty(m_ContextPropertyName);
                if (p == null)
                    return;
                p.SetValue(m_ParamContext, newData);
            }
        }

        protected abstract bool IsEmptyCheck();
        protected abstract bool CheckDataType(object newData);
        public abstract bool IsEqualsData(object oldData, object newData);
        protected virtual bool IsDataValid(object data)
        {
            return true;
        }
        protected virtual void OnDataChanged(object newData) { }
        protected virtual void BeforeDataSet(ref object incomeData) { }
        protected virtual void BeforeValueSet(ref object incomeData) { }
        /// <summary>
        /// Stores the value directly, with no type check, no IsEmpty update, no notifications and
        /// no context write.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual void InitDataInternal(object value)
        {
            m_Data = value;
        }

        public virtual void Dispose()
        {
            if (m_ParamContext != null)
                m_ParamContext = null;
        }

        public virtual string AsTagValue()
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// Acts only while an error is shown. It clears the error and re-runs IsDataValid on the
        /// current value; if that passes, it refreshes IsEmpty and raises Data so bindings refresh.
        /// If it fails, the error stays cleared unless an override of IsDataValid sets a new one.
        /// </summary>
        public virtual void CheckValidation()
        {
            if (HasErrorMessage)
            {
                ClearDataErrorMessage();
                if (IsDataValid(Data))
                {
                    IsEmpty = IsEmptyCheck();
                    OnPropertyChanged("Data");
                }
            }
        }
        /// <summary>
        /// With AllowEmptyInput the error is always cleared; otherwise the not-filled message is
        /// set exactly while IsEmpty is true. Data is raised afterwards in every case.
        /// </summary>
        public void CheckEmptyCondition()
        {
            if (AllowEmptyInput)
                HandleErrorMessage(nameof(Data), string.Empty);
            else
            {
                if (IsEmpty)
                    HandleErrorMessage(nameof(Data), "Значение не заполнено");
                else HandleErrorMessage(nameof(Data), string.Empty);
            }

            OnPropertyChanged("Data");
        }
        protected void OnDataValidationError(string message)
        {
            HandleErrorMessage(nameof(Data), message);
        }
        protected void ClearDataErrorMessage()
        {
            HandleErrorMessage(nameof(Data), string.Empty);
        }
    }

    public abstract class InputParamData<TData> : InputParamData
    {
        /// <summary>
        /// Static, so it is shared by all instances of one closed type, and it is filled by the
        /// static constructor.
        /// </summary>
        private static readonly bool m_isValueType = false;
        public static readonly TData DefaultValue = default(TData);
        protected static readonly ILogger Logger = LogManager.GetLogger("InputParamData");
        /// <summary>
        /// Значимый тип данных? (Int32, Boolean, etc...)
        /// </summary>
        public bool IsValueType { get { return m_isValueType; } }

        /// <summary>
        /// The setter raises TypedData only when the base Data setter actually stored the value.
        /// The flag is reset before, since a change made through Data leaves it set.
        /// </summary>
        public TData TypedData
        {
            get { return GetStrictData(); }
            set
            {
                m_baseDataChanged = false;
                Data = value;
                if (m_baseDataChanged)
                {
                    m_baseDataChanged = false;
                    OnPropertyChanged("TypedData");
                }
            }
        }

        static InputParamData()
        {
            m_isValueType = typeof(TData).IsValueType;
        }

        /// <summary>
        /// Value types get default(TData) as their starting Data, so later unboxing casts do not
        /// meet null; for bool that is false. The seed bypasses the pipeline, so IsEmpty remains
        /// true.
        /// </summary>
        public InputParamData() : base()
        {
            if (m_isValueType)
                InitDataInternal(DefaultValue);
        }
        public InputParamData(object paramContext, string contextPropertyName) : base(paramContext, contextPropertyName)
        {
            if (m_isValueType)
                InitDataInternal(DefaultValue);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected sealed override void InitDataInternal(object value)
        {
            base.InitDataInternal(value);
        }
        public TData GetStrictData()
        {
            return GetStrictData(Data);
        }
        public TData GetStrictData(object data)
        {
            return (TData)data;
        }

        /// <summary>
        /// Tests the value by casting it to TData. Null passes for reference and nullable types but
        /// fails for non-nullable value types. A mismatch, such as an int given to a bool
        /// parameter, is logged and rejected.
        /// </summary>
        protected sealed override bool CheckDataType(object newData)
        {
            try
            {
                var d = (TData)newData;
                return true;
            }
            catch (Exception e)
            {
                Logger.Error(e, $"InputParamData CheckDataType exception.\r\nCurrentDataType: '{(newData == null ? "NULL" : newData.GetType().FullName)}'");
                return false;
            }
        }

        string DebugDisplay()
        {
            return $"{Title} : {(Data == null ? "NULL" : Data.ToString())}";
        }
    }
    [DebuggerDisplay("{DebugDisplay()}")]
    public class DateTimeInputParam : InputParamData<DateTime>
    {
        /// <summary>
        /// Captured once at construction; IsEmptyCheck calls the parameter empty only when Data
        /// equals this exact instant. The seeded starting value is DateTime.MinValue, which differs
        /// from it.
        /// </summary>
        private DateTime m_defaultValue = DateTime.Now;
        public DateTimeInputParam() : base() { }
        public DateTimeInputParam(object paramContext, string contextPropertyName) : base(paramContext, contextPropertyName)
        {

        }

        protected override bool IsEmptyCheck()
        {
            return Data == null || ((DateTime)Data) == m_defaultValue;
        }
        /// <summary>
        /// Two nulls count as equal and one null as a difference; otherwise the DateTimes are
        /// compared by ticks.
        /// </summary>
        public override bool IsEqualsData(object oldData, object newData)
        {
            if (oldData == null)
                return newData == null;
            if (newData == null) return false;
            return (DateTime)oldData == (DateTime)newData;
        }

        string DebugDisplay()
        {
            return $"{(Data == null ? "NULL" : ((DateTime)Data).ToString())}";
        }
    }

    public abstract class InputParamsCollection<TParam, TData> : SubscribingObservableCollection<TParam> where TParam : InputParamData<TData>
    {
        /// <summary>
        /// Wraps the property name into event args for the base collection's PropertyChanged; the
        /// name defaults to the calling member.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName]string prop = "")
        {
            OnPropertyChanged(new PropertyChangedEventArgs(prop));
        }
    }
    /// <summary>
    /// Closes ComboBoxValuesInputParamsCollection over ComboBoxBoolValueParam; ComboBoxInputData
    /// uses this as its collection type.
    /// </summary>
    public class ComboBoxBoolParamsCollection : ComboBoxValuesInputParamsCollection<ComboBoxBoolValueParam> { }
}
