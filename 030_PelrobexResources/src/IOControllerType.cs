/*
 * Eight controller kinds are numbered 1 to 8 without gaps, and System.ComponentModel converts them
 * through LocalisedEnumConverter.
 */
namespace Pelrobex.Resources;

using System.ComponentModel;

[TypeConverter(typeof(LocalisedEnumConverter))]
public enum IOControllerType
{
    eFileController = 1,
    eDBController = 2,
    eMSMQController = 3,
    eHttpController = 4,
    eEmailController = 5,
    eParameterController = 6,
    eHttpListenerController = 7,
    eTransactionController = 8
}
