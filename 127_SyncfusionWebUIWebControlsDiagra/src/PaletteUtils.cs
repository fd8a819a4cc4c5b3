/*
 * Loads a SymbolPalette from a file path or a stream by deserializing it. The binary format is
 * tried first, with a SOAP fallback. Both formatters use OldToNewDeserializationBinder, and the
 * assembly resolver is attached only while deserialization is attempted.
 */
using System; 
using System.Runtime.Serialization; 
using System.Runtime.Serialization.Formatters.Soap; 
using Syncfusion.Windows.Forms.Diagram;
using System.Windows.Forms;
using Syncfusion.Windows.Forms;
using Syncfusion.Shared; 
using System.Reflection;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Permissions;

namespace Syncfusion.Web.UI.WebControls.Diagram
{
	/// <summary>
	/// Asserts full trust for the file access and deserialization done by these methods.
	/// </summary>
	[PermissionSet(SecurityAction.Assert, Name="FullTrust")]
	public static class PaletteUtils
	{
		#region Methods
		/// <summary>
		/// Returns a palette object from a palette file.
		/// </summary>
		public static SymbolPalette GetPaletteFromFile(string filename)
		{
			SymbolPalette Spalette = null;
			// Returns null when the file is missing. The stream opened here is closed inside
			// GetPaletteFromStream.
			if (File.Exists(filename))
			{
				FileStream stream = new FileStream(filename, FileMode.Open, FileAccess.Read);
				Spalette = PaletteUtils.GetPaletteFromStream(stream);
			}
			return Spalette;
		}

		/// <summary>
		/// Returns a palette object from a stream
		/// </summary>
		public static SymbolPalette GetPaletteFromStream(Stream iStream)
		{
			// Stays null when the stream is null or when the SOAP retry also throws. A binary
			// failure other than SerializationException propagates to the caller instead.
			SymbolPalette Spalette = null;
			if (iStream != null)
			{
				IFormatter formatter = new BinaryFormatter();
				try 
				{
					AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(DiagramBaseAssembly.AssemblyResolver);
					((BinaryFormatter) formatter).Binder = new OldToNewDeserializationBinder();
					Spalette =(SymbolPalette) formatter.Deserialize(iStream);
				}
				catch(SerializationException)
				{
					try 
					{
						formatter = new SoapFormatter();
						// Rewinds because the failed binary attempt has moved the position. This
						// requires a seekable stream.
						iStream.Position = 0;
						((SoapFormatter) formatter).Binder = new OldToNewDeserializationBinder();
						Spalette =(SymbolPalette) formatter.Deserialize(iStream);
					}
					catch(Exception)
					{
					}
				}
				finally
				{
					// Runs on success and on failure, so the caller's stream is closed and the
					// resolver handler is detached either way.
					iStream.Close();
					formatter = null;
					AppDomain.CurrentDomain.AssemblyResolve  -= new ResolveEventHandler(DiagramBaseAssembly.AssemblyResolver);
				}
			}
			return Spalette;
		}
		#endregion
	}
}
