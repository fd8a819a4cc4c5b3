// Stand-in for SKM.V3.Methods.MachineCodeProvider (Cryptolens.Licensing, not served): the code that names
// this machine to the licence server, here a SHA-256 of the version and the machine name.
using System;
using System.Security.Cryptography;
using System.Text;

namespace SKM.V3.Methods
{
    public static class MachineCodeProvider
    {
        public static string GetMachineCode(int version)
        {
            using (SHA256 sha = SHA256.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(version + ":" + Environment.MachineName));
                return BitConverter.ToString(hash).Replace("-", string.Empty);
            }
        }
    }
}
