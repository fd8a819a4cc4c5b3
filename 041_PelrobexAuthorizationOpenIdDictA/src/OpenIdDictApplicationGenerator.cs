/*
 * Builds the OpenIddict client settings for one client id. The stored secrets string is read
 * through an encrypt provider and parsed as a JSON object that maps client ids to secrets. The
 * matching secret is then paired with the issuer URL from the service URL builder, and the client
 * id also serves as the audience.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Pelrobex.Authorization.OpenIdDict.Utils;
using Pelrobex.InternalServices.ServiceDefaults;
using Pelrobex.Utils.Cryptography;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Windows.Implementation;

namespace Pelrobex.Authorization.OpenIdDict.APISupport
{
    public class OpenIdDictApplicationGenerator
    {
        public static OpenIdDictApplicationSetUp GetApplicationSettingByClientId(string clientId, bool isAppHostTest, string dbConstring)
        {
            IEncryptProvider encryptProvider = null;
            // The app-host test path passes the given connection string to the provider's
            // configuration source; otherwise the provider is built with its default constructor.
            if (isAppHostTest)
            {
                encryptProvider = new WindowsEncryptProvider(new AppHostWindowsConfigurationProvider(dbConstring));
            }
            else
            {
                encryptProvider = new WindowsEncryptProvider();
            }

            var clientSecrets = encryptProvider.GetClientSecret();

            if (!string.IsNullOrEmpty(clientSecrets))
            {
                // This expects a JSON object such as {"api":"s1"}, so for clientId "api" the
                // lookup below yields "s1".
                var secretsByClientId = JsonConvert.DeserializeObject<Dictionary<string, string>>(clientSecrets);

                // Retrieve the secret
                secretsByClientId.TryGetValue(clientId, out string secret);
                // A missing key and an empty value both end here, so a client listed with "" is
                // treated as absent.
                if (string.IsNullOrEmpty(secret))
                {
                    throw new Exception("Client secret is not found for the client id : " + clientId);

                }
                else
                {
                    var serviceUrlBuilder = new ServiceUrlBuilder(new CertificateServiceFactory(new WindowsConfigurationProvider()));
                    return new OpenIdDictApplicationSetUp()
                    {
                        ClientId = clientId,
                        ClientSecret = secret,
                        Audiences = clientId,
                        Issuer = serviceUrlBuilder.AuthorizationServiceUrl
                    };
                }
            }
            else
            {
                throw new Exception("Client secrets are not found");
            }
        }
    }
}
