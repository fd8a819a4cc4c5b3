using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils.Secrets;
using System.Collections.Generic;

namespace Pelrobex.InternalServices.Integration.Controllers
{
    /// <summary>
    /// Server-side connection-string and password masking for the job-definition API.
    /// <see cref="MaskConnectionString"/> masks on egress, and
    /// <see cref="RestoreConnectionString"/> folds the stored value back in on ingress
    /// when the posted value is still the unchanged mask.
    /// The transforms themselves are the functions in
    /// <see cref="ConnectionStringSecrets"/> and <see cref="SecretMask"/>.
    /// </summary>
    public static class JobSecretMasking
    {
        /// <summary>
        /// Returns <paramref name="plainText"/> with its connection-string secret masked.
        /// </summary>
        public static string MaskConnectionString(string plainText)
        {
            return ConnectionStringSecrets.Mask(plainText);
        }

        /// <summary>
        /// Returns <paramref name="plainText"/> masked to its reveal-hint form.
        /// </summary>
        public static string MaskPassword(string plainText)
        {
            return Utils.Secrets.SecretMask.Hinted(plainText);
        }

        /// <summary>
        /// Resolves a posted password value against its stored counterpart.
        /// </summary>
        public static string KeepPassword(string incoming, string stored)
        {
            return Utils.Secrets.SecretMask.Restore(incoming, stored);
        }

        /// <summary>
        /// If <paramref name="properties"/> carries a masked connection string,
        /// restores it in place against the controller's stored one.
        /// <paramref name="controller"/> may be null, in which case an empty stored
        /// value is used.
        /// </summary>
        public static void RestoreConnectionString(IOControllerDefinition controller, IDictionary<string, string> properties)
        {
            // Returns without change when there are no properties, no connection string, or the
            // posted value is not a mask, so a newly typed value is kept.
            if (properties == null || !properties.TryGetValue(GlobalResources.XML_ATTR_DB_READ_CTL_CONNECTSTR, out string posted) || !ConnectionStringSecrets.IsMasked(posted)) return;

            // Only an RDBMS controller that holds the property supplies a stored value; otherwise
            // the mask is restored against an empty string.
            string stored = (controller != null 
                             && controller.Type == IOControllerType.eDBController 
                             && controller.Options.HasProperty(GlobalResources.XML_ATTR_DB_READ_CTL_CONNECTSTR)) 
                          ? controller.GetProperty(GlobalResources.XML_ATTR_DB_READ_CTL_CONNECTSTR) 
                          : string.Empty;

            // The dictionary is changed in place, so the caller's properties carry the restored
            // value.
            properties[GlobalResources.XML_ATTR_DB_READ_CTL_CONNECTSTR] = ConnectionStringSecrets.Restore(posted, stored);
        }
    }
}
