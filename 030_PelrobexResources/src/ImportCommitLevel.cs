/*
 * Four commit levels are numbered from 0, so the default value is ePostNothing.
 */
namespace Pelrobex.Resources;

using System.ComponentModel;

[TypeConverter(typeof(LocalisedEnumConverter))]
public enum ImportCommitLevel
{
    ePostNothing = 0,
    eAllOK = 1,
    eDisregardWarnings = 2,
    eDisreagrdErrors = 3
}
