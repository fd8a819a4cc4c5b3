using Pelrobex.IManWebUI.Controls;

namespace Pelrobex.IManWebUI
{
  public partial class XmlNameSpaceDeclarer
  {
    protected EditableListBox NamespacesDynListBox;
  }
}
