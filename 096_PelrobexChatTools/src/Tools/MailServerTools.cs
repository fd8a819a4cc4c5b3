/*
 * Checks tool arguments and then creates SMTP servers, IMAP/POP3 mailboxes or e-mail groups
 * through the persistence clients, answering with a JSON string that is either a result object or
 * a ToolError payload. Each create method runs its local checks first and returns the first
 * problem found without calling any client. Once those checks pass, it lists the existing records,
 * rejects an id that matches one of them ignoring case, and then calls AddOrUpdateAsync once.
 * Client exceptions inside the try become ToolError JSON instead of escaping to the caller. The
 * address helpers all split on ';' the same way, so the addresses that are validated are the ones
 * that get stored.
 */
using System.Net.Mail;
using System.Text.Json;
using Pelrobex.Chat.Tools.Clients;
using Pelrobex.Data.Model.EmailGrp;
using Pelrobex.Data.Model.Pop;
using Pelrobex.Data.Model.Smtp;
using Pelrobex.Resources;

namespace Pelrobex.Chat.Tools.Tools;

/// <summary>
/// Creates outgoing-mail (SMTP) server definitions, incoming-mail (IMAP/POP3) mailboxes and
/// e-mail groups through the entity-persistence clients.
///
/// A password is never set here: a server or mailbox that needs one is saved with
/// <see cref="CREDENTIAL_PLACEHOLDER"/>, and the user replaces it in Setup.
/// </summary>
public class MailServerTools
{
    /// <summary>
    /// Stored as the password of a server or mailbox this tool creates; the user replaces it in
    /// Setup.
    /// </summary>
    private const string CREDENTIAL_PLACEHOLDER = "REPLACE_ME";

    /// <summary>
    /// Separator between several e-mail addresses in one address column - 'a;b'.
    /// </summary>
    private const char ADDRESS_SEPARATOR = ';';

    /// <summary>
    /// CreateMailbox uses this value for both ConnectTimeout and ReadTimeout of the mailbox it
    /// saves.
    /// </summary>
    private const int DEFAULT_TIMEOUT_SECONDS = 10;

    /// <summary>
    /// Length limits on the FROM address and on the address-list columns.
    /// </summary>
    internal const int MAX_FROM_LENGTH = 120;
    /// <summary>
    /// Both limits are compared with the raw argument length before splitting, so spaces around
    /// separators count. fromAddress gets MAX_FROM_LENGTH, while to, cc and bcc get this one.
    /// </summary>
    internal const int MAX_ADDRESS_LIST_LENGTH = 1000;

    /// <summary>
    /// The protocols offered; each protocol's value is also its default port.
    /// </summary>
    internal static readonly Dictionary<string, SmtpServerProtocol> SMTP_PROTOCOLS =
        new(StringComparer.OrdinalIgnoreCase)
        {
            ["none"] = SmtpServerProtocol.SMTPPlain,
            ["ssl"] = SmtpServerProtocol.SMTPSL,
            ["tls"] = SmtpServerProtocol.SMTPTLS
        };

    /// <summary>
    /// The mailbox types offered.
    /// </summary>
    internal static readonly Dictionary<string, EMailServerType> MAILBOX_TYPES =
        new(StringComparer.OrdinalIgnoreCase)
        {
            ["imap"] = EMailServerType.IMAP, ["pop3"] = EMailServerType.POP3
        };

    /// <summary>
    /// CreateSmtpServer and CreateEmailGroup both read this client; the group needs its list to
    /// resolve the SMTP server it names.
    /// </summary>
    private readonly IEntityPersistenceSmtpClient _smtpClient;
    private readonly IEntityPersistencePopClient _popClient;
    private readonly IEntityPersistenceEmailGroupClient _emailGroupClient;

    public MailServerTools(
        IEntityPersistenceSmtpClient smtpClient,
        IEntityPersistencePopClient popClient,
        IEntityPersistenceEmailGroupClient emailGroupClient)
    {
        // Null clients are rejected at construction, so no tool method has to guard against them
        // later.
        _smtpClient = smtpClient ?? throw new ArgumentNullException(nameof(smtpClient));
        _popClient = popClient ?? throw new ArgumentNullException(nameof(popClient));
        _emailGroupClient = emailGroupClient ?? throw new ArgumentNullException(nameof(emailGroupClient));
    }

