using Pelrobex.Utils;
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Pelrobex.Connectors.Intacct
{
    /// <summary>
    /// Describes an entity name, optionally followed by a document type in brackets.
    /// This class parses that format.
    /// </summary>
    public class EntityDescriptor
    {
        /// <summary>
        /// Format of an entity name with a document type: entity[doctype]
        /// </summary>
        private const string IMPORT_TYPE_FMT = "{0}[{1}]";

        public string Entity { get; set; }

        public bool IsEntityHasDocType { get; set; }

        public string DocPairId { get; set; }

        /// <summary>
        /// Constructs an EntityDescriptor object using the supplied entity name.
        /// </summary>
        /// <param name="entityName"></param>
        /// <returns></returns>
        public static EntityDescriptor Parse(string entityName)
        {
            // Null and empty names both raise ArgumentNullException, with the name placed in the
            // message text.
            if (string.IsNullOrEmpty(entityName))
            {
                throw new ArgumentNullException(string.Format(Connectors.Intacct.IntacctRsrc.META_ENTITY_PARSE_ERROR, entityName));
            }

            EntityDescriptor entity = new EntityDescriptor { Entity = entityName, IsEntityHasDocType = false };


            // additional form for document imports
            if (entityName.Contains("["))
            {
                Wildcard matchRegex = new Wildcard(IMPORT_TYPE_MATCH_REGEX);
                // The pattern needs at least one character before "[" and at least one inside it,
                // e.g. "SODOCUMENT[Sales Order]".
                if (!matchRegex.Match(entityName).Success)
                {
                    throw new FormatException(
                        string.Format(Connectors.Intacct.IntacctRsrc.META_SERVICE_PARSE_ERROR, entityName));
                }
                int bracketIndex = entityName.IndexOf('[');
                // Every "]" is stripped from the part after the first "[" and the result is
                // trimmed, so "A[ B ]" gives DocPairId "B".
                entity.DocPairId = entityName.Substring(bracketIndex + 1).Replace("]", "").Trim();
                entity.IsEntityHasDocType = true;
                entity.Entity = entityName.Substring(0, bracketIndex).Trim();
            }

            return entity;
        }

        /// <summary>
        /// Formats the EntityDescriptor object as a string 
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            if (IsEntityHasDocType)
            {
                // Round-trips with Parse, except that whitespace trimmed during parsing is not
                // restored.
                return string.Format(IMPORT_TYPE_FMT, Entity, DocPairId);
            }
            return Entity;
        }

        /// <summary>
        /// Wildcard pattern for matching an entity name with a document type.
        /// </summary>
        private const string IMPORT_TYPE_MATCH_REGEX = "?*[?*]";
    }
}
