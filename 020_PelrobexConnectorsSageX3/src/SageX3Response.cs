namespace Pelrobex.Connectors.SageX3
{
	using System.ComponentModel;

	/// <summary>
	/// The status of an X3 web-service result.
	/// </summary>
	internal enum SageX3ResponseCode
	{
		Failure = 0,
		Success = 1
	}

	/// <summary>
	/// The type of a message in an X3 web-service result; its display text comes from SageX3Rsrc.
	/// </summary>
	[TypeConverter(typeof(SageX3ResourceConverter))]
	internal enum SageX3ResponseMessage
	{
		Information = 1,
		Warning = 2,
		Error = 3
	}
}
