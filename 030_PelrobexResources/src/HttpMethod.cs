/*
 * Flag values that combine, so PostPut is 2 | 4 = 6.
 */
namespace Pelrobex.Resources;

using System;
using System.ComponentModel;

[TypeConverter(typeof(LocalisedEnumConverter))]
[Flags]
public enum HttpMethod
{
    Get = 1,
    Post = 2,
    Put = 4,
    PostPut = (Post | Put)
}
