/*
 * A text input whose error indexer adds two checks on Data after the base checks: the value must
 * be filled in, and it may be at most 13 characters long.
 */
namespace Brivevex.Wpf.Types
{
    public class MarkerSerialInput : StringInputParam
    {
        public MarkerSerialInput() : base()
        {

        }

        public MarkerSerialInput(object paramContext, string contextPropertyName) : base(paramContext, contextPropertyName)
        {

        }

        public override string this[string columnName]
        {
            get
            {
                // A base error is returned first, so only one message is shown at a time.
                var r = base[columnName];
                if (!string.IsNullOrEmpty(r))
                {
                    return r;
                }

                if (columnName == "Data")
                {
                    string data = Data as string;
                    
                    if (string.IsNullOrEmpty(data))
                    {
                        return $"Значение серийного номера маркировки должно быть заполнено";
                    }

                    if (data.Length > 13)
                    {
                        return $"Длина Серийного номера ограничена 13 символами";
                    }
                }

                return r;
            }
        }
    }
}
