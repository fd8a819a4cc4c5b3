/*
 * Hosts the VBScript evaluator control against a newly built job definition that holds one map
 * transform. Each load creates the job, stores it in session and data-binds the page, whose markup
 * can call GetTransformDef and GetFieldText. Before rendering, the page registers a client array
 * editContextArray holding a JSON edit context with the job ID and transform hash. The job is
 * saved to session again when the page unloads.
 */
namespace Pelrobex.IManWebUI.Test
{
    using System;
    using System.Web;
    using System.Web.Script.Serialization;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    using Pelrobex.IManWebUI.Controls;
    using Pelrobex.IManWebUI.Resources;
    using Pelrobex.JobDefinition;
    using Pelrobex.Resources;

    public partial class VBScriptEvaluatorTest : System.Web.UI.Page
    {
        #region Private Members

        /// <summary>
        /// Rebuilt on every Page_Load, so nothing in this field survives from the previous request.
        /// </summary>
        private JobDefinition _jobDef;

        private TransformDefinition _transformDef;

        #endregion

        #region Event Handlers

        protected void Page_Load(object sender, EventArgs e)
        {
            this._jobDef = new JobDefinition();
            this._jobDef.JobId = "JOBID";
            this._transformDef = this._jobDef.CreateTransform();
            this._transformDef.TransformType = TransformTypes.eMap;

            SaveSessionVars();
            // Binding runs after the transform is created, so binding expressions that call
            // GetTransformDef receive a non-null value.
            this.DataBind();
        }

        protected void Page_Unload(object sender, EventArgs e)
        {
            this.SaveSessionVars();
        }

        #endregion

        #region Private Methods

        private void SaveSessionVars()
        {
            HttpSessionHelper.SetSessionVariable(this, IManAdmin.SESS_VAR_JOB_DEFINITION, this._jobDef);
        }

        #endregion

        #region Protected Methods

        protected TransformDefinition GetTransformDef()
        {
            return this._transformDef;
        }

        /// <summary>
        /// The three known names come back unchanged; anything else returns "default", so
        /// "recordId" gives "recordId" while "id" gives "default".
        /// </summary>
        protected string GetFieldText(string fieldName)
        {
            switch (fieldName)
            {
                case "fieldName":
                    return "fieldName";
                case "recordId":
                    return "recordId";
                case "value":
                    return "value";
            }

            return "default";
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            RegisterScript();
        }

        private void RegisterScript()
        {
            // RegisterScript runs from OnPreRender, after Page_Load has assigned _transformDef.
            if (this._transformDef != null)
            {
                EditContext editContext = new EditContext()
                {
                    JobId = this._transformDef.JobDefinition.JobId,
                    TransformHash = this._transformDef.HashCode,
                    RecordHash = string.Empty
                };

                // RegisterArrayDeclaration adds the serialized context as one element of a
                // client-side array named editContextArray.
                ScriptManager.RegisterArrayDeclaration(this, "editContextArray", new JavaScriptSerializer().Serialize(editContext));
            }
        }

        #endregion


    }
}
