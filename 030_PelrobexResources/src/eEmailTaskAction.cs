/*
 * Lists three mail actions, 1 to 3, converted through LocalisedEnumConverter.
 */
namespace Pelrobex.Resources;

using System.ComponentModel;

[TypeConverter( typeof( LocalisedEnumConverter ) )]
public enum eEmailTaskAction
{
    eSendMail = 1,
    eDeleteMail = 2,
    eRetrieveMail = 3
}
