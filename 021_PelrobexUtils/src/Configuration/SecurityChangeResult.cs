/*
 * Holds one message from a configuration step together with its status, which defaults to Success.
 * StatusFormatted turns the status into text through the resource enum converter.
 */
using Pelrobex.Resources;

namespace Pelrobex.Utils.Configuration
{
	public class SecurityChangeResult
	{
		public SecurityChangeResult()
		{
			ChangeResultStatus = SecurityChangeResultStatus.Success;
		}

		public SecurityChangeResultStatus ChangeResultStatus { get; set; }
		public string StatusFormatted { get { return ResourceEnumConverter.ConvertToString(ChangeResultStatus); } }
		public string Message { get; set; }
	}
}
