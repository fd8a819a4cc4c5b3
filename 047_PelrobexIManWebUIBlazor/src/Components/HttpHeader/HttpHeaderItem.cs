using System;
using System.Text.RegularExpressions;
using Pelrobex.Utils.Secrets;

namespace Pelrobex.IManWebUI.Blazor.Components.HttpHeader;

public class HttpHeaderItem
{
    private const string AUTH_HEADER = "Authorization";
    private const string BASIC_PFX = "Basic";
    private const string BEARER_PFX = "Bearer";
    private const string BULLETS = "\u2022\u2022\u2022\u2022\u2022\u2022\u2022\u2022";

    public HttpHeaderItem(string headerName, string headerValue)
    {
        HeaderName = headerName;
        HeaderValue = headerValue;
        // Captured once at construction; later edits to HeaderValue do not update the tail.
        MaskedWireTail = WireTailSuffix;
    }

    public string HeaderName { get; set; }
    public string HeaderValue { get; set; }
    private AuthorisationType _authorisationType;

    public AuthorisationType AuthorisationType
    {
        get => _authorisationType;
        set
        {
            // Assigning the current value is a no-op.
            if (_authorisationType == value)
            {
                return;
            };
            _authorisationType = value;
        }
    }

    public string AuthPrefix { get; set; }

    public string BasicUser { get; set; }

    /// <summary>
    /// The comparison is case-sensitive, so "authorization" is not treated as the auth header.
    /// </summary>
    public bool IsAuthorization => HeaderName == AUTH_HEADER;
    // Platform {logsource…} tokens are rewritten to their context form.
    public string Materialisation =>
        HeaderValue == null ? null
        : Regex.Replace(HeaderValue, @"\{logsource\.\s*([^}]+?)\s*\}", "{context.logsource.$1}");




    // A persisted secret ({label:key}): never readable here — only the reveal path may show it.
    public bool IsSecretHeader => Materialisation != null && Regex.IsMatch(Materialisation, @"\{[^}]+:[^}]+\}");

    // {Materialisation} with each platform token's value filled in. Secret tokens are excluded — those
    // stay masked until revealed.
    public string DisplayMaterialisation => IsSecretHeader || string.IsNullOrEmpty(Materialisation)
        ? Materialisation
        : ContextTokenSubstitutor.SubstitutePlatformTokens(Materialisation);

    // The value reads back as the mask of a stored secret.
    public bool IsMaskedValue => SecretMask.IsMasked(HeaderValue);

    // Set while this row's stored value is displayed revealed.
    public bool Revealed { get; set; }

    // The value after its Basic/Bearer prefix, captured when the row is created.
    public string MaskedWireTail { get; private set; }

    // The display form built from the captured tail:
    //   • OAuth+Basic:   "Basic [...] (API key)"      • OAuth+Bearer:   "[...] (API key)"
    //   • otherwise:     "[...] (…)", or the tail with a "Bearer " prefix, or the value itself
    public string DisplayValueMaterialisation
    {
        get
        {
            var m = MaskedWireTail ?? string.Empty;
            if (m.StartsWith("##"))
            {
                bool oAuth = AuthorisationType == AuthorisationType.BearerOAuthIpcApp
                             || AuthorisationType == AuthorisationType.BasicOAuthIpcApp;
                // For example, a tail of "##abc]" becomes "[dictionaryabc] (…)", with "Basic "
                // added in front for a Basic auth header.
                return (IsAuthorization && AuthorisationType == AuthorisationType.Basic ? "Basic " : "")
                     + "[dictionary" + m.Substring(2)
                     + " (" + (oAuth ? "API key" : "…") + ")";
            };
            if (m.StartsWith("dictionary"))
            {
                return "Bearer " + m;
            };
            return HeaderValue;
        }
    }

    // The masked wire form ("# " → bullets) while the value reads masked and isn't revealed; an
    // activated bearer switch keeps its real token.
    private string MaskedWireForm
    {
        get
        {
            if (!IsMaskedValue || Revealed)
            {
                return null;
            };
            var m = HeaderValue ?? string.Empty;
            // The match on ", token=" ignores case.
            if (AuthorisationType == AuthorisationType.BearerSwitch && m.IndexOf(", token=", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return null;
            };
            // The mask marker "# " is only replaced where it follows a closing ']', at the start
            // of the value, or just after an opening quote.
            var mH = Regex.Replace(m, @"^(.*\]\s*)#\s+", @"$1{bullets} ");
            if (Regex.IsMatch(mH, @"^""#\s"))
            {
                mH = Regex.Replace(mH, @"^""#\s", @"""{bullets}");
            }
            else if (Regex.IsMatch(mH, @"^#\s"))
            {
                mH = Regex.Replace(mH, @"^#\s", "{bullets}");
            };
            return mH.Replace("{bullets}", BULLETS);
        }
    }

    // The value as it is sent/saved — the masked wire form where there is one, else the value itself.
    public string SerializedHeaderValue =>
        AuthorisationType == AuthorisationType.BearerOAuthIpcApp || AuthorisationType == AuthorisationType.BasicOAuthIpcApp
        ? HeaderValue
        : ((MaskedWireForm ?? string.Empty).StartsWith("##") && !Revealed
           ? HeaderValue
           : ((MaskedWireForm ?? string.Empty).StartsWith("dictionary") && !Revealed ? HeaderValue : (MaskedWireForm ?? HeaderValue)));

    // The value with its Basic/Bearer prefix removed.
    private string WireTailSuffix
    {
        get
        {
            var value = HeaderValue ?? string.Empty;
            if (value.StartsWith(BASIC_PFX + " "))
            {
                // The prefix must be followed by a space, so "Basicxyz" is kept whole.
                return value.Substring(BASIC_PFX.Length + 1);
            };
            if (value.StartsWith(BEARER_PFX + " "))
            {
                return value.Substring(BEARER_PFX.Length + 1);
            };
            return value;
        }
    }

    public string HeaderValueMaterialisation => AuthorisationType == AuthorisationType.BearerOAuthIpcApp || AuthorisationType == AuthorisationType.BasicOAuthIpcApp ? HeaderValue : "[dictionary::" + HeaderValue + "]";
}
