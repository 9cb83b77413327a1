/*
 * Activates a product key typed into this window. The key, together with the stored PID and OPID,
 * is posted as JSON to a web service, and the account email and password that come back go to
 * Account_Activat to link the device. The first call goes to one of two endpoints, chosen by OPID.
 * If it returns no email, a second call goes to the endpoint used for OPID 301 as the prime flow;
 * if that also fails, the InvalidKey window opens. The activation result code then picks a success
 * window, an error text, a limit window or an expiry message with a link. On success, bundle
 * details are written to the local Bundle table, and the CODE and OPID left by that loop feed the
 * popup launched at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Windows.Shapes;
using System.Data;
using System.IO;
using Newtonsoft.Json;
using Key_Activate.Packaging;
using System.Threading;

namespace ActKey
{
    /// <summary>
    /// Interaction logic for key.xaml
    /// </summary>
    public partial class Key : Window
    {
        Request_Response_Webservice req_res = new Request_Response_Webservice();
        /// <summary>
        /// _Pid and _OPID come from the constructor, go into every request, and are handed to each
        /// window opened from here.
        /// </summary>
        private string _Pid = "";
        private string _OPID = "";
        /// <summary>
        /// Nothing in this class assigns _ALGN, so GetBundleType receives its empty initial value.
        /// </summary>
        private string _ALGN = "";
        /// <summary>
        /// Filled by the bundle loop in EnterKey, where each entry overwrites them, so afterwards
        /// they hold the last entry's values. The field OPID is the bundle entry's OPID and is
        /// distinct from _OPID. They stay empty when no bundle is stored, yet CODE and OPID are
        /// still read by the popup call at the end of EnterKey.
        /// </summary>
        private string CODE = string.Empty;
        private string pid = string.Empty;
        private string OPID = string.Empty;
        private string DWLD = string.Empty;
        /// <summary>
        /// Passed unchanged to InvalidKey and NeedHelp.
        /// </summary>
        int _BackonUpgradeButton = 0;
        /// <summary>
        /// Inside the constructor the parameter OPID hides the OPID field, so _OPID gets the
        /// argument and the field stays empty.
        /// </summary>
        public Key(string Pid, string OPID, int BackonUpgradeButton)
        {
            _Pid = Pid;
            _OPID = OPID;
            _BackonUpgradeButton = BackonUpgradeButton;
            InitializeComponent();            
            Loaded += new RoutedEventHandler(ToolWindow_Loaded);
        }
       
        void ToolWindow_Loaded(object sender, RoutedEventArgs e)
        {
            MAXIMIZE_MINIMIZE MAXIMIZE_MINIMIZE = new MAXIMIZE_MINIMIZE();
            MAXIMIZE_MINIMIZE.ToolWindowLoaded(this);
        }
        /// <summary>
        /// Handler for the Activate button. Runs EnterKey synchronously; nothing here is awaited, so
        /// the UI thread stays blocked for the whole activation, including the 3-second sleep.
        /// </summary>
        private void BtnEnter_Click(object sender, RoutedEventArgs e)
            {
                EnterKey();
            

        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, so O'Brien
        /// becomes O''Brien; null becomes an empty string.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }
      
        /// <summary>
        /// Only an empty key is rejected locally; everything else is decided by the web service and
        /// Account_Activat. Handled codes are "1" success, "0" invalid key, "3" limit, "4" expired;
        /// any other code leaves the window's controls unchanged. Any exception inside the try
        /// shows the validKey message.
        /// </summary>
        public void EnterKey()
        {
            // Texts come from application resources; Convert.ToString turns a missing resource
            // into an empty string.
            string validKey = Convert.ToString(Application.Current.Resources["validKey"]);
            string enterKey = Convert.ToString(Application.Current.Resources["enterKey"]);
            string AcountExpired = Convert.ToString(Application.Current.Resources["AcountExpired"]);
            string AcountExpired1 = Convert.ToString(Application.Current.Resources["AcountExpired1"]);
            string AcountExpired2 = Convert.ToString(Application.Current.Resources["AcountExpired2"]);
            string AcountExpired3 = Convert.ToString(Application.Current.Resources["AcountExpired3"]);

            string ActKeyKey = txt_Key.Text;

            // Executable later passed to NewPopupActKey.showNewPopup; %ProgramW6432% expands to
            // the 64-bit Program Files folder.
            string popupFolder = Environment.ExpandEnvironmentVariables("%ProgramW6432%") + @"\Remo ONE";
            string filePath = System.IO.Path.Combine(popupFolder, "rs-onepp.exe");

            // An empty box returns before any database or web call and before the popup at the
            // end.
            if (txt_Key.Text.Length == 0)
            {
                Keyerrormessage.Text = enterKey;
                return;
            }

            SqlLiteDataBase cliDAO = new SqlLiteDataBase();
            string SK2 = cliDAO.ExecuteScalar(@"SELECT  CAST(SK2 AS VARCHAR(255)) AS SK2 FROM ACINF where  OPID = '" + SqlText(_OPID) + "'");
            string SK2rone = cliDAO.ExecuteScalar(@"SELECT  CAST(SK2 AS VARCHAR(255)) AS SK2 FROM RONE where  OPID = '" + SqlText(_OPID) + "'");
            DataTable Lic = cliDAO.GetDataTable(@"select * from RONE where OPID = '" + SqlText(_OPID) + "'");

            string Path = cliDAO.ExecuteScalar(@"SELECT  CAST(PATH AS VARCHAR(255)) AS PATH FROM ACINF where  OPID = '" + SqlText(_OPID) + "'");


            // The typed key travels as SK2 next to the stored OPID and PID.
            GSKT RL = new GSKT { OPID = _OPID, PID = _Pid, SK2 = ActKeyKey };
            ApiRequestMessage<GSKT> linkKey = new ApiRequestMessage<GSKT>(RL);
            string Status = "";

            string json = JsonConvert.SerializeObject(linkKey);

            try
            {
                // OPID "301" starts at the endpoint that the fallback branch below also uses;
                // every other OPID starts at the app endpoint.
                if (_OPID == "301")
                {
                    
                    string strZentemexOneUrl = req_res.ZentemexOneUrl();
                    Status = req_res.CallWebService(json, strZentemexOneUrl);
                }
                else
                {
                    string strZentemexAppUrl = req_res.ZentemexAPPUrl();
                    Status = req_res.CallWebService(json, strZentemexAppUrl);
                }
                // The reply is parsed into a JSON token and turned back into text for UserDetail;
                // a reply that is not JSON throws into the outer catch.
                UserDetail UD = new UserDetail(JsonConvert.DeserializeObject(Status).ToString());
                Account_Activat AA = new Account_Activat();
                Bundle_Type BT = new Bundle_Type();
                // A non-empty EML means the first endpoint accepted the key; an empty one sends
                // the same JSON to the fallback endpoint.
                if (UD.EML != "")
                {
                    
                    string Keys = AA.ActivatAccount(UD.EML, UD.PWD, _OPID, _Pid, "1");
                    if (Keys == "1")
                    {
                        
                        // On success Launch64bitAppKey runs here and again after Close, each time
                        // with "+1+" plus the OPID, e.g. "+1+301".
                        req_res.Launch64bitAppKey("+1+" + _OPID, _OPID);

                        SendMessageToexe Send = new SendMessageToexe();
                        Send.SendMessagemio("", _OPID, "SOLO");
                        Thread.Sleep(3000);
                        
                        // Any failure while storing bundle details is swallowed, so activation
                        // still counts as successful. The table is created only once, and a row
                        // with a PID that is already stored replaces the old row.
                        try
                        {
                            SqlLiteDataBase database = new SqlLiteDataBase();
                            Response objGetBundleType = BT.GetBundleType(_OPID, _ALGN);
                            // A CODE of "NA" skips the table and its rows entirely.
                            if (objGetBundleType.BNDC.CODE != "NA")
                            {
                                database.GetDataTable("create table if not exists Bundle " +
                                " (" +
                                "CODE varchar(250)," +                               
                                "PID varchar(250) PRIMARY KEY ," +                              
                                " OPID varchar(250)," +                               
                                " DWLD varchar(500)" +
                                ")");
                                // Values pass through the class fields, so the last entry's CODE
                                // and OPID remain for the popup at the end of EnterKey.
                                foreach (var item in objGetBundleType.BNDC.BNDD)
                                {
                                    CODE = objGetBundleType.BNDC.CODE;
                                    pid = item.PID;
                                    OPID = item.OPID;
                                    DWLD = item.DWLD;
                                    string Insert = "insert or replace into Bundle (CODE,PID,OPID,DWLD)" +
                                            "values('" + SqlText(CODE) + "','" + SqlText(pid) + "','" + SqlText(OPID) + "','" + SqlText(DWLD) + "')";
                                    database.GetDataTable(Insert);
                                }                               
                            }
                        }
                        catch (Exception) { }


                        // The SK2 sent with the success link comes from ACINF; "", "0" and "-"
                        // count as missing and fall back to RONE.
                        string storedSK2 = cliDAO.ExecuteScalar(@"SELECT  SK2 FROM ACINF where OPID ='" + SqlText(_OPID) + "'");
                        if (storedSK2 == "" || storedSK2 == "0" || storedSK2 == "-")
                        {
                            storedSK2 = cliDAO.ExecuteScalar(@"SELECT  SK2 FROM RONE where OPID ='" + SqlText(_OPID) + "'");
                        }
                        SuccessFullLink objSuccessFullLink = new SuccessFullLink();
                        // An empty URI opens nothing; otherwise Process.Start hands it to its
                        // default handler.
                        string SuccessURI = objSuccessFullLink.sendSuccessLink(_OPID, storedSK2);
                        if (SuccessURI != "")
                        {
                            System.Diagnostics.Process.Start(SuccessURI);
                        }

                        // The success window is shown before this one closes; code after Close
                        // still runs, so the second launch and the final popup follow.
                        Activated_Successfully actSuccess = new Activated_Successfully(_Pid, _OPID);
                        actSuccess.Show();
                        this.Close();
                        req_res.Launch64bitAppKey("+1+" + _OPID, _OPID);
                    }
                    else if (Keys == "0")
                    {
                        Keyerrormessage.Text = validKey;
                    }
                    else if (Keys == "3")
                    {
                        
                        limitExceeded limitExceeded = new limitExceeded();
                        limitExceeded.Show();
                        this.Close();
                    }
                    else if (Keys == "4")
                    {
                        // Builds the message as AcountExpired1, a space, AcountExpired2 as a link,
                        // a space, then AcountExpired3; clearing Inlines first replaces any
                        // earlier text.
                        Run AcountExp1 = new Run(AcountExpired1);
                        Run AcountExp2 = new Run(" ");
                        Run AcountExp3 = new Run(AcountExpired3);
                        Run trxt = new Run(AcountExpired2);
                        Run AcountExp = new Run(" ");
                        Hyperlink link = new Hyperlink(trxt) { NavigateUri = new Uri("https://www.cytavo.com") };
                        // Clicks go to hyperlink_RequestNavigate, which opens the URL from
                        // BuyLink; NavigateUri is not read there.
                        link.RequestNavigate += new RequestNavigateEventHandler(hyperlink_RequestNavigate);

                        Keyerrormessage.Inlines.Clear();
                        Keyerrormessage.Inlines.Add(AcountExp1);
                        Keyerrormessage.Inlines.Add(AcountExp2);
                        Keyerrormessage.Inlines.Add(link);
                        Keyerrormessage.Inlines.Add(AcountExp);
                        Keyerrormessage.Inlines.Add(AcountExp3);                       
                    }
                }
                else 
                    {
                    // Fallback: the same request goes to the OPID 301 endpoint, and success here
                    // uses ActivatAccountPrim and the PRIME message, with no bundle storage, wait
                    // or success link.
                    string strZentemexOneUrl = req_res.ZentemexOneUrl();
                    Status = req_res.CallWebService(json, strZentemexOneUrl);

                    UserDetail UserD = new UserDetail(JsonConvert.DeserializeObject(Status).ToString());
                    if (UserD.EML != "")
                    {
                        string Keys = AA.ActivatAccountPrim(UserD.EML, UserD.PWD, _OPID, _Pid,"1");
                        if (Keys == "1")
                        {
                      
                            SendMessageToexe Send = new SendMessageToexe();
                            Send.SendMessagemio("", _OPID, "PRIME");

                            Activated_Successfully actSuccess = new Activated_Successfully(_Pid, _OPID);
                            actSuccess.Show();
                            this.Close();
                            req_res.Launch64bitAppKey("+1+" + _OPID, _OPID);
                        }
                        else if (Keys == "0")
                        {
                            Keyerrormessage.Text = validKey;
                        }
                        else if (Keys == "3")
                        {
                            
                            limitExceeded limitExceeded = new limitExceeded();
                            limitExceeded.Show();
                            this.Close();
                        }
                        else if (Keys == "4")
                        {
                            Run AcountExp1 = new Run(AcountExpired1);
                            Run AcountExp2 = new Run(" ");
                            Run AcountExp3 = new Run(AcountExpired3);
                            Run trxt = new Run(AcountExpired2);
                            Run AcountExp = new Run(" ");
                            Hyperlink link = new Hyperlink(trxt) { NavigateUri = new Uri("https://www.cytavo.com") };
                            link.RequestNavigate += new RequestNavigateEventHandler(hyperlink_RequestNavigate);

                            Keyerrormessage.Inlines.Clear();
                            Keyerrormessage.Inlines.Add(AcountExp1);
                            Keyerrormessage.Inlines.Add(AcountExp2);
                            Keyerrormessage.Inlines.Add(link);
                            Keyerrormessage.Inlines.Add(AcountExp);
                            Keyerrormessage.Inlines.Add(AcountExp3);                           
                        }
                    }
                    else
                    {
                        // Neither endpoint returned an email, so InvalidKey takes over with the
                        // same PID, OPID and back-button value.
                        InvalidKey InKey = new InvalidKey(_Pid, _OPID, _BackonUpgradeButton);
                        InKey.Show();
                        this.Close();
                    }
                 }
               
            }
            catch (Exception) { Keyerrormessage.Text = validKey; }
            // Runs after every path past the empty-key check, including those that closed this
            // window or caught an exception.
            NewPopupActKey.showNewPopup(filePath, CODE ,OPID);
        }
        /// <summary>
        /// Opens the URL that BuyLink builds from the PID and OPID with an empty third argument; an
        /// empty result opens nothing.
        /// </summary>
        void hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            BuyLink link = new BuyLink();
            string Linkurl = link.Buylink(_Pid, _OPID, "");
            if (Linkurl != "")
            {
                System.Diagnostics.Process.Start(Linkurl);
            }

        }
        /// <summary>
        /// Back opens NeedHelp with the same three values and closes this window.
        /// </summary>
        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            NeedHelp needhelp = new NeedHelp(_Pid, _OPID, _BackonUpgradeButton);
            needhelp.Show();
            this.Close();
        }
    }
}
