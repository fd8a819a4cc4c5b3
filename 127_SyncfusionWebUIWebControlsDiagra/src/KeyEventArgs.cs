using System;

namespace Syncfusion.Web.UI.WebControls.Diagram
{
	/// <summary>
	/// This class contains data for handling keyboard event.
	/// </summary>
	public class KeyEventArgs : System.EventArgs
	{
		/// <summary>
		/// Get the keycode of the pressed key.
		/// </summary>
		protected int nKeycode;

		/// <summary>
		/// Constructor for the class.
		/// </summary>
		/// <param name="keycode">Keycode of the pressed key.</param>
		public KeyEventArgs(int keycode)
		{
			// This is the raw client key code, passed through unchanged; nothing maps or checks it
			// here.
			nKeycode = keycode;
		}

		/// <summary>
		/// Return the keycode of the pressed key.
		/// </summary>
		public int KeyCode
		{
			get
			{
				return nKeycode;
			}
		}
	}
}
