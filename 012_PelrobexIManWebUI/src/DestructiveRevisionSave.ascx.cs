/*
 * Asks the user to confirm revisions that carry messages, and propagates them when the
 * confirmation is a save. Assigning Revisions collects the non-empty messages, keeps the revision
 * list in the callback control's Tag and opens the save prompt. The confirm handler reads the list
 * back from Tag. It builds a RevisionPropagator from TableAdapterFactory and TransformDefinition,
 * so both must be set before the user confirms.
 */
using Pelrobex.Data.Transform;
using System;
using System.Collections.Generic;
using System.Web.UI;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.Revisioning;
using Pelrobex.JobDefinition.TransformationOperation;
using Pelrobex.JobDefinition.TransformOperation;
using Pelrobex.Log;
using System.Data;

namespace Pelrobex.IManWebUI
{
    public class DestructiveRevisionSave : System.Web.UI.UserControl
    {
        #region Controls
        protected SaveCallBackControl DestructiveChangesSaveCallBack;
        #endregion

        #region Properties
        /// <summary>
        /// Reading the property always returns null; the list is kept only in the callback
        /// control's Tag. Assigning a list whose revisions all lack messages shows nothing and
        /// stores nothing.
        /// </summary>
        public RevisionList Revisions {
            get
            {
                return null;
            }
            set
            {
                List<string> messages = new List<string>();
                foreach (RecordRevision rev in value)
                {
                    if (string.IsNullOrEmpty(rev.Message)) continue;
                    messages.Add(rev.Message);
                        
                }
                if (messages.Count == 0) return;
                this.DestructiveChangesSaveCallBack.SetMessages(messages);
                this.DestructiveChangesSaveCallBack.Tag = value;
                this.DestructiveChangesSaveCallBack.ShowSave(null);
            }
        }

        public TableAdapterFactory TableAdapterFactory { get; set; }

        public TransformDefinition TransformDefinition { get; set; }

        #endregion

        #region Page Events
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        #endregion

        #region Methods

        #region Public
        /// <summary>
        /// Only revisionList is used; the other arguments have no effect.
        /// </summary>
        public void DisplayDestructiveRevisions(TransformDefinition tfmDef, DataTable fieldMap, JobDefinition.TransformRecordDefinition recordDef, RevisionList revisionList)
        {
            this.Revisions = revisionList;
        }
        #endregion

        #region Event Handlers
        protected void DestructiveChangesSaveCallBack_Confirm(object sender, SaveCallBackEventArgs e)
        {
            try
            {
                // Only the save callback type propagates the stored list. Other callback types do
                // nothing.
                if (e.CallBackType == SaveCallBackEventTypeEnum.CallBackSave)
                {
                    RevisionPropagator propagator = new RevisionPropagator(TableAdapterFactory, TransformDefinition);
                    propagator.PropagateRevision((RevisionList)e.Tag, true);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion

        #endregion
    }
}
