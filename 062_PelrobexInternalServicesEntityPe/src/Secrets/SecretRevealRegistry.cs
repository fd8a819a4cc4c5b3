/*
 * Builds a fixed list of revealable targets once, each pairing an area and DTO property with a
 * table column and a loader that sends that entity's get-by-id request. Add checks each column
 * against SecretManifest while the list is built, so a bad registration fails at type
 * initialisation rather than at reveal time. TryGet is the lookup the controller uses, and the
 * target it returns then loads the DTO and reads the field.
 */
using Pelrobex.Data.Repository.FileSystem;
using Pelrobex.Utils.Secrets;

namespace Pelrobex.InternalServices.EntityPersistence.Secrets;

/// <summary>
/// Every area/field pair whose secrets the generic placeholder endpoint may reveal. A pair becomes revealable
/// by appearing here, and registration fails unless its column is masked, composite or a dictionary in the
/// secret manifest, so a non-secret column can never be revealed. Every load goes through the entity's own
/// get-by-id request.
/// </summary>
public static class SecretRevealRegistry
{
    /// <summary>
    /// Built by the static initialiser on first use; if Build throws, every later use of this class
    /// throws TypeInitializationException.
    /// </summary>
    private static readonly IReadOnlyList<SecretRevealTarget> Targets = Build();

    /// <summary>Every revealable field.</summary>
    public static IEnumerable<SecretRevealTarget> All => Targets;

    public static bool TryGet(string area, string field, out SecretRevealTarget? target)
    {
        // Area and field match case-insensitively, so "ftp"/"password" finds FTP/Password; the
        // first match in registration order wins.
        target = Targets.FirstOrDefault(candidate =>
            string.Equals(candidate.Area, area, StringComparison.OrdinalIgnoreCase)
            && string.Equals(candidate.Field, field, StringComparison.OrdinalIgnoreCase));
        // On no match the target is null and the result is false, which the controller turns into
        // 404.
        return target is not null;
    }

