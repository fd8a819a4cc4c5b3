using Syncfusion.Web.UI.WebControls.Shared.Common;

namespace Syncfusion.Web.UI.WebControls.Diagram
{
	/// <summary>
	/// class	OverviewWebResourceManager
	/// </summary>
	internal class OverviewWebResourceManager : WebResourceManager
	{
		/////////////////////////////////////////////////////////////////////////////////
		// Constants
		/////////////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Default root of the script resources.
		/// </summary>
		private const string c_sDefaultScriptResourceRoot = "Syncfusion.Web.UI.WebControls.Diagram.Scripts";

		/// <summary>
		/// Default root of the image resources.
		/// </summary>
		private const string c_sDefaultImageResourceRoot = "Syncfusion.Web.UI.WebControls.Diagram.Images";

		/// <summary>
		/// Default root of the CSS resources.
		/// </summary>
		private const string c_sDefaultCSSResourceRoot = "Syncfusion.Web.UI.WebControls.Diagram.CSS";

		/////////////////////////////////////////////////////////////////////////////////
		// Constructors / Destructors	
		/////////////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Creates a new instance of the <see cref="OverviewWebResourceManager"/> class.
		/// </summary>
		/// <param name="overview">Overview control instance</param>
		public OverviewWebResourceManager( OverviewWebControl overview ) : base( overview ) 
		{
			// Resources are looked up in the assembly of this type, so the roots below must name
			// manifest resources compiled into that assembly.
			SetResourceAssemblyType( EResourceScope.Global, GetType() );
			// All three roots use global scope, matching the scope used when the image paths are
			// registered.
			SetResourceRoot( EResourceFileType.Script, EResourceScope.Global, c_sDefaultScriptResourceRoot );
			SetResourceRoot( EResourceFileType.Image, EResourceScope.Global, c_sDefaultImageResourceRoot );
			SetResourceRoot( EResourceFileType.CSS, EResourceScope.Global, c_sDefaultCSSResourceRoot );
		}

		#region Protected Methods
		/// <summary>
		/// Sets the resource image data.
		/// </summary>
		/// <param name="asCommonImages">The string array of image file paths</param>
		public void SetResourceImageData( string[] asCommonImages )
		{
            HTMLKeyValuePairsStorage goResrcImgPathsData = new HTMLKeyValuePairsStorage();
			// A null array throws here. An empty array installs empty image storage.
			for ( int i = 0, iSize = asCommonImages.Length; i < iSize; ++i )
			{
				// Each path is a key with no value. A path listed twice is handed to the storage
				// as a second Add.
				goResrcImgPathsData.Add( asCommonImages[i], null, EResourceScope.Global );
			}
			// Replaces any image storage set before, so callers must pass the full list each time.
			SetStorageByType( EResourceFileType.Image, goResrcImgPathsData );
		}

		/// <summary>
		/// Registers the script files for client side.
		/// </summary>
		public void RegisterScriptSet()
		{
			// The overview adds its own script, construction and callback scripts to the defaults.
			// Dropping CallbackJS or ConstructionJS would leave client refresh and object
			// construction without their scripts.
			EResourceScript eResourceScript = DefaultScriptResources |
							EResourceScript.WebControlsOverviewJS |
							EResourceScript.ConstructionJS |
							EResourceScript.CallbackJS;
			RegisterCommonScriptSet( eResourceScript );
		}
		#endregion Protected Methods
	}
}
