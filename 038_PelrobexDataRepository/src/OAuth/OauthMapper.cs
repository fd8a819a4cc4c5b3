/*
 * Converts OAuth connection settings between three shapes: the stored OAuth entity, the flat
 * OAuthDto, and OAuthViewModelDto, which holds request bodies and headers as dictionaries for
 * editing. On the entity, the persistent token, refresh token, token request headers, token
 * request settings and refresh request settings are held through Encryption. The paths out of the
 * entity decrypt these five fields and the paths into it encrypt them, so the DTO and view model
 * carry plain text. View-model conversions split and join semicolon-separated key=value strings
 * through ConnectionStringParser and the private header helpers. They also copy client and user
 * credentials from a form body or a Basic Authorization header into their own columns. ToViewModel
 * and ToDto chain the entity mappers (DTO → entity → view model and back), while DirectToViewModel
 * and DirectToDto skip the entity and its encryption.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Pelrobex.Data.Model.OAuth;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.Data.Repository.OAuth
{
    public static class OAuthMapper
    {
        /// <summary>
        /// Response MIME type used whenever the source leaves ResponseMimeType null, in every
        /// mapper that builds a view model or an entity or DTO from one.
        /// </summary>
        private const string MIME_TYPE_JSON = "application/json";
        private const string MIME_TYPE_FORM_URL = "application/x-www-form-urlencoded";

        /// <summary>
        /// Maps an OAuth database entity to a DTO, decrypting sensitive fields.
        /// </summary>
        public static OAuthDto Build(OAuth oAuth)
        {
            // Only PersistentToken, RefreshToken, TokenRequestHeaders, TokenRequestSettings and
            // RefreshRequestSettings are decrypted. Every other field, including ConsumerSecret
            // and Password, is copied as stored, and nulls stay null because nothing here
            // substitutes defaults.
            return new OAuthDto
            {
                OAuthId = oAuth.OAuthId,
                RefreshId = oAuth.RefreshId, 
                Description = oAuth.Description,
                ConsumerAsBasic = oAuth.ConsumerAsBasic,
                ConsumerKey = oAuth.ConsumerKey,
                ConsumerSecret = oAuth.ConsumerSecret,
                UserAsBasic = oAuth.UserAsBasic,
                UserName = oAuth.UserName,
                Password = oAuth.Password,
                TokenURL = oAuth.TokenURL,
                AuthoriseURL = oAuth.AuthoriseURL,
                TokenPath = oAuth.TokenPath,
                RefreshPath = oAuth.RefreshPath,
                ExpiryPath = oAuth.ExpiryPath,
                ErrorPath = oAuth.ErrorPath,
                PersistToken = oAuth.PersistToken,
                PersistentToken = Encryption.DecryptString(oAuth.PersistentToken, string.Empty),
                RefreshToken = Encryption.DecryptString(oAuth.RefreshToken, string.Empty),
                TokenExpiry = oAuth.TokenExpiry,
                HttpRequestType = oAuth.HttpRequestType,
                TokenRequestType = oAuth.TokenRequestType,
                TokenRequestHeaders = Encryption.DecryptString(oAuth.TokenRequestHeaders, string.Empty),
                TokenRequestSettings = Encryption.DecryptString(oAuth.TokenRequestSettings, string.Empty),
                RefreshRequestSettings = Encryption.DecryptString(oAuth.RefreshRequestSettings, string.Empty),
                TokenRequestUserAgent = oAuth.TokenRequestUserAgent,
                AuthenticatedHeaders = oAuth.AuthenticatedHeaders,
                AuthHeaderToken = oAuth.AuthHeaderToken,
                AuthenticatedPrefix = oAuth.AuthenticatedPrefix,
                ResponseMimeType = oAuth.ResponseMimeType,
                ConnectionTimeout = oAuth.ConnectionTimeout,
                Trace = oAuth.Trace,
                TestUrl = oAuth.TestUrl,
                CultureInfo = oAuth.CultureInfo,
                ProxiedRequestId = oAuth.ProxiedRequestId
            };
        }

        /// <summary>
        /// Maps a DTO back to a database entity, encrypting sensitive fields.
        /// </summary>
        public static OAuth Build(OAuthDto oAuthDto)
        {
            // Nulls in optional string fields become empty strings before the entity is built, so
            // the five encrypted fields always encrypt a non-null value. A missing RefreshId gets
            // the first 12 hex digits of a new GUID in "N" format: 32 digits with no hyphens, cut
            // to 12.
            return new OAuth
            {
                OAuthId = oAuthDto.OAuthId,
                RefreshId = !string.IsNullOrEmpty(oAuthDto.RefreshId) ? oAuthDto.RefreshId : Guid.NewGuid().ToString("N").Substring(0, 12),
                Description = oAuthDto.Description,
                ConsumerAsBasic = oAuthDto.ConsumerAsBasic,
                ConsumerKey = oAuthDto.ConsumerKey,
                ConsumerSecret = oAuthDto.ConsumerSecret,
                UserAsBasic = oAuthDto.UserAsBasic,
                UserName = oAuthDto.UserName,
                Password = oAuthDto.Password,
                TokenURL = oAuthDto.TokenURL,
                AuthoriseURL = oAuthDto.AuthoriseURL ?? string.Empty,
                TokenPath = oAuthDto.TokenPath ?? string.Empty,
                RefreshPath = oAuthDto.RefreshPath ?? string.Empty,
                ExpiryPath = oAuthDto.ExpiryPath ?? string.Empty,
                ErrorPath = oAuthDto.ErrorPath ?? string.Empty,
                PersistToken = oAuthDto.PersistToken,
                PersistentToken = Encryption.EncryptString(oAuthDto.PersistentToken ?? string.Empty),
                RefreshToken = Encryption.EncryptString(oAuthDto.RefreshToken ?? string.Empty),
                TokenExpiry = oAuthDto.TokenExpiry ?? string.Empty,
                HttpRequestType = oAuthDto.HttpRequestType ?? string.Empty,
                TokenRequestType = oAuthDto.TokenRequestType,
                TokenRequestHeaders = Encryption.EncryptString(oAuthDto.TokenRequestHeaders ?? string.Empty),
                TokenRequestSettings = Encryption.EncryptString(oAuthDto.TokenRequestSettings ?? string.Empty),
                RefreshRequestSettings = Encryption.EncryptString(oAuthDto.RefreshRequestSettings ?? string.Empty),
                TokenRequestUserAgent = oAuthDto.TokenRequestUserAgent ?? string.Empty,
                AuthenticatedHeaders = oAuthDto.AuthenticatedHeaders ?? string.Empty,
                AuthHeaderToken = oAuthDto.AuthHeaderToken ?? string.Empty,
                AuthenticatedPrefix = oAuthDto.AuthenticatedPrefix ?? string.Empty,
                ResponseMimeType = oAuthDto.ResponseMimeType ?? string.Empty,
                ConnectionTimeout = oAuthDto.ConnectionTimeout,
                Trace = oAuthDto.Trace,
                TestUrl = oAuthDto.TestUrl ?? string.Empty,
                CultureInfo = oAuthDto.CultureInfo ?? string.Empty,
                ProxiedRequestId = oAuthDto.ProxiedRequestId ?? string.Empty
            };
        }

        /// <summary>
        /// Maps a DTO onto an existing database entity, encrypting sensitive fields.
        /// </summary>
        public static OAuth Build(this OAuth oAuthDb, OAuthDto oAuthDto)
        {
            // Overwrites the tracked entity in place and returns the same instance, so callers can
            // keep using either reference. Every field is taken from the DTO except RefreshId,
            // which follows the fallback below.
            oAuthDb.OAuthId = oAuthDto.OAuthId;
            // RefreshId preference order: the DTO's value, then the entity's existing value, and
            // only when both are null or empty a new 12-digit GUID prefix. An update with a blank
            // RefreshId therefore keeps the stored one instead of rotating it.
            oAuthDb.RefreshId = !string.IsNullOrEmpty(oAuthDto.RefreshId)
                ? oAuthDto.RefreshId
                : !string.IsNullOrEmpty(oAuthDb.RefreshId) ? oAuthDb.RefreshId : Guid.NewGuid().ToString("N").Substring(0, 12);
            oAuthDb.Description = oAuthDto.Description;
            oAuthDb.ConsumerAsBasic = oAuthDto.ConsumerAsBasic;
            oAuthDb.ConsumerKey = oAuthDto.ConsumerKey;
            oAuthDb.ConsumerSecret = oAuthDto.ConsumerSecret;
            oAuthDb.UserAsBasic = oAuthDto.UserAsBasic;
            oAuthDb.UserName = oAuthDto.UserName;
            oAuthDb.Password = oAuthDto.Password;
            oAuthDb.TokenURL = oAuthDto.TokenURL;
            oAuthDb.AuthoriseURL = oAuthDto.AuthoriseURL ?? string.Empty;
            oAuthDb.TokenPath = oAuthDto.TokenPath ?? string.Empty;
            oAuthDb.RefreshPath = oAuthDto.RefreshPath ?? string.Empty;
            oAuthDb.ExpiryPath = oAuthDto.ExpiryPath ?? string.Empty;
            oAuthDb.ErrorPath = oAuthDto.ErrorPath ?? string.Empty;
            oAuthDb.PersistToken = oAuthDto.PersistToken;
            oAuthDb.PersistentToken = Encryption.EncryptString(oAuthDto.PersistentToken ?? string.Empty);
            oAuthDb.RefreshToken = Encryption.EncryptString(oAuthDto.RefreshToken ?? string.Empty);
            oAuthDb.TokenExpiry = oAuthDto.TokenExpiry ?? string.Empty;
            oAuthDb.HttpRequestType = oAuthDto.HttpRequestType ?? string.Empty;
            oAuthDb.TokenRequestType = oAuthDto.TokenRequestType;
            oAuthDb.TokenRequestHeaders = Encryption.EncryptString(oAuthDto.TokenRequestHeaders ?? string.Empty);
            oAuthDb.TokenRequestSettings = Encryption.EncryptString(oAuthDto.TokenRequestSettings ?? string.Empty);
            oAuthDb.RefreshRequestSettings = Encryption.EncryptString(oAuthDto.RefreshRequestSettings ?? string.Empty);
            oAuthDb.TokenRequestUserAgent = oAuthDto.TokenRequestUserAgent ?? string.Empty;
            oAuthDb.AuthenticatedHeaders = oAuthDto.AuthenticatedHeaders ?? string.Empty;
            oAuthDb.AuthHeaderToken = oAuthDto.AuthHeaderToken ?? string.Empty;
            oAuthDb.AuthenticatedPrefix = oAuthDto.AuthenticatedPrefix ?? string.Empty;
            oAuthDb.ResponseMimeType = oAuthDto.ResponseMimeType ?? string.Empty;
            oAuthDb.ConnectionTimeout = oAuthDto.ConnectionTimeout;
            oAuthDb.Trace = oAuthDto.Trace;
            oAuthDb.TestUrl = oAuthDto.TestUrl ?? string.Empty;
            oAuthDb.CultureInfo = oAuthDto.CultureInfo ?? string.Empty;
            oAuthDb.ProxiedRequestId = oAuthDto.ProxiedRequestId ?? string.Empty;

            return oAuthDb;
        }

        /// <summary>
        /// Maps an OAuth database entity to a view model DTO.
        /// </summary>
        public static OAuthViewModelDto BuildViewModel(OAuth oAuth)
        {
            // A null entity yields a null view model rather than an empty one, so callers must
            // check the result.
            if (oAuth == null) return null;

            // Start with a direct copy of all scalar properties
            var viewModel = new OAuthViewModelDto
            {
                OAuthId = oAuth.OAuthId,
                Description = oAuth.Description,
                TokenURL = oAuth.TokenURL,
                ConnectionTimeout = oAuth.ConnectionTimeout,
                TestUrl = oAuth.TestUrl ?? string.Empty,
                Trace = oAuth.Trace,
                AuthoriseURL = oAuth.AuthoriseURL ?? string.Empty,
                HttpRequestType = oAuth.HttpRequestType ?? "POST",
                TokenPath = oAuth.TokenPath ?? "access_token",
                RefreshPath = string.IsNullOrEmpty(oAuth.RefreshPath) ? null : oAuth.RefreshPath,
                ExpiryPath = string.IsNullOrEmpty(oAuth.ExpiryPath) ? null : oAuth.ExpiryPath,
                ErrorPath = oAuth.ErrorPath ?? "error",
                PersistToken = oAuth.PersistToken,
                PersistentToken = !string.IsNullOrEmpty(oAuth.PersistentToken) ? Encryption.DecryptString(oAuth.PersistentToken, string.Empty) : string.Empty,
                RefreshToken = !string.IsNullOrEmpty(oAuth.RefreshToken) ? Encryption.DecryptString(oAuth.RefreshToken, string.Empty) : string.Empty,
                TokenExpiry = oAuth.TokenExpiry ?? string.Empty,
                ConsumerAsBasic = false,
                UserAsBasic = false,
                ResponseMimeType = oAuth.ResponseMimeType ?? MIME_TYPE_JSON,
                IsFormUrl = oAuth.TokenRequestType == OAuthTokenRequestType.UrlEncoded,
                ProxyRequestId = oAuth.ProxiedRequestId ?? string.Empty
            };

            // Build form body dictionary for form-url-encoded, or raw JSON for JSON body type
            if (!string.IsNullOrEmpty(oAuth.TokenRequestSettings))
            {
                // If decryption yields null or an empty string, the stored text is used unchanged,
                // so settings saved without encryption still load. Settings that legitimately
                // decrypt to empty are indistinguishable from this case.
                var decrypted = Encryption.DecryptString(oAuth.TokenRequestSettings, string.Empty);
                if (string.IsNullOrEmpty(decrypted)) decrypted = oAuth.TokenRequestSettings;

                // Body selects raw JSON; any other TokenRequestType value, not only UrlEncoded, is
                // treated as form key=value pairs.
                if (oAuth.TokenRequestType == OAuthTokenRequestType.Body)
                {
                    // JSON body - store as raw string for round-trip fidelity
                    viewModel.BodyJson = decrypted;
                    // Body is set to an empty dictionary here, so the credential fallback below
                    // always runs for a JSON entity and fills Body even though BodyJson holds the
                    // real payload.
                    viewModel.Body = new Dictionary<string, string>();
                }
                else
                {
                    // Form-UrlEncoded body - parse as key=value pairs
                    viewModel.Body = Utils.ConnectionStringParser.ParseStringIntoTokens(decrypted);
                    // Clearing BodyJson keeps SerialiseBody from picking up stale JSON if the view
                    // model is later switched back.
                    viewModel.BodyJson = string.Empty;
                }
            }

            // Fall back to structured credential fields only if raw body didn't produce anything
            if (viewModel.Body == null || !viewModel.Body.Any())
            {
                // Runs when there were no stored settings, for a JSON body, or when parsing
                // produced no pairs. The editor then starts with the standard client-credential
                // fields taken from the ConsumerKey and ConsumerSecret columns, and scope is left
                // blank.
                viewModel.Body = new Dictionary<string, string>
                {
                    { "client_id", oAuth.ConsumerKey ?? string.Empty },
                    { "client_secret", oAuth.ConsumerSecret ?? string.Empty },
                    { "grant_type", "client_credentials" },
                    { "scope", string.Empty }
                };

                // A stored user name switches the default grant to password. For example, UserName
                // "svc" with a null Password produces username=svc, password="",
                // grant_type=password.
                if (!string.IsNullOrEmpty(oAuth.UserName))
                {
                    viewModel.Body["username"] = oAuth.UserName;
                    viewModel.Body["password"] = oAuth.Password ?? string.Empty;
                    viewModel.Body["grant_type"] = "password";
                }
            }

            // Refresh body from stored refresh request settings (optional)
            if (!string.IsNullOrEmpty(oAuth.RefreshRequestSettings))
            {
                // Same empty-result fallback to the stored text as for the token body, parsed as
                // key=value pairs.
                var decryptedRefreshBody = Encryption.DecryptString(oAuth.RefreshRequestSettings, string.Empty);
                if (string.IsNullOrEmpty(decryptedRefreshBody)) decryptedRefreshBody = oAuth.RefreshRequestSettings;
                viewModel.RefreshRequestBody = ConnectionStringParser.ParseStringIntoTokens(decryptedRefreshBody);
            }
            else
            {
                // The view model always gets a non-null RefreshRequestBody, so the save paths can
                // test it with Any() without a null check.
                viewModel.RefreshRequestBody = new Dictionary<string, string>();
            }

            // Parse token request headers
            if (!string.IsNullOrEmpty(oAuth.TokenRequestHeaders))
            {
                // Unlike the body fields, there is no fallback to the raw stored text here. If
                // decryption yields empty, ParseHeaderString returns an empty dictionary.
                viewModel.TokenRequestHeaders = ParseHeaderString(Encryption.DecryptString(oAuth.TokenRequestHeaders, string.Empty));
            }
            else
            {
                viewModel.TokenRequestHeaders = new Dictionary<string, string>();
            }

            // Build auth request headers from AuthHeaderToken/AuthenticatedHeaders columns
            viewModel.AuthRequestHeaders = new Dictionary<string, string>();
            // The Authorization-style entry is only rebuilt when both the header name and its
            // prefix template are stored; with either missing, no auth header is shown.
            if (!string.IsNullOrEmpty(oAuth.AuthHeaderToken) && !string.IsNullOrEmpty(oAuth.AuthenticatedPrefix))
            {
                viewModel.AuthRequestHeaders[oAuth.AuthHeaderToken] = oAuth.AuthenticatedPrefix;
            }
            // AuthenticatedHeaders is stored unencrypted, so it is parsed directly.
            if (!string.IsNullOrEmpty(oAuth.AuthenticatedHeaders))
            {
                foreach (var h in ParseHeaderString(oAuth.AuthenticatedHeaders))
                {
                    // The default dictionary comparer is case-sensitive, so an entry named
                    // "authorization" from AuthenticatedHeaders would sit alongside an
                    // "Authorization" key added above. Only an exact key match is skipped.
                    if (!viewModel.AuthRequestHeaders.ContainsKey(h.Key))
                    {
                        viewModel.AuthRequestHeaders[h.Key] = h.Value;
                    }
                }
            }

            // Infer flow type from grant_type in body
            var grantType = viewModel.Body.TryGetValue("grant_type", out var gt) ? gt : "client_credentials";
            // A non-empty AuthoriseURL forces AuthorizationCode even when grant_type says
            // otherwise. Because the fallback above always leaves a grant_type in Body, the
            // "client_credentials" default only applies when a parsed form body lacks one.
            viewModel.FlowType = grantType == "authorization_code" || !string.IsNullOrEmpty(oAuth.AuthoriseURL)
                ? OAuthFlowType.AuthorizationCode
                : OAuthFlowType.ClientCredentials;

            return viewModel;
        }

        /// <summary>
        /// Maps a view model DTO back to a database entity.
        /// </summary>
        public static OAuth Build(OAuthViewModelDto viewModel)
        {
            // A null view model yields a null entity, so callers must check the result.
            if (viewModel == null) return null;

            // A fresh RefreshId is generated on every call, and CultureInfo is always cleared. The
            // Basic flags are forced off because credentials are rebuilt from the body and headers
            // below.
            var oAuth = new OAuth
            {
                OAuthId = viewModel.OAuthId,
                Description = viewModel.Description,
                TokenURL = viewModel.TokenURL,
                ConnectionTimeout = viewModel.ConnectionTimeout,
                TestUrl = viewModel.TestUrl ?? string.Empty,
                Trace = viewModel.Trace,
                AuthoriseURL = viewModel.AuthoriseURL ?? string.Empty,
                HttpRequestType = viewModel.HttpRequestType ?? "POST",
                TokenPath = viewModel.TokenPath ?? "access_token",
                RefreshPath = viewModel.RefreshPath ?? string.Empty,
                ExpiryPath = viewModel.ExpiryPath ?? string.Empty,
                ErrorPath = viewModel.ErrorPath ?? "error",
                PersistToken = viewModel.PersistToken,
                PersistentToken = !string.IsNullOrEmpty(viewModel.PersistentToken)
                    ? Encryption.EncryptString(viewModel.PersistentToken)
                    : string.Empty,
                RefreshToken = !string.IsNullOrEmpty(viewModel.RefreshToken)
                    ? Encryption.EncryptString(viewModel.RefreshToken)
                    : string.Empty,
                TokenExpiry = viewModel.TokenExpiry ?? string.Empty,
                ConsumerAsBasic = false,
                UserAsBasic = false,
                ResponseMimeType = viewModel.ResponseMimeType ?? MIME_TYPE_JSON,
                TokenRequestType = viewModel.IsFormUrl ? OAuthTokenRequestType.UrlEncoded : OAuthTokenRequestType.Body,
                RefreshId = Guid.NewGuid().ToString("N").Substring(0, 12),
                CultureInfo = string.Empty,
                ProxiedRequestId = viewModel.ProxyRequestId ?? string.Empty
            };

            // Serialise body based on request type - preserve exact content
            var bodyString = SerialiseBody(viewModel);
            // An empty body is stored as an empty string rather than as the encryption of "",
            // which keeps the stored value recognisably empty for BuildViewModel's IsNullOrEmpty
            // checks.
            oAuth.TokenRequestSettings = string.IsNullOrEmpty(bodyString) 
                ? string.Empty 
                : Encryption.EncryptString(bodyString);

            // Parse body into structured credential columns for persistence
            ApplyBodyCredentialsToEntity(viewModel, oAuth);

            // Extract User-Agent from request headers
            if (viewModel.TokenRequestHeaders != null && viewModel.TokenRequestHeaders.TryGetValue("User-Agent", out var ua))
            {
                // The User-Agent header is also copied into its own column. Whether the lookup
                // ignores case depends on the comparer of the view model's dictionary.
                oAuth.TokenRequestUserAgent = ua;
            }
            else
            {
                oAuth.TokenRequestUserAgent = string.Empty;
            }

            // Refresh settings - store from explicit Refresh Request Body, not token body
            if (viewModel.RefreshRequestBody != null && viewModel.RefreshRequestBody.Any())
            {
                // The refresh body is only stored from RefreshRequestBody. An empty or null
                // dictionary clears the column rather than falling back to the token body.
                var refreshString = ConnectionStringParser.ToKeyValueString(viewModel.RefreshRequestBody);
                // ToKeyValueString produces the same key=value string form that
                // ParseStringIntoTokens reads back in BuildViewModel.
                oAuth.RefreshRequestSettings = Encryption.EncryptString(refreshString);
            }
            else
            {
                oAuth.RefreshRequestSettings = string.Empty;
            }

            // Store Token Request Headers
            if (viewModel.TokenRequestHeaders != null && viewModel.TokenRequestHeaders.Any())
            {
                // Headers are flattened to "key=value;key=value" before encryption, so the same
                // headers are also readable by ParseHeaderString on load.
                oAuth.TokenRequestHeaders = Encryption.EncryptString(BuildHeaderString(viewModel.TokenRequestHeaders));

                // Finds the first Authorization header, in any case, whose value starts with
                // "Basic " in any case. For a Bearer or other scheme there is no match and the
                // credential columns keep their body-derived values.
                var basicAuthHeader = viewModel.TokenRequestHeaders.FirstOrDefault(h =>
                    h.Key.Equals("Authorization", StringComparison.OrdinalIgnoreCase) &&
                    h.Value.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase));

                // FirstOrDefault on key-value pairs returns a default pair whose Key is null, so a
                // non-null Key means a match was found.
                if (basicAuthHeader.Key != null)
                {
                    // Runs after ApplyBodyCredentialsToEntity, so credentials in a Basic header
                    // override what the body set. Changing that order would let the body overwrite
                    // them.
                    var credentials = DecodeBasicAuth(basicAuthHeader.Value);
                    if (credentials != null)
                    {
                        // If the body already set a user name and the header names a different
                        // user (ignoring case), the header is treated as client credentials, for
                        // example body username "svc" with header user "app" puts "app" in
                        // ConsumerKey. Otherwise the header fills the user columns.
                        if (!string.IsNullOrEmpty(oAuth.UserName) &&
                            !credentials.Username.Equals(oAuth.UserName, StringComparison.OrdinalIgnoreCase))
                        {
                            oAuth.ConsumerKey = credentials.Username;
                            oAuth.ConsumerSecret = credentials.Password;
                        }
                        else
                        {
                            oAuth.UserName = credentials.Username;
                            oAuth.Password = credentials.Password;
                        }
                    }
                }
            }
            else
            {
                oAuth.TokenRequestHeaders = string.Empty;
            }

            // Persist auth headers to individual columns
            if (viewModel.AuthRequestHeaders != null && viewModel.AuthRequestHeaders.Any())
            {
                // Only a header named Authorization, in any case, is moved into the
                // AuthHeaderToken/AuthenticatedPrefix columns. The original key casing is kept.
                var authTokenHeader = viewModel.AuthRequestHeaders.FirstOrDefault(
                    h => h.Key.Equals("Authorization", StringComparison.OrdinalIgnoreCase));

                if (authTokenHeader.Key != null)
                {
                    oAuth.AuthHeaderToken = authTokenHeader.Key;
                    var prefix = authTokenHeader.Value;
                    // A value without the %[token] marker is replaced with the "Bearer %[token]"
                    // template. For example, "Bearer" is stored as "Bearer %[token]", while "Token
                    // %[token]" is kept as typed.
                    if (prefix.Contains("%[token]"))
                    {
                        oAuth.AuthenticatedPrefix = prefix;
                    }
                    else
                    {
                        oAuth.AuthenticatedPrefix = "Bearer %[token]";
                    }
                }
                else
                {
                    // With no Authorization entry, both columns are blanked. The extension
                    // overload below defaults them to Authorization and "Bearer %[token]" instead.
                    oAuth.AuthHeaderToken = string.Empty;
                    oAuth.AuthenticatedPrefix = string.Empty;
                }

                // Everything except the header promoted above goes to AuthenticatedHeaders. When
                // AuthHeaderToken is empty, only a key that is itself empty would be excluded, so
                // all entries are kept.
                var additionalAuthHeaders = viewModel.AuthRequestHeaders
                    .Where(h => !h.Key.Equals(oAuth.AuthHeaderToken, StringComparison.OrdinalIgnoreCase));

                if (additionalAuthHeaders.Any())
                {
                    // ToDictionary is safe here because the keys already come from a dictionary
                    // and cannot repeat.
                    oAuth.AuthenticatedHeaders = BuildHeaderString(
                        additionalAuthHeaders.ToDictionary(h => h.Key, h => h.Value));
                }
                else
                {
                    oAuth.AuthenticatedHeaders = string.Empty;
                }
            }
            else
            {
                oAuth.AuthHeaderToken = string.Empty;
                oAuth.AuthenticatedPrefix = string.Empty;
                oAuth.AuthenticatedHeaders = string.Empty;
            }

            return oAuth;
        }

        /// <summary>
        /// Maps a view model DTO onto an existing database entity.
        /// </summary>
        public static OAuth Build(this OAuth oAuthDb, OAuthViewModelDto viewModel)
        {
            // A null view model leaves the entity untouched and returns it, unlike the
            // non-extension overload, which returns null.
            if (viewModel == null) return oAuthDb;

            oAuthDb.OAuthId = viewModel.OAuthId;
            oAuthDb.Description = viewModel.Description;
            oAuthDb.TokenURL = viewModel.TokenURL;
            oAuthDb.ConnectionTimeout = viewModel.ConnectionTimeout;
            oAuthDb.TestUrl = viewModel.TestUrl ?? string.Empty;
            oAuthDb.Trace = viewModel.Trace;
            
            // The existing RefreshId is kept; a new 12-digit GUID prefix is only assigned when the
            // entity has none.
            if (string.IsNullOrEmpty(oAuthDb.RefreshId))
            {
                oAuthDb.RefreshId = Guid.NewGuid().ToString("N").Substring(0, 12);
            }
            
            oAuthDb.AuthoriseURL = viewModel.AuthoriseURL ?? string.Empty;
            oAuthDb.HttpRequestType = viewModel.HttpRequestType ?? "POST";
            oAuthDb.TokenPath = viewModel.TokenPath ?? "access_token";
            oAuthDb.RefreshPath = viewModel.RefreshPath ?? string.Empty;
            oAuthDb.ExpiryPath = viewModel.ExpiryPath ?? string.Empty;
            oAuthDb.ErrorPath = viewModel.ErrorPath ?? "error";
            // The Basic flags are forced off here too; credentials come only from the body and any
            // Basic header below.
            oAuthDb.ConsumerAsBasic = false;
            oAuthDb.UserAsBasic = false;
            oAuthDb.ResponseMimeType = viewModel.ResponseMimeType ?? MIME_TYPE_JSON;
            oAuthDb.TokenRequestType = viewModel.IsFormUrl ? OAuthTokenRequestType.UrlEncoded : OAuthTokenRequestType.Body;
            oAuthDb.PersistToken = viewModel.PersistToken;
            oAuthDb.PersistentToken = !string.IsNullOrEmpty(viewModel.PersistentToken)
                ? Encryption.EncryptString(viewModel.PersistentToken)
                : string.Empty;
            oAuthDb.RefreshToken = !string.IsNullOrEmpty(viewModel.RefreshToken)
                ? Encryption.EncryptString(viewModel.RefreshToken)
                : string.Empty;
            oAuthDb.TokenExpiry = viewModel.TokenExpiry ?? string.Empty;

            // Serialise body - preserve exact content
            var bodyString = SerialiseBody(viewModel);
            // Same rule as the create path: an empty body is stored as an empty string, not
            // encrypted.
            oAuthDb.TokenRequestSettings = string.IsNullOrEmpty(bodyString)
                ? string.Empty
                : Encryption.EncryptString(bodyString);
            // Must stay before the token header block so a Basic Authorization header can override
            // the body-derived credentials.
            ApplyBodyCredentialsToEntity(viewModel, oAuthDb);

            // Extract user agent from request headers
            if (viewModel.TokenRequestHeaders != null && viewModel.TokenRequestHeaders.TryGetValue("User-Agent", out var ua))
            {
                // The User-Agent column tracks the current headers; removing the header clears the
                // stored value.
                oAuthDb.TokenRequestUserAgent = ua;
            }
            else
            {
                oAuthDb.TokenRequestUserAgent = string.Empty;
            }

            // Refresh settings
            if (viewModel.RefreshRequestBody != null && viewModel.RefreshRequestBody.Any())
            {
                // The refresh body is rewritten from the view model on each save and cleared when
                // empty.
                var refreshString = ConnectionStringParser.ToKeyValueString(viewModel.RefreshRequestBody);
                oAuthDb.RefreshRequestSettings = Encryption.EncryptString(refreshString);
            }
            else
            {
                oAuthDb.RefreshRequestSettings = string.Empty;
            }

            // Store Token Request Headers
            if (viewModel.TokenRequestHeaders != null && viewModel.TokenRequestHeaders.Any())
            {
                // Stored in the same encrypted "key=value;key=value" form as on create.
                oAuthDb.TokenRequestHeaders = Encryption.EncryptString(BuildHeaderString(viewModel.TokenRequestHeaders));

                var basicAuthHeader = viewModel.TokenRequestHeaders.FirstOrDefault(
                    h => h.Key.Equals("Authorization", StringComparison.OrdinalIgnoreCase) && 
                         h.Value.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase));

                // A null Key means no Basic Authorization header was found, so the credential
                // columns keep their body values.
                if (basicAuthHeader.Key != null)
                {
                    var credentials = DecodeBasicAuth(basicAuthHeader.Value);
                    if (credentials != null)
                    {
                        // If the body supplied a different user name (ignoring case), the Basic
                        // header is treated as client id and secret; otherwise it fills UserName
                        // and Password.
                        if (!string.IsNullOrEmpty(oAuthDb.UserName) && 
                            !credentials.Username.Equals(oAuthDb.UserName, StringComparison.OrdinalIgnoreCase))
                        {
                            oAuthDb.ConsumerKey = credentials.Username;
                            oAuthDb.ConsumerSecret = credentials.Password;
                        }
                        else
                        {
                            oAuthDb.UserName = credentials.Username;
                            oAuthDb.Password = credentials.Password;
                        }
                    }
                }
            }
            else
            {
                oAuthDb.TokenRequestHeaders = string.Empty;
            }

            // Persist auth headers to individual columns
            if (viewModel.AuthRequestHeaders != null && viewModel.AuthRequestHeaders.Any())
            {
                var authTokenHeader = viewModel.AuthRequestHeaders.FirstOrDefault(
                    h => h.Key.Equals("Authorization", StringComparison.OrdinalIgnoreCase));

                if (authTokenHeader.Key != null)
                {
                    oAuthDb.AuthHeaderToken = authTokenHeader.Key;
                    var prefix = authTokenHeader.Value;
                    // A value without %[token] is replaced with the default Bearer template, so
                    // the stored prefix always carries the marker.
                    if (prefix.Contains("%[token]"))
                    {
                        oAuthDb.AuthenticatedPrefix = prefix;
                    }
                    else
                    {
                        oAuthDb.AuthenticatedPrefix = "Bearer %[token]";
                    }
                }
                else
                {
                    // Unlike the create overload, a missing Authorization entry defaults the
                    // columns to Authorization with "Bearer %[token]" rather than blanking them.
                    oAuthDb.AuthHeaderToken = "Authorization";
                    oAuthDb.AuthenticatedPrefix = "Bearer %[token]";
                }

                // Every auth header other than the promoted one is kept in AuthenticatedHeaders.
                var additionalAuthHeaders = viewModel.AuthRequestHeaders
                    .Where(h => !h.Key.Equals(oAuthDb.AuthHeaderToken, StringComparison.OrdinalIgnoreCase));

                if (additionalAuthHeaders.Any())
                {
                    oAuthDb.AuthenticatedHeaders = BuildHeaderString(additionalAuthHeaders.ToDictionary(h => h.Key, h => h.Value));
                }
                else
                {
                    oAuthDb.AuthenticatedHeaders = string.Empty;
                }
            }
            else
            {
                // With no auth headers at all, the entity still receives the default
                // Authorization/Bearer template.
                oAuthDb.AuthHeaderToken = "Authorization";
                oAuthDb.AuthenticatedPrefix = "Bearer %[token]";
                oAuthDb.AuthenticatedHeaders = string.Empty;
            }

            return oAuthDb;
        }

        /// <summary>
        /// EXTENSION: Maps a database DTO directly to a view model DTO without going through the database entity.
        /// </summary>
        public static OAuthViewModelDto DirectToViewModel(this OAuthDto dto)
        {
            // A null DTO yields a null view model.
            if (dto == null) return null;

            // The DTO's fields are used as they stand with no decryption, so this expects a DTO
            // whose secrets are already plain text, as Build(OAuth) produces. The Basic flags are
            // copied rather than forced off, and RefreshPath and ExpiryPath may stay null.
            var viewModel = new OAuthViewModelDto
            {
                OAuthId = dto.OAuthId,
                Description = dto.Description,
                TokenURL = dto.TokenURL,
                ConnectionTimeout = dto.ConnectionTimeout,
                TestUrl = dto.TestUrl ?? string.Empty,
                Trace = dto.Trace,
                AuthoriseURL = dto.AuthoriseURL ?? string.Empty,
                HttpRequestType = dto.HttpRequestType ?? "POST",
                TokenPath = dto.TokenPath ?? "access_token",
                RefreshPath = dto.RefreshPath,
                ExpiryPath = dto.ExpiryPath,
                ErrorPath = dto.ErrorPath ?? "error",
                PersistToken = dto.PersistToken,
                PersistentToken = dto.PersistentToken ?? string.Empty,
                RefreshToken = dto.RefreshToken ?? string.Empty,
                TokenExpiry = dto.TokenExpiry ?? string.Empty,
                ConsumerAsBasic = dto.ConsumerAsBasic,
                UserAsBasic = dto.UserAsBasic,
                ResponseMimeType = dto.ResponseMimeType ?? MIME_TYPE_JSON,
                IsFormUrl = dto.TokenRequestType == OAuthTokenRequestType.UrlEncoded
            };

            // Build form body dictionary or raw JSON body from TokenRequestSettings
            if (!string.IsNullOrEmpty(dto.TokenRequestSettings))
            {
                // The raw settings string is read without decryption or an empty-result fallback.
                var rawBody = dto.TokenRequestSettings;
                if (dto.TokenRequestType == OAuthTokenRequestType.Body)
                {
                    viewModel.BodyJson = rawBody;
                    // For a JSON body, Body stays empty. Unlike BuildViewModel, there is no
                    // credential fallback here, so the editor shows no default form fields.
                    viewModel.Body = new Dictionary<string, string>();
                }
                else
                {
                    // Any TokenRequestType other than Body is parsed as form key=value pairs.
                    viewModel.Body = Utils.ConnectionStringParser.ParseStringIntoTokens(rawBody);
                    viewModel.BodyJson = string.Empty;
                }
            }
            else
            {
                viewModel.Body = new Dictionary<string, string>();
                viewModel.BodyJson = string.Empty;
            }

            // Refresh settings
            if (!string.IsNullOrEmpty(dto.RefreshRequestSettings))
            {
                // The refresh settings are parsed as key=value pairs directly, with no decryption
                // step.
                viewModel.RefreshRequestBody = ConnectionStringParser.ParseStringIntoTokens(dto.RefreshRequestSettings);
            }
            else
            {
                viewModel.RefreshRequestBody = new Dictionary<string, string>();
            }

            // Parse token request headers
            if (!string.IsNullOrEmpty(dto.TokenRequestHeaders))
            {
                // The header text is parsed as it stands; ParseHeaderString accepts both
                // line-based "Name: value" text and the semicolon form.
                viewModel.TokenRequestHeaders = ParseHeaderString(dto.TokenRequestHeaders);
            }
            else
            {
                viewModel.TokenRequestHeaders = new Dictionary<string, string>();
            }

            // Build auth request headers from AuthHeaderToken/AuthenticatedHeaders columns
            viewModel.AuthRequestHeaders = new Dictionary<string, string>();
            if (!string.IsNullOrEmpty(dto.AuthHeaderToken) && !string.IsNullOrEmpty(dto.AuthenticatedPrefix))
            {
                viewModel.AuthRequestHeaders[dto.AuthHeaderToken] = dto.AuthenticatedPrefix;
            }
            else
            {
                // Unlike BuildViewModel, the view model always gets an auth header. When either
                // stored column is empty, it shows Authorization with the Bearer template.
                viewModel.AuthRequestHeaders["Authorization"] = "Bearer %[token]";
            }
            if (!string.IsNullOrEmpty(dto.AuthenticatedHeaders))
            {
                foreach (var h in ParseHeaderString(dto.AuthenticatedHeaders))
                {
                    // The entry added above wins over a same-named entry from
                    // AuthenticatedHeaders, using the dictionary's case-sensitive comparison.
                    if (!viewModel.AuthRequestHeaders.ContainsKey(h.Key))
                    {
                        viewModel.AuthRequestHeaders[h.Key] = h.Value;
                    }
                }
            }

            // Infer flow type from grant_type in body
            var grantType = viewModel.Body.TryGetValue("grant_type", out var gt) ? gt : "client_credentials";
            // For a JSON body, Body is empty, so grantType defaults to "client_credentials" and
            // only an AuthoriseURL selects AuthorizationCode.
            viewModel.FlowType = grantType == "authorization_code" || !string.IsNullOrEmpty(dto.AuthoriseURL)
                ? OAuthFlowType.AuthorizationCode
                : OAuthFlowType.ClientCredentials;

            return viewModel;
        }

        /// <summary>
        /// EXTENSION: Maps a view model DTO directly back to a database DTO without going through the database entity.
        /// </summary>
        public static OAuthDto DirectToDto(this OAuthViewModelDto viewModel, OAuthDto originalDto = null)
        {
            // A null view model yields a null DTO.
            if (viewModel == null) return null;

            // When originalDto is supplied it is modified in place and returned, not copied.
            // RefreshId is not assigned until the end, so the original's RefreshId can still be
            // read there.
            var dto = originalDto ?? new OAuthDto();

            dto.OAuthId = viewModel.OAuthId;
            dto.Description = viewModel.Description ?? string.Empty;
            dto.TokenURL = viewModel.TokenURL ?? string.Empty;
            dto.ConnectionTimeout = viewModel.ConnectionTimeout;
            dto.TestUrl = viewModel.TestUrl ?? string.Empty;
            dto.Trace = viewModel.Trace;
            dto.AuthoriseURL = viewModel.AuthoriseURL ?? string.Empty;
            dto.HttpRequestType = viewModel.HttpRequestType ?? "POST";
            dto.TokenPath = viewModel.TokenPath ?? "access_token";
            dto.RefreshPath = viewModel.RefreshPath ?? string.Empty;
            // ExpiryPath defaults to "expires_in" here, while the entity mappers default it to an
            // empty string.
            dto.ExpiryPath = viewModel.ExpiryPath ?? "expires_in";
            dto.ErrorPath = viewModel.ErrorPath ?? "error";
            dto.PersistToken = viewModel.PersistToken;
            dto.PersistentToken = viewModel.PersistentToken ?? string.Empty;
            dto.RefreshToken = viewModel.RefreshToken ?? string.Empty;
            dto.TokenExpiry = viewModel.TokenExpiry ?? string.Empty;
            dto.ConsumerAsBasic = viewModel.ConsumerAsBasic;
            dto.UserAsBasic = viewModel.UserAsBasic;
            // The User-Agent column is taken from the token request headers, empty when they are
            // null or lack that key.
            dto.TokenRequestUserAgent = viewModel.TokenRequestHeaders != null && viewModel.TokenRequestHeaders.TryGetValue("User-Agent", out var ua) ? ua : string.Empty;
            dto.ResponseMimeType = viewModel.ResponseMimeType ?? MIME_TYPE_JSON;
            dto.TokenRequestType = viewModel.IsFormUrl ? OAuthTokenRequestType.UrlEncoded : OAuthTokenRequestType.Body;
            // The body is stored in plain text; no encryption on this path. For example, a form
            // body {grant_type: client_credentials} is kept as its key=value string.
            dto.TokenRequestSettings = SerialiseBody(viewModel);
            // Credential fields come only from a form body here; no Basic Authorization header is
            // decoded on this path.
            ApplyBodyCredentialsToDto(viewModel, dto);

            // Refresh settings
            dto.RefreshRequestSettings = viewModel.RefreshRequestBody != null && viewModel.RefreshRequestBody.Any() 
                ? ConnectionStringParser.ToKeyValueString(viewModel.RefreshRequestBody) 
                : string.Empty;

            // Request headers
            dto.TokenRequestHeaders = viewModel.TokenRequestHeaders != null && viewModel.TokenRequestHeaders.Any()
                ? BuildHeaderString(viewModel.TokenRequestHeaders)
                : string.Empty;

            // Initialize default auth header
            dto.AuthHeaderToken = "Authorization";
            // The default prefix is "Bearer" without the %[token] marker. A supplied Authorization
            // value replaces it only when it contains the marker; otherwise the key is taken but
            // "Bearer" stays.
            dto.AuthenticatedPrefix = "Bearer";
            dto.AuthenticatedHeaders = string.Empty;

            // With no auth headers, the defaults set above stay in place.
            if (viewModel.AuthRequestHeaders != null && viewModel.AuthRequestHeaders.Any())
            {
                var authHeader = viewModel.AuthRequestHeaders.FirstOrDefault(h => h.Key.Equals("Authorization", StringComparison.OrdinalIgnoreCase));
                if (authHeader.Key != null)
                {
                    dto.AuthHeaderToken = authHeader.Key;
                    var prefix = authHeader.Value;
                    if (prefix.Contains("%[token]"))
                    {
                        dto.AuthenticatedPrefix = prefix;
                    }
                }
                else
                {
                    // No Authorization entry blanks both fields, and every auth header then goes
                    // to AuthenticatedHeaders below.
                    dto.AuthHeaderToken = string.Empty;
                    dto.AuthenticatedPrefix = string.Empty;
                }

                // Excludes the promoted header by case-insensitive name. When AuthHeaderToken is
                // empty, every entry is kept except one with an empty key.
                var additionalHeaders = viewModel.AuthRequestHeaders.Where(h => !h.Key.Equals(dto.AuthHeaderToken, StringComparison.OrdinalIgnoreCase));
                if (additionalHeaders.Any())
                {
                    dto.AuthenticatedHeaders = BuildHeaderString(additionalHeaders.ToDictionary(h => h.Key, h => h.Value));
                }
            }

            // Assign RefreshId fallback and culture constraints explicitly
            dto.RefreshId = !string.IsNullOrEmpty(originalDto?.RefreshId) ? originalDto.RefreshId : Guid.NewGuid().ToString("N").Substring(0, 12);
            // CultureInfo is always cleared, whatever originalDto held. RefreshId above keeps the
            // original's value when present, otherwise it takes a new 12-digit GUID prefix.
            dto.CultureInfo = string.Empty;
            dto.ProxiedRequestId = viewModel.ProxyRequestId ?? string.Empty;

            return dto;
        }

        /// <summary>
        /// EXTENSION: Shortcut mapping a database DTO to a view model DTO via the database entity.
        /// </summary>
        public static OAuthViewModelDto ToViewModel(this OAuthDto dto)
        {
            // A null DTO yields a null view model before either mapper runs.
            if (dto == null) return null;
            // Goes through the entity so the five sensitive fields are encrypted and then
            // decrypted again. This also means BuildViewModel's credential fallback and default
            // body apply, unlike DirectToViewModel.
            return BuildViewModel(Build(dto));
        }

        /// <summary>
        /// EXTENSION: Shortcut mapping a view model DTO back to a database DTO (leverages standard mappers).
        /// </summary>
        public static OAuthDto ToDto(this OAuthViewModelDto viewModel)
        {
            // A null view model yields a null DTO.
            if (viewModel == null) return null;
            // Build(viewModel) assigns a new RefreshId, so each call produces a DTO with a freshly
            // generated RefreshId. Use the overload taking originalDto to keep an existing one.
            return Build(Build(viewModel));
        }

        /// <summary>
        /// EXTENSION: Maps a view model and operates directly on an original database DTO to preserve its RefreshId.
        /// </summary>
        public static OAuthDto ToDto(this OAuthViewModelDto viewModel, OAuthDto originalDto)
        {
            // A null view model yields a null DTO even when originalDto is supplied.
            if (viewModel == null) return null;

            // A supplied originalDto is updated in place and returned, so callers holding that
            // reference see the new values.
            var dto = originalDto ?? new OAuthDto();
            // The same view model → entity → DTO chain as the single-argument overload; its
            // results are copied field by field onto the target.
            var tempDto = Build(Build(viewModel));
            
            dto.OAuthId = tempDto.OAuthId;
            dto.Description = tempDto.Description;
            dto.ConsumerAsBasic = tempDto.ConsumerAsBasic;
            dto.ConsumerKey = tempDto.ConsumerKey;
            dto.ConsumerSecret = tempDto.ConsumerSecret;
            dto.UserAsBasic = tempDto.UserAsBasic;
            dto.UserName = tempDto.UserName;
            dto.Password = tempDto.Password;
            dto.TokenURL = tempDto.TokenURL;
            dto.AuthoriseURL = tempDto.AuthoriseURL;
            dto.TokenPath = tempDto.TokenPath;
            dto.RefreshPath = tempDto.RefreshPath;
            dto.ExpiryPath = tempDto.ExpiryPath;
            dto.ErrorPath = tempDto.ErrorPath;
            dto.PersistToken = tempDto.PersistToken;
            dto.PersistentToken = Encryption.DecryptString(tempDto.PersistentToken, string.Empty);
            dto.RefreshToken = Encryption.DecryptString(tempDto.RefreshToken, string.Empty);
            dto.TokenExpiry = tempDto.TokenExpiry;
            dto.HttpRequestType = tempDto.HttpRequestType;
            dto.TokenRequestType = tempDto.TokenRequestType;
            dto.TokenRequestHeaders = Encryption.DecryptString(tempDto.TokenRequestHeaders, string.Empty);
            dto.TokenRequestSettings = tempDto.TokenRequestSettings;
            dto.RefreshRequestSettings = tempDto.RefreshRequestSettings;
            dto.TokenRequestUserAgent = tempDto.TokenRequestUserAgent;
            dto.AuthenticatedHeaders = tempDto.AuthenticatedHeaders;
            dto.AuthHeaderToken = tempDto.AuthHeaderToken;
            dto.AuthenticatedPrefix = tempDto.AuthenticatedPrefix;
            dto.ResponseMimeType = tempDto.ResponseMimeType;
            dto.ConnectionTimeout = tempDto.ConnectionTimeout;
            dto.Trace = tempDto.Trace;
            dto.TestUrl = tempDto.TestUrl;
            dto.CultureInfo = tempDto.CultureInfo;
            dto.ProxiedRequestId = tempDto.ProxiedRequestId;

            // RefreshId preference: the original DTO's non-empty value, then the one generated
            // during the chain. If both were empty, the target keeps whatever it had.
            if (!string.IsNullOrEmpty(originalDto?.RefreshId))
            {
                dto.RefreshId = originalDto.RefreshId;
            }
            else if (!string.IsNullOrEmpty(tempDto.RefreshId))
            {
                dto.RefreshId = tempDto.RefreshId;
            }

            return dto;
        }

        #region private (Header Helpers)

        /// <summary>
        /// Accepts two text forms. With a colon and either a newline or no "=", it reads one "Name:
        /// value" pair per line, for example "Accept: text/plain\nX-Id: 7" gives two headers. Any
        /// other text, including the "a=1;b=2" form from BuildHeaderString, goes to
        /// ConnectionStringParser.
        /// </summary>
        private static Dictionary<string, string> ParseHeaderString(string headerString)
        {
            var headers = new Dictionary<string, string>();
            if (string.IsNullOrWhiteSpace(headerString)) return headers;

            if (headerString.Contains(":"))
            {
                if (headerString.Contains("\n") || !headerString.Contains("="))
                {
                    // Splitting on both '\n' and '\r' with empty entries removed handles LF and
                    // CRLF line endings alike.
                    var lines = headerString.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (var line in lines)
                    {
                        if (string.IsNullOrWhiteSpace(line)) continue;
                        // Splits at the first colon only, so a value can itself contain colons. A
                        // line starting with ':' (index 0) or having no colon is skipped.
                        var splitIndex = line.IndexOf(':');
                        if (splitIndex > 0)
                        {
                            var key = line.Substring(0, splitIndex).Trim();
                            var value = line.Substring(splitIndex + 1).Trim();
                            // A repeated header name keeps its last value because the indexer
                            // overwrites.
                            if (!string.IsNullOrWhiteSpace(key)) headers[key] = value ?? string.Empty;
                        }
                    }
                    return headers;
                }
            }

            // Any exception from the parser yields an empty dictionary, so malformed stored
            // headers load as no headers rather than failing the whole mapping.
            try
            {
                return ConnectionStringParser.ParseStringIntoTokens(headerString);
            }
            catch
            {
                return headers;
            }
        }

        /// <summary>
        /// Produces "key=value" pairs joined by ";" in dictionary order, for example {Accept: json,
        /// X: 1} gives "Accept=json;X=1". Keys and values are not escaped, so a ';' or '=' inside
        /// them is written as is.
        /// </summary>
        private static string BuildHeaderString(Dictionary<string, string> headers)
        {
            if (headers == null || !headers.Any()) return string.Empty;
            return string.Join(";", headers.Select(h => h.Key + "=" + h.Value));
        }

        /// <summary>
        /// Form bodies are flattened to a key=value string, and an empty or null Body gives an
        /// empty string. JSON bodies return BodyJson exactly as typed, so whitespace and ordering
        /// survive the round trip.
        /// </summary>
        private static string SerialiseBody(OAuthViewModelDto viewModel)
        {
            if (viewModel.IsFormUrl)
            {
                if (viewModel.Body == null || !viewModel.Body.Any()) return string.Empty;
                return Utils.ConnectionStringParser.ToKeyValueString(viewModel.Body);
            }
            return viewModel.BodyJson ?? string.Empty;
        }

        /// <summary>
        /// Every credential column is overwritten on each call: non-form bodies clear all four, and
        /// form bodies fill them from client_id, client_secret, username and password, using empty
        /// strings for keys that are missing. For example, a body with only client_id=abc gives
        /// ConsumerKey "abc" and empty strings for the other three.
        /// </summary>
        private static void ApplyBodyCredentialsToEntity(OAuthViewModelDto viewModel, OAuth target)
        {
            if (!viewModel.IsFormUrl || viewModel.Body == null)
            {
                target.ConsumerKey = string.Empty;
                target.ConsumerSecret = string.Empty;
                target.UserName = string.Empty;
                target.Password = string.Empty;
                return;
            }

            target.ConsumerKey = viewModel.Body.TryGetValue("client_id", out var clientId) ? clientId : string.Empty;
            target.ConsumerSecret = viewModel.Body.TryGetValue("client_secret", out var clientSecret) ? clientSecret : string.Empty;
            target.UserName = viewModel.Body.TryGetValue("username", out var username) ? username : string.Empty;
            target.Password = viewModel.Body.TryGetValue("password", out var password) ? password : string.Empty;
        }

        /// <summary>
        /// Same rule as ApplyBodyCredentialsToEntity, applied to a DTO: all four credential fields
        /// are reset on every call.
        /// </summary>
        private static void ApplyBodyCredentialsToDto(OAuthViewModelDto viewModel, OAuthDto target)
        {
            if (!viewModel.IsFormUrl || viewModel.Body == null)
            {
                target.ConsumerKey = string.Empty;
                target.ConsumerSecret = string.Empty;
                target.UserName = string.Empty;
                target.Password = string.Empty;
                return;
            }

            target.ConsumerKey = viewModel.Body.TryGetValue("client_id", out var clientId) ? clientId : string.Empty;
            target.ConsumerSecret = viewModel.Body.TryGetValue("client_secret", out var clientSecret) ? clientSecret : string.Empty;
            target.UserName = viewModel.Body.TryGetValue("username", out var username) ? username : string.Empty;
            target.Password = viewModel.Body.TryGetValue("password", out var password) ? password : string.Empty;
        }

        /// <summary>
        /// Joins user name and password with a colon, encodes the UTF-8 bytes as Base64 and
        /// prefixes "Basic ", the reverse of the form DecodeBasicAuth reads.
        /// </summary>
        private static string EncodeBasicAuth(string username, string password)
        {
            var credentials = $"{username}:{password}";
            var bytes = Encoding.UTF8.GetBytes(credentials);
            var encoded = Convert.ToBase64String(bytes);
            return $"Basic {encoded}";
        }

        /// <summary>
        /// Returns null for empty input, missing encoded text or invalid Base64, and catches every
        /// exception so a bad header never stops a save.
        /// </summary>
        private static BasicAuthCredentials DecodeBasicAuth(string authHeaderValue)
        {
            if (string.IsNullOrEmpty(authHeaderValue)) return null;

            try
            {
                var base64 = string.Empty;
                // A lone token is taken as the encoded text and otherwise the second token is.
                // Splitting on single spaces means a double space after "Basic" leaves an empty
                // second token, which returns null.
                var parts = authHeaderValue.Split(' ');
                if (parts.Length == 1)
                {
                    base64 = parts[0];
                }
                else if (parts.Length >= 2)
                {
                    base64 = parts[1];
                }

                if (string.IsNullOrEmpty(base64)) return null;

                var bytes = Convert.FromBase64String(base64);
                var credentials = Encoding.UTF8.GetString(bytes);

                // The text is split at the first colon only, so a password may contain colons:
                // "user:pa:ss" gives user "user" and password "pa:ss".
                var splitIndex = credentials.IndexOf(':');
                // Without a colon, or with one at index 0, the whole decoded text becomes the user
                // name and the password is empty.
                if (splitIndex <= 0)
                {
                    return new BasicAuthCredentials { Username = credentials, Password = string.Empty };
                }

                return new BasicAuthCredentials
                {
                    Username = credentials.Substring(0, splitIndex),
                    Password = credentials.Substring(splitIndex + 1)
                };
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// User name and password pair returned by DecodeBasicAuth.
        /// </summary>
        private class BasicAuthCredentials
        {
            public string Username { get; set; }
            public string Password { get; set; }
        }

        #endregion
    }
}
