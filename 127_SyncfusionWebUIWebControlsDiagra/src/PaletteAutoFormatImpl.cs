/*
 * Maps the palette group bar's AutoFormat name to a style. The name's position in a list of
 * display names gives both the enum value and a stylesheet file name, and the enum value picks
 * which settings class to build. The built settings object is cached and rebuilt only when its
 * Name no longer matches the control's current AutoFormat. An unknown name falls back to BlueXP
 * for the settings and to a default stylesheet for the CSS link.
 */
using System;

using Syncfusion.Windows.Forms.Diagram;
using Syncfusion.Windows.Forms.Diagram.Controls;

using Syncfusion.Web.UI;
using Syncfusion.Web.UI.WebControls.Shared.Common;

namespace Syncfusion.Web.UI.WebControls.Diagram
{
    internal class PaletteAutoFormatImpl : AutoFormatImpl
    {
        /// <summary>
        /// Each value's number is its index into c_arrAutoFormats and c_arrAutoFormatCSSLinks, so
        /// all three must keep the same order and count when a style is added.
        /// </summary>
        internal enum PaletteAutoFormat
        {
            BlueXP  = 0,
            OliverXP,
            SilverXP,
            Gold_solid,
            Silver_solid,
            Office2007_LunaBlue,
            LucentBlue,
            WindowsClassic,
            Office2000,
            Office2007_Blue,
            Office2007_Black,
            Office2007_Silver,
            Office2010_Blue,
            Office2010_Black,
            Office2010_Silver
        }

        /// <summary>
        /// Display names matched against the control's AutoFormat string by exact, case-sensitive
        /// comparison; for example "Gold Solid" sits at index 3 and so maps to Gold_solid.
        /// </summary>
        private static readonly string[] c_arrAutoFormats = {"WindowsXP Blue",
                                                             "WindowsXP Olive",
                                                             "WindowsXP Silver",
                                                             "Gold Solid",
                                                             "Silver Solid",
                                                             "Office2007 Luna Blue",
                                                             "Lucent Blue",
                                                             "Windows Classic",
                                                             "Office2000",
                                                             "Office2007 Blue",
                                                             "Office2007 Black",
                                                             "Office2007 Silver",
                                                             "Office2010 Blue",
                                                             "Office2010 Black",
                                                             "Office2010 Silver"};

        /// <summary>
        /// Stylesheet names parallel to c_arrAutoFormats; index 3, "Gold Solid", yields
        /// "palettegroupbar_gold_solid.css".
        /// </summary>
        private static readonly string[] c_arrAutoFormatCSSLinks = {"palettegroupbar_bluexp.css",
                                                                       "palettegroupbar_oliverxp.css",
                                                                       "palettegroupbar_silverxp.css",
                                                                       "palettegroupbar_gold_solid.css",
                                                                       "palettegroupbar_silver_solid.css",
                                                                       "palettegroupbar_lunablue.css",
                                                                       "palettegroupbar_lucentblue.css",
                                                                       "palettegroupbar_windowsclassic.css",
                                                                       "palettegroupbar_office2000.css",
                                                                       "palettegroupbar_Office2007Blue.css",
                                                                       "palettegroupbar_Office2007Black.css",
                                                                       "palettegroupbar_Office2007Silver.css",
                                                                   "palettegroupbar_Office2010Blue.css",
                                                                   "palettegroupbar_Office2010Black.css",
                                                                   "palettegroupbar_Office2010Silver.css"};

        /// <summary>
        /// Cached settings object, null until CurrentAutoFormat is first read.
        /// </summary>
        private PaletteAutoFormatSettingBase m_tvafCurrentAutoFormat;

        public PaletteAutoFormatImpl(IAutoFormat iHost) : base (iHost)
        {
        }

        /// <summary>
        /// Each read builds or reuses the settings object for the current AutoFormat, so a changed
        /// AutoFormat takes effect on the next access.
        /// </summary>
        public PaletteAutoFormatSettingBase CurrentAutoFormat
        {
            get { return GetCurrentAutoFormat(); }
        }

        /// <summary>
        /// Recomputed from the AutoFormat string on every read, with no caching.
        /// </summary>
        public PaletteAutoFormat PaletteGropBarAutoFormat
        {
            get { return GetAutoFormat(); }
        }

        /// <summary>
        /// Null when the host control is not a PaletteGroupBar; GetCurrentAutoFormat reads
        /// AutoFormat through this property.
        /// </summary>
        public PaletteGroupBar PaletteGroupBar
        {
            get { return AutoFormatControl as PaletteGroupBar; }
        }

        /// <summary>
        /// The static array itself, in enum order.
        /// </summary>
        public string[] AutoFormats
        {
            get
            {
                return c_arrAutoFormats;
            }
        }

        public string[] AutoFormatCSSLinks
        {
            get
            {
                return c_arrAutoFormatCSSLinks;
            }
        }

