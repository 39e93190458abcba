/*
 * Checks that program state reaches its files and can be read back from them: a register's name
 * filed under its registration number, the cashiers list, receipt JSON and the registration
 * history. Each test changes data through the program's own types. It then reloads through the
 * file classes or a fresh view model, not the objects it changed, so a pass means the data
 * survived a write and a read. The registration test drives a local device server, so its history
 * comes from a real command exchange.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Brivevex.Core;
using Brivevex.Core.Kkt;
using Brivevex.Core.Kkt.Commands;
using Brivevex.DataBase.IO;
using Brivevex.Wpf.Types;
using Brivevex.Wpf.Types.Files;
using Brivevex.Wpf.ViewModel;
using KktDevice;
using Newtonsoft.Json;
using Xunit;

namespace Brivevex.Tests
{
    /// <summary>The files the jobs keep: register names, cashiers, receipts, registration history.</summary>
    public class PersistenceTests
    {
        [Fact]
        public void KktName_IsSavedAndFoundAgainByItsRegistrationNumber()
        {
            var kkt = new KktInfo();
            // The name is found again below by this KKT_RN, so the read data has to be in place
            // before the name is set.
            kkt.SetLastRead(new ReadResponseData { KKT_RN = "0000000042001234", KKT_STATE = KktFnState.KktRegistred });

            kkt.Name = "Касса у окна";

            KktAdditionalInfo saved = null;
            // Polls up to 100 times at 50 ms, about 5 seconds in all, and stops as soon as Find
            // returns an entry that has the expected name.
            for (int i = 0; i < 100 && saved?.Name != "Касса у окна"; i++)
            {
                Thread.Sleep(50);
                // The program saves the name on a pool thread; a read while it writes is refused.
                try { saved = KktCollectionFile.Load().Find("0000000042001234"); }
                catch (IOException) { }
            }
            Assert.Equal("Касса у окна", saved?.Name);
            // A registration number that was never saved gives null, not an exception.
            Assert.Null(KktCollectionFile.Load().Find("0000000042009999"));
        }

        [Fact]
        public void Cashier_IsAddedEditedAndRemovedInCashiersXml()
        {
            var cashiers = new CashiersViewModel();
            var cashier = new CashierInfo { FIO = "Петров П.П.", INN = "500100732259" };
            cashiers.Collection.Add(cashier);
            // The check below reads through CashiersCollectionFile rather than the view model, so
            // it passes only if SaveChanges wrote the file.
            cashiers.SaveChanges();
            Assert.Contains(CashiersCollectionFile.Load().Items, c => c.FIO == "Петров П.П." && c.INN == "500100732259");

            cashier.FIO = "Петров Пётр";
            cashiers.SaveChanges();
            // A new view model loads from the file, so it shows the edit only if the second save
            // wrote it. The lookup goes by INN because FIO has just changed.
            Assert.Equal("Петров Пётр", new CashiersViewModel().Cashiers.Single(c => c.INN == "500100732259").FIO);

            // No SaveChanges follows, so the delete command must write the file itself for the
            // next check to pass.
            cashiers.DeleteCommand.Execute(cashier);
            Assert.DoesNotContain(CashiersCollectionFile.Load().Items, c => c.INN == "500100732259");
        }

        [Fact]
        public void Receipt_IsSavedToJsonInTheReceiptsFolder()
        {
            var data = new ReceiptJsonData { ReceiptType = 1, TaxType = 2, Products = new[] { new ReceiptJsonData.ProductInfo { Name = "Хлеб", Price = "45.50", Subject = 1 } } };
            var file = new ReceiptJsonFile(data);

            file.Save();
            var first = file.FileInfo.FullName;
            // A second save of the same object keeps its path, so it rewrites the file instead of
            // adding one.
            file.Save();

            Assert.Equal(first, file.FileInfo.FullName);
            Assert.Equal(Brivevex.DataBase.IO.Directory.Receipts, file.FileInfo.DirectoryName);
            // Reads the file with JsonConvert directly, so the check does not rely on
            // ReceiptJsonFile's own reading.
            var read = JsonConvert.DeserializeObject<ReceiptJsonData>(File.ReadAllText(first));
            Assert.Equal("Хлеб", read.Products.Single().Name);
            Assert.Equal(2, read.TaxType);
            var other = new ReceiptJsonFile(data);
            other.Save();
            // A new ReceiptJsonFile with identical data still gets a path of its own.
            Assert.NotEqual(first, other.FileInfo.FullName);
        }

        [Fact]
        public void Registration_ReadFromTheRegister_IsFoundBySerialsAndRegistrationNumber()
        {
            // The server is given a register serial and an FN number, the same two keys the
            // history lookups below pass first.
            using (var device = new KktDeviceServer("127.0.0.1", KktDeviceServer.FreePort(), "0000000888", "9999078900000888"))
            {
                device.Start();
                var host = new KktHostInfo(device.Ip, device.Port);
                new RegisterKktCommand(host).Execute(new RegistrationRequestData { _1037 = "0000000888012345", _1018 = "7700000000", _1048 = "ООО Ромашка" });

                var info = new KktRegistrationInfo(host);
                // Reading the registration back is what puts it into the history that the lookups
                // below search.
                info.UpdateRegistrationData();

                Assert.True(info.IsRegistred);
                var found = RegistrationHistoryManager.FindLastRegistrationByRnm("0000000888", "9999078900000888", "0000000888012345");
                Assert.Equal("ООО Ромашка", found?.RegData._1048);
                // A different serial gives null, and so does a different registration number on
                // the next line; all three keys must match.
                Assert.Null(RegistrationHistoryManager.FindLastRegistrationByRnm("0000000999", "9999078900000888", "0000000888012345"));
                Assert.Null(RegistrationHistoryManager.FindLastRegistrationByRnm("0000000888", "9999078900000888", "0000000888000000"));
                // The FN is changed: the register's earlier registration is its history.
                Assert.True(RegistrationHistoryManager.HasRegistrationHistory("0000000888", "9999078900000999"));
                // With the FN the registration was made on, that record is the current
                // registration and does not count as history.
                Assert.False(RegistrationHistoryManager.HasRegistrationHistory("0000000888", "9999078900000888"));
                Assert.Equal("ООО Ромашка", RegistrationHistoryManager.FindLastRegistrationByRnm("0000000888", "9999078900000999", "0000000888012345")?.RegData._1048);
            }
        }
    }
}
