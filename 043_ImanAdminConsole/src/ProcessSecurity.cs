using System.Security.Principal;

namespace ImanAdminConsole
{
    /// <summary>
    /// Whether the console runs with administrator rights (under Mono: as root).
    /// </summary>
    internal static class ProcessSecurity
    {
        public static bool IsRunAsAdmin()
        {
            using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
            {
                return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
            }
        }
    }
}
