using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Pelrobex.Utils.Mail
{
    /// <summary>
    /// This class provides utility methods for dealing with email addresses.
    /// </summary>
    public class EmailAddress
    {
        private const char ADDRESS_SEPARATOR = ';';
        private string _address;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public EmailAddress()
        {
        }

        /// <summary>
        /// Protected constructor for the parse method.
        /// </summary>
        /// <param name="emailAddress"></param>
        protected EmailAddress(string emailAddress)
        {
            // The name is the text before the bracket, and the address is the text after it with
            // the last character dropped as the closing bracket. For "Name <x@y>", '<' is at index
            // 5, and the address is Substring(6, 10 - 5 - 2 = 3), which gives "x@y".
            string address = emailAddress.Trim();
            int pos = FindOpenAddressPosition(address);
            if (pos >= 0)
            {
                FriendlyName = address.Substring(0, pos).Trim();
            }
            if (pos >= 0)
            {
                // Math.Max keeps the length from going negative when the bracket is the last
                // character, e.g. "Name <" yields an empty address, which then fails the '@'
                // check.
                Address = address.Substring(pos + 1, Math.Max(0, address.Length - pos - 2)).Trim();
            }
            else
            {
                // With no bracket, the whole trimmed string is the address and FriendlyName stays
                // null.
                Address = address;
            }
        }
        
        /// <summary>
        /// Gets or sets the friendly name for this instance.
        /// </summary>
        public string FriendlyName { get; set; }

        /// <summary>
        /// Gets or sets the email address for this instance.
        /// </summary>
        public string Address
        {
            get { return _address; }
            set
            {
                // The only check is for an '@'. A null value throws NullReferenceException here
                // instead of FormatException.
                if (value.IndexOf('@') == -1)
                {
                    throw new FormatException("Email address is invalid");
                }
                _address = value;
            }
        }

        /// <summary>
        /// Serves as a utility method to combine a friendly name with the email address.
        /// </summary>
        /// <param name="friendlyName"></param>
        /// <param name="email"></param>
        /// <returns></returns>
        public static string ConstructFormattedAddress(string friendlyName, string email)
        {
            if (string.IsNullOrEmpty(email))
            {
                throw new ArgumentException("Email cannot be null or empty.", "email");
            }
            if (string.IsNullOrEmpty(friendlyName))
            {
                return email;
            }
            else
            {
                // Square brackets are the first kind FindOpenAddressPosition looks for, so this
                // output parses back into the same name and address.
                return friendlyName + " [" + email + "]";
            }
        }

        /// <summary>
        /// Determines if the given address is a valid email address.
        /// </summary>
        /// <param name="address">The address to parse.</param>
        /// <returns>True if the given address is valid.</returns>
        public static EmailAddress Parse(string address)
        {
            return new EmailAddress(address);
        }

        /// <summary>
        /// Attempts to parse the given email.
        /// </summary>
        /// <param name="address">The email address to parse</param>
        /// <param name="result">An EmailAddress instance is returned. If the trys returns false, this parameter maybe set to null.</param>
        /// <returns>True if the parse attempt worked.</returns>
        public static bool TryParse(string address, out EmailAddress result)
        {
            try
            {
                result = EmailAddress.Parse(address);
                return true;
            }
            catch (FormatException)
            {
                result = null;
                return false;
            }

        }

        /// <summary>
        /// Parses a single address or an email distribution string.
        /// </summary>
        /// <param name="addresses">A semi colon delimited list of addresses.</param>
        /// <returns></returns>
        public static List<EmailAddress> ParseEmails(string addresses)
        {
            List<EmailAddress> addressList = new List<EmailAddress>();

            // Empty entries between separators are dropped, and entries holding only whitespace
            // are skipped below, e.g. "x@y; ;z@y;" yields two addresses.
            string[] destinations = addresses.Split(new[] { ADDRESS_SEPARATOR }, StringSplitOptions.RemoveEmptyEntries);

            for (int loop = 0; loop < destinations.Length; loop++)
            {
                if (!string.IsNullOrEmpty(destinations[loop].Trim()))
                {
                    // One entry without an '@' throws FormatException for the whole list.
                    addressList.Add(new EmailAddress(destinations[loop]));
                }
            }
            return addressList;
        }

        /// <summary>
        /// Creates a semicolon separated distribution list of email addresses.
        /// </summary>
        /// <param name="addresses">A list of email addresses.</param>
        /// <returns>A semicolon separated list of email addresses.</returns>
        public static string CreateDistributionList(List<string> addresses)
        {
            var sb = new StringBuilder();
            // Every entry, including the last, is followed by ';'. ParseEmails drops the resulting
            // empty entry.
            addresses.ForEach(s => sb.Append(s + ";"));
            return sb.ToString();
        }

        /// <summary>
        /// Creates a semicolon separated distribution list of email addresses.
        /// </summary>
        /// <param name="addresses">A list of email addresses.</param>
        /// <returns>A semicolon separated list of email addresses.</returns>
        public static string CreateDistributionList(List<EmailAddress> addresses)
        {
            var sb = new StringBuilder();
            addresses.ForEach(addr => sb.Append(addr.ToString() + ";"));
            return sb.ToString();
        }

        /// <summary>
        /// Creates a string representation of the given address with the friendly name.
        /// </summary>
        public override string ToString()
        {
            string ret = string.IsNullOrEmpty(FriendlyName) ? string.Empty : FriendlyName + " ";
            // Gives "Name <x@y>" when a friendly name is present, otherwise just the address.
            ret += (string.IsNullOrEmpty(ret) ? Address : "<" + Address + ">" );
            return ret;
        }

        /// <summary>
        /// Finds the start of the address location in an email address string.
        /// </summary>
        /// <param name="emailAddress">The email address to search.</param>
        /// <returns>The position of the address. This value is zero based.</returns>
        private int FindOpenAddressPosition(string emailAddress)
        {
            // '[' is looked for first, then '<', then '('. A kind found earlier in this order wins
            // even if another bracket appears earlier in the string.
            int pos = emailAddress.IndexOf('[');
            if (pos == -1)
            {
                pos = emailAddress.IndexOf('<');
            }
            if (pos == -1)
            {
                pos = emailAddress.IndexOf('(');
            }
            return pos;
        }
    }
}
