/*
 * Flag values that combine, so All is 1 | 2 | 4 | 8 = 15.
 */
namespace Pelrobex.Resources;
using System;
using System.ComponentModel;

[TypeConverter(typeof(LocalisedEnumConverter))]
[Flags]
public enum WatcherChangeType
{
    Created = 1,
    Deleted = 2,
    Modified = 4,
    Renamed = 8,
    All = (Created | Deleted | Modified | Renamed)
}
