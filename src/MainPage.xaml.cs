/*
 * Opening window with Buy Now and login buttons. Buy Now calls BuyLink with the PID, OPID and the
 * stored link, and the login button replaces this window with LoginPage.
 */
using System.Windows.Controls;

using System.Windows;

namespace ActKey
{
    public partial class MainPage : Window
    {
        string PID = "";
        string _OPID = "";
        string Bylink = "";
        BuyLink objBuyLink = new BuyLink();

        public MainPage(string APPPID, string OPID, string bylink)
        {
            PID = APPPID;
            _OPID = OPID;
            Bylink = bylink;
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(ToolWindow_Loaded);
        }
        void ToolWindow_Loaded(object sender, RoutedEventArgs e)
        {
            MAXIMIZE_MINIMIZE  obj = new MAXIMIZE_MINIMIZE();
            obj.ToolWindowLoaded(this);
        }
        //Buy button click event

        private void BtnBuyNow_Click(object sender, RoutedEventArgs e)
        {
            objBuyLink.Buylink(PID, _OPID, Bylink);
        }

        private void BtnZentemexONELogin_Click(object sender, RoutedEventArgs e)
        {
            // Back target 0 makes Back on LoginPage open a new MainPage, which is given an empty
            // buy link.
            LoginPage login = new LoginPage(PID, _OPID, 0);
            login.Show();
            Close();
        }
    }
}
