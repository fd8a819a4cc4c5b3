/*
 * Declares the asynchronous checks the chat tools can ask the entity check service to run:
 * webservice behaviour, basic auth, database, lookup, SMTP, POP, FTP, system connector and OAuth.
 * It also declares a version query and a sample fetch. Most checks return TestResult; webservice
 * and lookup return their own result types. Each call takes an optional cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using Pelrobex.Data.Model.BasicAuth;
using Pelrobex.Data.Model.Ftp;
using Pelrobex.Data.Model.WebBehaviours;
using Pelrobex.InternalServices.EntityCheck.Model;

namespace Pelrobex.Chat.Tools.Clients;

/// <summary>
/// The chat tools' seam over the entity check service.
/// </summary>
public interface IEntityCheckClient
{
    /// <summary>
    /// This check and the sample fetch below take the same WebBehaviourDto.
    /// </summary>
    Task<WebserviceRequestResult> CheckWebserviceBehaviourAsync(WebBehaviourDto dto, CancellationToken ct = default);
    Task<TestResult> CheckBasicAuthAsync(BasicAuthDto dto, CancellationToken ct = default);
    Task<TestResult> CheckDatabaseAsync(DbConnectionCheckRequest request, CancellationToken ct = default);
    Task<LookupCheckResult> CheckLookupAsync(LookupCheckRequest request, CancellationToken ct = default);
    Task<TestResult> CheckSmtpAsync(SmtpCheckRequest request, CancellationToken ct = default);
    Task<TestResult> CheckPopAsync(PopCheckRequest request, CancellationToken ct = default);
    Task<TestResult> CheckFtpAsync(FtpDto dto, CancellationToken ct = default);
    Task<TestResult> CheckSystemConnectorAsync(SystemConnectorCheckRequest request, CancellationToken ct = default);
    Task<TestResult> CheckOAuthAsync(OAuthCheckRequest request, CancellationToken ct = default);
    Task<DBVersion> GetVersionsAsync(CancellationToken ct = default);
    /// <summary>The service's generated sample for a webservice behaviour.</summary>
    Task<string> GetWebserviceBehaviourSampleAsync(WebBehaviourDto dto, CancellationToken ct = default);
}
