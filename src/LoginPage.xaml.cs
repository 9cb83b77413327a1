/*
 * Runs the sign-in step of activation: it checks the entered email and password, clears the stored
 * account row, asks the web service for the account type, and activates the account through the
 * SOLO or PRIME call. The returned result code picks the next step: the success window, an error
 * message, or the limitExceeded or InvalidAccount window. Back and Need Help pass the same PID,
 * OPID and back target on to the window they open. Each path that closes this window to open
 * another sets CheckButtonClickornot first, because a close without it shuts the whole application
 * down.
 */
using System;
using System.IO;
using System.Windows;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Net;
using System.Net.NetworkInformation;
using System.Windows.Input;
using System.Security.Policy;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Navigation;

namespace ActKey
{
    public partial class LoginPage : Window
    {
        /// <summary>
        /// Chooses where Back goes: 1 opens ZentemexUpgrade, 2 opens InvalidAccount, any other value
        /// opens MainPage. It is passed on to NeedHelp and InvalidAccount so their way back lands
        /// here with the same target.
        /// </summary>
        int _BackonUpgradeButton;
        /// <summary>
        /// Web-service helper called twice per login: with a "+0+" prefix on the OPID before
        /// activation, and with "+1+" only after a successful one.
        /// </summary>
        Request_Response_Webservice req_res = new Request_Response_Webservice();
        string _Pid = "";
        string _OPID = "";
        string _ALGN = "";
        /// <summary>
        /// CODE, pid, OPID and DWLD are fields, not locals, so after the bundle loop they keep the
        /// last bundle row's values and reach showNewPopup at the end of LoginClick. When no bundle
        /// was stored they stay empty. OPID here is separate from _OPID.
        /// </summary>
        string CODE = string.Empty;
        string pid = string.Empty;
        string OPID = string.Empty;
        string DWLD = string.Empty;
        /// <summary>
        /// Set to true just before this window closes itself to open another; while it is false,
        /// closing the window, for example from the title bar, ends the application.
        /// </summary>
        bool CheckButtonClickornot;
        public LoginPage(string Pid, string OPID, int BackonUpgradeButton)
        {
            _Pid = Pid;
            _OPID = OPID;
            _BackonUpgradeButton = BackonUpgradeButton;
            InitializeComponent();
            // The style change needs the window handle, so it waits for Loaded instead of running
            // in the constructor.
            this.Loaded += new RoutedEventHandler(ToolWindow_Loaded);
        }
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            if (CheckButtonClickornot == false)
            {
                Application.Current.Shutdown();
            }
        }
        void ToolWindow_Loaded(object sender, RoutedEventArgs e)
        {
            MAXIMIZE_MINIMIZE obj = new MAXIMIZE_MINIMIZE();
            obj.ToolWindowLoaded(this);
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a '...' SQL literal: it's becomes it''s.
        /// Null is returned as null, which string concatenation turns into nothing.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// True only for an absolute http or https URI; relative paths, other schemes and empty
        /// strings give false, so returned links are passed to Process.Start only when they are web
        /// addresses.
        /// </summary>
        private static bool IsWebUrl(string value)
        {
            Uri uri;
            return Uri.TryCreate(value, UriKind.Absolute, out uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }

        private void BtnLogin_Click(object sender, RoutedEventArgs e)
        {
            // Resource strings are read on each click. With no network the connection message is
            // shown and LoginClick is never reached.
            string validUsername = Convert.ToString(Application.Current.Resources["validUsernamePassword"]);
            string connection = Convert.ToString(Application.Current.Resources["connection"]);
            if (!NetworkInterface.GetIsNetworkAvailable())
            {
                Passworderrormessage.Text = connection;
                return;
            }
            // Any exception escaping LoginClick ends as the invalid username or password message.
            // This includes one from showNewPopup, which sits outside LoginClick's own try.
            try
            {
                LoginClick();
            }
            catch (Exception)
            {
                Passworderrormessage.Text = validUsername;
            }
        }
        public void LoginClick()
        {
            string validUsername = Convert.ToString(Application.Current.Resources["validUsernamePassword"]);
            string emailaddressl = Convert.ToString(Application.Current.Resources["emailaddress"]);
            string validemailaddress = Convert.ToString(Application.Current.Resources["validemailaddress"]);
            string emailpassword = Convert.ToString(Application.Current.Resources["emailpassword"]);
            string accountExpired1 = Convert.ToString(Application.Current.Resources["AcountExpired1"]);
            string accountExpired2 = Convert.ToString(Application.Current.Resources["AcountExpired2"]);
            string accountExpired3 = Convert.ToString(Application.Current.Resources["AcountExpired3"]);
            string UserName = txt_username.Text;
            string Password = txt_Password.Password;
            // Built from ProgramW6432, which expands to the 64-bit Program Files folder; it is
            // used only as the first argument to showNewPopup.
            string filePath = Path.Combine(Environment.ExpandEnvironmentVariables("%ProgramW6432%") + @"\Remo ONE", "rs-onepp.exe");
            // The HTML-encoded form is what gets sent for activation, e.g. a&b is sent as a&amp;b.
            // The empty-password check below reads the raw PasswordBox value.
            string encodedUrl = WebUtility.HtmlEncode(Password);
            Password = encodedUrl;
            bool isEmailverify = false;
            bool isPasswordverify = false;
            try
            {
                if (txt_username.Text.Length == 0)
                {
                    Emailerrormessage.Text = emailaddressl;
                    isEmailverify = false;
                }
                else if (!Regex.IsMatch(txt_username.Text, @"^[a-zA-Z][\w\.-]*[a-zA-Z0-9]@[a-zA-Z0-9][\w\.-]*[a-zA-Z0-9]\.[a-zA-Z][a-zA-Z\.]*[a-zA-Z]$"))
                {
                    Emailerrormessage.Text = validemailaddress;
                    // Selects the whole entry so the next keystrokes replace it.
                    txt_username.Select(0, txt_username.Text.Length);
                    isEmailverify = false;
                }
                else
                {
                    Emailerrormessage.Text = "";
                    isEmailverify = true;
                }
                if (txt_Password.Password.Length == 0)
                {
                    passwordemptyerrormessage.Text = emailpassword;
                    isPasswordverify = false;
                }
                else
                {
                    passwordemptyerrormessage.Text = "";
                    isPasswordverify = true;
                }
                if ((isEmailverify == true) && (isPasswordverify == true))
                {
                    // Before activating, the ACINF row for this OPID is reset: EML, PWD and ALGN
                    // are emptied and AST, NOD and EXDT are set to 0. If activation then fails,
                    // the row stays cleared.
                    SqlLiteDataBase db = new SqlLiteDataBase();
                    Dictionary<string, string> UpdateVariables = new Dictionary<string, string>();
                    UpdateVariables.Add("EML", "");
                    UpdateVariables.Add("PWD", "");
                    UpdateVariables.Add("AST", "0");
                    UpdateVariables.Add("NOD", "0");
                    UpdateVariables.Add("ALGN", "");
                    UpdateVariables.Add("EXDT", "0");
                    db.Update("ACINF", UpdateVariables, "OPID='" + EscapeSql(_OPID) + "'");
                    req_res.Launch64bitApplogin("+0+" + _OPID, _OPID);
                    Account_Type objAccount_Type = new Account_Type();
                    Bundle_Type objBundle_Type = new Bundle_Type();
                    // The account type picks the activation call. A type other than SOLO or PRIME,
                    // or an empty EML, leaves Success at "0", which shows the invalid-login
                    // message.
                    UserDetailType Response = objAccount_Type.GetAccountType(_OPID, UserName);
                    Account_Activat objAccount_Activat = new Account_Activat();
                    string Success = "0";
                    if ((Response.TYPE == "SOLO" && Response.EML != ""))
                    {
                        Success = objAccount_Activat.ActivatAccount(UserName, Password, _OPID, _Pid, "1");
                    }
                    else if ((Response.TYPE == "PRIME" && Response.EML != ""))
                    {
                        Success = objAccount_Activat.ActivatAccountPrim(UserName, Password, _OPID, _Pid, "1");
                    }
                    // Result codes handled: "1" success, "0" bad credentials, "3" limitExceeded
                    // window, "5" InvalidAccount window, "4" expired message with a link. Any
                    // other code changes nothing on screen.
                    if (Success == "1")
                    {
                        SendMessageToexe Message = new SendMessageToexe();
                        if (Response.TYPE == "SOLO")
                        {
                            Message.SendMessagemio("", _OPID, "SOLO");
                            // Bundle data is stored for SOLO accounts only. Any failure here is
                            // swallowed, so a successful activation still reaches the success
                            // window.
                            try
                            {
                                SqlLiteDataBase database = new SqlLiteDataBase();
                                Response objGetBundleType = objBundle_Type.GetBundleType(_OPID, _ALGN);
                                // A CODE of "NA" means no bundle, so no table is created and
                                // nothing is written.
                                if (objGetBundleType.BNDC.CODE != "NA")
                                {
                                    database.GetDataTable("create table if not exists Bundle  (CODE varchar(250),PID varchar(250) PRIMARY KEY , OPID varchar(250), DWLD varchar(500))");
                                    foreach (var item in objGetBundleType.BNDC.BNDD)
                                    {
                                        CODE = objGetBundleType.BNDC.CODE;
                                        pid = item.PID;
                                        OPID = item.OPID;
                                        DWLD = item.DWLD;
                                        // PID is the primary key, so insert or replace keeps one
                                        // row per PID: a repeated PID overwrites the earlier row.
                                        string query = "insert or replace into Bundle (CODE,PID,OPID,DWLD)" +
                                                    "values('" + EscapeSql(CODE) + "','" + EscapeSql(pid) + "','" + EscapeSql(OPID) + "','" + EscapeSql(DWLD) + "')";

                                        database.GetDataTable(query);
                                    }
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else if (Response.TYPE == "PRIME")
                        {
                            Message.SendMessagemio("", _OPID, "PRIME");
                        }
                        // SK2 is read from ACINF and, when that gives "", "0" or "-", from RONE
                        // instead.
                        string storedSK2 = db.ExecuteScalar("SELECT  SK2 FROM ACINF where OPID ='" + EscapeSql(_OPID) + "'");
                        if (storedSK2 == "" || storedSK2 == "0" || storedSK2 == "-")
                        {
                            storedSK2 = db.ExecuteScalar("SELECT  SK2 FROM RONE where OPID ='" + EscapeSql(_OPID) + "'");
                        }
                        SuccessFullLink objSuccessFullLink = new SuccessFullLink();
                        string value = objSuccessFullLink.sendSuccessLink(_OPID, storedSK2);
                        if (value != "" && IsWebUrl(value))
                        {
                            System.Diagnostics.Process.Start(value);
                        }
                        CheckButtonClickornot = true;
                        // Close runs with the flag already true, so the application stays up and
                        // the success window can be shown after it.
                        Activated_Successfully actSuccess = new Activated_Successfully(_Pid, _OPID);
                        Close();
                        actSuccess.Show();
                        actSuccess.WindowState = WindowState.Normal;
                        actSuccess.Activate();
                        req_res.Launch64bitApplogin("+1+" + _OPID, _OPID);
                    }
                    else if (Success == "0")
                    {
                        // The flag stays false and the window stays open, so the user can correct
                        // the entry and try again.
                        Passworderrormessage.Text = validUsername;
                        isPasswordverify = false;
                    }
                    else if (Success == "3")
                    {
                        CheckButtonClickornot = true;
                        limitExceeded limitExceeded = new limitExceeded();
                        limitExceeded.Show();
                        Close();
                    }
                    else if (Success == "5")
                    {
                        CheckButtonClickornot = true;
                        InvalidAccount invalidAccount = new InvalidAccount(_Pid, _OPID, _BackonUpgradeButton);
                        invalidAccount.Show();
                        Close();
                    }
                    else if (Success == "4")
                    {
                        // Builds the message from AcountExpired1, a space, AcountExpired2 as a
                        // link, a space, then AcountExpired3. Clearing Inlines first removes any
                        // earlier message.
                        Run run1 = new Run(accountExpired1);
                        Run run2 = new Run(" ");
                        Run run3 = new Run(accountExpired3);
                        Run run4 = new Run(accountExpired2);
                        Run run5 = new Run(" ");
                        Hyperlink link = new Hyperlink(run4);
                        // The handler does not read this URI; it opens the address that BuyLink
                        // returns.
                        link.NavigateUri = new Uri("https://www.cytavo.com");
                        link.RequestNavigate += new RequestNavigateEventHandler(hyperlink_RequestNavigate);
                        Passworderrormessage.Inlines.Clear();
                        Passworderrormessage.Inlines.Add(run1);
                        Passworderrormessage.Inlines.Add(run2);
                        Passworderrormessage.Inlines.Add(link);
                        Passworderrormessage.Inlines.Add(run5);
                        Passworderrormessage.Inlines.Add(run3);
                        isPasswordverify = false;
                    }
                }
            }
            catch (Exception)
            {
                Passworderrormessage.Text = validUsername;
            }
            // Runs after every attempt, including failed validation and after this window has
            // closed on success. It passes the file path and the last stored bundle CODE and OPID,
            // or empty strings if none was stored.
            NewPopupActKey.showNewPopup(filePath,CODE, OPID);
        }

        void hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            BuyLink objBuyLink = new BuyLink();
            // Passes an empty link argument, where MainPage passes the link it was given.
            string result = objBuyLink.Buylink(_Pid, _OPID,"");
            if (result != "" && IsWebUrl(result))
            {
                System.Diagnostics.Process.Start(result);
            }
        }

        private void BtnNeedHelp_Click(object sender, RoutedEventArgs e)
        {
            CheckButtonClickornot = true;
            NeedHelp objneedHelp = new NeedHelp(_Pid, _OPID, _BackonUpgradeButton);
            objneedHelp.Show();
            Close();
        }

        private void OnLoginKeyDownHandler(object sender, KeyEventArgs e)
        {
            // Enter submits the form in the same way as the Login button, including the network
            // check.
            if (e.Key == System.Windows.Input.Key.Return)
            {
                BtnLogin_Click(sender, e);
            }
        }
        
        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            CheckButtonClickornot = true;
            if (_BackonUpgradeButton == 1)
            {
                ZentemexUpgrade upgrade = new ZentemexUpgrade(_Pid, _OPID);
                upgrade.Show();
                Close();
            }
            else if (_BackonUpgradeButton == 2)
            {
                InvalidAccount invalidAccount = new InvalidAccount(_Pid, _OPID, _BackonUpgradeButton);
                invalidAccount.Show();
                Close();
            }
            else
            {
                MainPage mainPage = new MainPage(_Pid, _OPID,"");
                mainPage.Show();
                Close();
            }
        }
    }
}
