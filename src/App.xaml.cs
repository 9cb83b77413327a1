using System.Windows;

namespace ActKey
{
    /// <summary>
    /// The start: ActKey.exe PID OPID [bylink] opens MainPage.
    /// </summary>
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            if (e.Args.Length < 2)
            {
                Shutdown();
                return;
            }
            MainPage mainPage = new MainPage(e.Args[0], e.Args[1], e.Args.Length > 2 ? e.Args[2] : "");
            mainPage.Show();
        }
    }
}
