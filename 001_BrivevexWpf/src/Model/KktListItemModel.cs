/*
 * Holds one found cash register for the list: its info, serial, registration and FN numbers, FFD
 * version, read response and host. KktModelName is not stored; it is worked out from Info on every
 * read.
 */
using Brivevex.Core;
using Brivevex.Core.Kkt;
using Brivevex.Core.Kkt.ENUMS;
using Brivevex.Wpf.Constants;
using Brivevex.Wpf.Types;
using Global = Brivevex.Wpf.Constants.Global;

namespace Brivevex.Wpf.Model
{
    public class KktListItemModel
    {
        public string KktModelName
        {
            get { return this.ResolveKktName(); }
        }

        public KktInfo Info { get; set; }

        public string KktSerialNumber { get; set; }

        public string KktRegNumber { get; set; }

        public string KktFnNumber { get; set; }

        public FfdVersion FfdVersion { get; set; }

        public ReadResponseData KktReadResponse { get; set; }
        public KktHostInfo KktHost { get; set; }

        /// <summary>
        /// Picks the display name in this order: Global.DefaultKktName when Info is null, Info.Name
        /// when it has non-whitespace text, Global.DefaultKktName_FA when the registration index is
        /// FA, else the default name. A null RegistrationInfo falls through to the default.
        /// </summary>
        private string ResolveKktName()
        {
            if (this.Info == null)
                return Global.DefaultKktName;

            if (!string.IsNullOrWhiteSpace(this.Info.Name))
            {
                return this.Info.Name;
            }

            if (this.Info.RegistrationInfo?.KktIndex == KktIndex.FA)
            {
                return Global.DefaultKktName_FA;
            }

            return Global.DefaultKktName;
        }
    }
}
