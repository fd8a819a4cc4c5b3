/*
 * Declares a WCF service contract of seven operations, each taking one settings object for an
 * SMTP, POP, database, FTP, HTTP or email-group endpoint and returning nothing.
 */
using Pelrobex.Data.Repository.EmailGrp;
using Pelrobex.Data.Repository.Pop;
using Pelrobex.Data.Repository.Smtp;
using Pelrobex.Data.Model.Smtp;
using Pelrobex.Data.Model.Pop;
using Pelrobex.Data.Model.EmailGrp;
using Pelrobex.Utils.Entities;
using System.ServiceModel;

namespace Pelrobex.DataService
{
  /// <summary>
  /// The contract namespace becomes part of the message XML, so changing it breaks existing
  /// clients.
  /// </summary>
  [ServiceContract(Namespace = "http://Pelrobex.TestConnection")]
  public interface IConnectionTester
  {
    [OperationContract]
    void SmtpServerTest(SmtpDto smtpDto);
    [OperationContract]
    void PopServerTest(PopDto popDto);
    [OperationContract]
    void DatabaseTest(DatabaseConnection databaseConnection);
    [OperationContract]
    void FTPServerTest(FTPServerSettings ftpServer);
    [OperationContract]
    void HttpBasicAuthTest(BasicHttpAuthEntity basicHttpAuth);
    [OperationContract]
    void HttpOAuthTest(OAuth auth);
    [OperationContract]
    void EmailGroupTest(EmailGroupDto emailGroup);
  }
}
