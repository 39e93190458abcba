/*
 * Splits a host:port string into Site and Port and records the outcome of the parse in flags. Null
 * or whitespace input only sets RawIsEmpty, leaving Parsed false and IsEmpty true, so Get_URL
 * returns an empty string; Empty() yields the same state. Any exception during parsing is passed
 * to error_handler instead of being thrown.
 */
using System;
using Brivevex.Core.Constants;
using System.Diagnostics;

namespace Brivevex.Core.Kkt
{
    [DebuggerDisplay("{DebugDisplay()}")]
    public class SitePort
    {
        public string Site { get; private set; }
        public string Port { get; private set; }
        public string RawSitePort { get; private set; }
        public bool IsEmpty { get; private set; } = true;
        public bool Parsed { get; private set; } = false;
        public bool HasPort { get; private set; } = false;
        public bool RawIsEmpty { get; private set; } = false;

        private SitePort()
        {
            RawIsEmpty = true;
        }

        public SitePort(string rawSitePort, Action<Exception> error_handler)
        {
            try
            {
                if (String.IsNullOrWhiteSpace(rawSitePort))
                {
                    RawIsEmpty = true;
                    return;
                }
                else
                {
                    RawSitePort = rawSitePort;
                }

                int colonIndex = rawSitePort.IndexOf(':');

                if (colonIndex < 0)
                {
                    Site = rawSitePort.Trim();
                }
                else
                {
                    // Only the first two colon-separated parts are kept: host:80:x gives Site host
                    // and Port 80. Site is trimmed only in the branch without a colon.
                    var split = rawSitePort.Split(':');
                    Site = split[0];
                    Port = split[1];
                    HasPort = true;
                }

                Parsed = true;

                // A Site equal to KktConstants.UNKNOWN counts as empty even though Parsed is true.
                if (String.IsNullOrWhiteSpace(Site) || Site == KktConstants.UNKNOWN)
                    IsEmpty = true;
                else
                    IsEmpty = false;
            }
            catch(Exception ex)
            {
                error_handler.Invoke(ex);
            }
        }

        public string Get_URL()
        {
            if (!Parsed)
                return String.Empty;

            // host: parses with an empty Port, so the URL comes back as just host.
            return Site + (String.IsNullOrEmpty(Port)? String.Empty: ":" + Port);
        }

        public static SitePort Empty()
        {
            return new SitePort();
        }

        private string DebugDisplay()
        {
            return Site + " : " + Port;
        }
    }
}
