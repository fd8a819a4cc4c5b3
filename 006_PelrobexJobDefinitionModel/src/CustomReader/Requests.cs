/*
 * Request and response shapes for the custom reader endpoints, each carrying a TransformHash
 * string that names the transform it acts on, except ProcessCheckChangedRequest and the response.
 * UpdateCustomReaderOptionsRequest passes option values as a string-keyed dictionary, which cannot
 * hold two entries with the same key. CustomReaderCheckChangedResponse returns a whole
 * CustomReaderSetupDto together with a list of child transform hashes.
 */
using System.Collections.Generic;

namespace Pelrobex.JobDefinition.Model.CustomReader
{
    public class SetCustomReaderSystemsRequest
    {
        public string TransformHash
        {
            get;
            set;
        }

        public List<string> SystemIds
        {
            get;
            set;
        }
    }

    public class SetCustomReaderImportRequest
    {
        public string TransformHash
        {
            get;
            set;
        }

        public string ImportId
        {
            get;
            set;
        }
    }

    public class RefreshCustomReaderMetadataRequest
    {
        public string TransformHash
        {
            get;
            set;
        }
    }

    public class UpdateCustomReaderOptionsRequest
    {
        public string TransformHash
        {
            get;
            set;
        }

        public Dictionary<string, string> Values
        {
            get;
            set;
        }
    }

    public class CustomReaderCheckChangedRequest
    {
        public string TransformHash
        {
            get;
            set;
        }

        public string RecordId
        {
            get;
            set;
        }

        public bool Checked
        {
            get;
            set;
        }
    }

    public class CustomReaderCheckChangedResponse
    {
        public CustomReaderSetupDto Setup
        {
            get;
            set;
        }

        public List<string> ChildTransformHashes
        {
            get;
            set;
        }
    }

    public class ProcessCheckChangedRequest
    {
        /// <summary>
        /// Typed as string rather than as the CheckedChangedItem class, so this type does not check
        /// any structure the string holds.
        /// </summary>
        public string CheckChangedItem
        {
            get;
            set;
        }
    }
}
