using System;
using System.Runtime.InteropServices;

namespace Pelrobex.Log
{
    public class MSMQUtils
    {
        private const string MSMQ_LIB = "Mqrt.dll";

        [DllImport("kernel32", SetLastError = true)]
        private static extern IntPtr LoadLibrary(string lpFileName);

        [DllImport("kernel32.dll")]
        private static extern bool FreeLibrary(IntPtr lib);

        /// <summary>
        /// Off Windows the queues are the file-backed MSMQ stand-in (stubs/MSMQ.Messaging), which
        /// needs neither the runtime library nor the MSMQ service.
        /// </summary>
        public static bool IsStandIn => Environment.OSVersion.Platform != PlatformID.Win32NT;

        /// <summary>
        /// The service counts as installed when its runtime library can be loaded; any load failure
        /// means false. Off Windows the stand-in is always there.
        /// </summary>
        public static bool MSMQInstalled()
        {
            if (IsStandIn)
                return true;
            IntPtr lib = IntPtr.Zero;
            try
            {
                lib = LoadLibrary(MSMQ_LIB);
                return (lib != IntPtr.Zero);
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                // Release the handle on every path so the check leaves no library loaded.
                if (lib != IntPtr.Zero)
                {
                    FreeLibrary(lib);
                }
                lib = IntPtr.Zero;
            }
        }
    }
}
