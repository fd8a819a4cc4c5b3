using System.Collections.Generic;

using Pelrobex.Utils.Entities;
using Pelrobex.Utils.Net;

namespace Pelrobex.Data.Transform.Webservice
{
	/// <summary>
	/// Http paging handler that determines some of the EOF behaviour based upon an
	/// error code.
	/// </summary>
	internal class ErrorCodePaging : IPagingHandler
	{
		/// <summary>
		/// HTTP status code that marks the end of the pages.
		/// </summary>
		private int _errorCode;

		public void Initialise(PagingSettings pagingSettings, WebserviceBehaviour webserviceBehaviour)
		{
			_errorCode = pagingSettings.EndOfRequestStatusCode;
		}

		public IPagingHandler NextHandler { get; set; }

		public bool DeferEOFToReader
		{
			get { return false; }
		}

		public IResponse<T> PageRequest<T>(ref string requestUri, ref string body, ref bool endOfRequest, Dictionary<string, string> headers, PageRequestHandler<T> pageHandler)
		{
			string saveReqUri = string.Empty;
			string saveBody = string.Empty;

			// The response returned to the caller is always this first one. The look-ahead below
			// only decides the end flag.
			IResponse<T> resp = ExecuteRequest(ref requestUri, ref body, ref endOfRequest, headers, pageHandler);
			if (endOfRequest) //don't bother with read ahead - we are at EOF
			{
				return resp;
			}

			// The URI and body are saved so that the look-ahead request can advance them without
			// moving the caller's position.
			saveReqUri = requestUri;
			saveBody = body;
			try
			{
				//note: this will throw an exception if requestUri is now invalid, but that's
				//fine - if the next request in the Uri chain fails we are alreay at the end
				//of the request
				//ie this always does a check up front for the next request. if it
				//throws an exception we are at the end of the correct data already,
				//otherwise we carry on.
				// The look-ahead response is discarded. Only its status counts: if it returned the
				// configured code, endOfRequest is now true and the caller stops after this page.
				endOfRequest = IsExpectedException(ExecuteRequest(ref requestUri, ref body, ref endOfRequest, headers, pageHandler));
				return resp;
			}
			catch
			{
				endOfRequest = true;
				return resp;
			}
			finally
			{
				//restore Uri and body for next request
				requestUri = saveReqUri;
				body = saveBody;
			}
		}

		private IResponse<T> ExecuteRequest<T>(ref string requestUri, ref string body, ref bool endOfRequest, Dictionary<string, string> headers, PageRequestHandler<T> pageHandler)
		{
			try
			{
				IResponse<T> response = NextHandler.PageRequest(ref requestUri, ref body, ref endOfRequest, headers, pageHandler);
				// A response that completes with the configured status also counts as the end, and so
				// does the end from a pager that decides it; one that leaves the end to the reader
				// leaves the flag as it came in.
				endOfRequest = IsExpectedException(response) || endOfRequest && !NextHandler.DeferEOFToReader;
				return response;
			}
			catch (WebserviceException<T> we) //result of expected client error code, treat as EOF request
			{
				// Error responses with any other status are rethrown unchanged.
				if (we.Response != null && IsExpectedException(we.Response))
				{
					endOfRequest = true;
					return we.Response;
				}
				else
				{
					throw;
				}
			}
		}

		private bool IsExpectedException<T>(IResponse<T> response)
		{
			return (int)response.StatusCode == _errorCode;
		}
	}
}
