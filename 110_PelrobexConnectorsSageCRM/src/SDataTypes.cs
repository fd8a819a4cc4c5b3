/*
 * Lists SData type kinds; implicit increments give typeType 2, typeList 3, typeNone 4.
 */
namespace Pelrobex.Connectors.SageCRM
{
    internal enum SDataTypes
    {
        typeEnum = 1,
        typeType,
        typeList,
        typeNone
    }
}
