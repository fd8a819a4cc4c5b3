/*
 * Parses and builds HTTP Basic authorization values. The string constructor splits an optional
 * prefix from a Base64 token and decodes the token into user and password at the first colon;
 * EncodedToken reverses this. The default constructor sets the "Basic" prefix, while the parsing
 * one leaves the prefix empty when none is given.
 */
using System;
using Pelrobex.Utils;

namespace Pelrobex.Data.Transform
{
	public class HttpBasicAuthCredentialSerializer
	{
		public const string DEFAULT_PREFIX = "Basic";

		public HttpBasicAuthCredentialSerializer()
		{
			Prefix = DEFAULT_PREFIX;
		}

		public HttpBasicAuthCredentialSerializer(string serializedValue)
		{
			// Null or empty input leaves Prefix, User and Pass all empty.
			if (string.IsNullOrEmpty(serializedValue)) return;

			string encoded = string.Empty;

			// Example: "Basic <token>" gives prefix Basic and that token. A bare token has no
			// prefix, and any parts after the second are ignored.
			var splitValue = serializedValue.Split(' ');
			if (splitValue.Length == 1)
			{
				encoded = splitValue[0];
			}
			else
			{
				Prefix = splitValue[0];
				encoded = splitValue[1];
			}

			string userPass = StringUtils.Base64Decode(encoded);

			int colonAt = userPass.IndexOf(':');

			// With no colon, or a colon at position 0, the whole decoded text goes into User. For
			// example, ":pw" gives User ":pw", while "a:b:c" gives User a and Pass "b:c".
			if (colonAt <= 0)
			{
				User = userPass;
			}
			else
			{
				User = StringUtils.Left(userPass, colonAt);
				Pass = userPass.Substring(colonAt + 1);
			}
		}

		public string Prefix { get; set; } = string.Empty;
		public string User { get; set; } = string.Empty;
		public string Pass { get; set; } = string.Empty;

		/// <summary>
		/// With an empty Pass, a User that already holds a colon is encoded as is; otherwise a
		/// colon is appended before encoding.
		/// </summary>
		public string EncodedToken
		{
			get
			{
				// TrimStart with no characters strips leading whitespace. An empty prefix
				// therefore adds nothing, while "Basic" becomes "Basic " in front of the token.
				string prefix = (Prefix + " ").TrimStart(new char[] { });

				return string.IsNullOrEmpty(Pass) && User.Contains(":")
				  ? prefix + StringUtils.Base64Encode(User)
				  : prefix + (StringUtils.Base64Encode(User + ":" + Pass));
			}
		}
	}

	internal class HttpBasicAuthenticationException : Exception
	{
		public HttpBasicAuthenticationException(string message) : base(message) {}
		public HttpBasicAuthenticationException(string message, Exception inner) : base(message, inner) {}
		protected HttpBasicAuthenticationException(
		  System.Runtime.Serialization.SerializationInfo info,
		  System.Runtime.Serialization.StreamingContext context) : base(info, context) {}
	}
}
