/*
 * Operations a Salesforce REST client offers to the connector: create, update, upsert by external
 * id, delete, describe, query and paging, lookup, and bulk posts in tree or composite form.
 * TreeResponseParser takes this interface, so parsing code can work with any implementation.
 */
using Pelrobex.Connectors.Salesforce.Model;
using Pelrobex.Connectors.Salesforce.Model.OAuth;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils.DTO;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace Pelrobex.Connectors.Salesforce
{
    public interface IForceClient
    {
        string Create(string objectName, Object data);
        SuccessResponse CreateWithExternalId(string objectName, Object content, string fieldName, string objectId);
        bool Delete(string objectName, string recordId);
        DescribeSObjectResultSmall Describe(string objectName);
        string GetNextPage(string nextPageURL);
        string GetObject(TransformDefinition tfmDef, bool designMode);
        IList<T> GetObjects<T>();
        string GetQueryURL(TransformDefinition tfmDef, bool designMode);
        string GetSpecificObject(string type, string id);
        /// <summary>
        /// Takes the select list, source object, filter field and value, and a flag telling whether
        /// a match is required.
        /// </summary>
        List<string> Lookup(List<string> select, string from, string where, string value, bool required);
        string PostTree(string objectName, string data);
        string PostComposite(string body);
        SuccessResponse Update(string objectName, string recordId, Object content);
    }
}
