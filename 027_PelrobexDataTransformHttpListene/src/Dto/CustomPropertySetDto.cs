/*
 * A named group of custom properties; a context exposes each one as an Http.User. field.
 */
namespace Pelrobex.Data.Transform.HttpListener.Interchange.Dto
{
    using System;
    using System.Collections.Generic;

    [Serializable]
    public class CustomPropertySetDto
    {
        public string Name { get; set; }

        public IList<CustomPropertyDto> CustomProperties { get; set; }
    }
}
