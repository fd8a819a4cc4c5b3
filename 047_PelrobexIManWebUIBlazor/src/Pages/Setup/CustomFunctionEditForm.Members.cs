// The rest of CustomFunctionEditForm (written from its markup): the opened function's parameters, read from its header
// as an edit of the body reads them.
namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;

public partial class CustomFunctionEditForm
{
    protected override void OnParametersSet() => _expandoParameters ??= Arguments(CustomFunction?.Body);
}
