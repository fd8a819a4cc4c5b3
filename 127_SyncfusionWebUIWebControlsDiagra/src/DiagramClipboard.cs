/*
 * Holds nodes copied or cut from a diagram web control's selection and pastes them back into its
 * model. Copy and cut clone the view's selection list into a stored collection. Paste clones that
 * collection again, shifts it by a growing offset, appends it to the model and makes it the new
 * selection. The shared paste counter sets the offset, and nothing is pasted until a copy or cut
 * has run.
 */
using System; 
using System.Windows.Forms;
using System.Drawing; 
using Syncfusion.Windows.Forms; 
using Syncfusion.Windows.Forms.Diagram;

namespace Syncfusion.Web.UI.WebControls.Diagram
{
	[Serializable]
	public class DiagramClipboard
	{
		#region Private members
		private const int c_nPasteNodeOffset = 5;

		private NodeCollection m_ncClipValues = null;

		/// <summary>
		/// Base paste shift. A paste moves nodes by pasteIndex times this, so index 2 gives (20,
		/// 20).
		/// </summary>
		protected SizeF m_szPasteOffset = new SizeF(10, 10);
		/// <summary>
		/// Multiplier for the next paste's offset. Copy sets it to 1, cut sets it to 0, and every
		/// paste increments it.
		/// </summary>
		protected int pasteIndex = 0;
		#endregion

		#region Properties
		public NodeCollection Nodes
		{
			get
			{
				return m_ncClipValues;
			}
		}
		#endregion

		#region Methods

		#region Public methods
		public void Clear()
		{
			if (m_ncClipValues != null)
				m_ncClipValues.Clear();
		}

		public void CopySelectedNodes(DiagramWebControl dwcHostControl)
		{
			m_ncClipValues = (NodeCollection)dwcHostControl.View.SelectionList.Clone();

			// The originals stay in place after a copy, so the first paste is shifted by one step,
			// (10, 10).
			pasteIndex = 1;
		}

		public void CutSelectedNodes(DiagramWebControl dwcHostControl)
		{
			// The selection is cloned before it is removed and cleared below, so the stored
			// collection keeps the cut nodes.
			m_ncClipValues = (NodeCollection)dwcHostControl.View.SelectionList.Clone();

			// Remove the cut nodes
			dwcHostControl.Model.RemoveRange(dwcHostControl.View.SelectionList);

			// Clear the selection list
			dwcHostControl.View.SelectionList.Clear();

			// Set to zero so the first paste puts the cut nodes back at their old position, since
			// the originals are gone.
			pasteIndex = 0;
		}

		public void Paste(DiagramWebControl dwcHostControl)
		{
			// Paste does nothing before the first copy or cut. After Clear, the stored collection
			// is empty but not null, so an empty paste still runs and still advances pasteIndex.
			if (m_ncClipValues != null)
			{
				int nTotalChildNodes;

				// Clone our clip values
				NodeCollection ncClone = (NodeCollection)m_ncClipValues.Clone();

				// Move the cloned nodes to their new position
				if (pasteIndex > 0)
				{
					// SizeF is a struct, so scaling this local leaves the base step in the field
					// unchanged.
					SizeF moveOffset = m_szPasteOffset;
					moveOffset.Width *= pasteIndex;
					moveOffset.Height *= pasteIndex;
                    MoveNodes(ncClone, moveOffset, dwcHostControl);
				}
				pasteIndex++;

				// Paste the clones to the root node
				dwcHostControl.Model.AppendChildren(ncClone, out nTotalChildNodes);

				// Select the pasted nodes
				dwcHostControl.View.SelectionList.Clear();
				dwcHostControl.View.SelectionList.AddRange(ncClone);
			}
		}
		#endregion

		#region Private methods
		private void MoveNodes(NodeCollection nodesToMove, SizeF moveOffset, DiagramWebControl dwcHostControl)
		{
			dwcHostControl.Model.LinkManager.BeginSynchronization();
			dwcHostControl.Model.BridgeManager.BeginUpdateIntersection();

			foreach (Node nodeCurrent in nodesToMove)
			{
				nodeCurrent.Translate(moveOffset.Width, moveOffset.Height);
			}

			dwcHostControl.Model.LinkManager.EndSynchronization();
			dwcHostControl.Model.BridgeManager.EndUpdateIntersection();
		}
		#endregion
		#endregion
	}
}
