/*
 * Window that Key opens when activation returns code "3". It sets itself up through
 * MAXIMIZE_MINIMIZE once loaded, and its close button shuts down the whole application instead of
 * only this window.
 */
using System.Windows;
using System.Windows.Controls;


namespace ActKey
{
    /// <summary>
    /// Interaction logic for limitexceeded.xaml
    /// </summary>
    public partial class limitExceeded : Window
    {
        public limitExceeded()
        {
            InitializeComponent();
           
            Loaded += new RoutedEventHandler(ToolWindow_Loaded);
        }
        void ToolWindow_Loaded(object sender, RoutedEventArgs e)
        {
            MAXIMIZE_MINIMIZE MAXIMIZE_MINIMIZE = new MAXIMIZE_MINIMIZE();
            MAXIMIZE_MINIMIZE.ToolWindowLoaded(this);
        }


        private void BtnClosee_Click(object sender, RoutedEventArgs e)
        {
            Application.Current.Shutdown();
        }
    }
}
