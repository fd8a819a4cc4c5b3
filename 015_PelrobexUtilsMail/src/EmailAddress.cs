/*
 * Parses and formats single e-mail addresses and semicolon-separated lists of them. The parsing
 * constructor splits a "Name <address>" style string into FriendlyName and Address. The Address
 * setter is the only validation and requires an '@'. ParseEmails and the two
 * CreateDistributionList overloads convert between a ';'-joined string and lists; the list
 * builders leave a trailing separator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Pelrobex.Utils.Mail
{
    public class EmailAddress
    {
        private const char ADDRESS_SEPARATOR = ';';

        private string _address;
        public string FriendlyName
        {
            get;
            set;
        }
        public string Address
        {
            get { return _address; }
            set
            {
                // The only check is for an '@'. A null value throws NullReferenceException, which
                // TryParse counts as a failed parse.
                if (value.IndexOf('@') == -1)
                    throw new FormatException("Email address is invalid");
                _address = value;
            }
        }

        public EmailAddress()
        {
        }

        protected EmailAddress(string emailAddress)
        {
            string addressText = emailAddress.Trim();
            // The first of '[', '<' or '(', searched in that order, opens the address block, and
            // the last character is taken to close it. For example, "Ann <a@b>" gives FriendlyName
            // "Ann" and Address "a@b".
            int blockStart = FindOpenAddressPosition(addressText);
            if (blockStart >= 0)
                FriendlyName = addressText.Substring(0, blockStart).Trim();
            else
                FriendlyName = string.Empty;

            if (blockStart >= 0)
                Address = addressText.Substring(blockStart + 1, addressText.Length - blockStart - 2).Trim(); // remove block delimiters
            else
                Address = addressText;
        }

        /// <summary>
        /// Uses square brackets, so ("Ann", "a@b") gives "Ann [a@b]", which the constructor reads
        /// back because '[' is searched first. With no friendly name, the bare address is returned.
        /// </summary>
        public static string ConstructFormattedAddress(string friendlyName, string email)
        {
            if (string.IsNullOrEmpty(email))
                throw new ArgumentException("Email cannot be null or empty.", nameof(email));

            if (string.IsNullOrEmpty(friendlyName))
                return email;
            else
                return friendlyName + " [" + email + "]";
        }

        public static EmailAddress Parse(string address)
        {
            return new EmailAddress(address);
        }

        public static bool TryParse(string address, out EmailAddress result)
        {
            try
            {
                result = Parse(address);
                return true;
            }
            catch (Exception ex) when (ex is FormatException || ex is NullReferenceException || ex is ArgumentOutOfRangeException)
            {
                result = null;
                return false;
            }
        }

        public static List<EmailAddress> ParseEmails(string addresses)
        {
            var results = new List<EmailAddress>();

            // Empty and whitespace-only segments are skipped, so "a@b; ;c@d;" yields two
            // addresses; one invalid segment throws for the whole call.
            var emailList = addresses.Split(new[] { ADDRESS_SEPARATOR }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < emailList.Length; i++)
            {
                if(!string.IsNullOrEmpty(emailList[i].Trim()))
                    results.Add(new EmailAddress(emailList[i]));
            }

            return results;
        }

        public static string CreateDistributionList(List<string> addresses)
        {
            var sb = new StringBuilder();
            // Each entry is followed by ';', so [a, b] gives "a;b;".
            addresses.ForEach(s => sb.Append(s + ADDRESS_SEPARATOR));
            return sb.ToString();
        }

        public static string CreateDistributionList(List<EmailAddress> addresses)
        {
            var sb = new StringBuilder();
            addresses.ForEach(addr => sb.Append(addr.ToString() + ADDRESS_SEPARATOR));
            return sb.ToString();
        }

        public override string ToString()
        {
            string friendlyName = string.IsNullOrEmpty(FriendlyName) ? string.Empty : FriendlyName + " ";
            // Uses angle brackets when there is a friendly name, as in "Ann <a@b>", and otherwise
            // the bare address.
            return friendlyName + (string.IsNullOrEmpty(friendlyName) ? Address : "<" + Address + ">");
        }

        private int FindOpenAddressPosition(string emailAddress)
        {
            int pos = emailAddress.IndexOf('[');
            if (pos == -1)
                pos = emailAddress.IndexOf('<');
            if (pos == -1)
                pos = emailAddress.IndexOf('(');
            return pos;
        }
    }
}
