/*
 * Plain data holders for a custom reader's setup state and for a single checked-state change, with
 * public auto-properties and no behaviour of their own. CustomReaderSetupDto gathers lists of
 * systems, imports, options and records. It points back into those lists by string Id, through
 * SelectedSystemIds and SelectedImportId, and nothing here checks that a selected Id exists in its
 * list. Every list and string stays null until a caller assigns it, so code that reads these
 * objects must allow for null as well as empty.
 */
using System.Collections.Generic;

namespace Pelrobex.JobDefinition.Model.CustomReader
{
    public class CheckedChangedItem
    {
        public string TransformHash
        {
            get;
            set;
        }

        public string Value
        {
            get;
            set;
        }

        public string Text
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

    public class CustomReaderSetupDto
    {
        public string TransformHash
        {
            get;
            set;
        }

        public string Assembly
        {
            get;
            set;
        }

        public string ConnectorName
        {
            get;
            set;
        }

        public List<CustomReaderSystemDto> Systems
        {
            get;
            set;
        }

        /// <summary>
        /// Can hold several Ids, each expected to match a CustomReaderSystemDto.Id, whereas
        /// SelectedImportId holds a single Id.
        /// </summary>
        public List<string> SelectedSystemIds
        {
            get;
            set;
        }

        public List<CustomReaderImportDto> Imports
        {
            get;
            set;
        }

        public string SelectedImportId
        {
            get;
            set;
        }

        public bool CanChangeImport
        {
            get;
            set;
        }

        public List<CustomReaderOptionDto> ReaderOptions
        {
            get;
            set;
        }

        public List<CustomReaderRecordDto> Records
        {
            get;
            set;
        }

        /// <summary>
        /// Null unless a caller assigns a message.
        /// </summary>
        public string PresenterError
        {
            get;
            set;
        }
    }

    public class CustomReaderSystemDto
    {
        public string Id
        {
            get;
            set;
        }

        public string Description
        {
            get;
            set;
        }

        public bool IsMissing
        {
            get;
            set;
        }
    }

    public class CustomReaderImportDto
    {
        public string Id
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }
    }

    public class CustomReaderOptionDto
    {
        public string Id
        {
            get;
            set;
        }

        public string Label
        {
            get;
            set;
        }

        public string Value
        {
            get;
            set;
        }
    }

    public class CustomReaderRecordDto
    {
        public string Id
        {
            get;
            set;
        }

        public string Description
        {
            get;
            set;
        }

        /// <summary>
        /// Links a record to another record's Id to form a tree; IsTop is set on its own and is not
        /// derived from this value.
        /// </summary>
        public string ParentId
        {
            get;
            set;
        }

        public bool Selected
        {
            get;
            set;
        }

        public bool IsTop
        {
            get;
            set;
        }
    }
}
