/*
 * Manages the licence key through the SKM.V3 licensing API. Initialise loads a saved signed key.
 * If no key is saved and no serial number is on record, it creates a trial key, activates it for
 * this machine and saves it. ActivateRefresh activates against the server again and saves the
 * returned key. Both of these set _license and then build a LicenseRestrictor from it, so
 * Restrictor stays null until one of them has run. The status members read _license, and
 * DeactivateLicense releases this machine's activation and deletes the stored key. GetSerial and
 * IsValidFormat are static helpers that need no instance state.
 */
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils.FileSystem;
using Pelrobex.Utils.FileSystem.Model;
using Pelrobex.Utils.FileSystem.Windows;
using Pelrobex.Utils.Services;
using Pelrobex.Utils.Xml;
using SKM.V3;
using SKM.V3.Methods;
using SKM.V3.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Pelrobex.Utils.Net;
using System.Net;

namespace Pelrobex.Utils.Lic
{
    public class LicenseProvider
    {
        /// <summary>
        /// Token for activation and deactivation, and for trial-key creation inside
        /// ActivateRefresh.
        /// </summary>
        private const string accessToken = "<CRYPTOLENS_ACCESS_TOKEN>";
        /// <summary>
        /// Token used only when Initialise creates a trial key.
        /// </summary>
        private const string trialAccessToken = "<CRYPTOLENS_TRIAL_ACCESS_TOKEN>";

        /// <summary>
        /// Matches exactly four groups of five uppercase letters joined by hyphens, such as
        /// ABCDE-FGHIJ-KLMNO-PQRST. Lowercase letters, digits or a fifth group make the match fail.
        /// </summary>
        const string KEY_FMT_REGEX = @"^[A-Z]{5}-[A-Z]{5}-[A-Z]{5}-[A-Z]{5}$";
        readonly ConfigurationServices _configurationServices;
        /// <summary>
        /// Null until Initialise, ActivateRefresh or a successful reload in IsActivated assigns it.
        /// </summary>
        LicenseKey _license;
        /// <summary>
        /// Built from _license at the end of Initialise and ActivateRefresh.
        /// </summary>
        LicenseRestrictor _restrictor;

        public LicenseProvider(ConfigurationServices configurationServices)
        {
            _configurationServices = configurationServices;
        }

        /// <summary>
        /// The current license key.
        /// </summary>
        public LicenseKey License { get { return _license; } }

        public LicenseRestrictor Restrictor { get { return _restrictor; } }

        /// <summary>
        /// Returns true only when a key is already held and a fresh reload from storage succeeds,
        /// passes IsValid and CheckValid, and does not carry the trial feature. The reloaded key
        /// replaces _license. Any exception while doing this yields false.
        /// </summary>
        public bool IsActivated
        {
            get
            {
                try
                {
                    if (_license == null)
                    {
                        RegistrationInfo regInfo;
                        LicensingInfoProvider.TryLicenseInfo(_configurationServices, out regInfo);
                        return false;
                    }
                    else
                    {
                        LicenseKey license;
                        if (LicensingInfoProvider.TryLoadLicenseKey(_configurationServices, out license))
                        {
                            _license = license;
                            // HasNotFeature(...).IsValid() is false for a key carrying the trial
                            // feature, so a working trial key still reports as not activated.
                            if (_license.IsValid() && _license.CheckValid() && _license.HasNotFeature((int)Pelrobex.Resources.SerialNumber.SerialNumberFeatures.Trial).IsValid())
                            {
                                return true;
                            }
                        } 
                    }
                }
                catch (Exception)
                {
                    //Exceptions can occur if the license file has been modified (tampering)
                    return false;
                }

                return false;
            }
        }

        /// <summary>
        /// Every trial, activation and deactivation request in this class sends this same machine
        /// code, obtained with argument 1.
        /// </summary>
        public string MachineCode { get { return MachineCodeProvider.GetMachineCode(1); } }

        public bool IsValidLicense
        {
            get
            {
                // A key with the trial feature that has not expired counts as valid here, even
                // though IsActivated returns false for it.
                return IsActivated || _license.HasFeature((int)Pelrobex.Resources.SerialNumber.SerialNumberFeatures.Trial).HasNotExpired().IsValid();
            }
        }

