using System;
using System.Reflection;
using System.Web;

using Syncfusion.Web.UI.WebControls.Shared.Common;

namespace Syncfusion.Web.UI.WebControls.Diagram
{
	/// <summary>
	/// Processes the resource managing and image retrieval for the DiagramWebControl.
	/// </summary>
	/// <remarks>
	/// The WebResourceManager must be initialized with the owner WebControl instance.
	/// </remarks>
	internal class DiagramWebResourceManager : WebResourceManager
	{
		/// <summary>
		/// These are the manifest-resource namespaces of the embedded scripts and images; renaming
		/// the folders or the default namespace breaks the lookups.
		/// </summary>
		private const string		c_sDefaultScriptResourceRoot = @"Syncfusion.Web.UI.WebControls.Diagram.Scripts";
		private const string		c_sDefaultImageResourceRoot = @"Syncfusion.Web.UI.WebControls.Diagram.Images";

		/// <summary>
		/// Constructor, initializes the resource manager instance.
		/// </summary>
		public DiagramWebResourceManager(DiagramWebControl control) : base(control)
		{
			// Resource retrieval and referencing through the assembly of this type
			SetResourceAssemblyType( EResourceScope.ChartControl, GetType() );

			// Resource location within Assembly.
			// Scripts at root and Images in an Images folder which resides at root.
			SetResourceRoot( EResourceFileType.Script, 
				EResourceScope.ChartControl, 
				c_sDefaultScriptResourceRoot );
			// Images are rooted separately from scripts, so every image name resolves under the
			// Images namespace.
			SetResourceRoot( EResourceFileType.Image, 
				EResourceScope.ChartControl, 
				c_sDefaultImageResourceRoot );
		}

		/// <summary>
		/// This replaces the whole image storage each time it is called; it does not add to it.
		/// Each name is added with a null value under the same scope as the resource roots. It
		/// throws if asCommonImages is null.
		/// </summary>
		public void	SetResourceImageData(string[] asCommonImages)
		{
			HTMLKeyValuePairsStorage	oStorageCommonImages = new HTMLKeyValuePairsStorage();
			foreach (string sName in asCommonImages)
				// Common Image files locations (files are images that are used across the solution, not specific to any one control).
				oStorageCommonImages.Add( sName, null, EResourceScope.ChartControl );
			// This installs the storage only after every name has been added.
			SetStorageByType( EResourceFileType.Image, oStorageCommonImages );
		}

		/// <summary>
		/// Registers the prepackaged script set with the owning control.
		/// </summary>
		public void RegisterScriptSet()
		{
			// Base64, Buffer and DiagramControl are added to the default set so that they are
			// registered together in one call.
			EResourceScript		esScripts = DefaultScriptResources |
				EResourceScript.Base64 |
				EResourceScript.Buffer |
				EResourceScript.DiagramControl;

			// Register the scripts with the owner control.
			RegisterCommonScriptSet( esScripts );
		}
	}
}
