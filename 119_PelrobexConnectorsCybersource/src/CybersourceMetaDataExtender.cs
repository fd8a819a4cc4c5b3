using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;

using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;

namespace Pelrobex.Connectors.Cybersource
{
    public class CybersourceMetaDataExtender : ICustomMetaExtender
    {

        /// <summary>
        /// Keyed by import and record id, e.g. import "1" with record "R" gives "1-R". Once a
        /// record's fields are decorated the flag stays true, so setting ImportType again skips
        /// them and the attribute Add calls are not repeated.
        /// </summary>
        private Dictionary<string, bool> _fieldUpdateFlag = new Dictionary<string, bool>();

        /// <summary> 
        /// Bitmap used for this connector.
        /// </summary>
        private const string CONNECTOR_BITMAP = "Cybersource.bmp";

        /// <summary>
        /// The name of this attribute on the object-level of metadata XML.
        /// </summary>
        public const string META_DATA_FLD_ATTRIB_OBJ = "object";

        /// <summary>
        /// The name of this attribute on the field-level of metadata XML.
        /// </summary>
        public const string META_DATA_FLD_ATTRIB_FIELD = "cyberfield";

        /// <summary> 
        /// Name of the metadata dictionary file.
        /// </summary>
        private const string META_DATA_DICTIONARY = "CybersourceMeta.xml";

        /// <summary> 
        /// MetaDataDocument for this extender
        /// </summary>
        private MetaDataDocument _metaDataDocument;

        /// <summary> 
        /// The SystemConnectorDTO under which the extender is executing.
        /// </summary>
        private SystemConnectorDTO _system;

        /// <summary> 
        /// The import we are currently dealing with.
        /// </summary>
        private string _currentImport;

        /// <summary>
        /// Constructor.
        /// </summary>
        public CybersourceMetaDataExtender()
        {
            // metadata document
            _metaDataDocument = new MetaDataDocument(ResourceHelper.GetEmbeddedResource(META_DATA_DICTIONARY, GetType().Assembly));
        }

        /// <summary>
        /// MetaDataDocument being used for this
        /// metadata extender.
        /// </summary>     
        public MetaDataDocument MetaDataDocument
        {
            get { return _metaDataDocument; }
        }


        /// <summary>
        /// Bitmap associated with this connector.
        /// </summary>     
        public Bitmap ConnectorBitmap
        {
            // A new Bitmap is built on every call, so each caller owns its copy and must dispose
            // it.
            get { return new Bitmap(ResourceHelper.GetEmbeddedResource(CONNECTOR_BITMAP, GetType().Assembly)); }
        }

        /// <summary>
        /// Returns a list of the names of any extra attributes that this extender will
        /// require on the record element, should it require any extra attributes at all.
        /// </summary>     
        public List<string> CustomRecordAttributes
        {
            get { return new List<string>(); }
        }

        /// <summary>
        /// Returns a list of the names of any extra attributes that this extender will
        /// require on the field element, should it require any extra attributes at all.
        /// </summary>     
        public List<string> CustomFieldAttributes
        {
            get { return new List<string>(); }
        }

        /// <summary> 
        /// Gets or sets the SystemConnectorDTO object on which this extender 
        /// is operating.
        /// </summary>      
        public SystemConnectorDTO ConnectorSettings
        {
            set
            {
                // check DTO is different
                if (_system == null || _system.SystemId != value.SystemId)
                {
                    _system = value;
                }
            }
            get { return _system; }
        }

        /// <summary> 
        /// Gets the list of permitted imports for this MetaDataExtender.
        /// </summary>
        public List<SystemImport> PermittedImports
        {
            get
            {
                foreach (var si in _metaDataDocument)
                {
                    // Each import Id must be a numeric string. Its name is set in place on the
                    // document's own import object.
                    CybersourceImportType mdrEnum = (CybersourceImportType)Convert.ToInt32(si.Id);
                    si.Name = ResourceEnumConverter.ConvertToString(mdrEnum);
                }

                // The list is new, but it holds the same import objects as the document.
                return new List<SystemImport>(_metaDataDocument);
            }
        }

        /// <summary> Gets the prettified name for this connector. </summary>     
        /// <param name="language"> The language of the prettified name required. </param>
        /// <returns> The prettfied name of the connector. </returns>
        public string PrettifiedConnectorName(string language)
        {
            return CybersourceRsrc.CONNECTOR_NAME;
        }

        /// <summary> 
        /// Gets or sets the type of import being dealt with.
        /// </summary>
        public string ImportType
        {
            get { return _currentImport; }
            set
            {
                string key;
                string fieldKey;

                foreach (RecordAttributes recordAttributes in _metaDataDocument[value])
				{
					key = recordAttributes.Id;
					fieldKey = value + "-" + key;
					if (!_fieldUpdateFlag.ContainsKey(fieldKey) || !_fieldUpdateFlag[fieldKey])
					{
						foreach (FieldAttributes f in recordAttributes.Fields)
						{ 
							string obj  = string.Empty;
							string objDesc = string.Empty;
							string fld = string.Empty;                     
							string fldDesc = string.Empty;
							string fieldId = f.Id;
 
							// Only the first underscore splits. "billTo_firstName" gives object
							// "billTo", field "firstName" and the description "Bill To-First
							// Name"; any later underscores stay in the field part.
							int splitLocation = fieldId.IndexOf('_');
							if (splitLocation >= 0)
							{
								obj = fieldId.Substring(0, splitLocation);
								f.Attributes.Add(META_DATA_FLD_ATTRIB_OBJ, obj);
								objDesc = CapitaliseAndSpace(obj);
                                fieldId = fieldId.Substring(splitLocation + 1);
                                f.Attributes.Add(META_DATA_FLD_ATTRIB_FIELD, fieldId);
                                fldDesc = CapitaliseAndSpace(fieldId);
                                f.Description = objDesc + "-" + fldDesc;
                            }
                            else
                            {
                                // A field with no underscore gets an empty object attribute; the
                                // wrapper looks such fields up with an empty object id.
                                f.Attributes.Add(META_DATA_FLD_ATTRIB_OBJ, string.Empty);
                                f.Attributes.Add(META_DATA_FLD_ATTRIB_FIELD, fieldId);
                                f.Description = CapitaliseAndSpace(fieldId);
                            }
                        }

                        _fieldUpdateFlag[fieldKey] = true;
                    }
                }

                _currentImport = value;
            }
        }

        /// <summary> 
        /// Formats the supplied string into something more friendly, namely by capitalising the first character 
        /// and adding a space whenever a switch from lower to upper case is detected.
        /// </summary>
        /// <param name="text"> The text to be prettified. </param>
        /// <returns> The prettified string. </returns>
        private string CapitaliseAndSpace(string text)
        {
            StringBuilder result = new StringBuilder();
            char chrPrev = '\0';
            // Only the first character is upper-cased, and a space goes in only between a
            // lower-case and an upper-case letter: "postalCode" gives "Postal Code", but "AVSCode"
            // stays "AVSCode". An empty string gives an empty result.
            for (int i = 0; i < text.Length; i++)
            {
                char chrCur = text[i];
                if (i == 0)
                {
                    result.Append(Char.ToUpper(chrCur));
                }
                else
                {
                    if (Char.IsLower(chrPrev))
                    {
                        if (Char.IsUpper(chrCur))
                        {
                            result.Append(' ');
                        }
                    }

                    result.Append(chrCur);
                }

                chrPrev = chrCur;
            }

            return result.ToString();
        }
    }
}
