// Plain stand-in for the fiscal register (KKT): an HTTP server that takes the register's JSON
// commands, keeps the state they change (serials, registration, shift, documents, parameters)
// and computes each answer from that state. It is not the device and knows nothing of real FN
// cryptography: FPD is a hash of the stored document.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace KktDevice
{
    public class KktDeviceServer : IDisposable
    {
        private readonly HttpListener m_Listener = new HttpListener();
        private readonly object m_Lock = new object();
        private readonly Dictionary<int, JObject> m_Documents = new Dictionary<int, JObject>();
        private Thread m_Thread;

        private string m_KktSerial;
        private string m_FnSerial;
        private string m_State = "FnNotRegistred";
        private bool m_ShiftOpened;
        private string m_OfdUrl = "ofd.example:7777";
        private string m_OismUrl = "oism.example:7779";
        private TimeSpan m_ClockShift = TimeSpan.Zero;
        private JObject m_RegTags = new JObject();

        public string Ip { get; }
        public int Port { get; }
        public bool Blinking { get; private set; }

        public KktDeviceServer(string ip, int port, string kktSerial = "0000000001", string fnSerial = "9999078900000001")
        {
            Ip = ip;
            Port = port;
            m_KktSerial = kktSerial;
            m_FnSerial = fnSerial;
            m_Listener.Prefixes.Add("http://" + ip + ":" + port + "/");
        }

        /// <summary>A port that no listener of this machine takes now.</summary>
        public static int FreePort()
        {
            var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public void Start()
        {
            m_Listener.Start();
            m_Thread = new Thread(Listen) { IsBackground = true };
            m_Thread.Start();
        }

        public void Dispose()
        {
            try { m_Listener.Stop(); m_Listener.Close(); } catch (ObjectDisposedException) { }
        }

        private void Listen()
        {
            while (m_Listener.IsListening)
            {
                HttpListenerContext context;
                try { context = m_Listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            string body;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                body = reader.ReadToEnd();

            JObject reply;
            try
            {
                var request = JObject.Parse(body);
                string command = (string)request["COMMAND"];
                lock (m_Lock)
                    reply = Execute(command, request["DATA"] as JObject ?? new JObject());
            }
            catch (JsonException)
            {
                reply = Reply(null, "WRONG_DATA", new JObject());
            }

            if (reply == null)
            {
                DropConnection(context);
                return;
            }

            byte[] bytes = Encoding.UTF8.GetBytes(reply.ToString(Formatting.None));
            try
            {
                context.Response.ContentType = "application/json";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (Exception ex) when (ex is HttpListenerException || ex is IOException || ex is ObjectDisposedException)
            {
                // The caller has gone; a device drops such an answer.
            }
        }

        private bool Registered => m_State == "KktRegistred";

        /// <summary>Why the FN takes no fiscal document now: closed, or never registered.</summary>
        private string FiscalModeError => m_State == "CanReadFn" ? "FN_CLOSED" : Registered ? null : "KKT_NOT_REGISTERED";

        /// <summary>Why a command that needs the fiscal mode and a closed shift is refused now.</summary>
        private string ClosedShiftError => FiscalModeError ?? (m_ShiftOpened ? "SHIFT_OPENED" : null);

        private JObject Execute(string command, JObject data)
        {
            switch (command)
            {
                case "READ":
                    return Ok(command, ReadData());
                case "WRITE":
                    m_OfdUrl = (string)data["OFD_URL"] ?? m_OfdUrl;
                    m_OismUrl = (string)data["OISM_URL"] ?? m_OismUrl;
                    if (long.TryParse((string)data["KKT_TIME"], out long unixTime))
                        m_ClockShift = DateTimeOffset.FromUnixTimeSeconds(unixTime) - DateTimeOffset.UtcNow;
                    return Ok(command, new JObject { ["OFD_URL"] = m_OfdUrl });
                case "REGISTRATION":
                case "REGISTRATION_105":
                    if (Registered || m_State == "CanReadFn")
                        return Fail(command, Registered ? "KKT_REGISTERED" : "FN_CLOSED");
                    if (string.IsNullOrEmpty((string)data["1037"]) || string.IsNullOrEmpty((string)data["1018"]))
                        return Fail(command, "WRONG_DATA");
                    m_RegTags = (JObject)data.DeepClone();
                    m_State = "KktRegistred";
                    return Document(command, "REGISTRATION", data);
                case "RE-REGISTRATION":
                case "RE-REGISTRATION_105":
                    if (ClosedShiftError != null)
                        return Fail(command, ClosedShiftError);
                    m_RegTags.Merge(data, new JsonMergeSettings { MergeArrayHandling = MergeArrayHandling.Replace });
                    return Document(command, "RE_REGISTRATION", data);
                case "CLOSE_FN":
                    if (ClosedShiftError != null)
                        return Fail(command, ClosedShiftError);
                    m_State = "CanReadFn";
                    return Document(command, "CLOSE_FN", data);
                case "OPEN_SHIFT":
                    if (ClosedShiftError != null)
                        return Fail(command, ClosedShiftError);
                    m_ShiftOpened = true;
                    return Document(command, "OPEN_SHIFT", data);
                case "CLOSE_SHIFT":
                    if (!m_ShiftOpened)
                        return Fail(command, "SHIFT_CLOSED");
                    m_ShiftOpened = false;
                    return Document(command, "CLOSE_SHIFT", data);
                case "RECEIPT":
                case "CORRECTION_RECEIPT":
                case "BSO":
                    if (!m_ShiftOpened)
                        return Fail(command, "SHIFT_CLOSED");
                    return Document(command, command, data);
                case "DOC_DATA":
                    if (!int.TryParse((string)data["FD_ID"], out int fdId) || !m_Documents.TryGetValue(fdId, out JObject document))
                        return Fail(command, "DOC_NOT_FOUND");
                    return Ok(command, (JObject)document.DeepClone());
                case "FN_STATE":
                    return Ok(command, FnStateData());
                case "REG_DATA":
                    if (!Registered && m_State != "CanReadFn")
                        return Fail(command, "KKT_NOT_REGISTERED");
                    return Ok(command, RegData());
                case "CHECK_MC":
                    return CheckMarkingCode(command, data);
                case "RESTART":
                    // The device restarts: it drops the connection without an answer.
                    Blinking = false;
                    return null;
                case "START_BLINK":
                case "STOP_BLINK":
                    Blinking = command == "START_BLINK";
                    return Ok(command, new JObject());
                case "RESET_FN":
                    m_State = "FnNotRegistred";
                    m_ShiftOpened = false;
                    m_RegTags = new JObject();
                    m_Documents.Clear();
                    return Ok(command, new JObject());
                default:
                    return Fail(command, "UNKNOWN_COMMAND");
            }
        }

        private DateTimeOffset Now => DateTimeOffset.UtcNow + m_ClockShift;

        private JObject ReadData()
        {
            var data = new JObject
            {
                ["KKT_STATE"] = m_State,
                ["KKT_SERIAL"] = m_KktSerial,
                ["KKT_VERSION"] = "001",
                ["KKT_RN"] = (string)m_RegTags["1037"],
                ["FFD_VERSION"] = (string)m_RegTags["1209"] ?? "4",
                ["FW_VERSION"] = "1.0",
                ["FN_SERIAL"] = m_FnSerial,
                ["SHIFT_STATE"] = m_ShiftOpened ? "OPENED" : "CLOSED",
                ["KKT_MAC"] = "02:00:00:00:00:01",
                ["KKT_TIME"] = Now.ToUnixTimeSeconds().ToString(),
                ["OFD_NAME"] = (string)m_RegTags["1046"],
                ["OFD_URL"] = m_OfdUrl,
                ["OISM_URL"] = m_OismUrl,
            };
            return WithoutEmptyValues(data);
        }

        private JObject FnStateData()
        {
            int lastDocId = m_Documents.Count == 0 ? 0 : m_Documents.Keys.Max();
            // Nothing is ever sent to the OFD at m_OfdUrl, and WARNING is always empty.
            // OFD_SEND_QUEUE therefore counts every stored document and falls only on RESET_FN,
            // whereas a register sends its documents to the OFD, which empties that queue.
            var data = new JObject
            {
                ["FN_SERIAL"] = m_FnSerial,
                ["STAGE"] = m_State,
                ["SHIFT_STATE"] = m_ShiftOpened ? "OPENED" : "CLOSED",
                ["WARNING"] = new JArray(),
                ["OFD_SEND_QUEUE"] = m_Documents.Count.ToString(),
                ["LAST_DOC_ID"] = lastDocId.ToString(),
            };
            if (lastDocId > 0)
                data["LAST_FD_TIME"] = (string)m_Documents[lastDocId]["1012"];
            return data;
        }

        private JObject RegData()
        {
            var data = (JObject)m_RegTags.DeepClone();
            data["FISCAL_NUMBER"] = m_Documents.Count == 0 ? "0" : m_Documents.Keys.Min().ToString();
            data["MODE"] = data["MODE"] ?? new JArray();
            data["1013"] = m_KktSerial;
            data["1041"] = m_FnSerial;
            data["1213"] = m_State == "KktRegistred" ? "365" : "0";
            return WithoutEmptyValues(data);
        }

        private JObject CheckMarkingCode(string command, JObject data)
        {
            string code;
            try { code = Encoding.UTF8.GetString(Convert.FromBase64String((string)data["2000"] ?? string.Empty)); }
            catch (FormatException) { return Fail(command, "WRONG_DATA"); }
            if (code.Length == 0)
                return Fail(command, "WRONG_DATA");

            // A marking code begins with its GTIN (01 + 14 digits); only such a code is known.
            bool valid = code.Length >= 16 && code.StartsWith("01") && code.Substring(2, 14).All(char.IsDigit);
            // The code is judged only locally, by its leading 01 and fourteen digits. No request
            // goes to m_OismUrl, so OFFLINE_RES, ONLINE_RES and 2106 all follow from that one
            // test, whereas a register checks the code in its FN and asks the marking system's
            // server online.
            var reply = new JObject
            {
                ["2106"] = valid ? "15" : "0",
                ["OFFLINE_RES"] = valid ? "1" : "0",
                ["ONLINE_RES"] = valid ? "1" : "0",
                ["CHECKED_MC"] = (string)data["2000"],
                ["2114"] = Now.ToUnixTimeSeconds().ToString(),
                ["2105"] = "0",
                ["2005"] = valid ? "1" : "0",
                ["2109"] = valid ? "1" : "0",
                ["2101"] = valid ? code.Substring(2, 14) : "0",
                ["2100"] = (string)data["2100"] ?? "0",
            };
            return Ok(command, reply);
        }

        private JObject Document(string command, string type, JObject data)
        {
            int fdId = m_Documents.Count == 0 ? 1 : m_Documents.Keys.Max() + 1;
            var document = (JObject)data.DeepClone();
            document["FD_ID"] = fdId.ToString();
            document["TYPE"] = type;
            document["1012"] = Now.ToUnixTimeSeconds().ToString();
            document["1037"] = (string)m_RegTags["1037"] ?? "0";
            document["1041"] = m_FnSerial;
            // DOC_DATA gives the taxation systems and the items as arrays, whatever form the command sent.
            foreach (string tag in new[] { "1055", "1059" })
            {
                if (document[tag] is JObject || document[tag]?.Type == JTokenType.String)
                    document[tag] = new JArray(document[tag]);
            }
            using (var md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(document.ToString(Formatting.None)));
                document["FPD"] = BitConverter.ToUInt32(hash, 0).ToString();
            }
            m_Documents[fdId] = WithoutEmptyValues(document);
            return Ok(command, new JObject { ["FD_ID"] = document["FD_ID"], ["FPD"] = document["FPD"] });
        }

        /// <summary>
        /// Resets the connection, as a restarting device does. Windows' HttpListener does that on
        /// Abort; the managed one of other systems answers even then, so there its socket is reached
        /// through the listener's own members.
        /// </summary>
        private static void DropConnection(HttpListenerContext context)
        {
            object connection = typeof(HttpListenerContext).GetProperty("Connection", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(context);
            if (connection == null)
            {
                context.Response.Abort();
                return;
            }
            var socket = (Socket)connection.GetType().GetField("_socket", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(connection);
            socket.LingerState = new LingerOption(true, 0);
            socket.Close();
        }

        private static JObject WithoutEmptyValues(JObject data)
        {
            foreach (var property in data.Properties().ToList())
            {
                if (property.Value.Type == JTokenType.Null || (property.Value.Type == JTokenType.String && (string)property.Value == string.Empty))
                    property.Remove();
            }
            return data;
        }

        private static JObject Ok(string command, JObject data) => Reply(command, "OK", data);

        private JObject Fail(string command, string error) => Reply(command, error, new JObject());

        private static JObject Reply(string command, string result, JObject data)
        {
            return new JObject { ["COMMAND"] = command ?? "UNKNOWN", ["RESULT"] = result, ["DATA"] = data };
        }
    }
}
