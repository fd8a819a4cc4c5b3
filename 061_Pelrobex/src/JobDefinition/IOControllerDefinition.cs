/*
 * Wraps the XML node that holds an IO controller's type attribute and its options child for one
 * transform. The first constructor builds a new outer node and inserts an empty options node,
 * leaving the type at its default with no type attribute written. The second wraps a loaded node,
 * binds Options to its options child and parses the stored type. Changing Type clears the options,
 * writes the numeric type and lets a type-specific setup initialise the transform.
 */
using Pelrobex.Utils;
using System;
using System.Xml;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
    public class IOControllerDefinition
    {

        private XmlNode _IODefinition;
        private IOControllerType _type;
        private TransformDefinition _tfmDef;

        public IOControllerDefinition(TransformDefinition tfmDef, XmlHelper helper)
        {

            _IODefinition = helper.GenerateNode(GlobalResources.XML_IOCTRL_OUTER_NODE);
            _tfmDef = tfmDef;
            Options = new PropertyHelper(helper);

            InsertNode(Options.GetXmlNode());

        }

        public IOControllerDefinition(TransformDefinition tfmDef, XmlNode IODefinition)
        {

            _IODefinition = IODefinition;
            _tfmDef = tfmDef;
            Options = new PropertyHelper(_IODefinition.SelectSingleNode(GlobalResources.XML_OPTIONS_NODE));

            string sType = GetAttribute("type");

            try
            {
                // Any conversion failure becomes a FormatException that names the raw attribute
                // text; the original exception is not kept as the inner exception.
                _type = Converter.ConvertTo<IOControllerType>(sType);
            }
            catch (Exception)
            {
                throw new FormatException(string.Format(JobDefinitionRsrc.IO_CONTROLLER_INVALID_TYPE, sType));
            }
        }

        public PropertyHelper Options { get; }

        public TransformDefinition TransformDefinition
        {
            get { return _tfmDef; }
        }

        public IOControllerType Type
        {
            get { return _type; }
            set
            {

                // Assigning the current type does nothing, so the existing options survive.
                if (_type != value)
                {
                    // Options are cleared before the setup runs, so the new controller's
                    // initialisation starts from an empty options node.
                    _IODefinition.SelectSingleNode(GlobalResources.XML_OPTIONS_NODE).RemoveAll();
                    _type = value;
                    // The type is stored as integer text; for example, an enum member whose
                    // underlying value is 3 is written as "3", which the loading constructor later
                    // reads back.
                    SetAttribute("type", Convert.ToInt32(value).ToString());
                    // This runs after the type has changed and the attribute has been written, so
                    // a type without a setup leaves that new state in place when the exception
                    // below is thrown.
                    ControllerSetup(value).InitialiseTransform(_tfmDef);
                }

            }
        }

        public void SetAttribute(string name, string value)
        {
            // A new AttributeHelper is made on each call, so attribute access keeps no state
            // between calls.
            new AttributeHelper(_IODefinition).SetAttribute(name, value);
        }

        public string GetAttribute(string name)
        {
            return new AttributeHelper(_IODefinition).AttributeByName(name);
        }

        public string GetProperty(string name)
        {
            return Options.GetProperty(name);
        }

        public void SetProperty(string name, string value)
        {
            Options.SetProperty(name, value, false);
        }

        public void DeleteProperty(string name)
        {
            Options.DeleteProperty(name);
        }

        public XmlNode GetXmlNode()
        {
            return _IODefinition;
        }

        public void InsertNode(XmlNode IONode)
        {
            XmlHelper.InsertNode(IONode, _IODefinition);
        }

        private IIOControllerSetup ControllerSetup(IOControllerType controllerType)
        {

            // Each supported type maps to its own setup; any other value throws
            // NotImplementedException.
            switch (controllerType)
            {

                case IOControllerType.eFileController:
                    return new FileIOControllerSetup();
                case IOControllerType.eDBController:
                    return new DBIOControllerSetup();
                case IOControllerType.eHttpController:
                    return new HttpControllerSetup();
                case IOControllerType.eEmailController:
                    return new EMailIOControllerSetup();
                case IOControllerType.eParameterController:
                    return new ParameterIOControllerSetup();
                case IOControllerType.eHttpListenerController:
                    return new HttpListenerIOControllerSetup();
                case IOControllerType.eTransactionController:
                    return new TransactionIOControllerSetup();
                default:
                    throw new NotImplementedException();

            }
        }
    }

}
