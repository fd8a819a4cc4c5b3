/*
 * Lists the cell kinds with explicit int values 0 to 14, so each name keeps a fixed number.
 */
namespace Syncfusion.Web.UI.WebControls.Grid.Grouping.Designers
{
	enum CellType : int 
	{
		TextBox = 0,
		PushButton = 1,
		RowHeaderCell = 2,
		IndentCell = 3,
		Static = 4,
		MonthCalendar = 5,
		CheckBox = 6,
		NumericUpDown = 7,
		Currency = 8,
		MaskEdit = 9,
		ComboBox = 10,
		ForeignKeyCell = 11,
		RadioButton = 12,
		FilterBarCell = 13,
		Image = 14
	}
}
