#pragma warning disable 1591

namespace ASP
{
    
    
    /// <summary>
    /// setup_lookuptables_ascx
    /// </summary>
    public partial class setup_lookuptables_ascx : global::Pelrobex.IManWebUI.Setup.LookupTables
    {
        
        /// <summary>
        /// Returns the descriptor for FLD12TYP, which control14 adds as its 50th entry. Its
        /// zero-based index is 49, because the descriptor from controlK lands at index K minus 15
        /// when the collection starts empty: 64 − 15 = 49. DebuggerNonUserCodeAttribute marks the
        /// method as non-user code, so a debugger running with Just My Code steps over it rather
        /// than into it.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control64() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl;
            // A new instance is made on every call and nothing is cached in a field, so no two
            // columns can end up sharing one descriptor object through this method.
            __ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            #line 57 "..\..\UserInterface\Setup\LookupTables.ascx"
            // Name identifies the descriptor itself. Because it equals MappingName and HeaderText,
            // a single literal decides the column's identity, its data binding and its caption.
            // Editing one of the three alone splits them apart. The #line directives around each
            // assignment map it to LookupTables.ascx for the debugger and for error reports, and
            // #line hidden / #line default switch that mapping off and on again.
            __ctrl.Name = "FLD12TYP";
            
            #line default
            #line hidden
            
            #line 57 "..\..\UserInterface\Setup\LookupTables.ascx"
            // MappingName picks the field of the bound data that this column displays. If the
            // field is renamed in the data, this literal has to change with it, or the column no
            // longer points at that field.
            __ctrl.MappingName = "FLD12TYP";
            
            #line default
            #line hidden
            
            #line 57 "..\..\UserInterface\Setup\LookupTables.ascx"
            // HeaderText is the caption users see. It repeats the field name verbatim rather than
            // a friendly label, so changing the literal here changes what appears in the header.
            __ctrl.HeaderText = "FLD12TYP";
            
            #line default
            #line hidden
            // The descriptor comes back detached. It joins the grid only when control14 passes it
            // to GridColumnDescriptorCollection.Add, at index 49.
            return __ctrl;
        }
        
        /// <summary>
        /// Opens the FLD13 group. control65 to control68 build FLD13, FLD13NAME, FLD13DEF and
        /// FLD13TYP, and control14 adds them back to back at indices 50 to 53, so the four columns
        /// sit next to each other. This one, FLD13, takes index 50 (65 − 15).
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control65() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl;
            __ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            #line 59 "..\..\UserInterface\Setup\LookupTables.ascx"
            // Same pattern as every builder here: the literal is written three times, once for
            // Name, once for MappingName and once for HeaderText, and all three must match to keep
            // the column's identity, binding and header aligned.
            __ctrl.Name = "FLD13";
            
            #line default
            #line hidden
            
            #line 59 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.MappingName = "FLD13";
            
            #line default
            #line hidden
            
            #line 59 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.HeaderText = "FLD13";
            
