// Written from EMailIOControllerPanel, the only caller: the names of an e-mail source's settings it reads and the
// default batch size it starts from, from this version's values (EMailServerType, EmailReaderDefaults).
using Pelrobex.Data.Model.Pop;
using Pelrobex.Resources;

namespace Pelrobex.Connectors.Providers.EMail.Pop;

/// <summary>
/// An e-mail source's access-host settings. This version's e-mail reader stores none of the three properties
/// (091's ReaderOptionCatalog lists host, folder, filters, flags, encoding, preview window and batch size only).
/// </summary>
public static class PopProviderTraits
{
    public const string PROP_SELECTED_ACCESS_HOST_TYPE = "selectedaccesshosttype";
    public const string PROP_IMAP_FILE_SYSTEM_ID = "imapfilesystemid";
    public const string PROP_IMAP_FILE_SYSTEM_NAME = "imapfilesystemname";

    /// <summary>The access-host type of an IMAP server: the name of its <see cref="EMailServerType"/>.</summary>
    public const string ACCESS_HOST_IMAP = nameof(EMailServerType.IMAP);
}

/// <summary>The defaults an e-mail source's settings start from.</summary>
public static class SourceSettingsWriter
{
    public const int DefaultEMailBatchSize = EmailReaderDefaults.BATCH_SIZE;
}
