// Stand-in for the Windows Forms grid model: column styles and the map of named base styles.
using System.Collections.Generic;

namespace Syncfusion.Windows.Forms.Grid
{
    public class GridModel
    {
        public GridModel()
        {
            ColStyles = new GridModelRowColStyles(this);
            BaseStylesMap = new GridBaseStylesMap();
        }

        public GridModelRowColStyles ColStyles { get; }
        public GridBaseStylesMap BaseStylesMap { get; }
    }

    /// <summary>Styles per column index, created on first use.</summary>
    public class GridModelRowColStyles
    {
        private readonly Dictionary<int, GridStyleInfo> styles = new Dictionary<int, GridStyleInfo>();

        internal GridModelRowColStyles(GridModel model) { }

        public GridStyleInfo this[int index]
        {
            get
            {
                if (!styles.TryGetValue(index, out GridStyleInfo s))
                    styles[index] = s = new GridStyleInfo(new GridStyleInfoIdentity(-1, index));
                return s;
            }
        }
    }

    /// <summary>Named base styles ("Header", "Standard", ...) a cell style can inherit from.</summary>
    public class GridBaseStylesMap
    {
        private readonly Dictionary<string, GridStyleInfo> styles = new Dictionary<string, GridStyleInfo>();

        public GridStyleInfo this[string name]
        {
            get => styles.TryGetValue(name, out GridStyleInfo s) ? s : null;
            set => styles[name] = value;
        }
    }

    /// <summary>Lists the cell type names a style's CellType property offers.</summary>
    public class GridCellTypeNameConverter : System.ComponentModel.StringConverter
    {
        protected virtual GridBaseStylesMap GetStylesMap(Syncfusion.Styles.StyleInfoIdentityBase identity) => null;
    }
}
