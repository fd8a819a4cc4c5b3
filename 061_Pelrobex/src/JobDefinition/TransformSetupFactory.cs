/*
 * Maps a transform type, plus a numeric subtype for readers and writers, to a new object
 * implementing ITransformSetup. Readers and writers use the subtype to pick a concrete setup
 * class, and every other type ignores it. Several cases share one class: the custom and Accpac
 * readers both get CustomReaderSetup, and each listed connector type gets
 * CustomConnectorTransformSetup. Any combination without a case yields null, so callers must check
 * the result before using it.
 */
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
    public class TransformSetupFactory
    {
        /// <summary>
        /// Creates a specific transform setup given type and subtype
        /// </summary>
        /// <param name="tfmType"></param>
        /// <param name="subType"></param>
        /// <returns></returns>
        public ITransformSetup CreateTransformSetup(TransformTypes tfmType, int subType)
        {
            // Example: (eWrite, (int)eOutputWriterType.eXLWriter) goes into the writer switch and
            // returns an XLWriterTransformSetup. (eSort, 42) returns a SortTransformSetup, because
            // subType is read only for eRead and eWrite.
            switch (tfmType)
            {
                case TransformTypes.eRead:

                    // Casting an int to an enum never fails, so an out-of-range subtype does not
                    // throw here; it reaches the default branch and returns null.
                    switch ((eInputReaderType)subType)
                    {
                        case eInputReaderType.eCSVReader:
                            return new CSVReaderTransformSetup();

                        case eInputReaderType.eDBReader:
                            return new DBReaderTransformSetup();

                        case eInputReaderType.eFixedLengthReader:
                            return new FixedWidthReaderTransformSetup();

                        case eInputReaderType.eXMLReader:
                            return new XMLReaderTransformSetup();

                        case eInputReaderType.eXLReader:
                            return new ExcelReaderTransformSetup();

                        // Both reader kinds get the same setup class.
                        case eInputReaderType.eCustomReader:
                        case eInputReaderType.eAccpacReader:
                            return new CustomReaderSetup();

                        case eInputReaderType.eJSONReader:
                            return new JSONReaderTransformSetup();

                        case eInputReaderType.eHttpRequestReader:
                            return new HttpListenerReaderTransformSetup();

                        case eInputReaderType.eParameterReader:
                            return new ParameterReaderTransformSetup();

                        case eInputReaderType.eFormURLEncodedReader:
                            return new FormURLEncodedReaderTransformSetup();

                        // An unknown reader subtype returns here, so control never falls through
                        // to the other transform types.
                        default:
                            return null;
                    }

                case TransformTypes.eTranslate:
                    return new TranslateTransformSetup();

                case TransformTypes.eAggregate:
                    return new AggregateTransformSetup();

                case TransformTypes.eFilter:
                    return new FilterTransformSetup();

                case TransformTypes.eFlatten:
                    return new FlattenTransformSetup();

                case TransformTypes.eHeirarchy:
                    return new HeirarchyTransformSetup();

                case TransformTypes.eMap:
                    return new MapTransformSetup();

                case TransformTypes.eSort:
                    return new SortTransformSetup();

                case TransformTypes.eWrite:
                    // The same cast as for readers: only the listed writer subtypes produce a
                    // setup, and any other value returns null.
                    switch ((eOutputWriterType)subType)
                    {
                        case eOutputWriterType.eCSVWriter:
                            return new CSVWriterTransformSetup();
                        case eOutputWriterType.eDBWriter:
                            return new DBWriterTransformSetup();
                        case eOutputWriterType.eXMLWriter:
                            return new XMLWriterTransformSetup();
                        case eOutputWriterType.eXLWriter:
                            return new XLWriterTransformSetup();
                        case eOutputWriterType.eFixedLengthWriter:
                            return new FixedWidthWriterTransformSetup();
                        case eOutputWriterType.eJSONWriter:
                            return new JSONWriterTransformSetup();
                        case eOutputWriterType.eFormURLWriter:
                            return new FormURLWriterTransformSetup();
                        case eOutputWriterType.eRedirectWriter:
                            return new RedirectWriterTransformSetup();
                        default:
                            return null;
                    }

                // All nine of these types produce the same CustomConnectorTransformSetup, so
                // adding another connector type here needs no new setup class.
                case TransformTypes.eSageAccpac:
                case TransformTypes.eSage200:
                case TransformTypes.eSageCRM:
                case TransformTypes.eSalesForce:
                case TransformTypes.eCybersource:
                case TransformTypes.eSagePay:
                case TransformTypes.eSage50:
                case TransformTypes.eSageX3:
                case TransformTypes.eCustomConnector:
                    return new CustomConnectorTransformSetup();

                case TransformTypes.eTaskScript:
                    return new ScriptTaskSetup();

                case TransformTypes.eTaskEmail:
                    return new EmailTaskSetup();

                case TransformTypes.eTaskExecute:
                    return new ProcessTaskSetup();

                case TransformTypes.eTaskFileSystem:
                    return new FileTaskSetup();

                case TransformTypes.eTaskFTP:
                    return new FTPTaskSetup();

            }
            // Reached for any transform type without a case above, including values cast from
            // unknown integers.
            return null;
        }
    }
}
