/*
 * Declares the WCF contract for the dynamic UI: three operations return ID-to-description maps,
 * and one returns the field names of a given lookup.
 */
using System.Collections.Generic;
using System.ServiceModel;

namespace Pelrobex.IManWebUI.DynamicUI
{
    [ServiceContract]
    public interface IDynamicUIService
    {
        [OperationContract]
        IDictionary<string,string> GetLookups();

        [OperationContract]
        string[] GetFields(string lookupId);

        [OperationContract]
        IDictionary<string,string> GetCounters();

        [OperationContract]
        IDictionary<string,string> GetInstances();
    }
}
