/*
 * Keeps a list of XML namespace declarations in an editable list box. Each entry is either a bare
 * URI (the default namespace) or "prefix=uri". Entries come from the Namespaces setter, from
 * space-separated strings via AddNamespaces, or from the root element of an XML text via
 * DetectNamespaces. All of them go through AddNamespace. NamespacesAsListCollection turns the
 * entries into list items whose text is the full entry and whose value is the URI.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.Script.Serialization;
using System.Web.UI.WebControls;
using System.Xml;
using System.Xml.XPath;
using System.IO;
using Pelrobex.Resources;
using Pelrobex.IManWebUI.Controls;
using RealUtll;

namespace Pelrobex.IManWebUI
{
  public partial class XmlNameSpaceDeclarer : System.Web.UI.UserControl
  {
    public List<string> Namespaces
    {
      get { return NamespacesDynListBox.ListBoxValues; }
      set
      {
        // Each value is added one at a time, and the list box is bound once at the end.
        for ( int i = 0; i < value.Count; i++ )
        {
          AddNamespace( value[i] );
        }
        NamespacesDynListBox.DataBind();
      }
    }

    public string ListBoxClientID
    {
      get { return NamespacesDynListBox.ListBoxClientID; }
    }

    public List<DynamicListBox> AssociatedControls
    {
      set { NamespacesDynListBox.AssociatedControls = value; }
      get { return NamespacesDynListBox.AssociatedControls; }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
    }

    public void DetectNamespaces( string xmlDocument )
    {
      StringReader reader = new StringReader( xmlDocument );
      XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Parse, XmlResolver = null };
      XPathDocument xDocument = new XPathDocument( XmlReader.Create( reader, settings ) );
      XPathNavigator navigator = xDocument.CreateNavigator  ();

      // This moves to the first element, the root, so the namespaces in scope are the ones
      // declared on it plus the built-in xml prefix that the All scope includes.
      navigator.MoveToFollowing( XPathNodeType.Element, navigator );
      IDictionary<string, string> namespaces = navigator.GetNamespacesInScope( XmlNamespaceScope.All );
      foreach ( string key in namespaces.Keys )
      {
        string assignment = string.Empty;
      
        // An empty key marks the default namespace, which is stored as the bare URI. For example,
        // xmlns:a="u2" becomes "a=u2", and xmlns="u1" becomes "u1".
        if ( !string.IsNullOrEmpty( key ) )
          assignment = key + "=";
        AddNamespace( assignment + namespaces[ key ] );
      }
    }

    public ListItemCollection NamespacesAsListCollection()
    {
      ListItemCollection collection = new ListItemCollection();
      List<string> currNames= Namespaces;

      for ( int i = 0; i < currNames.Count; i++ )
      {
        string ns = currNames[i];
        // The split is at the first '=', so "a=u2" gives the value "u2" and a bare "u1" stays as
        // it is.
        int separator = ns.IndexOf( '=' );
        if ( separator >= 0 )
          ns = ns.Substring( separator + 1 );
        collection.Add( new ListItem( currNames[i], ns ) );
      }

      return collection;
    }

    public void AddNamespaces( List<string> namespaces )
    {
      foreach ( string ns in namespaces )
      {
        ParseAddNamespace( ns );
      }
    }

    private void ParseAddNamespace( string namespaceVal )
    {
      if ( !string.IsNullOrEmpty( namespaceVal ) )
      {
        // One or more spaces separate the entries, and runs of spaces produce no empty entries.
        // For example, "a=u1  u2" adds "a=u1" and "u2".
        string[] splits = namespaceVal.Split( new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries );
    
        for ( int i = 0; i <= splits.GetUpperBound( 0 ); i++ )
        {
          AddNamespace( splits[ i ] );
        }
      }
    }

    private void AddNamespace( string namespc )
    {
      NamespacesDynListBox.AddListBoxValue( namespc );
    }
  }
}
