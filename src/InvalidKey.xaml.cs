/*
 * Keeps the two ids and BackonUpgradeButton, so that Try again can hand them unchanged to a new
 * Key window, and ends the whole application on its close button.
 */
using System.Windows;

namespace ActKey
{
    /// <summary>
    /// Interaction logic for InvalidKey.xaml
    /// </summary>
    public partial class InvalidKey : Window
    {
        private string _Pid = "";
        private string _OPID = "";
        int _BackonUpgradeButton = 0;
        public InvalidKey(string Pid, string OPID, int BackonUpgradeButton)
        {
            _Pid = Pid;
            _OPID = OPID;
            // Kept only to pass on to Key, so the value given to the first Key window is the one a
            // retry gets.
            _BackonUpgradeButton = BackonUpgradeButton;
            InitializeComponent();
            Loaded += new RoutedEventHandler(ToolWindow_Loaded);
        }
        void ToolWindow_Loaded(object sender, RoutedEventArgs e)
        {
            MAXIMIZE_MINIMIZE MAXIMIZE_MINIMIZE = new MAXIMIZE_MINIMIZE();
            MAXIMIZE_MINIMIZE.ToolWindowLoaded(this);
        }

        private void BtnTryAgain_Click(object sender, RoutedEventArgs e)
        {
            Key key = new Key(_Pid, _OPID, _BackonUpgradeButton);
            key.Show();
            // The Key window is shown before this one closes, so a window stays open throughout.
            Close();
        }

        private void BtnClosee_Click(object sender, RoutedEventArgs e)
        {
            Application.Current.Shutdown();
        }
    }
}
