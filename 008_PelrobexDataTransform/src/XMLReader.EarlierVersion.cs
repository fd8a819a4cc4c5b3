/*
 * Reads XML data that an IO controller adapter delivers one text document at a time, and exposes
 * the records through the XML iterator base class and the IReader interface. One of the two
 * Initialise overloads must run first: it sets up the base iterator, resets the adapter and caches
 * the adapter's controller field names. MoveNext loads the next document, while MoveNextRecord and
 * the IReader move step through records inside the loaded document. Field lookups check the cached
 * controller fields first and fall back to the XML value of the current record.
 */
using System.Collections.Generic;
using Pelrobex.JobDefinition;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;
using System.Xml;
using System.Xml.Schema;
using System;

namespace Pelrobex.Data.Transform
{
    public class XMLReader : XMLIterator, IReader, IImportReader,  IHierarchichalDataIterator, IDisposable
    {
        private IOControllerAdapter _iocCtrl;
        private bool _expiredLicense;
        private TransformDefinition _tfmDef;
        /// <summary>
        /// Snapshot of the adapter's controller field names, taken at initialisation and searched
        /// on every field lookup.
        /// </summary>
        private List<string> _controllerFields;
        
        /// <summary>
        /// The base iterator is initialised before the adapter is reset, so the adapter always
        /// starts from its first document.
        /// </summary>
        public void Initialise(TransformDefinition tfmDef, IOControllerAdapter IOController, bool testMode)
        {
            Initialise(tfmDef, testMode);
            _tfmDef = tfmDef;
            _iocCtrl = IOController;
            _iocCtrl.ResetController();
            _controllerFields = _iocCtrl.ControllerFields;
        }
        
        /// <summary>
        /// Replaces the loaded document with the adapter's next text data; once the adapter is
        /// exhausted, the current document stays loaded.
        /// </summary>
        public void MoveNext()
        {
            if (!_iocCtrl.EOF)
            {
                LoadXML(_iocCtrl.FetchNextTextData());
            }
        }

        /// <summary>
        /// A controller field with the same name as the field definition wins over the value read
        /// from the XML.
        /// </summary>
        public object Item(TransformRecordField fldDef)
        {
            object controllerValue = null;
            if (!GetControllerField(fldDef.Name, out controllerValue))
            {
                controllerValue = GetValue(fldDef);
            }
            return controllerValue;
        }

        public object FieldByPosition(int position)
        {
            return null;
        }

        /// <summary>
        /// Reports the end only when the loaded document has no more records and the adapter has no
        /// more documents.
        /// </summary>
        public new bool EOF
        {
            get { return base.EOF && _iocCtrl.EOF; }
        }

        public void ValidateRecord(XmlNode record)
        {
        }

        public string GetControllerField(string field)
        {
            return _iocCtrl.GetField(field);
        }

        public new void MoveChild(string transactionId)
        {
            base.MoveChild(transactionId);
        }

        public new long RecordCount
        {
            get { return base.RecordCount; }
        }

        /// <summary>
        /// Advances within the current document only, unlike MoveNext, which fetches a new
        /// document.
        /// </summary>
        public new void MoveNextRecord()
        {
            base.MoveNext();
        }

        public new void MoveParent()
        {
            base.MoveParent();
        }

        /// <summary>
        /// The base is disposed before the adapter reference is dropped, and the adapter itself is
        /// not disposed here.
        /// </summary>
        public new void Dispose()
        {
            base.Dispose();
            _iocCtrl = null;
        }

        #region IReader Members

        int IReader.RecordCount
        {
            get { return base.RecordCount; }
        }

        string IReader.Source
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Same setup as the public overload, except that the adapter is taken from the transform
        /// definition instead of being passed in.
        /// </summary>
        void IReader.Initialise(TransformDefinition transformDef, bool testMode, SystemConnectorDTO system)
        {
            _tfmDef = transformDef;
            Initialise(transformDef, testMode);
            _iocCtrl = transformDef.IOController.Adapter;
            _iocCtrl.ResetController();
            _controllerFields = _iocCtrl.ControllerFields;
        }

        bool IReader.MoveNext()
        {
            // Any failure during the move is reported as false, and the exception is discarded.
            // Past the current document's end the next one is fetched, then the move goes to its
            // first record.
            try
            {
                if (base.EOF)
                {
                    MoveNext();
                }
                if (!base.EOF)
                {
                    base.MoveNext();
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Field definitions come from the record for the current transaction id. For ids ["A","B"]
        /// where only "A" is a controller field, the result is [controller value of A, XML value of
        /// B], with nulls turned into empty strings.
        /// </summary>
        string[] IReader.GetValues(ref string[] fieldIds)
        {
            var rec = _tfmDef[CurrentTransactionId];
            var values = new string[fieldIds.Length];
            for (var i = 0; i < fieldIds.Length; i++)
            {
                object controllerValue = null;
                if (!GetControllerField(fieldIds[i], out controllerValue))
                {
                    controllerValue = GetValue(rec.FieldByName(fieldIds[i]));
                }
                values[i] = controllerValue == null ? string.Empty : controllerValue.ToString();
            }
            return values;
        }

        bool IReader.MoveChild(string recordId)
        {
            try
            {
                base.MoveChild(recordId);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        bool IReader.MoveParent()
        {
            try
            {
                base.MoveParent();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion

        /// <summary>
        /// Uses a linear, case-sensitive scan, so the first matching name wins. On a miss, the out
        /// value is an empty string and not null.
        /// </summary>
        private bool GetControllerField(string fieldName, out object controllerValue)
        {
            foreach(string fld in _controllerFields)
            {
                if (fld == fieldName)
                { 
                    controllerValue = _iocCtrl.GetField(fld);
                    return true;
                }
            }
            controllerValue = string.Empty;
            return false;
        }
    }
}
