/*
 * Holds a fixed, read-only catalogue of protected values and answers lookups against it. The
 * static lists describe database columns and their legacy storage scheme, file-task attributes,
 * composite and dictionary-shaped columns, secret-to-hint column pairs, columns masked without a
 * hint, and deliberate exclusions. The lookup methods each scan one list with a predicate and
 * return the first match, a filtered list or a yes/no answer. Composites, MaskedWithoutHint and
 * Scopes are built from Columns, and Scopes also from FileAttributes, while the type initialises.
 * Their correctness therefore depends on the textual order of the static field declarations.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Pelrobex.Resources;

namespace Pelrobex.Utils.Secrets
{
    /// <summary>
    /// The authoritative list of protected secrets: the database columns and file-task attributes
    /// that hold them, how each is stored today, their hint columns, and what is deliberately left out.
    /// </summary>
    public static class SecretManifest
    {
        public const int VERSION = 2;
        public const int SYSTEM_TENANT_ID = 0;
        public const int ON_PREMISE_TENANT_ID = 1;
        /// <summary>
        /// Each byte is two hex characters, so one 8-byte DES block takes 16 characters.
        /// LegacyDesMaxPlaintextBytes divides a column width by this figure to count whole blocks.
        /// </summary>
        public const int LEGACY_DES_BLOCK_HEX_CHARS = 16;
        public const int LEGACY_DES_BLOCK_BYTES = 8;
        /// <summary>
        /// 128 bytes is 1024 bits. The notes on the two RSA-1024 entries report stored values that
        /// decode to exact multiples of this block size.
        /// </summary>
        public const int LEGACY_RSA_BLOCK_BYTES = 128;
        /// <summary>
        /// These task-type and option names are key parts of the FileAttributes entries. Callers of
        /// TryGetFileAttribute pass the same strings to find those entries.
        /// </summary>
        public const string PROCESS_TASK_TYPE = "Process";
        public const string FILE_TASK_TYPE = "File";
        public const string PROCESS_TASK_PASSWORD_OPTION = "password";

        /// <summary>
        /// These are owner names recorded on Columns entries. Several entries spell their owner
        /// inline instead, such as FileEventsMapper, SchedulesMapper and LookupMapper. Searching
        /// for these constants alone does not find every entry.
        /// </summary>
        private const string FTP_MAPPER = "FtpServerMapper";
        private const string SMTP_MAPPER = "SmtpMapper";
        private const string POP_MAPPER = "PopServerMapper";
        private const string SYSTEM_MAPPER = "SystemConnectorMapper";
        private const string OAUTH_MAPPER = "OAuthMapper";
        /// <summary>
        /// This is the owner recorded on all three SYSOPTS entries.
        /// </summary>
        private const string WINDOWS_ENCRYPT_PROVIDER = "WindowsEncryptProvider";

        /// <summary>
        /// Returns the distinct table names across Columns, compared ignoring case, so FTPSERVERS
        /// appears once although it has five entries. Tables that appear only in Exclusions are not
        /// included. The sequence is re-evaluated each time it is enumerated.
        /// </summary>
        public static IEnumerable<string> Tables
        {
            get { return Columns.Select(column => column.Table).Distinct(StringComparer.OrdinalIgnoreCase); }
        }

        /// <summary>
        /// Returns the first Columns entry that SecretColumn.Matches accepts, or null and false.
        /// Hint columns are listed in Columns as well, so a column such as FTPSERVERS.PASSWORDHINT
        /// is found here as well as through TryGetHintColumn.
        /// </summary>
        public static bool TryGetColumn(string table, string column, out SecretColumn found)
        {
            found = Columns.FirstOrDefault(candidate => candidate.Matches(table, column));
            return found != null;
        }

        /// <summary>
        /// Returns the first FileAttributes entry that matches scope, task type and attribute name,
        /// or null and false. The IOController entry is declared with a null task type. Both
        /// TaskOption entries carry a task type, either Process or File.
        /// </summary>
        public static bool TryGetFileAttribute(SecretAttributeScope scope, string taskType, string attribute, out SecretFileAttribute found)
        {
            found = FileAttributes.FirstOrDefault(candidate => candidate.Matches(scope, taskType, attribute));
            return found != null;
        }

        /// <summary>
        /// Filters Columns through SecretScope.Matches rather than by string equality. It builds a
        /// new list on each call, which is empty when nothing matches and is never null.
        /// </summary>
        public static IReadOnlyList<SecretColumn> ColumnsInScope(string scope)
        {
            return Columns.Where(column => SecretScope.Matches(column.Scope, scope)).ToList();
        }

        /// <summary>
        /// Checks Scopes, which also holds the key scopes of file attributes. A scope used only by
        /// a file-task attribute therefore counts as known here, even though ColumnsInScope can
        /// return an empty list for it.
        /// </summary>
        public static bool IsKnownScope(string scope)
        {
            return Scopes.Any(known => SecretScope.Matches(known, scope));
        }

        /// <summary>
        /// Only the seven Dictionaries entries can be found here. Any other column, including their
        /// hint columns, gives null and false.
        /// </summary>
        public static bool TryGetDictionary(string table, string column, out SecretDictionaryColumn found)
        {
            found = Dictionaries.FirstOrDefault(candidate => candidate.Matches(table, column));
            return found != null;
        }

        /// <summary>
        /// True only for DBCONNECT.CONNECTSTR, LOOKUPS.DBCONNECT and SYSTEMS.CONNECTSTR, the three
        /// pairs filtered into Composites.
        /// </summary>
        public static bool IsComposite(string table, string column)
        {
            return Composites.Any(candidate => candidate.Matches(table, column));
        }

        /// <summary>
        /// Looks up by the secret column: TryGetHint("OAUTH", "PASSWORD") gives the pair whose hint
        /// column is PASSWORDHINT. The table argument is required because PASSWORDHINT is a hint
        /// column name in several tables.
        /// </summary>
        public static bool TryGetHint(string table, string secretColumn, out SecretHint found)
        {
            found = Hints.FirstOrDefault(candidate => candidate.MatchesSecret(table, secretColumn));
            return found != null;
        }

        /// <summary>
        /// Inverse of TryGetHint, keyed on the hint column: TryGetHintColumn("OAUTH",
        /// "PASSWORDHINT") returns the same pair as TryGetHint("OAUTH", "PASSWORD"). No secret
        /// column in Hints is also a hint column, so passing a secret column here finds nothing.
        /// </summary>
        public static bool TryGetHintColumn(string table, string hintColumn, out SecretHint found)
        {
            found = Hints.FirstOrDefault(candidate => candidate.MatchesHintColumn(table, hintColumn));
            return found != null;
        }

        /// <summary>
        /// True only for FTPSERVERS.SSHPK and WEBUSERS.CREDENTIALS. These columns are masked but
        /// have no Hints pair that could supply a tail.
        /// </summary>
        public static bool IsMaskedWithoutHint(string table, string column)
        {
            return MaskedWithoutHint.Any(candidate => candidate.Matches(table, column));
        }

        /// <summary>
        /// Each exclusion is checked through SecretExclusion.Matches against its single name
        /// string. Some entries, such as AUDITLOG, name a whole table rather than a table and
        /// column.
        /// </summary>
        public static bool IsExcluded(string table, string column)
        {
            return Exclusions.Any(exclusion => exclusion.Matches(table, column));
        }

        /// <summary>
        /// The largest plaintext, in bytes, that the legacy DES hex encoding fits into a column of the given width.
        /// </summary>
        public static int LegacyDesMaxPlaintextBytes(int declaredWidth)
        {
            // Integer division first cuts the width down to whole 16-character blocks, which are
            // then converted back to bytes, less one. For nvarchar(128): 128 / 16 = 8 blocks, 8 ×
            // 8 = 64 bytes, minus 1 gives 63, the legacy figure that the FILEEVENTS and SCHEDULES
            // notes cite. nvarchar(256) gives 127, and nvarchar(1000) gives 62 blocks and 495
            // bytes. Any width under 16 gives -1.
            return LEGACY_DES_BLOCK_BYTES * (declaredWidth / LEGACY_DES_BLOCK_HEX_CHARS) - 1;
        }

        /// <summary>
        /// Each entry gives table, column, declared SQL type, legacy scheme, owner, an optional
        /// note and a final count. The count is 2 on exactly the two OAUTH token entries whose
        /// notes describe two DES layers, and 1 on every other entry. Hint columns are listed here
        /// as secrets in their own right. Composites, MaskedWithoutHint and Scopes are filtered
        /// from this list during type initialisation. It must therefore stay declared above them,
        /// or their initialisers read null and the type fails to initialise.
        /// </summary>
        public static readonly IReadOnlyList<SecretColumn> Columns = new ReadOnlyCollection<SecretColumn>(new List<SecretColumn>
        {
            new SecretColumn("FTPSERVERS", "PASSWORD", "nvarchar(1000)", LegacySecretScheme.SingleDesHex, FTP_MAPPER, null, 1),
            new SecretColumn("FTPSERVERS", "SSHPK", "varchar(8000)", LegacySecretScheme.SingleDesHex, FTP_MAPPER, null, 1),
            new SecretColumn("FTPSERVERS", "SSHPKPASSWORD", "nvarchar(1000)", LegacySecretScheme.SingleDesHex, FTP_MAPPER, "Added at DB 6.06; absent from the Playwright DatabaseScript.sql fixture.", 1),
            new SecretColumn("MAILSERVERS", "PASSWORD", "nvarchar(1000)", LegacySecretScheme.SingleDesHex, SMTP_MAPPER, null, 1),
            new SecretColumn("MAILSERVERS", "REFRESHTOKEN", "nvarchar(max)", LegacySecretScheme.SingleDesHex, SMTP_MAPPER, null, 1),
            new SecretColumn("MAILSERVERS", "ACCESSTOKEN", "nvarchar(max)", LegacySecretScheme.SingleDesHex, SMTP_MAPPER, null, 1),
            new SecretColumn("EMAILSERVERS", "PASSWORD", "nvarchar(1000)", LegacySecretScheme.SingleDesHex, POP_MAPPER, null, 1),
            new SecretColumn("EMAILSERVERS", "REFRESHTOKEN", "nvarchar(max)", LegacySecretScheme.SingleDesHex, POP_MAPPER, null, 1),
            new SecretColumn("EMAILSERVERS", "ACCESSTOKEN", "nvarchar(max)", LegacySecretScheme.SingleDesHex, POP_MAPPER, null, 1),
            new SecretColumn("SYSTEMS", "PASSWORD", "nvarchar(max)", LegacySecretScheme.SingleDesHex, SYSTEM_MAPPER, null, 1),
            new SecretColumn("SYSTEMS", "CONNECTSTR", "nvarchar(1000)", LegacySecretScheme.SingleDesHex, SYSTEM_MAPPER, "SystemConnectorDTO.ConnectionString arrives plaintext or ciphertext depending on which path built it; characterise before migrating.", 1),
            new SecretColumn("SYSTEMS", "AUTHTOKEN", "nvarchar(4000)", LegacySecretScheme.SingleDesHex, SYSTEM_MAPPER, null, 1),
            new SecretColumn("SYSTEMS", "REFRESHTOKEN", "nvarchar(4000)", LegacySecretScheme.SingleDesHex, SYSTEM_MAPPER, null, 1),
            new SecretColumn("DBCONNECT", "CONNECTSTR", "nvarchar(1000)", LegacySecretScheme.SingleDesHex, "DatabaseConnectionMapper", null, 1),
            new SecretColumn("LOOKUPS", "DBCONNECT", "nvarchar(1000)", LegacySecretScheme.SingleDesHex, "LookupMapper", null, 1),
            new SecretColumn("OAUTH", "CONSUMER_SECRET", "nvarchar(1000)", LegacySecretScheme.PlaintextOrSingleDesHex, "OAuthMapper, SampleDataCreator", "OAuthMapper stores it in clear; the sample-data seeder stores it DES-hex and OAuthHelper decrypts it on one path and uses it raw on two others. Conversion must try the legacy decode and fall back to plaintext.", 1),
            new SecretColumn("OAUTH", "PASSWORD", "nvarchar(1000)", LegacySecretScheme.PlaintextOrSingleDesHex, OAUTH_MAPPER, "Stored in clear by OAuthMapper; OAuthHelper decrypts it on the proxied path. Same mixed handling as CONSUMER_SECRET.", 1),
            new SecretColumn("OAUTH", "PERSISTENT_TOKEN", "nvarchar(max)", LegacySecretScheme.SingleDesHex, OAUTH_MAPPER, "Stored under two DES layers: the token handlers encrypted the DTO field and the mapper encrypted it again. Legacy reads peel both.", 2),
            new SecretColumn("OAUTH", "REFRESH_TOKEN", "nvarchar(3000)", LegacySecretScheme.SingleDesHex, OAUTH_MAPPER, "Stored under two DES layers, as PERSISTENT_TOKEN. Legacy reads peel both.", 2),
            new SecretColumn("OAUTH", "TOKEN_REQUEST_HEADERS", "nvarchar(1000)", LegacySecretScheme.SingleDesHex, OAUTH_MAPPER, null, 1),
            new SecretColumn("OAUTH", "TOKEN_REQUEST_SETTINGS", "nvarchar(300)", LegacySecretScheme.SingleDesHex, OAUTH_MAPPER, "Holds the token request body, including client_secret.", 1),
            new SecretColumn("OAUTH", "REFRESH_REQUEST_SETTINGS", "nvarchar(1000)", LegacySecretScheme.SingleDesHex, OAUTH_MAPPER, null, 1),
            new SecretColumn("FILEEVENTS", "PASSWORD", "nvarchar(256)", LegacySecretScheme.SingleDesHex, "FileEventsMapper", "Widened from nvarchar(128) at DB 6.15: the envelope holds 55 bytes at 128 against the legacy 63.", 1),
            new SecretColumn("SCHEDULES", "PASSWORD", "nvarchar(256)", LegacySecretScheme.SingleDesHex, "SchedulesMapper", "Widened from nvarchar(128) at DB 6.15: the envelope holds 55 bytes at 128 against the legacy 63.", 1),
            new SecretColumn("BASICAUTH", "HEADERTOKENS", "nvarchar(max)", LegacySecretScheme.SingleDesHex, "BasicHttpAuthEntity", "Entity-level property pair, not a mapper.", 1),
            new SecretColumn("WSBEHAVIOUR", "HEADERTOKENS", "nvarchar(max)", LegacySecretScheme.SingleDesHex, "WebserviceBehaviour", "Entity-level property pair, not a mapper.", 1),
            new SecretColumn("WSLOOKUP", "HEADERTOKENS", "nvarchar(max)", LegacySecretScheme.SingleDesHex, "WebserviceLookupEntity", "Entity-level property pair, not a mapper.", 1),
            new SecretColumn("FILESYSTEMS", "CONFIG", "nvarchar(max)", LegacySecretScheme.Rsa1024Base64, "FileSystemMapper", "Whole cloud file system configuration blob, including credentials. Chilkat chunks the RSA-1024 output into 128-byte blocks: real values on a 6.14 database decode to 4480 and 4224 bytes, exact multiples of 128, so dual-read decrypts block by block.", 1),
            new SecretColumn("WEBUSERS", "CREDENTIALS", "nvarchar(1024)", LegacySecretScheme.RsaOrSingleDesHex, "WebUserMapper", "Serialised credential collection. RSA in 5.1 and from February 2026; fixed-key DES hex from the November 2021 mapper until then, so both shapes are read.", 1),
            new SecretColumn("SYSOPTS", "APIAUTHCLIENTSECRETS", "nvarchar(max)", LegacySecretScheme.Rsa1024Base64, WINDOWS_ENCRYPT_PROVIDER, "Block-chunked RSA-1024 like FILESYSTEMS.CONFIG: 896 bytes on a 6.14 database, 640 on a 6.02 one, both multiples of 128.", 1),
            new SecretColumn("SYSOPTS", "AUTHSIGNINGCERTIFICATE", "varbinary(max)", LegacySecretScheme.PasswordlessPfx, WINDOWS_ENCRYPT_PROVIDER, "OpenIddict signing certificate; stored as a raw RIE1 envelope with no string prefix.", 1),
            new SecretColumn("SYSOPTS", "AUTHENCRYPTIONCERTIFICATE", "varbinary(max)", LegacySecretScheme.PasswordlessPfx, WINDOWS_ENCRYPT_PROVIDER, "OpenIddict encryption certificate; stored as a raw RIE1 envelope with no string prefix.", 1),
            new SecretColumn("FTPSERVERS", "PASSWORDHINT", "nvarchar(256)", LegacySecretScheme.SingleDesHex, FTP_MAPPER, "Tail hint of PASSWORD (schema 6.17); see Hints.", 1),
            new SecretColumn("FTPSERVERS", "SSHPKPASSWORDHINT", "nvarchar(256)", LegacySecretScheme.SingleDesHex, FTP_MAPPER, "Tail hint of SSHPKPASSWORD (schema 6.17); see Hints.", 1),
            new SecretColumn("MAILSERVERS", "PASSWORDHINT", "nvarchar(256)", LegacySecretScheme.SingleDesHex, SMTP_MAPPER, "Tail hint of PASSWORD (schema 6.17); see Hints.", 1),
            new SecretColumn("EMAILSERVERS", "PASSWORDHINT", "nvarchar(256)", LegacySecretScheme.SingleDesHex, POP_MAPPER, "Tail hint of PASSWORD (schema 6.17); see Hints.", 1),
            new SecretColumn("SYSTEMS", "PASSWORDHINT", "nvarchar(256)", LegacySecretScheme.SingleDesHex, SYSTEM_MAPPER, "Tail hint of PASSWORD (schema 6.17); see Hints.", 1),
            new SecretColumn("OAUTH", "PASSWORDHINT", "nvarchar(256)", LegacySecretScheme.SingleDesHex, OAUTH_MAPPER, "Tail hint of PASSWORD (schema 6.17); see Hints.", 1),
            new SecretColumn("OAUTH", "CONSUMER_SECRETHINT", "nvarchar(256)", LegacySecretScheme.SingleDesHex, OAUTH_MAPPER, "Tail hint of CONSUMER_SECRET (schema 6.17); see Hints.", 1),
            new SecretColumn("FILEEVENTS", "PASSWORDHINT", "nvarchar(256)", LegacySecretScheme.SingleDesHex, "FileEventsMapper", "Tail hint of PASSWORD (schema 6.17); see Hints.", 1),
            new SecretColumn("SCHEDULES", "PASSWORDHINT", "nvarchar(256)", LegacySecretScheme.SingleDesHex, "SchedulesMapper", "Tail hint of PASSWORD (schema 6.17); see Hints.", 1),
            new SecretColumn("MAILSERVERS", "REFRESHTOKENHINT", "nvarchar(256)", LegacySecretScheme.SingleDesHex, SMTP_MAPPER, "Tail hint of REFRESHTOKEN (schema 6.17); see Hints.", 1),
            new SecretColumn("MAILSERVERS", "ACCESSTOKENHINT", "nvarchar(256)", LegacySecretScheme.SingleDesHex, SMTP_MAPPER, "Tail hint of ACCESSTOKEN (schema 6.17); see Hints.", 1),
            new SecretColumn("EMAILSERVERS", "REFRESHTOKENHINT", "nvarchar(256)", LegacySecretScheme.SingleDesHex, POP_MAPPER, "Tail hint of REFRESHTOKEN (schema 6.17); see Hints.", 1),
            new SecretColumn("EMAILSERVERS", "ACCESSTOKENHINT", "nvarchar(256)", LegacySecretScheme.SingleDesHex, POP_MAPPER, "Tail hint of ACCESSTOKEN (schema 6.17); see Hints.", 1),
            new SecretColumn("SYSTEMS", "AUTHTOKENHINT", "nvarchar(256)", LegacySecretScheme.SingleDesHex, SYSTEM_MAPPER, "Tail hint of AUTHTOKEN (schema 6.17); see Hints.", 1),
            new SecretColumn("SYSTEMS", "REFRESHTOKENHINT", "nvarchar(256)", LegacySecretScheme.SingleDesHex, SYSTEM_MAPPER, "Tail hint of REFRESHTOKEN (schema 6.17); see Hints.", 1),
            new SecretColumn("OAUTH", "PERSISTENT_TOKENHINT", "nvarchar(256)", LegacySecretScheme.SingleDesHex, OAUTH_MAPPER, "Tail hint of PERSISTENT_TOKEN (schema 6.17); see Hints.", 1),
            new SecretColumn("BASICAUTH", "HEADERTOKENSHINT", "nvarchar(max)", LegacySecretScheme.SingleDesHex, "BasicHttpAuthEntity", "Masked copy of HEADERTOKENS (schema 6.18); see Hints.", 1),
            new SecretColumn("WSBEHAVIOUR", "HEADERTOKENSHINT", "nvarchar(max)", LegacySecretScheme.SingleDesHex, "WebserviceBehaviour", "Masked copy of HEADERTOKENS (schema 6.18); see Hints.", 1),
            new SecretColumn("WSLOOKUP", "HEADERTOKENSHINT", "nvarchar(max)", LegacySecretScheme.SingleDesHex, "WebserviceLookupEntity", "Masked copy of HEADERTOKENS (schema 6.18); see Hints.", 1),
            new SecretColumn("OAUTH", "TOKEN_REQUEST_HEADERSHINT", "nvarchar(max)", LegacySecretScheme.SingleDesHex, OAUTH_MAPPER, "Masked copy of TOKEN_REQUEST_HEADERS (schema 6.18); see Hints.", 1),
            new SecretColumn("OAUTH", "TOKEN_REQUEST_SETTINGSHINT", "nvarchar(max)", LegacySecretScheme.SingleDesHex, OAUTH_MAPPER, "Masked copy of TOKEN_REQUEST_SETTINGS (schema 6.18); see Hints.", 1),
            new SecretColumn("OAUTH", "REFRESH_REQUEST_SETTINGSHINT", "nvarchar(max)", LegacySecretScheme.SingleDesHex, OAUTH_MAPPER, "Masked copy of REFRESH_REQUEST_SETTINGS (schema 6.18); see Hints.", 1),
            new SecretColumn("DBCONNECT", "CONNECTSTRHINT", "nvarchar(max)", LegacySecretScheme.SingleDesHex, "DatabaseConnectionMapper", "Masked copy of CONNECTSTR (schema 6.18); see Hints.", 1),
            new SecretColumn("LOOKUPS", "DBCONNECTHINT", "nvarchar(max)", LegacySecretScheme.SingleDesHex, "LookupMapper", "Masked copy of DBCONNECT (schema 6.18); see Hints.", 1),
            new SecretColumn("SYSTEMS", "CONNECTSTRHINT", "nvarchar(max)", LegacySecretScheme.SingleDesHex, SYSTEM_MAPPER, "Masked copy of CONNECTSTR (schema 6.18); see Hints.", 1),
            new SecretColumn("FILESYSTEMS", "CONFIGHINT", "nvarchar(max)", LegacySecretScheme.SingleDesHex, "FileSystemMapper", "Masked copy of the CONFIG JSON (schema 6.19): secret keys carry the sentinel and tail; see Hints.", 1),
            new SecretColumn("OAUTH", "REFRESH_TOKENHINT", "nvarchar(256)", LegacySecretScheme.SingleDesHex, OAUTH_MAPPER, "Tail hint of REFRESH_TOKEN (schema 6.17); see Hints.", 1)
        });

        /// <summary>
        /// Lists attributes of file-task definitions rather than database columns. The IOController
        /// entry has no task type, and the two TaskOption entries are tied to the Process and File
        /// task types. The KeyScope of each entry is added to Scopes, so this list must also stay
        /// above Scopes.
        /// </summary>
        public static readonly IReadOnlyList<SecretFileAttribute> FileAttributes = new ReadOnlyCollection<SecretFileAttribute>(new List<SecretFileAttribute>
        {
            new SecretFileAttribute(GlobalResources.XML_ATTR_DB_READ_CTL_CONNECTSTR, SecretAttributeScope.IOController, null, LegacySecretScheme.SingleDesHex, "WriterSetupController, DbWriterController", "DBIOControllerAdapter, DBReadTransformAdapter, TransformWriteCoordinator, ReaderSchemaStrategies, ReaderSetupController, DbWriterMetaPresenter"),
            new SecretFileAttribute(PROCESS_TASK_PASSWORD_OPTION, SecretAttributeScope.TaskOption, PROCESS_TASK_TYPE, LegacySecretScheme.SingleDesHex, "ProcessTaskController", "TransformTaskProcess"),
            new SecretFileAttribute(GlobalResources.TASK_FILESYS_CMPRSS_PASSWORD_OPT, SecretAttributeScope.TaskOption, FILE_TASK_TYPE, LegacySecretScheme.SingleDesHex, "FileTaskController", "TransformTaskFile")
        });

        /// <summary>
        /// Built by filtering Columns, so it holds the same SecretColumn objects. Renaming or
        /// removing one of these three pairs in Columns silently shrinks this list instead of
        /// failing.
        /// </summary>
        public static readonly IReadOnlyList<SecretColumn> Composites = new ReadOnlyCollection<SecretColumn>(
            Columns.Where(column => column.Matches("DBCONNECT", "CONNECTSTR")
                || column.Matches("LOOKUPS", "DBCONNECT")
                || column.Matches("SYSTEMS", "CONNECTSTR")).ToList());

        /// <summary>
        /// Lists columns whose value is a collection of named entries, classed as headers, request
        /// body or JSON. The boolean is true for the three HEADERTOKENS entries only. Every column
        /// listed here also has a Hints pair, and those hint columns are the nvarchar(max) masked
        /// copies rather than the 256-wide tails.
        /// </summary>
        public static readonly IReadOnlyList<SecretDictionaryColumn> Dictionaries = new ReadOnlyCollection<SecretDictionaryColumn>(new List<SecretDictionaryColumn>
        {
            new SecretDictionaryColumn("BASICAUTH", "HEADERTOKENS", SecretDictionaryKind.Headers, true),
            new SecretDictionaryColumn("WSBEHAVIOUR", "HEADERTOKENS", SecretDictionaryKind.Headers, true),
            new SecretDictionaryColumn("WSLOOKUP", "HEADERTOKENS", SecretDictionaryKind.Headers, true),
            new SecretDictionaryColumn("OAUTH", "TOKEN_REQUEST_HEADERS", SecretDictionaryKind.Headers, false),
            new SecretDictionaryColumn("OAUTH", "REFRESH_REQUEST_SETTINGS", SecretDictionaryKind.Body, false),
            new SecretDictionaryColumn("OAUTH", "TOKEN_REQUEST_SETTINGS", SecretDictionaryKind.Body, false),
            new SecretDictionaryColumn("FILESYSTEMS", "CONFIG", SecretDictionaryKind.Json, false)
        });

        /// <summary>
        /// Pairs a secret column with its hint column, always within the same table. In every entry
        /// the hint name is the secret name plus HINT, but lookups read this list and never derive
        /// the name. Every hint column named here also appears in Columns. Among the non-hint
        /// Columns entries, only the two MaskedWithoutHint columns and the three SYSOPTS entries
        /// have no pair.
        /// </summary>
        public static readonly IReadOnlyList<SecretHint> Hints = new ReadOnlyCollection<SecretHint>(new List<SecretHint>
        {
            new SecretHint("FTPSERVERS", "PASSWORD", "PASSWORDHINT"),
            new SecretHint("FTPSERVERS", "SSHPKPASSWORD", "SSHPKPASSWORDHINT"),
            new SecretHint("MAILSERVERS", "PASSWORD", "PASSWORDHINT"),
            new SecretHint("EMAILSERVERS", "PASSWORD", "PASSWORDHINT"),
            new SecretHint("SYSTEMS", "PASSWORD", "PASSWORDHINT"),
            new SecretHint("OAUTH", "PASSWORD", "PASSWORDHINT"),
            new SecretHint("OAUTH", "CONSUMER_SECRET", "CONSUMER_SECRETHINT"),
            new SecretHint("FILEEVENTS", "PASSWORD", "PASSWORDHINT"),
            new SecretHint("SCHEDULES", "PASSWORD", "PASSWORDHINT"),
            new SecretHint("MAILSERVERS", "REFRESHTOKEN", "REFRESHTOKENHINT"),
            new SecretHint("MAILSERVERS", "ACCESSTOKEN", "ACCESSTOKENHINT"),
            new SecretHint("EMAILSERVERS", "REFRESHTOKEN", "REFRESHTOKENHINT"),
            new SecretHint("EMAILSERVERS", "ACCESSTOKEN", "ACCESSTOKENHINT"),
            new SecretHint("SYSTEMS", "AUTHTOKEN", "AUTHTOKENHINT"),
            new SecretHint("SYSTEMS", "REFRESHTOKEN", "REFRESHTOKENHINT"),
            new SecretHint("OAUTH", "PERSISTENT_TOKEN", "PERSISTENT_TOKENHINT"),
            new SecretHint("OAUTH", "REFRESH_TOKEN", "REFRESH_TOKENHINT"),
            new SecretHint("BASICAUTH", "HEADERTOKENS", "HEADERTOKENSHINT"),
            new SecretHint("WSBEHAVIOUR", "HEADERTOKENS", "HEADERTOKENSHINT"),
            new SecretHint("WSLOOKUP", "HEADERTOKENS", "HEADERTOKENSHINT"),
            new SecretHint("OAUTH", "TOKEN_REQUEST_HEADERS", "TOKEN_REQUEST_HEADERSHINT"),
            new SecretHint("OAUTH", "TOKEN_REQUEST_SETTINGS", "TOKEN_REQUEST_SETTINGSHINT"),
            new SecretHint("OAUTH", "REFRESH_REQUEST_SETTINGS", "REFRESH_REQUEST_SETTINGSHINT"),
            new SecretHint("DBCONNECT", "CONNECTSTR", "CONNECTSTRHINT"),
            new SecretHint("LOOKUPS", "DBCONNECT", "DBCONNECTHINT"),
            new SecretHint("SYSTEMS", "CONNECTSTR", "CONNECTSTRHINT"),
            new SecretHint("FILESYSTEMS", "CONFIG", "CONFIGHINT")
        });

        /// <summary>
        /// Filtered from Columns in the same way as Composites, so it also depends on Columns being
        /// initialised first. Neither of its columns has an entry in Hints.
        /// </summary>
        public static readonly IReadOnlyList<SecretColumn> MaskedWithoutHint = new ReadOnlyCollection<SecretColumn>(
            Columns.Where(column => column.Matches("FTPSERVERS", "SSHPK")
                || column.Matches("WEBUSERS", "CREDENTIALS")).ToList());

        /// <summary>
        /// Lists values deliberately kept out of the catalogue, each with its reason. Entries are
        /// plain strings, mostly Table.Column, but some name a whole table or something that is not
        /// a database column at all. None of these pairs appears in Columns.
        /// </summary>
        public static readonly IReadOnlyList<SecretExclusion> Exclusions = new ReadOnlyCollection<SecretExclusion>(new List<SecretExclusion>
        {
            new SecretExclusion("USERS.PASSWORD", "Membership password hash. Enveloping a hash breaks authentication and protects nothing."),
            new SecretExclusion("USERS.PASSWORDANSWER", "Membership answer hash, same reasoning as USERS.PASSWORD."),
            new SecretExclusion("AspNetUsers.PasswordHash", "ASP.NET Identity password hash, owned by Identity."),
            new SecretExclusion("AspNetUserTokens.Value", "ASP.NET Identity token store, owned and protected by Identity's data-protection provider."),
            new SecretExclusion("OpenIddictApplications.ClientSecret", "OpenIddict hashes client secrets before storing them."),
            new SecretExclusion("OpenIddictTokens.Payload", "OpenIddict reference-token payload, protected by OpenIddict's own encryption certificate."),
            new SecretExclusion("SYSOPTS.PRIVKEY", "The legacy RSA private key itself. Never converted; dropped in R3."),
            new SecretExclusion("SYSOPTS.PUBKEY", "The legacy RSA public key itself. Never converted; dropped in R3."),
            new SecretExclusion("Licensing.CryptUtil", "Licence material under AES-256-ECB with the RAKy.dll key, reached only from Licensing. Different threat model; the native DLL survives R3."),
            new SecretExclusion("AUDITLOG", "The one large table, and it holds nothing encrypted."),
            new SecretExclusion("ApplicationConfig.DBConnectionStringDotNet", "The bootstrap connection string in the application configuration file. Cannot be protected by a DEK held in the database it opens; handled by its own workstream.")
        });

        /// <summary>
        /// Takes the union of column scopes and file-attribute key scopes, dropping duplicates that
        /// differ only in case. Because it reads both Columns and FileAttributes, it must stay
        /// declared after both. IsKnownScope then tests a caller's scope against this list through
        /// SecretScope.Matches.
        /// </summary>
        public static readonly IReadOnlyList<string> Scopes = new ReadOnlyCollection<string>(
            Columns.Select(column => column.Scope)
                .Concat(FileAttributes.Select(attribute => attribute.KeyScope))
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .ToList());
    }
}
