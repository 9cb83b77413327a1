using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ActKey
{
    /// <summary>
    /// The messages of the licence services. Each message is one JSON object whose properties are
    /// named after these classes, and each reply uses the same names. A value absent from a reply
    /// reads as "".
    /// </summary>
    public class IQUL
    {
        public string EML { get; set; } = "";
        public string PWD { get; set; } = "";
        public string VLD { get; set; } = "";
        public string FST { get; set; } = "";
    }

    public class PALO
    {
        public string UID { get; set; } = "";
        public string SK2 { get; set; } = "";
        public string AST { get; set; } = "";
        public string EXDT { get; set; } = "";
        public string PID { get; set; } = "";
        public string NOD { get; set; } = "";
        public string REC { get; set; } = "";
        public string CKID { get; set; } = "";
        public string OPID { get; set; } = "";
        public string ALGN { get; set; } = "";
        public string VSK { get; set; } = "";
        public string VER { get; set; } = "";
    }

    public class WAKE
    {
        public string PCN { get; set; } = "";
        public string MDL { get; set; } = "";
        public string MFR { get; set; } = "";
        public string OSN { get; set; } = "";
        public string DID { get; set; } = "";
        public string VER { get; set; } = "";
    }

    /// <summary>
    /// The reply to an activation.
    /// </summary>
    public class JsonStructures
    {
        public IQUL IQUL { get; set; } = new IQUL();
        public PALO PALO { get; set; } = new PALO();
    }

    public class ROTYP
    {
        public string EML { get; set; } = "";
    }

    /// <summary>
    /// The account type from the ROTYP reply.
    /// </summary>
    public class UserDetailType
    {
        public string TYPE { get; set; } = "";
        public string EML { get; set; } = "";

        public UserDetailType(string json)
        {
            JsonConvert.PopulateObject(JObject.Parse(json)["ROTYP"].ToString(), this);
        }
    }

    public class BNDD
    {
        public string PID { get; set; } = "";
        public string OPID { get; set; } = "";
        public string DWLD { get; set; } = "";
    }

    public class BNDC
    {
        public string ALGN { get; set; } = "";
        public string CODE { get; set; } = "";
        public List<BNDD> BNDD { get; set; } = new List<BNDD>();
    }

    /// <summary>
    /// The reply to BNDC.
    /// </summary>
    public class Response
    {
        public BNDC BNDC { get; set; } = new BNDC();
    }

    /// <summary>
    /// The account of a key, from the GSKT reply.
    /// </summary>
    public class UserDetail
    {
        public string EML { get; set; } = "";
        public string PWD { get; set; } = "";

        public UserDetail(string json)
        {
            JsonConvert.PopulateObject(JObject.Parse(json)["GSKT"].ToString(), this);
        }
    }

    /// <summary>
    /// Asks for the success page of a product and key; the reply carries its URL.
    /// </summary>
    public class SLNK
    {
        public string OPID { get; set; } = "";
        public string SK2 { get; set; } = "";
    }
}
