/*
 * Holds media-type strings for JSON, XML and SOAP content as compile-time constants, grouped in
 * one internal class so other code in the assembly can refer to them by name.
 */
using System.Data.Common;
using System.Data.SqlClient;
using Pelrobex.Data.DatabaseUtilities;
using Pelrobex.Globalisation;
using Pelrobex.JobDefinition;
using Pelrobex.Log;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;
using Pelrobex.Utils.DataModel;
using RestSharp;
using Pelrobex.Utils.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Pelrobex.Data.Transform
{
    internal class ReadWriteControllerConstants
    {
        public const string CONTENT_JSON = "application/json";
        public const string CONTENT_XML = "application/xml";
        public const string CONTENT_SOAP = "application/soap+xml";
    }
}
