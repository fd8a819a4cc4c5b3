/*
 * Holds a username and password and turns them into and out of one string joined by ":::".
 */
namespace Pelrobex.Utils.Entities
{
    public class Credentials
    {
        const string CREDENTIAL_SPLIT = ":::";

        public Credentials()
        {
            
        }

        public Credentials(string serializedStr)
        {
            if (string.IsNullOrEmpty(serializedStr))
                return;

            // Only the first separator splits, so "bob:::a:::b" gives Username "bob" and Password
            // "a:::b". Without a separator, both stay null.
            var ix = serializedStr.IndexOf(CREDENTIAL_SPLIT);
            if (ix >= 0)
            {
                Username = StringUtils.Left(serializedStr, ix);
                Password = serializedStr.Substring(ix + CREDENTIAL_SPLIT.Length);
            }
        }

        public string Username { get; set; }
        public string Password { get; set; }
        public override string ToString()
        {
            return Username + CREDENTIAL_SPLIT + Password;
        }
    }
}
