namespace Pelrobex.Data.Model.CustomPropertySets
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Pelrobex.Data.Model.CustomProperties;
    
    /// <summary>
    /// A data-contract type holding a list of properties; each property also carries its set id.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CustomPropertySetDto
    {
        /// <summary>
        ///     Gets or sets the CustomPropertySetId.
        /// </summary>
        [DataMember]
        public Int32 CustomPropertySetId
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the Name.
        /// </summary>
        [DataMember]
        public String Name
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the CustomProperties.
        /// </summary>
        [DataMember]
        public List<CustomPropertyDto> Properties
        {
            // Null unless assigned.
            get;
            set;
        }
    }
}
