namespace Syncfusion.Web.UI.WebControls.Grid.Grouping.Design 
{
	/// <summary>
	/// Provides the conversion of the displayed strings for a cell type property collection
	/// </summary>
	public class GridTableCellTypeNameConverter : Syncfusion.Windows.Forms.Grid.GridCellTypeNameConverter
	{
		/// <summary>
		/// Gets a style collection for a given style info identity base
		/// </summary>
		/// <param name="identity">A style kind for which the collection is requested</param>
		/// <returns>Returns the style collection</returns>
		protected override Windows.Forms.Grid.GridBaseStylesMap GetStylesMap(Syncfusion.Styles.StyleInfoIdentityBase identity)
		{
			// The base converter is asked first; the engine's table model map is only a fallback
			// when it finds none.
			Windows.Forms.Grid.GridBaseStylesMap map = base.GetStylesMap(identity);
			if (map == null)
			{
				// The cast yields null for other identity kinds, and the next line would then
				// throw.
				GridTableCellAppearanceStyleInfoIdentity style = identity as GridTableCellAppearanceStyleInfoIdentity;
				if (style.Engine != null)
					map = style.Engine.TableModel.BaseStylesMap;
			}
			return map;
		}
	}
}
