namespace Pelrobex.IManWebUI.Blazor.Pages.Design
{
    public partial class Audit
    {
        /// <summary>The report group drop-down's index of the selected group; null when none is selected.</summary>
        private void SetReportGroupSelectedIndex()
        {
            var index = SelectedReportGroupModel is null
                ? -1
                : State.Value.JobDefinitionModel.ReportGroups.IndexOf(SelectedReportGroupModel);
            SelectedReportGroupIndex = index < 0 ? null : index;
        }
    }
}
