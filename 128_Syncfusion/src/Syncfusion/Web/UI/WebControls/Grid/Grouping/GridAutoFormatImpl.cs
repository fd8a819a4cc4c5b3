/*
 * Maps a grid's selected auto-format name to a skin setting object, a stylesheet file name and the
 * list of skins offered at design time. The name array, the stylesheet array and the
 * GridAutoFormat enum are tied together by position, so one index picks a name, its stylesheet and
 * its enum value. GetAutoFormat turns the control's current name into that index.
 * GetCurrentAutoFormat then uses the enum value to build and cache one of three setting classes.
 * GetDesignerAutoFormats builds one designer entry for each name returned by GetAutoFormats.
 */
namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
    using System;
	using System.Web;
	using Syncfusion.Windows.Forms.Grid;
	using Syncfusion.Windows.Forms.Tools;
	using Syncfusion.Web.UI.WebControls.Shared.Common;
	using System.Web.UI.Design;
	using Syncfusion.Web.UI.WebControls.Shared.Common.Designers;

	#region GridAutoFormatImpl

    internal class GridAutoFormatImpl : AutoFormatImpl
    {
		#region Fields
		
		/// <summary>
		/// Display names of the skins; entry i must match entry i of c_arrAutoFormatCSSLinks and
		/// enum value i, for example "Vista" at index 4 pairs with "vista.css" and
		/// GridAutoFormat.Vista = 4.
		/// </summary>
		private static readonly string[] c_arrAutoFormats = new string[] {
			"Office 2003 Blue", 
			"Office 2003 Olive",
			"Office 2003 Silver", 
            "Monochrome", 
			"Vista",
			"Chrome",
			"Office 2007 Blue",
			"Office 2007 Silver",
			"Office 2007 Black",
			"MAC",
            "VS 2008",
			"WM Player",
			"Green",
			"Orange",
			"Navy Blue",
			"Dark Khaki",
			"Black",
			"Ivory",
			"Dark Yellow Green",
			"Sandy Brown"
			};
		/// <summary>
		/// Stylesheet file names, read only by the index found in c_arrAutoFormats, so adding or
		/// reordering a skin means changing both arrays and the enum together.
		/// </summary>
		private static readonly string[] c_arrAutoFormatCSSLinks = new string[] {
			"blue_2003.css",
			"olive_2003.css",
			"silver_2003.css",
            "monochrome.css", 
			"vista.css",
			"chrome.css",
			"office2007_blue.css",
			"office2007_silver.css",
			"office2007_black.css",
			"mac.css",
            "VS2008.css",
			"wmplayer.css",
			"green.css",
			"orange.css",
			"navy_blue.css",
			"dark_khaki.css",
			"black.css",
			"ivory.css",
			"dark_yellow_green.css",
			"sandy_brown.css"
			};

		/// <summary>
		/// Cached setting object for the current skin, null until GetCurrentAutoFormat first runs
		/// and replaced whenever the control's AutoFormat name no longer matches its Name.
		/// </summary>
		private GridAutoFormatSettingBase m_mafCurrentAutoFormat;

        /// <summary>
        /// Each value equals the position of its skin in c_arrAutoFormats, which lets GetAutoFormat
        /// cast an array index straight to this enum.
        /// </summary>
        internal enum GridAutoFormat
		{
			BlueOffice2003 = 0,
			OliveOffice2003 = 1,
			SilverOffice2003 = 2,
			Monochrome = 3,
			Vista = 4,
			Chrome = 5,
			Office2007Blue = 6,
			Office2007Silver = 7,
			Office2007Black = 8,
			MAC = 9,
            VS2008 = 10,
			WMPlayer = 11,
			Green = 12,
			Orange = 13,
			NavyBlue = 14,
			DarkKhaki = 15,
			Black = 16,
			Ivory = 17,
			DarkYellowGreen = 18,
			SandyBrown = 19
		}
		#endregion Fields

		#region Constructors
		
		public GridAutoFormatImpl(IAutoFormat iHost) : base(iHost)
		{
		}
		#endregion Constructors

		#region Properties
		/// <summary>
		/// Gets AutoFormat 
		/// </summary>
		public GridAutoFormat AutoFormat 
		{
			get { return GetAutoFormat(); }
		}

		public GridGroupingControl GridControl
        {
			// Null when the host control is not a GridGroupingControl, because of the "as" cast.
			get { return AutoFormatControl as GridGroupingControl; }
		}

		/// <summary>
		/// Gets AutoFormats
		/// </summary>
		public string[] AutoFormats 
		{
			get { return c_arrAutoFormats; }
		}

		/// <summary>
		/// Gets AutoFormatCSSLinks.
		/// </summary>
		public string[] AutoFormatCSSLinks 
		{
			get { return c_arrAutoFormatCSSLinks; }
		}

		#endregion Properties

		#region Methods
		
		/// <summary>
		/// Returns the stylesheet file paired with a display name, or an empty string when the name
		/// is not in the list; for example "Office 2007 Black" gives index 8 and so
		/// "office2007_black.css".
		/// </summary>
		public string GetAutoFormatCSSLink(string sAutoFormat)
		{
			string strUrl = string.Empty;

			int index = Array.IndexOf(this.AutoFormats, sAutoFormat);
			if (index != -1)
			{
				strUrl = c_arrAutoFormatCSSLinks[index];
			}

			return strUrl;
		}

		public DesignerAutoFormatCollection GetDesignerAutoFormats()
		{
			DesignerAutoFormatCollection collDesignerAutoFormats = new DesignerAutoFormatCollection();
			string[] arrStyles = GetAutoFormats(AutoFormatControl);
			for (int i = 0; i < arrStyles.Length; i++)
			{
				string strAutoFormatName = arrStyles[i];
				// The same list entry is passed as both the display name and the lookup key for
				// the control's stylesheet URL.
				CommonDesignerAutoFormat autoFormat = CreateAutoFormat(strAutoFormatName, arrStyles[i]);
				collDesignerAutoFormats.Add(autoFormat);
			}
			return collDesignerAutoFormats;
		}

		private CommonDesignerAutoFormat CreateAutoFormat(string sName, string sCssLink)
		{
			string sCssUrl = AutoFormatControl.GetAutoFormatCSSLink(sCssLink);
			return new CommonDesignerAutoFormat(sName, sCssUrl);
		}

        /// <summary>
        /// Names that are not in the list, including null, fall back to BlueOffice2003; for example
        /// "Chrome" is found at index 5 and becomes GridAutoFormat.Chrome.
        /// </summary>
        private GridAutoFormat GetAutoFormat()
		{
			string strAutoFormat = AutoFormatControl.AutoFormat;
			GridAutoFormat result = GridAutoFormat.BlueOffice2003;
			int nIndex = Array.IndexOf(this.AutoFormats, strAutoFormat);
			if (nIndex != -1) result = (GridAutoFormat)nIndex;
			return result;
		}

		internal GridAutoFormatSettingBase GetCurrentAutoFormat()
		{
			// A new setting object is built only when none is cached or the cached one's Name
			// differs from the control's current AutoFormat, so repeated calls with an unchanged
			// skin return the same instance.
			if(m_mafCurrentAutoFormat == null || m_mafCurrentAutoFormat.Name != GridControl.AutoFormat)
			{
				GridAutoFormat gridAutoFormat = GetAutoFormat();
				// Every enum value has a case, so after this switch the cache holds a Simple,
				// Advanced or Vista setting object.
				switch (gridAutoFormat)
				{
					case GridAutoFormat.BlueOffice2003 :
					case GridAutoFormat.OliveOffice2003 :
					case GridAutoFormat.SilverOffice2003 :
						m_mafCurrentAutoFormat = new GridAutoFormatSetting_Simple(this.AutoFormatControl);
						break;

					case GridAutoFormat.Monochrome :
					case GridAutoFormat.Green :
					case GridAutoFormat.Orange :
					case GridAutoFormat.NavyBlue :
					case GridAutoFormat.DarkKhaki :
					case GridAutoFormat.Black :
					case GridAutoFormat.Ivory :
					case GridAutoFormat.DarkYellowGreen :
					case GridAutoFormat.SandyBrown :
						m_mafCurrentAutoFormat = new GridAutoFormatSetting_Advanced(this.AutoFormatControl);
						break;

                    case GridAutoFormat.Vista:
                    case GridAutoFormat.Chrome:
                    case GridAutoFormat.Office2007Blue:
                    case GridAutoFormat.Office2007Silver:
                    case GridAutoFormat.Office2007Black:
                    case GridAutoFormat.MAC:
                    case GridAutoFormat.VS2008:
					case GridAutoFormat.WMPlayer:
						m_mafCurrentAutoFormat = new GridAutoFormatSetting_Vista(this.AutoFormatControl);
						break;
				}
			}

			return m_mafCurrentAutoFormat;
		}
		#endregion Methods
	}
	#endregion GridAutoFormatImpl
}
