// Stand-in for the program's update server: serves the newest installer (*.msi) of a folder.
// GET revision gives that installer's revision, computed from the file: the version from its
// name (Brivevex_1.2.3.msi), the date it was written, its size and the MD5 of its bytes in the
// form Brivevex.Core.Global.GetMD5Hash gives; GET installer gives its bytes.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json;

namespace UpdateServer
{
    public class UpdateServerHost : IDisposable
    {
        private readonly HttpListener m_Listener = new HttpListener();
        private readonly string m_Folder;

        public string Address { get; }

        public UpdateServerHost(string folder, string address)
        {
            m_Folder = folder;
            Address = address;
            m_Listener.Prefixes.Add(address);
        }

        public void Start()
        {
            m_Listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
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
                try { Answer(context); }
                catch (Exception ex) when (ex is HttpListenerException || ex is IOException) { }
            }
        }

        private void Answer(HttpListenerContext context)
        {
            var installer = NewestInstaller();
            string path = context.Request.Url.AbsolutePath.TrimEnd('/');
            byte[] body = null;
            if (installer != null && path.EndsWith("/installer"))
                body = File.ReadAllBytes(installer.Item2);
            else if (installer != null && path.EndsWith("/revision"))
                body = Encoding.UTF8.GetBytes(Revision(installer.Item1, installer.Item2));

            context.Response.StatusCode = body == null ? 404 : 200;
            body = body ?? new byte[0];
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        private Tuple<Version, string> NewestInstaller()
        {
            return Directory.GetFiles(m_Folder, "*.msi")
                .Select(f => Tuple.Create(Regex.Match(Path.GetFileNameWithoutExtension(f), @"\d+(\.\d+)+"), f))
                .Where(t => t.Item1.Success)
                .Select(t => Tuple.Create(Version.Parse(t.Item1.Value), t.Item2))
                .OrderByDescending(t => t.Item1)
                .FirstOrDefault();
        }

        private static string Revision(Version version, string file)
        {
            byte[] bytes = File.ReadAllBytes(file);
            using (var md5 = MD5.Create())
            {
                return JsonConvert.SerializeObject(new
                {
                    Version = version.ToString(),
                    DateTime = File.GetLastWriteTime(file),
                    CheckSum = BitConverter.ToString(md5.ComputeHash(bytes)),
                    FileSizeKb = bytes.Length / 1024,
                });
            }
        }
    }

    public static class Program
    {
        /// <summary>UpdateServer folder [address], the address by default the program's setting.</summary>
        public static void Main(string[] args)
        {
            string address = args.Length > 1 ? args[1] : "http://127.0.0.1:8090/";
            using (var host = new UpdateServerHost(args[0], address))
            {
                host.Start();
                Console.WriteLine("Update server stand-in serving '" + args[0] + "' on " + address);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
