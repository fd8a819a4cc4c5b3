/*
 * Serializable row of a lookup. LookupId and LookupKey identify the entry, LookupResult holds its
 * value, and Fld01 to Fld20 carry twenty extra string columns. The class has no logic; it only
 * carries values.
 */
namespace Pelrobex.Data.Repository.Lookups
{
    using System;
    
    [Serializable]
    public class LookupEntryDto
    {
        /// <summary>
        /// LookupId and LookupKey have no initializer, so they stay null until set, unlike every
        /// other string in this class.
        /// </summary>
        public String LookupId
        {
            get;
            set;
        }

        public String LookupKey
        {
            get;
            set;
        }

        /// <summary>
        /// LookupResult, Description and all twenty Fld properties start as String.Empty, so a new
        /// entry reads as empty text rather than null.
        /// </summary>
        public String LookupResult
        {
            get;
            set;
        } = String.Empty;
        
        public String Description
        {
            get;
            set;
        } = String.Empty;

        /// <summary>
        /// The Fld columns are known only by number here. LookupTableDto in the same namespace has
        /// an Enabled, Name, Type and Def property for each of the same twenty numbers.
        /// </summary>
        public String Fld01
        {
            get;
            set;
        } = String.Empty;

        public String Fld02
        {
            get;
            set;
        } = String.Empty;

        public String Fld03
        {
            get;
            set;
        } = String.Empty;

        public String Fld04
        {
            get;
            set;
        } = String.Empty;

        public String Fld05
        {
            get;
            set;
        } = String.Empty;

        public String Fld06
        {
            get;
            set;
        } = String.Empty;

        public String Fld07
        {
            get;
            set;
        } = String.Empty;

        public String Fld08
        {
            get;
            set;
        } = String.Empty;

        public String Fld09
        {
            get;
            set;
        } = String.Empty;

        public String Fld10
        {
            get;
            set;
        } = String.Empty;

        public String Fld11
        {
            get;
            set;
        } = String.Empty;

        public String Fld12
        {
            get;
            set;
        } = String.Empty;

        public String Fld13
        {
            get;
            set;
        } = String.Empty;

        public String Fld14
        {
            get;
            set;
        } = String.Empty;

        public String Fld15
        {
            get;
            set;
        } = String.Empty;

        public String Fld16
        {
            get;
            set;
        } = String.Empty;

        public String Fld17
        {
            get;
            set;
        } = String.Empty;

        public String Fld18
        {
            get;
            set;
        } = String.Empty;

        public String Fld19
        {
            get;
            set;
        } = String.Empty;

        public String Fld20
        {
            get;
            set;
        } = String.Empty;
    }
}
