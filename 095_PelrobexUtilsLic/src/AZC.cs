// AZC is not in the tree. It turns the code's hidden strings (the encoded argument of GetAzKey, a part of
// the licensing service's address) and the key of the local licence file (RKeyPd) into plain text. No
// decoder is written here: both members refuse with NotSupportedException, which the callers meet as an
// unavailable licensing service or an unreadable licence file.
using System;

namespace Pelrobex.Utils.Lic
{
    internal static class AZC
    {
        public static string GetAzKey(string encoded)
        {
            throw new NotSupportedException("The hidden licensing strings are not available in this build.");
        }

        public static string RKeyPd()
        {
            throw new NotSupportedException("The licence file key is not available in this build.");
        }
    }
}
