/*
 * A checkable item that also carries an arbitrary Value object; when it writes to its bound
 * context property it writes that Value instead of the checkbox state, and on disposal it releases
 * the Value if it reports itself disposable.
 */
namespace Brivevex.Wpf.Types
{
    public class BoolInputValueParam : BoolInputParam
    {
        public virtual object Value { get; set; }

        public BoolInputValueParam()
        {

        }

        public BoolInputValueParam(object context, string contextProperty)
            :base(context, contextProperty)
        { }
        /// <summary>
        /// newData is ignored: the context receives Value, so selecting the item pushes its payload
        /// into the context.
        /// </summary>
        protected override void SetContextProperty(object newData)
        {
            base.SetContextProperty(Value);
        }

        /// <summary>
        /// Errors from disposing the Value, and from the whole teardown, are swallowed, so Dispose
        /// never throws.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (Value != null)
                {
                    // Only values that declare IsDisposable are disposed; others are just dropped
                    // by nulling Value.
                    if (Value is IDisposableValue dValue && dValue.IsDisposable)
                    {
                        try
                        {
                            dValue.Dispose();
                        }
                        catch { }
                    }
                    Value = null;
                }
                base.Dispose();
            }
            catch { }
        }
    }
}
