/*
 * Parses and formats entity strings made of a three-letter operation prefix, "INQ" for inquiries
 * or "GET" for plain reads, one separator character, and the entity name. Parse and
 * GenerateEntityName build descriptors from such strings, and ToString rebuilds the prefixed
 * string in id or name form.
 */
using System;
using Pelrobex.Utils;

namespace Pelrobex.Connectors.Acumatica
{
    internal class EntityDescriptor
    {
        private const string ATTRIB_GET_ENTITY_ID = Constants.READER_OPTION_ENTITY_TYPE_GET;
        private const string ATTRIB_GET_ENTITY_NAME = Constants.READER_OPTION_ENTITY_NAME_GET;
        private const string ATTRIB_INQUIRY_ENTITY_ID = Constants.READER_OPTION_ENTITY_TYPE_INQUIRY;
        private const string ATTRIB_INQUIRY_ENTITY_NAME = Constants.READER_OPTION_ENTITY_NAME_INQUIRY;
        private const string ENTITY_ID_FMT = "{0} {1}";
        private const string ENTITY_NAME_FMT = "{0} - {1}";


        public string Entity { get; set; }
        public bool IsEntityInquiry { get; set; }
        /// <summary>
        /// Neither factory sets Type, so it stays Id unless assigned, and ToString then uses the id
        /// format.
        /// </summary>
        public EntityType Type { get; set; }

        public enum EntityType
        {
            Id,
            Name
        }

        /// <summary>
        /// Unlike Parse, this method drops the first four characters whatever the prefix, e.g. "XYZ
        /// Item" gives Item with IsEntityInquiry false and "inq Item" gives Item with
        /// IsEntityInquiry true.
        /// </summary>
        public static EntityDescriptor GenerateEntityName(string entityName)
        {
            if (string.IsNullOrEmpty(entityName))
            {
                throw new ArgumentNullException(string.Format(AcumaticaRsrc.META_ENTITY_PARSE_ERROR, entityName));
            }

            ExceptionExtensions.Check<AcumaticaException>(entityName.Length < 4, entityName + " is very short");

            
           // For INQ and for any other prefix, the first four characters are dropped; the prefix
           // test itself ignores case.
           return new EntityDescriptor
                {
                    IsEntityInquiry = entityName.Substring(0, 3).ToLower() == ATTRIB_INQUIRY_ENTITY_ID.ToLower(),
                    Entity = entityName.Substring(0, 3) == ATTRIB_INQUIRY_ENTITY_ID
                        ? entityName.Substring(4, entityName.Length - 4)
                        : entityName.Substring(4, entityName.Length - 4)
                };
        }





        public static EntityDescriptor Parse(string entityName)
        {
            if (string.IsNullOrEmpty(entityName))
            {
                throw new ArgumentNullException(string.Format(AcumaticaRsrc.META_ENTITY_PARSE_ERROR, entityName));
            }

            var descriptor = new EntityDescriptor
            {
                Entity = entityName,
                IsEntityInquiry = false
            };

            // Only exact upper-case prefixes count here: "INQ Customer" gives Customer as an
            // inquiry, "GET Customer" gives Customer as a read, and "Customer" stays whole with
            // IsEntityInquiry false.
            if (entityName.Substring(0, 3) == ATTRIB_INQUIRY_ENTITY_ID ||
                entityName.Substring(0, 3) == ATTRIB_GET_ENTITY_ID)
            {
                descriptor.Entity = entityName.Substring(4, entityName.Length - 4);
                descriptor.IsEntityInquiry = entityName.Substring(0, 3) == ATTRIB_INQUIRY_ENTITY_ID;
            }


            return descriptor;
        }

        public override string ToString()
        {
            // For example, inquiry Customer prints "INQ Customer" in id form and "INQ - Customer"
            // in name form; any non-inquiry prints with GET.
            var operation = IsEntityInquiry ? ATTRIB_INQUIRY_ENTITY_ID : ATTRIB_GET_ENTITY_ID;
            var format = Type == EntityType.Id ? ENTITY_ID_FMT : ENTITY_NAME_FMT;

            return string.Format(format, operation, Entity);
        }
    }
}
