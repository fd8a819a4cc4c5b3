/*
 * Sets up a writer transform of the form-URL writer subtype. It runs the base writer setup, then
 * stores the post type and rewrite type as integer strings and switches the IO controller to HTTP.
 * It also supplies FormUrlWriterTransformAdapter as the table adapter for this transform type.
 */
using System;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
    public class FormURLWriterTransformSetup : WriterTransformSetup
    {
        private const eOutputWriterType WRITER_TYPE = eOutputWriterType.eFormURLWriter;
        public const WriterRewriteType DEFAULT_REWRITE_TYPE = WriterRewriteType.None;
        public const PostURLType DEFAULT_POST_TYPE = PostURLType.FormUrl;
        public const string REWRITE_TYPE_OPT = "rewrite";
        public const string POST_TYPE_OPT = "posttype";
        public const string MAKE_FILE_AS_ATTACHMENT_ATTRIB = "makefileattachment";
        public const string FORM_FIELD_TYPE_ATTRIB = "formfldtype";

        public override void InitialiseTransform(TransformDefinition transformDef)
        {
            // Checked before the base call, so the setup of an already typed definition is not
            // repeated or overwritten.
            if (transformDef.TransformType != (TransformTypes)0)
            {
                return;
            }
            base.InitialiseTransform(transformDef);
            transformDef.TransformSubType = (int) WRITER_TYPE;
            transformDef.Options.SetProperty(POST_TYPE_OPT, ((int) DEFAULT_POST_TYPE).ToString());
            transformDef.Options.SetProperty(REWRITE_TYPE_OPT, ((int) DEFAULT_REWRITE_TYPE).ToString());
            // Set after the base call, so this type holds even if the base setup chose another
            // controller.
            transformDef.IOController.Type = IOControllerType.eHttpController;
        }

        protected override ITransformTableAdapter GetTransformTableAdapter(TransformDefinition tfmDef)
        {
            return new FormUrlWriterTransformAdapter(tfmDef);
        }
    }
}
