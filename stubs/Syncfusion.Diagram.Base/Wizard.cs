// Stand-in for the diagram base library's design-time load wizard: a dialog that asks for the palette
// (.edp) files to load into a control dropped on a designer.
using System.Windows.Forms;

namespace Syncfusion.Diagram.Base.Wizard
{
    public class DiagramLoadBaseWizard : Form
    {
        /// <summary>Whether the wizard opens when a control is dropped on a designer.</summary>
        public static bool AutoRunWizard { get; set; }

        public static bool GetAutoRunWizard() { return AutoRunWizard; }

        /// <summary>The palette files chosen in the dialog.</summary>
        public string[] EDPPath { get; protected set; } = new string[0];

        /// <summary>Opens a file dialog for palette files as soon as the wizard is shown.</summary>
        protected override void OnShown(System.EventArgs e)
        {
            base.OnShown(e);
            using (var dialog = new OpenFileDialog { Filter = "Palette Files (*.edp)|*.edp|All Files (*.*)|*.*", Multiselect = true })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    EDPPath = dialog.FileNames;
            }
            Close();
        }
    }
}
