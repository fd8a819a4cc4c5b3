using System;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using Pelrobex.JobDefinition;
using Pelrobex.Utils;
using Pelrobex.Utils.Lic;
using Err = Pelrobex.Utils.ExceptionExtensions;

namespace Pelrobex.Data.Transform
{

    /// <summary>
    /// Wraps the licence: loads it, checks its flag checksum, and checks job hashes.
    /// </summary>
    internal class LicWrp
    {
        private long _instance = 0;
        private bool _expired = false;

        private IIManLic _lic;
        /// <summary>
        /// the constructor initializes the license and validates the number of flags that are set to true. This should equal bits 123 -127
        /// </summary>
        /// <param name="instance"></param>
        public LicWrp(JobDefinitionLoader jobDefinitionLoader, long instance)
        {
            try
            {
                this._instance = instance;
                this._lic = new IManLic();
                // Runs the async initialise synchronously so the constructor finishes with the
                // licence fully loaded.
                Utils.AsyncUtils.AsyncHelpers.RunSync(async () => await _lic.Initialise(jobDefinitionLoader));
                CheckSumValid(this.Flags);
                Err.Check<LicenseException>(string.IsNullOrEmpty(this._lic.Error()), "An error occured whilst validating the license.{0}{1}", Environment.NewLine, this._lic.Error());
            }
            catch (Exception)
            {
                // Reads the expiry flag before rethrowing; this can throw again if the licence
                // never initialised.
                this._expired = this.Flags[73];
                throw;
            }

        }
        /// <summary>
        /// provides access to the license flags that represent on/off for functionality in the plugin
        /// </summary>
        public bool[] Flags
        {
            get
            {
                // Every read re-runs the checksum, so a changed flag set fails on next access.
                Err.Check<LicenseException>(this._lic != null, "License isn't initialised");             
                var result = this._lic.Flags();
                CheckSumValid(result);
                return result;
            }
        }
        // validates the whole license, this doesn't check its expired the other checks have beena added as security by obfuscation
        private bool CheckSumValid(bool[] flags)
        {
            Err.Check<LicenseException>(this._lic != null, "License isn't initialised");
            var set_bits = 0;
            var power = 1;
            var total = 0;

            for (var i = 0; i < 122; i++)
            {
                if (flags[i])
                {
                    set_bits++;
                }
            }
            for (var i = 123; i <= 127; i++)
            {
                if (flags[i])
                {
                    total += power;
                }
                power *= 2;
            }

            Err.Check<LicenseException>(total == set_bits, "Invalid license.");

            return true;
        }
        /// <summary>
        /// validates the job. Currently this is done with a hash check
        /// </summary>
        /// <param name="jobDef"></param>
        public void ValJob(JobDefinition.JobDefinition jobDef)
        {
            // Stays 0 when none of the tested flags are set.
            int hashKey = 0;
            if (this._expired)
            {
                // we don't care about the license after its expired.
                return;
            }
            var result = this._lic.VRes(jobDef.GetXmlNode().OuterXml);
            var flags = this.Flags;
            // The hash is only checked when the instance number is a multiple of 5.
            if (_instance % 5 == 0)
            {
                if (flags[9])
                {
                    hashKey = 1;
                }
                if (flags[8])
                {
                    hashKey = 2;
                }
                if (flags[7])
                {
                    hashKey = 3;
                }
                // Later checks overwrite earlier ones, so flag 25 takes precedence, then 7, 8, 9.
                if (flags[25])
                {
                    hashKey = 8;
                }

                // HMAC-SHA1 keyed with the licence number over the UTF-16 key digits must equal
                // the Base64 result that VRes gives for the job XML.
                Err.Check<LicenseException>(Convert.ToBase64String(new HMACSHA1() { Key = System.Text.Encoding.Unicode.GetBytes(this._lic.Number()) }.ComputeHash(System.Text.Encoding.Unicode.GetBytes(hashKey.ToString()))) == result, "Hash Validation for Job Failed.");
            }
        }

    }
    /// <summary>
    /// Raised when the licence cannot be initialised, fails its checksum or fails job hash
    /// validation.
    /// </summary>
    [Serializable]
    internal class LicenseException : Exception
    {
        public LicenseException(string message) : base(message)
        {
        }

        public LicenseException(string message, Exception inner) : base(message, inner)
        {
        }

        protected LicenseException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
