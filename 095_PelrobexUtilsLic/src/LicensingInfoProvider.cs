/*
 * Reads and writes two files in the configuration directory: an AES-encrypted, base64 license key
 * file loaded into an SKM LicenseKey, and a plain XML file of registration details mapped to
 * RegistrationInfo. Every member is static, and paths and file I/O go through the file system held
 * by the ConfigurationServices argument. Each save and load pair works only because both sides
 * share the same cipher arguments and key source, or the same XML element names. The load, save
 * and delete methods turn any failure inside them into LicenseFileException carrying the original
 * message. DeactivateLicense builds its own Windows services and calls the license server only
 * when a key file loads.
 */
using System;
using System.IO;
using System.Xml;

using SKM.V3;

using Pelrobex.Utils.Cryptography;
using Pelrobex.Utils.Services;
using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.Utils.Lic
{
    public class LicensingInfoProvider
    {
        #region private fields

        /// <summary>
        /// File name of the encrypted license key, joined to the configuration directory by
        /// LicenseFileLocation.
        /// </summary>
        private const string LICENSE_FILE = "reallicense";
        /// <summary>
        /// File name of the registration data; SaveLicenseData writes it as XML text, not binary.
        /// </summary>
        private const string LIC_INFO_FILE = "Realinfl.bin";
        private const string LIC_OUTER_NODE = "LicenseData";

        #endregion

        #region public constants

        /// <summary>
        /// Element names in the registration XML; each is written by SaveLicenseData and matched by
        /// the switch in TryLicenseInfo, so renaming one makes files saved earlier lose that field
        /// on load.
        /// </summary>
        public const string LIC_USERNAME = "username";
        public const string LIC_ORGANISATION = "organization";
        public const string LIC_SER_NO = "serialnumber";
        public const string ADDRESSONE = "addressone";
        public const string ADDRESSTWO = "addresstwo";
        public const string CITY = "city";
        public const string COUNTY = "county";
        public const string POST_CODE = "postcode";
        public const string COUNTRY = "country";
        public const string PHONE = "phone";
        public const string EMAIL = "email";
        public const string ADD_TO_MAILING_LIST = "addtomailinglist";

        #endregion

        #region Public Methods

        /// <summary>
        /// Full path of the registration file, built by combining the configuration directory with
        /// Realinfl.bin through the file system's Path.
        /// </summary>
        public static string DataFileLocation(ConfigurationServices configurationServices)
        {
            return configurationServices.FileSystem.Path.Combine(configurationServices.ConfigurationProvider.ConfigDirectory, LIC_INFO_FILE);
        }

        public static string LicenseFileLocation(ConfigurationServices configurationServices)
        {
            return configurationServices.FileSystem.Path.Combine(configurationServices.ConfigurationProvider.ConfigDirectory, LICENSE_FILE);
        }

        /// <summary>
        /// Returns false with a null key when the key file is absent; when it exists, any exception
        /// while reading, decrypting or loading it comes out as LicenseFileException rather than
        /// false.
        /// </summary>
        public static bool TryLoadLicenseKey(ConfigurationServices configurationServices, out LicenseKey licenseKey)
        {
            try
            {
                string licenseFileLocation = LicenseFileLocation(configurationServices);
                if (configurationServices.FileSystem.File.Exists(licenseFileLocation))
                {
                    string data = configurationServices.FileSystem.File.ReadAllText(licenseFileLocation);

                    // Reverses SaveLicenseKey, so these arguments and the key from AZC.RKeyPd()
                    // must match the ones used there or decryption fails.
                    string decryptedStr = CryptUtil.Decrypt("aes", 256, "base64", "ecb", "", AZC.RKeyPd(), data);

                    licenseKey = new LicenseKey();
                    // The decrypted text and the RSA public key XML go to LoadFromString, whose
                    // returned key replaces the empty instance created just above.
                    licenseKey = licenseKey.LoadFromString("<RSAKeyValue><Modulus>YOUR_RSA_PUBLIC_KEY_MODULUS</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>", decryptedStr);
                    return true;
                }

                licenseKey = null;
                return false;
            }
            catch (Exception exception)
            {
                // The newline and the inner exception's message are passed as the two format
                // arguments of the resource text.
                throw new LicenseFileException(string.Format(LicRsrc.LIC_FILE_LOAD_ERR, Environment.NewLine, exception.Message));
            }
        }

        /// <summary>
        /// Serialises the key, encrypts it with the same arguments TryLoadLicenseKey decrypts with,
        /// overwrites the file and leaves it marked Hidden and System.
        /// </summary>
        public static void SaveLicenseKey(ConfigurationServices configurationServices, LicenseKey licenseKey)
        {
            try
            {
                string licenseFileLocation = LicenseFileLocation(configurationServices);
                string s1 = licenseKey.SaveAsString();
                string data = CryptUtil.Encrypt("aes", 256, "base64", "ecb", "", AZC.RKeyPd(), s1);
                IFileSystem fileSystem = configurationServices.FileSystem;
                // The attributes are reset first because WriteAllText throws when it tries to
                // overwrite an existing Hidden file.
                TryRemoveLicenseAttributes(licenseFileLocation, fileSystem);

                fileSystem.File.WriteAllText(licenseFileLocation, data);

                // Reapplied after every write, so the next save again needs the reset above.
                fileSystem.File.SetAttributes(
                    licenseFileLocation, FileAttributes.Hidden | FileAttributes.System);
            }
            catch (Exception exception)
            {
                throw new LicenseFileException(string.Format(LicRsrc.LIC_FILE_SAVE_ERR, Environment.NewLine, exception.Message));
            }
        }

        /// <summary>
        /// Clears the attributes of the license file so it can be rewritten.
        /// </summary>
        /// <param name="licenseFileLocation"></param>
        /// <param name="fileSystem"></param>
        private static void TryRemoveLicenseAttributes(string licenseFileLocation, IFileSystem fileSystem)
        {
            // Any error, such as the file not existing on a first save, is swallowed so the write
            // that follows still runs.
            try
            {
                fileSystem.File.SetAttributes(licenseFileLocation, FileAttributes.Normal);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Frees this machine's licence key on the licence server (the uninstaller's step); an install that holds no
        /// key has nothing to deactivate.
        /// </summary>
        public static void DeactivateLicense()
        {
            // Builds Windows file system and configuration services directly, since this static
            // entry point takes no services argument.
            var configurationServices = new ConfigurationServices(new Pelrobex.Utils.FileSystem.Windows.FileSystem(), new Pelrobex.Utils.Windows.Implementation.WindowsConfigurationProvider());
            // The loaded key is discarded; the call only tests that a key file exists and loads,
            // and a load failure throws LicenseFileException out of this method before any server
            // call.
            if (TryLoadLicenseKey(configurationServices, out LicenseKey _))
            {
                new LicenseProvider(configurationServices).DeactivateLicense();
            }
        }

        /// <summary>
        /// A missing file is not an error; other I/O failures become LicenseFileException, and the
        /// registration file is left untouched.
        /// </summary>
        public static void DeleteLicenseKey(ConfigurationServices configurationServices)
        {
            try
            {
                string licenseFileLocation = LicenseFileLocation(configurationServices);
                if (configurationServices.FileSystem.File.Exists(licenseFileLocation))
                {
                    configurationServices.FileSystem.File.Delete(licenseFileLocation);
                }
            }
            catch (Exception exception)
            {
                throw new LicenseFileException(string.Format(LicRsrc.LIC_FILE_DELETE_ERR, Environment.NewLine, exception.Message));
            }
        }

        /// <summary>
        /// Returns false and null when the registration file is absent; otherwise parses it and
        /// returns true, with properties for missing elements left at RegistrationInfo's defaults.
        /// </summary>
        public static bool TryLicenseInfo(ConfigurationServices configurationServices, out RegistrationInfo licenseInfo)
        {
            try
            {
                string fileLocation = DataFileLocation(configurationServices);
                if (configurationServices.FileSystem.File.Exists(fileLocation))
                {
                    string fText = configurationServices.FileSystem.File.ReadAllText(fileLocation);

                    XmlDocument xDoc = new XmlDocument();
                    xDoc.LoadXml(fText);

                    RegistrationInfo info = new RegistrationInfo();
                    // Only direct children of the root are read; unknown element names fall
                    // through the switch and are ignored, and a name that repeats keeps its last
                    // value.
                    XmlNodeList nodes = xDoc.SelectNodes(LIC_OUTER_NODE + "/*");
                    foreach (XmlNode node in nodes)
                    {
                        switch (node.Name)
                        {
                            case LIC_SER_NO:
                                info.SerialNumber = node.InnerText;
                                break;
                            case LIC_ORGANISATION:
                                info.Company = node.InnerText;
                                break;
                            case ADDRESSONE:
                                info.AddressOne = node.InnerText;
                                break;
                            case ADDRESSTWO:
                                info.AddressTwo = node.InnerText;
                                break;
                            case CITY:
                                info.City = node.InnerText;
                                break;
                            case COUNTY:
                                info.County = node.InnerText;
                                break;
                            case POST_CODE:
                                info.PostCode = node.InnerText;
                                break;
                            case COUNTRY:
                                info.Country = node.InnerText;
                                break;
                            case LIC_USERNAME:
                                info.PrimaryContact = node.InnerText;
                                break;
                            case PHONE:
                                info.ContactPhone = node.InnerText;
                                break;
                            case EMAIL:
                                info.ContactEmail = node.InnerText;
                                break;
                            case ADD_TO_MAILING_LIST:
                                // Convert.ToBoolean accepts True or False in any case, trimmed;
                                // other text throws FormatException, which becomes
                                // LicenseFileException and fails the whole load.
                                info.RegisterMailList = Convert.ToBoolean(node.InnerText);
                                break;
                        }
                    }

                    licenseInfo = info;
                    return true;
                }
                else
                {
                    licenseInfo = null;
                    return false;
                }

            }
            catch (Exception exception)
            {
                throw new LicenseFileException(string.Format(LicRsrc.LIC_INFO_LOAD_ERR, Environment.NewLine, exception.Message));
            }
        }

        /// <summary>
        /// Writes every RegistrationInfo field as a child of LicenseData and overwrites the
        /// registration file; it returns true on success and throws LicenseFileException otherwise,
        /// so it never returns false.
        /// </summary>
        public static bool SaveLicenseData(RegistrationInfo info, ConfigurationServices configurationServices)
        {
            // Creates the element in the parent's owner document, sets its text through XmlHelper
            // and inserts it under the parent.
            void AppendChild(XmlNode parent, string name, string value)
            {
                XmlElement node = parent.OwnerDocument.CreateElement(name);
                XmlHelper.SetValueToNode(node, value, false);
                XmlHelper.InsertNode(node, parent);
            }

            XmlWriterSettings settings = new XmlWriterSettings
            {
                Indent = true,
                IndentChars = "\t",
                NewLineOnAttributes = true,
                CheckCharacters = true
            };

            try
            {
                XmlHelper sugarFile = new XmlHelper();
                XmlNode info1 = sugarFile.GenerateNode(LIC_OUTER_NODE);

                // Element order differs from the switch in TryLicenseInfo, which matches by name,
                // not position, so order does not matter.
                AppendChild(info1, LIC_ORGANISATION, info.Company);
                AppendChild(info1, LIC_SER_NO, info.SerialNumber);
                AppendChild(info1, ADDRESSONE, info.AddressOne);
                AppendChild(info1, ADDRESSTWO, info.AddressTwo);
                AppendChild(info1, CITY, info.City);
                AppendChild(info1, COUNTY, info.County);
                AppendChild(info1, POST_CODE, info.PostCode);
                AppendChild(info1, COUNTRY, info.Country);
                AppendChild(info1, LIC_USERNAME, info.PrimaryContact);
                AppendChild(info1, PHONE, info.ContactPhone);
                AppendChild(info1, EMAIL, info.ContactEmail);
                // bool.ToString gives True or False, which Convert.ToBoolean in TryLicenseInfo
                // parses back.
                AppendChild(info1, ADD_TO_MAILING_LIST, info.RegisterMailList.ToString());

                // Attaches the finished root to the helper's document, so the OuterXml written
                // below holds the whole tree.
                XmlHelper.InsertNode(info1, sugarFile.XmlDocument);

                // WriteAllText replaces any existing file in full with the serialised document.
                configurationServices.FileSystem.File.WriteAllText(DataFileLocation(configurationServices), sugarFile.XmlDocument.OuterXml);

                return true;
            }
            catch (Exception exception)
            {
                throw new LicenseFileException(string.Format(LicRsrc.LIC_INFO_SAVE_ERR, Environment.NewLine, exception.Message));
            }
        }

        #endregion
    }
}
