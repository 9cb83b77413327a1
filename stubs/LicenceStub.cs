// Stand-in for the licence service (the App and One URLs), not the real service. It listens on
// localhost and refuses every message in that message's own shape: ROTYP with an empty TYPE, GSKT
// with empty EML and PWD, an activation with VLD "0", AST "0" and NOD "0", BNDC with CODE "NA",
// SLNK with no URL. It always refuses, whatever the input; nothing turns it to yes.
// Start: LicenceStub.exe PORT
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace ActKey.Stubs
{
    public static class LicenceStub
    {
        /// <summary>
        /// For each message name, the values that make its reply a refusal.
        /// </summary>
        private static readonly Dictionary<string, Dictionary<string, string>> Refusals = new Dictionary<string, Dictionary<string, string>>
        {
            { "ROTYP", new Dictionary<string, string> { { "TYPE", "" } } },
            { "GSKT", new Dictionary<string, string> { { "EML", "" }, { "PWD", "" } } },
            { "IQUL", new Dictionary<string, string> { { "VLD", "0" } } },
            { "PALO", new Dictionary<string, string> { { "AST", "0" }, { "NOD", "0" } } },
            { "BNDC", new Dictionary<string, string> { { "CODE", "NA" } } },
            { "SLNK", new Dictionary<string, string> { { "URL", "" } } },
        };

        public static void Main(string[] args)
        {
            Start("http://localhost:" + args[0] + "/");
            Console.WriteLine("Licence stand-in on http://localhost:" + args[0] + "/ (it refuses everything)");
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Listens on the prefix, such as http://localhost:8765/, and answers on a thread of its own.
        /// </summary>
        public static HttpListener Start(string prefix)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            new Thread(() => Serve(listener)) { IsBackground = true }.Start();
            return listener;
        }

        private static void Serve(HttpListener listener)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                using (HttpListenerResponse response = context.Response)
                {
                    string reply;
                    using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    {
                        reply = Refuse(reader.ReadToEnd());
                    }
                    if (reply == null)
                    {
                        response.StatusCode = 400;
                        reply = "Invalid Request data";
                    }
                    byte[] body = Encoding.UTF8.GetBytes(reply);
                    response.ContentType = "application/json";
                    response.ContentLength64 = body.Length;
                    response.OutputStream.Write(body, 0, body.Length);
                }
            }
        }

        /// <summary>
        /// The message sent back with its refusal values, or null when it is no known message.
        /// </summary>
        private static string Refuse(string request)
        {
            JObject message;
            try
            {
                message = JObject.Parse(request);
            }
            catch (Exception)
            {
                return null;
            }
            bool known = false;
            foreach (KeyValuePair<string, Dictionary<string, string>> refusal in Refusals)
            {
                JObject part = message[refusal.Key] as JObject;
                if (part == null)
                {
                    continue;
                }
                known = true;
                foreach (KeyValuePair<string, string> value in refusal.Value)
                {
                    part[value.Key] = value.Value;
                }
            }
            return known ? message.ToString() : null;
        }
    }
}
