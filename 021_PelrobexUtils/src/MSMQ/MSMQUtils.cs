/*
 * Reports whether the Message Queuing runtime library can be loaded, and uses that as the test for
 * whether MSMQ is installed.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Pelrobex.Utils;
using Pelrobex.Utils.Security;

namespace Pelrobex.Utils.MSMQ
{
    public class MSMQUtils
    {
        private const string MSMQ_LIB = "Mqrt.dll";
        private const WELL_KNOWN_SID_TYPE EVERYONE_SID = WELL_KNOWN_SID_TYPE.WinWorldSid;

        [DllImport("kernel32", SetLastError = true)]
        private static extern IntPtr LoadLibrary(string lpFileName);
        [DllImport("kernel32.dll")]
        private static extern bool FreeLibrary(IntPtr lib);
        public static bool MSMQInstalled()
        {
            // Mqrt.dll is loaded only to test it: a non-zero handle gives true. The finally block
            // frees that handle so the library does not stay loaded. Any exception gives false.
            IntPtr h = IntPtr.Zero;
            try
            {
                h = LoadLibrary(MSMQ_LIB);
                return (h != IntPtr.Zero);
            }
            catch (System.Exception)
            {
                return false;
            }
            finally
            {
                if (h != IntPtr.Zero)
                    FreeLibrary(h);
                h = IntPtr.Zero;
            }
        }

    }
}
