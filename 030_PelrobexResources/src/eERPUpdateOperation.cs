/*
 * Combinable flags where eUpdateInsert is 1 + 2 = 3 and eAll is 1 + 2 + 4 = 7, leaving out
 * eSynchroniseImplicit.
 */
namespace Pelrobex.Resources;

using System;
using System.ComponentModel;

[TypeConverter(typeof(LocalisedEnumConverter))]
[Flags]
public enum eERPUpdateOperation
{
    eInsert = 1,
    eUpdate = 2,
    eDelete = 4,
    eSynchroniseImplicit = 8,
    eUpdateInsert = (eInsert + eUpdate),
    eAll = (eInsert + eUpdate + eDelete)
}
