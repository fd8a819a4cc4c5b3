/*
 * A note attached to a WorkflowDocument, recording the user id, the text, and a UTC time stamp set
 * when the object is built. It implements IDeletableEntity and offers ResetId to put its generated
 * Id back to zero, since Id's own setter is protected.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Pelrobex.Resources;
using Pelrobex.Utils.OM;

namespace Pelrobex.Utils.Entities
{
    public class WorkflowNote : CRUDDomainObject<WorkflowNote>,IDeletableEntity
    {
        #region Constructors
        public WorkflowNote()
        {
            Initialise();
        }

        public WorkflowNote(ISessionBuilder sessionBuilder) : base(sessionBuilder)
        {
            Initialise();
        }

        #endregion

        #region Properties

        [Description( "Auto-generated Id" )]

        public virtual int Id
        {
            get;
            protected set;
        }
        [Description( "FK to document" )]
        public virtual WorkflowDocument Document { get; set; }

       
        [Description( "Time stamp of note" )]
        public virtual DateTime TimeStamp
        {
            get;
            protected set;
        }

        [Description( "User Id that created the note" )]
        public virtual string UserId { get; set; }

        [Description( "The Note" )]
        public virtual string Note { get; set; }

        [Description("Version Number.")]
        public virtual byte[] Version
        {
            get;
            set;
        }
        
        #endregion

        protected override IEnumerable<System.Reflection.PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            return new[]
            {
                GetType().GetProperty("Id")
            };
        }
        private void Initialise()
        {
            // UTC, so the stored time does not depend on the server's time zone. The protected
            // setter keeps callers from changing it.
            TimeStamp = DateTime.UtcNow;
        }

        /// <summary>
        /// Id is reset to 0, while every other field, including TimeStamp, keeps its value.
        /// </summary>
        public virtual void ResetId()
        {
            Id = 0;
        }
    }
}
