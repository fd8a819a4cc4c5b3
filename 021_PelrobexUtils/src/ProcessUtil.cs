/*
 * Adds extension methods on Process: one starts a command through the shell and waits for it to
 * exit, the other starts it directly under another account.
 */
using System.Diagnostics;
using Pelrobex.Utils.Security;
using System.Security;

namespace Pelrobex.Utils
{
    public static class ProcessUtil
    {
        public static void ShellExecuteStartAndWait(this Process process, string command)
        {
            var info = new ProcessStartInfo(command);
            info.UseShellExecute = true;

            process.StartInfo = info;
            // Start returns false when the shell hands the command to a process that is already
            // running, and then there is nothing to wait for.
            if (process.Start())
            {
                process.WaitForExit();
            }
        }

        public static void StartWithCredentials(this Process process, string command, string user, SecureString password)
        {
            process.StartWithCredentials(new ProcessStartInfo(command), user, password);
        }

        public static void StartWithCredentials(this Process process, ProcessStartInfo info, string user, SecureString password)
        {
            UserIdentity userIdentity = UserIdentity.Parse(user);

            // A UPN-form user sets only UserName and leaves Domain unset; any other form is split
            // into user name and domain.
            if (userIdentity.IsUPN)
            {
                info.UserName = userIdentity.UserName;
            }
            else
            {
                info.UserName = userIdentity.UserName;
                info.Domain = userIdentity.Domain;
            }
            
            // Starting under other credentials requires UseShellExecute to be false; this method
            // does not wait for the process to exit.
            info.UseShellExecute = false;
            info.Password = password;

            process.StartInfo = info;
            process.Start();
        }
    }
}
