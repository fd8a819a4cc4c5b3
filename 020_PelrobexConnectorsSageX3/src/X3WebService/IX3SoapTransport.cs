namespace Pelrobex.Connectors.SageX3.X3WebService
{
	/**************************************************************************
 *  The seam between the SOAP envelope/client logic and the transport that
 *  delivers it.
 * ************************************************************************/

	internal interface IX3SoapTransport
	{
		/// <summary>
		/// Returns the raw reply envelope. Transport failures with no reply body surface as
		/// exceptions.
		/// </summary>
		string Send(string envelope);
	}
}
