/*
 * Holds one shared, lazily filled cache of settings for the current CRM system, its base currency
 * and version. Initialise must be called first with the system id, and it clears the cached values
 * when the id changes. Each value is fetched on first access from the Custom_SysParams table
 * through SageCRMLookup, then parsed. Any lookup or parse failure surfaces as
 * SageSettingException.
 */
using System;
using System.Linq;
using Pelrobex.Utils.DTO;
using Pelrobex.Utils;

namespace Pelrobex.Connectors.SageCRM
{
    internal class SystemSettings
    {
        private const string SETTING_VERSION = "Version";
        private const string SETTING_CURRENCY = "BaseCurrency";


        private static SystemSettings _instance;

        /// <summary>
        /// Zero means "not yet loaded" for both cached values, so Initialise resets them to zero.
        /// </summary>
        private int _baseCurrency = 0;
        private string _sageCRMsystemId;
        // Check version of Sage CRM to ascertain available features - new Webservice interface changed some names
        // need to look them up programmatically
        private SageCRMVersion _version = 0;


        // Accessor for base currency from Sage settings
        public int BaseCurrency
        {
            get
            {
                // A stored currency of 0 is not cached, so it is looked up again on every access.
                if (_baseCurrency == 0)
                {
                    string errMsg = LookupSetting(SETTING_CURRENCY);
                   
                    // Convert currency to int
                    try
                    {
                        // The raw setting text is kept in errMsg so that a failed conversion can
                        // report it.
                        _baseCurrency = Converter.ConvertTo<int>(errMsg);
                    }
                    catch (Exception)
                    {
                        throw new SageSettingException(String.Format(SageCRMRsrc.SETTING_INVALID, SETTING_CURRENCY, errMsg));
                    }
                }
                return _baseCurrency;
            }
        }

        // Accessor for Sage version
        public SageCRMVersion Version
        {
            get
            {
                if (_version == 0)
                {
                    string versionString = LookupSetting(SETTING_VERSION);
                    // Only the first three characters decide the version. For example, "7.0.3"
                    // gives "7.0" and Version70, while "7.2b" gives "7.2" and falls to Version71.
                    if (versionString.Length >= 3)
                    {
                        string versionPrefix = versionString.Substring(0, 3);
                        switch (versionPrefix)
                        {
                            case "7.0":
                                _version = SageCRMVersion.Version70;
                                break;
                            default:
                                // Any prefix other than "7.0" is treated as Version71.
                                _version = SageCRMVersion.Version71;
                                break;
                        }
                    }
                    else
                    {
                        // Text shorter than three characters, such as "7", cannot be classified
                        // and is rejected.
                        throw new SageSettingException(String.Format(SageCRMRsrc.SETTING_INVALID, SETTING_VERSION, versionString));
                    }
                }
                return _version;
            }
        }


        public static SystemSettings Instance
        {
            get
            {
                // The instance is created on first access and shared for the life of the process.
                if (_instance == null)
                {
                    _instance = new SystemSettings();
                }
                return _instance;
            }
        }


        /// <summary>
        /// Called from the m/d extender when its connector settings change to inform us of a new system
        /// </summary>
        /// <param name="systemId"></param>
        public void Initialise(string systemId)
        {
            // When the id is the same, the cached values survive, so repeat calls cost no lookups.
            if (_sageCRMsystemId != systemId)
            {
                _baseCurrency = 0;
                _version = 0;
            }
            _sageCRMsystemId = systemId;
        }


        //for things like currency and version
        private string LookupSetting(string settingId)
        {
            try
            {
                SageCRMLookup setting = new SageCRMLookup();
                // Matches Parm_name against the quoted setting id and returns its Parm_value.
                return (setting.Lookup(_sageCRMsystemId, "Custom_SysParams", new string[] { "Parm_name" }, new string[] { WrapString(settingId) }, "Parm_value", true));
            }
            catch (SageCRMImportException)
            {
                // The lookup failure is rethrown as a settings error naming the missing setting.
                throw new SageSettingException(String.Format(SageCRMRsrc.SETTING_MISSING, settingId));
            }
        }

        private string WrapString(string setting)
        {
            // Wraps the id in single quotes for the lookup criteria, e.g. Version becomes
            // 'Version'.
            return ("\'" + setting + "\'");
        }
    }
}
