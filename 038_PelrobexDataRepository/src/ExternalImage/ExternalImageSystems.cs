/*
 * Holds one external image system record: an Id, a description stored in Descrption, a system
 * type, a settings string and version bytes. Both constructors run Initialise, so a new instance
 * starts with empty strings and Visionetix as its type. Only Id is given to the base class as the
 * type-specific signature property.
 */
using System.Collections.Generic;
using System.Reflection;
using Pelrobex.Data.Repository.OM;
using Pelrobex.Resources;

namespace Pelrobex.Data.Repository.ExternalImage
{
    public class ExternalImageSystems : CRUDDomainObject<ExternalImageSystems>
    {
        public ExternalImageSystems()
        {
            Initialise();
        }

        public ExternalImageSystems(ISessionBuilder sessionBuilder)
            : base(sessionBuilder)
        {
            Initialise();
        }


        public virtual int Id { get; set; }

        public virtual string Descrption { get; set; }

        public virtual ExternalImageSystem SystemType { get; set; }

        public virtual string Settings { get; set; }
        
        public virtual byte[] Version { get; set; }

        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            // The signature is built from Id alone. FileEvent, by contrast, also adds TenantId.
            return new[] { GetType().GetProperty("Id") };
        }

        /// <summary>
        /// Shared by both constructors. Version is not set here, so it starts as null.
        /// </summary>
        private void Initialise()
        {
            Descrption = string.Empty;
            Settings = string.Empty;
            SystemType = ExternalImageSystem.Visionetix;
        }
    }
}
