// Stand-in for SKM.V3.ExtensionMethods (Cryptolens.Licensing, not served): checks on a key held locally,
// chained: each returns the key when it passes and null when it fails (or is given null).
using System;

namespace SKM.V3
{
    public static class ExtensionMethods
    {
        public static bool IsValid(this LicenseKey licenseKey)
        {
            return licenseKey != null;
        }

        /// <summary>Feature numbers 1 to 8 are the key's F1 to F8.</summary>
        public static LicenseKey HasFeature(this LicenseKey licenseKey, int feature)
        {
            return licenseKey != null && Feature(licenseKey, feature) ? licenseKey : null;
        }

        public static LicenseKey HasNotFeature(this LicenseKey licenseKey, int feature)
        {
            return licenseKey != null && !Feature(licenseKey, feature) ? licenseKey : null;
        }

        public static LicenseKey HasNotExpired(this LicenseKey licenseKey)
        {
            return licenseKey != null && licenseKey.Expires >= DateTime.Now ? licenseKey : null;
        }

        private static bool Feature(LicenseKey key, int feature)
        {
            switch (feature)
            {
                case 1: return key.F1;
                case 2: return key.F2;
                case 3: return key.F3;
                case 4: return key.F4;
                case 5: return key.F5;
                case 6: return key.F6;
                case 7: return key.F7;
                case 8: return key.F8;
                default: return false;
            }
        }
    }
}
