/*
 * Extends the XML reader with stepping: it can collect the entry-path values of every remaining
 * source document, and it can load a source and start at a named record from the document root
 * instead of the entry path.
 */
using Pelrobex.Connectors;
using Pelrobex.Resources;
using Pelrobex.Utils;
using System;
using System.Collections.Generic;
using System.Xml;

namespace Pelrobex.Data.Transform
{
    using JobDefinition;

    [ReaderType(eInputReaderType.eXMLReader)]
    public class XmlSteppableReader : XmlReader, ISteppableReader
    {
        #region constructor

        public XmlSteppableReader(TransformDefinition tfmDef, IOControllerAdapter IOController, bool designerMode)
            : base(tfmDef, IOController, designerMode, GlobalResources.XML_ATTR_XML_READ_INIT_PATH_OPT)
        {

        }

        /// <summary>
        /// Fetches and parses each remaining source and collects the value of every node matching
        /// the entry path; a null value throws SteppableReaderException, and a source with no
        /// matches ends the loop early. It reads from the same IO controller as MoveNextSource.
        /// </summary>
        public List<String> GetEntryValueList()
        {
            List<String> valList = new List<string>();
             String initPath = _tfmDef.Options.GetProperty(GlobalResources.XML_ATTR_XML_READ_INIT_PATH_OPT);
            while (!_iocCtrl.EOF)
            {
                String xml = _iocCtrl.FetchNextTextData();
                XmlHelper xmlHelper = LoadXmlHelper(xml);
                int counter = 0;
                foreach(XmlNode node in xmlHelper.GetNodes(initPath))
                {
                    String val = XmlHelper.GetNodeValue(node);
                    ExceptionExtensions.Check<SteppableReaderException>(val != null,
                        TransformRsrc.STEPPED_READ_ENTRY_NULL_VALUE,
                        initPath);
                    valList.Add(val);
                    counter++;
                }
                if (counter == 0)
                {
                    break;
                }
            }
            return valList;
        }

        /// <summary>
        /// Loads the next source with the document root as the current node, clears the stack and
        /// descends into recordId, so that record's XPath is evaluated from the root.
        /// </summary>
        public void MoveNextSource(string recordId)
        {
            if (!_iocCtrl.EOF)
            {
                String xml = _iocCtrl.FetchNextTextData();
                _xmlHelper = LoadXmlHelper(xml);
                _ptr.Context = _xmlHelper.GetNode("/");
                _nodePosition = 0;
                _stateStack.Clear();
                MoveChild(recordId);
            }
        }
        #endregion

    }
}
