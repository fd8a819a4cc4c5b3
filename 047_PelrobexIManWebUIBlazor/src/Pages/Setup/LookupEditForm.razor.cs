/*
 * Renders an edit form for a LookupDto and checks the lookup through the entity check processor.
 * BuildRenderTree binds each input directly to a Lookup property, and the IsInternal flag switches
 * between the internal table dropdown and the connection and SQL fields. Connection string edits
 * go through OnConnectionChanged to RefreshConnectionParameters, which counts the string's
 * replacement tokens and rebuilds one named parameter per token, resolving a ManagedId reference
 * through the connection data manager and keeping values already typed. The where clause component
 * reports its parsed parameters to OnQueryChanged. The test button trims the fields, recounts the
 * parameters and sends both parameter lists in a LookupCheckRequest, and the result feeds
 * LookupMaterialisation on the next render.
 */
using System.Linq.Expressions;
using System.Net.Http.Json;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Pelrobex.Data.Model.DbConnection;
using Pelrobex.Data.Model.Lookups;
using Pelrobex.IManWebUI.Blazor.ApplicationState;
using Pelrobex.IManWebUI.Blazor.ApplicationState.Enums;
using Pelrobex.IManWebUI.Blazor.Components;
using Pelrobex.IManWebUI.Blazor.Components.Secrets;
using Pelrobex.IManWebUI.Blazor.Data;
using Pelrobex.IManWebUI.Blazor.Utils;
using Pelrobex.InternalServices.EntityCheck.Model;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Inputs;
using ExpandoStringParameter = Pelrobex.InternalServices.EntityCheck.Model.ExpandoStringParameter;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;

public partial class LookupEditForm : ComponentBase
{
    /// <summary>
    /// Where-clause parameters as last reported by the ExpandoStringParameter component through
    /// OnQueryChanged; Test copies them into the request.
    /// </summary>
    private List<ExpandoParameter> _expandoParameters;
    /// <summary>
    /// One entry per connection-string replacement token, named "1" to "N" in order, replaced as a
    /// whole list by RefreshConnectionParameters and rendered as one text box per entry.
    /// </summary>
    private List<ExpandoParameter> _connectionParameters;
    /// <summary>
    /// Filled by the render tree's reference capture, so it is only usable after a render, which is
    /// why OnAfterRenderAsync is the place that touches it.
    /// </summary>
    private SfDropDownList<string, LookupTableDto> lookupTableDropdown;

    [Inject] protected IEntityCheckRequestProcessor EntityCheckRequestProcessor { get; set; }

    [Inject] protected ManagedDbConnectionDataManager DbConnectionDataManager { get; set; }

    [Parameter] public LookupDto Lookup { get; set; }
    /// <summary>
    /// Set by Test from the processor's reply and passed to LookupMaterialisation on each render;
    /// stays null until the first check returns.
    /// </summary>
    protected LookupCheckResult LookupCheckResult { get; set; }

