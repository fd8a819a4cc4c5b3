/*
 * Turns a job definition into a Newtonsoft JSON tree. ToJSON writes the job id, then the entry
 * transforms (those returned by TransformsByParent for an empty parent id), then the annotations.
 * ConvertTransformDefinition and GetTransformsChildren call each other, so each transform's
 * children nest under it and the JSON depth follows the transform tree. Annotations are written as
 * flat objects with short lowercase keys. The public constants are the JSON key names.
 */
using Newtonsoft.Json.Linq;
using Pelrobex.Resources;
using System.Collections.Generic;
using System.Linq;

namespace Pelrobex.JobDefinition
{
    public static class JobDefinitionJSONTransformer
    {
        /// <summary>
        /// Every transform object gets this fixed value as MaxInboundConnections; nothing is read
        /// from the transform itself.
        /// </summary>
        private const int MAX_INBOUND_CONNECTIONS = 1;

        public const string JOB_ID_PROPERTY = "JobId";
        public const string JOB_ID_TFMS_PROPERTY = "transforms";
        public const string JOB_ID_ANNOTATIONS_PROPERTY ="annotations";
        public const string JOB_ID_ENTRY_TFMS_PROPERTY = "EntryTfms";

        public const string TFM_ID_PROPERTY = "TransformId";
        public const string TFM_TYPE_PROPERTY = "TransformType";
        public const string TFM_SUBTYPE_PROPERTY = "SubType";
        public const string TFM_CONNECTOR_ASSEMBLY_PROPERTY = "Assembly";
        public const string TFM_HASH_PROPERTY = "HashCode";
        public const string TFM_COMMENT_PROPERTY = "Comment";
        public const string TFM_X_LOC_PROPERTY = "X";
        public const string TFM_Y_LOC_PROPERTY = "Y";
        public const string TFM_CHILDREN_PROPERTY = "Children";
        public const string TFM_MAX_INBOUND_PROPERTY = "MaxInboundConnections";

        /// <summary>
        /// Take the top-level Job Definition and transform into JSON structure
        /// </summary>
        /// <param name="jobDef">Job definition for transformation</param>
        /// <returns>JSON version of job definition</returns>
        public static JObject ToJSON(this JobDefinition jobDef)
        {
            var result = new JObject();
            result.Add(new JProperty(JOB_ID_PROPERTY, jobDef.JobId));
            // An empty parent id selects the top-level transforms. Their descendants are reached
            // through the recursion in ConvertTransformDefinition, not listed here.
            result.Add(new JProperty(JOB_ID_ENTRY_TFMS_PROPERTY, GetTransformsChildren(jobDef.TransformsByParent(string.Empty))));
            result.Add(new JProperty(JOB_ID_ANNOTATIONS_PROPERTY, GetAnnotations(jobDef)));
            return result;
        }

        private static JArray GetAnnotations(JobDefinition jobDef)
        {
            // An empty Annotations collection yields an empty JSON array, so the "annotations" key
            // is always present.
            var annotations = jobDef.Annotations.Select(annotation => GetAnnotation(annotation)).ToArray();
            return new JArray(annotations);
        }

        private static JObject GetAnnotation(Annotation annotation)
        {
            var result = new JObject();
            // Annotation keys are literal lowercase strings, not the class constants, so any
            // consumer must match these exact spellings.
            result.Add(new JProperty("hashcode", annotation.HashCode));
            result.Add(new JProperty("content", annotation.Content));
            result.Add(new JProperty("contentx", annotation.OffsetX));
            result.Add(new JProperty("contenty", annotation.OffsetY));
            result.Add(new JProperty("contenth", annotation.ContentHeight));
            result.Add(new JProperty("contentw", annotation.ContentWidth));
            result.Add(new JProperty("x", annotation.X));
            result.Add(new JProperty("y", annotation.Y));
            result.Add(new JProperty("h", annotation.Height));
            result.Add(new JProperty("w", annotation.Width));
            result.Add(new JProperty("colour", annotation.Colour));
            return result;
        }

        /// <summary>
        /// Take a list of transforms and convert into a JSON structure for each
        /// </summary>
        /// <param name="childTfms">List of transforms to convert</param>
        /// <returns>JSON version</returns>
        private static JArray GetTransformsChildren(List<TransformDefinition> childTfms)
        {
            // ToArray builds every child object first, so a deep tree is converted depth-first
            // before the array is wrapped.
            var transformDefinitions = childTfms.Select(childDef => ConvertTransformDefinition(childDef)).ToArray();
            return new JArray(transformDefinitions);
        }

        /// <summary>
        /// Take the transform description and convert to the JSON version
        /// </summary>
        /// <param name="tfmDef">Transform definition to convert</param>
        /// <returns>JSON version</returns>
        private static JObject ConvertTransformDefinition(TransformDefinition tfmDef)
        {
            var result = new JObject();
            // A null entry becomes an empty object {} rather than being dropped, so the array
            // keeps the same length and positions as the source list.
            if (tfmDef == null)
            {
                return result;
            }
            result.Add(new JProperty(TFM_ID_PROPERTY, tfmDef.TransformId));
            result.Add(new JProperty(TFM_HASH_PROPERTY, tfmDef.HashCode));
            result.Add(new JProperty(TFM_TYPE_PROPERTY, tfmDef.TransformType));
            result.Add(new JProperty(TFM_SUBTYPE_PROPERTY, tfmDef.TransformSubType));
            // Assembly and Comment come from the transform's Options property bag, while X and Y
            // come from the position attributes (left and top).
            result.Add(new JProperty(TFM_CONNECTOR_ASSEMBLY_PROPERTY, tfmDef.Options.GetProperty(GlobalResources.CUS_CONNECT_ASSEMBLY_NAME_OPT)));
            result.Add(new JProperty(JobDefinitionJSONTransformer.TFM_X_LOC_PROPERTY, tfmDef.GetAttribute(GlobalResources.XML_ATTR_TRANSFORM_DEFINITION_POS_LEFT)));
            result.Add(new JProperty(JobDefinitionJSONTransformer.TFM_Y_LOC_PROPERTY, tfmDef.GetAttribute(GlobalResources.XML_ATTR_TRANSFORM_DEFINITION_POS_TOP)));
            result.Add(new JProperty(TFM_COMMENT_PROPERTY, tfmDef.Options.GetProperty(GlobalResources.XML_ATTR_TRANSFORM_DESCRIPTION)));
            result.Add(new JProperty(TFM_MAX_INBOUND_PROPERTY, MAX_INBOUND_CONNECTIONS));
            // The Children key is written only when there are children. A leaf therefore has nine
            // properties and a parent has ten, and readers must treat a missing key as no
            // children.
            if (tfmDef.ChildrenTransforms.Count > 0)
            {
                result.Add(new JProperty(TFM_CHILDREN_PROPERTY, GetTransformsChildren(tfmDef.ChildrenTransforms)));
            }
            return result;
        }
    }
}
