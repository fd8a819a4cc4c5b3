using System.Collections.Generic;
using NHibernate.Linq;
using System.Linq;
using System.Threading.Tasks;
using Pelrobex.Data.Repository.HttpListenerEndpoints;
using Pelrobex.Data.Repository.OM;
using Pelrobex.Data.Repository.WebUsers;

namespace Pelrobex.Data.Repository.CustomProperties
{
    /// <summary>
    /// Keeps web users' property values in step with the sets of the endpoints they belong to.
    /// </summary>
    public class CustomPropertyHelper
    {
        private readonly HibernateRepository _repository;

        public CustomPropertyHelper(HibernateRepository repository)
        {
            _repository = repository;
        }

        // Main use is to ensure new endpoints/properties optain their matching webuser values
        public async System.Threading.Tasks.Task UtilisePropertyValuesForUsers(IEnumerable<WebUser> webUsers)
        {
            // Users are processed one at a time, and each one is refreshed and saved separately.
            foreach (var webUser in webUsers)
            {
                await UtilisePropertyValuesForUser(webUser);
            }
        }

        // Property created. All web users of endpoints in that set receive a matching custom property with empty value
        public async System.Threading.Tasks.Task AddPropertyValuesForProperty(CustomProperty customProperty)
        {
            // A user on several endpoints that share this set appears once per endpoint, hence
            // Distinct below.
            var webUsers = await _repository.Query<HttpListenerEndpoint>()
                .Where(e => e.CustomPropertySet.CustomPropertySetId == customProperty.CustomPropertySet.CustomPropertySetId)
                .SelectMany(e=> e.WebUsers).ToListAsync();
            
            foreach (var webUser in webUsers.Distinct())
            {
                // No check for an existing value. This assumes the property is newly created.
                webUser.CustomPropertyValues.Add(CustomPropertyValueMapper.Build(customProperty, webUser));
                await _repository.Update(webUser).ConfigureAwait(false);
            }
        }

        // Property set associated to endpoint. User receives matching properties (with no value) that the endpoint has.
        public async System.Threading.Tasks.Task AddPropertyValuesForUserAndEndPoint(WebUser webUser, HttpListenerEndpoint endpoint)
        {
            if (endpoint.CustomPropertySet == null)
            {
                return;
            }

            // Refreshed so that properties added since the set was loaded are included.
            await _repository.RefreshObject(endpoint.CustomPropertySet);
            
            ParentReferencingList<CustomProperty> customPropertySetProperties = endpoint.CustomPropertySet.CustomProperties;
            var userProperties = webUser.CustomPropertyValues;

            foreach (var customProperty in customPropertySetProperties)
            {
                // Skips properties the user already has a value for, so repeated calls do not
                // duplicate values.
                if (userProperties.Any(webUserPropertyValue =>
                    webUserPropertyValue.CustomProperty == customProperty)) continue;

                var customPropertyValue = CustomPropertyValueMapper.Build(customProperty, webUser);
                webUser.CustomPropertyValues.Add(customPropertyValue);
            }

            await _repository.Update(webUser);
        }

        // User no longer receives the matching properties for the endpoint. ** WARNING: Values may be non-recoverable **
        public async System.Threading.Tasks.Task RemovePropertyValuesForUserAndEndPoint(WebUser webUser, HttpListenerEndpoint endpoint)
        {
            if (endpoint.CustomPropertySet == null)
            {
                return;
            }

            // Remove property only if its set is not associated with at least one other endpoint
            var numberOfEndpointsWithSameCustomPropertySet =
                _repository.Query<HttpListenerEndpoint>().Count(ep => ep.CustomPropertySet == endpoint.CustomPropertySet);

            if (numberOfEndpointsWithSameCustomPropertySet > 1)
            {
                return;
            }

            ParentReferencingList<CustomProperty> customPropertySetProperties = endpoint.CustomPropertySet.CustomProperties;
            
            var userPropertyValuesToDelete = webUser.CustomPropertyValues
                .Where(cv => customPropertySetProperties.Any(customProperty => cv.CustomProperty == customProperty)).ToList();
            
            // Remove using the list's method as it remains proxied
            userPropertyValuesToDelete.ForEach(v=> webUser.CustomPropertyValues.Remove(webUser.CustomPropertyValues.Single(cv=>cv.CustomPropertyValueId==v.CustomPropertyValueId)));
            await _repository.Update(webUser);
        }

        // Ensures a webuser has property values only matching its endpoint's property sets (called after reqd operations)
        private async System.Threading.Tasks.Task UtilisePropertyValuesForUser(WebUser webUser)
        {
            if (webUser == null)
            {
                return;
            }

            // Refreshed so the endpoint and value lists reflect the database before the
            // comparison.
            await _repository.RefreshObject(webUser);

            // Obtain custom properties the webuser has
            var webUserCustomProperties = webUser.CustomPropertyValues.Select(c => c.CustomProperty);

            // Obtain custom properties for each webuser endpoint's property set
            var endpoints = webUser.HttpListenerEndpoints.ToList();
            // Distinct means a set shared by several endpoints yields each property once. A user
            // with no set-bearing endpoints ends with no values.
            var customProperties =
                endpoints.Where(e => e.CustomPropertySet != null)
                    .Select(e => e.CustomPropertySet)
                    .SelectMany(s => s.CustomProperties)
                    .ToList()
                    .Distinct()
                    .ToList();

            // Delete user's property values that no longer have matching properties 
            var userPropertyValuesToDelete = webUser.CustomPropertyValues.Where(v => !customProperties.Contains(v.CustomProperty)).ToList();

            // Create user's property values that are not yet in existence
            var userPropertyValuesToAdd = customProperties.Except(webUserCustomProperties).ToList()
                .ConvertAll(c => CustomPropertyValueMapper.Build(c, webUser));
            
            // Remove using the list's method as it remains proxied
            userPropertyValuesToDelete.ForEach(v=> webUser.CustomPropertyValues.Remove(webUser.CustomPropertyValues.Single(cv=>cv.CustomPropertyValueId==v.CustomPropertyValueId)));
            // Add using the list's method as it remains proxied
            userPropertyValuesToAdd.ForEach(v => webUser.CustomPropertyValues.Add(v));

            await _repository.Update(webUser);
        }
    }
}
