namespace Pelrobex.Connectors.SageX3
{
	using System;

	/// <summary>
	/// Names one web-service publication and whether it is an object service or a sub-program. Its
	/// string form, e.g. "OBJ:BPC" or "SUB:ZRLMPLEX", is the import id in the metadata document and
	/// the import type option of a transform.
	/// </summary>
	internal class WebServiceDescriptor
	{
		private const string OBJECT_SERVICE = "OBJ";
		private const string SUBPROGRAM = "SUB";
		private const char SEPARATOR = ':';

		public string WebservicePublication { get; set; }

		public bool IsObjectService { get; set; }

		public static WebServiceDescriptor Parse(string descriptor)
		{
			int separator = descriptor == null ? -1 : descriptor.IndexOf(SEPARATOR);
			string kind = separator < 0 ? null : descriptor.Substring(0, separator);

			if ((kind != OBJECT_SERVICE && kind != SUBPROGRAM) || separator == descriptor.Length - 1)
			{
				throw new SageX3ImportException(string.Format(SageX3Rsrc.META_SERVICE_PARSE_ERROR, descriptor));
			}

			return new WebServiceDescriptor
			{
				WebservicePublication = descriptor.Substring(separator + 1),
				IsObjectService = kind == OBJECT_SERVICE
			};
		}

		public override string ToString()
		{
			return (IsObjectService ? OBJECT_SERVICE : SUBPROGRAM) + SEPARATOR + WebservicePublication;
		}
	}
}
