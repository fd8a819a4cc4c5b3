using System;
using System.Web.Script.Serialization;
using System.Web.UI;

namespace Pelrobex.IManWebUI
{
	/// <summary>
	/// Provides static methods to augment the functionality of ASP.Net's ScriptManager object.
	/// </summary>
	public class ScriptManagerUtils
	{
#region Declarations

		/// <summary>
		/// Template with the array name as {0} and the serialized value as {1}; "var" lets a later
		/// block assign the name again on the client.
		/// </summary>
		private const string REGISTER_ARRAY_OVERWRITE_DECLARATION = "var {0} = new Array({1});";
		/// <summary>
		/// Appended to the array name to make the script block key, so one overwrite block per name
		/// and control type is registered.
		/// </summary>
		private const string REGISTER_ARRAY_KEY_SUFFIX = "Key";

#endregion


#region Member Methods

		/// <summary>
		/// ScriptManager.RegisterArrayDecalaration has two major problems.
		/// 1. It does not allow you to overwrite an existing array.  If you try, ASP.Net throws an exception saying it has already been registered.
		/// 2. It hard codes its serializer and we can't pass in MaxJsonLength.  That means it will fail to serialize any object that has more than ~2m chars when serialized to JSON.
		/// This method will use a JavaScript serializer which does not have that limitation and you can control when an array is overwritten in the client script.
		/// </summary>
		public static void RegisterArrayDeclaration(System.Web.UI.Control registeringControl, string arrayName, object objectArray, bool overwriteExisting)
		{
			if (overwriteExisting)
			{
				JavaScriptSerializer serializer = new JavaScriptSerializer();
				// Raising the limit lets very large arrays be serialized instead of failing with
				// the default length limit.
				serializer.MaxJsonLength = int.MaxValue;
				// Use ClientScriptManager.RegisterClientScriptBlock so we can overwrite the array.
				// We have to add a key so that multiple OverwriteExistingArray's will not be registered.
				ScriptManager.RegisterClientScriptBlock(
					registeringControl, 
					registeringControl.GetType(), 
					arrayName + REGISTER_ARRAY_KEY_SUFFIX, 
					string.Format(REGISTER_ARRAY_OVERWRITE_DECLARATION, arrayName, serializer.Serialize(objectArray)), 
					true);
			}
			else
			{
				JavaScriptSerializer serializer = new JavaScriptSerializer();
				serializer.MaxJsonLength = int.MaxValue;
				// Use ScriptManager.RegisterArrayDeclaration
				ScriptManager.RegisterArrayDeclaration(registeringControl, arrayName, serializer.Serialize(objectArray));
			}
		}

		/// <summary>
		/// The dispose script is registered only when the control sits inside an UpdatePanel;
		/// otherwise nothing is registered.
		/// </summary>
		public static void RegisterDispose(System.Web.UI.Control registeringControl, string script)
		{
			Control ctl = registeringControl;
			do
			{
				if (ctl is UpdatePanel)
				{
					// GetCurrent is called only after an UpdatePanel ancestor is found, so a page
					// without a ScriptManager is reached only in that case.
					ScriptManager.GetCurrent(registeringControl.Page).RegisterDispose(registeringControl, script);
					return ;
				}
				ctl = ctl.Parent;
			} while (ctl != null);
		}

#endregion


	}
}
