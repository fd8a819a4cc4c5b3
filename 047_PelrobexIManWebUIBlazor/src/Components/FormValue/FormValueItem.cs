/*
 * A key/value pair for one form parameter, with two shared key sets that ignore case: standard
 * OAuth parameter names, and keys treated as read-only.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace Pelrobex.IManWebUI.Blazor.Components.FormValue;

public partial class FormValueItem
{
    /// <summary>
    /// Matching ignores case, so "Client_ID" counts as standard.
    /// </summary>
    public static readonly HashSet<string> StandardOAuthParameters = new(StringComparer.OrdinalIgnoreCase)
    {
        "client_id",
        "client_secret",
        "grant_type",
        "token_endpoint",
        "scope",
        "access_token",
        "refresh_token",
        "expires_in",
        "audience"
    };

    public static readonly HashSet<string> ReadOnlyKeys = new(StringComparer.OrdinalIgnoreCase)
    {
        "token_endpoint"
    };

    public string Key { get; set; }
    public string Value { get; set; }

    public FormValueItem()
    {
    }

    public FormValueItem(string key, string value)
    {
        Key = key;
        Value = value;
    }
}
