using Brivevex.Wpf.Commands;
using System;
using System.Diagnostics;
using System.Linq;

namespace Brivevex.Wpf.Types
{
    public static class Helpers
    {
        /// <summary>
        /// Computed once. UnKnown is excluded so lists only show actual payment types.
        /// </summary>
        private readonly static PaymentType[] m_AllPaymentTypes = Enum.GetValues(typeof(PaymentType)).Cast<PaymentType>().Where(t => t != PaymentType.UnKnown).ToArray();
        public static PaymentType[] AllPaymentTypes => m_AllPaymentTypes;

        /// <summary>
        /// Passes the given string to Process.Start, which opens links through the shell.
        /// </summary>
        public static RelayCommand<string> HrefCommand => new RelayCommand<string>(url => { Process.Start(url); });
    }
}
