namespace Pelrobex.Data.Model.CustomProperties
{
    using System;
    using System.Runtime.Serialization;
    using Pelrobex.Utils.Entities.JsonObjects;
    
    [Serializable]
    [DataContract]
    public class CustomPropertyDto
    {
        /// <summary>
        /// The maximum length of a string property that has no MaxLength constraint.
        /// </summary>
        public const int DefaultMaxLength = 255;

        /// <summary>
        ///     Gets or sets the CustomPropertySetId.
        /// </summary>
        [DataMember]
        public Int32 CustomPropertySetId
        {
            // Should match the owning set's id; nothing here enforces that.
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the CustomPropertyId.
        /// </summary>
        [DataMember]
        public Int32 CustomPropertyId
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the property name.
        /// </summary>
        /// <value>The name.</value>
        [DataMember]
        public String Name
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the Configuration.
        /// </summary>
        [DataMember]
        public CustomPropertyConfiguration Configuration
        {
            // Its type comes from Utils JsonObjects.
            get;
            set;
        }
    }
}