            #line default
            #line hidden
            return __ctrl;
        }
        
        /// <summary>
        /// Builds FLD13NAME, the second column of the FLD13 group, at index 51 (66 − 15). Like
        /// every builder in the class, it reads nothing from the instance and changes nothing on
        /// it. It only returns the new object, so calling it has no side effect on the control.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control66() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl;
            __ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            #line 60 "..\..\UserInterface\Setup\LookupTables.ascx"
            // Name, MappingName and HeaderText below all receive "FLD13NAME", so this column's
            // identity, bound field and header caption are the same string.
            __ctrl.Name = "FLD13NAME";
            
            #line default
            #line hidden
            
            #line 60 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.MappingName = "FLD13NAME";
            
            #line default
            #line hidden
            
            #line 60 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.HeaderText = "FLD13NAME";
            
            #line default
            #line hidden
            return __ctrl;
        }
        
        /// <summary>
        /// Builds FLD13DEF, third in the FLD13 group, at index 52 (67 − 15). Its place depends only
        /// on where control14 calls control67 relative to the other builders, not on the order in
        /// which the methods are declared in the class.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control67() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl;
            __ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            #line 61 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.Name = "FLD13DEF";
            
            #line default
            #line hidden
            
            #line 61 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.MappingName = "FLD13DEF";
            
            #line default
            #line hidden
            
            #line 61 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.HeaderText = "FLD13DEF";
            
            #line default
            #line hidden
            return __ctrl;
        }
        
        /// <summary>
        /// Builds FLD13TYP, which closes the FLD13 group at index 53 (68 − 15). The next builder,
        /// control69, starts the FLD14 group at index 54, so the groups follow one another without
        /// a gap.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control68() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl;
            __ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            #line 62 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.Name = "FLD13TYP";
            
            #line default
            #line hidden
            
            #line 62 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.MappingName = "FLD13TYP";
            
            #line default
            #line hidden
            
            #line 62 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.HeaderText = "FLD13TYP";
            
            #line default
            #line hidden
            return __ctrl;
        }
        
        /// <summary>
        /// Opens the FLD14 group with FLD14 at index 54 (69 − 15). control69 to control72 cover
        /// FLD14, FLD14NAME, FLD14DEF and FLD14TYP, the same four-suffix layout as FLD13, and
        /// control14 adds them in that order.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control69() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl;
            __ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            #line 64 "..\..\UserInterface\Setup\LookupTables.ascx"
            // The literal "FLD14" appears three times below. Renaming the column means editing all
            // three, or the header, the bound field and the descriptor's own name drift apart.
            __ctrl.Name = "FLD14";
            
            #line default
            #line hidden
            
            #line 64 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.MappingName = "FLD14";
            
            #line default
            #line hidden
            
            #line 64 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.HeaderText = "FLD14";
            
            #line default
            #line hidden
            return __ctrl;
        }
        
        /// <summary>
        /// Builds FLD14NAME at index 55 (70 − 15). Nothing here validates the field string; whether
        /// "FLD14NAME" exists in the bound data is decided only when the grid uses MappingName.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control70() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl;
            __ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            #line 65 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.Name = "FLD14NAME";
            
            #line default
            #line hidden
            
            #line 65 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.MappingName = "FLD14NAME";
            
            #line default
            #line hidden
            
            #line 65 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.HeaderText = "FLD14NAME";
            
            #line default
            #line hidden
            return __ctrl;
        }
        
        /// <summary>
        /// Builds FLD14DEF at index 56 (71 − 15). The method takes no parameters and always
        /// produces the same descriptor, so its output is fully fixed by the three assignments
        /// below.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control71() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl;
            __ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            #line 66 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.Name = "FLD14DEF";
            
            #line default
            #line hidden
            
            #line 66 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.MappingName = "FLD14DEF";
            
            #line default
            #line hidden
            
            #line 66 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.HeaderText = "FLD14DEF";
            
            #line default
            #line hidden
            return __ctrl;
        }
        
        /// <summary>
        /// Builds FLD14TYP at index 57 (72 − 15), the last of the FLD14 group. Moving the control72
        /// call within control14 would move only this column and leave the rest of the group where
        /// it is.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control72() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl;
            __ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            #line 67 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.Name = "FLD14TYP";
            
            #line default
            #line hidden
            
            #line 67 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.MappingName = "FLD14TYP";
            
            #line default
            #line hidden
            
            #line 67 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.HeaderText = "FLD14TYP";
            
            #line default
            #line hidden
            return __ctrl;
        }
        
        /// <summary>
        /// Opens the FLD15 group with FLD15 at index 58 (73 − 15). control73 to control76 produce
        /// FLD15, FLD15NAME, FLD15DEF and FLD15TYP, added consecutively by control14.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control73() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl;
            __ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            #line 69 "..\..\UserInterface\Setup\LookupTables.ascx"
            // The assignments run in a fixed order (Name, then MappingName, then HeaderText) on a
            // descriptor that is not yet in any collection, so the grid never sees a partly
            // configured column.
            __ctrl.Name = "FLD15";
            
            #line default
            #line hidden
            
            #line 69 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.MappingName = "FLD15";
            
            #line default
            #line hidden
            
            #line 69 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.HeaderText = "FLD15";
            
            #line default
            #line hidden
            return __ctrl;
        }
        
        /// <summary>
        /// Builds FLD15NAME at index 59 (74 − 15). The descriptor carries no width, format or
        /// visibility setting here, only the three string properties, so any other column settings
        /// come from the descriptor's own defaults.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control74() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl;
            __ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            #line 70 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.Name = "FLD15NAME";
            
            #line default
            #line hidden
            
            #line 70 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.MappingName = "FLD15NAME";
            
            #line default
            #line hidden
            
            #line 70 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.HeaderText = "FLD15NAME";
            
            #line default
            #line hidden
            return __ctrl;
        }
        
        /// <summary>
        /// Builds FLD15DEF at index 60 (75 − 15). Because the header text equals the field name,
        /// users see "FLD15DEF" as the caption unless something else changes HeaderText later.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control75() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl;
            __ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            #line 71 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.Name = "FLD15DEF";
            
            #line default
            #line hidden
            
            #line 71 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.MappingName = "FLD15DEF";
            
            #line default
            #line hidden
            
            #line 71 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.HeaderText = "FLD15DEF";
            
            #line default
            #line hidden
            return __ctrl;
        }
        
        /// <summary>
        /// Builds FLD15TYP at index 61 (76 − 15), which closes the FLD15 group. Its shape matches
        /// the other TYP builders: control64, control68, control72 and onward, up to control96.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control76() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl;
            __ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            #line 72 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.Name = "FLD15TYP";
            
            #line default
            #line hidden
            
            #line 72 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.MappingName = "FLD15TYP";
            
            #line default
            #line hidden
            
            #line 72 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.HeaderText = "FLD15TYP";
            
            #line default
            #line hidden
            return __ctrl;
        }
        
        /// <summary>
        /// Opens the FLD16 group with FLD16 at index 62 (77 − 15). control77 to control80 build the
        /// four FLD16 columns, and control14 adds them back to back.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control77() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl;
            __ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            #line 74 "..\..\UserInterface\Setup\LookupTables.ascx"
            // Changing only this Name line would leave MappingName and HeaderText on "FLD16", so
            // the column would keep its binding and caption but lose its matching identifier.
            __ctrl.Name = "FLD16";
            
            #line default
            #line hidden
            
            #line 74 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.MappingName = "FLD16";
            
            #line default
            #line hidden
            
            #line 74 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.HeaderText = "FLD16";
            
            #line default
            #line hidden
            return __ctrl;
        }
        
        /// <summary>
        /// Builds FLD16NAME at index 63 (78 − 15). Each builder returns a distinct object, so
        /// editing this descriptor later affects only the FLD16NAME column.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control78() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl;
            __ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            #line 75 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.Name = "FLD16NAME";
            
            #line default
            #line hidden
            
            #line 75 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.MappingName = "FLD16NAME";
            
            #line default
            #line hidden
            
            #line 75 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.HeaderText = "FLD16NAME";
            
            #line default
            #line hidden
            return __ctrl;
        }
        
        /// <summary>
        /// Builds FLD16DEF at index 64 (79 − 15). As with its neighbours, removing this method also
        /// requires removing the control79 call and its Add in control14. Each later column then
        /// shifts down one index.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control79() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl;
            __ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            #line 76 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.Name = "FLD16DEF";
            
            #line default
            #line hidden
            
            #line 76 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.MappingName = "FLD16DEF";
            
            #line default
            #line hidden
            
            #line 76 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.HeaderText = "FLD16DEF";
            
            #line default
            #line hidden
            return __ctrl;
        }
        
        /// <summary>
        /// Builds FLD16TYP at index 65 (80 − 15), which ends the FLD16 group. control81 follows
        /// with FLD17 at index 66.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control80() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl;
            __ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            #line 77 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.Name = "FLD16TYP";
            
            #line default
            #line hidden
            
            #line 77 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.MappingName = "FLD16TYP";
            
            #line default
            #line hidden
            
            #line 77 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.HeaderText = "FLD16TYP";
            
            #line default
            #line hidden
            return __ctrl;
        }
        
        /// <summary>
        /// Opens the FLD17 group with FLD17 at index 66 (81 − 15). control81 to control84 cover
        /// FLD17, FLD17NAME, FLD17DEF and FLD17TYP, in the same suffix order as every other group.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control81() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl;
            __ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            #line 79 "..\..\UserInterface\Setup\LookupTables.ascx"
            // All three property assignments use one literal, so the column's identifier, bound
            // field and header stay identical for FLD17.
            __ctrl.Name = "FLD17";
            
            #line default
            #line hidden
            
            #line 79 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.MappingName = "FLD17";
            
            #line default
            #line hidden
            
            #line 79 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.HeaderText = "FLD17";
            
            #line default
            #line hidden
            return __ctrl;
        }
        
        /// <summary>
        /// Builds FLD17NAME at index 67 (82 − 15). Nothing here checks for a duplicate Name;
        /// keeping names unique across the 84 columns depends on the literals chosen in each
        /// builder.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control82() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl;
            __ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            #line 80 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.Name = "FLD17NAME";
            
            #line default
            #line hidden
            
            #line 80 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.MappingName = "FLD17NAME";
            
            #line default
            #line hidden
            
            #line 80 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.HeaderText = "FLD17NAME";
            
            #line default
            #line hidden
            return __ctrl;
        }
        
        /// <summary>
        /// Builds FLD17DEF at index 68 (83 − 15). Each DEF column sits two places after its base
        /// FLDn column and one before its TYP column, a spacing that comes only from the order of
        /// calls in control14.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control83() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl;
            __ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            #line 81 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.Name = "FLD17DEF";
            
            #line default
            #line hidden
            
            #line 81 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.MappingName = "FLD17DEF";
            
            #line default
            #line hidden
            
            #line 81 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.HeaderText = "FLD17DEF";
            
            #line default
            #line hidden
            return __ctrl;
        }
        
        /// <summary>
        /// Builds FLD17TYP at index 69 (84 − 15), closing the FLD17 group. As in every group here,
        /// the TYP column is the fourth and last of the group.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control84() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl;
            __ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            #line 82 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.Name = "FLD17TYP";
            
            #line default
            #line hidden
            
            #line 82 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.MappingName = "FLD17TYP";
            
            #line default
            #line hidden
            
            #line 82 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.HeaderText = "FLD17TYP";
            
            #line default
            #line hidden
            return __ctrl;
        }
        
        /// <summary>
        /// Opens the FLD18 group with FLD18 at index 70 (85 − 15). control85 to control88 produce
        /// its four columns.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control85() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl;
            __ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            #line 84 "..\..\UserInterface\Setup\LookupTables.ascx"
            // The same "FLD18" literal follows for Name, MappingName and HeaderText, matching the
            // pattern of every other builder.
            __ctrl.Name = "FLD18";
            
            #line default
            #line hidden
            
            #line 84 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.MappingName = "FLD18";
            
            #line default
            #line hidden
            
            #line 84 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.HeaderText = "FLD18";
            
            #line default
            #line hidden
            return __ctrl;
        }
        
        /// <summary>
        /// Builds FLD18NAME at index 71 (86 − 15). The method has no branch or failure path; it
        /// only allocates the descriptor and sets three strings.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control86() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl;
            __ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            #line 85 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.Name = "FLD18NAME";
            
            #line default
            #line hidden
            
            #line 85 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.MappingName = "FLD18NAME";
            
            #line default
            #line hidden
            
            #line 85 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.HeaderText = "FLD18NAME";
            
            #line default
            #line hidden
            return __ctrl;
        }
        
        /// <summary>
        /// Builds FLD18DEF at index 72 (87 − 15). Its caption is the raw field name, like every
        /// other column in the collection.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control87() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl;
            __ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            #line 86 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.Name = "FLD18DEF";
            
            #line default
            #line hidden
            
            #line 86 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.MappingName = "FLD18DEF";
            
            #line default
            #line hidden
            
            #line 86 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.HeaderText = "FLD18DEF";
            
            #line default
            #line hidden
            return __ctrl;
        }
        
        /// <summary>
        /// Builds FLD18TYP at index 73 (88 − 15), which ends the FLD18 group just before FLD19
        /// begins at index 74.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control88() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl;
            __ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            #line 87 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.Name = "FLD18TYP";
            
            #line default
            #line hidden
            
            #line 87 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.MappingName = "FLD18TYP";
            
            #line default
            #line hidden
            
            #line 87 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.HeaderText = "FLD18TYP";
            
            #line default
            #line hidden
            return __ctrl;
        }
        
        /// <summary>
        /// Opens the FLD19 group with FLD19 at index 74 (89 − 15). control89 to control92 produce
        /// FLD19, FLD19NAME, FLD19DEF and FLD19TYP.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control89() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl;
            __ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            #line 89 "..\..\UserInterface\Setup\LookupTables.ascx"
            // Name, MappingName and HeaderText all take "FLD19", so the base column for this group
            // is identified, bound and titled by the same string.
            __ctrl.Name = "FLD19";
            
            #line default
            #line hidden
            
            #line 89 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.MappingName = "FLD19";
            
            #line default
            #line hidden
            
            #line 89 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.HeaderText = "FLD19";
            
            #line default
            #line hidden
            return __ctrl;
        }
        
        /// <summary>
        /// Builds FLD19NAME at index 75 (90 − 15). It is a private instance method, so only code
        /// inside this partial class, such as control14, can call it.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control90() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl;
            __ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            #line 90 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.Name = "FLD19NAME";
            
            #line default
            #line hidden
            
            #line 90 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.MappingName = "FLD19NAME";
            
            #line default
            #line hidden
            
            #line 90 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.HeaderText = "FLD19NAME";
            
            #line default
            #line hidden
            return __ctrl;
        }
        
        /// <summary>
        /// Builds FLD19DEF at index 76 (91 − 15). The descriptor is returned before it is added
        /// anywhere, so its properties could still be adjusted after the call and before the Add.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control91() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl;
            __ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            #line 91 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.Name = "FLD19DEF";
            
            #line default
            #line hidden
            
            #line 91 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.MappingName = "FLD19DEF";
            
            #line default
            #line hidden
            
            #line 91 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.HeaderText = "FLD19DEF";
            
            #line default
            #line hidden
            return __ctrl;
        }
        
        /// <summary>
        /// Builds FLD19TYP at index 77 (92 − 15), closing the FLD19 group.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control92() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl;
            __ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            #line 92 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.Name = "FLD19TYP";
            
            #line default
            #line hidden
            
            #line 92 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.MappingName = "FLD19TYP";
            
            #line default
            #line hidden
            
            #line 92 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.HeaderText = "FLD19TYP";
            
            #line default
            #line hidden
            return __ctrl;
        }
        
        /// <summary>
        /// Opens the FLD20 group, the last numbered group, with FLD20 at index 78 (93 − 15).
        /// control93 to control96 produce its four columns.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control93() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl;
            __ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            #line 94 "..\..\UserInterface\Setup\LookupTables.ascx"
            // The literal "FLD20" is set three times below; all three copies must change together
            // to rename the column consistently.
            __ctrl.Name = "FLD20";
            
            #line default
            #line hidden
            
            #line 94 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.MappingName = "FLD20";
            
            #line default
            #line hidden
            
            #line 94 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.HeaderText = "FLD20";
            
            #line default
            #line hidden
            return __ctrl;
        }
        
        /// <summary>
        /// Builds FLD20NAME at index 79 (94 − 15). The builder is independent of the grid's data,
        /// so it runs the same way whether or not any rows are bound.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control94() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl;
            __ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            #line 95 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.Name = "FLD20NAME";
            
            #line default
            #line hidden
            
            #line 95 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.MappingName = "FLD20NAME";
            
            #line default
            #line hidden
            
            #line 95 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.HeaderText = "FLD20NAME";
            
            #line default
            #line hidden
            return __ctrl;
        }
        
        /// <summary>
        /// Builds FLD20DEF at index 80 (95 − 15), third in the FLD20 group.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control95() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl;
            __ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            #line 96 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.Name = "FLD20DEF";
            
            #line default
            #line hidden
            
            #line 96 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.MappingName = "FLD20DEF";
            
            #line default
            #line hidden
            
            #line 96 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.HeaderText = "FLD20DEF";
            
            #line default
            #line hidden
            return __ctrl;
        }
        
        /// <summary>
        /// Builds FLD20TYP at index 81 (96 − 15). This closes the last FLDn group: FLD13 to FLD20
        /// give 8 groups of 4, which is 32 columns from control65 to control96.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control96() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl;
            __ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            #line 97 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.Name = "FLD20TYP";
            
            #line default
            #line hidden
            
            #line 97 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.MappingName = "FLD20TYP";
            
            #line default
            #line hidden
            
            #line 97 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.HeaderText = "FLD20TYP";
            
            #line default
            #line hidden
            return __ctrl;
        }
        
        /// <summary>
        /// Builds LKUPVALDESC at index 82 (97 − 15). It is one of two columns outside the FLDn
        /// groups and is added after all of them.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control97() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl;
            __ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            #line 99 "..\..\UserInterface\Setup\LookupTables.ascx"
            // Same three-way assignment as the FLDn builders: "LKUPVALDESC" serves as identifier,
            // bound field and header caption at once.
            __ctrl.Name = "LKUPVALDESC";
            
            #line default
            #line hidden
            
            #line 99 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.MappingName = "LKUPVALDESC";
            
            #line default
            #line hidden
            
            #line 99 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.HeaderText = "LKUPVALDESC";
            
            #line default
            #line hidden
            return __ctrl;
        }
        
        /// <summary>
        /// Builds SHOWKEY, the final descriptor, at index 83 (98 − 15). With control15 as index 0,
        /// this is the 84th and last column that control14 adds.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __BuildControl__control98() {
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl;
            __ctrl = new global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor();
            #line 100 "..\..\UserInterface\Setup\LookupTables.ascx"
            // Name, MappingName and HeaderText all receive "SHOWKEY", so this last column binds to
            // a field named SHOWKEY and shows that name as its header.
            __ctrl.Name = "SHOWKEY";
            
            #line default
            #line hidden
            
            #line 100 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.MappingName = "SHOWKEY";
            
            #line default
            #line hidden
            
            #line 100 "..\..\UserInterface\Setup\LookupTables.ascx"
            __ctrl.HeaderText = "SHOWKEY";
            
            #line default
            #line hidden
            return __ctrl;
        }
        
        /// <summary>
        /// Fills the grid's GridColumnDescriptorCollection, passed in as __ctrl, with 84
        /// descriptors built by control15 through control98 and added in that order. Position
        /// follows call order: if the collection starts empty, the descriptor from controlK sits at
        /// zero-based index K − 15. For example, control64 (FLD12TYP) lands at 49 and control98
        /// (SHOWKEY) at 83. The method never clears the collection first, so any entries already
        /// present stay ahead of these. The same non-user-code attribute applies here.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control14(global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptorCollection __ctrl) {
            // Each step builds one descriptor and adds it before the next is built. If a builder
            // throws, the exception leaves this method, and the columns already added stay in the
            // collection while later ones are never created.
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl1;
            __ctrl1 = this.__BuildControl__control15();
            // This is the first Add, so control15's descriptor takes the lowest of the new
            // indices. Moving a build-and-add pair elsewhere in the sequence moves that column and
            // shifts every column between its old and new place by one.
            __ctrl.Add(__ctrl1);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl2;
            __ctrl2 = this.__BuildControl__control16();
            __ctrl.Add(__ctrl2);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl3;
            __ctrl3 = this.__BuildControl__control17();
            __ctrl.Add(__ctrl3);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl4;
            __ctrl4 = this.__BuildControl__control18();
            __ctrl.Add(__ctrl4);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl5;
            __ctrl5 = this.__BuildControl__control19();
            __ctrl.Add(__ctrl5);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl6;
            __ctrl6 = this.__BuildControl__control20();
            __ctrl.Add(__ctrl6);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl7;
            __ctrl7 = this.__BuildControl__control21();
            __ctrl.Add(__ctrl7);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl8;
            __ctrl8 = this.__BuildControl__control22();
            __ctrl.Add(__ctrl8);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl9;
            __ctrl9 = this.__BuildControl__control23();
            __ctrl.Add(__ctrl9);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl10;
            __ctrl10 = this.__BuildControl__control24();
            __ctrl.Add(__ctrl10);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl11;
            __ctrl11 = this.__BuildControl__control25();
            __ctrl.Add(__ctrl11);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl12;
            __ctrl12 = this.__BuildControl__control26();
            __ctrl.Add(__ctrl12);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl13;
            __ctrl13 = this.__BuildControl__control27();
            __ctrl.Add(__ctrl13);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl14;
            __ctrl14 = this.__BuildControl__control28();
            __ctrl.Add(__ctrl14);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl15;
            __ctrl15 = this.__BuildControl__control29();
            __ctrl.Add(__ctrl15);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl16;
            __ctrl16 = this.__BuildControl__control30();
            __ctrl.Add(__ctrl16);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl17;
            __ctrl17 = this.__BuildControl__control31();
            __ctrl.Add(__ctrl17);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl18;
            __ctrl18 = this.__BuildControl__control32();
            __ctrl.Add(__ctrl18);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl19;
            __ctrl19 = this.__BuildControl__control33();
            __ctrl.Add(__ctrl19);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl20;
            __ctrl20 = this.__BuildControl__control34();
            __ctrl.Add(__ctrl20);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl21;
            __ctrl21 = this.__BuildControl__control35();
            __ctrl.Add(__ctrl21);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl22;
            __ctrl22 = this.__BuildControl__control36();
            __ctrl.Add(__ctrl22);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl23;
            __ctrl23 = this.__BuildControl__control37();
            __ctrl.Add(__ctrl23);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl24;
            __ctrl24 = this.__BuildControl__control38();
            __ctrl.Add(__ctrl24);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl25;
            __ctrl25 = this.__BuildControl__control39();
            __ctrl.Add(__ctrl25);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl26;
            __ctrl26 = this.__BuildControl__control40();
            __ctrl.Add(__ctrl26);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl27;
            __ctrl27 = this.__BuildControl__control41();
            __ctrl.Add(__ctrl27);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl28;
            __ctrl28 = this.__BuildControl__control42();
            __ctrl.Add(__ctrl28);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl29;
            __ctrl29 = this.__BuildControl__control43();
            __ctrl.Add(__ctrl29);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl30;
            __ctrl30 = this.__BuildControl__control44();
            __ctrl.Add(__ctrl30);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl31;
            __ctrl31 = this.__BuildControl__control45();
            __ctrl.Add(__ctrl31);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl32;
            __ctrl32 = this.__BuildControl__control46();
            __ctrl.Add(__ctrl32);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl33;
            __ctrl33 = this.__BuildControl__control47();
            __ctrl.Add(__ctrl33);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl34;
            __ctrl34 = this.__BuildControl__control48();
            __ctrl.Add(__ctrl34);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl35;
            __ctrl35 = this.__BuildControl__control49();
            __ctrl.Add(__ctrl35);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl36;
            __ctrl36 = this.__BuildControl__control50();
            __ctrl.Add(__ctrl36);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl37;
            __ctrl37 = this.__BuildControl__control51();
            __ctrl.Add(__ctrl37);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl38;
            __ctrl38 = this.__BuildControl__control52();
            __ctrl.Add(__ctrl38);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl39;
            __ctrl39 = this.__BuildControl__control53();
            __ctrl.Add(__ctrl39);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl40;
            __ctrl40 = this.__BuildControl__control54();
            __ctrl.Add(__ctrl40);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl41;
            __ctrl41 = this.__BuildControl__control55();
            __ctrl.Add(__ctrl41);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl42;
            __ctrl42 = this.__BuildControl__control56();
            __ctrl.Add(__ctrl42);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl43;
            __ctrl43 = this.__BuildControl__control57();
            __ctrl.Add(__ctrl43);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl44;
            __ctrl44 = this.__BuildControl__control58();
            __ctrl.Add(__ctrl44);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl45;
            __ctrl45 = this.__BuildControl__control59();
            __ctrl.Add(__ctrl45);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl46;
            __ctrl46 = this.__BuildControl__control60();
            __ctrl.Add(__ctrl46);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl47;
            __ctrl47 = this.__BuildControl__control61();
            __ctrl.Add(__ctrl47);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl48;
            __ctrl48 = this.__BuildControl__control62();
            __ctrl.Add(__ctrl48);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl49;
            __ctrl49 = this.__BuildControl__control63();
            __ctrl.Add(__ctrl49);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl50;
            // control64 adds FLD12TYP at index 49. The next 34 calls continue through the FLD13 to
            // FLD20 groups, four columns each, and then LKUPVALDESC and SHOWKEY: 8 × 4 + 2 = 34.
            __ctrl50 = this.__BuildControl__control64();
            __ctrl.Add(__ctrl50);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl51;
            __ctrl51 = this.__BuildControl__control65();
            // FLD13 enters at index 51. The FLD13 group fills indices 50 to 53 (control65 to
            // control68) because these four calls are consecutive.
            __ctrl.Add(__ctrl51);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl52;
            __ctrl52 = this.__BuildControl__control66();
            __ctrl.Add(__ctrl52);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl53;
            __ctrl53 = this.__BuildControl__control67();
            __ctrl.Add(__ctrl53);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl54;
            __ctrl54 = this.__BuildControl__control68();
            __ctrl.Add(__ctrl54);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl55;
            __ctrl55 = this.__BuildControl__control69();
            __ctrl.Add(__ctrl55);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl56;
            __ctrl56 = this.__BuildControl__control70();
            __ctrl.Add(__ctrl56);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl57;
            __ctrl57 = this.__BuildControl__control71();
            __ctrl.Add(__ctrl57);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl58;
            // FLD14TYP goes in at index 57, ending the FLD14 group. FLD15 follows at 58, and each
            // later group keeps the same four-step rhythm.
            __ctrl58 = this.__BuildControl__control72();
            __ctrl.Add(__ctrl58);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl59;
            __ctrl59 = this.__BuildControl__control73();
            __ctrl.Add(__ctrl59);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl60;
            __ctrl60 = this.__BuildControl__control74();
            __ctrl.Add(__ctrl60);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl61;
            __ctrl61 = this.__BuildControl__control75();
            __ctrl.Add(__ctrl61);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl62;
            __ctrl62 = this.__BuildControl__control76();
            __ctrl.Add(__ctrl62);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl63;
            __ctrl63 = this.__BuildControl__control77();
            __ctrl.Add(__ctrl63);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl64;
            __ctrl64 = this.__BuildControl__control78();
            __ctrl.Add(__ctrl64);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl65;
            __ctrl65 = this.__BuildControl__control79();
            __ctrl.Add(__ctrl65);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl66;
            __ctrl66 = this.__BuildControl__control80();
            __ctrl.Add(__ctrl66);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl67;
            __ctrl67 = this.__BuildControl__control81();
            __ctrl.Add(__ctrl67);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl68;
            __ctrl68 = this.__BuildControl__control82();
            __ctrl.Add(__ctrl68);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl69;
            __ctrl69 = this.__BuildControl__control83();
            __ctrl.Add(__ctrl69);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl70;
            __ctrl70 = this.__BuildControl__control84();
            __ctrl.Add(__ctrl70);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl71;
            __ctrl71 = this.__BuildControl__control85();
            __ctrl.Add(__ctrl71);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl72;
            __ctrl72 = this.__BuildControl__control86();
            __ctrl.Add(__ctrl72);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl73;
            __ctrl73 = this.__BuildControl__control87();
            __ctrl.Add(__ctrl73);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl74;
            __ctrl74 = this.__BuildControl__control88();
            __ctrl.Add(__ctrl74);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl75;
            __ctrl75 = this.__BuildControl__control89();
            __ctrl.Add(__ctrl75);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl76;
            __ctrl76 = this.__BuildControl__control90();
            __ctrl.Add(__ctrl76);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl77;
            __ctrl77 = this.__BuildControl__control91();
            __ctrl.Add(__ctrl77);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl78;
            __ctrl78 = this.__BuildControl__control92();
            __ctrl.Add(__ctrl78);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl79;
            __ctrl79 = this.__BuildControl__control93();
            // FLD20 is added at index 78, opening the last numbered group, which fills indices 78
            // to 81.
            __ctrl.Add(__ctrl79);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl80;
            __ctrl80 = this.__BuildControl__control94();
            __ctrl.Add(__ctrl80);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl81;
            __ctrl81 = this.__BuildControl__control95();
            __ctrl.Add(__ctrl81);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl82;
            __ctrl82 = this.__BuildControl__control96();
            __ctrl.Add(__ctrl82);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl83;
            __ctrl83 = this.__BuildControl__control97();
            // LKUPVALDESC is added at index 82, after every FLDn column and just before SHOWKEY.
            __ctrl.Add(__ctrl83);
            global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridColumnDescriptor __ctrl84;
            __ctrl84 = this.__BuildControl__control98();
            // SHOWKEY is the last Add, at index 83, bringing the count added by this method to 84.
            // Any further column appended to the collection would follow it.
            __ctrl.Add(__ctrl84);
        }
    }
}

#pragma warning restore 1591
