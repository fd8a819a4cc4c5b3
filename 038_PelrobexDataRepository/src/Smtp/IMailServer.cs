/*
 * Mail server settings: EmailId, description, host, port, user name, password and separate SSL and
 * TLS flags, all read-write.
 */
namespace Pelrobex.Data.Repository.Smtp
{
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
