/*
 * Serves list data to the dynamic UI through a WCF service that requires ASP.NET compatibility
 * mode. Three operations load every Lookup, Counter or WorkflowInstance entity through
 * HibernateQuery with the current session builder and flatten them into an ID-to-description map.
 * The fourth asks the injected lookup factory for a reader and returns that lookup's field names.
 */
using System.Collections.Generic;
using System.Linq;
using Pelrobex.Utils;
using Pelrobex.Utils.OM;

namespace Pelrobex.IManWebUI.DynamicUI
{
    [System.ServiceModel.Activation.AspNetCompatibilityRequirements(RequirementsMode =
         System.ServiceModel.Activation.AspNetCompatibilityRequirementsMode.Required)]
    [System.ServiceModel.ServiceBehavior(IncludeExceptionDetailInFaults = false)]
    public class DynamicUIService : IDynamicUIService
    {
        private readonly Pelrobex.Functions.Lookup.ILookupFactory _lookupFactory;

        public DynamicUIService(Pelrobex.Functions.Lookup.ILookupFactory lookupFactory)
        {
            _lookupFactory = lookupFactory;
        }

        #region IDynamicUIService Members

        /// <summary>
        /// Dictionary.Add throws if two entities share an ID, so IDs must be unique; an empty table
        /// yields an empty map. The same holds for GetCounters and GetInstances.
        /// </summary>
        public IDictionary<string, string> GetLookups()
        {
            IDictionary<string, string> lookupList = new Dictionary<string, string>();
            foreach (Utils.Entities.Lookup lookup in Pelrobex.Utils.OM.HibernateQuery.RetrieveAll<Utils.Entities.Lookup>(Pelrobex.Utils.OM.SessionBuilderFactory.CurrentBuilder))
            {
                lookupList.Add(lookup.Id, lookup.Descrption);
            }

            return lookupList;
        }

        /// <summary>
        /// The field names are copied into an array before the using block disposes the reader, so
        /// the result stays usable afterwards.
        /// </summary>
        public string[] GetFields(string lookupId)
        {
            //After construction all the fields should be ready for use!
            using (Pelrobex.Functions.Lookup.ILookup lookupReader = _lookupFactory.GetLookupReader(lookupId))
            {
                return lookupReader.GetLookupFields().ToArray();
            }
           
        }

        public IDictionary<string, string> GetCounters()
        {
            IDictionary<string, string> counterList = new Dictionary<string, string>();
            foreach (Utils.Entities.Counter counter in Pelrobex.Utils.OM.HibernateQuery.RetrieveAll<Utils.Entities.Counter>(Pelrobex.Utils.OM.SessionBuilderFactory.CurrentBuilder))
            {
                counterList.Add(counter.CounterId, counter.Description);
            }

            return counterList;
        }

        public IDictionary<string, string> GetInstances()
        {
            IDictionary<string, string> instances = new Dictionary<string, string>();
            foreach (Utils.Entities.WorkflowInstance inst in Pelrobex.Utils.OM.HibernateQuery.RetrieveAll<Utils.Entities.WorkflowInstance>(Pelrobex.Utils.OM.SessionBuilderFactory.CurrentBuilder))
            {
                // Instance IDs are turned into strings to serve as dictionary keys.
                instances.Add( inst.Id.ToString(), inst.Description );
            }
            return instances;
        }

        #endregion
    }
}
