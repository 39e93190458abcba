using System;
using System.Text;
using Brivevex.Core;
using Brivevex.Core.Kkt;
using Brivevex.Core.Kkt.Commands;
using Brivevex.Core.Kkt.Commands.BSO;
using Brivevex.Core.Kkt.Commands.Correction;
using Brivevex.Core.Kkt.Commands.OpenShift;
using KktDevice;
using Xunit;

namespace Brivevex.Tests
{
    /// <summary>Each job of the Core through its command, against a fresh register stand-in.</summary>
    public class CoreCommandsTests : IDisposable
    {
        private readonly KktDeviceServer m_Device;
        private readonly KktHostInfo m_Host;

        public CoreCommandsTests()
        {
            m_Device = new KktDeviceServer("127.0.0.1", KktDeviceServer.FreePort(), "0000000777");
            m_Device.Start();
            m_Host = new KktHostInfo(m_Device.Ip, m_Device.Port);
        }

        public void Dispose() => m_Device.Dispose();

        private ResponseJson<FiscalDocResponseData> Register(string ffd = "4")
        {
            return new RegisterKktCommand(m_Host).Execute(new RegistrationRequestData
            {
                _1037 = "0000000001012345", _1018 = "7700000000", _1048 = "ООО Ромашка", _1209 = ffd,
                _1062 = new[] { "0" }, _1009 = "Москва, ул. Тверская, 1", MODE = new[] { "1" }, _1046 = "ООО ОФД",
            });
        }

        private void OpenShift()
        {
            Register();
            Assert.True(new OpenShiftCommand(m_Host).Execute(new OpenShiftRequestData { _1021 = "Иванов" }).IsOK);
        }

        [Fact]
        public void Read_GivesTheRegistersSerialAndState()
        {
            var response = new ReadKktCommand(m_Host).Execute();

            Assert.True(response.IsOK);
            Assert.Equal("0000000777", response.DATA.KKT_SERIAL);
            Assert.Equal(KktFnState.FnNotRegistred, response.DATA.KKT_STATE);
            Assert.Equal("ofd.example", response.DATA.OFD_URL.Site);
            Assert.True(m_Host.CheckKkt());
        }

        [Fact]
        public void Write_SetsOfdUrlAndTime_ReadShowsThem()
        {
            var time = new DateTime(2030, 1, 2, 3, 4, 5);
            var response = new WriteParamsCommand(m_Host).Execute(new WriteParamsRequestData { OFD_URL = "ofd.test:21101", KKT_TIME = time.ToUnixTime() });

            Assert.True(response.IsOK);
            var read = new ReadKktCommand(m_Host).Execute().DATA;
            Assert.Equal("ofd.test:21101", read.OFD_URL.Get_URL());
            Assert.InRange((read.KKT_TIME.ParseUnixTime() - time).TotalSeconds, 0, 60);
        }

        [Fact]
        public void Registration_ThenRegDataGivesBackWhatWasRegistered()
        {
            var response = Register();

            Assert.True(response.IsOK);
            Assert.Equal("1", response.DATA.FD_ID);
            Assert.False(string.IsNullOrEmpty(response.DATA.FPD));
            var regData = new RegDataCommand(m_Host).Execute().DATA;
            Assert.Equal("0000000001012345", regData._1037);
            Assert.Equal("7700000000", regData._1018);
            Assert.Equal(new[] { "0" }, regData._1062);
            // Tag 1013 is never sent; REG_DATA fills it in from the device serial.
            Assert.Equal("0000000777", regData._1013);
            var read = new ReadKktCommand(m_Host).Execute().DATA;
            Assert.Equal(KktFnState.KktRegistred, read.KKT_STATE);
            Assert.Equal("ООО ОФД", read.OFD_NAME);
        }

        [Fact]
        public void Registration_ForFfd105_SendsRegistration105()
        {
            var command = new RegisterKktCommand(m_Host);

            var response = command.Execute(new RegistrationRequestData { _1037 = "0000000001012345", _1018 = "7700000000", _1209 = "2" });

            Assert.True(response.IsOK);
            Assert.Equal(KktCommandNames.REGISTRATION_105, command.Name);
            Assert.Equal(Core.Kkt.ENUMS.FfdVersion.v_1_05, new ReadKktCommand(m_Host).Execute().DATA.ParseFfdVersion());
        }

        [Fact]
        public void ReRegistration_ChangesTheRegisteredData()
        {
            Register();

            var response = new ReRegisterCommand(m_Host).Execute(new ReRegistrationRequestData { _1037 = "0000000001012345", _1048 = "ООО Лютик", _1205 = new[] { "1" } });

            Assert.True(response.IsOK);
            var regData = new RegDataCommand(m_Host).Execute().DATA;
            Assert.Equal("ООО Лютик", regData._1048);
            Assert.Equal(new[] { "1" }, regData._1205);
        }

        [Fact]
        public void Shift_OpensAndCloses()
        {
            OpenShift();
            Assert.Equal("OPENED", new ReadKktCommand(m_Host).Execute().DATA.SHIFT_STATE);

            var close = new CloseShiftCommand(m_Host).Execute(new CloseShiftRequestData { _1021 = "Иванов" });

            Assert.True(close.IsOK);
            Assert.Equal("CLOSED", new ReadKktCommand(m_Host).Execute().DATA.SHIFT_STATE);
        }

