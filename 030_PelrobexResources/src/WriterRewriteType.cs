/*
 * Lists four rewrite kinds, 1 to 4, converted through LocalisedEnumConverter.
 */
namespace Pelrobex.Resources;

using System.ComponentModel;

[TypeConverter(typeof(LocalisedEnumConverter))]
public enum WriterRewriteType
{
    None = 1,
    SequentialText = 2,
    KeyedText = 3,
    Binary = 4
}
