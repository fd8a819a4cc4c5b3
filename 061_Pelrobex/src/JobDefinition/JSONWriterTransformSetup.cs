/*
 * Sets up a new transform as a JSON write transform, but only while its TransformType is still the
 * zero value. The base WriterTransformSetup runs first; then the JSON writer subtype, empty
 * initial-path and commit options, the outer-structure flag and the rewrite type are stored, and a
 * file IO controller is chosen. GetTransformTableAdapter links this setup to
 * JSONWriterTransformAdapter.
 */
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
    /// <summary>
    /// Transform setup for the native JSON output writer (IMIO type 7).
    /// </summary>
    public class JSONWriterTransformSetup : WriterTransformSetup
    {
        private const eOutputWriterType WRITER_TYPE = eOutputWriterType.eJSONWriter;
        private const bool OMIT_OUTER_STRUCTURE = false;

        public const WriterRewriteType DEFAULT_REWRITE_TYPE = WriterRewriteType.None;
        public const string REWRITE_TYPE_OPT = "rewrite";
        public const string REPLAY_KEY_FIELD_ATTRIB = "rewritekey";

        public override void InitialiseTransform(TransformDefinition transformDef)
        {
            if (transformDef.TransformType == (TransformTypes)0)
            {
                base.InitialiseTransform(transformDef);

                transformDef.TransformSubType = (int)eOutputWriterType.eJSONWriter;

                transformDef.Options.SetProperty(
                    GlobalResources.XML_ATTR_XML_READ_INIT_PATH_OPT,
                    string.Empty);

                transformDef.Options.SetProperty(
                    GlobalResources.XML_ATTR_WRITER_COMMIT_OPT,
                    string.Empty);

                // Booleans and enums are stored as text. OMIT_OUTER_STRUCTURE.ToString() gives
                // "False", and WriterRewriteType.None is stored as its integer value in text form.
                transformDef.Options.SetProperty(
                    GlobalResources.JSON_WRITER_OMIT_OUTER_STRUCTURE,
                    OMIT_OUTER_STRUCTURE.ToString());

                transformDef.Options.SetProperty(
                    REWRITE_TYPE_OPT,
                    ((int)DEFAULT_REWRITE_TYPE).ToString());

                transformDef.IOController.Type = IOControllerType.eFileController;
            }
        }

        protected override ITransformTableAdapter GetTransformTableAdapter(TransformDefinition tfmDef)
            => new JSONWriterTransformAdapter(tfmDef);
    }
}
