using System;
using System.Globalization;
using Pelrobex.Resources;

namespace V4UpgradeChecker
{
    /// <summary>
    /// The engine assemblies the checker runs with.
    /// </summary>
    public static class AssemblyResolver
    {
        /// <summary>
        /// True when the engine reads version 4.0 job definitions, the version the rehash's upgrade step writes.
        /// </summary>
        public static bool IsMinimumVersion
        {
            get
            {
                return Convert.ToDouble(GlobalResources.XML_JOB_DEF_VERSION_CURRENT_VAL, CultureInfo.InvariantCulture) >=
                       Convert.ToDouble(GlobalResources.XML_JOB_DEF_VERSION_4_0_VAL, CultureInfo.InvariantCulture);
            }
        }
    }
}