        [Fact]
        public void Receipt_ThenDocDataGivesBackThatDocument()
        {
            OpenShift();
            var receipt = new ReceiptCommand(m_Host).Execute(new ReceiptRequestData { _1054 = "1", _1020 = "100.00", _1031 = "100.00", _1021 = "Иванов" });

            Assert.True(receipt.IsOK);
            // DOC_DATA returns a copy of what Document stored: the sent tags plus FD_ID, TYPE and
            // the FPD it answered with. That is why every value matches.
            var document = new GetReceiptCommand(m_Host).Execute(new GetReceiptRequestData { FD_ID = receipt.DATA.FD_ID });
            Assert.True(document.IsOK);
            Assert.Equal("RECEIPT", document.DATA.Type);
            Assert.Equal(receipt.DATA.FPD, document.DATA.Fpd);
            Assert.Equal("100.00", document.DATA.AmountTotal);
            Assert.Equal("Иванов", document.DATA.Operator);
        }

        [Fact]
        public void CorrectionReceiptAndBso_AreStoredUnderTheirTypes()
        {
            OpenShift();

            var correction = new CorrectionReceiptCommand(m_Host).Execute(new CorrectionRequestData { _1054 = "1", _1020 = "10.00", _1173 = "0" });
            var bso = new BsoCommand(m_Host).Execute(new BsoRequestData { _1055 = "1", _1059 = new Core.Kkt.Commands.BSO.ProductData { _1030 = "Услуга", _1197 = "1" } });

            Assert.True(correction.IsOK);
            Assert.True(bso.IsOK);
            Assert.Equal("CORRECTION_RECEIPT", new GetReceiptCommand(m_Host).Execute(new GetReceiptRequestData { FD_ID = correction.DATA.FD_ID }).DATA.Type);
            var bsoDocument = new GetReceiptCommand(m_Host).Execute(new GetReceiptRequestData { FD_ID = bso.DATA.FD_ID }).DATA;
            Assert.Equal("BSO", bsoDocument.Type);
            Assert.Equal(new[] { "1" }, bsoDocument.ReceiptTaxationType);
            Assert.Equal("Услуга", Assert.Single(bsoDocument.ProductDetail)._1030);
        }

        [Fact]
        public void CheckMC_ChecksTheMarkingCode()
        {
            string code = Convert.ToBase64String(Encoding.UTF8.GetBytes("010460406000600021N4N57RSCBUZTQ\u001d2403004002910161218"));

            var valid = new CheckMCCommand(m_Host).Execute(new CheckMCRequestData { _2000 = code, _2100 = "4", _2003 = "1", _1023 = "1" });

            Assert.Equal("15", valid.DATA._2106);
            Assert.Equal("04604060006000", valid.DATA._2101);
        }

        [Fact]
        public void FnState_LastDocIdFollowsTheDocuments()
        {
            OpenShift();

            var state = new FnStateCommand(m_Host).Execute();

            Assert.True(state.IsOK);
            // Registration made document 1 and opening the shift made document 2.
            Assert.Equal("2", state.DATA.LAST_DOC_ID);
            Assert.Equal("OPENED", state.DATA.SHIFT_STATE);
        }

        [Fact]
        public void RestartAndBlink_AreAnsweredOk()
        {
            Assert.True(new RestartCommand(m_Host).Execute().IsOK);

            Assert.True(new HighlightKktCommand(true, m_Host).Execute().IsOK);
            Assert.True(m_Device.Blinking);
            Assert.True(new HighlightKktCommand(false, m_Host).Execute().IsOK);
            Assert.False(m_Device.Blinking);
        }

        [Fact]
        public void CloseFn_EndsTheFiscalMode()
        {
            Register();

            var response = new CloseFnCommand(m_Host).Execute(new CloseFnRequestData { _1021 = "Иванов" });

            Assert.True(response.IsOK);
            Assert.Equal(KktFnState.CanReadFn, new ReadKktCommand(m_Host).Execute().DATA.KKT_STATE);
            Assert.Equal("Фискальный режим ФН закрыт", new OpenShiftCommand(m_Host).Execute(new OpenShiftRequestData()).ErrorDescription);
        }

        [Fact]
        public void ClearFN_ResetsTheRegister()
        {
            Register();

            KktAdmin.ClearFN(m_Host);

            Assert.Equal(KktFnState.FnNotRegistred, new ReadKktCommand(m_Host).Execute().DATA.KKT_STATE);
        }

        [Fact]
        public void CommandTheStateRefuses_IsNotOkWithTheDevicesErrorDescription()
        {
            Register();

            var receipt = new ReceiptCommand(m_Host).Execute(new ReceiptRequestData { _1054 = "1", _1020 = "1.00" });

            Assert.False(receipt.IsOK);
            Assert.Equal("SHIFT_CLOSED", receipt.RESULT);
            Assert.Equal("Смена закрыта", receipt.ErrorDescription);
        }

        [Fact]
        public void NoDeviceAtTheAddress_CommandsAnswerNotOkWithoutThrowing()
        {
            // FreePort stops its probe before returning, so nothing is expected to listen here and
            // each command meets a refused connection.
            var nowhere = new KktHostInfo("127.0.0.1", KktDeviceServer.FreePort());

            var read = new ReadKktCommand(nowhere).Execute();
            var receipt = new ReceiptCommand(nowhere).Execute(new ReceiptRequestData());

            Assert.False(read.IsOK);
            Assert.False(string.IsNullOrEmpty(read.ErrorDescription));
            Assert.False(receipt.IsOK);
            Assert.Equal("No response", receipt.ErrorDescription);
            Assert.False(nowhere.CheckKkt());
        }
    }
}
