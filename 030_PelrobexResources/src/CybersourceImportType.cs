/*
 * Lists four import kinds, with values jumping from 2 to 20 and 22.
 */
namespace Pelrobex.Resources;

using System.ComponentModel;

[TypeConverter(typeof(LocalisedEnumConverter))]
public enum CybersourceImportType
{
    eCCAuthorisation = 1,
    eAuthorisationCapture = 2,
    ePaymentSubscription = 20,
    eVoid = 22
}