    /// <summary>
    /// Creates an outgoing-mail (SMTP) server under the chosen protocol, authenticated with a user
    /// name or not. When a user name is given the password is saved as
    /// <see cref="CREDENTIAL_PLACEHOLDER"/>, and the result tells the user to replace it in Setup.
    /// </summary>
    public async Task<string> CreateSmtpServer(
        string smtpServerId,
        string description,
        string host,
        string protocol = "tls",
        int? port = null,
        string userName = null)
    {
        // The helper returns null when both checks pass, or else ready-to-return error JSON; the
        // same pattern is used in all three create methods.
        string idProblem = CheckIdAndDescription(smtpServerId, "smtpServerId", description);
        if (idProblem != null)
            return idProblem;

        if (string.IsNullOrWhiteSpace(host))
            return ToolError.Json("host must be non-empty: the mail server's host name, e.g. 'smtp.office365.com'.");

        // A null protocol becomes "", which is not a key, so it gets the error that lists the
        // valid protocols. Trimming plus the case-insensitive dictionary means " TLS " matches
        // "tls".
        string protocolKey = (protocol ?? string.Empty).Trim();
        if (!SMTP_PROTOCOLS.TryGetValue(protocolKey, out SmtpServerProtocol chosenProtocol))
            return ToolError.Json("'" + protocol + "' is not a protocol. Protocols: " +
                string.Join(", ", SMTP_PROTOCOLS.Keys) + ".");

        // With no explicit port, the port is the chosen enum member's numeric value. An explicit
        // port always wins, including 0, which then fails the range check below.
        int effectivePort = port ?? (int)chosenProtocol;
        if (effectivePort < 1 || effectivePort > 65535)
            return ToolError.Json("port must be between 1 and 65535.");

        string id = smtpServerId.Trim();
        // A whitespace-only userName counts as none, so the server is saved without authentication
        // and with empty UserName and Password.
        bool needsPassword = !string.IsNullOrWhiteSpace(userName);

        try
        {
            // The duplicate check compares EmailId ignoring case, so "Mail1" blocks "mail1". It
            // must come before AddOrUpdateAsync, which would otherwise overwrite the existing
            // server and reset its password to the placeholder.
            IReadOnlyList<SmtpEssenceDto> existing = await _smtpClient.ListAsync();
            if (existing.Any(s => string.Equals(s.EmailId, id, StringComparison.OrdinalIgnoreCase)))
                return ToolError.Json("An SMTP server '" + id + "' already exists. Change it with " +
                    "UpdateSetupItem('smtp', ...) or pick a new id: creating it again would clear its saved password.");

            SmtpEssenceDto created = await _smtpClient.AddOrUpdateAsync(new SmtpEssenceDto
            {
                EmailId = id,
                Description = description ?? string.Empty,
                Type = SmtpServerType.Smtp,
                Host = host.Trim(),
                UserName = needsPassword ? userName.Trim() : string.Empty,
                Password = needsPassword ? CREDENTIAL_PLACEHOLDER : string.Empty,
                Protocol = chosenProtocol,
                Port = effectivePort
            });

            // If the client returns null, the response falls back to the local id and description.
            // The protocol is echoed as the lower-cased trimmed key, not the enum name.
            return JsonSerializer.Serialize(new
            {
                emailId = created?.EmailId ?? id,
                description = created?.Description ?? description,
                host = host.Trim(),
                protocol = protocolKey.ToLowerInvariant(),
                port = effectivePort,
                userName = needsPassword ? userName.Trim() : null,
                passwordNeeded = true,
                nextStep = needsPassword
                    ? "The user must replace the " + CREDENTIAL_PLACEHOLDER + " password in " +
                      "Setup > SMTP Servers before mail will send. Never ask for it in chat. " +
                      "Then TestConnection('smtp', '" + id + "')."
                    : "None - no authentication. TestConnection('smtp', '" + id + "') confirms " +
                      "the server accepts the connection."
            });
        }
        catch (Exception ex) { return ToolError.Json(ex.Message); }
    }

