/*
 * Window shown after activation that hands off to a follow-up window once it loads. The first
 * Loaded run checks ACINF, then RONE, for the OPID with AST "1"; the first match queues a
 * three-second pause, hides this window and shows the next one, built from the same PID and OPID,
 * while no match leaves this window open.
 */
using System;
using System.Windows;

namespace ActKey
{
    /// <summary>
    /// Interaction logic for Activated_Successfully.xaml
    /// </summary>
    public partial class Activated_Successfully
    {
        private string _OPID = "";
        private string _PID = "";
        public Activated_Successfully(string  PID, string OPID)
        {
            this.InitializeComponent();
            this._OPID = OPID;
            this._PID = PID;
            // Two handlers on Loaded: MainWindowLoaded detaches itself at its start, so the
            // hand-off happens only on the first load, while ToolWindow_Loaded stays attached.
            this.Loaded += this.MainWindowLoaded;
            this.Loaded += this.ToolWindow_Loaded;
        }

        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        private void ToolWindow_Loaded(object sender, RoutedEventArgs e)
        {
            MAXIMIZE_MINIMIZE _MaxMin = new MAXIMIZE_MINIMIZE();
            _MaxMin.ToolWindowLoaded(this);
        }
        private void MainWindowLoaded(object sender, RoutedEventArgs e)
        {
            this.Loaded -= this.MainWindowLoaded;
            SqlLiteDataBase _RoneSQli = new SqlLiteDataBase();
            string  _AST=_RoneSQli.ExecuteScalar("SELECT  AST FROM RONE where OPID ='" + SqlText(_OPID) + "' and AST='1'");

            if (_RoneSQli.ExecuteScalar("SELECT  AST FROM ACINF where OPID ='" + SqlText(_OPID) + "' and AST='1'") == "1")
            {
                ZentemexUpgrade _Zentemex = new ZentemexUpgrade(_PID, _OPID);
                // The callback runs on the new window's dispatcher, which belongs to this window's
                // UI thread because the window was created here, so Thread.Sleep holds that thread
                // for the pause.
                _Zentemex.Dispatcher.BeginInvoke(new System.Threading.SendOrPostCallback((d) => 
                {
                    System.Threading.Thread.Sleep(3000);
                    this.Hide();
                    _Zentemex.Show();
                }), new object[1]);
                // Returning here keeps Link from also opening when both tables report AST "1".
                return;
            }
            if (_AST == "1")
            {
                Link _Link = new Link(_PID,_OPID);
                _Link.Dispatcher.BeginInvoke(new System.Threading.SendOrPostCallback((d) =>
                {
                    System.Threading.Thread.Sleep(3000);
                    this.Hide();
                    _Link.Show();
                }), new object[1]);
            }
        }
    }
}
