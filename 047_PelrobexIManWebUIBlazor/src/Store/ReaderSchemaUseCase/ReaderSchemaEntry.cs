/*
 * Reader schema page state as an immutable record with init-only properties, so a changed state is
 * a new instance, and Empty is one shared instance with every property at its default.
 */
using System;
using System.Collections.Generic;
using Fluxor;
using Pelrobex.IManWebUI.Blazor.Store.ReaderSchemaUseCase;
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Store.ReaderSchemaUseCase;

/// <summary>
/// Fluxor state for the Reader Schema page.
/// </summary>
[FeatureState]
public record ReaderSchemaEntry
{
    public static readonly ReaderSchemaEntry Empty = new();

    public ReaderSchemaDto? Schema { get; init; }
    public bool IsDetecting { get; init; }
    public ReaderSchemaOperation Operation { get; init; }
    public string? ErrorMessage { get; init; }
    /// <summary>
    /// Starts as an empty array, not null, so code that reads it can enumerate it without a null
    /// check unless null is set explicitly.
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<string> PendingDestructiveMessages { get; init; }
        = Array.Empty<string>();
}
