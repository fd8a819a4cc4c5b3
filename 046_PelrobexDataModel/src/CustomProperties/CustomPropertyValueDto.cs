namespace Pelrobex.Data.Model.CustomProperties
{
    using System;
    using Pelrobex.Utils.Entities.JsonObjects;
    
    /// <summary>
    /// Not serializable, unlike CustomPropertyDto.
    /// </summary>
    public class CustomPropertyValueDto
    {
        /// <summary>
        ///     Gets or sets the CustomPropertyValueId.
        /// </summary>
        public Int32 CustomPropertyValueId
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the name of the custom property.
        /// </summary>
        /// <value>
        /// The name of the custom property.
        /// </value>
        public String CustomPropertyName
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the Value.
        /// </summary>
        public String Value
        {
            // Always text, whatever type Configuration describes.
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the Configuration.
        /// </summary>
        public CustomPropertyConfiguration Configuration
        {
            get;
            set;
        }
    }
}
