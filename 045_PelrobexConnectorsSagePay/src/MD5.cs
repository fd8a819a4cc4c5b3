using System.Text;

namespace Pelrobex.Utils.Cryptography
{
	/// <summary>
	/// Signs reporting requests (XmlMessage): the MD5 hash of a string as lower-case hex.
	/// </summary>
	internal static class MD5
	{
		public static string HashString(string value)
		{
			using (var md5 = System.Security.Cryptography.MD5.Create())
			{
				var hex = new StringBuilder();
				foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(value)))
					hex.Append(b.ToString("x2"));
				return hex.ToString();
			}
		}
	}
}
