using System;
using System.Diagnostics;
using System.IO;

namespace ActKey
{
    /// <summary>
    /// Starts the popup program that offers the products of a bundle.
    /// </summary>
    public class NewPopupActKey
    {
        /// <summary>
        /// Starts the program at path with CODE and OPID when CODE is not empty and the program
        /// exists. It never throws: callers run it after every attempt, outside their try.
        /// </summary>
        public static void showNewPopup(string path, string CODE, string OPID)
        {
            try
            {
                if (!string.IsNullOrEmpty(CODE) && File.Exists(path))
                {
                    Process.Start(new ProcessStartInfo(path, CODE + " " + OPID) { UseShellExecute = false });
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
