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
        /// <summary>
        /// Maps schema property types to field types; anything unrecognised, including null,
        /// becomes Text.
        /// </summary>
        public static IntManFieldTypeEnum ConvertFieldType(string propertyType)
        {
            switch (propertyType)
            {
                case "boolean":
                    return IntManFieldTypeEnum.Bit;
                case "number":
                    return IntManFieldTypeEnum.Decimal;
                // "int64" and "integer" both map to Int.
                case "int64":
                case "integer":
                    return IntManFieldTypeEnum.Int;
                case "string":
                    return IntManFieldTypeEnum.Text;
                default:
                    return IntManFieldTypeEnum.Text;
            }
        }
    }
}