        public bool FeatureEnabled(SerialNumberFeatures feature)
        {
            return FeatureEnabled(feature.ToString());
        }

        /// <summary>
        /// Compares against the key's feature names ignoring case. The enum overload passes the
        /// member name, so Basic1Job would match a feature named basic1job. Any exception reading
        /// the features yields false.
        /// </summary>
        public bool FeatureEnabled(string featureName)
        {
            try
            {
                return _license.GetFeatures().Contains(featureName, StringComparer.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                //Exceptions can occur if the license file has been modified (tampering)
                return false;
            }
        }

        /// <summary>
        /// Returns an empty list when no key is loaded. For each feature, the name is converted to
        /// SerialNumberFeatures and then to its resource display text. A name that fails either
        /// conversion is added unchanged.
        /// </summary>
        public List<string> Features()
        {
            List<string> features = new List<string>();
            if (_license != null)
            {
                foreach (string featureName in _license.GetFeatures())
                {
                    try
                    {
                        string convertToString = ResourceEnumConverter.ConvertToString(Converter.ConvertTo<SerialNumberFeatures>(featureName));

                        features.Add(convertToString);

                    }
                    catch (Exception)
                    {
                        features.Add(featureName);
                    }
                }
            }
            return features;
        }


        /// <summary>
        /// A key already saved on disk is preferred. Otherwise a trial key is created and
        /// activated, but only when no stored registration has a serial number. If a serial is
        /// stored but no key is saved, nothing is activated and _license is left as it was before
        /// the restrictor is built.
        /// </summary>
        public void Initialise()
        {
            LicenseKey license;
            if (LicensingInfoProvider.TryLoadLicenseKey(_configurationServices, out license))
            {
                _license = license;
            }
            else
            {
                RegistrationInfo regInfo;
                if (!LicensingInfoProvider.TryLicenseInfo(_configurationServices, out regInfo) || String.IsNullOrWhiteSpace(regInfo.SerialNumber))
                {
                    // A trial key needs only the product and this machine's code. The key string
                    // it returns becomes the stored serial number.
                    CreateKeyResult result = Key.CreateTrialKey(trialAccessToken, new CreateTrialKeyModel()
                    {
                        ProductId = 21921,
                        MachineCode = MachineCodeProvider.GetMachineCode(1),
                        FriendlyName = Environment.MachineName
                    });

                    if (result == null || result.Result == ResultType.Error)
                    {
                        throw new PelrobexLicensingException("Something went wrong when creating the trial key - " + (result?.Message ?? "Unknown error"));
                    }
                    else
                    {
                        //Save trial serialnumber
                        if (regInfo == null)
                        {
                            // With no stored registration, a minimal record labelled as a trial
                            // user is created to hold the new serial.
                            regInfo = new RegistrationInfo() { Company = "Trial User" };
                        }

                        regInfo.SerialNumber = result.Key;
                        // The serial is saved before activation, so it stays on record even if the
                        // activation below throws.
                        LicensingInfoProvider.SaveLicenseData(regInfo, _configurationServices);
                    }

                    // Sign = true requests a signed key. The response key is saved and then
                    // reloaded from storage rather than used directly.
                    KeyInfoResult result2 = Key.Activate(accessToken, new ActivateModel()
                    {
                        ProductId = 21921,
                        Sign = true,
                        MachineCode = MachineCodeProvider.GetMachineCode(1),
                        Key = regInfo.SerialNumber,
                        Metadata = true,
                        FriendlyName = Environment.MachineName
                    });

                    if (result2 == null || result2.Result == ResultType.Error)
                    {
                        throw new PelrobexLicensingException("Something went wrong when activating/extending the license." + Environment.NewLine + result2?.Message);
                    }

                    LicensingInfoProvider.SaveLicenseKey(_configurationServices, result2.LicenseKey);

                    // Reloading confirms the saved key can be read back; if it cannot, the method
                    // throws.
                    if (LicensingInfoProvider.TryLoadLicenseKey(_configurationServices, out license))
                    {
                        _license = license;
                    }
                    else
                    {
                        throw new PelrobexLicensingException("Something went wrong when loading the license after activation.");
                    }

                    _license.CheckValid(); // Make sure its valid
                    _license.CheckExpired();
                }
            }

            try
            {
                _restrictor = new LicenseRestrictor(_license, this);
            }
            catch (Exception)
            {
                _restrictor = new LicenseRestrictor();
                throw;
            }
        }

        /// <summary>
        /// Check the server and re-activate the license, refreshing the license time.
        /// </summary>
        /// <exception cref="PelrobexLicensingException"/>
        public void ActivateRefresh(bool shouldRefresh)
        {
            // With a saved key, activation is sent for the stored serial number, or an empty key
            // if no registration info loads. The new signed key is saved for the next load, while
            // _license keeps the key read before the call.
            LicenseKey license;
            if (LicensingInfoProvider.TryLoadLicenseKey(_configurationServices, out license))
            {
                _license = license;

                KeyInfoResult result2 = Key.Activate(accessToken, new ActivateModel()
                {
                    ProductId = 21921,
                    Sign = true,
                    MachineCode = MachineCodeProvider.GetMachineCode(1),
                    Key = LicensingInfoProvider.TryLicenseInfo(_configurationServices, out RegistrationInfo regInfo) ? regInfo.SerialNumber : string.Empty,
                    Metadata = true,
                    FriendlyName = Environment.MachineName
                });

                if (result2 == null || result2.Result == ResultType.Error)
                {
                    throw new PelrobexLicensingException("Something went wrong when activating/extending the license." + Environment.NewLine + result2?.Message);
                }

                LicensingInfoProvider.SaveLicenseKey(_configurationServices, result2.LicenseKey);

                _license.CheckValid(); // Make sure its valid
            }
            else
            {
                // Without a saved key, a trial key is created only when no serial is stored.
                // Either the stored serial or the new one is then activated. Unlike Initialise, an
                // already registered serial is activated here.
                RegistrationInfo regInfo;
                if (!LicensingInfoProvider.TryLicenseInfo(_configurationServices, out regInfo) || string.IsNullOrWhiteSpace(regInfo.SerialNumber))
                {
                    CreateKeyResult result = Key.CreateTrialKey(accessToken, new CreateTrialKeyModel()
                    {
                        ProductId = 21921,
                        MachineCode = MachineCodeProvider.GetMachineCode(1),
                        FriendlyName = Environment.MachineName
                    });

                    if (result == null || result.Result == ResultType.Error)
                    {
                        throw new PelrobexLicensingException("Something went wrong when creating the trial key");
                    }
                    else
                    {
                        if (regInfo == null)
                        {
                            regInfo = new RegistrationInfo() { Company = "Trial User" };
                        }

                        regInfo.SerialNumber = result.Key;
                        LicensingInfoProvider.SaveLicenseData(regInfo, _configurationServices);
                    }
                }

                KeyInfoResult result2 = Key.Activate(accessToken, new ActivateModel()
                {
                    ProductId = 21921,
                    Sign = true,
                    MachineCode = MachineCodeProvider.GetMachineCode(1),
                    Key = regInfo.SerialNumber,
                    Metadata = true,
                    FriendlyName = Environment.MachineName
                });

                if (result2 == null || result2.Result == ResultType.Error)
                {
                    throw new PelrobexLicensingException("Something went wrong when activating/extending the license." + Environment.NewLine + result2?.Message);
                }

                LicensingInfoProvider.SaveLicenseKey(_configurationServices, result2.LicenseKey);
                // In this branch the server's key is used directly instead of being reloaded from
                // storage.
                _license = result2.LicenseKey;

                _license.CheckValid(); // Make sure its valid
            }
            _license.CheckExpired();

            // The restrictor is rebuilt from the current key. On failure an unrestricted instance
            // is kept and the exception rethrown.
            try
            {
                _restrictor = new LicenseRestrictor(_license, this);
            }
            catch (Exception)
            {
                _restrictor = new LicenseRestrictor();
                throw;
            }
        }

        /// <summary>
        /// End the use of a license by a machine by freeing up the license key to be used elsewhere.
        /// Once called, the license is not useable unless activated again.
        /// </summary>
        public void DeactivateLicense()
        {
            // The stored key is deleted whenever the server returns a result, whether it is
            // success or error. A null result leaves the key stored and returns without error.
            // Every exception, including the error thrown inside, surfaces wrapped in an
            // InvalidOperationException.
            try
            {
                BasicResult result = Key.Deactivate(accessToken, new DeactivateModel()
                {
                    ProductId = 21921,
                    MachineCode = MachineCodeProvider.GetMachineCode(1),
                    Key = _license.Key
                });

                if (result != null)
                {
                    LicensingInfoProvider.DeleteLicenseKey(_configurationServices);
                    if (result.Result == ResultType.Success)
                    {
                        return;
                    }
                    if (result.Result == ResultType.Error)
                    {
                        throw new InvalidOperationException("Error deactivating license: " + result.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException("Exception deactivating license.", ex);
            }
        }

        /// <summary>
        /// Fetches registration details for a serial number with a GET request that times out after
        /// 30 seconds. JSON properties of the response root are mapped onto a RegistrationInfo.
        /// Properties missing from the response become empty strings through GetValue.
        /// </summary>
        public static RegistrationInfo GetSerial(string serialNumber)
        {
            string url = $"https://licensing.example/api/SerialNumber/{serialNumber}{AZC.GetAzKey("0toWTTWh2l4poR093SE9Ic0JrA6jDzlPjRWRUHofuAjDpGo5yA4F2+buv5NwAorfRD+5R+dxZIWmHIogCqYLyy3rcplOAY7sO1h3AyAayEE=")}";

            ResettableStringHttpRequest request = new ResettableStringHttpRequest(url, Encoding.UTF8.WebName)
            {
                Method = "GET",
                UserAgent = GlobalResources.HTTP_HEADER_USER_AGENT_IE9,
                Timeout = 30000
            };

            // Only a WebException is translated here; other exceptions, such as those from parsing
            // the response, propagate unchanged.
            try
            {
                string response = request.GetResponse().Value;
                var responseJson = Pelrobex.Utils.Xml.JSONParser.GetToken(response, "/");

                RegistrationInfo reginfo = new RegistrationInfo()
                {
                    SerialNumber = GetValue(responseJson, "senu_serial"),
                    Company = GetValue(responseJson, "senu_Name"),
                    AddressOne = GetValue(responseJson, "senu_address1"),
                    AddressTwo = GetValue(responseJson, "senu_address2"),
                    City = GetValue(responseJson, "senu_city"),
                    County = GetValue(responseJson, "senu_state"),
                    PostCode = GetValue(responseJson, "senu_postcode"),
                    Country = GetValue(responseJson, "senu_country"),
                    PrimaryContact = GetValue(responseJson, "senu_contactname"),
                    ContactEmail = GetValue(responseJson, "senu_contactemail"),
                    ContactPhone = GetValue(responseJson, "senu_contactphone"),
                };

                return reginfo;
            }
            catch (WebException e)
            {
                // A 500 status gets its own message. Other HTTP errors include the response body,
                // and failures without an HTTP response include the exception message.
                string response = string.Empty;
                if (e.Response is HttpWebResponse httpWebResponse)
                {
                    if (httpWebResponse.StatusCode == HttpStatusCode.InternalServerError)
                    {
                        throw new LicenseRegistrationException(LicRsrc.LICENSE_GET_SERIAL_NUMBER_INTERAL_ERROR);
                    }
                    response = httpWebResponse.GetResponseString(Encoding.UTF8);
                }
                else
                {
                    response = e.Message;
                }
                throw new LicenseRegistrationException(string.Format(LicRsrc.LICENSE_GET_SERIAL_NUMBER_WEB_ERROR, Environment.NewLine, response));
            }
        }

        /// <summary>
        /// Checks shape only, not whether the key exists. Null or whitespace input returns false
        /// before KEY_FMT_REGEX is applied.
        /// </summary>
        public static bool IsValidFormat(string licenseKey)
        {
            if (string.IsNullOrWhiteSpace(licenseKey))
            {
                return false;
            }

            return Regex.IsMatch(licenseKey, KEY_FMT_REGEX);
        }

        private static string GetValue(JContainer node, string property)
        {
            // If the token found is not a JProperty, the as-cast yields null. A null value is
            // returned as an empty string.
            object val = JSONHelper.ValueFromProperty(JSONParser.GetToken(node, property) as JProperty);
            return val != null ? val.ToString() : string.Empty;
        }
    }
}
