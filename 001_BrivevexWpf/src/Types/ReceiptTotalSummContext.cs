/*
 * Holds the partial sums of a receipt together with a MoneyInput for their total. It starts with
 * one cash partial sum and a total of 0, and AsLong reads the total as a long.
 */
using Brivevex.Wpf.ViewModel;
using System;

namespace Brivevex.Wpf.Types
{
    public class ReceiptTotalSummContext: ViewModelBase, IDisposable
    {
        private PartialSummCollection m_SummsCollection;
        private MoneyInput m_Total;

        public ReceiptTotalSummContext()
        {
            this.InitInputs();            
        }

        public PartialSummCollection SummsCollection
        {
            get { return m_SummsCollection; }
            set
            {
                if (m_SummsCollection == value) return;
                m_SummsCollection = value;
                OnPropertyChanged(nameof(SummsCollection));
            }
        }

        public MoneyInput Total
        {
            get { return m_Total; }
            set
            {
                if (m_Total == value) return;
                m_Total = value;
                OnPropertyChanged(nameof(Total));
            }
        }

        private void CalculateTotal()
        {
            // A missing or empty collection sets the total text to 0 without summing anything.
            if (this.SummsCollection == null || this.SummsCollection.Count == 0)
            {
                this.Total.Data = "0";
                return;
            }

            long totalSumm = 0;
            foreach (var partial in this.SummsCollection)
            {
                // Null entries are skipped, and every other amount is added through AsLong, so the
                // total is in the same units as the partial values.
                if (partial == null) continue;
                totalSumm += partial.Value.AsLong();
            }

            this.Total.SetLong(totalSumm);
        }

        private void InitInputs()
        {
            this.Total = new MoneyInput { Data = "0" };
            // Because it starts with a cash entry, the collection is never empty right after
            // construction.
            this.SummsCollection = new PartialSummCollection { new PartialSumm(PaymentType.Cash) };
            SubscribeSumms(this.SummsCollection, true);
        }
        private void SubscribeSumms(PartialSummCollection collection, bool subscribe)
        {
        }

        public long AsLong()
        {
            // Returns 0 while no total input exists.
            if (Total == null) return 0;
            return Total.AsLong();
        }

        public void Dispose()
        {
            // Any exception raised during disposal is swallowed.
            try
            {
                if (this.SummsCollection != null)
                {
                    SubscribeSumms(this.SummsCollection, false);
                }
                this.SummsCollection.Dispose();
                this.SummsCollection = null;
            }
            catch { }
        }
    }
}
