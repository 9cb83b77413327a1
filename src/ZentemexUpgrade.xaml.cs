using System;
using System.Windows;

namespace ActKey
{
    /// <summary>
    /// Interaction logic for ZentemexUpgrade.xaml
    /// </summary>
    public partial class ZentemexUpgrade : Window
    {
        private string _Pid = "";
        private string _OPID = "";
        /// <summary>
        /// Set only by Log in, so that closing this window to show the login page does not
        /// shut the application down.
        /// </summary>
        private Boolean CheckButtonClickornot;
        public ZentemexUpgrade(string Pid, string OPID)
        {
            _Pid = Pid;
            _OPID = OPID;
            InitializeComponent();
            Loaded += new RoutedEventHandler(ToolWindow_Loaded);
        }
        /// <summary>
        /// Any close not started by Log in ends the whole application.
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

        private void BtnUpgrade_Click(object sender, RoutedEventArgs e)
        {
            BuyLink objBuyLink = new BuyLink();
            objBuyLink.Buylink(_Pid, _OPID, "");
        }

        /// <summary>
        /// Opens LoginPage with 1, so that Back there comes here again.
        /// </summary>
        private void BtnLogin_Click(object sender, RoutedEventArgs e)
        {
            CheckButtonClickornot = true;
            LoginPage login = new LoginPage(_Pid, _OPID, 1);
            login.Show();
            Close();
        }

        private void BtnClosee_Click(object sender, RoutedEventArgs e)
        {
            Application.Current.Shutdown();
        }
    }
}
