/*
 * Gathers the connector's identifying strings in one place: its type name, the names of the
 * methods it supports, the keys of its job parameters, and an enum of query record kinds. The
 * values are compile-time constants, so code built against them has the text copied in, and
 * changing a value means rebuilding that code.
 */
using System;
using Pelrobex.Utils.Logging;
using Pelrobex.JobDefinition;
using Pelrobex.JobStepTemplates;
using Pelrobex.Base;
using System.Xml.Serialization;
using Pelrobex.Resources.Base.XmlSerializedGridConfigurationTypes;

namespace Pelrobex.Connectors.SageCRM
{
    /// <summary>
    /// The class holds only const fields and a nested enum, so its members are reached through the
    /// type and no instance is ever needed.
    /// </summary>
    public class SageCRM
    {
        //Core connector 'Type'
        public const string TYPE = "SageCRM";

        //Supported Methods
        public const string METHOD_LOGIN = "Login";
        public const string METHOD_LOGOUT = "Logout";
        public const string METHOD_GETMETRICS = "GetMetrics";
        public const string METHOD_GETITEMS = "GetItems";
        public const string METHOD_GETITEMCOUNT = "GetItemCount";
        public const string METHOD_POSTITEMS = "PostItems";
        public const string METHOD_GETREPLYTOEMAILADDRESS = "GetReplyToEmailAddress";
        public const string METHOD_HOST_CHANGED = "HostChanged";
        public const string METHOD_LOGIN_USERNAME_CHANGED = "LoginUserNameChanged";

        //Job Parameters
        public const string REQUIREDPARAMETER_PORT = "Port";
        public const string REQUIREDPARAMETER_PROTOCOL = "Protocol";
        public const string REQUIREDPARAMETER_PATH = "Path";

        public const string REQUIREDPARAMETER_LOGIN_USERNAME = "LoginUserName";
        public const string REQUIREDPARAMETER_LOGIN_PASSWORD = "LoginPassword";
        public const string REQUIREDPARAMETER_LOGIN_ORG = "LoginOrg";
        public const string REQUIREDPARAMETER_QUERYTYPE = "QueryType";
        public const string REQUIREDPARAMETER_QUERY = "Query";
        public const string REQUIREDPARAMETER_FILTER = "Filter";
        public const string REQUIREDPARAMETER_FIELDS = "Fields";
        public const string REQUIREDPARAMETER_ORDERBY = "OrderBy";

        public const string REQUIREDPARAMETER_ADDRESS = "Address";

        /// <summary>
        /// These two values are lower case, unlike every other key above, so any lookup that
        /// compares text exactly must use this casing.
        /// </summary>
        public const string COMMENT = "comment";
        public const string REPLYTO = "replyto";

        /// <summary>
        /// This is the only key named OPTIONAL; all the other parameter keys carry the
        /// REQUIREDPARAMETER prefix.
        /// </summary>
        public const string OPTIONALPARAMETER_OVERRIDE_DOCUMENTTEMPLATE = "OverrideDocumentTemplate";

        #region Lists
        //Query types
        public enum QueryTypeEnum { note, problem, product, kb, solution, zone, organizationphone, organization, person, personaddress, personnote };
        #endregion
    }
}
