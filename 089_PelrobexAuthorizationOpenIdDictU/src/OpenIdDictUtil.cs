/*
 * Builds the fixed list of client registrations, one for each back-end service, and produces
 * random uppercase alphanumeric strings from a cryptographic generator. Each registration uses the
 * service's ID constant as client ID, audience and resource, and its matching scope constant as
 * scope. The issuer comes from ServiceUrlBuilder, so every registration depends on the hosting
 * certificate's host name. No state is kept between calls, and each call builds fresh objects.
 */
using Pelrobex.Utils.Model;
using System.Collections.Generic;

namespace Pelrobex.Authorization.OpenIdDict.Utils
{
    /// <summary>
    /// Has only static members and keeps no state.
    /// </summary>
    public class OpenIdDictUtil
    {
        /// <summary>
        /// Returns twelve entries in a fixed order: OAuthBff, entity persistence, metadata, entity
        /// check, log, data, YARP, webform, integration, audit log, chat orchestrator and HTTP
        /// listener. ClientSecret is never set here, and DisplayName is set only for the YARP
        /// entry. Each entry creates its own ServiceUrlBuilder, so the certificate is loaded twelve
        /// times per call. A null factory throws NullReferenceException in that constructor, and
        /// any failure from LoadCertificate propagates, so no partial list is returned.
        /// </summary>
        public static List<OpenIdDictApplicationSetUp> GetOpenIdDictApplicationSetUp(IHostingCertificateServiceFactory certificateServiceFactory)
        {
            return new List<OpenIdDictApplicationSetUp> {
                                {
                                    new OpenIdDictApplicationSetUp { ClientId = OpenIdDictApplicationConstants.OAUTHBFF_SERVICE,
                                                                     Audiences = OpenIdDictApplicationConstants.OAUTHBFF_SERVICE,
                                                                     Issuer = new ServiceUrlBuilder(certificateServiceFactory).AuthorizationServiceUrl,
                                                                     Scope = OpenIdDictApplicationConstants.OAUTHBFF_SCOPE,
                                                                     Resources = OpenIdDictApplicationConstants.OAUTHBFF_SERVICE
                                                                   }
                                },
                                {
                                    new OpenIdDictApplicationSetUp { ClientId = OpenIdDictApplicationConstants.ENTITY_PERSISTANCE,
                                                                     Audiences = OpenIdDictApplicationConstants.ENTITY_PERSISTANCE,
                                                                     Issuer = new ServiceUrlBuilder(certificateServiceFactory).AuthorizationServiceUrl,
                                                                     Scope = OpenIdDictApplicationConstants.ENTITY_PERSISTANCE_SCOPE,
                                                                     Resources = OpenIdDictApplicationConstants.ENTITY_PERSISTANCE                                                                     
                                                                   }
                                },
                                {
                                    new OpenIdDictApplicationSetUp { ClientId = OpenIdDictApplicationConstants.METADATA,
                                                                     Audiences = OpenIdDictApplicationConstants.METADATA,
                                                                     Issuer = new ServiceUrlBuilder(certificateServiceFactory).AuthorizationServiceUrl,
                                                                     Scope = OpenIdDictApplicationConstants.METADATA_SCOPE,
                                                                     Resources = OpenIdDictApplicationConstants.METADATA                                                                     
                                                                   }
                                },
                                {
                                    new OpenIdDictApplicationSetUp { ClientId = OpenIdDictApplicationConstants.ENTITY_CHECK,
                                                                     Audiences = OpenIdDictApplicationConstants.ENTITY_CHECK,
                                                                     Issuer = new ServiceUrlBuilder(certificateServiceFactory).AuthorizationServiceUrl,
                                                                     Scope = OpenIdDictApplicationConstants.ENTITY_CHECK_SCOPE,
                                                                     Resources = OpenIdDictApplicationConstants.ENTITY_CHECK
                                                                    }
                                },
                                {
                                    new OpenIdDictApplicationSetUp { ClientId = OpenIdDictApplicationConstants.LOG_SERVICE,                                                                     
                                                                     Audiences = OpenIdDictApplicationConstants.LOG_SERVICE,
                                                                     Issuer = new ServiceUrlBuilder(certificateServiceFactory).AuthorizationServiceUrl,
                                                                     Scope = OpenIdDictApplicationConstants.LOG_SERVICE_SCOPE,
                                                                     Resources = OpenIdDictApplicationConstants.LOG_SERVICE
                                                                   }
                                },
                                {
                                    new OpenIdDictApplicationSetUp { ClientId = OpenIdDictApplicationConstants.DATA_SERVICE,                                                                     
                                                                     Audiences = OpenIdDictApplicationConstants.DATA_SERVICE,
                                                                     Issuer = new ServiceUrlBuilder(certificateServiceFactory).AuthorizationServiceUrl,
                                                                     Scope = OpenIdDictApplicationConstants.DATA_SERVICE_SCOPE,
                                                                     Resources = OpenIdDictApplicationConstants.DATA_SERVICE
                                                                   }
                                },
                                {
                                    new OpenIdDictApplicationSetUp { ClientId = OpenIdDictApplicationConstants.YARP_SERVICE,                                                                     
                                                                     DisplayName = "Yarp PKCE client",
                                                                     Audiences = OpenIdDictApplicationConstants.YARP_SERVICE,
                                                                     Issuer = new ServiceUrlBuilder(certificateServiceFactory).AuthorizationServiceUrl,
                                                                     Scope = OpenIdDictApplicationConstants.YARP_SCOPE,
                                                                     Resources = OpenIdDictApplicationConstants.YARP_SERVICE
                                                                   }
                                },
                                {
                                    new OpenIdDictApplicationSetUp { ClientId = OpenIdDictApplicationConstants.WEBFORM_SERVER,
                                                                     Audiences = OpenIdDictApplicationConstants.WEBFORM_SERVER,
                                                                     Issuer = new ServiceUrlBuilder(certificateServiceFactory).AuthorizationServiceUrl,
                                                                     Scope = OpenIdDictApplicationConstants.WEBFORM_SCOPE,
                                                                     Resources = OpenIdDictApplicationConstants.WEBFORM_SERVER
                                                                   }
                                },
                                {
                                    new OpenIdDictApplicationSetUp { ClientId = OpenIdDictApplicationConstants.INTEGRATION_SERVICE,                                                                     
                                                                     Audiences = OpenIdDictApplicationConstants.INTEGRATION_SERVICE,
                                                                     Issuer = new ServiceUrlBuilder(certificateServiceFactory).AuthorizationServiceUrl,
                                                                     Scope = OpenIdDictApplicationConstants.INTEGRATION_SCOPE,
                                                                     Resources = OpenIdDictApplicationConstants.INTEGRATION_SERVICE
                                                                   }
                                },
                                {
                                    new OpenIdDictApplicationSetUp { ClientId = OpenIdDictApplicationConstants.AUDIT_LOG_SERVICE,
                                                                     Audiences = OpenIdDictApplicationConstants.AUDIT_LOG_SERVICE,
                                                                     Issuer = new ServiceUrlBuilder(certificateServiceFactory).AuthorizationServiceUrl,
                                                                     Scope = OpenIdDictApplicationConstants.AUDIT_LOG_SCOPE,
                                                                     Resources = OpenIdDictApplicationConstants.AUDIT_LOG_RESRC
                                                                   }
                                },
                                {
                                    new OpenIdDictApplicationSetUp { ClientId = OpenIdDictApplicationConstants.CHAT_ORCHESTRATOR,
                                                                     Audiences = OpenIdDictApplicationConstants.CHAT_ORCHESTRATOR,
                                                                     Issuer = new ServiceUrlBuilder(certificateServiceFactory).AuthorizationServiceUrl,
                                                                     Scope = OpenIdDictApplicationConstants.CHAT_ORCHESTRATOR_SCOPE,
                                                                     Resources = OpenIdDictApplicationConstants.CHAT_ORCHESTRATOR
                                                                   }
                                },
                                {
                                    new OpenIdDictApplicationSetUp { ClientId = OpenIdDictApplicationConstants.HTTP_LISTENER_SERVICE,
                                                                     Audiences = OpenIdDictApplicationConstants.HTTP_LISTENER_SERVICE,
                                                                     Issuer = new ServiceUrlBuilder(certificateServiceFactory).AuthorizationServiceUrl,
                                                                     Scope = OpenIdDictApplicationConstants.HTTP_LISTENER_SCOPE,
                                                                     Resources = OpenIdDictApplicationConstants.HTTP_LISTENER_SERVICE
                                                                   }
                                }
                            };
        }

