/*
 * A plain holder for a settable array of menu item strings.
 */
namespace Pelrobex.IManWebUI.Workflow
{
    public class DocumentAttachmentMenuList
    {
        public string[] MenuItems { get; set; }
    }
}
