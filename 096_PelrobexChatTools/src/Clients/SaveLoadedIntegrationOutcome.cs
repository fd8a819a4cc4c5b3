/*
 * Pairs an integration id with a success flag.
 */
namespace Pelrobex.Chat.Tools.Clients;

public record SaveLoadedIntegrationOutcome(string IntegrationId, bool Success);
