/*
 * Persistent mail server entity that holds connection settings and OAuth token fields, and reports
 * EmailId in its validation signature.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using Pelrobex.Data.Repository.OM;
using Pelrobex.Resources;

namespace Pelrobex.Data.Repository.Smtp
{
  [Serializable]
  public class MailServer : CRUDDomainObject<MailServer>, IMailServer
  {
    public MailServer()
    {
      Initialise();
    }
    /// <summary>
    /// Both constructors run Initialise, so a new instance starts with no null text field except
    /// EmailId.
    /// </summary>
    public MailServer(Repository.OM.ISessionBuilder sessionBuilder) : base(sessionBuilder)
    {
      Initialise();
    }

    public virtual string EmailId { get; set; }
    public virtual string Description { get; set; }
    public virtual SmtpServerType Type { get; set; }
    public virtual string Host { get; set; }
    public virtual string UserName { get; set; }
    public virtual string Password { get; set; }
    public virtual bool SSL { get; set; }
    public virtual bool TLS { get; set; }
    public virtual int Port { get; set; }
    public virtual string ClientId { get; set; }
    public virtual string AccessToken { get; set; }
    public virtual string RefreshToken { get; set; }
    public virtual string TokenExpiry { get; set; }
    public virtual string AzureTenantId { get; set; }
    /// <summary>
    /// Version is never set in this class and stays null on a new instance.
    /// </summary>
    public virtual byte[] Version { get; set; }
    
    //Ensure the composite id is added to the validation error message
    protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
    {
      // Only EmailId is yielded, so it is the sole type-specific property reported.
      yield return GetType().GetProperty(nameof(EmailId));
    }

    /// <summary>
    /// Type defaults to Smtp and the text fields default to empty strings; Port, SSL and TLS keep
    /// their CLR defaults of 0 and false.
    /// </summary>
    private void Initialise()
    {
      Description = string.Empty;
      Type = SmtpServerType.Smtp;
      Host = string.Empty;
      UserName = string.Empty;
      Password = string.Empty;
      ClientId = string.Empty;
      RefreshToken = string.Empty;
      AccessToken = string.Empty;
      TokenExpiry = string.Empty;
      AzureTenantId = string.Empty;
    }
  }
}