    /// <summary>
    /// Creates an incoming-mail mailbox - IMAP or POP3 - with its server, account and
    /// secure-socket option. The password is saved as <see cref="CREDENTIAL_PLACEHOLDER"/>, and
    /// the result tells the user to replace it in Setup.
    /// </summary>
    public async Task<string> CreateMailbox(
        string mailboxId,
        string description,
        string host,
        string userName,
        string mailboxType = "imap",
        bool secure = true,
        int? port = null)
    {
        string idProblem = CheckIdAndDescription(mailboxId, "mailboxId", description);
        if (idProblem != null)
            return idProblem;

        if (string.IsNullOrWhiteSpace(host))
            return ToolError.Json("host must be non-empty: the mail server's host name, e.g. 'outlook.office365.com'.");

        if (string.IsNullOrWhiteSpace(userName))
            return ToolError.Json("userName must be non-empty: the mailbox's sign-in name, usually its e-mail address.");

        // Same lookup rule as the SMTP protocol: null becomes "", surrounding spaces are trimmed,
        // and case is ignored, so "IMAP" and " imap " both resolve.
        if (!MAILBOX_TYPES.TryGetValue((mailboxType ?? string.Empty).Trim(), out EMailServerType type))
            return ToolError.Json("'" + mailboxType + "' is not a mailbox type. Types: " +
                string.Join(", ", MAILBOX_TYPES.Keys) + ".");

        // The secure flag picks the socket protocol for both IMAP and POP3. The default port then
        // depends on the pair, so IMAP with secure=false gets a different default than IMAP with
        // secure=true.
        PopServerProtocol protocol = secure ? PopServerProtocol.POPSL : PopServerProtocol.POPPlain;
        int effectivePort = port ?? EMailServerPorts.Default(type, protocol);
        if (effectivePort < 1 || effectivePort > 65535)
            return ToolError.Json("port must be between 1 and 65535.");

        string id = mailboxId.Trim();

        try
        {
            IReadOnlyList<PopEssenceDto> existing = await _popClient.ListAsync();
            // Same case-insensitive duplicate guard as for SMTP servers, here keyed on Id, to keep
            // AddOrUpdateAsync from replacing a mailbox and resetting its password.
            if (existing.Any(p => string.Equals(p.Id, id, StringComparison.OrdinalIgnoreCase)))
                return ToolError.Json("A mailbox '" + id + "' already exists. Change it with " +
                    "UpdateSetupItem('pop', ...) or pick a new id: creating it again would clear its saved password.");

            // userName is required above, so every mailbox saved here gets the placeholder
            // password and the POPAuth authentication type.
            PopEssenceDto created = await _popClient.AddOrUpdateAsync(new PopEssenceDto
            {
                Id = id,
                Description = description ?? string.Empty,
                Type = type,
                Host = host.Trim(),
                Port = effectivePort,
                UserName = userName.Trim(),
                Password = CREDENTIAL_PLACEHOLDER,
                Protocol = protocol,
                ConnectTimeout = DEFAULT_TIMEOUT_SECONDS,
                ReadTimeout = DEFAULT_TIMEOUT_SECONDS,
                ServerAuthenticationType = PopServerAuthType.POPAuth
            });

            return JsonSerializer.Serialize(new
            {
                id = created?.Id ?? id,
                description = created?.Description ?? description,
                type = type.ToString(),
                host = host.Trim(),
                port = effectivePort,
                secure,
                userName = userName.Trim(),
                passwordNeeded = true,
                nextStep = "The user must replace the " + CREDENTIAL_PLACEHOLDER + " password in " +
                    "Setup > POP3/IMAP Servers before the mailbox can be read. Never ask for it " +
                    "in chat. Then TestConnection('pop', '" + id + "')."
            });
        }
        catch (Exception ex) { return ToolError.Json(ex.Message); }
    }

