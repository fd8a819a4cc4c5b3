/*
 * Persistent function entity with an integer Id, a name and a body. New instances start with Id 0
 * and empty strings. Only Id contributes to the base class's signature properties.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Security;
using Pelrobex.Data.Repository.OM;
using Pelrobex.Resources;

namespace Pelrobex.Data.Repository.Function
{
    [Serializable]
    public class Functions : DomainObject
    {
        public Functions()
        {
            Initialise();
        }


        public virtual int Id { get; set; }
        public virtual String Name { get; set; }
        public virtual String Body { get; set; }
     
        private void Initialise()
        {
            Id = 0;
            Name = string.Empty;
            Body = string.Empty;
        }

        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            return new[] { GetType().GetProperty("Id") };
        }
    }
}
