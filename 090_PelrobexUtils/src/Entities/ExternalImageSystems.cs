/*
 * Persistable configuration for one external image system: an integer key, a description, the
 * system type, and an opaque Settings string that only the matching image connector deserialises.
 * Both constructors run Initialise, so a new record has empty text fields.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using Pelrobex.Resources;
using Pelrobex.Utils.OM;

namespace Pelrobex.Utils.Entities
{
    public class ExternalImageSystems : CRUDDomainObject<ExternalImageSystems>
    {

        #region Constructors

        public ExternalImageSystems()
        {
            Initialise();
        }

        public ExternalImageSystems(ISessionBuilder sessionBuilder)
            : base(sessionBuilder)
        {
            Initialise();
        }

        #endregion

        #region Properties   
        
        [Description("Primary Key")]
        public virtual int Id { get; set; }

        [Description("System Description")]
        public virtual string Descrption { get; set; }

        [Description("Image System Type")]
        public virtual ExternalImageSystem SystemType { get; set; }

        /// <summary>
        /// Stored as text in a format that belongs to the connector for SystemType. If SystemType
        /// is changed without replacing Settings, the record still holds settings written for the
        /// other connector.
        /// </summary>
        [Description("Serialised settings, will be deserialised in the relevant Image Connector")]
        public virtual string Settings { get; set; }

        [Description("Record Version")]
        public virtual byte[] Version { get; set; }

        protected override System.Collections.Generic.IEnumerable<System.Reflection.PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            return new[]
                {
                    GetType().GetProperty( "Id" )
                };
        }

        /// <summary>
        /// A new record defaults to the Visionetix system type.
        /// </summary>
        private void Initialise()
        {
            Descrption = string.Empty;
            Settings = String.Empty;
            SystemType = ExternalImageSystem.Visionetix;
        }

        #endregion
    }
}
