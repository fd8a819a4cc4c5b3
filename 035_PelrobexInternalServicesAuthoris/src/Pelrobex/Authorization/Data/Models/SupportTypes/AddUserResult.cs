namespace Pelrobex.Authorization.Data.Models.SupportTypes;

/// <summary>The outcome of adding a user: whether it was added, the id it has, or why it was not.</summary>
public class AddUserResult
{
    public bool Result { get; set; }

    public string UserId { get; set; }

    public string Error { get; set; }
}