    private static IReadOnlyList<SecretRevealTarget> Build()
    {
        var targets = new List<SecretRevealTarget>();

        // Each call adds one target per (Field, Column) pair: Field is the DTO property read by
        // reflection, Column the manifest column checked in Add. FTP therefore contributes two
        // targets.
        Add<Data.Model.Ftp.FtpDto>(targets, "FTP", "FTPSERVERS",
            (mediator, id) => mediator.Send(new Data.Repository.Ftp.GetByIdRequest(id)),
            ("Password", "PASSWORD"), ("SSHKeyPassword", "SSHPKPASSWORD"));

        Add<Data.Model.Smtp.SmtpDto>(targets, "Smtp", "MAILSERVERS",
            (mediator, id) => mediator.Send(new Data.Repository.Smtp.GetByIdRequest(id)),
            ("Password", "PASSWORD"), ("AccessToken", "ACCESSTOKEN"), ("RefreshToken", "REFRESHTOKEN"));

        Add<Data.Model.Pop.PopDto>(targets, "Pop", "EMAILSERVERS",
            (mediator, id) => mediator.Send(new Data.Repository.Pop.GetByIdRequest(id)),
            ("Password", "PASSWORD"), ("AccessToken", "ACCESSTOKEN"), ("RefreshToken", "REFRESHTOKEN"));

        // Field and column names need not agree: ConnectionString here is checked as column
        // CONNECTSTR.
        Add<Utils.DTO.SystemConnectorDTO>(targets, "SystemConnection", "SYSTEMS",
            (mediator, id) => mediator.Send(new Data.Repository.SystemConnection.GetByIdRequest(id)),
            ("Password", "PASSWORD"), ("AuthToken", "AUTHTOKEN"), ("RefreshToken", "REFRESHTOKEN"),
            ("ConnectionString", "CONNECTSTR"));

        Add<Data.Model.OAuth.OAuthDto>(targets, "OAuth", "OAUTH",
            (mediator, id) => mediator.Send(new Data.Repository.OAuth.GetOAuthByIdRequest(id)),
            ("ConsumerSecret", "CONSUMER_SECRET"), ("Password", "PASSWORD"), ("PersistentToken", "PERSISTENT_TOKEN"),
            ("RefreshToken", "REFRESH_TOKEN"), ("TokenRequestHeaders", "TOKEN_REQUEST_HEADERS"),
            ("RefreshRequestSettings", "REFRESH_REQUEST_SETTINGS"), ("TokenRequestSettings", "TOKEN_REQUEST_SETTINGS"));

        Add<Data.Model.FileEvents.FileEventsDto>(targets, "FileEvent", "FILEEVENTS",
            (mediator, id) => mediator.Send(new Data.Repository.FileEvents.GetByIdRequest(id)),
            ("Password", "PASSWORD"));

        // Schedules take an int id, so a non-numeric id makes int.Parse throw FormatException
        // instead of returning null.
        Add<Data.Model.Schedules.SchedulesDto>(targets, "Schedules", "SCHEDULES",
            (mediator, id) => mediator.Send(new Data.Repository.Schedules.GetByIdRequest(int.Parse(id))),
            ("Password", "PASSWORD"));

        Add<Data.Model.DbConnection.DbConnectionDto>(targets, "DatabaseConnection", "DBCONNECT",
            (mediator, id) => mediator.Send(new Data.Repository.DbConnection.GetByIdRequest(id)),
            ("ConnectionString", "CONNECTSTR"));

        // The Lookup property ConnectionString is validated against column DBCONNECT, not
        // CONNECTSTR.
        Add<Data.Model.Lookups.LookupDto>(targets, "Lookup", "LOOKUPS",
            (mediator, id) => mediator.Send(new Data.Repository.Lookups.LookupGetByIdRequest(id)),
            ("ConnectionString", "DBCONNECT"));

        // Headers fields are read with a key: Read picks a dictionary entry case-insensitively or
        // parses one entry out of the header string.
        Add<Data.Model.BasicAuth.BasicAuthDto>(targets, "BasicAuth", "BASICAUTH",
            (mediator, id) => mediator.Send(new Data.Repository.BasicAuth.GetBasicAuthByIdRequest(id)),
            ("Headers", "HEADERTOKENS"));

        Add<Data.Model.WebBehaviours.WebBehaviourDto>(targets, "WebserviceBehaviour", "WSBEHAVIOUR",
            (mediator, id) => mediator.Send(new Data.Repository.WebBehaviours.GetByIdWebBehaviourRequest(id, default)),
            ("Headers", "HEADERTOKENS"));

        Add<Data.Model.WebserviceLookup.WebserviceLookupDto>(targets, "WebserviceLookup", "WSLOOKUP",
            (mediator, id) => mediator.Send(new Data.Repository.WebserviceLookup.GetWebserviceLookupByIdRequest(id, true, default)),
            ("Headers", "HEADERTOKENS"));

        Add<Data.Model.FileSystem.FileSystemDto>(targets, "FileSystem", "FILESYSTEMS",
            (mediator, id) => mediator.Send(new Data.Repository.FileSystem.GetFileSystemByIdRequest(id)),
            ("Config", "CONFIG"));

        Add<Data.Model.WebUsers.WebUserDto>(targets, "WebUser", "WEBUSERS",
            (mediator, id) => mediator.Send(new Data.Repository.WebUsers.GetByIdRequest(id)),
            ("Password", "CREDENTIALS"));

        // List order is registration order, which decides which target TryGet returns if an
        // area/field pair ever repeats.
        return targets;
    }

    /// <summary>
    /// The typed loader is wrapped into Task&lt;object?&gt; so targets of different DTO types share
    /// one list. The Field names are not checked against TDto here; a misspelt property only fails
    /// later in Read.
    /// </summary>
    private static void Add<TDto>(List<SecretRevealTarget> targets, string area, string table,
        Func<MediatR.IMediator, string, Task<TDto?>> load, params (string Field, string Column)[] fields)
        where TDto : class
    {
        foreach (var (field, column) in fields)
        {
            // A column counts as masked if the manifest has a hint for it, masks it without a
            // hint, or marks it composite.
            var masked = SecretManifest.TryGetHint(table, column, out _)
                || SecretManifest.IsMaskedWithoutHint(table, column)
                || SecretManifest.IsComposite(table, column);
            // Dictionary columns are accepted even when none of the masked checks hold.
            var dictionary = SecretManifest.TryGetDictionary(table, column, out _);
            // Registration throws unless at least one check passed, so only manifest-listed secret
            // columns can reach the endpoint.
            if (!masked && !SecretManifest.IsComposite(table, column) && !dictionary)
                throw new InvalidOperationException($"{table}.{column} is not a masked, composite or dictionary column; only those can be revealed.");
            // typeof(TDto) is kept so Read reflects over the registered DTO type, not the runtime
            // type of the loaded object.
            targets.Add(new SecretRevealTarget(area, table, field, column, typeof(TDto),
                async (mediator, id) => await load(mediator, id)));
        }
    }
}
