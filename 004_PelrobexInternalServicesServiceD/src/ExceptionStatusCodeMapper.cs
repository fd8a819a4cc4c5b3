/*
 * Turns an exception into an HTTP status code; the arms are tested top to bottom, and a null or
 * unmatched exception gives 500.
 */
using System;
using Pelrobex.InternalServices.Client;
using Pelrobex.Log.Model;

namespace Pelrobex.InternalServices.ServiceDefaults
{
	public static class ExceptionStatusCodeMapper
	{
		public const int DEFAULT_STATUS_CODE = 500;
		public static int Map(Exception exception) =>
			exception switch
			{
				HttpStatusException httpStatusException => (int)httpStatusException.Status,
				ApiClientTimeoutException => 504,
				ApiClientException => 502,
				_ => DEFAULT_STATUS_CODE
			};
	}
}
