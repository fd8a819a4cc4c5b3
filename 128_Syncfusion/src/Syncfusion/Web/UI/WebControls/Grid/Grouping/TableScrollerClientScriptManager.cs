/*
 * Builds the client-side JavaScript statement that creates a table scroller object for a hosted
 * table. The constructor stores the client ID and the frozen column and row counts, and it fixes
 * the script object name: either the one supplied or one derived from the hosted table ID. Reading
 * ControlConstructionCode then formats these values into a single window assignment line.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
    public class TableScrollerClientScriptManager
    {
        private const string c_sScriptObjectNameTemplate = "_sf_ts_{0}";

        /// <summary>
        /// For example, script object "_sf_ts_T1", client ID "c1", 2 frozen columns and 1 frozen
        /// row give: window._sf_ts_T1 = new SF_TableScrollerObject("c1", 2, 1); followed by a
        /// newline.
        /// </summary>
        private const string c_sControlConstructTemplate = "window.{0} = new SF_{1}(\"{2}\", {3}, {4});\n";

        private const string c_sControlName = "TableScrollerObject";

        private string m_sScriptObj;
        private string m_sHostedTableID;
        private string m_sClientID;
        private int m_nFrozenCols;
        private int m_nFrozenRows;


        public TableScrollerClientScriptManager( string sHostedTableID, 
                               string sClientID, 
                               int nFrozenCols,
                               int nFrozenRows,
                               string sScriptObjID )
        {
            m_sHostedTableID = sHostedTableID;
            m_sClientID      = sClientID;
            m_nFrozenCols    = nFrozenCols;
            m_nFrozenRows    = nFrozenRows;
            // A supplied script object ID wins; only an empty one falls back to a name derived
            // from the hosted table ID.
            if ( Syncfusion.Web.UI.WebControls.Shared.Utilities.IsStringEmpty( sScriptObjID ) )
                m_sScriptObj = BuildScriptObjectName( sHostedTableID );
            else
                m_sScriptObj = sScriptObjID;

        }


        public string ControlConstructionCode
        {
            get
            {

                // The code is rebuilt on each read from the fields set in the constructor.
                return BuildControlConstructionCode();
            }
        }

        public string ScriptObjectName
        {
            get
            {
                return m_sScriptObj;
            }
        }

        protected string ControlName
        {
            get
            {
                return c_sControlName;
            }
        }

        private static string BuildScriptObjectName( string sHostingTableID )
        {
            // For table ID "T1" this formats to "_sf_ts_T1" before RemoveServiceSymbols is
            // applied.
            string sScriptObjectName = 
                string.Format( 
                    c_sScriptObjectNameTemplate,
                    sHostingTableID );
            string sCleanedName = 
                Syncfusion.Web.UI.WebControls.Shared.Common.Utilities.RemoveServiceSymbols(  sScriptObjectName );

            return sCleanedName;
        }

        private string BuildControlConstructionCode()
        {
            string sCode = string.Empty;

            sCode += string.Format( 
                     c_sControlConstructTemplate,
                     new object[] { 
                         this.ScriptObjectName,
                         this.ControlName,
                         this.m_sClientID,
                         this.m_nFrozenCols,
                         this.m_nFrozenRows
                                  } );
            return sCode;
        }
    }
}
