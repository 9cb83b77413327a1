/*
 * Holds the two ids it was opened with and leads either to LoginPage or to the end of the whole
 * application; BackonUpgradeButton is accepted but not kept.
 */
using System.Windows;

namespace ActKey
{
    /// <summary>
    /// Interaction logic for InvalidAccount.xaml
    /// </summary>
    public partial class InvalidAccount : Window
    {
        private string _Pid = "";
        private string _OPID = "";
        public InvalidAccount(string Pid, string OPID, int BackonUpgradeButton)
        {
            _Pid = Pid;
            _OPID = OPID;
            InitializeComponent();
            // The hook waits for Loaded so that ToolWindowLoaded receives a window that has
            // finished loading.
            Loaded += new RoutedEventHandler(ToolWindow_Loaded);
        }
        void ToolWindow_Loaded(object sender, RoutedEventArgs e)
        {
            MAXIMIZE_MINIMIZE MAXIMIZE_MINIMIZE = new MAXIMIZE_MINIMIZE();
            MAXIMIZE_MINIMIZE.ToolWindowLoaded(this);
        }

        /// <summary>
        /// Opens LoginPage with 2, so that Back there comes here again.
        /// </summary>
        private void BtnLogin_Click(object sender, RoutedEventArgs e)
        {
            LoginPage login = new LoginPage(_Pid, _OPID, 2);
            login.Show();
            // The login page is shown before this window closes, so a window stays open
            // throughout.
            Close();
        }

        private void BtnClosee_Click(object sender, RoutedEventArgs e)
        {
            // Ends the whole application, not just this window.
            Application.Current.Shutdown();
        }
    }
}
