/*
 * Maps a schema type name to a field type enum; any name it does not list, including null, falls
 * back to string.
 */
using System;
using Pelrobex.Resources;
using Pelrobex.Utils.DTO;
using Pelrobex.Utils.FileSystem.Windows;
using Pelrobex.Utils.Services;
using Pelrobex.Utils.Windows.Implementation;
using TfmHttp = Pelrobex.Data.Transform.Webservices;

namespace Pelrobex.Connectors.Acumatica
{
    internal class AcumaticaUtils
    {
        public static IntManFieldTypeEnum ConvertFieldType(string propertyType)
        {
            switch (propertyType)
            {
                case "boolean":
                    return IntManFieldTypeEnum.eBoolean;
                case "number":
                    return IntManFieldTypeEnum.eDecimal;
                // Both names give eLongInt, so "int64" and "integer" are treated alike.
                case "int64":
                case "integer":
                    return IntManFieldTypeEnum.eLongInt;
                case "string":
                    return IntManFieldTypeEnum.eString;
                default:
                    return IntManFieldTypeEnum.eString;
            }
        }
    }
}
