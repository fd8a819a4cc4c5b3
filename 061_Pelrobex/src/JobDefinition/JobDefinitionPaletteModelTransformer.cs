/*
 * Builds the client-side view of a job definition as a tree of transform models plus a flat list
 * of annotations. The top-level transforms, those whose parent is the empty string, become the
 * entry transforms. GetChildren and GetTransformModel call each other to copy each transform's
 * nested transforms to any depth. Annotation fields are copied one-to-one.
 */
using System.Linq;

namespace Pelrobex.JobDefinition
{

    public static class JobDefinitionPaletteModelTransformer
    {
        /// <summary>
        /// Every transform model gets this same limit. Nothing in the definition can raise or lower
        /// it.
        /// </summary>
        const int MAX_INBOUND_CONNECTIONS = 1;

        public static Model.Transforms ToClientModel(this JobDefinition jobDef)
        {
            return new Model.Transforms
            {
                EntryTfms = GetChildren(jobDef.TransformsByParent(string.Empty)),
                Annotations = jobDef.Annotations.Select(annotation =>
                    new Model.TransformAnnotation
                    {
                        HashCode = annotation.HashCode,
                        Content = annotation.Content,
                        OffsetX = annotation.OffsetX,
                        OffsetY = annotation.OffsetY,
                        ContentHeight = annotation.ContentHeight,
                        ContentWidth = annotation.ContentWidth,
                        X = annotation.X,
                        Y = annotation.Y,
                        Height = annotation.Height,
                        Width = annotation.Width,
                        Colour = annotation.Colour
                    }).ToList()
            };
        }

        private static System.Collections.Generic.List<Model.Transform> GetChildren(System.Collections.Generic.List<TransformDefinition> childTfms)
        {
            // Each child is converted with GetTransformModel, which calls back into here for that
            // child's own children. The recursion goes as deep as the nesting goes.
            return childTfms.Select(childDef => GetTransformModel(childDef)).ToList();
        }

        private static Model.Transform GetTransformModel(TransformDefinition tfmDef)
        {
            var model = new Model.Transform
            {
                HashCode = tfmDef.HashCode,
                TransformId = tfmDef.TransformId,
                TransformType = tfmDef.TransformType,
                SubType = tfmDef.TransformSubType,
                Assembly = tfmDef.Options.GetProperty(Resources.GlobalResources.CUS_CONNECT_ASSEMBLY_NAME_OPT),
                Comment = tfmDef.Options.GetProperty(Resources.GlobalResources.XML_ATTR_TRANSFORM_DESCRIPTION),
                X = System.Convert.ToInt32(tfmDef.GetAttribute(Resources.GlobalResources.XML_ATTR_TRANSFORM_DEFINITION_POS_LEFT)),
                Y = System.Convert.ToInt32(tfmDef.GetAttribute(Resources.GlobalResources.XML_ATTR_TRANSFORM_DEFINITION_POS_TOP)),
                MaxInboundConnections = MAX_INBOUND_CONNECTIONS
            };
            // Children is assigned only when there is at least one child transform. Leaf
            // transforms keep the model's default value for Children.
            if (tfmDef.ChildrenTransforms.Count > 0)
            {
                model.Children = GetChildren(tfmDef.ChildrenTransforms);
            }
            return model;
        }

    }
}
