/*
 * Saves and loads the whole diagram (model plus view settings) as binary or SOAP, and carries out
 * the editing actions the control offers on the current selection: move, rotate, flip, group,
 * z-order, align, space, resize, select and connect. Most actions read View.SelectionList and
 * change nodes in Model. Multi-node edits are wrapped in a HistoryManager atomic action so that
 * one undo reverts the whole step. Loading disposes the current model and view first, then builds
 * a new View around the loaded Model. Small helpers store view-state values against defaults, wire
 * model events on and off in matching pairs, and test whether rectangles fit the visible scroll
 * window.
 */
using Syncfusion.Runtime.Serialization;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Diagram;
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Formatters.Soap;
using System.Security;
using System.Security.Permissions;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using Syncfusion.Collections;
using Syncfusion.Web.UI.WebControls.Tools;
using Syncfusion.Web.UI.WebControls.Tools.Web.Resources;

namespace Syncfusion.Web.UI.WebControls.Diagram
{
    public
    partial class DiagramWebControl
    :
        CallbackWebControl,
        IWaitingPopupAutoFormat,
        System.ComponentModel.ISupportInitialize, 
        System.Web.UI.IPostBackEventHandler,
        Syncfusion.Windows.Forms.Diagram.IServiceReferenceProvider
    {
        /// <summary>
        /// Saves the contenet of the diagram into the specified stream
        /// </summary>
        /// <param name="strmout">The stream to be modified.</param>
        virtual public void SaveBinaryStream( Stream strmout )
        {
            // clean all the nodes tag from unserializable objects, because the user can put some custom objects there
            // and try to serialize it in context of this diagram
            foreach( Node node in Model.Nodes )
            {
                // Only string tags survive. Any other non-null tag is set to null on the live node
                // itself, not on a copy, so the tag is lost from the running diagram too.
                if(node.Tag !=null && !(node.Tag is String))
                {
                    node.Tag = null;
                }
            }
            // The custom binder maps types while writing. The Simple assembly style records
            // assemblies by name only, not by full version identity.
            BinaryFormatter fmtMain = new BinaryFormatter();
            fmtMain.Binder = AppStateSerializer.CustomBinder;
            fmtMain.AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;
            // DiagramDocument bundles the model with the view, so view settings are saved
            // alongside the nodes; this overload goes through the Model and View properties.
            DiagramDocument doc = new DiagramDocument( Model, View );
            fmtMain.Serialize(strmout, doc);
        }

        /// <summary>
        /// Unlike the binary save, this path does not clear node tags, and it reads the m_dgmModel
        /// and m_dgmView fields directly. TypesWhenNeeded writes type information only where the
        /// formatter needs it.
        /// </summary>
        virtual public void SaveSoap( Stream strmOut )
        {
            SoapFormatter sf = new SoapFormatter();
            sf.AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;
            sf.TypeFormat = System.Runtime.Serialization.Formatters.FormatterTypeStyle.TypesWhenNeeded;
            sf.FilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Low;
            DiagramDocument doc = new DiagramDocument( m_dgmModel, m_dgmView );
            sf.Serialize(strmOut, doc);
        }

        virtual public void SaveSoap( string fileName )
        {
            // FileMode.Create overwrites an existing file of the same name or creates a new one.
            FileStream s = new FileStream(fileName, FileMode.Create);
            SaveSoap( s );
            s.Close();
        } 

        virtual public void LoadSoap( Stream strmIn )
        {
            // The current model and view are disposed before anything is read, so they are gone
            // even when the stream turns out to be unreadable and the exception is rethrown.
            DisposeMVC();
            SoapFormatter sf = new SoapFormatter();
            DiagramDocument doc = null;

            try
            {
                // The resolver is hooked only for the duration of the read and is removed in the
                // finally block, so it never stays attached to the AppDomain after this call.
                System.AppDomain.CurrentDomain.AssemblyResolve +=new ResolveEventHandler(DiagramBaseAssembly.AssemblyResolver); 
                doc = (DiagramDocument)sf.Deserialize( strmIn );
            
                // When the document holds no model nothing is assigned, and the control is left
                // with the null model and view that DisposeMVC produced.
                if( doc.Model != null )
                {
                    Model = doc.Model;
                    // A fresh View is rebuilt from the saved view info, reset to origin (0,0) and
                    // sized to the model's document size. SizeF.ToSize truncates, so a 612.7 x
                    // 400.2 document gives a 612 x 400 view.
                    View = new Syncfusion.Windows.Forms.Diagram.View();
                    View.SetViewInfo( doc.ViewInfo);
                    View.Origin = new PointF( 0, 0 );
                    SizeF sizeF = new SizeF( Model.DocumentSize.Width, Model.DocumentSize.Height );
                    View.Size = sizeF.ToSize( );
                    View.Model = Model;
                    m_bForceLongCallback = true;
                    // Node names are regenerated after loading; ItemsGroup relies on names to tell
                    // nodes apart.
                    Model.RegenerateUniqueNames();
                }
            }
            catch( SerializationException )
            {
                //the exception is passed on to the caller
                throw;
            }
            finally
            {
                System.AppDomain.CurrentDomain.AssemblyResolve -=new ResolveEventHandler(DiagramBaseAssembly.AssemblyResolver);         
            }
        } 

        virtual public void LoadSoap( string fileName )
        {
            // FileMode.Open throws if the file does not exist; the finally block closes the stream
            // even when LoadSoap throws.
            FileStream s = new FileStream(fileName, FileMode.Open);
            try
            {
                LoadSoap( s );
            }
            finally
            {
                s.Close();
            }
        } 

        #region ( actions on a diagram )
        /// <summary>
        /// Moves every node that implements IEndPointContainer, i.e. every link, behind the other
        /// nodes, in the order they appear in Model.Nodes.
        /// </summary>
        public void SendLiksToBack( )
        {
            foreach( Node node in Model.Nodes )
            {
                if( node is IEndPointContainer )
                {
                    Model.SendToBack(node);
                }
            }
        }

        /// <summary>
        /// Returns null when either the model or the view is missing; otherwise the clip flag is
        /// passed straight to the view.
        /// </summary>
        virtual public System.Drawing.Image ExportDiagramAsImage( bool bClipModelBounds)
        {
            System.Drawing.Image image = null;
            if( Model != null && View != null )
            {
                image = View.ExportDiagramAsImage( bClipModelBounds );
            }
            return image;
        }

        /// <summary>
        /// Does nothing when either the model or the view is missing.
        /// </summary>
        virtual public void ExportDiagramToGraphics(Graphics grfx)
        {
            if( Model != null && View != null )
            {
                View.ExportDiagramToGraphics(grfx);
            }
        }

        /// <summary>
        /// Returns null when the palette file cannot be turned into a palette; otherwise defers to
        /// the overload that takes a palette.
        /// </summary>
        public Node GetNodeFromPalette( string sPaletePath, int nNodenumber )
        {
            Node node = null;
            SymbolPalette palette = PaletteUtils.GetPaletteFromFile(sPaletePath);
            if( palette != null )
            {
                node = GetNodeFromPalette( palette, nNodenumber );
            }
            return node;
        }

        public Node GetNodeFromPalette( SymbolPalette symPalette, int nNodenumber )
        {
            // A clone is returned so the palette's own node is never placed in a diagram. The
            // index must lie within the palette's node range.
            return (Node)symPalette.Nodes[nNodenumber].Clone();
        }

        /// <summary>
        /// The move is bracketed by LinkManager synchronization so attached links are updated once
        /// the node has moved. The new pin point is the old one plus the deltas: pin (10,20) with
        /// dX 5 and dY -3 gives (15,17).
        /// </summary>
        public void ItemsMove( Node node, float dX, float dY )
        {
            Model.LinkManager.BeginSynchronization();

            PointF pinPoint = new PointF( node.PinPoint.X + dX, node.PinPoint.Y + dY);
            // A link is detached from both ports only when no non-link node is selected alongside
            // it, so dragging links alone frees them, while dragging them together with shapes
            // keeps them connected.
            if( node is IEndPointContainer)
            {
                bool bOtherNodes = false;
                foreach( Node n in View.SelectionList)
                {
                    if( n != node && !(n is IEndPointContainer))
                    {
                        bOtherNodes = true;
                    }
                }

                if(!bOtherNodes)
                {
                    EndPoint endPoint = ((IEndPointContainer)node).TailEndPoint;
                    if( endPoint.Port != null )
                    {
                        endPoint.Port.Disconnect( endPoint );
                    }
                    endPoint = ((IEndPointContainer)node).HeadEndPoint;
                    if( endPoint.Port != null )
                    {
                        endPoint.Port.Disconnect( endPoint );
                    }
                }
            }

            // Accumulates the union of the pre-move bounds of every moved node; Empty marks the
            // first node since the rectangle was last reset. For example, (0,0,10,10) joined with
            // (20,5,10,10) gives (0,0,30,15).
            if( rectNodesBeforeChange == RectangleF.Empty )
                rectNodesBeforeChange = node.BoundingRectangle;
            else
            	rectNodesBeforeChange = RectangleF.Union(rectNodesBeforeChange, node.BoundingRectangle);
            
            // The pin point is set only after the old bounds are recorded, so
            // rectNodesBeforeChange holds positions from before the move.
            node.PinPoint = pinPoint;
            Model.LinkManager.EndSynchronization();
        }

        /// <summary>
        /// Each selected node rotates about its own logic by the same angle. The history bracket is
        /// opened only when a model exists, but the loop runs either way.
        /// </summary>
        public void ItemsRotate( float fDegrees )
        {
            if( Model != null )
            {
                Model.HistoryManager.StartAtomicAction( "Rotate" );
            }
            foreach( Node node in View.SelectionList)
            {
                node.Rotate( fDegrees );
            }
            if( Model != null )
            {
                Model.HistoryManager.EndAtomicAction();
            }
        }

        /// <summary>
        /// Flags are toggled rather than set, so applying the same flip twice restores the original
        /// orientation. A value outside the three cases leaves nodes unchanged.
        /// </summary>
        public void ItemsFlip( ItemsFlipDirection nFlip )
        {
            if( Model != null )
            {
                Model.HistoryManager.StartAtomicAction( "Flip" );
            }
            foreach( Node node in View.SelectionList)
            {
                switch( nFlip )
                {
                case ItemsFlipDirection.FlipHorizontal:
                    node.FlipX = !node.FlipX;
                    break;
                case ItemsFlipDirection.FlipVertical:
                    node.FlipY = !node.FlipY;
                    break;
                case ItemsFlipDirection.FlipBoth:
                    node.FlipX = !node.FlipX;
                    node.FlipY = !node.FlipY;
                    break;
                }
            }
            if( Model != null )
            {
                Model.HistoryManager.EndAtomicAction();
            }
        }

        /// <summary>
        /// Names are collected before grouping so that, afterwards, any composite node whose name
        /// was not already present can be recognised as a newly created group.
        /// </summary>
        public void ItemsGroup( ItemsGroupType nGroupType )
        {
            //get all nodes before group operation
            ArrayList arNodeNames = new ArrayList(Model.Nodes.Count);
            foreach( Node node in Model.Nodes )
            {
                arNodeNames.Add( node.Name );
            }

            switch( nGroupType )
            {
            case ItemsGroupType.Group:
                // After the controller has grouped the items, the selection is replaced by only
                // the new group nodes, which leaves the new groups selected.
                CallFunctionFromController( "Group" );

                // select all newly created group nodes
                View.SelectionList.Clear();
                foreach( Node node in Model.Nodes )
                {
                    if( (!arNodeNames.Contains( node.Name) ) && (node is ICompositeNode) )
                    {
                        View.SelectionList.Add(node);
                    }
                }
                break;

            case ItemsGroupType.UnGroup:
                // Ungrouping does not alter the selection here.
                CallFunctionFromController( "UnGroup" );
                break;
            }
        }

        /// <summary>
        /// Maps each z-order choice to a controller command name; any other value does nothing.
        /// </summary>
        public void ItemsChangeZPosition( ItemsZPositionType nZPositionType )
        {
            switch( nZPositionType )
            {
            case ItemsZPositionType.ToFront:
                CallFunctionFromController( "BringToFront" );
                break;
            case ItemsZPositionType.ToBack:
                CallFunctionFromController( "SendToBack" );
                break;
            case ItemsZPositionType.Forward:
                CallFunctionFromController( "BringForward" );
                break;
            case ItemsZPositionType.Backward:
                CallFunctionFromController( "SendBackward" );
                break;
            }
        }

        /// <summary>
        /// The first selected node is the reference. Every other node is shifted along one axis to
        /// match its left, center, right, top, middle or bottom. For example, aligning left with
        /// the reference at x=10 and a node at x=40 gives an offset of -30. At least one node must
        /// be selected.
        /// </summary>
        public void ItemsAlign( ItemsAlginType nAlginType )
        {
            NodeCollection arSelection = View.SelectionList;
            if( arSelection != null && arSelection.Count >=1 )
            {
                MeasureUnits unit = MeasureUnits.Display;
                SizeF sizeOffset = new SizeF();

                Node head = arSelection.First;
                RectangleF firstBounds = head.GetBoundingRectangle( unit, false );
                // Document bounds are taken once, before any node moves, so every node is centred
                // on the same point.
                RectangleF docBounds = Model.GetBoundingRect();
                Model.HistoryManager.StartAtomicAction( "Set Align" );
                foreach( Node node in arSelection )
                {
                    RectangleF curentBounds = node.GetBoundingRectangle( unit, false );

                    if( nAlginType == ItemsAlginType.AlignDocumentCenter )
                    {
                        PointF documentCenter = Geometry.CenterPoint( docBounds );
                        PointF nodeCenter = Geometry.CenterPoint( curentBounds );

                        // Taking the absolute value and then negating it when the node lies right
                        // of or below the centre yields documentCenter minus nodeCenter. With a
                        // document centre at x=100 and a node centre at x=130, the offset becomes
                        // 30 and then -30.
                        float xOffset = (float) Math.Abs((documentCenter.X - nodeCenter.X));
                        float yOffset = (float) Math.Abs((documentCenter.Y - nodeCenter.Y));

                        if (nodeCenter.X > documentCenter.X)
                        {
                            xOffset = -1*xOffset;
                        }
                        if (nodeCenter.Y > documentCenter.Y)
                        {
                            yOffset = -1*yOffset;
                        }

                        sizeOffset = new SizeF( xOffset, yOffset );
                    }
                    else if( node != head)
                    {
                        // Only one component of the offset is non-zero, so alignment never moves a
                        // node along the other axis.
                        switch( nAlginType )
                        {
                        case ItemsAlginType.AlignLeft:
                            sizeOffset = new SizeF( firstBounds.Left - curentBounds.Left, 0 );
                            break;
                        case ItemsAlginType.AlignCenter:
                            PointF pntCenter1 = Geometry.CenterPoint( firstBounds );
                            PointF pntCenter2 = Geometry.CenterPoint( curentBounds );
                            sizeOffset = new SizeF( pntCenter1.X - pntCenter2.X, 0 );
                            break;
                        case ItemsAlginType.AlignRight:
                            sizeOffset = new SizeF( firstBounds.Right - curentBounds.Right, 0 );
                            break;
                        case ItemsAlginType.AlignTop:
                            sizeOffset = new SizeF( 0, firstBounds.Top- curentBounds.Top );
                            break;
                        case ItemsAlginType.AlignMiddle:
                            PointF pntCenter11 = Geometry.CenterPoint( firstBounds );
                            PointF pntCenter21 = Geometry.CenterPoint( curentBounds );
                            sizeOffset = new SizeF( 0, pntCenter11.Y - pntCenter21.Y );
                            break;
                        case ItemsAlginType.AlignBottom:
                            sizeOffset = new SizeF( 0, firstBounds.Bottom - curentBounds.Bottom );
                            break;
                        }
                
                    }
                    node.Translate(sizeOffset.Width, sizeOffset.Height);
                }
                Model.HistoryManager.EndAtomicAction();
            }
        }

        /// <summary>
        /// Spreads out the selection so that node centres are evenly spaced between the first and
        /// the last node, which stay where they are. Nothing happens with fewer than three selected
        /// nodes.
        /// </summary>
        public void ItemsSpace( ItemsSpaceType nSpaceType )
        {
            NodeCollection arSelection = View.SelectionList;

            int cnt = arSelection.Count;
            if( cnt > 2 )
            {
                MeasureUnits unit = MeasureUnits.Display;
                SizeF sOffset = new SizeF();

                Node firstNode = arSelection.First;
                Node lastNode = arSelection.Last;
                RectangleF firstBounds = firstNode.GetBoundingRectangle( unit, false );
                RectangleF lastBounds  = lastNode.GetBoundingRectangle( unit, false );
     
                // create one action for all action
                if( firstNode != null && lastNode!= null )
                {
                    Model.HistoryManager.StartAtomicAction( "Set Spacing" );
                    RectangleF currentBounds;
                    PointF centerPoint;
                    PointF previousCenter =Geometry.CenterPoint(firstBounds);
                    PointF lastCenter =Geometry.CenterPoint(lastBounds);
                    float spacing = 0.0f;

                    // The gap is the distance between the first and last centres divided by the
                    // number of gaps. Centres at 0 and 90 with 4 nodes give 30. Any other mode
                    // leaves the gap and all offsets at 0.
                    switch( nSpaceType )
                    {
                    case ItemsSpaceType.SpaceHorizontal:
                        spacing = (lastCenter.X-previousCenter.X)/(cnt-1);
                        break;
                    case ItemsSpaceType.SpaceVertical:
                        spacing = (lastCenter.Y-previousCenter.Y)/(cnt-1);
                        break;
                    }

                    // The offset is cumulative and previousCenter keeps the node's pre-move
                    // centre, so the sums telescope: node i ends at the first centre plus i times
                    // the gap. With centres 0, 10, 50, 90 and a gap of 30, node 1 moves by 20 to
                    // 30. Node 2's offset becomes 20 + (10+30-50) = 10, moving it from 50 to 60.
                    for( int i=1;i<(cnt-1);i++)
                    {
                        Node node = arSelection[i];
                        currentBounds = node.GetBoundingRectangle( unit, false );
                        centerPoint = Geometry.CenterPoint(currentBounds);
                    
                        switch( nSpaceType )
                        {
                        case ItemsSpaceType.SpaceHorizontal:
                            sOffset.Width += previousCenter.X + spacing - centerPoint.X;
                            break;
                        case ItemsSpaceType.SpaceVertical:
                            sOffset.Height += previousCenter.Y+spacing - centerPoint.Y;
                            break;
                        }
                        previousCenter = centerPoint;
                        node.Translate(sOffset.Width, sOffset.Height);
                    }
                    Model.HistoryManager.EndAtomicAction();
                }
            }
        }

        /// <summary>
        /// Copies the first selected node's width to all other selected nodes and keeps their own
        /// heights. Returns true only if at least one other node was resized, so it returns false
        /// with fewer than two nodes selected.
        /// </summary>
        public bool SameWidth( )
        {
            bool bRetVal = false;
            if( View.SelectionList != null && View.SelectionList.Count>1 )
            {
                Node first = View.SelectionList.First;
                MeasureUnits unit = MeasureUnits.Display;
                if ( first!= null)
                {
                    SizeF m_sizeFisrt = first.GetSize( unit );
                    SizeF m_sizeSiblings;
                    Model.HistoryManager.StartAtomicAction( "Set Same Width" );
                    foreach( Node node in View.SelectionList )
                    {
                        if( node != first )
                        {
                            m_sizeSiblings = node.GetSize( unit );
                            m_sizeSiblings.Width = m_sizeFisrt.Width;
                            node.SetSize( m_sizeSiblings, unit);
                            bRetVal = true;
                        }
                    }
                    Model.HistoryManager.EndAtomicAction();
                }
            }
            return bRetVal;
        }

        /// <summary>
        /// Same as SameWidth but for height. Nodes are compared with Equals instead of reference
        /// inequality.
        /// </summary>
        public bool SameHeight()
        {
            bool bRetVal = false;
            if( View.SelectionList != null && View.SelectionList.Count >1 )
            {
                Node first = View.SelectionList.First;
                MeasureUnits unit = MeasureUnits.Display;
                if ( first!= null)
                {
                    SizeF m_sizeFisrt = first.GetSize( unit );
                    SizeF m_sizeSiblings;
                    Model.HistoryManager.StartAtomicAction( "Set Same Heigth" );
                    foreach( Node node in View.SelectionList )
                    {
                        if( !node.Equals( first ) )
                        {
                            m_sizeSiblings = node.GetSize( unit );
                            m_sizeSiblings.Height = m_sizeFisrt.Height;

                            node.SetSize( m_sizeSiblings, unit );
                            bRetVal = true;
                        }
                    }
                    Model.HistoryManager.EndAtomicAction();
                }
            }
            return bRetVal;
        }

        /// <summary>
        /// Gives every other selected node both the width and the height of the first selected
        /// node, measured in display units.
        /// </summary>
        public bool SameSize()
        {
            bool bRetVal = false;
            if( View.SelectionList != null && View.SelectionList.Count >1 )
            {
                Node first = View.SelectionList.First;
                MeasureUnits unit = MeasureUnits.Display;
                if ( first!= null)
                {
                    SizeF m_sizeFisrt = first.GetSize(unit);
                    Model.HistoryManager.StartAtomicAction( "Set Same Size" );
                    foreach( Node node in View.SelectionList )
                    {
                        if( node != first )
                        {
                            node.SetSize(m_sizeFisrt, unit );
                            bRetVal = true;
                        }
                    }
                    Model.HistoryManager.EndAtomicAction();
                }
            }
            return bRetVal;
        }

        /// <summary>
        /// Hidden nodes and nodes whose edit style forbids selection are skipped, so the selection
        /// can end up smaller than Model.Nodes.
        /// </summary>
        public void SelectAll()
        {
            View.SelectionList.Clear();
            foreach( Node node in Model.Nodes )
            {
                if( !node.Visible || !node.EditStyle.AllowSelect )
                    continue;

                View.SelectionList.Add(node);
            }
        }

        public void InvertSelection()
        {
            // An empty selection turns into a full selection, and a selection the size of
            // Model.Nodes is simply cleared. Both shortcuts skip the complement loop below.
            if( View.SelectionList.Count == 0 )
            {
                SelectAll();
                return;
            }
            else
            if( View.SelectionList.Count == Model.Nodes.Count )
            {
                Deselect();
                return;
            }

            // The complement is built in a separate collection and swapped in afterwards, so the
            // selection is not modified while Contains is being checked against it. Hidden and
            // non-selectable nodes are left out.
            NodeCollection selList = new NodeCollection();
            foreach( Node node in Model.Nodes )
            {
                if( !View.SelectionList.Contains( node ) &&
                     node.Visible &&
                     node.EditStyle.AllowSelect )
                    selList.Add( node );
            }
            View.SelectionList.Clear();
            View.SelectionList.AddRange( selList );
        }

        public void Deselect( )
        {
            View.SelectionList.Clear();
        }

        /// <summary>
        /// SelectMode decides whether nodes merely touching the rectangle count or only nodes lying
        /// fully inside it. Hidden and non-selectable nodes are then filtered out.
        /// </summary>
        public NodeCollection GetNodesIntersecting( RectangleF rectSelection )
        {
            NodeCollection coll = this.Model.Nodes;
            NodeCollection resultCollection;
            if( SelectMode == ItemsSelectMode.Intersecting ) 
                resultCollection = HandlesHitTesting.GetNodesIntersecting( coll, rectSelection );
            else
                resultCollection = HandlesHitTesting.GetNodesContainedBy( coll, rectSelection );

            // Nodes to drop are gathered first and removed in one call, so the result collection
            // is not changed while it is being enumerated.
            NodeCollection remCollection = new NodeCollection();
            foreach( Node node in resultCollection )
            {
                if( !node.Visible || !node.EditStyle.AllowSelect  )
                    remCollection.Add( node );
            }

            resultCollection.Remove( remCollection );
            return resultCollection;
        }

        public Node ConnectNodes( Node node1, Node node2, LinkType linkT)
        {
            // Central ports are switched on so that each node has a single port to attach the link
            // to.
            node1.EnableCentralPort = true;
            node2.EnableCentralPort = true;

            EndPoint endPoint;

            // create the link between the nodes
            ConnectorBase link;
            switch( linkT )
            {
            // The default label falls through to Simple, so any unlisted link type yields a plain
            // line. The points (1,1) and (2,2) only give the connector an initial shape before its
            // ends are attached.
            default:
            case LinkType.Simple:
                link = new LineConnector( new PointF(1,1), new PointF(2,2));
                break;
            case LinkType.Orthogonal:
                link = new OrthogonalConnector( new PointF(1,1), new PointF(2,2));
                break;
            case LinkType.Directed:
                link = new LineConnector( new PointF(1,1), new PointF(2,2));
                // Directed is a plain line whose head end gets a solid triangle, showing direction
                // from node1 (tail) to node2 (head).
                link.HeadDecorator.DecoratorShape = DecoratorShape.TriangleSolidFilled;

                break;
            }

            // Add link to the document
            Model.AppendChild( link );

            // connect nodes to the link
            endPoint = link.TailEndPoint;
            // The link is appended to the model before the ends are connected. The tail goes to
            // node1 and the head to node2.
            node1.CentralPort.TryConnect( endPoint );

            endPoint = link.HeadEndPoint;
            node2.CentralPort.TryConnect( endPoint );

            // is AllLinksToBack option is checked we need to reorganize the links
            if( SendAllLinksToBack )
                Model.SendToBack(link);

            return link;
        }

        /// <summary>
        /// Returns false and registers nothing when either argument is null. When the menu has no
        /// client object id, the id is built as "_sf" followed by the menu's ID.
        /// </summary>
        public bool AssociateContextMenu(Type nodeType, Syncfusion.Web.UI.WebControls.Tools.Menu contextMenu)
        {
            if (nodeType != null && contextMenu != null)
            {
                EnsureAssociatedRenderer(false);
                string clientId = contextMenu.ClientObjectId;
                if (clientId == string.Empty)
                    clientId = "_sf"+contextMenu.ID;
                m_rbRenderer.ScriptManager.RegisterContextMenu(nodeType, clientId);
                return true;
            }
            return false;
        }

        #endregion

        #region ( model event handlers )
        /// <summary>
        /// Must unhook exactly the handlers RegisterModelEvents hooks. A new delegate instance
        /// still removes the earlier one because delegates match by target and method.
        /// </summary>
        void UnRegisterModelEvents( Model model )
        {
            model.EventSink.PropertyChanged -= new Syncfusion.Windows.Forms.Diagram.PropertyChangedEventHandler( EventSink_PropertyChanged );
            model.EventSink.SizeChanged -= new SizeChangedEventHandler( EventSink_SizeChanged );
            model.EventSink.LabelsChanged -= new CollectionExEventHandler( EventSink_LabelsChanged );
            model.EventSink.NodeCollectionChanged -= new CollectionExEventHandler( EventSink_NodeCollectionChanged );
            model.HistoryManager.RecordComplete -= new EventHandler( HistoryManager_RecordComplete );
            model.HistoryManager.RedoCommandCompleted -= new EventHandler( HistoryManager_RedoCommandCompleted);
            model.LinkManager.SynhronizeCompleted -= new EventHandler( LinkManager_SynhronizeCompleted );
            model.BridgeManager.BridgeGenerationCompleted -= new EventHandler( BridgeManager_BridgeGenerationCompleted );
        }

        /// <summary>
        /// Call once per model; hooking the same model twice would make each handler fire twice.
        /// </summary>
        void RegisterModelEvents( Model model )
        {
            model.EventSink.PropertyChanged += new Syncfusion.Windows.Forms.Diagram.PropertyChangedEventHandler( EventSink_PropertyChanged );
            model.EventSink.SizeChanged += new SizeChangedEventHandler( EventSink_SizeChanged );
            model.EventSink.LabelsChanged += new CollectionExEventHandler( EventSink_LabelsChanged );
            model.EventSink.NodeCollectionChanged += new CollectionExEventHandler( EventSink_NodeCollectionChanged );
            model.HistoryManager.RecordComplete += new EventHandler( HistoryManager_RecordComplete );
            model.HistoryManager.RedoCommandCompleted += new EventHandler( HistoryManager_RedoCommandCompleted);
            model.LinkManager.SynhronizeCompleted += new EventHandler( LinkManager_SynhronizeCompleted );
            model.BridgeManager.BridgeGenerationCompleted += new EventHandler( BridgeManager_BridgeGenerationCompleted );
        }
        #endregion

        /// <summary>
        /// The model and view are disposed through their fields, and then the properties are
        /// cleared. The control's own magnification and node-collection handlers are unhooked from
        /// EventSink as well.
        /// </summary>
        protected virtual void DisposeMVC()
        {
            if( m_dgmModel != null )
            {
                m_dgmModel.Dispose();
                Model = null;
            }
            if( m_dgmView != null )
            {
                m_dgmView.Dispose();
                View = null;
            }
            EventSink.MagnificationChanged -= new ViewMagnificationEventHandler(this.EventSink_MagnificationChanged);
            EventSink.NodeCollectionChanged -= new CollectionExEventHandler(this.EventSink_NodeCollectionChanged);
        }

        #region ( ViewState management )
        protected void SetViewStateValue(string sKey, object oValue, object oDefaultValue)
        {
            // A value equal to its default, or null, is stored as null, which keeps it out of view
            // state; GetViewStateValue then returns the default. Storing "Red" against a default
            // of "Red" therefore clears the key.
            if( oValue != null && !oValue.Equals( oDefaultValue ) )
            {
                ViewState[ sKey ] = oValue;
            }
            else
            {
                ViewState[ sKey ] = null;
            }
        }

        protected void SetViewStateValue(EViewStateKeys eKey, object oValue)
        {
            // The default is looked up by the enum's integer value, so c_aoDefautValues must list
            // defaults in the same order as EViewStateKeys.
            SetViewStateValue( eKey.ToString() , oValue, c_aoDefautValues[(int)eKey] );
        }

        protected object GetViewStateValue(string sKey, object oDefaultValue)
        {
            object oValue = ViewState[ sKey ];
            // A missing or null entry falls back to the supplied default.
            return (oValue!=null) ? oValue : oDefaultValue;
        }

        protected object GetViewStateValue(EViewStateKeys eKey)
        {
            return GetViewStateValue( eKey.ToString() , c_aoDefautValues[(int)eKey] );
        }
        #endregion

        /// <summary>
        /// True only when the rectangle lies fully within the visible band from nScrollTop to
        /// nScrollTop plus the control height. With a scroll offset of 100 and a height of 300, a
        /// rectangle at y=150 with height 200 fits (350 &lt;= 400), but one with height 300 does
        /// not (450 &gt; 400).
        /// </summary>
        private bool IsRectangleInVerticalView( RectangleF rect, int nScrollTop )
        {
            if( rect.Y >= nScrollTop && 
                rect.Y + rect.Height <= nScrollTop + (int)( Height.Value ) )
                return true;
            return false;
        }

        /// <summary>
        /// The horizontal counterpart of the vertical test, using the control width. The width is
        /// truncated to an integer before it is compared.
        /// </summary>
        private bool IsRectangleInHorizontalView( RectangleF rect, int nScrollLeft )
        {
            if( rect.X >= nScrollLeft && 
                rect.X + rect.Width <= nScrollLeft + (int)( Width.Value ) )
                return true;
            return false;
        }

        /// <summary>
        /// Showing or hiding a composite node applies the same visibility to all of its descendants
        /// through recursion. Showing a plain node also shows its direct parent if that parent is
        /// hidden. Hiding a plain node never hides its parent, and only one level of parent is
        /// changed.
        /// </summary>
        private void SetNodesVisibility( bool visible, Node node )
        {
            node.Visible = visible;

            if (node is ICompositeNode)
            {
                for (int i = 0; i < ((ICompositeNode)node).ChildCount; i++)
                {
                    Node child = ((ICompositeNode)node).GetChild(i);
                    if( child is ICompositeNode )
                    {
                        //recursive for composite child nodes 
                        SetNodesVisibility( visible, child );
                    }
                    child.Visible = visible;
                }
            }
            else
            {
                ICompositeNode parent = node.Parent;
                if( parent is Node && !((Node)parent).Visible )
                {
                    if(visible)
                    {
                        ((Node)parent).Visible = visible;
                    }

                }
            }
        }

    }
}
