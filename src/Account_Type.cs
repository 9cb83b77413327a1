/*
 * Asks the web service for an account's type, identified by e-mail, and wraps the reply in a
 * UserDetailType. With an empty UserName the e-mail comes from the RONE row for the OPID, or from
 * ACINF when that is empty or "0", so both rows must exist; a non-empty UserName skips the
 * database. No exceptions are caught here.
 */
using System;
using System.Data;

namespace ActKey
{
    /// <summary>
    /// Get Account Type
    /// </summary>
    public class Account_Type
    {
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        public UserDetailType GetAccountType(string _OPID,string UserName)
        {
            Request_Response_Webservice _Req_Res = new Request_Response_Webservice();

            if (UserName == "")
            {
                SqlLiteDataBase _RoneSQli = new SqlLiteDataBase();

                DataTable _RoneData = _RoneSQli.GetDataTable("select * from RONE where OPID = '" + SqlText(_OPID) + "'");
                DataTable _AcData = _RoneSQli.GetDataTable("select * from ACINF where OPID = '" + SqlText(_OPID) + "'");
                string _PATH = _RoneSQli.ExecuteScalar("SELECT  CAST(PATH AS VARCHAR(255)) AS PATH FROM ACINF where  OPID = '" + SqlText(_OPID) + "'");

                UserName = Convert.ToString(_RoneData.Rows[0]["EML"]);
                if (UserName == "" || UserName == "0")
                {
                    UserName = Convert.ToString(_AcData.Rows[0]["EML"]);
                }
            }

            var _objActivate = new
            {
                ROTYP = new ROTYP()
                {
                    EML = UserName
                }
            };

            string _serverinput = Newtonsoft.Json.JsonConvert.SerializeObject(_objActivate);

            string url = _Req_Res.ZentemexOneUrl();
            var jsonstring = _Req_Res.CallWebService(_serverinput, url);

            // The reply is parsed into a generic JSON object and written back out as text, so
            // malformed or null input throws before UserDetailType sees it.
            return new UserDetailType(Newtonsoft.Json.JsonConvert.DeserializeObject(jsonstring).ToString());
        }
    }
}
