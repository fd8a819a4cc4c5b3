/*
 * Starts the Windows Forms message loop with a TesterForm as its main window.
 */
using System;
using System.Windows.Forms;

namespace ConnectorAssemblyTester
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new TesterForm());
        }
    }
}
