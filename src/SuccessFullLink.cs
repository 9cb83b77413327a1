using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ActKey
{
    /// <summary>
    /// Gets the page that is shown after a successful activation.
    /// </summary>
    public class SuccessFullLink
    {
        /// <summary>
        /// The URL of the success page for the product and key; "" when the service gives none or
        /// the call fails.
        /// </summary>
        public string sendSuccessLink(string _OPID, string SK2)
        {
            Request_Response_Webservice _Req_Res = new Request_Response_Webservice();

            var _objLink = new
            {
                SLNK = new SLNK()
                {
                    OPID = _OPID,
                    SK2 = SK2
                }
            };

            try
            {
                string jsonstring = _Req_Res.CallWebService(JsonConvert.SerializeObject(_objLink), _Req_Res.ZentemexAPPUrl());
                return Convert.ToString(JObject.Parse(jsonstring).SelectToken("SLNK.URL"));
            }
            catch (Exception)
            {
                return "";
            }
        }
    }
}