    /// <summary>
    /// Creates an e-mail group: its From/To/CC/BCC addresses and the SMTP server its mail is sent
    /// through. The address columns hold 'a;b' lists.
    /// </summary>
    public async Task<string> CreateEmailGroup(
        string emailGroupId,
        string description,
        string smtpServerId,
        string toAddresses,
        string fromAddress = null,
        string ccAddresses = null,
        string bccAddresses = null)
    {
        string idProblem = CheckIdAndDescription(emailGroupId, "emailGroupId", description);
        if (idProblem != null)
            return idProblem;

        // This check is specific to groups: a blank description is refused here, and the
        // description is stored trimmed.
        if (string.IsNullOrWhiteSpace(description))
            return ToolError.Json("description must be non-empty.");

        if (string.IsNullOrWhiteSpace(smtpServerId))
            return ToolError.Json("smtpServerId must be non-empty - pick one from " +
                "ListSetupItems('smtp'), or create one with CreateSmtpServer first.");

        // The ?? chain stops at the first failing list, in the order to, from, cc, bcc. For
        // example, an invalid toAddresses hides any problem in ccAddresses until it is corrected.
        string addressProblem =
            CheckAddressList(toAddresses, "toAddresses", required: true, MAX_ADDRESS_LIST_LENGTH)
            ?? CheckAddressList(fromAddress, "fromAddress", required: false, MAX_FROM_LENGTH)
            ?? CheckAddressList(ccAddresses, "ccAddresses", required: false, MAX_ADDRESS_LIST_LENGTH)
            ?? CheckAddressList(bccAddresses, "bccAddresses", required: false, MAX_ADDRESS_LIST_LENGTH);
        if (addressProblem != null)
            return addressProblem;

        string id = emailGroupId.Trim();

        try
        {
            IReadOnlyList<SmtpEssenceDto> smtpServers =
                await _smtpClient.ListAsync();
            // The match ignores case, and the group stores server.EmailId rather than the caller's
            // text. So "MAIL1" matching a server saved as "mail1" records "mail1".
            SmtpEssenceDto server = smtpServers.FirstOrDefault(s =>
                string.Equals(s.EmailId, smtpServerId.Trim(), StringComparison.OrdinalIgnoreCase));
            // The error lists every existing server id, so the caller can retry with a valid one.
            if (server == null)
                return ToolError.Json("No SMTP server '" + smtpServerId.Trim() + "'. SMTP servers: " +
                    string.Join(", ", smtpServers.Select(s => s.EmailId)) + ". Create one with " +
                    "CreateSmtpServer.");

            IReadOnlyList<SimpleEmailGroupDto> existing =
                await _emailGroupClient.ListAsync();
            // The group's duplicate check runs only after its SMTP server has been resolved, so an
            // unknown server is reported first.
            if (existing.Any(g => string.Equals(g.Id, id, StringComparison.OrdinalIgnoreCase)))
                return ToolError.Json("An e-mail group '" + id + "' already exists. Change it with " +
                    "UpdateSetupItem('emailGroups', ...) or pick a new id.");

            SimpleEmailGroupDto created = await _emailGroupClient.AddOrUpdateAsync(new SimpleEmailGroupDto
            {
                Id = id,
                Description = description.Trim(),
                SmtpServerId = server.EmailId,
                FromAddress = NormaliseAddresses(fromAddress),
                ToAddress = NormaliseAddresses(toAddresses),
                CCAddress = NormaliseAddresses(ccAddresses),
                BCCAddress = NormaliseAddresses(bccAddresses)
            });

            // The response returns the DTO exactly as the client gave it back, together with a
            // created flag.
            return JsonSerializer.Serialize(new
            {
                emailGroup = created,
                created = true
            });
        }
        catch (Exception ex) { return ToolError.Json(ex.Message); }
    }

    /// <summary>
    /// Validates a list of e-mail addresses, separated by ';', against a length limit, and that
    /// every entry is a valid address.
    /// </summary>
    internal static string CheckAddressList(string addresses, string parameterName, bool required, int maxLength)
    {
        // A missing optional list is not an error; for a required list, null, "" and whitespace
        // all produce the same message.
        if (string.IsNullOrWhiteSpace(addresses))
        {
            if (!required)
                return null;

            return ToolError.Json(parameterName + " must hold at least one e-mail address; " +
                "separate several with ';'.");
        }

        // The length is checked before splitting, so a list of valid addresses can still fail if
        // the raw string, spaces included, is too long.
        if (addresses.Length > maxLength)
            return ToolError.Json(parameterName + " is " + addresses.Length +
                " characters; it allows at most " + maxLength + ".");

        List<string> problems = SplitAddresses(addresses)
            .Where(a => !MailAddress.TryCreate(a, out _)).ToList();

        // Every invalid entry is reported at once, not only the first one.
        if (problems.Count > 0)
            return ToolError.Json(parameterName + " has addresses that are not valid: " +
                string.Join(", ", problems) + ". Separate several with ';'.");

        return null;
    }

    /// <summary>
    /// 'a ; b' becomes 'a;b', with no spaces around the separator.
    /// </summary>
    internal static string NormaliseAddresses(string addresses)
    {
        return string.IsNullOrWhiteSpace(addresses)
            ? string.Empty
            : string.Join(ADDRESS_SEPARATOR, SplitAddresses(addresses));
    }

    /// <summary>
    /// TrimEntries together with RemoveEmptyEntries also drops entries made only of whitespace, so
    /// ";;" or "a; ;b" create no blank addresses. Validation and storage both use this one split.
    /// </summary>
    private static IEnumerable<string> SplitAddresses(string addresses) =>
        addresses.Split(ADDRESS_SEPARATOR, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);

    private static string CheckIdAndDescription(string id, string parameterName, string description)
    {
        // A blank id is rejected here, before trimming, so the policy check below always receives
        // a non-empty string.
        if (string.IsNullOrWhiteSpace(id))
            return ToolError.Json(parameterName + " must be non-empty.");

        // The policy sees the trimmed id, which matches what the create methods store. The
        // description is checked only once the id has passed.
        string problem = SetupIdPolicy.Check(id.Trim(), parameterName);
        return problem ?? SetupIdPolicy.CheckDescription(description);
    }
}
