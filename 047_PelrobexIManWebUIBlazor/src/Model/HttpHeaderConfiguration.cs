using Pelrobex.Connectors;
using System.Collections.Generic;

namespace Pelrobex.IManWebUI.Blazor.Model;

/// <summary>
/// Settings for the header grid: known headers, default values, and when header names, values or
/// body keys are masked.
/// </summary>
public class HttpHeaderConfiguration
{
    /// <summary>
    /// A datasource of known headers filterable by maintained headers
    /// </summary>
    public Dictionary<string, string[]> KnownHeaders { get; set; }
    /// <summary>
    /// Will pick this header as default selected if not set will show the header values as placeholder/watermarks for the user.
    /// </summary>
    public string[] DefaultHeaderValues { get; set; }
    /// <summary>
    /// Indicates where the reveal button should be rendered, should be the grid component tag Id 
    /// </summary>
    public string RevealArea { get; set; }
    /// <summary>
    /// This Id to identify which entity is required for checking and not to show the field if denied
    /// </summary>
    public string RevealId { get; set; }
    /// <summary>
    /// Header to check secret fields, so not to show even header names if value is denied
    /// Key is header name that needs auth check mostly it should be Authorisation
    /// Vaue denotes schema to compare with for sensitive fields so allow to also mask
    /// </summary>
    public Dictionary<string, string> SecretFields { get; set; }
    /// <summary>
    /// Indicates if a secret header keeping say Auth etc should not be shown in grid for denied users
    /// </summary>
    public bool MaskSecretHeaders { get; set; }
    /// <summary>
    /// Indicates if a field in a dictionary / key value set is secret, ie masking keys
    /// </summary>
    public bool MaskSecretBodyKeys { get; set; }
    /// <summary>
    /// the for above mask field if applicable
    /// </summary>
    public string DictionaryField { get; set; }

    /// <summary>
    /// the for below whether or not to reveal, derived from above applicable field
    /// </summary>
    public bool CanReveal
    {
        // Reveal is offered only when an entity ID exists for the permission check; blank or
        // whitespace disables it.
        get { return !string.IsNullOrWhiteSpace(RevealId); }
    }

    /// <summary>
    /// Whether the signed-in user may reveal stored header values (the reveal route checks again).
    /// </summary>
    public bool IsAdmin { get; set; }

    /// <summary>
    /// Whether the header grid offers one button that reveals every masked header.
    /// </summary>
    public bool ShowRevealAll { get; set; }

    /// <summary>
    /// The entity field a header's reveal asks for: the dictionary field that holds the headers.
    /// </summary>
    public string RevealFieldFor(string headerName) => DictionaryField;

    /// <summary>
    /// The entry of that field a header's reveal asks for: the header itself.
    /// </summary>
    public string RevealKeyFor(string headerName) => headerName;
}
