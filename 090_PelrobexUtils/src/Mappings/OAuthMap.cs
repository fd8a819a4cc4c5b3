/*
 * Maps the OAuth entity onto the OAUTH table with FluentNHibernate, one column per connection
 * setting, credential, token path and cached token value. The constructor holds all the mapping,
 * and NHibernate reads it when it builds its configuration. The public constants give each column
 * name once, so the mapping and any code that reads them use the same strings. Rows carry a
 * database-generated timestamp version that serves for optimistic locking, and updates write only
 * the columns that changed.
 */
using FluentNHibernate.Mapping;
using Pelrobex.Utils;
using Pelrobex.Utils.Entities;

namespace Pelrobex.Utils.Mappings
{
  public class OAuthMap : ClassMap<OAuth>
  {
    public const string TABLE_ID = "OAUTH";

    public const string FIELD_ID = "OAUTHID";
    public const string FIELD_REFRESH_ID = "REFRESHID";
    public const string FIELD_DESCRIPTION = "DESCRIPTION";
    public const string FIELD_CONSUMER_AS_BASIC = "CONSUMER_AS_BASIC";
    public const string FIELD_CONSUMER_KEY = "CONSUMER_KEY";
    public const string FIELD_CONSUMER_SECRET = "CONSUMER_SECRET";
    public const string FIELD_USER_AS_BASIC = "USER_AS_BASIC";
    public const string FIELD_USERNAME = "USERNAME";
    public const string FIELD_PASSWORD = "PASSWORD";
    public const string FIELD_TOKEN_BASIC_AUTH = "TOKEN_BASIC_AUTH";
    public const string FIELD_TOKEN_URL = "TOKEN_URL";
    public const string FIELD_AUTH_URL = "AUTHORISE_URL";
    public const string FIELD_TOKEN_XPATH = "TOKEN_XPATH";
    public const string FIELD_REFRESH_PATH = "REFRESH_PATH";
    public const string FIELD_EXPIRY_PATH = "EXPIRY_PATH";
    public const string FIELD_REFRESH_TOKEN = "REFRESH_TOKEN";
    public const string FIELD_TOKEN_EXPIRY = "TOKEN_EXPIRY";
    public const string FIELD_TOKEN_REQUEST_TYPE = "TOKEN_REQUEST_TYPE";
    public const string FIELD_TOKEN_REQUEST_HEADERS = "TOKEN_REQUEST_HEADERS";
    public const string FIELD_TOKEN_REQUEST_SETTINGS = "TOKEN_REQUEST_SETTINGS";
    public const string FIELD_REFRESH_REQUEST_SETTINGS = "REFRESH_REQUEST_SETTINGS";
    public const string FIELD_TOKEN_REQUEST_AGENT = "TOKEN_REQUEST_AGENT";
    public const string FIELD_AUTH_HEADERS = "AUTH_HEADERS";
    public const string FIELD_AUTH_HEADER_TOKEN = "AUTH_HEADER_TOKEN";
    public const string FIELD_AUTH_TOKEN_PREFIX = "AUTH_TOKEN_PREFIX";
    public const string FIELD_ERROR_XPATH = "ERROR_XPATH";
    public const string FIELD_RESPONSE_MIMETYPE = "RESPONSE_MIMETYPE";
    public const string FIELD_CONNECTION_TIMEOUT = "CONNECTION_TIMEOUT";
    public const string FIELD_TRACE = "TRACE";
    public const string FIELD_TEST_URL = "TEST_URL";
    public const string FIELD_PERSIST_TOKEN = "PERSIST_TOKEN";
    public const string FIELD_PERSISTENT_TOKEN = "PERSISTENT_TOKEN";
    public const string FIELD_CULTURE_INFO = "CULTURE_INFO";
    public const string FIELD_PROXY_REQ_ID = "PROXY_REQUEST_ID";
    public const string FIELD_VERSION = "VERSION";

