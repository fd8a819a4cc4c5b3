/*
 * The two text formats a dataset result can carry.
 */
using System;

namespace Pelrobex.InternalServices.DataService.Model
{
    [Serializable]
    public enum DataSetFormat
    {
        JSON,
        Xml
    }
}
