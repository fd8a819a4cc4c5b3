/*
 * Edits a transform's writer commit settings: the commit record, a no-data flag and a batch size.
 * On the first request the control binds and selects the stored commit option in the drop-down.
 * CommittableTransactions builds the candidate list, and Save writes the edited values back into
 * TransformDefinition.Options. TransformDefinition must be set before load.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelrobex.Resources;
using Pelrobex.IManWebUI.Controls;
using Pelrobex.JobDefinition;
using Pelrobex.Utils;

namespace Pelrobex.IManWebUI
{
  public partial class WriteCommitTransaction : System.Web.UI.UserControl
  {
    /// <summary>
    /// On save, this selected value is stored as an empty option.
    /// </summary>
    private const string NO_COMMIT_VALUE = "[none]";
    private bool _supportsCommitNoData = true;
    private bool _supportsCommittableTransaction = true;

    public TransformDefinition TransformDefinition { get; set; }
    public string CommitControlDescription { get; set; }
    public string CommitControlHelp { get; set; }

    public bool SupportsCommitNoData
    {
      get { return _supportsCommitNoData; }
      set { _supportsCommitNoData = value; }
    }

    public bool SupportsCommittableTransaction
    {
      get { return _supportsCommittableTransaction; }
      set { _supportsCommittableTransaction = value; }
    }

    protected bool CommitNoData
    {
      get
      {
        return TransformDefinition.Options.GetProperty<bool>( GlobalResources.XML_ATTR_WRITER_FILE_NO_TRAN  );
      }
    }

    protected int BatchSize
    {
      get
      {
        // A missing batchsize reads as 0 instead of going through the typed lookup.
        if (!TransformDefinition.Options.HasProperty("batchsize"))
          return 0;

        return TransformDefinition.Options.GetProperty<int>("batchsize");
      }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
      if (!IsPostBack)
      {
        // Binding comes first so the drop-down has its items before the stored option is selected.
        DataBind();

        ControlHelperFunctions.SetDropDownSelectedItem
          ( CommitDropDown, TransformDefinition.Options.GetProperty( GlobalResources.XML_ATTR_WRITER_COMMIT_OPT  ) );
      }
    }

    protected void Page_PreRender( object sender, EventArgs e )
    {
      // This runs on every request, so the panel still follows the property if it is set after
      // load.
      CommitNoDataPanel.Visible = SupportsCommitNoData;
    }

    public void Save()
    {
      // When this is off, the stored commit option keeps its current value.
      if (SupportsCommittableTransaction)
      {
        TransformDefinition.Options.SetProperty( GlobalResources.XML_ATTR_WRITER_COMMIT_OPT,
          CommitDropDown.SelectedValue == NO_COMMIT_VALUE ? string.Empty : CommitDropDown.SelectedValue, false );
      }
      TransformDefinition.Options.SetProperty( GlobalResources.XML_ATTR_WRITER_FILE_NO_TRAN,
        CommitNoDataChkBox.Checked.ToString(), false );
      // The stored text is the Int32 conversion of the box's value.
      TransformDefinition.Options.SetProperty( "batchsize", 
        Convert.ToInt32( BatchSizeTextBox.Value ).ToString(), false );
    }

    protected ListItemCollection CommittableTransactions()
    {
      ListItemCollection collection = new ListItemCollection();
      string parent = String.Empty;

      collection.Add( new ListItem( Resources.IManAdmin.NO_VALUE_DROP_DOWN, String.Empty ) );
      int numNodes = 0;

      // The loop walks down from the top level (empty parent) while each level has exactly one
      // record, and offers each such record. For example, if the root holds A, A holds B, and B
      // holds C and D, the list is the empty entry, then A, then B. Zero records at a level also
      // stop the loop.
      do
      {
        List<TransformRecordDefinition> commitCandidates = TransformDefinition.TransformRecordsByParent( parent );

        numNodes = commitCandidates.Count;
        if ( numNodes == 1 )
        {
          string key = commitCandidates[ 0 ].RecordId;

          collection.Add( new ListItem( key, key ) );
          parent = key;
        }
      }
      while ( numNodes == 1 );
      return collection;
    }
  }
}
