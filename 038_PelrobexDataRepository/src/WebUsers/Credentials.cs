/*
 * Packs a username and password into one ':::'-separated string through ToString, and splits such
 * a string back apart through the string constructor.
 */
using System;
using Pelrobex.Utils;

namespace Pelrobex.Data.Repository.WebUsers
{
    public class Credentials
    {
        private const string CREDENTIAL_SPLIT = ":::";

        public Credentials() {}
        
        public Credentials(string serializedStr)
        {
            if (string.IsNullOrEmpty(serializedStr)) return;
            // The split happens at the first separator, so "ann:::a:::b" gives Username "ann" and
            // Password "a:::b". Null, empty or separator-free input leaves both properties null.
            var splitIndex = serializedStr.IndexOf(CREDENTIAL_SPLIT, StringComparison.Ordinal);
            if(splitIndex < 0) return;
            Username = StringUtils.Left(serializedStr, splitIndex);
            Password = serializedStr.Substring(splitIndex + CREDENTIAL_SPLIT.Length);
        }

        public string Username { get; set; }
        public string Password { get; set; }

        public override string ToString() => Username + CREDENTIAL_SPLIT + Password;
    }
}
