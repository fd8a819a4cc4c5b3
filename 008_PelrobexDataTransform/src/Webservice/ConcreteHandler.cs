namespace Pelrobex.Data.Transform.Webservice
{
	using System.Net;

	using Pelrobex.Utils;
	using Pelrobex.Utils.Entities;
	using Pelrobex.Utils.Net;

	/// <summary>
	/// Exececution handler that shall be used by the the Webservice Connector.
	/// </summary>
	internal class ConcreteHandler : IHttpExecuteHandler
	{
		public IHttpExecuteHandler NextHandler { get; set; }

		/// <summary>
		/// Last handler in the execute chain. It makes the call and wraps WebException in
		/// WebserviceException, so handlers above it catch a single type.
		/// </summary>
		public IResponse<W> OnRequest<R, W>(ResettableHttpRequest<R, W> request)
		{
			try
			{
				return request.GetResponse();
			}
			catch (WebException e)
			{
				throw new WebserviceException<W>(e);
			}
		}
	}
}
