/*
 * Acts as the last pager in a paging chain: it sends the page through the supplied delegate and
 * returns the response. It leaves the request URI, the body and the end-of-request flag exactly as
 * they came in, so other pagers decide when paging stops.
 */
using Newtonsoft.Json.Linq;
using Pelrobex.Utils;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.Net;
using Pelrobex.Utils.OM;
using Pelrobex.Utils.Xml;
using System.Collections.Generic;

namespace Pelrobex.Data.Transform.Webservice
{
	internal class ConcretePageHandler : IPagingHandler
	{
		#region IPagingHandler Implementation

		public IPagingHandler NextHandler { get; set; }

		public void Initialise(PagingSettings pagingSettings, WebserviceBehaviour webserviceBehaviour)
		{
		}

		public bool DeferEOFToReader
		{
			get { return false; }
		}

		public IResponse<T> PageRequest<T>(ref string requestUri, ref string body, ref bool endOfRequest, Dictionary<string, string> headers, PageRequestHandler<T> pageHandler)
		{
			return pageHandler(requestUri, body, headers);
		}

		#endregion
	}
}
