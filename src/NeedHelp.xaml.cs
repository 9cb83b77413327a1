/*
 * Help window opened from LoginPage, keeping LoginPage's PID, OPID and back target. It can open
 * the Key window, open the support page in the browser, or go back to a new LoginPage. Both Key
 * and Back pass the three values on and close this window; the support button leaves it open.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ActKey
{
    /// <summary>
    /// Interaction logic for NeedHelp.xaml
    /// </summary>
    public partial class NeedHelp : Window
    {
        int _BackonUpgradeButton;
        string _Pid = "";
        string _OPID = "";

        public NeedHelp(string Pid, string OPID, int BackonUpgradeButton)
        {
            _Pid = Pid;
            _OPID = OPID;
            _BackonUpgradeButton = BackonUpgradeButton;
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(ToolWindow_Loaded);
        }
        void ToolWindow_Loaded(object sender, RoutedEventArgs e)
        {
            MAXIMIZE_MINIMIZE obj = new MAXIMIZE_MINIMIZE();
            obj.ToolWindowLoaded(this);
        }

        private void BtnKey_Click(object sender, RoutedEventArgs e)
        {
            Key key = new Key(_Pid, _OPID, _BackonUpgradeButton);
            key.Show();
            Close();
        }

        private void BtnCustomer_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A failure to start the browser is ignored, and the window stays as it was.
                System.Diagnostics.Process.Start("https://www.cytavo.com/support");
            }
            catch (Exception)
            {

            }
        }

        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            // Passing the back target through unchanged keeps Back on the new LoginPage going
            // where it went before.
            LoginPage login = new LoginPage(_Pid, _OPID, _BackonUpgradeButton);
            login.Show();
            Close();
        }
    }
}
