using System.ComponentModel.DataAnnotations;

namespace Pelrobex.Authorization.Data.Models.Request;

/// <summary>A new HTTP listener partner: the client id it signs in with and the name shown for it.</summary>
public class CreateHttpListenerPartnerRequest
{
    public CreateHttpListenerPartnerRequest(string clientId, string displayName)
    {
        ClientId = clientId;
        DisplayName = displayName;
    }

    [Required]
    public string ClientId { get; }

    public string DisplayName { get; }
}
