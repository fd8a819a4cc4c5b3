using Syncfusion.Diagram.Base.Wizard;

namespace Syncfusion.Web.UI.WebControls.Diagram.Wizards
{
    /// <summary>
    /// Design-time wizard of the palette group bar: asks for the palette files the dropped control loads.
    /// </summary>
    public class DiagramWebOnLoadWizard : DiagramLoadBaseWizard
    {
        public DiagramWebOnLoadWizard(PaletteGroupBar paletteGroupBar)
        {
            this.Text = "Load palettes into " + paletteGroupBar.ID;
        }
    }
}
