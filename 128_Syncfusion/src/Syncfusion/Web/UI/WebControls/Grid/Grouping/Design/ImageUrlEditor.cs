using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.Web.UI.Design;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping.Design
{
	/// <summary>
	/// Defines an editor for the image url path
	/// </summary>
	public class ImageUrlEditor : System.Web.UI.Design.ImageUrlEditor
	{

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object objValue)
		{
			
			try
			{
				// Any missing service or a failing cast throws here; the catch below turns that
				// into returning the unchanged value.
				IWebFormsBuilderUIService service1 = (IWebFormsBuilderUIService) provider.GetService(typeof(IWebFormsBuilderUIService));
				WebFormsRootDesigner service = (WebFormsRootDesigner) provider.GetService(typeof(WebFormsRootDesigner));
				string str = service1.BuildUrl(null, (string) objValue, service.DocumentUrl, Caption, Filter, UrlBuilderOptions.None);
				// A null result (dialog cancelled) or an unchanged path returns the original
				// object, so the property is not marked as changed.
				if ((str != null) && ! string.Equals(str, (string) objValue))
				{
					return str;
				}
			}
			catch
			{
				//eat any errors here b/c even worst case, we return the original value
			}
			return objValue;
		}
	}
}
