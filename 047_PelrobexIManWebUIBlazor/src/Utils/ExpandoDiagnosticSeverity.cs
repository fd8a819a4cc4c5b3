/*
 * Severity of a diagnostic: either an error or a warning.
 */
namespace Pelrobex.IManWebUI.Blazor.Utils;

public enum ExpandoDiagnosticSeverity { Error, Warning }