        /// <summary>
        /// Fills the result in 128-byte passes until it reaches the requested length. Example:
        /// length 300 takes three passes. The first two append 128 characters each, making 256, and
        /// the third appends 44 more and ignores its last 84 bytes.
        /// </summary>
        public static string GenerateRandomString(int length)
        {
            // A negative length makes the StringBuilder constructor throw
            // ArgumentOutOfRangeException. A length of zero skips the loop and returns an empty
            // string.
            var result = new System.Text.StringBuilder(length);
            // The generator is disposed when the method returns, including when it returns early
            // through an exception.
            using (var rng = System.Security.Cryptography.RandomNumberGenerator.Create())
            {
                // One buffer is reused for every pass, and each GetBytes call overwrites it
                // entirely.
                var bytes = new byte[128];
                while (result.Length < length)
                {
                    rng.GetBytes(bytes);
                    foreach (var b in bytes)
                    {
                        // Stops appending partway through a buffer once the target length is
                        // reached, so the output is never longer than requested.
                        if (result.Length < length)
                        {
                            // Maps a byte to one of the 36 characters by remainder. Byte 200 gives
                            // 200 % 36 = 20, which is U, and byte 36 gives 0, which is A.
                            result.Append("ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789"[b % 36]);
                        }
                    }
                }
            }
            // Contains only A to Z and 0 to 9.
            return result.ToString();
        }
    }
}
