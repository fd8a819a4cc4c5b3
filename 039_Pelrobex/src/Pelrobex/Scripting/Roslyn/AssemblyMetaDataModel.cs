/*
 * Carries the title, version and product that CodeEmitter inserts as assembly attributes before
 * compiling source to a library file.
 */
using System;

namespace Pelrobex.Scripting.Roslyn;

public class AssemblyMetaDataModel
{
    public string                       Title   { get; set;                     }
    public Version?                     Version { get; set;                     }
    public string                       Product { get; set; } = DEFAULT_PRODUCT;
    public const  string                DEFAULT_PRODUCT = "Pelrobex Software Ltd";
}
