
/*
 * Organisation-name text input. It sets its title and turns on trimming, and it strips every
 * backslash from incoming string data.
 */
namespace Brivevex.Wpf.Types.InputParams
{
    public class OrgNameInput : StringInputParam
    {

        public OrgNameInput()
        {
            SetDefault();
        }
        public OrgNameInput(object paramContext, string contextPropertyName) : base(paramContext, contextPropertyName)
        {
            SetDefault();
        }

        /// <summary>
        /// Runs after the base processing, so only the string it produced is checked. For example,
        /// "A\B" becomes "AB", while values that are not strings are left unchanged.
        /// </summary>
        protected override void BeforeDataSet(ref object incomeData)
        {
            base.BeforeDataSet(ref incomeData);

            var str = incomeData as string;
            if (!string.IsNullOrEmpty(str) && str.Contains("\\"))
                incomeData = str.Replace("\\", "");
        }

        private void SetDefault()
        {
            Title = "Наименование организации";
            TrimInput = true;
        }
    }
}
