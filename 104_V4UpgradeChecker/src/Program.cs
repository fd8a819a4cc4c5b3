/*
 * Runs formMainForm as the main window until it closes.
 */
using System;
using System.Windows.Forms;

namespace V4UpgradeChecker
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new formMainForm());
        }
    }
}
