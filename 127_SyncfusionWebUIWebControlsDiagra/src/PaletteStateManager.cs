using System.Collections.Generic;
using System.Collections;
using System.Web.UI;

namespace Syncfusion.Web.UI.WebControls.Diagram
{
    /// <summary>
    /// For internal purposes only. 
    /// It is used to save and restore the palette group bar state in DiagramControl.
    /// </summary>
    [Syncfusion.Documentation.DocumentationExcludeAttribute()]
    public static class PaletteStateManager
    {
        /// <summary>
        /// Shared by every request in the application domain and created on first access.
        /// </summary>
        static IDictionary<string, PaletteItemCollection> paletteStateCollection;

        /// <summary>
        /// Gets the palette collections stored by their palettes ID.
        /// </summary>
        public static IDictionary<string, PaletteItemCollection> PaletteStateCollection
        {
            get
            {
                if (paletteStateCollection == null)
                {
                    paletteStateCollection = new Dictionary<string, PaletteItemCollection>();
                }
                return paletteStateCollection;
            }
        }

        
        /// <summary>
        /// The mode is a single static flag, so switching it affects every page and handler in the
        /// application domain.
        /// </summary>
        private static bool m_bSharePointMode = false;

        /// <summary>
        /// Gets or sets whether to enable SharePointMode
        /// </summary>
        public static bool SharePointMode
        {
            get
            {
                return m_bSharePointMode;
            }
            set
            {
                // The flag is stored only when it differs from the current value.
                if (m_bSharePointMode != value)
                {
                    m_bSharePointMode = value;
                }
            }
        }

        /// <summary>
        /// Saves Palette states into the specified location.
        /// </summary>
        /// <param name="pGroupBar"></param>
        public static  void SavePaletteState(PaletteGroupBar pGroupBar)
        {
            // Palettes are stored under PalettesID, so the image handler must be given the same ID
            // to find them again.
            SaveToTempStorage(pGroupBar.Page, pGroupBar.PalettesID, pGroupBar.Palettes);
        }

        /// <summary>
        /// Loads Palette states from the specified location.
        /// </summary>
        /// <param name="pGroupBar"></param>
        public static void LoadPaletteState(PaletteGroupBar pGroupBar)
        {
            // The stored object must be a PaletteItemCollection or null; any other type throws
            // InvalidCastException.
            pGroupBar.LoadPalettesFromViewState((PaletteItemCollection)LoadFromTempStorage(pGroupBar.Page, pGroupBar.PalettesID));

        }

        /// <summary>
        /// Loads palettes from the temporary storage of the current request.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="key"></param>
        /// <returns>The loaded Palette in object format.</returns>
        static object LoadFromTempStorage( global::System.Web.HttpContext context, string key)
        {
            // This overload takes a request context instead of a page, which serves callers that
            // have no page.
            return TempStorageManager.LoadFromTempStorage(context, key);
        }

        /// <summary>
        /// Loads palettes from the temporary storage of the hosting page.
        /// </summary>
        /// <param name="hostPage">The hosting page of the user control.</param>
        /// <param name="key">The unique key for loading the Palette.</param>
        /// <returns>The loaded Palette in object format.</returns>
        static object LoadFromTempStorage(Page hostPage, string key)
        {
            return TempStorageManager.LoadFromTempStorage(hostPage, key);
        }
        

        /// <summary>
        /// Saves Palette to the specified hostPage
        /// </summary>
        /// <param name="hostPage">The hosting page of the user control.</param>
        /// <param name="key">The unique key to save Palette.</param>
        /// <param name="palettes">Palettes to be saved.</param> 
        static void SaveToTempStorage(Page hostPage, string key, object palettes)
        {
            TempStorageManager.SaveToTempStorage(hostPage, key,palettes);
        }

        /// <summary>
        /// Get palette collection.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="palettesID"></param>
        /// <returns></returns>
        public static PaletteItemCollection LoadPalettesState(global::System.Web.HttpContext context,string palettesID)
        {
            // load from temp storage
            return (PaletteItemCollection)LoadFromTempStorage(context, palettesID);
        }
    }

}
