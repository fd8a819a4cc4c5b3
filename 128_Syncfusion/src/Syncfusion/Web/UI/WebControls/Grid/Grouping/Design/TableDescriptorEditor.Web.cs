/*
 * Exposes one TableDescriptor instance as a property of GridGroupingControl for the property grid:
 * GetValue always returns the held instance, SetValue ignores its value, and both resetting and
 * serialization depend on the descriptor's GetModified result.
 */
using System;
using System.ComponentModel;
using System.Web.UI.Design;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping.Design
{
	internal class GridTableDescriptorPropertyDescriptor: PropertyDescriptor
	{
		Syncfusion.Grouping.TableDescriptor sip;
		string name;
		public GridTableDescriptorPropertyDescriptor(string name, Syncfusion.Grouping.TableDescriptor sip , Attribute[] attributes)
			: base(name, attributes)
		{
			this.sip = sip;
			this.name = name;
		}
		public override bool CanResetValue(object comp)
		{
			return sip.GetModified();
		}

		public override object GetValue(object comp)
		{
			return sip;
		}

		public override void ResetValue(object comp)
		{
			// The held instance is never replaced; the descriptor resets its own state.
			sip.ResetTableDescriptor(); 
		}

		public override void SetValue(object comp, object value)
		{
		}

		public override bool ShouldSerializeValue(object comp)
		{
			return sip.GetModified();
		}

		public override Type ComponentType
		{
			get { return typeof(GridGroupingControl); }
		}

		public override string DisplayName
		{
			get
			{
				return name; 
			}
		}

		public override bool IsReadOnly
		{
			get { return false; }
		}

		public override Type PropertyType
		{
			get { return sip.GetType(); }
		}
	}
}
