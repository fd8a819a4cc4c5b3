namespace Pelrobex.Connectors45.Sage200
{
	/// <summary>
	/// identifies whether a remote procedure has returned successfully
	/// </summary>
	enum ReplySuccess
	{
		/// <summary>
		/// procedure completed successfully
		/// </summary>
		Success = 0
		/// <summary>
		/// an exception has occurred
		/// </summary>
		, Exception = 1
	};
}
