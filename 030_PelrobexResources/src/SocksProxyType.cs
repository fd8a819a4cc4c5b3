/*
 * Lists two SOCKS versions, 1 and 2, converted through LocalisedEnumConverter.
 */
namespace Pelrobex.Resources;

using System.ComponentModel;

[TypeConverter( typeof( LocalisedEnumConverter ) )]
public enum SocksProxyType
{
    eSocks4 = 1,
    eSocks5 = 2
}
