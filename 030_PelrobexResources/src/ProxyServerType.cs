/*
 * Lists two proxy kinds, 1 and 2, converted through LocalisedEnumConverter.
 */
namespace Pelrobex.Resources;

using System.ComponentModel;

[TypeConverter( typeof( LocalisedEnumConverter ) )]
public enum ProxyServerType
{
    eHttpProxy = 1,
    eSocksProxy = 2
}
