/*
 * Builds the child controls of a user control that edits two database tables, LOOKUPTABLES and
 * LOOKUP, through two SqlDataSource controls. FrameworkInitialize calls __BuildControlTree, which
 * calls builder methods in a fixed sequence and adds each result as a parsed child, so that
 * sequence is also the render sequence. The data source builders set the SELECT, INSERT, UPDATE
 * and DELETE text and fill the matching parameter collections, whose names must match the @
 * placeholders. The data sources and an exception display control are also stored in members
 * (LookupTablesDS, LookupValuesDS, ExceptionDisplayHandler) so the rest of the class can reach the
 * same instances that sit in the tree.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.OleDb;
using System.Data.SqlClient;
using Pelrobex.Utils;
using Pelrobex.Membership;
using System.Reflection;
using Pelrobex.IManWebUI.Setup;


namespace ASP
{
    [global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public partial class setup_lookuptables_ascx : Pelrobex.IManWebUI.Setup.LookupTables
    {

        /// <summary>
        /// Creates and configures the data source for LOOKUPTABLES; __BuildControlTree adds its
        /// return value as a child right after the control returned by __BuildControl__control130.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.SqlDataSource __BuildControlLookupTablesDS()
        {
            // When the runtime has an object activator set, the control is obtained from it as a
            // service provider; otherwise it is constructed directly, so both paths give the
            // caller a SqlDataSource of the same declared type.
            global::System.IServiceProvider services = (global::System.IServiceProvider)global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.SqlDataSource @__ctrl;
            if ((services != null))
            {
                @__ctrl = ((global::System.Web.UI.WebControls.SqlDataSource)(services.GetService(typeof(global::System.Web.UI.WebControls.SqlDataSource))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.WebControls.SqlDataSource();
            }
            // Stores the instance in the LookupTablesDS member before configuring it, so the
            // member and the child in the tree refer to one object and later settings show through
            // both.
            this.LookupTablesDS = @__ctrl;
            @__ctrl.ID = "LookupTablesDS";
            // Deletes rows of LOOKUPTABLES keyed by the single @LOOKUPID placeholder, so the
            // delete parameter collection needs a parameter named LOOKUPID.
            @__ctrl.DeleteCommand = "DELETE FROM [LOOKUPTABLES] WHERE [LOOKUPID] = @LOOKUPID";
            // Inserts 84 columns: LOOKUPID and LOOKUPDESC, then twenty groups of four (FLD01,
            // FLD01NAME, FLD01DEF, FLD01TYP through FLD20 and its three companions) for 80 more,
            // then LKUPVALDESC and SHOWKEY. Each column is paired with a same-named @ placeholder,
            // so a column added here needs a matching insert parameter.
            @__ctrl.InsertCommand = "INSERT INTO [LOOKUPTABLES] ([LOOKUPID], [LOOKUPDESC], [FLD01], [FLD01NAME], [FLD01DEF], " +
    "[FLD01TYP], [FLD02], [FLD02NAME], [FLD02DEF], [FLD02TYP], [FLD03], [FLD03NAME], [FLD" +
    "03DEF], [FLD03TYP], [FLD04], [FLD04NAME], [FLD04DEF], [FLD04TYP], [FLD05], [FLD05NA" +
    "ME], [FLD05DEF], [FLD05TYP], [FLD06], [FLD06NAME], [FLD06DEF], [FLD06TYP], [FLD07]," +
    " [FLD07NAME], [FLD07DEF], [FLD07TYP], [FLD08], [FLD08NAME], [FLD08DEF], [FLD08TYP]" +
    ", [FLD09], [FLD09NAME], [FLD09DEF], [FLD09TYP], [FLD10], [FLD10NAME], [FLD10DEF], [" +
    "FLD10TYP], [FLD11], [FLD11NAME], [FLD11DEF], [FLD11TYP], [FLD12], [FLD12NAME], [FLD" +
    "12DEF], [FLD12TYP], [FLD13], [FLD13NAME], [FLD13DEF], [FLD13TYP], [FLD14], [FLD14NA" +
    "ME], [FLD14DEF], [FLD14TYP], [FLD15], [FLD15NAME], [FLD15DEF], [FLD15TYP], [FLD16]," +
    " [FLD16NAME], [FLD16DEF], [FLD16TYP], [FLD17], [FLD17NAME], [FLD17DEF], [FLD17TYP]," +
    " [FLD18], [FLD18NAME], [FLD18DEF], [FLD18TYP], [FLD19], [FLD19NAME], [FLD19DEF], [F" +
    "LD19TYP], [FLD20], [FLD20NAME], [FLD20DEF], [FLD20TYP], [LKUPVALDESC], [SHOWKEY]) V" +
    "ALUES (@LOOKUPID, @LOOKUPDESC, @FLD01, @FLD01NAME, @FLD01DEF, @FLD01TYP, @FLD02, @F" +
    "LD02NAME, @FLD02DEF, @FLD02TYP, @FLD03, @FLD03NAME, @FLD03DEF, @FLD03TYP, @FLD04, @" +
    "FLD04NAME, @FLD04DEF, @FLD04TYP, @FLD05, @FLD05NAME, @FLD05DEF, @FLD05TYP, @FLD06, " +
    "@FLD06NAME, @FLD06DEF, @FLD06TYP, @FLD07, @FLD07NAME, @FLD07DEF, @FLD07TYP, @FLD08," +
    " @FLD08NAME, @FLD08DEF, @FLD08TYP, @FLD09, @FLD09NAME, @FLD09DEF, @FLD09TYP, @FLD10" +
    ", @FLD10NAME, @FLD10DEF, @FLD10TYP, @FLD11, @FLD11NAME, @FLD11DEF, @FLD11TYP, @FLD1" +
    "2, @FLD12NAME, @FLD12DEF, @FLD12TYP, @FLD13, @FLD13NAME, @FLD13DEF, @FLD13TYP, @FLD" +
    "14, @FLD14NAME, @FLD14DEF, @FLD14TYP, @FLD15, @FLD15NAME, @FLD15DEF, @FLD15TYP, @FLD" +
    "16, @FLD16NAME, @FLD16DEF, @FLD16TYP, @FLD17, @FLD17NAME, @FLD17DEF, @FLD17TYP, @FLD" +
    "18, @FLD18NAME, @FLD18DEF, @FLD18TYP, @FLD19, @FLD19NAME, @FLD19DEF, @FLD19TYP, @FLD" +
    "20, @FLD20NAME, @FLD20DEF, @FLD20TYP, @LKUPVALDESC, @SHOWKEY)";
            // Reads the same 84 columns as the insert, with no WHERE or ORDER BY, so every row of
            // LOOKUPTABLES is returned in whatever order the database gives.
            @__ctrl.SelectCommand = "SELECT [LOOKUPID], [LOOKUPDESC], [FLD01], [FLD01NAME], [FLD01DEF], [FLD01TYP], [FLD0" +
    "2], [FLD02NAME], [FLD02DEF], [FLD02TYP], [FLD03], [FLD03NAME], [FLD03DEF], [FLD03TY" +
    "P], [FLD04], [FLD04NAME], [FLD04DEF], [FLD04TYP], [FLD05], [FLD05NAME], [FLD05DEF]," +
    " [FLD05TYP], [FLD06], [FLD06NAME], [FLD06DEF], [FLD06TYP], [FLD07], [FLD07NAME], [F" +
    "LD07DEF], [FLD07TYP], [FLD08], [FLD08NAME], [FLD08DEF], [FLD08TYP], [FLD09], [FLD09" +
    "NAME], [FLD09DEF], [FLD09TYP], [FLD10], [FLD10NAME], [FLD10DEF], [FLD10TYP], [FLD11" +
    "], [FLD11NAME], [FLD11DEF], [FLD11TYP], [FLD12], [FLD12NAME], [FLD12DEF], [FLD12TYP" +
    "], [FLD13], [FLD13NAME], [FLD13DEF], [FLD13TYP], [FLD14], [FLD14NAME], [FLD14DEF], " +
    "[FLD14TYP], [FLD15], [FLD15NAME], [FLD15DEF], [FLD15TYP], [FLD16], [FLD16NAME], [" +
    "FLD16DEF], [FLD16TYP], [FLD17], [FLD17NAME], [FLD17DEF], [FLD17TYP], [FLD18], [FLD1" +
    "8NAME], [FLD18DEF], [FLD18TYP], [FLD19], [FLD19NAME], [FLD19DEF], [FLD19TYP], [FLD2" +
    "0], [FLD20NAME], [FLD20DEF], [FLD20TYP], [LKUPVALDESC], [SHOWKEY] FROM [LOOKUPTABLES]";
            // Sets the 83 columns other than LOOKUPID and uses LOOKUPID only in the WHERE clause,
            // so the key of an existing row is not changed by an update.
            @__ctrl.UpdateCommand = @"UPDATE [LOOKUPTABLES] SET [LOOKUPDESC] = @LOOKUPDESC, [FLD01] = @FLD01, [FLD01NAME] = @FLD01NAME, [FLD01DEF] = @FLD01DEF, [FLD01TYP] = @FLD01TYP, [FLD02] = @FLD02, [FLD02NAME] = @FLD02NAME, [FLD02DEF] = @FLD02DEF, [FLD02TYP] = @FLD02TYP, [FLD03] = @FLD03, [FLD03NAME] = @FLD03NAME, [FLD03DEF] = @FLD03DEF, [FLD03TYP] = @FLD03TYP, [FLD04] = @FLD04, [FLD04NAME] = @FLD04NAME, [FLD04DEF] = @FLD04DEF, [FLD04TYP] = @FLD04TYP, [FLD05] = @FLD05, [FLD05NAME] = @FLD05NAME, [FLD05DEF] = @FLD05DEF, [FLD05TYP] = @FLD05TYP, [FLD06] = @FLD06, [FLD06NAME] = @FLD06NAME, [FLD06DEF] = @FLD06DEF, [FLD06TYP] = @FLD06TYP, [FLD07] = @FLD07, [FLD07NAME] = @FLD07NAME, [FLD07DEF] = @FLD07DEF, [FLD07TYP] = @FLD07TYP, [FLD08] = @FLD08, [FLD08NAME] = @FLD08NAME, [FLD08DEF] = @FLD08DEF, [FLD08TYP] = @FLD08TYP, [FLD09] = @FLD09, [FLD09NAME] = @FLD09NAME, [FLD09DEF] = @FLD09DEF, [FLD09TYP] = @FLD09TYP, [FLD10] = @FLD10, [FLD10NAME] = @FLD10NAME, [FLD10DEF] = @FLD10DEF, [FLD10TYP] = @FLD10TYP, [FLD11] = @FLD11, [FLD11NAME] = @FLD11NAME, [FLD11DEF] = @FLD11DEF, [FLD11TYP] = @FLD11TYP, [FLD12] = @FLD12, [FLD12NAME] = @FLD12NAME, [FLD12DEF] = @FLD12DEF, [FLD12TYP] = @FLD12TYP, [FLD13] = @FLD13, [FLD13NAME] = @FLD13NAME, [FLD13DEF] = @FLD13DEF, [FLD13TYP] = @FLD13TYP, [FLD14] = @FLD14, [FLD14NAME] = @FLD14NAME, [FLD14DEF] = @FLD14DEF, [FLD14TYP] = @FLD14TYP, [FLD15] = @FLD15, [FLD15NAME] = @FLD15NAME, [FLD15DEF] = @FLD15DEF, [FLD15TYP] = @FLD15TYP, [FLD16] = @FLD16, [FLD16NAME] = @FLD16NAME, [FLD16DEF] = @FLD16DEF, [FLD16TYP] = @FLD16TYP, [FLD17] = @FLD17, [FLD17NAME] = @FLD17NAME, [FLD17DEF] = @FLD17DEF, [FLD17TYP] = @FLD17TYP, [FLD18] = @FLD18, [FLD18NAME] = @FLD18NAME, [FLD18DEF] = @FLD18DEF, [FLD18TYP] = @FLD18TYP, [FLD19] = @FLD19, [FLD19NAME] = @FLD19NAME, [FLD19DEF] = @FLD19DEF, [FLD19TYP] = @FLD19TYP, [FLD20] = @FLD20, [FLD20NAME] = @FLD20NAME, [FLD20DEF] = @FLD20DEF, [FLD20TYP] = @FLD20TYP, [LKUPVALDESC] = @LKUPVALDESC, [SHOWKEY] = @SHOWKEY WHERE [LOOKUPID] = @LOOKUPID";
            // The three parameter collections are filled by separate helpers; the delete, update
            // and insert commands above each expect parameters whose names match their @
            // placeholders.
            this.__BuildControl__control131(@__ctrl.DeleteParameters);
            this.__BuildControl__control133(@__ctrl.UpdateParameters);
            this.__BuildControl__control218(@__ctrl.InsertParameters);
            // Hands the finished control and the accompanying values to the page inspector trace
            // helper before it is returned.
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 19091, 19703, false });
            return @__ctrl;
        }

        /// <summary>
        /// Supplies a line break and indentation as literal markup, which __BuildControlTree places
        /// between the two data source controls.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control303()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n    ");
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 38794, 6, true });
            return @__ctrl;
        }

        /// <summary>
        /// Builds the sole delete parameter for the LOOKUP table; it is left with the default
        /// ConvertEmptyStringToNull, so an empty LOOKUPID string is sent as a database null rather
        /// than as an empty string.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control305()
        {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "LOOKUPID";
            @__ctrl.Type = TypeCode.String;
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control304(global::System.Web.UI.WebControls.ParameterCollection __ctrl)
        {
            System.Web.UI.WebControls.Parameter @__ctrl1;
            @__ctrl1 = this.__BuildControl__control305();
            __ctrl.Add(@__ctrl1);
        }

        /// <summary>
        /// First update parameter for LOOKUP; ConvertEmptyStringToNull is false here, so an empty
        /// LOOKUPID is sent as an empty string and can still match a row whose key is empty.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control307()
        {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "LOOKUPID";
            @__ctrl.Type = TypeCode.String;
            // Turning off the empty-to-null conversion keeps blank text as an empty string in the
            // database instead of storing null.
            @__ctrl.ConvertEmptyStringToNull = false;
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control308()
        {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "LKUPDESC";
            @__ctrl.Type = TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control309()
        {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "LKUPKEY";
            @__ctrl.Type = TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control310()
        {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "LKUPRESULT";
            @__ctrl.Type = TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control311()
        {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "LKUPVALDESC";
            @__ctrl.Type = TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            return @__ctrl;
        }

        /// <summary>
        /// SHOWKEY is typed Boolean, so the supplied value is converted to a bool before the
        /// command runs; it does not set ConvertEmptyStringToNull, so the default conversion of
        /// empty text to null applies.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control312()
        {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "SHOWKEY";
            @__ctrl.Type = TypeCode.Boolean;
            return @__ctrl;
        }

        /// <summary>
        /// Fills UpdateParameters of LookupValuesDS with six parameters: LOOKUPID for the WHERE
        /// clause and the five SET values. The Add calls set the collection's sequence, which
        /// differs from the placeholder sequence in the UPDATE text; the parameters are matched to
        /// placeholders by name.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control306(global::System.Web.UI.WebControls.ParameterCollection __ctrl)
        {
            System.Web.UI.WebControls.Parameter @__ctrl1;
            @__ctrl1 = this.__BuildControl__control307();
            __ctrl.Add(@__ctrl1);
            System.Web.UI.WebControls.Parameter @__ctrl2;
            @__ctrl2 = this.__BuildControl__control308();
            __ctrl.Add(@__ctrl2);
            System.Web.UI.WebControls.Parameter @__ctrl3;
            @__ctrl3 = this.__BuildControl__control309();
            __ctrl.Add(@__ctrl3);
            System.Web.UI.WebControls.Parameter @__ctrl4;
            @__ctrl4 = this.__BuildControl__control310();
            __ctrl.Add(@__ctrl4);
            System.Web.UI.WebControls.Parameter @__ctrl5;
            @__ctrl5 = this.__BuildControl__control311();
            __ctrl.Add(@__ctrl5);
            System.Web.UI.WebControls.Parameter @__ctrl6;
            @__ctrl6 = this.__BuildControl__control312();
            __ctrl.Add(@__ctrl6);
        }

        /// <summary>
        /// Builds the insert parameters for LOOKUP with the same names, types and empty-string
        /// settings as the update set, as separate instances so that a change to one collection
        /// does not touch the other.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control314()
        {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "LOOKUPID";
            @__ctrl.Type = TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control315()
        {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "LKUPDESC";
            @__ctrl.Type = TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control316()
        {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "LKUPKEY";
            @__ctrl.Type = TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control317()
        {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "LKUPRESULT";
            @__ctrl.Type = TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control318()
        {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "LKUPVALDESC";
            @__ctrl.Type = TypeCode.String;
            @__ctrl.ConvertEmptyStringToNull = false;
            return @__ctrl;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.Parameter __BuildControl__control319()
        {
            global::System.Web.UI.WebControls.Parameter @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Parameter();
            @__ctrl.Name = "SHOWKEY";
            @__ctrl.Type = TypeCode.Boolean;
            return @__ctrl;
        }

        /// <summary>
        /// Fills InsertParameters of LookupValuesDS; the six names cover all six @ placeholders of
        /// its INSERT command, for example LOOKUPID, LKUPKEY, LKUPRESULT, LKUPDESC, LKUPVALDESC and
        /// SHOWKEY.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControl__control313(global::System.Web.UI.WebControls.ParameterCollection __ctrl)
        {
            System.Web.UI.WebControls.Parameter @__ctrl1;
            @__ctrl1 = this.__BuildControl__control314();
            __ctrl.Add(@__ctrl1);
            System.Web.UI.WebControls.Parameter @__ctrl2;
            @__ctrl2 = this.__BuildControl__control315();
            __ctrl.Add(@__ctrl2);
            System.Web.UI.WebControls.Parameter @__ctrl3;
            @__ctrl3 = this.__BuildControl__control316();
            __ctrl.Add(@__ctrl3);
            System.Web.UI.WebControls.Parameter @__ctrl4;
            @__ctrl4 = this.__BuildControl__control317();
            __ctrl.Add(@__ctrl4);
            System.Web.UI.WebControls.Parameter @__ctrl5;
            @__ctrl5 = this.__BuildControl__control318();
            __ctrl.Add(@__ctrl5);
            System.Web.UI.WebControls.Parameter @__ctrl6;
            @__ctrl6 = this.__BuildControl__control319();
            __ctrl.Add(@__ctrl6);
        }

        /// <summary>
        /// Creates and configures the data source for the LOOKUP table, following the same steps as
        /// the LOOKUPTABLES builder with a six-column schema.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.WebControls.SqlDataSource __BuildControlLookupValuesDS()
        {
            global::System.IServiceProvider services = (global::System.IServiceProvider)global::System.Web.HttpRuntime.WebObjectActivator;
            global::System.Web.UI.WebControls.SqlDataSource @__ctrl;
            if ((services != null))
            {
                @__ctrl = ((global::System.Web.UI.WebControls.SqlDataSource)(services.GetService(typeof(global::System.Web.UI.WebControls.SqlDataSource))));
            }
            else
            {
                @__ctrl = new global::System.Web.UI.WebControls.SqlDataSource();
            }
            // Stored in LookupValuesDS before configuration, so the member and the tree child are
            // the same object.
            this.LookupValuesDS = @__ctrl;
            @__ctrl.ID = "LookupValuesDS";
            // The WHERE clause uses only LOOKUPID, so a delete removes every LOOKUP row that
            // carries the given LOOKUPID, not one key and result pair.
            @__ctrl.DeleteCommand = "DELETE FROM [LOOKUP] WHERE [LOOKUPID] = @LOOKUPID";
            // Inserts one LOOKUP row of six columns, tying LKUPKEY, LKUPRESULT and the two
            // description columns to a LOOKUPID.
            @__ctrl.InsertCommand = "INSERT INTO [LOOKUP] ([LOOKUPID], [LKUPKEY], [LKUPRESULT], [LKUPDESC], [LKUPVALDESC], " +
    "[SHOWKEY]) VALUES (@LOOKUPID, @LKUPKEY, @LKUPRESULT, @LKUPDESC, @LKUPVALDESC, @SHOW" +
    "KEY)";
            // Reads all six columns from every LOOKUP row, with no filter and no ordering.
            @__ctrl.SelectCommand = "SELECT [LOOKUPID], [LKUPKEY], [LKUPRESULT], [LKUPDESC], [LKUPVALDESC], [SHOWKEY] FROM" +
    " [LOOKUP]";
            // The UPDATE changes LKUPKEY, LKUPRESULT, LKUPDESC, LKUPVALDESC and SHOWKEY on every
            // row matching @LOOKUPID, so rows sharing one LOOKUPID all receive the same values.
            @__ctrl.UpdateCommand = "UPDATE [LOOKUP] SET [LKUPKEY] = @LKUPKEY, [LKUPRESULT] = @LKUPRESULT, [LKUPDESC" +
    "] = @LKUPDESC, [LKUPVALDESC] = @LKUPVALDESC, [SHOWKEY] = @SHOWKEY WHERE [LOOKUPID]" +
    " = @LOOKUPID";
            // Delete, update and insert collections are filled by the three builders above, in
            // that sequence.
            this.__BuildControl__control304(@__ctrl.DeleteParameters);
            this.__BuildControl__control306(@__ctrl.UpdateParameters);
            this.__BuildControl__control313(@__ctrl.InsertParameters);
            // Reports the built data source and its accompanying values to the page inspector
            // trace helper.
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 38800, 1978, false });
            return @__ctrl;
        }

        /// <summary>
        /// Literal markup that closes the current div and opens a new one, so the exception display
        /// control added next renders inside its own div.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control320()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n</div>\r\n<div>\r\n    ");
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 40778, 21, true });
            return @__ctrl;
        }

        /// <summary>
        /// Creates the nested exception display user control and stores it in
        /// ExceptionDisplayHandler, obtaining it from the object activator when one is set.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.setup_exceptiondisplayhandler_ascx __BuildControlExceptionDisplayHandler()
        {
            global::System.IServiceProvider services = (global::System.IServiceProvider)global::System.Web.HttpRuntime.WebObjectActivator;
            global::ASP.setup_exceptiondisplayhandler_ascx @__ctrl;
            if ((services != null))
            {
                @__ctrl = ((global::ASP.setup_exceptiondisplayhandler_ascx)(services.GetService(typeof(global::ASP.setup_exceptiondisplayhandler_ascx))));
            }
            else
            {
                @__ctrl = new global::ASP.setup_exceptiondisplayhandler_ascx();
            }
            this.ExceptionDisplayHandler = @__ctrl;
            // Binds the nested user control to the hosting page before its ID is set, which lets
            // it build its own child controls as part of this page.
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "ExceptionDisplayHandler";
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 40799, 97, false });
            return @__ctrl;
        }

        /// <summary>
        /// Closes the div opened by the literal before the exception display control, so the two
        /// literals must stay paired.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::System.Web.UI.LiteralControl __BuildControl__control321()
        {
            global::System.Web.UI.LiteralControl @__ctrl;
            @__ctrl = new global::System.Web.UI.LiteralControl("\r\n</div>\r\n");
            __PageInspector_SetTraceData(new object[] { @__ctrl, null, 40896, 10, true });
            return @__ctrl;
        }

        /// <summary>
        /// Assembles the user control's children in a fixed sequence: a literal, the grid update
        /// panel, a literal, the setup panel, a literal, the LOOKUPTABLES data source, whitespace,
        /// the LOOKUP data source, the div-opening literal, the exception display control and the
        /// div-closing literal.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControlTree(global::ASP.setup_lookuptables_ascx __ctrl)
        {
            System.Web.UI.LiteralControl @__ctrl1;
            @__ctrl1 = this.__BuildControl__control2();
            // Children are added through IParserAccessor, the same path the page parser uses for
            // markup content, so each one is appended to the control's Controls collection in call
            // sequence.
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            System.Web.UI.UpdatePanel @__ctrl2;
            @__ctrl2 = this.__BuildControlGridUpdatePanel();
            @__parser.AddParsedSubObject(@__ctrl2);
            System.Web.UI.LiteralControl @__ctrl3;
            @__ctrl3 = this.__BuildControl__control112();
            @__parser.AddParsedSubObject(@__ctrl3);
            System.Web.UI.WebControls.Panel @__ctrl4;
            @__ctrl4 = this.__BuildControlLookupSetupPanel();
            @__parser.AddParsedSubObject(@__ctrl4);
            System.Web.UI.LiteralControl @__ctrl5;
            @__ctrl5 = this.__BuildControl__control130();
            @__parser.AddParsedSubObject(@__ctrl5);
            System.Web.UI.WebControls.SqlDataSource @__ctrl6;
            // The data sources are added to the tree after both panels, so controls in those
            // panels can only reach them by ID once the whole tree is built.
            @__ctrl6 = this.__BuildControlLookupTablesDS();
            @__parser.AddParsedSubObject(@__ctrl6);
            System.Web.UI.LiteralControl @__ctrl7;
            @__ctrl7 = this.__BuildControl__control303();
            @__parser.AddParsedSubObject(@__ctrl7);
            System.Web.UI.WebControls.SqlDataSource @__ctrl8;
            @__ctrl8 = this.__BuildControlLookupValuesDS();
            @__parser.AddParsedSubObject(@__ctrl8);
            System.Web.UI.LiteralControl @__ctrl9;
            @__ctrl9 = this.__BuildControl__control320();
            @__parser.AddParsedSubObject(@__ctrl9);
            global::ASP.setup_exceptiondisplayhandler_ascx @__ctrl10;
            @__ctrl10 = this.__BuildControlExceptionDisplayHandler();
            @__parser.AddParsedSubObject(@__ctrl10);
            System.Web.UI.LiteralControl @__ctrl11;
            @__ctrl11 = this.__BuildControl__control321();
            @__parser.AddParsedSubObject(@__ctrl11);
        }

        /// <summary>
        /// Runs during construction of the control, before Init, so every child and member above
        /// exists by the time page lifecycle events reach this control.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize()
        {
            // The base initialization runs first, then the tree is built onto this instance, so
            // the builders can rely on this.Page for the nested user control.
            base.FrameworkInitialize();
            this.__BuildControlTree(this);
        }

        /// <summary>
        /// Resolved once when the type is initialized, by asking __PageInspector_LoadHelper for a
        /// method named SetTraceData; the result is shared by all instances of this control.
        /// </summary>
        private static System.Reflection.MethodInfo __PageInspector_SetTraceDataMethod = __PageInspector_LoadHelper("SetTraceData");
    }
}
