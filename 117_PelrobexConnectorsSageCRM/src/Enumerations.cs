/*
 * Internal enums with explicit numeric values for commit modes, generated items, CRM versions and
 * data-type kinds.
 */
namespace Pelrobex.Connectors.SageCRM
{
    using System.Xml.Serialization;


    internal enum CommitType
    {
        Immediate = 0,
        Nested = 1,
        Never = 2,
    }

    internal enum GenerateType
    {
        ImportIds = 0,
    }

    internal enum SageCRMVersion
    {
        /// <summary>
        /// Numbering starts at 1, so default(SageCRMVersion) matches no named member.
        /// </summary>
        Version70 = 1,
        Version71 = 2,
    }

    /// <summary>
    /// Human readable data types instead of Type.
    /// </summary>
    internal enum SDataTypes
    {
        typeEnum = 1,
        typeType = 2,
        typeList = 3,
        typeNone = 4,
    }
}
