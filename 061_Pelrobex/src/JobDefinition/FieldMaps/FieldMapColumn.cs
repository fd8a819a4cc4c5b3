using System;

namespace Pelrobex.JobDefinition.FieldMaps
{
    /// <summary>
    /// A column the Field Maps window shows for a record: the field
    /// attribute it edits, how it is edited, whether it is shown or
    /// written, and how its value is defaulted and read.
    /// </summary>
    public class FieldMapColumn
    {
        /// <summary>
        /// Instances come only from the factory methods; the optional settings are added through
        /// the chained With methods, which change this instance in place.
        /// </summary>
        private FieldMapColumn(string attribute, FieldMapColumnKind kind,
                bool isReadOnly, bool isVisible)
        {
            Attribute = attribute;
            Kind = kind;
            IsReadOnly = isReadOnly;
            IsVisible = isVisible;
        }

        /// <summary>The attribute name.</summary>
        public string Attribute
        {
            get;
        }

        /// <summary>How the column is edited.</summary>
        public FieldMapColumnKind Kind
        {
            get;
        }

        /// <summary>Whether the column is read-only.</summary>
        public bool IsReadOnly
        {
            get;
        }

        /// <summary>Whether the column is shown.</summary>
        public bool IsVisible
        {
            get;
        }

        /// <summary>The display label, or null when the attribute itself
        /// is to be displayed.</summary>
        public string Header
        {
            get;
            private set;
        }

        /// <summary>Predicate deciding whether the value is written.
        /// Null means unconditional.</summary>
        public Func<string, bool> WriteWhen
        {
            get;
            private set;
        }

        /// <summary>The transform-level form of
        /// <see cref="WriteWhen"/>: the predicate also sees the owning
        /// transform. Null means unconditional.</summary>
        public Func<Pelrobex.JobDefinition.TransformDefinition, string, bool>
                TransformWriteWhen
        {
            get;
            private set;
        }

        /// <summary>A constant default value for the column.</summary>
        public string DefaultValue
        {
            get;
            private set;
        }

        /// <summary>A default computed from the field being edited.
        /// </summary>
        public Func<Pelrobex.JobDefinition.TransformRecordField, string>
                DefaultValueProvider
        {
            get;
            private set;
        }

        /// <summary>The default used for a value taken from a parent
        /// field.</summary>
        public string ForeignDefault
        {
            get;
            private set;
        }

        /// <summary>Reads the column's value from a field.</summary>
        public Func<Pelrobex.JobDefinition.TransformRecordField, string>
                Read
        {
            get;
            private set;
        }

        /// <summary>Declares a hidden, read-only column.</summary>
        public static FieldMapColumn Hidden(string attribute)
        {
            // Without a kind, the column defaults to LETTER.
            return new FieldMapColumn(attribute,
                    FieldMapColumnKind.Text, true, false);
        }

        /// <summary>Declares a hidden, read-only column of the given
        /// kind.</summary>
        public static FieldMapColumn Hidden(string attribute,
                FieldMapColumnKind kind)
        {
            return new FieldMapColumn(attribute, kind, true, false);
        }

        /// <summary>Declares a visible, read-only column.</summary>
        public static FieldMapColumn ReadOnly(string attribute,
                FieldMapColumnKind kind)
        {
            return new FieldMapColumn(attribute, kind, true, true);
        }

        /// <summary>Declares a visible, editable column.</summary>
        public static FieldMapColumn Editable(string attribute,
                FieldMapColumnKind kind)
        {
            return new FieldMapColumn(attribute, kind, false, true);
        }

        public FieldMapColumn WithHeader(string header)
        {
            Header = header;
            return this;
        }

        /// <summary>
        /// Sets only WriteWhen; a transform-level predicate set through the other overload is kept
        /// alongside it.
        /// </summary>
        public FieldMapColumn WithWriteWhen(Func<string, bool> writeWhen)
        {
            WriteWhen = writeWhen;
            return this;
        }

        public FieldMapColumn WithWriteWhen(
                Func<Pelrobex.JobDefinition.TransformDefinition, string, bool>
                        writeWhen)
        {
            TransformWriteWhen = writeWhen;
            return this;
        }

        public FieldMapColumn WithDefault(string defaultValue)
        {
            DefaultValue = defaultValue;
            return this;
        }

        /// <summary>
        /// Sits beside the constant DefaultValue rather than replacing it; which one wins is up to
        /// the caller.
        /// </summary>
        public FieldMapColumn WithDefault(
                Func<Pelrobex.JobDefinition.TransformRecordField, string>
                        defaultValueProvider)
        {
            DefaultValueProvider = defaultValueProvider;
            return this;
        }

        public FieldMapColumn WithForeignDefault(string foreignDefault)
        {
            ForeignDefault = foreignDefault;
            return this;
        }

        public FieldMapColumn WithRead(
                Func<Pelrobex.JobDefinition.TransformRecordField, string>
                        read)
        {
            Read = read;
            return this;
        }
    }
}
