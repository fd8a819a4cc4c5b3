/*
 * Renders an editor for a database transform's connection settings and reports each edit to the
 * parent as a small dictionary through PropertiesChanged. The connection string is edited through
 * two child components that both show ConnectionString(), and an edit from either one emits only
 * the connection string key. When parameters are shown, each parameter name gets a row with a
 * dropdown of the top record's field ids and, outside read mode, a sample-value textbox. Field and
 * sample edits are stored in the _fields and _samples maps, and both maps then pass through
 * Retained and are serialised and emitted together.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Pelrobex.IManWebUI.Blazor.Components.Secrets;
using Pelrobex.Utils;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Inputs;

namespace Pelrobex.IManWebUI.Blazor.Components.IOControllers
{
    /// <summary>
    /// Panel controller for the database input and output transforms.
    /// Edits the database connection string and, where the transform exposes
    /// connection parameters, binds each parameter to a field of the top record
    /// together with an optional sample value.
    /// </summary>
    public partial class DbIOControllerPanel : ComponentBase
    {

        /// <summary>
        /// Help tip text for write transforms; ParametersHelp picks this one whenever ReadMode is
        /// false.
        /// </summary>
        protected const string PARAMETERS_HELP =
                              "Each parameter chooses the database a record is written to. Bind it to a field on the " +
                              "output record below - map that field from the source and leave its column empty so it " +
                              "is not written to a table. The sample value names one database so tables and columns " +
                              "can still be listed while designing.";

        /// <summary>
        /// Help tip text used in ParametersHelp when ReadMode is true.
        /// </summary>
        protected const string READ_PARAMETERS_HELP =
                              "Each parameter chooses the database read from. Bind it to a field supplied by the " +
                              "preceding transform - every incoming row is read with its own resolved connection, " +
                              "and the designer resolves from the preceding transform's first preview row.";

        /// <summary>
        /// Keys for the emitted dictionaries. A connection string edit sends only the first key; a
        /// parameter edit sends the second and, outside read mode, the third.
        /// </summary>
        protected const string CONNECT_STRING_PROPERTY    = "connectstring";
        private   const string CONNECT_PARAM_FIELDS_PROPERTY  = "connectparamfields";
        private   const string CONNECT_PARAM_SAMPLES_PROPERTY = "connectparamsamples";

        private Dictionary<string, string>? _observedProperties;
        /// <summary>
        /// Maps a parameter name to its chosen field id (_fields) or typed sample value (_samples).
        /// A cleared value is stored as an empty string, not removed.
        /// </summary>
        private Dictionary<string, string>  _fields  = new();
        private Dictionary<string, string>  _samples = new();
        /// <summary>
        /// Set to null by both connection-string handlers before they emit the new value.
        /// </summary>
        private string?                     _revealedConnectionString;

        [Parameter] public Dictionary<string, string>? Properties                { get; set; }
        /// <summary>
        /// Passed to ConnectionStringReveal as RevealId; together with area "Job" and field
        /// "connectstring" it identifies the value to reveal.
        /// </summary>
        [Parameter] public string?                     TransformHash             { get; set; }
        [Parameter] public bool                        Enabled                   { get; set; }

        /// <summary>
        /// The connection parameter names - the switch that shows the section.
        /// </summary>
        [Parameter] public List<string> ConnectionParameterNames { get; set; } = new();

        /// <summary>
        /// The same list feeds the dropdown on every parameter row.
        /// </summary>
        [Parameter] public List<string> TopRecordFieldIds { get; set; } = new();
        /// <summary>
        /// Not enough on its own: ShowParameters also requires at least one parameter name.
        /// </summary>
        [Parameter] public bool ShowConnectionParameters  { get; set; }

        /// <summary>
        /// Whether this controller is hosting a read transform - no sample
        /// textbox is shown and no sample map is emitted.
        /// </summary>
        [Parameter] public bool ReadMode { get; set; }

        /// <summary>
        /// Each invocation carries a new dictionary holding only the keys that edit touched, never
        /// the full property set.
        /// </summary>
        [Parameter] public EventCallback<Dictionary<string, string>> PropertiesChanged { get; set; }

        /// <summary>
        /// Handles ValueChanged from ConnectionStringReveal. It does the same work as
        /// OnConnectionStringChanged, so both child components update the connection string in the
        /// same way.
        /// </summary>
        public async Task OnRevealChanged(string value)
        {
            _revealedConnectionString = null;
            var properties = new Dictionary<string, string>() { { CONNECT_STRING_PROPERTY, value } };
            await PropertiesChanged.InvokeAsync(properties);
        }

        /// <summary>
        /// Handles ConnectionStringChanged from ManagedDatabaseConnectionControl.
        /// </summary>
        public async Task OnConnectionStringChanged(string value)
        {
            _revealedConnectionString = null;
            var properties = new Dictionary<string, string>() { { CONNECT_STRING_PROPERTY, value } };
            await PropertiesChanged.InvokeAsync(properties);
        }

        /// <summary>
        /// Example: with ShowConnectionParameters true but an empty ConnectionParameterNames list,
        /// this is false and the whole parameter section is skipped.
        /// </summary>
        protected bool ShowParameters => ShowConnectionParameters && ConnectionParameterNames.Count > 0;

        protected string ParametersHelp => ReadMode ? READ_PARAMETERS_HELP : PARAMETERS_HELP;

        /// <summary>
        /// A null from the dropdown's clear button becomes an empty string before the comparison.
        /// If the result equals FieldFor(name), nothing is stored or emitted. For example, clearing
        /// a row whose FieldFor returns "" emits nothing.
        /// </summary>
        public async Task OnFieldChanged(string name, string? value)
        {
            string v = value ?? string.Empty;
            if (v == FieldFor(name))
            {
                return;
            }
            // An empty string is stored like any other value. Whether it reaches the output
            // depends on Retained.
            _fields[name] = v;
            await EmitParameterMaps();
        }

        /// <summary>
        /// Unlike OnFieldChanged there is no equality check, so every sample change resends both
        /// maps.
        /// </summary>
        public async Task OnSampleChanged(string name, string? value)
        {
            _samples[name] = value ?? string.Empty;
            await EmitParameterMaps();
        }

        /// <summary>
        /// Emits the retained <c>connectparamfields</c> map and, unless in read
        /// mode, the retained <c>connectparamsamples</c> map.
        /// </summary>
        private async Task EmitParameterMaps()
        {
            // The fields map is sent on every parameter edit, even a sample edit, so the parent
            // always gets the current field bindings along with the samples.
            var fields = Retained(_fields);
            Dictionary<string, string> properties = new ()
            {
                { CONNECT_PARAM_FIELDS_PROPERTY, ConnectionStringParser.ToKeyValueString(fields, true) }
            };
            // In read mode the samples key is left out of the dictionary entirely; it is not sent
            // as an empty map.
            if (!ReadMode)
            {
                properties[CONNECT_PARAM_SAMPLES_PROPERTY] = ConnectionStringParser.ToKeyValueString(Retained(_samples), true);
            }
            await PropertiesChanged.InvokeAsync(properties);
        }

        /// <summary>
        /// Layout order: heading, managed connection control, reveal control, then the optional
        /// parameter section, all inside one div.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "db-io-controller");
            builder.AddAttribute(2, "b-4cj3a7m3fb");
            builder.AddMarkupContent(3, "<h6 b-4cj3a7m3fb>Database Connection/Connection String</h6>\r\n    ");

            // Both this control and the reveal control below get ConnectionString(), and a change
            // from either flows back through its own handler.
            builder.OpenComponent<ManagedDatabaseConnectionControl>(4);
            builder.AddComponentParameter(5, "ConnectionString", ConnectionString());
            builder.AddComponentParameter(6, "ConnectionStringChanged", EventCallback.Factory.Create<string>(this, OnConnectionStringChanged));
            builder.AddComponentParameter(7, "Enabled", Enabled);
            builder.CloseComponent();
            builder.AddMarkupContent(8, "\r\n    ");

            builder.OpenComponent<ConnectionStringReveal>(9);
            builder.AddComponentParameter(10, "Value", ConnectionString());
            builder.AddComponentParameter(11, "ValueChanged", EventCallback.Factory.Create<string>(this, OnRevealChanged));
            builder.AddComponentParameter(12, "RevealArea", "Job");
            builder.AddComponentParameter(13, "RevealId", TransformHash);
            builder.AddComponentParameter(14, "RevealField", CONNECT_STRING_PROPERTY);
            builder.AddComponentParameter(15, "Enabled", Enabled);
            builder.CloseComponent();

            // The parameter block is rendered only when ShowParameters holds.
            if (ShowParameters)
            {
                builder.OpenElement(16, "div");
                builder.AddAttribute(17, "class", "db-io-controller-params");
                builder.AddAttribute(18, "b-4cj3a7m3fb");

                builder.OpenElement(19, "h6");
                builder.AddAttribute(20, "class", "db-io-controller-params-heading");
                builder.AddAttribute(21, "b-4cj3a7m3fb");
                builder.AddMarkupContent(22, "\r\n                Connection Parameters\r\n                ");
                builder.OpenComponent<HelpTip>(23);
                builder.AddComponentParameter(24, "Text", ParametersHelp);
                builder.CloseComponent();
                builder.CloseElement();

                // Each row reuses sequence numbers 25 to 51 on every pass. Blazor matches these
                // rows by position, so reordering ConnectionParameterNames updates the existing
                // rows in place.
                foreach (var name in ConnectionParameterNames)
                {
                    builder.OpenElement(25, "div");
                    builder.AddAttribute(26, "class", "db-io-controller-param-row");
                    builder.AddAttribute(27, "b-4cj3a7m3fb");

                    builder.OpenElement(28, "span");
                    builder.AddAttribute(29, "class", "db-io-controller-param-name");
                    builder.AddAttribute(30, "title", ParameterLabel(name));
                    builder.AddAttribute(31, "b-4cj3a7m3fb");
                    builder.AddContent(32, ParameterLabel(name));
                    builder.CloseElement();
                    builder.AddMarkupContent(33, "\r\n                    ");

                    builder.OpenComponent<SfDropDownList<string, string>>(34);
                    builder.AddComponentParameter(35, "CssClass", "db-io-controller-param-field");
                    builder.AddComponentParameter(36, "ShowClearButton", true);
                    builder.AddComponentParameter(37, "FloatLabelType", FloatLabelType.Auto);
                    builder.AddComponentParameter(38, "Placeholder", "Field");
                    builder.AddComponentParameter(39, "DataSource", (IEnumerable<string>)TopRecordFieldIds);
                    builder.AddComponentParameter(40, "Value", FieldFor(name));
                    builder.AddComponentParameter(41, "Enabled", Enabled);
                    // The value-change event is wired through a DropDownListEvents child. Because
                    // C# gives each foreach iteration its own name variable, each row's callback
                    // reports its own parameter.
                    builder.AddAttribute(42, "ChildContent", (RenderFragment)(eventsBuilder =>
                    {
                        eventsBuilder.OpenComponent<DropDownListEvents<string, string>>(43);
                        eventsBuilder.AddComponentParameter(44, "ValueChange",
                            EventCallback.Factory.Create<ChangeEventArgs<string, string>>(this, args => OnFieldChanged(name, args.Value)));
                        eventsBuilder.CloseComponent();
                    }));
                    builder.CloseComponent();

                    // Read transforms get no sample textbox, matching EmitParameterMaps, which
                    // omits the samples map in read mode.
                    if (!ReadMode)
                    {
                        builder.OpenComponent<SfTextBox>(45);
                        builder.AddComponentParameter(46, "CssClass", "db-io-controller-param-sample");
                        builder.AddComponentParameter(47, "FloatLabelType", FloatLabelType.Auto);
                        builder.AddComponentParameter(48, "Placeholder", "Sample value");
                        builder.AddComponentParameter(49, "Value", SampleFor(name));
                        builder.AddComponentParameter(50, "Enabled", Enabled);
                        // Each row's textbox passes its own name to OnSampleChanged, so it only
                        // ever writes that parameter's entry in _samples.
                        builder.AddComponentParameter(51, "ValueChanged",
                            EventCallback.Factory.Create<string>(this, value => OnSampleChanged(name, value)));
                        builder.CloseComponent();
                    }

                    builder.CloseElement();
                }

                // Closes the parameter section div opened before the loop.
                builder.CloseElement();
            }

            // Closes the outer db-io-controller div.
            builder.CloseElement();
        }
    }
}
