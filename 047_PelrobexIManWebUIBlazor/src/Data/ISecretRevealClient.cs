/*
 * Fetches a stored secret's value by area, id, field and optional key.
 */
namespace Pelrobex.IManWebUI.Blazor.Data;

public interface ISecretRevealClient
{
    Task<string> RevealSecretAsync(string area, string id, string field, string? key = null);
}
