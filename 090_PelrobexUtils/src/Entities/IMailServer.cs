namespace Pelrobex.Utils.Entities
{
    /// <summary>
    /// The settings an outgoing mail server connection is made from.
    /// </summary>
    public interface IMailServer
    {
        string EmailId { get; set; }
        string Description { get; set; }
        string Host { get; set; }
        string UserName { get; set; }
        string Password { get; set; }
        bool SSL { get; set; }
        bool TLS { get; set; }
        int Port { get; set; }
    }
}