    public OAuthMap()
    {
      Table(TABLE_ID);

      // The key is assigned, not generated, so the caller must set OAuthId, at most 12 characters,
      // before saving; the schema also gives the column a unique constraint.
      Id(x => x.OAuthId, FIELD_ID).Unique().Length(12).GeneratedBy.Assigned();
      // Unique as well as defaulted to empty, so if schema generation builds the table, two rows
      // that both keep the empty default would clash on this column.
      Map(x => x.RefreshId, FIELD_REFRESH_ID).Unique().Length(12).Default(string.Empty);
      Map(x => x.Description).Column(FIELD_DESCRIPTION).Length(60).Default(string.Empty);
      Map(x => x.ConsumerAsBasic).Column(FIELD_CONSUMER_AS_BASIC);
      Map(x => x.ConsumerKey).Column(FIELD_CONSUMER_KEY).Length(1000).Default(string.Empty);
      Map(x => x.ConsumerSecret).Column(FIELD_CONSUMER_SECRET).Length(1000).Default(string.Empty);
      Map(x => x.UserAsBasic).Column(FIELD_USER_AS_BASIC);
      Map(x => x.UserName).Column(FIELD_USERNAME).Length(60).Default(string.Empty);
      Map(x => x.Password).Column(FIELD_PASSWORD).Length(300).Default(string.Empty);
      Map(x => x.TokenURL).Column(FIELD_TOKEN_URL).Length(1000).Default(string.Empty);
      Map(x => x.AuthoriseURL).Column(FIELD_AUTH_URL).Length(1000).Default(string.Empty);
      Map(x => x.TokenPath).Column(FIELD_TOKEN_XPATH).Length(100).Default(string.Empty);
      // These four strings set no Length, so a generated schema uses NHibernate's default string
      // length for them rather than an explicit size.
      Map(x => x.RefreshPath).Column(FIELD_REFRESH_PATH).Default(string.Empty);
      Map(x => x.RefreshToken).Column(FIELD_REFRESH_TOKEN).Default(string.Empty);
      Map(x => x.TokenExpiry).Column(FIELD_TOKEN_EXPIRY).Default(string.Empty);
      Map(x => x.ExpiryPath).Column(FIELD_EXPIRY_PATH).Default(string.Empty);
      Map(x => x.TokenRequestType).Column(FIELD_TOKEN_REQUEST_TYPE);
      Map(x => x.TokenRequestHeaders).Column(FIELD_TOKEN_REQUEST_HEADERS).Length(300).Default(string.Empty);
      Map(x => x.TokenRequestSettings).Column(FIELD_TOKEN_REQUEST_SETTINGS).Length(1000).Default(string.Empty);
      Map(x => x.RefreshRequestSettings).Column(FIELD_REFRESH_REQUEST_SETTINGS).Length(1000).Default(string.Empty);
      Map(x => x.TokenRequestUserAgent).Column(FIELD_TOKEN_REQUEST_AGENT).Length(100).Default(string.Empty);
      Map(x => x.AuthenticatedHeaders).Column(FIELD_AUTH_HEADERS).Length(300).Default(string.Empty);
      Map(x => x.AuthHeaderToken).Column(FIELD_AUTH_HEADER_TOKEN).Length(100).Default(string.Empty);
      Map(x => x.AuthenticatedPrefix).Column(FIELD_AUTH_TOKEN_PREFIX).Length(100).Default(string.Empty);
      Map(x => x.ErrorPath).Column(FIELD_ERROR_XPATH).Length(300).Default(string.Empty);
      Map(x => x.ResponseMimeType).Column(FIELD_RESPONSE_MIMETYPE).Length(100).Default(string.Empty);
      Map(x => x.ConnectionTimeout).Column(FIELD_CONNECTION_TIMEOUT);
      // Not.Nullable makes these columns NOT NULL in a generated schema, so these properties need
      // values before a row is inserted.
      Map(x => x.Trace).Column(FIELD_TRACE).Not.Nullable();
      Map(x => x.TestUrl).Column(FIELD_TEST_URL).Not.Nullable();
      Map(x => x.PersistToken).Column(FIELD_PERSIST_TOKEN);
      Map(x => x.PersistentToken).Column(FIELD_PERSISTENT_TOKEN).Not.Nullable();
      Map(x => x.CultureInfo).Column(FIELD_CULTURE_INFO).Not.Nullable();
      Map(x => x.ProxiedRequestId).Column(FIELD_PROXY_REQ_ID).Length(30).Default(string.Empty);
      // The database sets this timestamp on every insert and update, and NHibernate reads it back
      // after each write; a null Version tells NHibernate the entity has not been saved yet.
      Version(X => X.Version).Column(FIELD_VERSION).Generated.Always().UnsavedValue(null).Access.Property().CustomSqlType("timestamp");

      // Only changed columns go into each UPDATE, and the version check adds VERSION to its WHERE
      // clause: if two sessions load a row at version V and the first commits, the second's UPDATE
      // ... WHERE VERSION = V matches no row, and NHibernate raises a stale-object error instead
      // of overwriting.
      DynamicUpdate();
      OptimisticLock.Version();

    }
  }
}
