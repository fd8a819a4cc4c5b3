/*
 * Path-reader editor for XML: it sets the base's path syntax to XML and gives the same namespace
 * list to both the form and path validation.
 */
using Pelrobex.JobDefinition.Model.PathValidator;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

public partial class XmlReader : PathReaderEditorBase
{
    private List<string> _namespaceDeclarations = new();

    protected override PathValidationSyntax PathSyntax => PathValidationSyntax.Xml;

    /// <summary>Declared namespaces.</summary>
    protected IReadOnlyList<string> NamespaceDeclarations => _namespaceDeclarations;

    /// <summary>Namespace bindings for element paths inside the map.</summary>
    protected override IReadOnlyList<string> ValidationNamespaces => _namespaceDeclarations;
}
