/*
 * Edits the read field of a transaction-type IO controller. The dropdown lists the field names of
 * the top record definition of the controller's transform, GetFieldIndex picks the stored field,
 * and Save writes the selection back to the "readfield" option. The controller must be set before
 * any of these is used.
 */
using MediatR;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Pelrobex.IManWebUI
{
    public partial class TransactionIOController : UserControl, IIOControllerSetup
    {
        private IOControllerDefinition _controller;

        public event ControllerChange ControllerChanged;

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        public IOControllerDefinition IOControllerDefinition
        {
            get
            {
                return _controller;
            }
            // Only transaction controllers are accepted: any other type throws
            // NotSupportedException, and a null value throws when its Type is read.
            set
            {
                if (value.Type != IOControllerType.eTransactionController)
                {
                    throw new NotSupportedException();
                }

                _controller = value;
            }
        }

        public SaveCallBackControl ErrorReport { get; set; }

        public bool IsBinary { get; set; }

        public bool DisplayEncodingMethod { get; set; }

        public IMediator Mediator { get; set; }

        public LoadIOControllerAdapter LoadIOControllerAdapter { get; set; }

        public void Save()
        {
            _controller.SetProperty("readfield", FieldListDD.SelectedValue);
        }

        /// <summary>
        /// Returns null when the controller has no transform or the transform has no top record.
        /// Duplicate field names make ToDictionary throw.
        /// </summary>
        protected Dictionary<string, string> FieldList()
        {
            var td = _controller.TransformDefinition;
            if (td is null)
            {
                return null;
            }

            var trd = td.TopRecordDefinition;
            if (trd is null)
            {
                return null;
            }

            return trd.ToDictionary(fldDef => fldDef.Name, fldDef => fldDef.Name);
        }

        /// <summary>
        /// Returns the position of the stored read field among the field names, or 0 when it is
        /// unset, not listed or there are no fields. With fields A, B, C and "readfield" set to C
        /// it returns 2.
        /// </summary>
        protected int GetFieldIndex()
        {
            string id = FieldId;

            if (string.IsNullOrEmpty(id))
            {
                return 0;
            }

            Dictionary<string, string> fldDic = FieldList();
            if (fldDic == null)
            {
                return 0;
            }

            int fldIdx = 0;
            foreach (string fldDefName in fldDic.Keys)
            {
                if (fldDefName == id)
                {
                    return fldIdx;
                }

                ++fldIdx;
            }

            return 0;
        }

        private string FieldId
        {
            get
            {
                return _controller.Options.GetProperty("readfield");
            }
        }
    }
}
