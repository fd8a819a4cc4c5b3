/*
 * Picks the first ODBC driver name from a probe list that has a key under ODBCINST.INI in
 * HKEY_LOCAL_MACHINE and whose Driver value names an existing file. The list order sets the
 * priority. If none qualifies, it throws NotSupportedException listing every probed name.
 */
using Microsoft.Win32;
using Pelrobex.Utils.Model;
using System;
using System.IO;
using System.Linq;

namespace Pelrobex.Utils.Windows.Implementation
{
    public class WindowsDatabaseDriverProvider : IDatabaseDriverProvider
    {
        const string REG_KEY = @"SOFTWARE\ODBC\ODBCINST.INI";
        const string DRIVER_VALUE = "Driver";

        public string DetermineSqlDriver(string[] driverProbelist)
        {
            foreach (var driver in driverProbelist)
            {
                var fullKeyPath = $@"{REG_KEY}\{driver}";
                var regKey = Registry.LocalMachine.OpenSubKey(fullKeyPath, false);
                // A missing or non-string Driver value becomes null, and File.Exists(null) is
                // false, so that driver is skipped.
                if (regKey != null && File.Exists(regKey.GetValue(DRIVER_VALUE) as string))
                {
                    return driver;
                }
            }
            throw new NotSupportedException(string.Format(WindowsImplementationRsrc.SQL_DRIVER_COULD_NOT_FIND_SUPPORTED_VERSION, string.Join(", ", driverProbelist)));
        }
    }
}
