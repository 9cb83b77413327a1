/*
 * Activates an account through a web service and reports the outcome as a short status string.
 * Each public method reads the stored version, user ID, machine details and CKID for the OPID from
 * the local SQLite database, posts them with the credentials as JSON, then checks the reply's day
 * count, state and validity flag in a fixed order. ActivatAccount posts to the APP URL and saves
 * the reply into ACINF; ActivatAccountPrim posts to the One URL, saves into RONE and can add an
 * ALGN row to MINFO. Both return "1" only after launching the 64-bit app, and "0" when the call or
 * the parsing of its reply throws.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Controls;

namespace ActKey
{
    /// <summary>
    /// Account Activation.
    /// </summary>
    public class Account_Activat
    {
        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, and turns
        /// null into an empty string; for example "o'b" becomes "o''b". Every OPID goes through it
        /// before being spliced into a query.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Status strings, traced through the code: "1" after a launch, "3" when the reply's AST is
        /// "3", "4" for a negative or zero day count, "5" for AST "4", and "0" for VLD "0", any
        /// caught exception, or a positive day count without a launch. UserName and password travel
        /// in IQUL; _AST is sent as the requested state and later overwritten by the reply's AST.
        /// </summary>
        public string ActivatAccount(string UserName, string password, string _OPID, string _Pid, string _AST)
        {
            Request_Response_Webservice _Req_Res = new Request_Response_Webservice();
            SqlLiteDataBase _RoneSQli = new SqlLiteDataBase();

            // Only VER is used from this row. Rows[0] is read while the request is built, outside
            // both try blocks, so an OPID with no RONE row throws to the caller instead of
            // returning "0".
            DataTable _RoneData = _RoneSQli.GetDataTable("select * from RONE where OPID = '" + SqlText(_OPID) + "'");

            // The request holds three groups: IQUL with the credentials, PALO with the IDs and
            // empty fields that the reply's PALO later supplies, and WAKE with machine details,
            // each fetched by its TAGNAME from MINFO in a separate scalar query. CKID comes from
            // the ACINF row for the same OPID.
            var _objActivate = new
            {
                IQUL = new IQUL()
                {
                    EML = UserName,
                    PWD = password,
                    VLD = "",
                    FST = ""
                },
                PALO = new PALO()
                {
                    UID = _RoneSQli.ExecuteScalar("SELECT  CAST(TAGVALUE AS VARCHAR(255)) AS TAGVALUE FROM MINFO where TAGNAME ='UID'"),
                    SK2 = "",
                    AST = _AST,
                    EXDT = "",
                    PID = _Pid,
                    NOD = "",
                    REC = "",
                    CKID = _RoneSQli.ExecuteScalar("SELECT  CKID FROM ACINF where OPID ='" + SqlText(_OPID) + "'"),
                    OPID = _OPID,
                    ALGN = "",
                    VSK = ""
                },
                WAKE = new WAKE()
                {
                    PCN = _RoneSQli.ExecuteScalar("select CAST(TAGVALUE AS VARCHAR(255)) AS TAGVALUE from MINFO where TAGNAME ='PCN'"),
                    MDL = _RoneSQli.ExecuteScalar("select CAST(TAGVALUE AS VARCHAR(255)) AS TAGVALUE from MINFO where TAGNAME ='MDL'"),
                    MFR = _RoneSQli.ExecuteScalar("select CAST(TAGVALUE AS VARCHAR(255)) AS TAGVALUE from MINFO where TAGNAME ='MFR'"),
                    OSN = _RoneSQli.ExecuteScalar("select CAST(TAGVALUE AS VARCHAR(255)) AS TAGVALUE from MINFO where TAGNAME ='OSN'"),
                    DID = _RoneSQli.ExecuteScalar("select CAST(TAGVALUE AS VARCHAR(255)) AS TAGVALUE from MINFO where TAGNAME ='DID'"),
                    VER = Convert.ToString(_RoneData.Rows[0]["VER"])
                }
            };

            string responseFromServer = "";
            string _serverinput = Newtonsoft.Json.JsonConvert.SerializeObject(_objActivate, Newtonsoft.Json.Formatting.Indented);
            // The URL lookup and the call share one catch, so a failure in either gives "0", the
            // same code a reply with VLD "0" gives.
            try
            {
                string url = _Req_Res.ZentemexAPPUrl();
                responseFromServer = _Req_Res.CallWebService(_serverinput, url);
            }
            catch (Exception ex)
            {
                return "0";
            }

            try
            {
                if (responseFromServer != "" || responseFromServer != "Invalid Request data")
                {
                    // The reply must contain PALO and IQUL objects; if either is missing, reading
                    // its fields throws and the outer catch returns "0".
                    JsonStructures jsonObject = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonStructures>(responseFromServer);

                    int _NoOfDays = 0;
                    // An empty NOD counts as zero days, and a null one also becomes 0 because
                    // Convert.ToInt32 maps a null string to 0; other text must be an integer or
                    // the result is "0". For example "30" gives 30, and "-2" gives -2, which
                    // returns "4" at once.
                    if (jsonObject.PALO.NOD != "")
                    {
                        _NoOfDays = Convert.ToInt32(jsonObject.PALO.NOD);
                    }

                    // The order of these checks decides the code when several hold: a negative day
                    // count beats AST "3", which beats VLD "0", which beats AST "4". A reply with
                    // NOD "-1" and AST "3" therefore returns "4".
                    if (_NoOfDays < 0)
                    {
                        return "4";
                    }
                    if (jsonObject.PALO.AST == "3")
                    {
                        return "3";
                    }
                    if (jsonObject.IQUL.VLD == "0")
                    {
                        return "0";
                    }
                    if (jsonObject.PALO.AST == "4")
                    {
                        return "5";
                    }
                    // Only a positive day count writes anything to the database; with zero days
                    // the method ends in the else branch below without changes.
                    if (_NoOfDays > 0)
                    {
                        // Reply fields for the ACINF row of this OPID, keyed by column name; each
                        // key is added once, since Dictionary.Add throws on a duplicate.
                        Dictionary<string, string> _updateRone = new Dictionary<string, string>();

                        _updateRone.Add("SK2", jsonObject.PALO.SK2);
                        _updateRone.Add("NOD", jsonObject.PALO.NOD);
                        _updateRone.Add("AST", jsonObject.PALO.AST);
                        _updateRone.Add("EXDT", jsonObject.PALO.EXDT);
                        _updateRone.Add("VSK", jsonObject.PALO.VSK);
                        _updateRone.Add("REC", jsonObject.PALO.REC);
                        _updateRone.Add("VLD", jsonObject.IQUL.VLD);
                        // From here _AST holds the server's state, so the requested value no
                        // longer matters. AST "1" stores the returned credentials and ALGN, AST
                        // "0" blanks the credentials, AST "3" returns, and any other value leaves
                        // ACINF untouched.
                        _AST = jsonObject.PALO.AST;
                        if (_AST == "1")
                        {
                            _updateRone.Add("EML", jsonObject.IQUL.EML);
                            _updateRone.Add("PWD", jsonObject.IQUL.PWD);
                            _updateRone.Add("ALGN", jsonObject.PALO.ALGN);
                            _RoneSQli.Update("ACINF", _updateRone, "OPID='" + SqlText(_OPID) + "'");
                        }
                        else if (_AST == "0")
                        {
                            _updateRone.Add("EML", "");
                            _updateRone.Add("PWD", "");
                            _RoneSQli.Update("ACINF", _updateRone, "OPID='" + SqlText(_OPID) + "'");
                        }
                        else if (_AST == "3")
                        {
                            return "3";
                        }

                        _Req_Res.Folder_Path();
                        // NOD is parsed again and is positive here, since this branch needs
                        // _NoOfDays > 0. A launch needs a non-empty SK2 as well as AST "1": SK2
                        // "k", AST "1", NOD "30" launches and returns "1", while the same reply
                        // with SK2 "" returns "0".
                        int noOfDays = Convert.ToInt32(jsonObject.PALO.NOD);
                        if (jsonObject.PALO.SK2 != "" && jsonObject.PALO.AST == "1" && noOfDays > 0)
                        {
                            // The first argument is "+1+" followed by the OPID; ActivatAccountPrim
                            // uses "+6+" and "+5+" instead.
                            _Req_Res.Launch64bitApp("+1+" + _OPID, _OPID);
                            return "1";
                        }

                        else if (jsonObject.PALO.AST == "3")
                        {
                            return "3";
                        }
                        else if (noOfDays < 0)
                        {
                            return "4";
                        }
                        else
                        {
                            return "0";
                        }
                    }
                    else
                    {
                        if (jsonObject.PALO.AST == "3")
                        {
                            return "3";
                        }
                        else
                        {
                            return "4";
                        }
                    }
                }
                else
                {
                    return "0";
                }
            }
            catch (Exception ex)
            {
                return "0";
            }
        }
        /// <summary>
        /// Same flow as ActivatAccount with these differences: it posts to the One URL, sends VER
        /// in PALO instead of ALGN, has no AST "4" check, also stores FST, writes to RONE rather
        /// than ACINF, may add an ALGN row to MINFO, launches with "+5+" before returning "0" for a
        /// positive day count, and returns "4" for zero days whatever the AST.
        /// </summary>
        public string ActivatAccountPrim(string UserName, string password, string _OPID, string _Pid, string _AST)
        {
            Request_Response_Webservice _Req_Res = new Request_Response_Webservice();
            SqlLiteDataBase _RoneSQli = new SqlLiteDataBase();

            DataTable _RoneData = _RoneSQli.GetDataTable("select * from RONE where OPID = '" + SqlText(_OPID) + "'");

            var _objActivate = new
            {
                IQUL = new IQUL()
                {
                    EML = UserName,
                    PWD = password,
                    VLD = "",
                    FST = ""
                },
                PALO = new PALO()
                {
                    UID = _RoneSQli.ExecuteScalar("SELECT  CAST(TAGVALUE AS VARCHAR(255)) AS TAGVALUE FROM MINFO where TAGNAME ='UID'"),
                    SK2 = "",
                    AST = _AST,
                    EXDT = "",
                    PID = _Pid,
                    NOD = "",
                    REC = "",
                    CKID = _RoneSQli.ExecuteScalar("SELECT  CKID FROM ACINF where OPID ='" + SqlText(_OPID) + "'"),
                    OPID = _OPID,
                    VER = Convert.ToString(_RoneData.Rows[0]["VER"]),
                    VSK = ""
                },
                WAKE = new WAKE()
                {
                    PCN = _RoneSQli.ExecuteScalar("select CAST(TAGVALUE AS VARCHAR(255)) AS TAGVALUE from MINFO where TAGNAME ='PCN'"),
                    MDL = _RoneSQli.ExecuteScalar("select CAST(TAGVALUE AS VARCHAR(255)) AS TAGVALUE from MINFO where TAGNAME ='MDL'"),
                    MFR = _RoneSQli.ExecuteScalar("select CAST(TAGVALUE AS VARCHAR(255)) AS TAGVALUE from MINFO where TAGNAME ='MFR'"),
                    OSN = _RoneSQli.ExecuteScalar("select CAST(TAGVALUE AS VARCHAR(255)) AS TAGVALUE from MINFO where TAGNAME ='OSN'"),
                    DID = _RoneSQli.ExecuteScalar("select CAST(TAGVALUE AS VARCHAR(255)) AS TAGVALUE from MINFO where TAGNAME ='DID'"),
                    VER = Convert.ToString(_RoneData.Rows[0]["VER"])
                }
            };

            string responseFromServer = "";
            string _serverinput = Newtonsoft.Json.JsonConvert.SerializeObject(_objActivate, Newtonsoft.Json.Formatting.Indented);
            try
            {
                string url = _Req_Res.ZentemexOneUrl();
                responseFromServer = _Req_Res.CallWebService(_serverinput, url);
            }
            catch (Exception ex)
            {
                return "0";
            }

            try
            {
                if (responseFromServer != "" || responseFromServer != "Invalid Request data")
                {
                    JsonStructures jsonObject = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonStructures>(responseFromServer);

                    int _NoOfDays = 0;
                    if (jsonObject.PALO.NOD != "")
                    {
                        _NoOfDays = Convert.ToInt32(jsonObject.PALO.NOD);
                    }

                    if (_NoOfDays < 0)
                    {
                        return "4";
                    }
                    if (jsonObject.PALO.AST == "3")
                    {
                        return "3";
                    }
                    if (jsonObject.IQUL.VLD == "0")
                    {
                        return "0";
                    }
                    if (_NoOfDays > 0)
                    {
                        Dictionary<string, string> _updateRone = new Dictionary<string, string>();

                        _updateRone.Add("SK2", jsonObject.PALO.SK2);
                        _updateRone.Add("NOD", jsonObject.PALO.NOD);
                        _updateRone.Add("AST", jsonObject.PALO.AST);
                        _updateRone.Add("EXDT", jsonObject.PALO.EXDT);
                        _updateRone.Add("VSK", jsonObject.PALO.VSK);
                        _updateRone.Add("REC", jsonObject.PALO.REC);
                        _updateRone.Add("VLD", jsonObject.IQUL.VLD);
                        // FST is stored only by this method, not by ActivatAccount.
                        _updateRone.Add("FST", jsonObject.IQUL.FST);

                        _AST = jsonObject.PALO.AST;
                        if (_AST == "1")
                        {
                            _updateRone.Add("EML", jsonObject.IQUL.EML);
                            _updateRone.Add("PWD", jsonObject.IQUL.PWD);
                            // ALGN is not part of this update; it is written as a MINFO row below.
                            // The RONE update has already happened, so a later exception in this
                            // block returns "0" with RONE changed.
                            _RoneSQli.Update("RONE", _updateRone, "OPID='" + SqlText(_OPID) + "'");

                            #region MINFO initial insert for Alogin
                            Dictionary<string, string> MINFO_Alogn = new Dictionary<string, string>();
                            // ENTRY_NO continues from the current MINFO row count, and the counter
                            // rises before each prepared row: with 7 rows, ALGN gets 8, EML 9, PWD
                            // 10 and TYPE 11. If the count cannot be parsed, the outer catch
                            // returns "0".
                            int MINFO_Count = int.Parse(_RoneSQli.ExecuteScalar("select count(*) from MINFO"));

                            MINFO_Alogn.Add("TAGVALUE", jsonObject.PALO.ALGN);
                            MINFO_Count++;
                            MINFO_Alogn.Add("ENTRY_NO", MINFO_Count.ToString());
                            MINFO_Alogn.Add("IS_SENT", "0");
                            MINFO_Alogn.Add("TAGNAME", "ALGN");
                            // Date and Time are stored as separate text values from the local
                            // clock, the date as year-month-day.
                            MINFO_Alogn.Add("Date", DateTime.Now.ToString("yyyy-MM-dd"));
                            MINFO_Alogn.Add("Time", DateTime.Now.ToString("hh:mm:ss"));

                            Dictionary<string, string> MINFO_Email = new Dictionary<string, string>()
                            { { "TAGVALUE" , jsonObject.IQUL.EML } };
                            MINFO_Count++;
                            MINFO_Email.Add("ENTRY_NO", MINFO_Count.ToString());
                            MINFO_Email.Add("IS_SENT", "0");
                            MINFO_Email.Add("TAGNAME", "EML");
                            MINFO_Email.Add("Date", DateTime.Now.ToString("yyyy-MM-dd"));
                            MINFO_Email.Add("Time", DateTime.Now.ToString("hh:mm:ss"));

                            Dictionary<string, string> MINFO_Password = new Dictionary<string, string>()
                            { { "TAGVALUE" , jsonObject.IQUL.PWD } };
                            MINFO_Count++;
                            MINFO_Password.Add("ENTRY_NO", MINFO_Count.ToString());
                            MINFO_Password.Add("IS_SENT", "0");
                            MINFO_Password.Add("TAGNAME", "PWD");
                            MINFO_Password.Add("Date", DateTime.Now.ToString("yyyy-MM-dd"));
                            MINFO_Password.Add("Time", DateTime.Now.ToString("hh:mm:ss"));

                            Dictionary<string, string> MINFO_AlognType = new Dictionary<string, string>()
                            { { "TAGVALUE" , "PRIME" } };
                            MINFO_Count++;
                            MINFO_AlognType.Add("ENTRY_NO", MINFO_Count.ToString());
                            MINFO_AlognType.Add("IS_SENT", "0");
                            MINFO_AlognType.Add("TAGNAME", "TYPE");
                            MINFO_AlognType.Add("Date", DateTime.Now.ToString("yyyy-MM-dd"));
                            MINFO_AlognType.Add("Time", DateTime.Now.ToString("hh:mm:ss"));

                            // ExecuteScalar returns the first column of a matching row; null or
                            // empty means no ALGN row exists yet, so an existing one is kept and
                            // not duplicated.
                            string Alogn_Available = _RoneSQli.ExecuteScalar("select * from MINFO where TAGNAME='ALGN'");
                            string AlognType_Available = _RoneSQli.ExecuteScalar("select * from MINFO where TAGNAME='TYPE'");

                            if (Alogn_Available == "" || Alogn_Available == null)
                            {
                                _RoneSQli.Insert("MINFO", MINFO_Alogn);
                            }
                            #endregion
                        }
                        else if (_AST == "0")
                        {
                            _updateRone.Add("EML", "");
                            _updateRone.Add("PWD", "");
                            _RoneSQli.Update("RONE", _updateRone, "OPID='" + SqlText(_OPID) + "'");
                        }
                        else if (_AST == "3")
                        {
                            return "3";
                        }

                        _Req_Res.Folder_Path();

                        int noOfDays = Convert.ToInt32(jsonObject.PALO.NOD);
                        if (jsonObject.PALO.SK2 != "" && jsonObject.PALO.AST == "1" && noOfDays > 0)
                        {
                            // A launch returns "1" as in ActivatAccount, but with the "+6+"
                            // prefix.
                            _Req_Res.Launch64bitApp("+6+" + _OPID, _OPID);
                            return "1";
                        }
                        else if (jsonObject.PALO.AST == "3")
                        {
                            return "3";
                        }
                        else if (noOfDays < 0)
                        {
                            return "4";
                        }
                        else
                        {
                            // A positive day count with an empty SK2 or a state other than "1"
                            // still launches, with "+5+", before returning "0".
                            _Req_Res.Launch64bitApp("+5+" + _OPID, _OPID);
                            return "0";
                        }
                    }
                    else
                    {
                        // Zero days return "4" here without checking for AST "3".
                        return "4";
                    }

                }
                else
                {
                    return "0";
                }
            }
            catch (Exception ex)
            {
                return "0";
            }
        }
    }
}
