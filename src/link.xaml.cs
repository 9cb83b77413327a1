/*
 * Shows the linked account's email and expiry date for an OPID and lets the user unlink the
 * device. Both values come from the local RONE table, with ACINF used when RONE yields an empty
 * string or "0". Unlinking goes through a confirmation popup, then calls ActivatAccountPrim and
 * opens the login page. Every other way of closing shuts down the whole application, through
 * OnClosing and the CheckButtonClickornot flag.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using System.IO;
using Newtonsoft.Json;

namespace ActKey
{
    /// <summary>
    /// Interaction logic for link.xaml
    /// </summary>
    public partial class Link : Window
    {
        Request_Response_Webservice req_res = new Request_Response_Webservice();
        private string _Pid = "";
        private string _OPID = "";
        private SqlLiteDataBase _database = new SqlLiteDataBase();
        /// <summary>
        /// Stays false until unlinkDevice sets it just before closing, so that close keeps the
        /// application running for the login page.
        /// </summary>
        private Boolean CheckButtonClickornot;
        public Link(string Pid, string OPID)
        {
            _Pid = Pid;
            _OPID = OPID;
            InitializeComponent();
            // BindDate runs after InitializeComponent because it fills the UserName and Date
            // controls created there.
            BindDate();
            Loaded += new RoutedEventHandler(ToolWindow_Loaded);
        }
        private void closeButton_Click(object sender, RoutedEventArgs e)
        {
            base.Close();
        }
        /// <summary>
        /// Shuts down the application on every close except the one started by unlinkDevice; the
        /// close is never cancelled.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            if (CheckButtonClickornot != true)
            {
                Application.Current.Shutdown();
            }
        }
        void ToolWindow_Loaded(object sender, RoutedEventArgs e)
        {
            MAXIMIZE_MINIMIZE MAXIMIZE_MINIMIZE = new MAXIMIZE_MINIMIZE();
            MAXIMIZE_MINIMIZE.ToolWindowLoaded(this);
        }

        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Each lookup tries RONE first and falls back to ACINF when the result is "" or "0". An
        /// exception is swallowed: any label not yet filled keeps its content, and the PRIME
        /// message is skipped.
        /// </summary>
        public void BindDate()
        {
            try
            {
                string EML = _database.ExecuteScalar(@"select CAST(EML AS VARCHAR(255)) AS EML from RONE where OPID = '" + SqlText(_OPID) + "'");
                if (EML == "" || EML == "0")
                {
                    EML = _database.ExecuteScalar(@"select CAST(EML AS VARCHAR(255)) AS EML from ACINF where OPID = '" + SqlText(_OPID) + "'");
                }
                UserName.Content = EML;

                string EXDT = _database.ExecuteScalar(@"select CAST(EXDT AS VARCHAR(255)) EXDT from RONE where OPID = '" + SqlText(_OPID) + "'");               
                if (EXDT == "" || EXDT == "0")
                {
                     EXDT = _database.ExecuteScalar(@"select CAST(EXDT AS VARCHAR(255)) EXDT from ACINF where OPID = '" + SqlText(_OPID) + "'");
                }
                Date.Content = EXDT;                
                SendMessageToexe Send = new SendMessageToexe();
                Send.SendMessagemio("", _OPID, "PRIME");
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Deactivates this device and returns to the login page. It reads the first row of RONE
        /// for the OPID and falls back to ACINF when RONE has no row or an empty value.
        /// </summary>
        public void unlinkDevice()
        {

            SqlLiteDataBase cliDao = new SqlLiteDataBase();
            DataTable Lic = cliDao.GetDataTable(@"select * from RONE where OPID = '" + SqlText(_OPID) + "'");
            DataTable Activat = cliDao.GetDataTable(@"select * from ACINF where OPID = '" + SqlText(_OPID) + "'");

            string Path = cliDao.ExecuteScalar(@"SELECT  CAST(PATH AS VARCHAR(255)) AS PATH FROM ACINF where  OPID = '" + SqlText(_OPID) + "'");
            string EML = "", PWD = "";
            EML = Lic.Rows.Count > 0 ? Convert.ToString(Lic.Rows[0]["EML"]) : "";
            if (EML == "")
            {
                EML = Convert.ToString(Activat.Rows[0]["EML"]);
            }

            PWD = Lic.Rows.Count > 0 ? Convert.ToString(Lic.Rows[0]["PWD"]) : "";
            if (PWD == "")
            {
                PWD = Convert.ToString(Activat.Rows[0]["PWD"]);
            }
            Account_Activat AA = new Account_Activat();
            // Passes "0" as the last argument where Key.EnterKey passes "1" on activation; the
            // returned code is not checked, so the login page opens whatever it is.
            AA.ActivatAccountPrim(EML, PWD, _OPID, _Pid,"0");

            SendMessageToexe Send = new SendMessageToexe();
            Send.SendMessagemio("", _OPID, "PRIME");
            // Set before base.Close so OnClosing does not shut down the application before LP is
            // shown.
            CheckButtonClickornot = true;
            LoginPage LP = new LoginPage(_Pid, _OPID, 0);
            base.Close();
            LP.Show();
            LP.WindowState = WindowState.Normal;
            LP.Activate();
        }
        private void BtnUnLink_Click(object sender, RoutedEventArgs e)
        {
            // Only opens the confirmation popup; BtnYes_Click does the unlinking and BtnNo_Click
            // closes it.
            MyPopup.IsOpen = true;
        }
        private void BtnClosee_Click(object sender, RoutedEventArgs e)
        {
            Application.Current.Shutdown();
        }

        private void BtnNo_Click(object sender, RoutedEventArgs e)
        {
            MyPopup.IsOpen = false;
        }

        private void BtnYes_Click(object sender, RoutedEventArgs e)
        {
            unlinkDevice();
        }
    }
}
