/*
 * Carries one reader option's identifier and label to COM clients. COM creates it through the
 * public parameterless constructor and fills it with Init, while ReaderOptions uses the internal
 * constructor directly.
 */
using System.Runtime.InteropServices;

namespace Pelrobex.Connectors.MetaPresenterInterop
{
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("C5664AD8-A8C2-42B9-932D-6298ACC19B91")]
	[ProgId("PelrobexConnectorInterop.ReaderOption")]
	public class ReaderOptionInterop : IReaderOptionInterop
	{
		private string _id;
		private string _label;

		public ReaderOptionInterop()
		{
		}

		internal ReaderOptionInterop(string id, string label)
		{
			_id = id;
			_label = label;
		}

		public void Init(string id, string label)
		{
			_id = id;
			_label = label;
		}
		
		public string Id {get { return _id; }}
		public string Label {get { return _label; }}
	}
}
