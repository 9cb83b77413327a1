/*
 * Asks the web service for bundle data of an ALGN value and returns the reply parsed as a
 * Response. An empty _ALGN is replaced by the ALGN stored in ACINF for the OPID, so that row must
 * exist; CODE is sent empty.
 */
using System;
using System.Data;
using Newtonsoft.Json.Linq;

namespace ActKey
{
    /// <summary>
    /// Get bundle Type.
    /// </summary>
    public class Bundle_Type
    {
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        public Response GetBundleType(string _OPID,string _ALGN)
        {
            Request_Response_Webservice _Req_Res = new Request_Response_Webservice();

            if (_ALGN == "")
            {
                SqlLiteDataBase _RoneSQli = new SqlLiteDataBase();
                DataTable _RoneData = _RoneSQli.GetDataTable("select ALGN from ACINF where OPID = '" + SqlText(_OPID) + "'");
                _ALGN = Convert.ToString(_RoneData.Rows[0]["ALGN"]);
            }

            var _objActivate = new
            {
                BNDC = new BNDC()
                {
                    ALGN = _ALGN,
                    CODE = ""
                }
            };

            string _serverinput = Newtonsoft.Json.JsonConvert.SerializeObject(_objActivate);

            string url = _Req_Res.ZentemexAPPUrl();
            var jsonstring = _Req_Res.CallWebService(_serverinput, url);

            // Nothing here catches errors: a failed call or an unparsable reply throws to the
            // caller.
            return Newtonsoft.Json.JsonConvert.DeserializeObject<Response>(jsonstring);
        }
    }
}
