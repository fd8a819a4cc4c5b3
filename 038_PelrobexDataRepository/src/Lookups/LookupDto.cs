/*
 * Serializable description of a lookup. It holds the SQL select, from and where parts, a
 * connection string and an internal lookup table name as separate strings. Nothing in this class
 * joins or runs them.
 */
namespace Pelrobex.Data.Repository.Lookups
{
    using System;
    using Pelrobex.Resources;
    
    [Serializable]
    public class LookupDto
    {
        public String Id
        {
            get;
            set;
        }
        
        public Boolean IsInternal
        {
            get;
            set;
        }
        
        /// <summary>
        /// Description and every later string start as String.Empty rather than null, so a fresh
        /// instance reads as empty text. Only Id stays null until set.
        /// </summary>
        public String Description
        {
            get;
            set;
        } = String.Empty;
        
        public String SqlSelect
        {
            get;
            set;
        } = String.Empty;
        
        public String SqlFrom
        {
            get;
            set;
        } = String.Empty;
        
        public String SqlWhere
        {
            get;
            set;
        } = String.Empty;
        
        public String ConnectionString
        {
            get;
            set;
        } = String.Empty;

        public String InternalLookupTable
        {
            get;
            set;
        } = String.Empty;

        public Boolean CacheLookup
        {
            get;
            set;
        }

    }
}
