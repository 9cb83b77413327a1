using System;
using System.Configuration;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace ActKey
{
    /// <summary>
    /// Talks to the licence services named in App.config and starts the product's program.
    /// </summary>
    public class Request_Response_Webservice
    {
        public string ZentemexAPPUrl()
        {
            return ConfigurationManager.AppSettings["ZentemexAPPUrl"];
        }

        public string ZentemexOneUrl()
        {
            return ConfigurationManager.AppSettings["ZentemexOneUrl"];
        }

        /// <summary>
        /// POSTs the JSON message to the url and returns the body of the reply.
        /// </summary>
        public string CallWebService(string json, string url)
        {
            byte[] body = Encoding.UTF8.GetBytes(json);
            WebRequest request = WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = "application/json";
            request.ContentLength = body.Length;
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(body, 0, body.Length);
            }
            using (WebResponse response = request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// The database file of the DataBase setting; a relative path is taken from the program's folder.
        /// </summary>
        internal static string DataBaseFile()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["DataBase"]);
        }

        /// <summary>
        /// The folder that holds the database file, created when missing.
        /// </summary>
        public string Folder_Path()
        {
            string folder = Path.GetDirectoryName(DataBaseFile());
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Starts the product's program that ACINF.PATH names for the OPID with args such as +1+201;
        /// nothing happens when that file does not exist.
        /// </summary>
        public void Launch64bitApp(string args, string OPID)
        {
            DataTable products = new SqlLiteDataBase().GetDataTable("select OPID, PATH from ACINF");
            string path = products.Rows.Cast<DataRow>()
                .Where(row => Convert.ToString(row["OPID"]) == OPID)
                .Select(row => Convert.ToString(row["PATH"]))
                .FirstOrDefault();
            if (File.Exists(path))
            {
                Process.Start(new ProcessStartInfo(path, args) { UseShellExecute = false });
            }
        }

        public void Launch64bitAppKey(string args, string OPID)
        {
            Launch64bitApp(args, OPID);
        }

        public void Launch64bitApplogin(string args, string OPID)
        {
            Launch64bitApp(args, OPID);
        }
    }
}
