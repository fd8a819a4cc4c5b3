using System;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Web.UI.WebControls;
using System.Windows.Forms;
using System.Drawing;
using Syncfusion.Web.UI.HTML;
namespace Syncfusion.Web.UI.WebControls.Diagram
{
	/// <summary>
	/// Associates the overview web control's methods and properties with the overview web control designer.
	/// </summary>
	internal class OverviewDesignerActionList : DesignerActionList
	{
		/// <summary>
		/// Indicates the overview web control.
		/// </summary>
		private OverviewWebControl m_overviewWebControl;

		/// <summary>
		/// Initialize the instance of the overview web control actions list.
		/// </summary>
		/// <param name="component">The overview web control designer component. </param>
		public OverviewDesignerActionList(IComponent component)
			: base(component)
		{
			// Holds null when the component is not an OverviewWebControl, and every property
			// lookup below then runs against null.
			this.m_overviewWebControl = component as OverviewWebControl;
		}

		/// <summary>
		/// Indicates the associated diagram control id property.
		/// </summary>
		[TypeConverterAttribute(typeof(ControlIDConverter))]
		public string AssociatedDiagramControlId
		{
			get
			{
				// Read through the property descriptor so the designer sees the control's current
				// value. ToString throws if the property returns null.
				return this.GetValue("AssociatedDiagramControlId").ToString();
			}

			set
			{
				this.SetValue("AssociatedDiagramControlId", value);
			}
		}

		/// <summary>
		/// Indicates the resize frame color property.
		/// </summary>
		public Color ResizeFrameColor
		{
			get
			{
				object obj = this.GetValue("ResizeFrameColor");
				// The stored value may be a colour name or a Color, so it is normalised to a Color
				// before it reaches the smart-tag panel.
				return HtmlColorConverter.GetColor(obj);
			}

			set
			{
				this.SetValue("ResizeFrameColor", value);
			}
		}

		/// <summary>
		/// Set the value to the specified property.
		/// </summary>
		/// <param name="propertyName">The property name ,which property value to be changed. </param>
		/// <param name="value">value to be set. </param>
		protected void SetValue(string propertyName, object value)
		{
			// Writing through the PropertyDescriptor rather than the property itself lets the
			// designer host raise component-change notifications, so the edit is persisted and can
			// be undone.
			this.GetProperty(propertyName).SetValue(this.m_overviewWebControl, value);
		}

		/// <summary>
		/// Gets the value of the specified property.
		/// </summary>
		/// <param name="propertyName">The property name ,which wants to get. </param>
		/// <returns>Whole value of the specified property.</returns>
		protected object GetValue(string propertyName)
		{
			return this.GetProperty(propertyName).GetValue(this.m_overviewWebControl);
		}

		/// <summary>
		/// Returns the propoerty.
		/// </summary>
		/// <param name="propertyName">The property name ,which wants to get. </param>
		/// <returns>Property descriptor of the specified property name.</returns>
		protected PropertyDescriptor GetProperty(string propertyName)
		{
			// The name must match a public property of the control exactly. A renamed property
			// surfaces here as an ArgumentException, not as a silent no-op.
			PropertyDescriptor propertyDescriptor = TypeDescriptor.GetProperties(this.m_overviewWebControl)[propertyName];

			if (propertyDescriptor == null)
			{
				throw new ArgumentException(
					"Property " + propertyName + " not found in " + this.m_overviewWebControl.GetType());
			}

			return propertyDescriptor;
		}

		/// <summary>
		/// Returns imitated sorted actions items.
		/// </summary>
		/// <returns>A collection of imitated sorted actions.</returns>
		public override DesignerActionItemCollection GetSortedActionItems()
		{
			DesignerActionItemCollection actionItems = new DesignerActionItemCollection();
			// Item names must match the property names of this class, or the designer cannot bind
			// them. The display name is shown as the raw property name.
			actionItems.Add(new DesignerActionPropertyItem("AssociatedDiagramControlId", "AssociatedDiagramControlId", "Misc"));
			// The header groups the following item under "Appearance". It must come before the
			// items that use that category.
			actionItems.Add(new DesignerActionHeaderItem("Appearance"));
			actionItems.Add(new DesignerActionPropertyItem("ResizeFrameColor", "ResizeFrameColor", "Appearance"));
			return actionItems;
		}
	}
}
