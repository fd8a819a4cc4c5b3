/*
 * Sends connectivity checks for remote dependencies (web services, HTTP basic and OAuth auth,
 * databases, lookups, SMTP and POP servers, FTP and system connectors) as POSTs through a shared
 * ApiClient. Each check has its own route appended to a base URL that the constructor normalizes
 * once. The system-connector check and the version query go one level above that base instead.
 * Every check method rejects a null request before any request is made.
 * GetWebserviceBehaviourSampleAsync reuses the web-service check and unwraps its payload.
 */
using Pelrobex.Data.Model.BasicAuth;
using Pelrobex.Data.Model.Ftp;
using Pelrobex.Data.Model.WebBehaviours;
using Pelrobex.InternalServices.Client;
using Pelrobex.InternalServices.EntityCheck.Model;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Chat.Tools.Clients;

/// <summary>
/// Concrete <see cref="IEntityCheckClient"/> wrapping HTTP calls to the entity check
/// surface: each method posts a connectivity test for a remote data dependency.
/// </summary>
public class EntityCheckClient : IEntityCheckClient
{
    private readonly ApiClient _apiClient;
    private readonly string _baseUrl;

    public EntityCheckClient(ApiClient apiClient, string baseUrl)
    {
        if (apiClient is null) throw new ArgumentNullException(nameof(apiClient));
        if (string.IsNullOrWhiteSpace(baseUrl))
            throw new ArgumentException("Base URL must be non-empty.", nameof(baseUrl));
        _apiClient = apiClient;
        _baseUrl = baseUrl.TrimEnd('/');
    }

    public Task<WebserviceRequestResult> CheckWebserviceBehaviourAsync(WebBehaviourDto dto, CancellationToken ct = default)
    {
        // The method is not async, so a null dto throws at the call itself rather than on the
        // returned task.
        if (dto is null) throw new ArgumentNullException(nameof(dto));
        return _apiClient.Post<WebBehaviourDto, WebserviceRequestResult>(_baseUrl + "/WebserviceBehaviourCheck", dto);
    }

    public Task<TestResult> CheckBasicAuthAsync(BasicAuthDto dto, CancellationToken ct = default)
    {
        if (dto is null) throw new ArgumentNullException(nameof(dto));
        return _apiClient.Post<BasicAuthDto, TestResult>(_baseUrl + "/HttpBasicAuthCheck", dto);
    }

    public Task<TestResult> CheckDatabaseAsync(DbConnectionCheckRequest request, CancellationToken ct = default)
    {
        if (request is null) throw new ArgumentNullException(nameof(request));
        return _apiClient.Post<DbConnectionCheckRequest, TestResult>(_baseUrl + "/DatabaseCheck", request);
    }

    public Task<LookupCheckResult> CheckLookupAsync(LookupCheckRequest request, CancellationToken ct = default)
    {
        if (request is null) throw new ArgumentNullException(nameof(request));
        return _apiClient.Post<LookupCheckRequest, LookupCheckResult>(_baseUrl + "/LookupCheck", request);
    }

    public Task<TestResult> CheckSmtpAsync(SmtpCheckRequest request, CancellationToken ct = default)
    {
        if (request is null) throw new ArgumentNullException(nameof(request));
        return _apiClient.Post<SmtpCheckRequest, TestResult>(_baseUrl + "/SmtpServerCheck", request);
    }

    public Task<TestResult> CheckPopAsync(PopCheckRequest request, CancellationToken ct = default)
    {
        if (request is null) throw new ArgumentNullException(nameof(request));
        return _apiClient.Post<PopCheckRequest, TestResult>(_baseUrl + "/PopServerCheck", request);
    }

    public Task<TestResult> CheckFtpAsync(FtpDto dto, CancellationToken ct = default)
    {
        if (dto is null) throw new ArgumentNullException(nameof(dto));
        return _apiClient.Post<FtpDto, TestResult>(_baseUrl + "/FTPServerCheck", dto);
    }

    public Task<TestResult> CheckSystemConnectorAsync(SystemConnectorCheckRequest request, CancellationToken ct = default)
    {
        if (request is null) throw new ArgumentNullException(nameof(request));
        // The system-connector route lives under /SystemConnector, so we strip the last
        // path segment from the configured base URL.
        var baseUrl = _baseUrl.Substring(0, _baseUrl.LastIndexOf('/'));
        return _apiClient.Post<SystemConnectorCheckRequest, TestResult>(baseUrl + "/SystemConnector/SystemConnectorCheck", request);
    }

    public Task<TestResult> CheckOAuthAsync(OAuthCheckRequest request, CancellationToken ct = default)
    {
        if (request is null) throw new ArgumentNullException(nameof(request));
        return _apiClient.Post<OAuthCheckRequest, TestResult>(_baseUrl + "/HttpOAuthCheck", request);
    }

    public Task<DBVersion> GetVersionsAsync(CancellationToken ct = default)
    {
        var baseUrl = _baseUrl.Substring(0, _baseUrl.LastIndexOf('/'));
        return _apiClient.Get<DBVersion>(baseUrl + "/Versions");
    }

    public async Task<string?> GetWebserviceBehaviourSampleAsync(WebBehaviourDto dto, CancellationToken ct = default)
    {
        // Same underlying call as CheckWebserviceBehaviourAsync; returns Result when the
        // check succeeded, for callers that do not need the wrapping envelope.
        var result = await CheckWebserviceBehaviourAsync(dto, ct).ConfigureAwait(false);
        // A null envelope and an envelope whose Ok is false both yield null. A null dto makes the
        // inner check throw ArgumentNullException, and because this method is async that exception
        // surfaces on the returned task.
        return result is { Ok: true } ? result.Result : null;
    }
}