        /// <summary>
        /// Unlike GetAutoFormat, an unmatched name, including null or a name differing only in
        /// case, gives "palettegroupbar_default.css" rather than the BlueXP stylesheet.
        /// </summary>
        public string GetAutoFormatCSSLink(string sAutoFormat)
        {
            string sResult = "palettegroupbar_default.css";
            int nIndex = Array.IndexOf(AutoFormats, sAutoFormat);
            if (nIndex != -1)
                sResult = c_arrAutoFormatCSSLinks[nIndex];
            return sResult;
        }

        /// <summary>
        /// Turns the list position of the host's AutoFormat into the enum value; for example
        /// "Office2010 Black" at index 13 gives Office2010_Black, while "office2010 black" finds no
        /// match and gives BlueXP.
        /// </summary>
        private PaletteAutoFormat GetAutoFormat()
        {
            string sAutoFormat = this.AutoFormatControl.AutoFormat;
            // BlueXP is the result for any name not in the list.
            PaletteAutoFormat eAutoFormat = PaletteAutoFormat.BlueXP;

            int index = Array.IndexOf(AutoFormats, sAutoFormat);
            // The cast stays in range because the index is below the array length, and the array
            // and the enum both have fifteen entries.
            if (index != -1)
                eAutoFormat = (PaletteAutoFormat)index;

            return eAutoFormat;
        }

        private PaletteAutoFormatSettingBase GetCurrentAutoFormat()
        {
            // Rebuild when nothing is cached or when the cached settings' Name differs from the
            // control's AutoFormat; otherwise the same instance is returned across calls.
            if (m_tvafCurrentAutoFormat == null || m_tvafCurrentAutoFormat.Name != PaletteGroupBar.AutoFormat)
            {
                PaletteAutoFormat eAutoFormat = GetAutoFormat();
                // Every enum value has a case here, and each case creates a new settings object
                // bound to the same host control.
                switch (eAutoFormat)
                {
                    case PaletteAutoFormat.BlueXP:
                        m_tvafCurrentAutoFormat = new PaletteAutoFormatSetting_BlueXP(this.AutoFormatControl);
                        break;

                    case PaletteAutoFormat.OliverXP:
                        m_tvafCurrentAutoFormat = new PaletteAutoFormatSetting_OliverXP(this.AutoFormatControl);
                        break;

                    case PaletteAutoFormat.SilverXP:
                        m_tvafCurrentAutoFormat = new PaletteAutoFormatSetting_SilverXP(this.AutoFormatControl);
                        break;

                    case PaletteAutoFormat.Gold_solid:
                        m_tvafCurrentAutoFormat = new PaletteAutoFormatSetting_GoldSolid(this.AutoFormatControl);
                        break;

                    case PaletteAutoFormat.LucentBlue:
                        m_tvafCurrentAutoFormat = new PaletteAutoFormatSetting_LucentBlue(this.AutoFormatControl);
                        break;

                    case PaletteAutoFormat.Office2000:
                        m_tvafCurrentAutoFormat = new PaletteAutoFormatSetting_Office2000(this.AutoFormatControl);
                        break;

                    case PaletteAutoFormat.Office2007_LunaBlue:
                        m_tvafCurrentAutoFormat = new PaletteAutoFormatSetting_Office2007LunaBlue(this.AutoFormatControl);
                        break;

                    case PaletteAutoFormat.Silver_solid:
                        m_tvafCurrentAutoFormat = new PaletteAutoFormatSetting_SilverSolid(this.AutoFormatControl);
                        break;

                    case PaletteAutoFormat.WindowsClassic:
                        m_tvafCurrentAutoFormat = new PaletteAutoFormatSetting_WindowsClassic(this.AutoFormatControl);
                        break;

                    case PaletteAutoFormat.Office2007_Blue:
                        m_tvafCurrentAutoFormat = new PaletteAutoFormatSetting_Office2007Blue(this.AutoFormatControl);
                        break;

                    case PaletteAutoFormat.Office2007_Black:
                        m_tvafCurrentAutoFormat = new PaletteAutoFormatSetting_Office2007Black(this.AutoFormatControl);
                        break;

                    case PaletteAutoFormat.Office2007_Silver:
                        m_tvafCurrentAutoFormat = new PaletteAutoFormatSetting_Office2007Silver(this.AutoFormatControl);
                        break;

                    case PaletteAutoFormat.Office2010_Blue:
                        m_tvafCurrentAutoFormat = new PaletteAutoFormatSetting_Office2010Blue(this.AutoFormatControl);
                        break;

                    case PaletteAutoFormat.Office2010_Black:
                        m_tvafCurrentAutoFormat = new PaletteAutoFormatSetting_Office2010Black(this.AutoFormatControl);
                        break;

                    case PaletteAutoFormat.Office2010_Silver:
                        m_tvafCurrentAutoFormat = new PaletteAutoFormatSetting_Office2010Silver(this.AutoFormatControl);
                        break;
                }
            }

            return m_tvafCurrentAutoFormat;
        }
    }
}
