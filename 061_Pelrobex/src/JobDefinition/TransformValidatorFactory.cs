using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
    public class TransformValidatorFactory
    {
        /// <summary>
        /// Maps a transform type, and for readers the reader subtype, to its validator. Returns
        /// null for any type with no validator, so callers must handle null.
        /// </summary>
        public ITransformValidator CreateValidator(TransformTypes tfmType, int subType)
        {
            switch (tfmType)
            {
                case TransformTypes.eTransformTypeReader:

                    // subType is interpreted as a reader kind only for reader transforms.
                    switch ((eInputReaderType)subType)
                    {
                        case eInputReaderType.eInputReaderTypeDelimited:
                        case eInputReaderType.eInputReaderTypeMultiDelimted:
                        case eInputReaderType.eInputReaderTypeFixedWidth:
                        case eInputReaderType.eInputReaderTypeLogEntries:
                            // All text-line readers share a single validator.
                            return new CSVInputValidator();

                        case eInputReaderType.eInputReaderTypeDB:
                            return new DBReaderValidator();

                        default:
                            break;
                    }
                    break;

                case TransformTypes.eTransformTypeAggregate:
                    return new AggregateTransformValidator();

                case TransformTypes.eTransformTypeFlatten:
                    return new FlattenTransformValidator();

                case TransformTypes.eTransformTypeHeirarchy:
                    return new HeirarchyTransformValidator();

                case TransformTypes.eTransformTypeSort:
                    return new SortTransformValidator();

                case TransformTypes.eTransformTypeScript:
                    return new ScriptTaskValidator();

                default:
                    break;
            }

            return null;
        }
    }
}
