using System.Collections.Generic;
using Microsoft.AspNetCore.Components;

namespace Pelrobex.IManWebUI.Blazor.Components;

/// <summary>
/// Reusable editor for the XmlNamespaceDeclarer <c>namespacemap</c> option. The rule is authored as a
/// flat <c>List&lt;string&gt;</c> of <c>xmlns=".." / xmlns:px=".."</c> declarations, validated against
/// the namespace format and reported back through <see cref="DeclarationsChanged"/>.
/// </summary>
public partial class XmlNamespaceDeclarerControl : ComponentBase
{
    /// <summary>
    /// Either a default xmlns or a prefixed xmlns:prefix, each with a quoted value. The character
    /// class also admits a comma as a quote character.
    /// </summary>
    private const string NAMESPACE_PATTERN = @"^((xmlns:.*?=["",'].*?["",'])|(xmlns=["",'].*?["",']))$";
    private const string VALIDATION_ERROR = "Namespace is an invalid format.";
    private const string HELP_TEXT = "Namespace must be in the format xmlns=\"<namespace>\" or xmlns:prefix=\"<namespace>\"";
    private const string REMOVE_CONFIRMATION = "Removing a namespace will remove the namespace from any associated nodes. Do you want to continue?";

    private List<string> _items;
    /// <summary>
    /// The declarations list the working items were last copied from. It is kept so that a changed
    /// Declarations parameter can be detected.
    /// </summary>
    private IReadOnlyList<string> _seededFrom;

    [Parameter] public IReadOnlyList<string>? Declarations { get; set; }
    [Parameter] public EventCallback<List<string>> DeclarationsChanged { get; set; }
    [Parameter] public bool Enabled { get; set; }
}
