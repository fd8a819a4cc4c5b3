using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
    /// <summary>
    /// Maps a transform type, plus a reader or writer subtype where one applies, to the setup
    /// object that initialises new transforms of that kind.
    /// </summary>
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
            // Any type not listed here, including NONE, falls through to the null return at the
            // end, so callers must handle a null setup.
            switch (tfmType)
            {
                case TransformTypes.INPUT_READER:

                    // The subtype is only interpreted for readers and writers; it is cast to the
                    // reader enum here and to the writer enum below, so the same integer means
                    // different things per type.
                    switch ((eInputReaderType)subType)
                    {
                        case eInputReaderType.CSV:
                            return new CSVReaderTransformSetup();

                        case eInputReaderType.DATABASE:
                            return new DBReaderTransformSetup();

                        case eInputReaderType.FIXEDWIDTH:
                            return new FixedWidthReaderTransformSetup();

                        case eInputReaderType.XML:
                            return new XMLReaderTransformSetup();

                        case eInputReaderType.XL:
                            return new ExcelReaderTransformSetup();

                        // Both custom reader variants share one setup class, so any difference
                        // between them has to be handled inside that class.
                        case eInputReaderType.CUSTOM:
                        case eInputReaderType.CUSTOM_SCHEMA:
                            return new CustomReaderSetup();

                        case eInputReaderType.JSON:
                            return new JSONReaderTransformSetup();

                        case eInputReaderType.HTTP_LISTENER:
                            return new HttpListenerReaderTransformSetup();

                        case eInputReaderType.PARAMETER:
                            return new ParameterReaderTransformSetup();

                        case eInputReaderType.FORMURLENCODED:
                            return new FormURLEncodedReaderTransformSetup();

                        // An unknown reader subtype returns null rather than throwing.
                        default:
                            return null;
                    }

                case TransformTypes.TRANSLATE:
                    return new TranslateTransformSetup();

                case TransformTypes.AGGREGATE:
                    return new AggregateTransformSetup();

                case TransformTypes.FILTER:
                    return new FilterTransformSetup();

                case TransformTypes.FLATTEN:
                    return new FlattenTransformSetup();

                case TransformTypes.HEIRARCHY:
                    return new HeirarchyTransformSetup();

                case TransformTypes.MAP:
                    return new MapTransformSetup();

                case TransformTypes.SORT:
                    return new SortTransformSetup();

                case TransformTypes.OUTPUT_WRITER:
                    // Writer subtypes use a separate enum from readers; a value valid for one need
                    // not match the same format in the other.
                    switch ((eOutputWriterType)subType)
                    {
                        case eOutputWriterType.CSV:
                            return new CSVWriterTransformSetup();
                        case eOutputWriterType.DATABASE:
                            return new DBWriterTransformSetup();
                        case eOutputWriterType.XML:
                            return new XMLWriterTransformSetup();
                        case eOutputWriterType.XL:
                            return new XLWriterTransformSetup();
                        case eOutputWriterType.FIXEDWIDTH:
                            return new FixedWidthWriterTransformSetup();
                        case eOutputWriterType.JSON:
                            return new JSONWriterTransformSetup();
                        case eOutputWriterType.FORMURLENCODED:
                            return new FormURLWriterTransformSetup();
                        case eOutputWriterType.REDIRECT:
                            return new RedirectWriterTransformSetup();
                        // An unknown writer subtype returns null, the same as for readers.
                        default:
                            return null;
                    }

                // Every connector and generic reader/writer type shares one setup class, so adding
                // a type to this list gives it the same default initialisation.
                case TransformTypes.CONNECTOR_READER_WRITER:
                case TransformTypes.CRM_FROM_GENERIC:
                case TransformTypes.CRM_TO_GENERIC:
                case TransformTypes.ERP_FROM_GENERIC:
                case TransformTypes.ERP_TO_GENERIC:
                case TransformTypes.PLATFORM_FROM_GENERIC:
                case TransformTypes.PLATFORM_TO_GENERIC:
                case TransformTypes.GENERAL_DATA_READER_WRITER:
                case TransformTypes.DXA_READER_WRITER:
                    return new CustomConnectorTransformSetup();

                case TransformTypes.SCRIPT_TASK:
                    return new ScriptTaskSetup();

                case TransformTypes.EMAIL_TASK:
                    return new EmailTaskSetup();

                case TransformTypes.PROCESS_TASK:
                    return new ProcessTaskSetup();

                case TransformTypes.FILE_TASK:
                    return new FileTaskSetup();

                case TransformTypes.FTP_TASK:
                    return new FTPTaskSetup();

            }
            // Reached for NONE and any unlisted type.
            return null;
        }
    }
}