    [Inject] private HttpClient httpClient { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Scoped to the #lookup-materialisation grid, tightening its cell and header padding and
        // table spacing.
        builder.AddMarkupContent(0, "<style>\r\n    #lookup-materialisation > .e-edit-dialog .e-gridform .e-table {\r\n        border-spacing: 0px;\r\n    }\r\n\r\n    #lookup-materialisation > .e-grid .e-gridheader tr th:first-child {\r\n        padding-left: 5px;\r\n    }\r\n\r\n    #lookup-materialisation > .e-grid .e-rowcell {\r\n        padding: 5px 5px;\r\n    }\r\n\r\n    #lookup-materialisation > .e-grid .e-headercell, .e-grid .e-detailheadercell {\r\n        padding: 0 5px 0;\r\n    }\r\n</style>\r\n\r\n");
        builder.OpenElement(1, "div");
        builder.AddAttribute(2, "class", "setup-container");
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "materialise-bevel-corner setup-pane");
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "style", "color:var(--th-text)");

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "style", "padding-top:15px");
        builder.AddMarkupContent(9, "<div><h6>Id</h6></div>\r\n                ");
        builder.OpenElement(10, "div");
        builder.OpenComponent<SfTextBox>(11);
        builder.AddComponentParameter(12, "ID", "Id");
        // The Id can only be typed while it is empty; once a lookup has an Id, the box renders
        // disabled.
        builder.AddComponentParameter(13, "Enabled", string.IsNullOrEmpty(Lookup.Id));
        builder.AddComponentParameter(14, "maxlength", "12");
        builder.AddComponentParameter(15, "Value", Lookup.Id);
        // ValueChanged writes back into Lookup and ValueExpression names the bound property, the
        // same pair that @bind-Value would generate; every bound field below follows this pattern.
        builder.AddComponentParameter(16, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Lookup.Id = value));
        builder.AddComponentParameter(17, "ValueExpression", (Expression<Func<string>>)(() => Lookup.Id));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(18, "\r\n\r\n            ");

        builder.OpenElement(19, "div");
        builder.AddAttribute(20, "style", "padding-top:15px");
        builder.AddMarkupContent(21, "<div><h6>Description</h6></div>\r\n                ");
        builder.OpenElement(22, "div");
        builder.OpenComponent<SfTextBox>(23);
        builder.AddComponentParameter(24, "ID", "Description");
        builder.AddComponentParameter(25, "maxlength", "60");
        builder.AddComponentParameter(26, "Value", Lookup.Description);
        builder.AddComponentParameter(27, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Lookup.Description = value));
        builder.AddComponentParameter(28, "ValueExpression", (Expression<Func<string>>)(() => Lookup.Description));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(29, "\r\n\r\n            ");

        builder.OpenElement(30, "div");
        builder.AddAttribute(31, "style", "padding-top:15px");
        builder.OpenElement(32, "div");
        builder.OpenElement(33, "h6");
        builder.AddContent(34, "Use IMan Lookup Table ");
        builder.OpenComponent<SfCheckBox<bool>>(35);
        builder.AddComponentParameter(36, "Name", "IsInternal");
        builder.AddComponentParameter(37, "Label", "");
        // Toggling this re-renders the form: the table dropdown is enabled only when IsInternal is
        // true, and the connection, SQL and option fields are enabled only when it is false.
        builder.AddComponentParameter(38, "Checked", Lookup.IsInternal);
        builder.AddComponentParameter(39, "CheckedChanged", EventCallback.Factory.Create<bool>(this, value => Lookup.IsInternal = value));
        builder.AddComponentParameter(40, "CheckedExpression", (Expression<Func<bool>>)(() => Lookup.IsInternal));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(41, "\r\n\r\n            ");

        builder.OpenElement(42, "div");
        builder.AddAttribute(43, "style", "padding-top:15px");
        builder.AddMarkupContent(44, "<div><h6>IMan Lookup Table</h6></div>\r\n                ");
        builder.OpenElement(45, "div");
        builder.OpenComponent<SfDropDownList<string, LookupTableDto>>(46);
        builder.AddComponentParameter(47, "ID", "IManLookupTable");
        builder.AddComponentParameter(48, "Enabled", Lookup.IsInternal);
        builder.AddComponentParameter(49, "Value", Lookup.InternalLookupTable);
        builder.AddComponentParameter(50, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Lookup.InternalLookupTable = value));
        builder.AddComponentParameter(51, "ValueExpression", (Expression<Func<string>>)(() => Lookup.InternalLookupTable));
        // The dropdown's child content comes from LookupTableDropdownContent.
        builder.AddAttribute(52, "ChildContent", LookupTableDropdownContent);
        builder.AddComponentReferenceCapture(60, component => lookupTableDropdown = (SfDropDownList<string, LookupTableDto>)component);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(61, "\r\n            ");

        builder.OpenElement(62, "div");
        builder.AddAttribute(63, "style", "padding-top:15px");
        builder.AddMarkupContent(64, "<div><h6>Database Connection</h6></div>\r\n                ");
        builder.OpenElement(65, "div");
        builder.OpenComponent<ManagedDatabaseConnectionControl>(66);
        builder.AddComponentParameter(67, "ConnectionString", Lookup.ConnectionString);
        // Both this control and ConnectionStringReveal report edits through OnConnectionChanged,
        // so a change from either one recounts the connection parameters.
        builder.AddComponentParameter(68, "ConnectionStringChanged", EventCallback.Factory.Create<string>(this, OnConnectionChanged));
        builder.AddComponentParameter(69, "Enabled", !Lookup.IsInternal);
        builder.CloseComponent();
        builder.AddMarkupContent(70, "\r\n                    ");
        builder.OpenComponent<ConnectionStringReveal>(71);
        builder.AddComponentParameter(72, "Value", Lookup.ConnectionString);
        builder.AddComponentParameter(73, "ValueChanged", EventCallback.Factory.Create<string>(this, OnConnectionChanged));
        builder.AddComponentParameter(74, "RevealArea", "Lookup");
        builder.AddComponentParameter(75, "RevealId", Lookup.Id);
        builder.CloseComponent();
        builder.CloseElement();

        // The loop reuses the same sequence numbers for each item, so SetKey on the parameter name
        // is what lets Blazor match a text box to its parameter when the list is rebuilt with more
        // or fewer entries.
        foreach (var connectionParameter in _connectionParameters)
        {
            builder.OpenElement(76, "div");
            builder.SetKey(connectionParameter.Name);
            builder.OpenComponent<SfTextBox>(77);
            builder.AddComponentParameter(78, "FloatLabelType", FloatLabelType.Auto);
            // For parameter "2" the placeholder reads "Connection Parameter - %2".
            builder.AddComponentParameter(79, "Placeholder", "Connection Parameter - %" + connectionParameter.Name);
            builder.AddComponentParameter(80, "ID", "ConnectionParameter" + connectionParameter.Name);
            builder.AddComponentParameter(81, "Enabled", !Lookup.IsInternal);
            builder.AddComponentParameter(82, "Value", connectionParameter.Value);
            // Each iteration's lambda captures its own connectionParameter, so typing in a box
            // updates only that entry's Value.
            builder.AddComponentParameter(83, "ValueChanged", EventCallback.Factory.Create<string>(this, value => connectionParameter.Value = value));
            builder.AddComponentParameter(84, "ValueExpression", (Expression<Func<string>>)(() => connectionParameter.Value));
            builder.CloseComponent();
            builder.CloseElement();
        }

        builder.CloseElement();
        builder.AddMarkupContent(85, "\r\n            ");

        builder.OpenElement(86, "div");
        builder.OpenElement(87, "div");
        builder.AddAttribute(88, "style", "padding-top:15px");
        builder.AddMarkupContent(89, "<div><h6>Select Clause</h6></div>\r\n                    ");
        builder.OpenElement(90, "div");
        builder.OpenComponent<SfTextBox>(91);
        builder.AddComponentParameter(92, "ID", "SqlSelect");
        builder.AddComponentParameter(93, "Label", "");
        builder.AddComponentParameter(94, "Enabled", !Lookup.IsInternal);
        builder.AddComponentParameter(95, "Value", Lookup.SqlSelect);
        builder.AddComponentParameter(96, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Lookup.SqlSelect = value));
        builder.AddComponentParameter(97, "ValueExpression", (Expression<Func<string>>)(() => Lookup.SqlSelect));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(98, "\r\n\r\n                ");

        builder.OpenElement(99, "div");
        builder.AddAttribute(100, "style", "padding-top:15px");
        builder.AddMarkupContent(101, "<div><h6>From Clause</h6></div>\r\n                    ");
        builder.OpenElement(102, "div");
        builder.OpenComponent<SfTextBox>(103);
        builder.AddComponentParameter(104, "ID", "SqlFrom");
        builder.AddComponentParameter(105, "Label", "");
        builder.AddComponentParameter(106, "Enabled", !Lookup.IsInternal);
        builder.AddComponentParameter(107, "Value", Lookup.SqlFrom);
        builder.AddComponentParameter(108, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Lookup.SqlFrom = value));
        builder.AddComponentParameter(109, "ValueExpression", (Expression<Func<string>>)(() => Lookup.SqlFrom));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(110, "\r\n\r\n                ");

        // Written in full because the ExpandoStringParameter alias at the top refers to the model
        // type, not this component.
        builder.OpenComponent<Pelrobex.IManWebUI.Blazor.Components.ExpandoStringParameter>(111);
        builder.AddComponentParameter(112, "Title", "Where Clause");
        builder.AddComponentParameter(113, "ExpandoString", Lookup.SqlWhere);
        // The component uses TokenizeExpandoString to split the where string into parameters and
        // hands both the string and the list back through OnQueryChanged.
        builder.AddComponentParameter(114, "Parser", new Func<string, List<ExpandoParameter>>(ExpandoStringParser.TokenizeExpandoString));
        builder.AddComponentParameter(115, "Enabled", !Lookup.IsInternal);
        builder.AddComponentParameter(116, "ParametersChanged", EventCallback.Factory.Create<ExpandoParameterChangeArgs>(this, OnQueryChanged));
        builder.CloseComponent();
        builder.AddMarkupContent(117, "\r\n                ");

        builder.OpenElement(118, "div");
        builder.AddAttribute(119, "style", "padding-top:15px");
        builder.OpenElement(120, "div");
        builder.OpenElement(121, "h6");
        builder.AddContent(122, "Safe Lookup ");
        builder.OpenComponent<SfCheckBox<bool>>(123);
        builder.AddComponentParameter(124, "Name", "UseSafeLookup");
        builder.AddComponentParameter(125, "Label", "");
        // Uses Disabled rather than Enabled, so the condition is IsInternal itself instead of its
        // negation.
        builder.AddComponentParameter(126, "Disabled", Lookup.IsInternal);
        builder.AddComponentParameter(127, "Checked", Lookup.UseSafeLookup);
        builder.AddComponentParameter(128, "CheckedChanged", EventCallback.Factory.Create<bool>(this, value => Lookup.UseSafeLookup = value));
        builder.AddComponentParameter(129, "CheckedExpression", (Expression<Func<bool>>)(() => Lookup.UseSafeLookup));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(130, "\r\n                ");

        builder.OpenElement(131, "div");
        builder.AddAttribute(132, "style", "padding-top:15px");
        builder.OpenElement(133, "div");
        builder.OpenElement(134, "h6");
        builder.AddContent(135, "Cache Lookup ");
        builder.OpenComponent<SfCheckBox<bool>>(136);
        builder.AddComponentParameter(137, "Name", "CacheLookup");
        builder.AddComponentParameter(138, "Label", "");
        builder.AddComponentParameter(139, "Disabled", Lookup.IsInternal);
        builder.AddComponentParameter(140, "Checked", Lookup.CacheLookup);
        builder.AddComponentParameter(141, "CheckedChanged", EventCallback.Factory.Create<bool>(this, value => Lookup.CacheLookup = value));
        builder.AddComponentParameter(142, "CheckedExpression", (Expression<Func<bool>>)(() => Lookup.CacheLookup));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(143, "\r\n            ");

        builder.OpenComponent<TestButton>(144);
        builder.AddComponentParameter(145, "OnClick", EventCallback.Factory.Create(this, () => OnValidateClicked()));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(146, "\r\n    ");

        builder.OpenElement(147, "div");
        builder.AddAttribute(148, "class", "materialise-bevel-corner setup-pane");
        builder.OpenComponent<LookupMaterialisation>(149);
        // Receives whatever Test last stored; it is null before the first check.
        builder.AddComponentParameter(150, "LookupCheckResult", LookupCheckResult);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Returns how many replacement tokens the connection string carries: zero for null or empty,
    /// the token count of the referenced connection for a ManagedId reference, and otherwise the
    /// token count of the string itself.
    /// </summary>
    private async Task<int> GetConnectionParameterCount(string connectionString)
    {
        if (string.IsNullOrEmpty(connectionString)) return 0;

        if (connectionString.StartsWith("ManagedId=", StringComparison.OrdinalIgnoreCase))
        {
            try
            {
                // Reads the full connection list with an empty request on every call; if the
                // result is not an IEnumerable<DbConnectionDto>, the as-cast yields null and the
                // lookup below falls through to zero.
                var dbConnections = await DbConnectionDataManager.ReadAsync(new DataManagerRequest(), null) as IEnumerable<DbConnectionDto>;
                // The managed id is whatever follows the prefix; the data manager lists each
                // connection under its reference ("ManagedId=abc"), compared with an exact,
                // case-sensitive match, although the prefix itself matches in any case. If nothing
                // matches, the count is zero; else it is the replacement tokens of its string.
                var connection = dbConnections?.FirstOrDefault(a => a.Id == ManagedConnectionReference.For(connectionString["ManagedId=".Length..]));
                return connection == null ? 0 : ExpandoStringParser.ReplacementTokenCount(connection.ConnectionString);
            }
            catch (Exception)
            {
                //ignore - this means its probably not been validated yet
                return 0;
            }
        }
        else
        {
            // Raw connection strings are counted directly, with no lookup.
            return ExpandoStringParser.ReplacementTokenCount(connectionString);
        }

    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            // Only internal lookups use the dropdown, and the reference exists only once the first
            // render has captured it; after refreshing its data, StateHasChanged asks for a render
            // that shows the refreshed list.
            if (Lookup?.IsInternal is true && lookupTableDropdown != null)
            {
                await lookupTableDropdown.RefreshDataAsync();
                StateHasChanged();
            }
        }

        // Runs on every render, including the first.
        await OnAfterRenderAsyncCallback(firstRender);
    }

    async Task OnConnectionChanged(string connectionString)
    {
        // Stored before the refresh because RefreshConnectionParameters reads the count from
        // Lookup.ConnectionString.
        Lookup.ConnectionString = connectionString;
        await RefreshConnectionParameters();
    }

    async Task OnValidateClicked()
    {
        if (Lookup != null)
        {
            // Trimming leaves null fields null; trimming the connection string first means a value
            // such as " ManagedId=abc" now matches the prefix when the parameters are recounted.
            Lookup.Id = Lookup.Id?.Trim();
            Lookup.Description = Lookup.Description?.Trim();
            Lookup.InternalLookupTable = Lookup.InternalLookupTable?.Trim();
            Lookup.ConnectionString = Lookup.ConnectionString?.Trim();
            Lookup.SqlSelect = Lookup.SqlSelect?.Trim();
            Lookup.SqlFrom = Lookup.SqlFrom?.Trim();
            Lookup.SqlWhere = Lookup.SqlWhere?.Trim();

            await RefreshConnectionParameters();
        }

        // Runs whether or not Lookup is set.
        await Test(Lookup);
    }
    async Task OnQueryChanged(ExpandoParameterChangeArgs e)
    {
        // Keeps the edited where string and its parsed parameters together, so Test sends
        // parameters that match the saved clause.
        Lookup.SqlWhere = e.ExpandoString;
        _expandoParameters = e.ExpandoParameters;
        // Nothing is awaited here; this only satisfies the async signature.
        await Task.CompletedTask;
    }

    /// <summary>
    /// Rebuilds the list by position while keeping values by name: with "1"="a" and "2"="b" and a
    /// new count of 3, the result is "1"="a", "2"="b", "3"=null; a count of 1 keeps only "1"="a",
    /// and a count of 0 gives an empty list.
    /// </summary>
    async Task RefreshConnectionParameters()
    {
        var tokenCount = await GetConnectionParameterCount(Lookup.ConnectionString);
        // Capacity is set to the exact count because one entry is added per token.
        var connectionParameters = new List<ExpandoParameter>(tokenCount);

        for (int i = 1; i <= tokenCount; i++)
        {
            var name = i.ToString();
            var existingParameter = _connectionParameters.FirstOrDefault(p => p.Name == name);

            connectionParameters.Add(new ExpandoParameter { Name = name, Value = existingParameter?.Value });
        }

        _connectionParameters = connectionParameters;
    }

    /// <summary>
    /// Sends the lookup with both parameter lists to the "LookupCheck" processor and stores the
    /// reply for LookupMaterialisation to display.
    /// </summary>
    async Task Test(LookupDto lookupDto)
    {
        try
        {
            if (LookupCheckResult != null)
            {
                // Clears the previous result's message before the call, so if the processor
                // throws, the old result is shown without its earlier error.
                LookupCheckResult.ExceptionMessage = string.Empty;
            }

            // Both lists are copied into the model's ExpandoStringParameter type, the alias at the
            // top, keeping the name and value of each entry.
            LookupCheckRequest request = new()
            {
                Lookup = lookupDto,
                Parameters = _expandoParameters.Select(p => new ExpandoStringParameter
                {
                    Name = p.Name,
                    Value = p.Value
                }).ToList(),
                ConnectionParameters = _connectionParameters.Select(p => new ExpandoStringParameter
                {
                    Name = p.Name,
                    Value = p.Value
                }).ToList()
            };

            LookupCheckResult = await EntityCheckRequestProcessor.Process<LookupCheckRequest, LookupCheckResult>(request, "LookupCheck");

            // A reply that is not Ok becomes an exception carrying its message, so it takes the
            // same path as a processor failure.
            if (!LookupCheckResult.Ok) throw new(LookupCheckResult.ExceptionMessage);
        }
        catch (Exception)
        {
            // Renders before rethrowing, so LookupMaterialisation receives the current result; the
            // exception then carries on to OnValidateClicked and the button's callback.
            StateHasChanged(); //this will force display of error message
            throw;
        }
    }
}
