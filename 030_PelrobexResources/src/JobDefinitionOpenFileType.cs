/*
 * Three open states are numbered from 0, and no TypeConverter attribute is applied.
 */
namespace Pelrobex.Resources;


public enum JobDefinitionOpenFileType
{
    Undefined = 0,
    Saved = 1,
    Autosaved = 2
}
