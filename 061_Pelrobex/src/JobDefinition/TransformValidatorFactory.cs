/*
 * Maps a transform type to a new validator instance, also using the reader subtype for read
 * transforms. It returns null when that kind of transform has no validator.
 */
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
    public class TransformValidatorFactory
    {
        public ITransformValidator CreateValidator(TransformTypes tfmType, int subType)
        {
            switch (tfmType)
            {
                case TransformTypes.eRead:

                    // The subtype is only read for eRead, where it is cast to a reader type. CSV,
                    // eXLReader, fixed-length and JSON readers all share CSVInputValidator.
                    switch ((eInputReaderType)subType)
                    {
                        case eInputReaderType.eCSVReader:
                        case eInputReaderType.eXLReader:
                        case eInputReaderType.eFixedLengthReader:
                        case eInputReaderType.eJSONReader:
                            return new CSVInputValidator();

                        case eInputReaderType.eDBReader:
                            return new DBReaderValidator();

                        default:
                            break;
                    }
                    break;

                case TransformTypes.eAggregate:
                    return new AggregateTransformValidator();

                case TransformTypes.eFlatten:
                    // Creating a new instance on each call matters here, because
                    // FlattenTransformValidator keeps the error list given to it by SetErrorList.
                    return new FlattenTransformValidator();

                case TransformTypes.eHeirarchy:
                    return new HeirarchyTransformValidator();

                case TransformTypes.eSort:
                    return new SortTransformValidator();

                case TransformTypes.eTaskScript:
                    return new ScriptTaskValidator();

                default:
                    break;
            }

            // Unlisted types and reader subtypes fall through to null, so callers must check the
            // result before using it.
            return null;
        }
    }
}
