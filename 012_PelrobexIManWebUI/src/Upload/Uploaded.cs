/*
 * Declares the handler delegate signature with a sender and UploadedEventArgs.
 */
using System.Web;
namespace Pelrobex.IManWebUI.Upload
{
    public delegate void UploadedHandler(object sender, UploadedEventArgs e);


}
