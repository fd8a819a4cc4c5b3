using System;
using System.Collections.Generic;
using Pelrobex.Connectors;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition.FieldMaps
{
    /// <summary>
    /// The document shape for one record type: its columns, capabilities,
    /// identity and template attributes, and the hooks run around a save.
    /// One schema per transform type, optionally qualified by a sub-type.
    /// </summary>
    public class FieldMapSchema
    {
        /// <summary>
        /// Matches every sub-type of a transform type.
        /// </summary>
        public const int ANY_SUBTYPE = -1;

        /// <param name="transformType">The transform type this schema
        /// describes.</param>
        public FieldMapSchema(TransformTypes transformType)
            : this(transformType, ANY_SUBTYPE)
        {
        }

        /// <summary>Whether new entry names are seeded from the parent.
        /// True by default.</summary>
        public bool SeedNameFromParent
        {
            // All three flags default to true, so a schema allows everything unless told
            // otherwise.
            get;
            set;
        } = true;

        /// <summary>Whether entries may be added. True by default.
        /// </summary>
        public bool AllowAdd
        {
            get;
            set;
        } = true;

        /// <summary>Whether entries may be deleted. True by default.
        /// </summary>
        public bool AllowDelete
        {
            get;
            set;
        } = true;

        /// <param name="transformType">The transform type this schema
        /// describes.</param>
        /// <param name="transformSubType">The sub-type, or
        /// <see cref="ANY_SUBTYPE"/> to match any of them.</param>
        public FieldMapSchema(TransformTypes transformType,
                int transformSubType)
        {
            // The single-argument constructor arrives here with ANY_SUBTYPE, which is -1.
            TransformType = transformType;
            TransformSubType = transformSubType;
        }

        /// <summary>
        /// The transform type this schema describes.
        /// </summary>
        public TransformTypes TransformType
        {
            get;
        }

        /// <summary>
        /// The sub-type, or <see cref="ANY_SUBTYPE"/> to match any.
        /// </summary>
        public int TransformSubType
        {
            get;
        }

        /// <summary>
        /// The columns the Field Maps window shows for a record, in display
        /// order.
        /// </summary>
        public IReadOnlyList<FieldMapColumn> Columns
        {
            get;
            // Not set by any constructor, so it is null until assigned; the same holds for the
            // other list properties.
            set;
        }

        /// <summary>
        /// The record's editing capabilities.
        /// </summary>
        public FieldMapCapabilities Capabilities
        {
            get;
            set;
        }

        /// <summary>
        /// The attributes identifying a mapping.
        /// </summary>
        public IReadOnlyList<string> FieldIdentityAttributes
        {
            get;
            set;
        }

        /// <summary>
        /// The template's declared attributes.
        /// </summary>
        public IReadOnlyList<string> TemplateAttributes
        {
            get;
            set;
        }

        /// <summary>
        /// Resolves the capabilities for a record of a transform; when
        /// null, <see cref="Capabilities"/> apply.
        /// </summary>
        public Func<TransformDefinition, string, FieldMapCapabilities>
                CapabilitiesFor
        {
            get;
            set;
        }

        /// <summary>
        /// Resolves additional attributes from the transform and its
        /// table adapter; may be null.
        /// </summary>
        public Func<TransformDefinition, ITransformTableAdapter,
                IReadOnlyList<string>> DynamicAttributes
        {
            get;
            set;
        }

        /// <summary>
        /// Hook run after a record is saved; may be null.
        /// </summary>
        public Action<TransformDefinition, TransformRecordDefinition>
                PostSave
        {
            get;
            set;
        }

        /// <summary>
        /// The capabilities for a record: the result of
        /// <see cref="CapabilitiesFor"/> when set, otherwise
        /// <see cref="Capabilities"/>.
        /// </summary>
        public FieldMapCapabilities CapabilitiesForRecord(
                TransformDefinition transformDefinition, string recordId)
        {
            // The delegate takes precedence over the fixed Capabilities whenever it is set, and
            // its result may itself be null.
            if (CapabilitiesFor == null)
            {
                return Capabilities;
            }
            return CapabilitiesFor(transformDefinition, recordId);
        }
    }
}
