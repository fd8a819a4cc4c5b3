/*
 * Four hierarchy styles are numbered from 0, so the default value is eInputReaderHeirarchyFlat.
 */
namespace Pelrobex.Resources;

using System.ComponentModel;

[TypeConverter(typeof(LocalisedEnumConverter))]
public enum eInputReaderHeirarchyType : int
{
    eInputReaderHeirarchyFlat = 0,
    eInputReaderHeirarchyImplicit = 1,
    eInputReaderHeirarchyNatural = 2,
    eInputReaderHeirarchyOrdered = 3
}
