using System.Text.RegularExpressions;

namespace Pelrobex.IManWebUI.Blazor.Components.HttpHeader;

/// <summary>
/// Shows the platform tokens of a header ({context.*}) in their display form: the run supplies their values,
/// so the browser shows which value goes where ("{context.logsource.Name}" reads "‹logsource Name›").
/// </summary>
public static class ContextTokenSubstitutor
{
    private static readonly Regex PlatformToken = new(@"\{context\.([^}:]+?)\}", RegexOptions.Compiled);

    public static string SubstitutePlatformTokens(string materialisation) =>
        materialisation == null ? null : PlatformToken.Replace(materialisation, m => "‹" + m.Groups[1].Value.Replace('.', ' ') + "›");
}
