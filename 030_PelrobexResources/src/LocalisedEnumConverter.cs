/*
 * Hands each enum type it converts, together with GlobalResources.ResourceManager, to
 * ResourceEnumConverter.
 */
namespace Pelrobex.Resources;

using System;
using Pelrobex.Resources;

public class LocalisedEnumConverter : ResourceEnumConverter
{
    public LocalisedEnumConverter( Type type )
    : base( type, GlobalResources.ResourceManager )
    {
    }
}
