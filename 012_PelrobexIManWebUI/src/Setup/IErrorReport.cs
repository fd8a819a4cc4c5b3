/*
 * Requires implementers to expose a settable SaveCallBackControl named ErrorReport.
 */
namespace Pelrobex.IManWebUI.Setup
{
   internal interface IErrorReport
   {
      SaveCallBackControl ErrorReport { get; set; }
   }
}
