// Written from its callers: the grid's cell style (GridTableCellStyleInfo) with the web properties it adds
// to the Windows Forms cell style, its identity (which table, display element, column and cell type a
// style belongs to, and which appearance styles it inherits from), the appearance (one base style per
// cell type) and the table and group options styles. These classes of the grid web control's own
// assembly are not among the files.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Serialization;
using Syncfusion.Grouping;
using Syncfusion.Styles;
using Syncfusion.Web.UI.WebControls.Shared;
using Syncfusion.Windows.Forms.Grid;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
    /// <summary>
    /// Extends the grid cell style with four web properties: a CSS class, an image URL, an image
    /// size and a button mode. Each is read through GetValue, so a value not set on this style is
    /// looked up in the base styles its identity returns. For table cells, those are the column and
    /// table appearance styles.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(StyleInfoBaseConverter))]
    public class GridTableCellStyleInfo : GridStyleInfo
    {
        /// <summary>
        /// The static data is built for GridStyleInfoStore and this class, so the four properties
        /// created below are registered alongside the cell properties the base style already keeps.
        /// </summary>
        private static readonly StaticData sd = new StaticData(typeof(GridStyleInfoStore), typeof(GridTableCellStyleInfo), true);
        /// <summary>
        /// These four property descriptors are created once per AppDomain and shared by every
        /// instance. Getters and setters pass them to GetValue, SetValue and HasValue, and
        /// GetDefaultValue compares against them by reference.
        /// </summary>
        public static readonly StyleInfoProperty CssClassProperty = sd.CreateStyleInfoProperty(typeof(string), "CssClass");
        public static readonly StyleInfoProperty ImageUrlProperty = sd.CreateStyleInfoProperty(typeof(string), "ImageUrl");
        public static readonly StyleInfoProperty ImageSizeProperty = sd.CreateStyleInfoProperty(typeof(Size), "ImageSize");
        public static readonly StyleInfoProperty ShowButtonsProperty = sd.CreateStyleInfoProperty(typeof(GridShowButtons), "ShowButtons");

        public GridTableCellStyleInfo() { }

        /// <summary>
        /// The identity decides which styles this one inherits from. A
        /// GridTableCellStyleInfoIdentity yields the column and table appearance chain, and a
        /// GridTableCellAppearanceStyleInfoIdentity routes changes back to the owning appearance.
        /// </summary>
        public GridTableCellStyleInfo(StyleInfoIdentityBase identity) : base(identity) { }

        /// <summary>
        /// Copies another cell style through the base copy constructor.
        /// </summary>
        public GridTableCellStyleInfo(GridTableCellStyleInfo style) : base(style) { }

        /// <summary>
        /// Supplies the value returned when neither this style nor any base style sets a property.
        /// </summary>
        protected override object GetDefaultValue(StyleInfoProperty p)
        {
            // An unset CssClass or ImageUrl reads as an empty string. ImageSize, ShowButtons and
            // all inherited grid properties fall through to the base default.
            if (p == CssClassProperty || p == ImageUrlProperty)
                return string.Empty;
            return base.GetDefaultValue(p);
        }

        /// <summary>
        /// This is null whenever the identity is not a GridTableCellStyleInfoIdentity. Examples are
        /// a style made with the parameterless constructor and the styles held by an appearance,
        /// whose identity is GridTableCellAppearanceStyleInfoIdentity.
        /// </summary>
        public GridTableCellStyleInfoIdentity TableCellIdentity => Identity as GridTableCellStyleInfoIdentity;

        /// <summary>
        /// The getter returns the resolved value, possibly inherited from a base style. The setter
        /// stores it on this style, which for appearance styles raises the identity's
        /// OnStyleChanged.
        /// </summary>
        public string CssClass { get => (string)GetValue(CssClassProperty); set => SetValue(CssClassProperty, value); }
        /// <summary>
        /// Answers through HasValue for CssClassProperty. The getter on the previous line instead
        /// returns a resolved value or the empty-string default.
        /// </summary>
        public bool HasCssClass => HasValue(CssClassProperty);
        public string ImageUrl { get => (string)GetValue(ImageUrlProperty); set => SetValue(ImageUrlProperty, value); }
        public Size ImageSize { get => (Size)GetValue(ImageSizeProperty); set => SetValue(ImageSizeProperty, value); }
        public GridShowButtons ShowButtons { get => (GridShowButtons)GetValue(ShowButtonsProperty); set => SetValue(ShowButtonsProperty, value); }
    }

    /// <summary>
    /// None is declared as Hide, so both names share the value 3. A style set to None compares
    /// equal to Hide, and converting that value to text yields a single name for both.
    /// </summary>
    public enum GridShowButtons { Show, ShowCurrentRow, ShowCurrentCell, Hide, None = Hide }

    /// <summary>Where a cell style belongs: the table, display element, row, column and kind of cell.</summary>
    public class GridTableCellStyleInfoIdentity : StyleInfoIdentityBase
    {
        /// <summary>
        /// Stores the position and kind of one cell as given. The view identity below passes -1 for
        /// both indexes and GridTableCellType.None when it is built from a null identity.
        /// </summary>
        public GridTableCellStyleInfoIdentity(GridTable table, Element displayElement, int rowIndex, int colIndex, GridTableCellType tableCellType, GridColumnDescriptor column)
        {
            Table = table;
            DisplayElement = displayElement;
            RowIndex = rowIndex;
            ColIndex = colIndex;
            TableCellType = tableCellType;
            Column = column;
        }

        public GridTable Table { get; }
        public Element DisplayElement { get; }
        public int RowIndex { get; }
        public int ColIndex { get; }
        public GridTableCellType TableCellType { get; }
        public GridColumnDescriptor Column { get; }
        /// <summary>
        /// Unlike the constructor arguments, these two are settable and stay null until a caller
        /// assigns them. GetBaseStyles does not read them.
        /// </summary>
        public GridSummaryColumnDescriptor SummaryColumn { get; set; }
        public GridStackedHeaderDescriptor StackedHeader { get; set; }

        /// <summary>The appearance styles for this cell type: the column's, then the table's, each from the exact type to AnyCell.</summary>
        public override StyleInfoBase[] GetBaseStyles(StyleInfoBase thisStyleInfo)
        {
            // Builds the inheritance list in two passes over the same chain, column first and
            // table second. For a RecordFieldCell on a column with its own appearance, the chain
            // is RecordFieldCell, AnyRecordFieldCell, AnyCell. The result is six styles: the
            // column's three in that order, then the table's three.
            var list = new List<StyleInfoBase>();
            GridTableCellType[] chain = GridTableCellAppearance.GetInheritanceChain(TableCellType);
            // A column is skipped when it is null or reports no appearance of its own. Its cell
            // then inherits only from the table appearance.
            if (Column != null && Column.HasAppearance)
                foreach (GridTableCellType t in chain)
                    list.Add(Column.Appearance[t]);
            // A null Table yields no table styles; TableDescriptor itself is not null-checked.
            // Each appearance indexer read creates that type's style on first use, so building
            // base styles adds entries to the appearance's dictionary.
            GridTableCellAppearance appearance = Table?.TableDescriptor.Appearance;
            if (appearance != null)
                foreach (GridTableCellType t in chain)
                    list.Add(appearance[t]);
            // The array is empty when there is no column appearance and no table, leaving every
            // value to come from defaults.
            return list.ToArray();
        }
    }

    /// <summary>Identity of a copy of a cell style that is read for checking entered text.</summary>
    public class GridTableCellViewStyleInfoIdentity : GridTableCellStyleInfoIdentity
    {
        /// <summary>
        /// This is the cell style the copy reads through. It is held by reference, so later changes
        /// to it show in the copy's inherited values.
        /// </summary>
        private readonly GridTableCellStyleInfo source;

        /// <summary>
        /// Copies the position fields from the given identity, so TableCellIdentity on the copy
        /// still reports the same table, row, column and cell type. With a null identity it uses
        /// null table and column, -1 for both indexes and GridTableCellType.None.
        /// </summary>
        public GridTableCellViewStyleInfoIdentity(GridTableCellStyleInfo source, GridTableCellStyleInfoIdentity identity)
            : base(identity?.Table, identity?.DisplayElement, identity?.RowIndex ?? -1, identity?.ColIndex ?? -1, identity?.TableCellType ?? GridTableCellType.None, identity?.Column)
        {
            this.source = source;
        }

        /// <summary>
        /// The one base style is the source cell style itself, not the appearance chain. A value
        /// not set on the copy is therefore whatever the source resolves, including the source's
        /// own inherited values. The thisStyleInfo argument is ignored.
        /// </summary>
        public override StyleInfoBase[] GetBaseStyles(StyleInfoBase thisStyleInfo) => new StyleInfoBase[] { source };
    }

    /// <summary>Identity of one base style of an appearance.</summary>
    public class GridTableCellAppearanceStyleInfoIdentity : StyleInfoIdentityBase
    {
        /// <summary>
        /// Ties one base style to its appearance and cell type. This lets a change to that style be
        /// reported with the type it belongs to.
        /// </summary>
        public GridTableCellAppearanceStyleInfoIdentity(GridTableCellAppearance appearance, GridTableCellType tableCellType)
        {
            Appearance = appearance;
            TableCellType = tableCellType;
        }

        public GridTableCellAppearance Appearance { get; }
        public GridTableCellType TableCellType { get; }
        /// <summary>
        /// Null when the appearance was made without an owner or the owner has no engine.
        /// </summary>
        public GridEngine Engine => Appearance.Owner?.Engine;

        /// <summary>
        /// Turns a property change on an appearance style into the appearance's Changed event,
        /// tagged with this identity's cell type. The appearance indexer only creates
        /// GridTableCellStyleInfo objects with this identity, so the cast holds for styles it made.
        /// </summary>
        public override void OnStyleChanged(StyleInfoBase style, StyleInfoProperty sip)
            => Appearance.OnChanged(new GridTableCellStyleInfoChangedEventArgs(TableCellType, (GridTableCellStyleInfo)style, sip));
    }

    public class GridTableCellStyleInfoChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Carries which appearance style changed: its cell type, the style object and the property
        /// descriptor that was set.
        /// </summary>
        public GridTableCellStyleInfoChangedEventArgs(GridTableCellType tableCellType, GridTableCellStyleInfo style, StyleInfoProperty sip)
        {
            TableCellType = tableCellType;
            Style = style;
            Sip = sip;
        }

        public GridTableCellType TableCellType { get; }
        public GridTableCellStyleInfo Style { get; }
        public StyleInfoProperty Sip { get; }
    }

    /// <summary>Raised for each cell style the grid builds; handlers may change the style before the cell renders.</summary>
    public class GridTableCellStyleInfoEventArgs : EventArgs
    {
        /// <summary>
        /// The style is kept by reference, so handler changes to it affect the style the grid goes
        /// on to use.
        /// </summary>
        public GridTableCellStyleInfoEventArgs(GridTableCellStyleInfo style) { Style = style; }
        public GridTableCellStyleInfo Style { get; }
        /// <summary>
        /// Null when the style's identity is not a table cell identity.
        /// </summary>
        public GridTableCellStyleInfoIdentity TableCellIdentity => Style.TableCellIdentity;
        /// <summary>
        /// Starts false; a handler sets it to mark the event as dealt with.
        /// </summary>
        public bool Handled { get; set; }
    }

    /// <summary>One base style per kind of cell; a cell style inherits from the styles of its kind, up to AnyCell.</summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class GridTableCellAppearance : IDisposable
    {
        /// <summary>
        /// Filled lazily by the indexer. It holds only the cell types that someone has read, so
        /// Styles, IsModified, Reset and ModifyAppearance all see just those.
        /// </summary>
        private readonly Dictionary<GridTableCellType, GridTableCellStyleInfo> styles = new Dictionary<GridTableCellType, GridTableCellStyleInfo>();

        public GridTableCellAppearance() { }

        /// <summary>
        /// With an owner, changes are also forwarded to it through RaiseAppearanceChanged. The
        /// parameterless constructor leaves Owner null, and changes then reach only Changed
        /// subscribers.
        /// </summary>
        public GridTableCellAppearance(IGridTableCellAppearanceSource owner) { Owner = owner; }

        public IGridTableCellAppearanceSource Owner { get; }

        public event GridTableCellStyleInfoChangedEventHandler Changed;

        /// <summary>
        /// Local subscribers are notified before the owner. Each step is skipped when there is no
        /// handler or no owner.
        /// </summary>
        internal void OnChanged(GridTableCellStyleInfoChangedEventArgs e)
        {
            Changed?.Invoke(this, e);
            Owner?.RaiseAppearanceChanged(e);
        }

        /// <summary>
        /// Reading never returns null. A missing type gets a new style whose identity points back
        /// here, so setting a property on it reaches OnChanged.
        /// </summary>
        public GridTableCellStyleInfo this[GridTableCellType type]
        {
            get
            {
                // The style is stored before it is returned, so later reads of the same type get
                // the same object.
                if (!styles.TryGetValue(type, out GridTableCellStyleInfo s))
                    styles[type] = s = new GridTableCellStyleInfo(new GridTableCellAppearanceStyleInfoIdentity(this, type));
                return s;
            }
        }

        /// <summary>The styles of the cell types asked for so far.</summary>
        internal IEnumerable<KeyValuePair<GridTableCellType, GridTableCellStyleInfo>> Styles => styles;

        /// <summary>
        /// True as soon as one created style is not empty. Styles that were only read, and never
        /// set, stay empty and do not count. An appearance nobody has touched reports false.
        /// </summary>
        public bool IsModified
        {
            get
            {
                foreach (GridTableCellStyleInfo s in styles.Values)
                    if (!s.IsEmpty)
                        return true;
                return false;
            }
        }

        /// <summary>
        /// Resets each created style in place but keeps the dictionary entries. Objects already
        /// handed out, for example as base styles of cell styles, stay valid and now read as empty.
        /// </summary>
        public void Reset()
        {
            foreach (GridTableCellStyleInfo s in styles.Values)
                s.Reset();
        }

        /// <summary>
        /// The reset comes first, so types set here but not in the other appearance end up empty
        /// rather than keeping old values. With a null argument this only resets.
        /// </summary>
        public void InitializeFrom(GridTableCellAppearance other)
        {
            Reset();
            ModifyAppearance(other, StyleModifyType.Copy);
        }

        /// <summary>
        /// Walks only the types the other appearance has created. Each is applied to this
        /// appearance's style of the same type, created here if needed, using the given
        /// StyleModifyType. A null argument changes nothing.
        /// </summary>
        public void ModifyAppearance(GridTableCellAppearance other, StyleModifyType modifyType)
        {
            if (other == null)
                return;
            foreach (KeyValuePair<GridTableCellType, GridTableCellStyleInfo> kv in other.styles)
                this[kv.Key].ModifyStyle(kv.Value, modifyType);
        }

        /// <summary>The cell type itself, then the broader kinds it belongs to, ending with AnyCell.</summary>
        public static GridTableCellType[] GetInheritanceChain(GridTableCellType type)
        {
            // Matching is done on the enum member's name, and only the first matching test adds a
            // group. So SummaryRowHeaderCell gets AnySummaryCell, not AnyHeaderCell, and
            // GroupIndentCell gets AnyIndentCell, not AnyGroupCell. Renaming a member can move it
            // to another group.
            var chain = new List<GridTableCellType> { type };
            string name = type.ToString();
            // The alternate and add-new record field cells first inherit from RecordFieldCell.
            // AddNewRecordFieldCell therefore gives AddNewRecordFieldCell, RecordFieldCell,
            // AnyRecordFieldCell, AnyCell.
            if (type == GridTableCellType.AlternateRecordFieldCell || type == GridTableCellType.AddNewRecordFieldCell)
                chain.Add(GridTableCellType.RecordFieldCell);
            // More examples of where types land. ColumnHeaderWithFilterCell ends in FilterCell,
            // but its ColumnHeader prefix gives AnyHeaderCell. RecordPreviewRowHeaderCell hits the
            // header test before the Preview test. GroupCaptionSummaryCell is named explicitly
            // because its name does not start with Summary. FilterBarCell matches no test and
            // gives FilterBarCell, AnyCell.
            if (name.EndsWith("RecordFieldCell"))
                chain.Add(GridTableCellType.AnyRecordFieldCell);
            else if (name.StartsWith("Summary") || type == GridTableCellType.GroupCaptionSummaryCell)
                chain.Add(GridTableCellType.AnySummaryCell);
            else if (name.EndsWith("HeaderCell") || name.StartsWith("ColumnHeader"))
                chain.Add(GridTableCellType.AnyHeaderCell);
            else if (name.Contains("Indent"))
                chain.Add(GridTableCellType.AnyIndentCell);
            else if (name.Contains("Preview"))
                chain.Add(GridTableCellType.AnyPreviewCell);
            else if (name.StartsWith("NestedTable"))
                chain.Add(GridTableCellType.AnyNestedTableCell);
            else if (name.StartsWith("Group"))
                chain.Add(GridTableCellType.AnyGroupCell);
            // Every chain ends in AnyCell, added once. Asking for AnyCell itself returns just
            // [AnyCell].
            if (type != GridTableCellType.AnyCell)
                chain.Add(GridTableCellType.AnyCell);
            return chain.ToArray();
        }

        /// <summary>
        /// Each named accessor is the indexer for one cell type, so reading any of them creates
        /// that type's style on first use.
        /// </summary>
        public GridTableCellStyleInfo AnyCell => this[GridTableCellType.AnyCell];
        public GridTableCellStyleInfo AnyRecordFieldCell => this[GridTableCellType.AnyRecordFieldCell];
        public GridTableCellStyleInfo AnyNestedTableCell => this[GridTableCellType.AnyNestedTableCell];
        public GridTableCellStyleInfo AnyGroupCell => this[GridTableCellType.AnyGroupCell];
        public GridTableCellStyleInfo AnySummaryCell => this[GridTableCellType.AnySummaryCell];
        public GridTableCellStyleInfo AnyHeaderCell => this[GridTableCellType.AnyHeaderCell];
        public GridTableCellStyleInfo AnyIndentCell => this[GridTableCellType.AnyIndentCell];
        public GridTableCellStyleInfo AnyPreviewCell => this[GridTableCellType.AnyPreviewCell];
        public GridTableCellStyleInfo EmptyCell => this[GridTableCellType.EmptyCell];
        public GridTableCellStyleInfo TopLeftHeaderCell => this[GridTableCellType.TopLeftHeaderCell];
        public GridTableCellStyleInfo RowHeaderCell => this[GridTableCellType.RowHeaderCell];
        public GridTableCellStyleInfo ColumnHeaderCell => this[GridTableCellType.ColumnHeaderCell];
        public GridTableCellStyleInfo ColumnHeaderWithFilterCell => this[GridTableCellType.ColumnHeaderWithFilterCell];
        public GridTableCellStyleInfo RecordRowHeaderCell => this[GridTableCellType.RecordRowHeaderCell];
        public GridTableCellStyleInfo RecordPreviewRowHeaderCell => this[GridTableCellType.RecordPreviewRowHeaderCell];
        public GridTableCellStyleInfo GroupFooterRowHeaderCell => this[GridTableCellType.GroupFooterRowHeaderCell];
        public GridTableCellStyleInfo GroupHeaderRowHeaderCell => this[GridTableCellType.GroupHeaderRowHeaderCell];
        public GridTableCellStyleInfo GroupPreviewRowHeaderCell => this[GridTableCellType.GroupPreviewRowHeaderCell];
        public GridTableCellStyleInfo AddNewRecordRowHeaderCell => this[GridTableCellType.AddNewRecordRowHeaderCell];
        public GridTableCellStyleInfo AlternateRecordRowHeaderCell => this[GridTableCellType.AlternateRecordRowHeaderCell];
        public GridTableCellStyleInfo GroupCaptionRowHeaderCell => this[GridTableCellType.GroupCaptionRowHeaderCell];
        public GridTableCellStyleInfo FilterBarRowHeaderCell => this[GridTableCellType.FilterBarRowHeaderCell];
        public GridTableCellStyleInfo EmptySectionRowHeaderCell => this[GridTableCellType.EmptySectionRowHeaderCell];
        public GridTableCellStyleInfo RecordPlusMinusCell => this[GridTableCellType.RecordPlusMinusCell];
        public GridTableCellStyleInfo RecordFieldCell => this[GridTableCellType.RecordFieldCell];
        public GridTableCellStyleInfo AlternateRecordFieldCell => this[GridTableCellType.AlternateRecordFieldCell];
        public GridTableCellStyleInfo AddNewRecordFieldCell => this[GridTableCellType.AddNewRecordFieldCell];
        public GridTableCellStyleInfo RecordPreviewCell => this[GridTableCellType.RecordPreviewCell];
        public GridTableCellStyleInfo GroupPreviewCell => this[GridTableCellType.GroupPreviewCell];
        public GridTableCellStyleInfo NestedTableRowHeaderCell => this[GridTableCellType.NestedTableRowHeaderCell];
        public GridTableCellStyleInfo NestedTableIndentCell => this[GridTableCellType.NestedTableIndentCell];
        public GridTableCellStyleInfo NestedTableIndentTCell => this[GridTableCellType.NestedTableIndentTCell];
        public GridTableCellStyleInfo NestedTableIndentLCell => this[GridTableCellType.NestedTableIndentLCell];
        public GridTableCellStyleInfo NestedTableIndentICell => this[GridTableCellType.NestedTableIndentICell];
        public GridTableCellStyleInfo NestedTableCell => this[GridTableCellType.NestedTableCell];
        public GridTableCellStyleInfo GroupIndentCell => this[GridTableCellType.GroupIndentCell];
        public GridTableCellStyleInfo GroupIndentICell => this[GridTableCellType.GroupIndentICell];
        public GridTableCellStyleInfo GroupIndentTCell => this[GridTableCellType.GroupIndentTCell];
        public GridTableCellStyleInfo GroupIndentLCell => this[GridTableCellType.GroupIndentLCell];
        public GridTableCellStyleInfo GroupCaptionPlusMinusCell => this[GridTableCellType.GroupCaptionPlusMinusCell];
        public GridTableCellStyleInfo GroupCaptionCell => this[GridTableCellType.GroupCaptionCell];
        public GridTableCellStyleInfo GroupHeaderSectionCell => this[GridTableCellType.GroupHeaderSectionCell];
        public GridTableCellStyleInfo GroupFooterSectionCell => this[GridTableCellType.GroupFooterSectionCell];
        public GridTableCellStyleInfo GroupHeaderIndentCell => this[GridTableCellType.GroupHeaderIndentCell];
        public GridTableCellStyleInfo GroupFooterIndentCell => this[GridTableCellType.GroupFooterIndentCell];
        public GridTableCellStyleInfo FilterBarCell => this[GridTableCellType.FilterBarCell];
        public GridTableCellStyleInfo SummaryFieldCell => this[GridTableCellType.SummaryFieldCell];
        public GridTableCellStyleInfo SummaryFillRowCell => this[GridTableCellType.SummaryFillRowCell];
        public GridTableCellStyleInfo SummaryTitleCell => this[GridTableCellType.SummaryTitleCell];
        public GridTableCellStyleInfo SummaryRowHeaderCell => this[GridTableCellType.SummaryRowHeaderCell];
        public GridTableCellStyleInfo SummaryEmptyCell => this[GridTableCellType.SummaryEmptyCell];
        public GridTableCellStyleInfo GroupCaptionSummaryCell => this[GridTableCellType.GroupCaptionSummaryCell];
        public GridTableCellStyleInfo StackedHeaderCell => this[GridTableCellType.StackedHeaderCell];

        /// <summary>
        /// Clears the created styles but leaves Changed subscribers and Owner in place. A later
        /// read creates fresh empty styles.
        /// </summary>
        public void Dispose() => styles.Clear();
    }

    /// <summary>Options of a table: row heights, row headers, selection and sorting.</summary>
    [Serializable]
    public class GridTableOptionsStyleInfoStore : StyleInfoStore
    {
        /// <summary>
        /// Binds the option properties below to this store and to GridTableOptionsStyleInfo;
        /// StaticDataStore hands this instance to the base store.
        /// </summary>
        private static readonly StaticData sd = new StaticData(typeof(GridTableOptionsStyleInfoStore), typeof(GridTableOptionsStyleInfo), true);

        /// <summary>
        /// Defaults for these options come from GridTableOptionsStyleInfo.GetDefaultValue.
        /// Properties it does not name there fall back to the base default.
        /// </summary>
        public static readonly StyleInfoProperty ShowRowHeaderProperty = sd.CreateStyleInfoProperty(typeof(bool), "ShowRowHeader");
        public static readonly StyleInfoProperty ShowRecordPreviewRowProperty = sd.CreateStyleInfoProperty(typeof(bool), "ShowRecordPreviewRow");
        public static readonly StyleInfoProperty ListBoxSelectionModeProperty = sd.CreateStyleInfoProperty(typeof(SelectionMode), "ListBoxSelectionMode");
        public static readonly StyleInfoProperty RecordRowHeightProperty = sd.CreateStyleInfoProperty(typeof(int), "RecordRowHeight");
        public static readonly StyleInfoProperty ColumnHeaderRowHeightProperty = sd.CreateStyleInfoProperty(typeof(int), "ColumnHeaderRowHeight");
        public static readonly StyleInfoProperty CaptionRowHeightProperty = sd.CreateStyleInfoProperty(typeof(int), "CaptionRowHeight");
        public static readonly StyleInfoProperty RowHeaderWidthProperty = sd.CreateStyleInfoProperty(typeof(int), "RowHeaderWidth");
        public static readonly StyleInfoProperty IndentWidthProperty = sd.CreateStyleInfoProperty(typeof(int), "IndentWidth");
        public static readonly StyleInfoProperty AllowSortColumnsProperty = sd.CreateStyleInfoProperty(typeof(bool), "AllowSortColumns");
        public static readonly StyleInfoProperty AllowMultiColumnSortProperty = sd.CreateStyleInfoProperty(typeof(bool), "AllowMultiColumnSort");
        public static readonly StyleInfoProperty AllowDragColumnsProperty = sd.CreateStyleInfoProperty(typeof(bool), "AllowDragColumns");
        public static readonly StyleInfoProperty AllowClientSideSelectionProperty = sd.CreateStyleInfoProperty(typeof(bool), "AllowClientSideSelection");
        public static readonly StyleInfoProperty AllowHoverProperty = sd.CreateStyleInfoProperty(typeof(bool), "AllowHover");
        public static readonly StyleInfoProperty RecordMouseHoverColorProperty = sd.CreateStyleInfoProperty(typeof(Color), "RecordMouseHoverColor");
        public static readonly StyleInfoProperty SelectionBackColorProperty = sd.CreateStyleInfoProperty(typeof(Color), "SelectionBackColor");
        public static readonly StyleInfoProperty SelectionTextColorProperty = sd.CreateStyleInfoProperty(typeof(Color), "SelectionTextColor");
        public static readonly StyleInfoProperty SelectionUnfocusedBackColorProperty = sd.CreateStyleInfoProperty(typeof(Color), "SelectionUnfocusedBackColor");
        public static readonly StyleInfoProperty SelectionUnfocusedTextColorProperty = sd.CreateStyleInfoProperty(typeof(Color), "SelectionUnfocusedTextColor");

        /// <summary>
        /// The base store reads its property set through this override, so the property list above
        /// is what it stores and serializes.
        /// </summary>
        protected override StaticData StaticDataStore => sd;

        public GridTableOptionsStyleInfoStore() { }

        /// <summary>
        /// Deserialization constructor, passed straight to the base store.
        /// </summary>
        protected GridTableOptionsStyleInfoStore(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    [Serializable]
    [TypeConverter(typeof(StyleInfoBaseConverter))]
    public class GridTableOptionsStyleInfo : StyleInfoBase
    {
        /// <summary>
        /// Each options style gets a new store of its own, so two instances never share set values.
        /// </summary>
        public GridTableOptionsStyleInfo() : base(new GridTableOptionsStyleInfoStore()) { }

        /// <summary>A fresh options style with the default values.</summary>
        public static GridTableOptionsStyleInfo Default => new GridTableOptionsStyleInfo();

        /// <summary>
        /// The defaults are true for ShowRowHeader, AllowSortColumns, AllowMultiColumnSort and
        /// AllowClientSideSelection, and SelectionMode.None for list box selection. Record, column
        /// header and caption rows are 20 tall, and the row header and indent are 17 wide. The
        /// others, such as AllowDragColumns, AllowHover, ShowRecordPreviewRow and the colours, use
        /// the base default.
        /// </summary>
        protected override object GetDefaultValue(StyleInfoProperty p)
        {
            if (p == GridTableOptionsStyleInfoStore.ShowRowHeaderProperty || p == GridTableOptionsStyleInfoStore.AllowSortColumnsProperty
                || p == GridTableOptionsStyleInfoStore.AllowMultiColumnSortProperty || p == GridTableOptionsStyleInfoStore.AllowClientSideSelectionProperty)
                return true;
            if (p == GridTableOptionsStyleInfoStore.ListBoxSelectionModeProperty) return SelectionMode.None;
            if (p == GridTableOptionsStyleInfoStore.RecordRowHeightProperty || p == GridTableOptionsStyleInfoStore.ColumnHeaderRowHeightProperty
                || p == GridTableOptionsStyleInfoStore.CaptionRowHeightProperty) return 20;
            if (p == GridTableOptionsStyleInfoStore.RowHeaderWidthProperty || p == GridTableOptionsStyleInfoStore.IndentWidthProperty) return 17;
            return base.GetDefaultValue(p);
        }

        /// <summary>
        /// Unboxes the resolved value to the property's declared type.
        /// </summary>
        private T Get<T>(StyleInfoProperty p) => (T)GetValue(p);

        public bool ShowRowHeader { get => Get<bool>(GridTableOptionsStyleInfoStore.ShowRowHeaderProperty); set => SetValue(GridTableOptionsStyleInfoStore.ShowRowHeaderProperty, value); }
        public bool ShowRecordPreviewRow { get => Get<bool>(GridTableOptionsStyleInfoStore.ShowRecordPreviewRowProperty); set => SetValue(GridTableOptionsStyleInfoStore.ShowRecordPreviewRowProperty, value); }
        public SelectionMode ListBoxSelectionMode { get => Get<SelectionMode>(GridTableOptionsStyleInfoStore.ListBoxSelectionModeProperty); set => SetValue(GridTableOptionsStyleInfoStore.ListBoxSelectionModeProperty, value); }
        public int RecordRowHeight { get => Get<int>(GridTableOptionsStyleInfoStore.RecordRowHeightProperty); set => SetValue(GridTableOptionsStyleInfoStore.RecordRowHeightProperty, value); }
        public int ColumnHeaderRowHeight { get => Get<int>(GridTableOptionsStyleInfoStore.ColumnHeaderRowHeightProperty); set => SetValue(GridTableOptionsStyleInfoStore.ColumnHeaderRowHeightProperty, value); }
        public int CaptionRowHeight { get => Get<int>(GridTableOptionsStyleInfoStore.CaptionRowHeightProperty); set => SetValue(GridTableOptionsStyleInfoStore.CaptionRowHeightProperty, value); }
        public int RowHeaderWidth { get => Get<int>(GridTableOptionsStyleInfoStore.RowHeaderWidthProperty); set => SetValue(GridTableOptionsStyleInfoStore.RowHeaderWidthProperty, value); }
        public int IndentWidth { get => Get<int>(GridTableOptionsStyleInfoStore.IndentWidthProperty); set => SetValue(GridTableOptionsStyleInfoStore.IndentWidthProperty, value); }
        public bool AllowSortColumns { get => Get<bool>(GridTableOptionsStyleInfoStore.AllowSortColumnsProperty); set => SetValue(GridTableOptionsStyleInfoStore.AllowSortColumnsProperty, value); }
        public bool AllowMultiColumnSort { get => Get<bool>(GridTableOptionsStyleInfoStore.AllowMultiColumnSortProperty); set => SetValue(GridTableOptionsStyleInfoStore.AllowMultiColumnSortProperty, value); }
        public bool AllowDragColumns { get => Get<bool>(GridTableOptionsStyleInfoStore.AllowDragColumnsProperty); set => SetValue(GridTableOptionsStyleInfoStore.AllowDragColumnsProperty, value); }
        public bool AllowClientSideSelection { get => Get<bool>(GridTableOptionsStyleInfoStore.AllowClientSideSelectionProperty); set => SetValue(GridTableOptionsStyleInfoStore.AllowClientSideSelectionProperty, value); }
        public bool AllowHover { get => Get<bool>(GridTableOptionsStyleInfoStore.AllowHoverProperty); set => SetValue(GridTableOptionsStyleInfoStore.AllowHoverProperty, value); }
        public Color RecordMouseHoverColor { get => Get<Color>(GridTableOptionsStyleInfoStore.RecordMouseHoverColorProperty); set => SetValue(GridTableOptionsStyleInfoStore.RecordMouseHoverColorProperty, value); }
        public Color SelectionBackColor { get => Get<Color>(GridTableOptionsStyleInfoStore.SelectionBackColorProperty); set => SetValue(GridTableOptionsStyleInfoStore.SelectionBackColorProperty, value); }
        public Color SelectionTextColor { get => Get<Color>(GridTableOptionsStyleInfoStore.SelectionTextColorProperty); set => SetValue(GridTableOptionsStyleInfoStore.SelectionTextColorProperty, value); }
        public Color SelectionUnfocusedBackColor { get => Get<Color>(GridTableOptionsStyleInfoStore.SelectionUnfocusedBackColorProperty); set => SetValue(GridTableOptionsStyleInfoStore.SelectionUnfocusedBackColorProperty, value); }
        public Color SelectionUnfocusedTextColor { get => Get<Color>(GridTableOptionsStyleInfoStore.SelectionUnfocusedTextColorProperty); set => SetValue(GridTableOptionsStyleInfoStore.SelectionUnfocusedTextColorProperty, value); }
    }

    /// <summary>Which group a group options style belongs to: the top level, child groups or nested tables.</summary>
    public class GridGroupOptionsStyleInfoIdentity : StyleInfoIdentityBase
    {
        /// <summary>
        /// Chooses between the two default sets used by GridGroupOptionsStyleInfo.GetDefaultValue.
        /// </summary>
        public GridGroupOptionsStyleInfoIdentity(bool isTopLevel) { IsTopLevel = isTopLevel; }
        public bool IsTopLevel { get; }
    }

    /// <summary>What a group shows: caption, column headers, footer, filter bar; and how it starts.</summary>
    [Serializable]
    [TypeConverter(typeof(GridGroupOptionsStyleInfoConverter))]
    public class GridGroupOptionsStyleInfo : StyleInfoBase
    {
        /// <summary>
        /// Without an identity, GetDefaultValue treats the style as not top-level.
        /// </summary>
        public GridGroupOptionsStyleInfo() : base(new GridGroupOptionsStyleInfoStore()) { }

        public GridGroupOptionsStyleInfo(GridGroupOptionsStyleInfoIdentity identity) : base(identity, new GridGroupOptionsStyleInfoStore()) { }

        /// <summary>
        /// Defaults depend on the identity. A top-level style hides the caption and shows column
        /// headers, and any other shows the caption and hides the headers. The plus-minus button,
        /// expanded start, filter bar condition, empty filter option and summaries default to true.
        /// The filter status bar width defaults to 200.
        /// </summary>
        protected override object GetDefaultValue(StyleInfoProperty p)
        {
            // Checked on every call, so the defaults follow the identity the style holds. A
            // missing or other kind of identity counts as not top-level.
            bool topLevel = (Identity as GridGroupOptionsStyleInfoIdentity)?.IsTopLevel ?? false;
            if (p == GridGroupOptionsStyleInfoStore.ShowCaptionProperty) return !topLevel;
            if (p == GridGroupOptionsStyleInfoStore.ShowColumnHeadersProperty) return topLevel;
            if (p == GridGroupOptionsStyleInfoStore.ShowCaptionPlusMinusProperty || p == GridGroupOptionsStyleInfoStore.IsExpandedInitialValueProperty
                || p == GridGroupOptionsStyleInfoStore.ShowFilterBarConditionProperty || p == GridGroupOptionsStyleInfoStore.ShowFilterEmptyOptionProperty
                || p == GridGroupOptionsStyleInfoStore.ShowSummariesProperty)
                return true;
            // The default caption is returned exactly as written, with its brace-enclosed names
            // left in place.
            if (p == GridGroupOptionsStyleInfoStore.CaptionTextProperty) return "{Category} - {RecordCount} Items";
            if (p == GridGroupOptionsStyleInfoStore.FilterStatusBarWidthProperty) return 200;
            return base.GetDefaultValue(p);
        }

        /// <summary>
        /// Unboxes a resolved bool option.
        /// </summary>
        private bool B(StyleInfoProperty p) => (bool)GetValue(p);

        /// <summary>
        /// Unset, this reads the brace template from GetDefaultValue.
        /// </summary>
        public string CaptionText { get => (string)GetValue(GridGroupOptionsStyleInfoStore.CaptionTextProperty); set => SetValue(GridGroupOptionsStyleInfoStore.CaptionTextProperty, value); }
        public bool ShowAddNewRecordBeforeDetails { get => B(GridGroupOptionsStyleInfoStore.ShowAddNewRecordBeforeDetailsProperty); set => SetValue(GridGroupOptionsStyleInfoStore.ShowAddNewRecordBeforeDetailsProperty, value); }
        public bool ShowAddNewRecordAfterDetails { get => B(GridGroupOptionsStyleInfoStore.ShowAddNewRecordAfterDetailsProperty); set => SetValue(GridGroupOptionsStyleInfoStore.ShowAddNewRecordAfterDetailsProperty, value); }
        /// <summary>
        /// Unset, this reads true for groups that are not top-level and false for the top level.
        /// </summary>
        public bool ShowCaption { get => B(GridGroupOptionsStyleInfoStore.ShowCaptionProperty); set => SetValue(GridGroupOptionsStyleInfoStore.ShowCaptionProperty, value); }
        public bool ShowCaptionPlusMinus { get => B(GridGroupOptionsStyleInfoStore.ShowCaptionPlusMinusProperty); set => SetValue(GridGroupOptionsStyleInfoStore.ShowCaptionPlusMinusProperty, value); }
        public bool ShowGroupHeader { get => B(GridGroupOptionsStyleInfoStore.ShowGroupHeaderProperty); set => SetValue(GridGroupOptionsStyleInfoStore.ShowGroupHeaderProperty, value); }
        public bool ShowGroupFooter { get => B(GridGroupOptionsStyleInfoStore.ShowGroupFooterProperty); set => SetValue(GridGroupOptionsStyleInfoStore.ShowGroupFooterProperty, value); }
        public bool ShowSummaries { get => B(GridGroupOptionsStyleInfoStore.ShowSummariesProperty); set => SetValue(GridGroupOptionsStyleInfoStore.ShowSummariesProperty, value); }
        /// <summary>
        /// Unset, this is the opposite of ShowCaption: true only for a top-level style.
        /// </summary>
        public bool ShowColumnHeaders { get => B(GridGroupOptionsStyleInfoStore.ShowColumnHeadersProperty); set => SetValue(GridGroupOptionsStyleInfoStore.ShowColumnHeadersProperty, value); }
        public bool ShowStackedHeaders { get => B(GridGroupOptionsStyleInfoStore.ShowStackedHeadersProperty); set => SetValue(GridGroupOptionsStyleInfoStore.ShowStackedHeadersProperty, value); }
        public bool ShowFilterBar { get => B(GridGroupOptionsStyleInfoStore.ShowFilterBarProperty); set => SetValue(GridGroupOptionsStyleInfoStore.ShowFilterBarProperty, value); }
        public bool ShowFilterBarCondition { get => B(GridGroupOptionsStyleInfoStore.ShowFilterBarConditionProperty); set => SetValue(GridGroupOptionsStyleInfoStore.ShowFilterBarConditionProperty, value); }
        public bool AllowExpressionFilter { get => B(GridGroupOptionsStyleInfoStore.AllowExpressionFilterProperty); set => SetValue(GridGroupOptionsStyleInfoStore.AllowExpressionFilterProperty, value); }
        public bool ShowFilterStatusMessage { get => B(GridGroupOptionsStyleInfoStore.ShowFilterStatusMessageProperty); set => SetValue(GridGroupOptionsStyleInfoStore.ShowFilterStatusMessageProperty, value); }
        /// <summary>
        /// Unset, this reads 200.
        /// </summary>
        public int FilterStatusBarWidth { get => (int)GetValue(GridGroupOptionsStyleInfoStore.FilterStatusBarWidthProperty); set => SetValue(GridGroupOptionsStyleInfoStore.FilterStatusBarWidthProperty, value); }
        public bool ShowFilterBarTextCell { get => B(GridGroupOptionsStyleInfoStore.ShowFilterBarTextCellProperty); set => SetValue(GridGroupOptionsStyleInfoStore.ShowFilterBarTextCellProperty, value); }
        public bool AllowActiveFilteringMode { get => B(GridGroupOptionsStyleInfoStore.AllowActiveFilteringMode); set => SetValue(GridGroupOptionsStyleInfoStore.AllowActiveFilteringMode, value); }
        public string FilterStatusBarCssClass { get => (string)GetValue(GridGroupOptionsStyleInfoStore.FilterStatusBarCssClassProperty); set => SetValue(GridGroupOptionsStyleInfoStore.FilterStatusBarCssClassProperty, value); }
        public string FilterDialogAutoFormat { get => (string)GetValue(GridGroupOptionsStyleInfoStore.FilterDialogAutoFormatProperty); set => SetValue(GridGroupOptionsStyleInfoStore.FilterDialogAutoFormatProperty, value); }
        public string FilterDialogCssClass { get => (string)GetValue(GridGroupOptionsStyleInfoStore.FilterDialogCssClassProperty); set => SetValue(GridGroupOptionsStyleInfoStore.FilterDialogCssClassProperty, value); }
        public string FilterDialogStyleSheet { get => (string)GetValue(GridGroupOptionsStyleInfoStore.FilterDialogStyleSheetProperty); set => SetValue(GridGroupOptionsStyleInfoStore.FilterDialogStyleSheetProperty, value); }
        public bool ShowFilterEmptyOption { get => B(GridGroupOptionsStyleInfoStore.ShowFilterEmptyOptionProperty); set => SetValue(GridGroupOptionsStyleInfoStore.ShowFilterEmptyOptionProperty, value); }
        public bool ShowGroupSummaryWhenCollapsed { get => B(GridGroupOptionsStyleInfoStore.ShowGroupSummaryWhenCollapsedProperty); set => SetValue(GridGroupOptionsStyleInfoStore.ShowGroupSummaryWhenCollapsedProperty, value); }
        public bool ShowGroupPreview { get => B(GridGroupOptionsStyleInfoStore.ShowGroupPreviewProperty); set => SetValue(GridGroupOptionsStyleInfoStore.ShowGroupPreviewProperty, value); }
        public bool ShowCaptionSummaryCells { get => B(GridGroupOptionsStyleInfoStore.ShowCaptionSummaryCellsProperty); set => SetValue(GridGroupOptionsStyleInfoStore.ShowCaptionSummaryCellsProperty, value); }
        public bool IsExpandedInitialValue { get => B(GridGroupOptionsStyleInfoStore.IsExpandedInitialValueProperty); set => SetValue(GridGroupOptionsStyleInfoStore.IsExpandedInitialValueProperty, value); }
        public bool ShowEmptyGroups { get => B(GridGroupOptionsStyleInfoStore.ShowEmptyGroupsProperty); set => SetValue(GridGroupOptionsStyleInfoStore.ShowEmptyGroupsProperty, value); }
    }
}
