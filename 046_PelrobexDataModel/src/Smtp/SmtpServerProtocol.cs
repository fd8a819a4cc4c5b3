namespace Pelrobex.Data.Model.Smtp
{
    /// <summary>
    /// How an SMTP connection is secured; each value is also its default port. The SMTP* names are
    /// aliases. Basic, Entra and OAuth name the sign-in kinds the setup form labels its fields by.
    /// </summary>
    public enum SmtpServerProtocol
    {
        Plain = 25,
        SSL = 465,
        TLS = 587,
        SMTPPlain = Plain,
        SMTPSL = SSL,
        SMTPTLS = TLS,
        Basic = 1,
        Entra = 2,
        OAuth = 3
    }
}
