/*
 * Edits one file-system record. ParseConfig spreads the record's JSON Config into one string or
 * bool field per setting, and the form's editors change those fields. The config serialized from
 * those fields is what a connection test sends and what the page saves. A certificate can be
 * generated as a self-signed PFX by the API, or read from an uploaded file into base64; both
 * actions share a busy flag, so a second one is ignored while the first runs, and both report
 * through a status string that CertificateStatusLine renders. Connection tests are offered only
 * for cloud types.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Pelrobex.Data.Model.FileSystem;
using Pelrobex.InternalServices.EntityCheck.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;

public partial class FileSystemEditForm : ComponentBase
{
    /// <summary>
    /// Both API posts use relative endpoints, so this client's base address decides which API they
    /// reach.
    /// </summary>
    [Inject]
    private HttpClient HttpClient
    {
        get;
        set;
    }

    /// <summary>
    /// The record being edited: ParseConfig reads its Config, and the test copies its Id,
    /// Description and Type.
    /// </summary>
    [Parameter]
    public FileSystemDto FileSystem
    {
        get;
        set;
    }

    private bool _newRecord
    {
        get;
        set;
    }

    /// <summary>
    /// True only for the six types AWS, AWSS3, Azure, AzureBlob, OneDrive and Dropbox;
    /// FileSystemObjectStore, Binary and FTP get no test.
    /// </summary>
    private bool CanTestConnection
    {
        get
        {
            return FileSystem.Type == FileSystemType.AWS
                || FileSystem.Type == FileSystemType.AWSS3
                || FileSystem.Type == FileSystemType.Azure
                || FileSystem.Type == FileSystemType.AzureBlob
                || FileSystem.Type == FileSystemType.OneDrive
                || FileSystem.Type == FileSystemType.Dropbox;
        }
    }

    private const string TEST_CONNECTION_ENDPOINT = "entityPersistence/FileSystem/test";

    /// <summary>
    /// Null until the first test runs; each test outcome replaces it.
    /// </summary>
    protected TestResult TestResult
    {
        get;
        set;
    }

    /// <summary>
    /// Tests the record as the form holds it (its type and the config of its editors, saved or not) through the
    /// entity API; a refused request is shown as a failed test.
    /// </summary>
    private async Task TestConnectionAsync()
    {
        // A fresh DTO is posted so that a test never writes the serialized config into the bound
        // FileSystem; only Id, Description and Type are copied from it.
        var record = new FileSystemDto { Id = FileSystem.Id, Description = FileSystem.Description, Type = FileSystem.Type, Config = SerializeConfig() };
        try
        {
            var httpResponse = await HttpClient.PostAsJsonAsync(TEST_CONNECTION_ENDPOINT, record);
            // A success body is read as the API's TestResult; any other status is turned into one,
            // e.g. a 400 with body "bad" gives "Test failed (400): bad".
            TestResult = httpResponse.IsSuccessStatusCode
                ? await httpResponse.Content.ReadFromJsonAsync<TestResult>()
                : new TestResult { ExceptionMessage = $"Test failed ({(int)httpResponse.StatusCode}): {await httpResponse.Content.ReadAsStringAsync()}" };
        }
        catch (Exception ex)
        {
            // Network errors and unreadable JSON end up here, so the user sees a failed test
            // instead of an unhandled exception.
            TestResult = new TestResult { ExceptionMessage = "Test failed: " + ex.Message };
        }
    }

    private FileSystemDto _parsedFileSystem;

    private string _localPath;

    private string _region;

    private string _bucket;

    private string _trustAnchorArn;

    private string _profileArn;

    private string _roleArn;

    private string _durationSeconds;

    /// <summary>
    /// Each missing key becomes an empty string. Some keys feed several fields: "password" fills
    /// both _certificatePassword and _password, "tenantId" fills the Azure and OneDrive tenant
    /// fields, and "clientId" fills the Azure, OneDrive and plain client-id fields, so every
    /// provider's editors start from the same stored value.
    /// </summary>
    private void ParseConfig()
    {
        // A blank Config returns here and leaves every field as it was.
        if (string.IsNullOrWhiteSpace(FileSystem.Config))
        {
            return;
        }

        // Malformed text throws in JObject.Parse before any field is assigned, and the catch below
        // swallows it, so a bad Config leaves the fields unchanged.
        try
        {
            var cfg = JObject.Parse(FileSystem.Config);
            _localPath = (string)cfg["path"] ?? string.Empty;
            _region = (string)cfg["region"] ?? string.Empty;
            _bucket = (string)cfg["bucket"] ?? string.Empty;
            _trustAnchorArn = (string)cfg["trustAnchorArn"] ?? string.Empty;
            _profileArn = (string)cfg["profileArn"] ?? string.Empty;
            _roleArn = (string)cfg["roleArn"] ?? string.Empty;
            _durationSeconds = (string)cfg["durationSeconds"] ?? string.Empty;
            _certificatePassword = (string)cfg["password"] ?? string.Empty;
            _pfxBase64 = (string)cfg["pfxBase64"] ?? string.Empty;
            // The status reads "Certificate loaded." only when a PFX is stored, so a saved record
            // shows its certificate without a new upload.
            _certificateStatus = string.IsNullOrEmpty(_pfxBase64) ? string.Empty : "Certificate loaded.";
            _storageAccount = (string)cfg["storageAccount"] ?? string.Empty;
            _accountKey = (string)cfg["accountKey"] ?? string.Empty;
            _container = (string)cfg["container"] ?? string.Empty;
            _azureTenantId = (string)cfg["tenantId"] ?? string.Empty;
            _azureClientId = (string)cfg["clientId"] ?? string.Empty;
            _oneDriveTenantId = (string)cfg["tenantId"] ?? string.Empty;
            _oneDriveClientId = (string)cfg["clientId"] ?? string.Empty;
            _oneDriveDriveId = (string)cfg["driveId"] ?? string.Empty;
            _oneDriveUserPrincipalName = (string)cfg["userPrincipalName"] ?? string.Empty;
            _oneDriveSiteId = (string)cfg["siteId"] ?? string.Empty;
            _dropboxAccessToken = (string)cfg["accessToken"] ?? string.Empty;
            _clientId = (string)cfg["clientId"] ?? string.Empty;
            _clientSecret = (string)cfg["clientSecret"] ?? string.Empty;
            _refreshToken = (string)cfg["refreshToken"] ?? string.Empty;
            _host = (string)cfg["host"] ?? string.Empty;
            _port = (string)cfg["port"] ?? string.Empty;
            _username = (string)cfg["username"] ?? string.Empty;
            _password = (string)cfg["password"] ?? string.Empty;
            // The notification settings are read only when "notifications" is a JSON object;
            // otherwise the four notification fields keep their values.
            if (cfg["notifications"] is JObject notifications)
            {
                // The bool? cast turns a missing "enabled" into false.
                _notificationsEnabled = (bool?)notifications["enabled"] ?? false;
                _notificationsQueueUrl = (string)notifications["queueUrl"] ?? string.Empty;
                _notificationsQueueName = (string)notifications["queueName"] ?? string.Empty;
                // ToString keeps a numeric interval as text, e.g. 30 becomes "30".
                _notificationsPollIntervalSeconds = notifications["pollIntervalSeconds"]?.ToString() ?? string.Empty;
            }
        }
        catch (Newtonsoft.Json.JsonException)
        {
        }
    }

    private bool _generateSelfSignedCertificate;

    /// <summary>
    /// Must be non-blank before generation is requested.
    /// </summary>
    private string _certificateSubject;

    /// <summary>
    /// Sent as the PFX password on generation and loaded from the "password" key.
    /// </summary>
    private string _certificatePassword;

    private string _pfxBase64;

    /// <summary>
    /// Filled only by generation; an upload clears it.
    /// </summary>
    private string _publicCertificatePem;

    private string _certificateStatus;

    /// <summary>
    /// Set while a certificate action runs and cleared in its finally block, so the two actions
    /// never overlap.
    /// </summary>
    private bool _certificateBusy;

    private string _certificateBusyMessage;

    private string _storageAccount;

    private string _accountKey;

    private string _container;

    private string _azureTenantId;

    private string _azureClientId;

    private string _oneDriveTenantId;

    private string _oneDriveClientId;

    private string _oneDriveDriveId;

    private string _oneDriveUserPrincipalName;

    private string _oneDriveSiteId;

    private string _dropboxAccessToken;

    private string _clientId;

    private string _clientSecret;

    private string _refreshToken;

    private string _host;

    private string _port;

    private string _username;

    private string _password;

    private bool _notificationsEnabled;

    private string _notificationsQueueUrl;

    private string _notificationsQueueName;

    private string _notificationsPollIntervalSeconds;

    private const string GENERATE_CERTIFICATE_ENDPOINT = "entityPersistence/FileSystem/generate-certificate";

    /// <summary>
    /// 1 MiB, i.e. 1,048,576 bytes; a larger upload throws in OpenReadStream and is reported as a
    /// read failure.
    /// </summary>
    private const long MAX_PFX_BYTES = 1 * 1024 * 1024;

    /// <summary>
    /// The body posted to the generate endpoint; Provider is "azure" or "aws".
    /// </summary>
    private class GenerateCertificateRequest
    {
        public string SubjectName
        {
            get;
            set;
        }

        public string Password
        {
            get;
            set;
        }

        public string Provider
        {
            get;
            set;
        }

        public string FileSystemId
        {
            get;
            set;
        }
    }

    private class GenerateCertificateResponse
    {
        public string PfxBase64
        {
            get;
            set;
        }

        public string PublicCertificatePem
        {
            get;
            set;
        }
    }

    /// <summary>
    /// On success it replaces both _pfxBase64 and the public PEM, and the status tells the user
    /// where to register the public certificate.
    /// </summary>
    private async Task GenerateSelfSignedCertificateAsync()
    {
        if (_certificateBusy)
        {
            return;
        }

        _certificateStatus = string.Empty;
        // A blank subject is rejected without calling the API.
        if (string.IsNullOrWhiteSpace(_certificateSubject))
        {
            _certificateStatus = "Enter a certificate subject (CN) first.";
            return;
        }

        _certificateBusy = true;
        _certificateBusyMessage = "Generating certificate...";
        // Rendering before the await lets the busy message show while the request runs.
        StateHasChanged();

        try
        {
            // Azure and AzureBlob send "azure"; every other type, OneDrive included, sends "aws".
            var isAzure = FileSystem.Type == FileSystemType.Azure || FileSystem.Type == FileSystemType.AzureBlob;
            var request = new GenerateCertificateRequest
            {
                SubjectName = _certificateSubject,
                Password = _certificatePassword,
                Provider = isAzure ? "azure" : "aws",
                FileSystemId = FileSystem.Id
            };

            var httpResponse = await HttpClient.PostAsJsonAsync(GENERATE_CERTIFICATE_ENDPOINT, request);
            if (httpResponse.IsSuccessStatusCode)
            {
                var response = await httpResponse.Content.ReadFromJsonAsync<GenerateCertificateResponse>();
                // The null-conditional handles a JSON null body and leaves both values empty.
                _pfxBase64 = response?.PfxBase64 ?? string.Empty;
                _publicCertificatePem = response?.PublicCertificatePem ?? string.Empty;
                _certificateStatus = isAzure
                    ? "Certificate generated. Upload the public certificate below to your Entra app registration."
                    : "Certificate generated. Register the public certificate below as your trust anchor.";
            }
            else
            {
                var detail = await httpResponse.Content.ReadAsStringAsync();
                _certificateStatus = $"Generation failed ({(int)httpResponse.StatusCode}): {detail}";
            }
        }
        catch (Exception ex)
        {
            _certificateStatus = "Generation failed: " + ex.Message;
        }
        finally
        {
            // The finally block runs on every path, exceptions included, so a failure does not
            // block later certificate actions.
            _certificateBusy = false;
            _certificateBusyMessage = string.Empty;
            StateHasChanged();
        }
    }

    /// <summary>
    /// Reads the chosen file fully into memory and stores it as base64 in _pfxBase64.
    /// </summary>
    private async Task UploadCertificateAsync(InputFileChangeEventArgs args)
    {
        if (_certificateBusy)
        {
            return;
        }

        _certificateBusy = true;
        _certificateBusyMessage = "Reading certificate...";
        _certificateStatus = string.Empty;
        // The PEM is cleared because an uploaded PFX is not decoded here.
        _publicCertificatePem = string.Empty;
        StateHasChanged();

        try
        {
            using var stream = new System.IO.MemoryStream();
            await args.File.OpenReadStream(MAX_PFX_BYTES).CopyToAsync(stream);
            _pfxBase64 = Convert.ToBase64String(stream.ToArray());
            _certificateStatus = $"Loaded '{args.File.Name}'.";
        }
        catch (Exception ex)
        {
            // A failed read clears the PFX, so no partial or earlier certificate stays in place.
            _pfxBase64 = string.Empty;
            _certificateStatus = "Failed to read certificate: " + ex.Message;
        }
        finally
        {
            _certificateBusy = false;
            _certificateBusyMessage = string.Empty;
            StateHasChanged();
        }
    }

    /// <summary>
    /// Renders nothing while the status is empty; otherwise it renders a non-breaking space and
    /// then a muted span, using constant sequence numbers as Blazor's diffing expects.
    /// </summary>
    private RenderFragment CertificateStatusLine => __builder =>
    {
        if (!string.IsNullOrEmpty(_certificateStatus))
        {
            __builder.AddMarkupContent(0, "&nbsp;");
            __builder.OpenElement(1, "span");
            __builder.AddAttribute(2, "class", "text-muted");
            __builder.AddContent(3, _certificateStatus);
            __builder.CloseElement();
        }
    };

    /// <summary>
    /// Nine options, one per listed type, each shown by its enum name, e.g. AWSS3 shows "AWSS3".
    /// </summary>
    protected List<FileSystemTypeOption> TypeOptions { get; } = new List<FileSystemTypeOption>
    {
        new FileSystemTypeOption { Value = FileSystemType.FileSystemObjectStore, Text = FileSystemType.FileSystemObjectStore.ToString() },
        new FileSystemTypeOption { Value = FileSystemType.AWS, Text = FileSystemType.AWS.ToString() },
        new FileSystemTypeOption { Value = FileSystemType.AWSS3, Text = FileSystemType.AWSS3.ToString() },
        new FileSystemTypeOption { Value = FileSystemType.Azure, Text = FileSystemType.Azure.ToString() },
        new FileSystemTypeOption { Value = FileSystemType.AzureBlob, Text = FileSystemType.AzureBlob.ToString() },
        new FileSystemTypeOption { Value = FileSystemType.OneDrive, Text = FileSystemType.OneDrive.ToString() },
        new FileSystemTypeOption { Value = FileSystemType.Dropbox, Text = FileSystemType.Dropbox.ToString() },
        new FileSystemTypeOption { Value = FileSystemType.Binary, Text = FileSystemType.Binary.ToString() },
        new FileSystemTypeOption { Value = FileSystemType.FTP, Text = FileSystemType.FTP.ToString() },
    };

    /// <summary>
    /// Pairs a type value with its display text.
    /// </summary>
    public class FileSystemTypeOption
    {
        public FileSystemType Value
        {
            get;
            set;
        }

        public string Text
        {
            get;
            set;
        }
    }
}
