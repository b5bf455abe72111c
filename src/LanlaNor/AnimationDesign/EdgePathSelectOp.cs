/*
 * Lets the user pick vertices on a mesh to select edge paths between them and, in an
 * edge-proportion mode, to reshape one selected edge loop against another. Free mouse moves in
 * OnMouseMove find the vertex under the cursor and, once a start vertex is held, build a preview
 * path; OnMouseDown then stores the start vertex or commits the preview into the edge selection
 * under an undo key. In the proportion mode the first click on an end of a selected loop stores it
 * as the reference. A later click on another loop fills an EdgeLoopAtionInfo and opens one static
 * context menu, shared by all instances. Each menu handler sets one flag on that info and calls
 * PerformEdgeLoopAction, which records undo data, moves the loop's vertices and refreshes normals.
 * Static mouse handlers switch the menu's AutoClose flags so that pressing listed items keeps the
 * menu open.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using LanlaNor;

using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
	public partial class EdgePathSelectOp : BaseModelingOperation
	{
		/// <summary>
		/// Items in this static list hold the menu open while pressed: mi_MouseDown matches them by
		/// instance and turns AutoClose off for the strip and the item's parent drop-down.
		/// </summary>
		private static ArrayList checkMnuItems=new ArrayList();
		/// <summary>
		/// Read only by contextMenuStrip_Opened; while it is null, opening the menu leaves focus
		/// where it was.
		/// </summary>
		private static AnimationDesignForm mainForm;
		private static bool menuShown;			//To determine whether ContextMenuStrip was shown
		/// <summary>
		/// Instance field; nothing in this file reads or assigns it, and the menu actually shown is
		/// contextMnuStrip.
		/// </summary>
		private ContextMenu contextMnu;
		/// <summary>
		/// One strip for the whole type. OnMouseDown depends on its item order: items 2 to 11 serve
		/// clicks at a loop end, items 12 and up serve clicks in a loop's middle.
		/// </summary>
		private static ContextMenuStrip contextMnuStrip=new ContextMenuStrip();
		/// <summary>
		/// When set, every mouse press on a hooked menu item is passed on to this form's graphic
		/// window.
		/// </summary>
		private static AnimationDesignForm mainForm_Static;
		/// <summary>
		/// PerformEdgeLoopAction reads its Checked state as "stay"; for a symmetric paste, checked
		/// keeps the pasted loop anchored at the target loop's current start.
		/// </summary>
		private ToolStripMenuItem mnus_PasteSymOption;
		/// <summary>
		/// Backing flag only; the public property reports true only while
		/// isInChanneledOperationMode is also true.
		/// </summary>
		private bool isInEdgeProportionUniformMode;
		/// <summary>
		/// Runs once per type, so the renderer and open/close handlers are attached once to the
		/// shared strip; the handlers are static because no instance exists at that point.
		/// </summary>
		static EdgePathSelectOp() 
		{ 
			contextMnuStrip.Renderer = new NewColourRenderer();
			contextMnuStrip.Closed += contextMenuStrip_Closed;
			contextMnuStrip.Opened += contextMenuStrip_Opened;
		}
		//Bring the main form to front after the ContextMenuStrip is shown
		private static void contextMenuStrip_Opened(object sender, System.EventArgs e)
		{
			// With no form recorded, opening the menu changes nothing.
			if(mainForm!=null)
			{
				mainForm.Focus();
				mainForm.BringToFront();
			}
		}
		//When ContextMenuStrip is closed, set menuShown to false
		private static void contextMenuStrip_Closed(object sender, ToolStripDropDownClosedEventArgs e)
		{
			menuShown=false;
		}
		/// <summary>
		/// Attach Click Event to each small items in the ContextMenuStrip
		/// </summary>
		/// <param name="cms"></param>
		void SetToolStripItemStayOpenClickEvent(ContextMenuStrip cms)
		{
			// Entry point for the recursive walk below; it covers only the strip's top-level
			// items, and the overload descends into sub-menus.
			foreach(ToolStripItem item in cms.Items)
			{
				SetToolStripItemStayOpenClickEvent(item);
			}
		}
		/// <summary>
		/// Set all items and sub items' MouseDown and Click events
		/// </summary>
		/// <param name="ti"></param>
		void SetToolStripItemStayOpenClickEvent(ToolStripItem ti)
		{
			// Only ToolStripMenuItem entries are hooked and descended into; separators and other
			// item kinds are skipped together with anything beneath them. Handlers are added with
			// +=, so running this twice on the same items subscribes each handler twice.
			if(ti is ToolStripMenuItem)
			{
				ToolStripMenuItem mi=(ToolStripMenuItem)ti;
				mi.ForeColor = GraphicForm.MenuItemTextForeColor;
				mi.MouseDown+=mi_MouseDown;
				mi.MouseUp+=mi_MouseUp;
				mi.DropDown.Closing+=DropDown_Closing;
				mi.DropDown.Leave+=DropDown_Leave;
				mi.MouseMove+=mi_MouseMove;
				mi.DropDownOpened+=mi_DropDownOpened;
				ti.Click+=ti_Click;
				// The back colour marks which items RadialMenuUnit treats as checkable, separating
				// them from plain action items.
				if(RadialMenuUnit.IsMenuCheckable(mi))
				{
					mi.BackColor=GraphicForm.MenuItemCheckableBackColor;
				}
				else
				{
					mi.BackColor=GraphicForm.MenuItemNormalBackColor;
				}
				// Recursion reaches every nested drop-down level, so deep sub-items get the same
				// handlers and colours.
				foreach (ToolStripItem item in mi.DropDownItems)
				{
					SetToolStripItemStayOpenClickEvent(item);
				}
			}
		}
		private void mi_DropDownOpened(object sender, EventArgs e)
		{
		}
		/// <summary>
		/// Moving over an item with no button held restores AutoClose everywhere, so a menu held
		/// open by a press closes normally again once the pointer moves freely.
		/// </summary>
		private static void mi_MouseMove(object sender, MouseEventArgs e)
		{
			if(e.Button == MouseButtons.None)
			{
				ResetToolStripMenuAutoCloseFlag();
			}
		}
		/// <summary>
		/// Releasing the button ends the hold set up in mi_MouseDown.
		/// </summary>
		private static void mi_MouseUp(object sender, MouseEventArgs e)
		{
			ResetToolStripMenuAutoCloseFlag();
		}
		/// <summary>
		/// Leaving a drop-down also ends the hold, so the menu cannot stay stuck open after the
		/// pointer moves away.
		/// </summary>
		private static void DropDown_Leave(object sender, EventArgs e)
		{
			ResetToolStripMenuAutoCloseFlag();
		}
		private static void DropDown_Closing(object sender, ToolStripDropDownClosingEventArgs e)
		{
		}
		//Ues this event to both control the menu close and perform the ToolStripMenuItem click operation
		private static void mi_MouseDown(object sender, MouseEventArgs e)
		{
			//If a given ToolStripMenuItem contained in the ToolStripMenuItemsArrayList arraylist
			//set AutoClose to false to make it disply continuesly.
			//This set for MenuItems in a ContextMenu or on a sub dorp down object under a MenuItem
			//It will help when there are lots of options in the MenuItem or drop down
			if(sender is ToolStripMenuItem)
			{
				ToolStripMenuItem mi=(ToolStripMenuItem)sender;
				// Contains compares by reference here, so only the exact item instances added to
				// checkMnuItems hold the menu open.
				if(checkMnuItems.Contains(mi) )
				{
					contextMnuStrip.AutoClose=false;
					// Only the direct parent's drop-down is held open; grandparent drop-downs keep
					// their own AutoClose setting.
					if(sender is ToolStripMenuItem && mi.OwnerItem!=null)
					{
						((ToolStripMenuItem)mi.OwnerItem).DropDown.AutoClose=false;
					}
					
				}
			}
			// Forwarded for every hooked item, whether or not it is in checkMnuItems.
			if(mainForm_Static != null)
			{
				((AnimationDesignGraphicWindow)mainForm_Static.graphicWindow).OnContextMenuStripMouseDown();
			}
		}
		private static void ti_Click(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Set the AutoClose flag of all items in ContextMenuStrip to true
		/// 
		/// </summary>
		private static void ResetToolStripMenuAutoCloseFlag()
		{
			// Restores the top strip first and then every nested drop-down, undoing whatever
			// mi_MouseDown switched off at any level.
			contextMnuStrip.AutoClose=true;
			foreach (ToolStripItem item in contextMnuStrip.Items)
			{
				ResetToolStripMenuAutoCloseFlag(item);
			}
		}
		private static void ResetToolStripMenuAutoCloseFlag(ToolStripItem ti)
		{
			// Only menu items own drop-downs, so other item kinds end the recursion.
			if(ti is ToolStripMenuItem)
			{
				ToolStripMenuItem mi=(ToolStripMenuItem)ti;
				mi.DropDown.AutoClose=true;
				foreach (ToolStripItem item in mi.DropDownItems)
				{
					 ResetToolStripMenuAutoCloseFlag(item);
				}
			}
		}
		/// <summary>
		/// Dispose existing ToolStripMenuItem to allow the last- selected ToolStripMenuItem to deseclect
		/// </summary>
		private static void DisposeToolStripMenuItems()
		{
			// Items are gathered first and disposed afterwards because disposing a ToolStripItem
			// removes it from its owner's collection, which would break an enumeration still
			// running over that collection.
			ArrayList allItems=new ArrayList();
			foreach (ToolStripItem item in contextMnuStrip.Items)
			{
				DisposeToolStripMenuItems(item, allItems);
			}
			foreach (ToolStripItem item in allItems)
			{
				item.Dispose();
			}
		}
		private static void DisposeToolStripMenuItems(ToolStripItem ti, ArrayList items)
		{
			// The parent is added before its children, so the flat list runs top-down and parents
			// are disposed before their sub-items.
			items.Add(ti);
			if(ti is ToolStripMenuItem)
			{
				foreach (ToolStripItem item in ((ToolStripMenuItem)ti).DropDownItems)
				{
					 DisposeToolStripMenuItems(item, items);
				}
			}
		}
		/// <summary>
		/// Walks the whole menu tree depth-first and lets RadialMenuUnit refresh the check mark of
		/// every menu item; non-menu items and their children are skipped.
		/// </summary>
		public static void UpdateCheckState()
		{
			foreach (ToolStripItem item in contextMnuStrip.Items)
			{
				UpdateCheckState(item);
			}
		}
		private static void UpdateCheckState(ToolStripItem ti)
		{
			if(ti is ToolStripMenuItem)
			{
				ToolStripMenuItem mi=(ToolStripMenuItem)ti;
				RadialMenuUnit.UpdateCheckState(mi);
				foreach (ToolStripItem item in mi.DropDownItems)
				{
					UpdateCheckState(item);
				}
			}
		}
        /// <summary>
        /// Setting true has no visible effect until isInChanneledOperationMode is also true,
        /// because the getter requires both.
        /// </summary>
        public bool IsInEdgeProportionUniformMode
        {
            get { return isInChanneledOperationMode && isInEdgeProportionUniformMode; }
            set { isInEdgeProportionUniformMode = value; }
        }
		bool proportion
		{
			get
			{
				return true;
			}
		}
		/// <summary>
		/// Read from live key states on every access: Shift and Ctrl together.
		/// </summary>
		bool sameLength
		{
			get
			{
				return modelDesigner.mainForm.Key_Shift_Down && modelDesigner.mainForm.Key_Ctrl_Down;
			}
		}
		/// <summary>
		/// Alt and Ctrl together; straighten tests the same two keys, so both are true at once.
		/// </summary>
		bool parallel
		{
			get
			{
				return modelDesigner.mainForm.Key_Alt_Down && modelDesigner.mainForm.Key_Ctrl_Down;
			}
		}
		/// <summary>
		/// Alt and Shift together.
		/// </summary>
		bool perpendicular
		{
			get
			{
				return modelDesigner.mainForm.Key_Alt_Down && modelDesigner.mainForm.Key_Shift_Down;
			}
		}
		bool straighten
		{
			get
			{
				return modelDesigner.mainForm.Key_Ctrl_Down && modelDesigner.mainForm.Key_Alt_Down;
			}
		}
		bool evenProportion
		{
			get
			{
				return true;
			}
		}
		/// <summary>
		/// In the proportion mode the operation never reports itself as hanging; otherwise it does
		/// while a start vertex or a preview path is held.
		/// </summary>
		public override bool OperationHanging
		{
			get
			{
                if (IsInEdgeProportionUniformMode)
                    return false;
				return previewRenderEdges != null || selectedVertex != null;
			}
		}
		public override bool ItemClearActionDisabled
		{
			get
			{
				return true;
			}
		}
		/// <summary>
		/// Each edge's share of the reference loop's total length, stored at the first
		/// proportion-mode click. Example: edges of 2, 3 and 5 give 0.2, 0.3 and 0.5; for a closed
		/// loop every entry stays 0.
		/// </summary>
		float[] edgeSegs;
		/// <summary>
		/// Total length of the reference loop in world units; 0 when the reference loop is closed,
		/// because lengths are summed only for open loops.
		/// </summary>
		float edgeLength;
		/// <summary>
		/// Reference loop edges, vertices and world positions, taken together at the same click;
		/// ClearHoldingData leaves all three in place.
		/// </summary>
		ArrayList iniEdges;
		ArrayList iniVerts;
		Vector3[] iniPositions_World;
		/// <summary>
		/// Drops any vertex or preview left from an earlier use before the base class starts the
		/// operation.
		/// </summary>
		public override void Begin()
		{
			ClearHoldingData();
			base.Begin ();
		}
		public override void Exit()
		{
			// Clears state first, then resets the cursor, which may still show the vertex-hover
			// shape set in OnMouseMove.
			ClearHoldingData();
			modelDesigner.graphicWindow.ResetCursor();
			base.Exit ();
		}
		/// <summary>
		/// Pattern for path selection: the path's edge number i is kept when i - offset is at least
		/// 0 and (i - offset) mod (gap + length) is below length. The defaults 1, 0, 0 keep every
		/// edge.
		/// </summary>
		int length=1;
		int gap=0;
		int offset=0;
		/// <summary>
		/// Start vertex of the path being built; in the proportion mode, the vertex at which the
		/// reference loop was picked.
		/// </summary>
		public Vertex selectedVertex;
		public Vertex underCursorVertex;

		ArrayList accumulatedEdges=new ArrayList();		//Edges that already selected in the function
		ArrayList previewEdges;			//Preview edge before select
		ArrayList previewRenderEdges;	//Preview have been edit

		int pathEdgeolor;
		/// <summary>
		/// End point of the rubber-band line in Render; set on clicks and on every button-free
		/// move, so the line follows the cursor.
		/// </summary>
		int mouseX;
		int mouseY;
        /// <summary>
        /// A different character makes any held vertices and edges meaningless, so all of them are
        /// dropped.
        /// </summary>
        public override void OnCharacterChanged()
        {
            ClearHoldingData();
            base.OnCharacterChanged();
        }
        /// <summary>
        /// In the proportion mode the held reference survives mesh edits, including this
        /// operation's own, unless its vertex has left its component. Every other mode drops held
        /// data on any change.
        /// </summary>
        public override void OnMeshModified()
        {
            if (IsInEdgeProportionUniformMode)
            {
                if (selectedVertex != null && !BaseVertex.ContainedInComponent(selectedVertex))
                    ClearHoldingData();
            }
            else
                ClearHoldingData();

            base.OnMeshModified();
        }
		/// <summary>
		/// Clears the path and hover state but not the reference loop data (edgeSegs, iniEdges,
		/// iniVerts, iniPositions_World), which the next first-click overwrites.
		/// </summary>
		public override bool ClearHoldingData()
		{
			selectedVertex = null;
			underCursorVertex = null;
			accumulatedEdges.Clear();
			previewEdges = null;
			previewRenderEdges = null;
			return base.ClearHoldingData();
		}
		/// <summary>
		/// The proportion mode keeps its held vertex here, so the reference loop outlasts
		/// inner-info resets.
		/// </summary>
		public override void ClearInnerInfo()
		{
            if (!IsInEdgeProportionUniformMode)
			    ClearHoldingData();
			base.ClearInnerInfo();
		}
		/// <summary>
		/// Draws the preview path, in the proportion mode the reference loop, and a rubber-band
		/// line from the held vertex's screen position to the last mouse position, first solid
		/// white and then stippled black on top. Nothing is drawn unless the current present target
		/// is selected.
		/// </summary>
		public override void Render()
		{
			if(graphicWindow.IsCurrentPresentTargetSelected)
			{
				int selectedPresentTargetIndex=graphicWindow.SelectedPresentTargetIndex;
				if(previewRenderEdges!=null && previewRenderEdges.Count>0)
				{
					modelDesigner.streamLineEngine.RenderSecondHighlightEdges(previewRenderEdges, null);
				}
				// ContainedInComponent guards against a held vertex deleted by a mesh edit, whose
				// screen coordinates would no longer be valid.
				if(selectedVertex!=null && BaseVertex.ContainedInComponent(selectedVertex))
				{
                    if (IsInEdgeProportionUniformMode && iniEdges != null)
                    {
                        modelDesigner.streamLineEngine.RenderSecondHighlightEdges(iniEdges, null);
                    }
					Vertex curVert = selectedVertex;
                    if (IsInEdgeProportionUniformMode)
                    {
                        // For a subdivided component the line starts at the subdivided
                        // counterpart's screen position instead of the base vertex's.
                        if (curVert.component.subdivisionComponent != null)
                        {
                            curVert = Vertex.GetSubVertex(curVert);
                        }
                    }
					Component c=(Component)curVert.component;
					
					// Screen coordinates are stored per present target; indexes 1 to 3 pick their
					// own arrays, and any other index falls back to target 0.
					float[] xs=c.ar_VertexScrPresentInfosScrX0;
					if(selectedPresentTargetIndex==1)
					{
						xs=c.ar_VertexScrPresentInfosScrX1;
					}
					else if(selectedPresentTargetIndex==2)
					{
						xs=c.ar_VertexScrPresentInfosScrX2;
					}
					else if(selectedPresentTargetIndex==3)
					{
						xs=c.ar_VertexScrPresentInfosScrX3;
					}
					float[] ys=c.ar_VertexScrPresentInfosScrY0;
					if(selectedPresentTargetIndex==1)
					{
						ys=c.ar_VertexScrPresentInfosScrY1;
					}
					else if(selectedPresentTargetIndex==2)
					{
						ys=c.ar_VertexScrPresentInfosScrY2;
					}
					else if(selectedPresentTargetIndex==3)
					{
						ys=c.ar_VertexScrPresentInfosScrY3;
					}
					float[] zs=c.ar_VertexScrPresentInfosScrZ0;
					if(selectedPresentTargetIndex==1)
					{
						zs=c.ar_VertexScrPresentInfosScrZ1;
					}
					else if(selectedPresentTargetIndex==2)
					{
						zs=c.ar_VertexScrPresentInfosScrZ2;
					}
					else if(selectedPresentTargetIndex==3)
					{
						zs=c.ar_VertexScrPresentInfosScrZ3;
					}
					// Two-point polyline: the vertex on screen and the cursor.
					Vector2[] vs=new Vector2[2];
					vs[0]=new Vector2(xs[curVert.vertexIndexInArray], ys[curVert.vertexIndexInArray]);
					vs[1]=new Vector2(mouseX, mouseY);
					graphicWindow.line_WD1.Begin();
					graphicWindow.line_WD1.Draw(vs, new Color4(Color.White));
					graphicWindow.line_WD1.End();
					graphicWindow.line_Stipple_WD1.Begin();
					graphicWindow.line_Stipple_WD1.Draw(vs, new Color4(Color.Black));
					graphicWindow.line_Stipple_WD1.End();
				}
			}
			
			base.Render();
		}

		/// <summary>
		/// Finds the selected edge loop through vert from the number of selected edges meeting
		/// there. One means vert is an end (pickAtMiddle false) and a single walk follows the loop;
		/// two means vert lies inside it (pickAtMiddle true) and both directions are walked and
		/// joined. Any other count, or a failed walk, returns empty lists.
		/// </summary>
		private void GetLoopInfo(Vertex vert, 
			out ArrayList edges, out ArrayList verts, 
			out bool pickAtMiddle, out bool isClosed, out bool endAtJointPt)
		{
			edges=new ArrayList();
			verts=new ArrayList();
			pickAtMiddle=false;
			isClosed=false;
			endAtJointPt=false;
			BaseEdge[] selEdgeArr=BaseVertex.GetEdgeArray(vert);
			ArrayList selectedEdges=new ArrayList();
			foreach (Edge edge in selEdgeArr)
			{
				if(edge.selected)
					selectedEdges.Add(edge);
			}
			if(selectedEdges.Count==1)
			{
					BaseEdge initialBaseEdge=(BaseEdge)selectedEdges[0];
					BaseVertex initialBaseVertex=vert;
					GetLoopInfo(initialBaseEdge, initialBaseVertex, out edges, out verts, out isClosed, out endAtJointPt);
				// When the walk stops at a joint and a reference vertex is held, both lists are
				// reversed so they start at the joint and end at vert.
				if(endAtJointPt && selectedVertex!=null )
				{
					ArrayList newEdges=new ArrayList();
					for (int i = 0; i < edges.Count; i++)
					{
						newEdges.Add(edges[edges.Count-1-i]);
					}
					edges=newEdges;
					ArrayList newVerts=new ArrayList();
					for (int i = 0; i < verts.Count; i++)
					{
						newVerts.Add(verts[verts.Count-1-i]);
					}
					verts=newVerts;
				}
			}
			else if(selectedEdges.Count==2)
			{
				pickAtMiddle=true;
				ArrayList edges2=null;
				ArrayList edges3=null;
				ArrayList verts2=null;
				ArrayList verts3=null;
				for (int i = 0; i < 2; i++)
				{
					BaseEdge initialBaseEdge=i==0?(BaseEdge)selectedEdges[0]:(BaseEdge)selectedEdges[1];
					BaseVertex initialBaseVertex=vert;
					if(i==0)
					{
						GetLoopInfo(initialBaseEdge, initialBaseVertex, out edges2, out verts2, out isClosed, out endAtJointPt);
					}
					else
					{
						GetLoopInfo(initialBaseEdge, initialBaseVertex, out edges3, out verts3, out isClosed, out endAtJointPt);
					}
					// If either direction comes back to vert, that single walk already covers the
					// loop, so it is returned as is. isClosed and endAtJointPt keep the values of
					// the walk just made.
					if(isClosed)
					{
						if(i==0)
						{
							edges=edges2;
							verts=verts2;
							return;
						}
						else
						{	
							edges=edges3;
							verts=verts3;
							return;
						}
					}
				}
				// Both walks must have found edges; if either was emptied by meeting a visited
				// vertex, the result stays empty.
				if(edges2!=null && edges2.Count>0 && edges3!=null && edges3.Count>0)
				{
					// The first walk is reversed and the second appended, so the order runs from
					// one far end through vert to the other. Example: walks [a, b] and [c, d] give
					// [b, a, c, d].
					for (int i = 0; i < edges2.Count; i++)
					{
						edges.Add(edges2[edges2.Count-1-i]);
					}
					for (int i = 0; i < edges3.Count; i++)
					{
						edges.Add(edges3[i]);
					}
					bool repeatEdgeEncountered;
					// Vertices are rebuilt from the joined edge order; a repeated edge means the
					// two walks overlapped, and the whole result is discarded.
					Edge.RetrieveOrderdVerticesFromEdgeLoop( edges, out verts, out repeatEdgeEncountered);
					if(repeatEdgeEncountered)
					{
						edges.Clear();
						verts.Clear();
					}
				}
			}
		}
		/// <summary>
		/// Walks from vP along eC, one edge per step, while the reached vertex has exactly two
		/// selected edges. It stops at an end (fewer than two) or a joint (more than two) and adds
		/// that last vertex. Returning to the start sets isClosed without repeating it, so a closed
		/// loop has as many vertices as edges and an open one has one more. Reaching any other
		/// visited vertex empties both lists.
		/// </summary>
		private void GetLoopInfo(BaseEdge eC, BaseVertex vP, 
			out ArrayList edges, out ArrayList verts, 
			out bool isClosed, out bool endAtJointPt)
		{
			edges = new ArrayList();
			verts = new ArrayList();
			isClosed=false;
			endAtJointPt=false;
			ArrayList selectedEdges=new ArrayList();
			BaseVertex bvInitial = vP;
			while(true)
			{
				edges.Add(eC);
				verts.Add(vP);
				BaseVertex bv1 = BaseEdge.GetVertA(eC);
				BaseVertex bv2 = BaseEdge.GetVertB(eC);
				// The far end of the current edge, seen from the vertex the walk came from.
				BaseVertex bvN = bv1 != vP ? bv1 : bv2;
				if(bvN!=bvInitial)
				{
					if(!verts.Contains(bvN))
					{
						selectedEdges.Clear();
						BaseEdge[] ebs=BaseVertex.GetEdgeArray(bvN);
						foreach (Edge edge in ebs)
						{
							if(edge.selected)
								selectedEdges.Add(edge);
						}
						BaseEdge next=null;
						if(selectedEdges.Count==2)
						{
							BaseEdge ea0=(BaseEdge)selectedEdges[0];
							BaseEdge ea1=(BaseEdge)selectedEdges[1];
							// Of the two selected edges at bvN, continue along the one just
							// arrived by is not.
							next = ea0 != eC ? ea0 : ea1;
							vP = bvN;
						}
						else if(selectedEdges.Count>2)
						{
							endAtJointPt=true;
							verts.Add(bvN);
							break;
						}
						else
						{
							verts.Add(bvN);
							break;
						}
						if(next==null)
							break;
						else
							eC=next;
					}
					else
					{
						edges.Clear();
						verts.Clear();
						break;
					}
				}
				else
				{
					isClosed=true;
					break;
				}
			}
		}
        /// <summary>
        /// One spline object for the whole type, created on first use and reused by every
        /// EvenTransform call.
        /// </summary>
        private static CharacterHolder chTransformSpline_static;
        private CharacterHolder chTransformSpline;
        /// <summary>
        /// Builds an internal "Spline" character holding one retopology curve with automatic
        /// naturalizing off and its own naturalize method on; EvenTransform later switches it from
        /// line-list drawing.
        /// </summary>
        private CharacterHolder CreateACurveObject()
        {
            Curve curve = new Curve();
            curve.isRetopoLine = true;
            curve.isSelectedForAnimationDesign = true;
            curve.isCurveAutoNatralizing = false;
            string strCharName = "Spline";
            CharacterHolder ch = CharacterHolder.CreateCharacter(this.modelDesigner, strCharName, null, curve, null, false, false, false);
            ch.character.UpdateFrameMatrices();
            CurveCharacter curveCh = (CurveCharacter)ch.character;
            curveCh.lineList = true;
            curve.NaturalizeWithOwnMethodEnabled = true;
            curveCh.isSelectedForAnimationDesign = true;
            curveCh.isForRetopo = true;
            return ch;
        }
        /// <summary>
        /// Moves the loop's vertices to evenly spaced parameters on a spline through their current
        /// positions, in ten passes; each pass rebuilds the spline from the positions the previous
        /// pass wrote. Positions are read and written directly in vPos_XXX space.
        /// </summary>
        private void EvenTransform(Component c, ArrayList transformSplineVerts, bool isClosed)
        {
            if (chTransformSpline_static == null)
            {
                chTransformSpline_static = this.CreateACurveObject();
            }
            chTransformSpline = chTransformSpline_static;
            CurveCharacter curveCh = (CurveCharacter)chTransformSpline.character;
            // Transforms are reset to identity so GetPoint returns points in the same space as the
            // vPos_XXX positions it was built from.
            Matrix mat = Matrix.Identity;
            curveCh.baseMatrix = mat;
            curveCh.frameRoot.transformPrev = curveCh.frameRoot.TransformationMatrix = Matrix.Identity;
            if (curveCh.frameRoot.FirstChild != null)
                ((FrameDerived)curveCh.frameRoot.FirstChild).transformPrev = curveCh.frameRoot.FirstChild.TransformationMatrix = Matrix.Identity;
            curveCh.UpdateFrameMatrices();
            curveCh.lineList = false;
            Curve curve = (Curve)curveCh.curves[0];
            curve.isEnclosed = isClosed;
            Vector3[] wsPosArr = new Vector3[transformSplineVerts.Count];
            for (int j = 0; j < 10; j++)
            {
                curve.points.Clear();
                for (int i = 0; i < transformSplineVerts.Count; i++)
                {
                    Vertex curV_Ref = (Vertex)transformSplineVerts[i];
                    curve.points.Add(new CubicPoint(c.ar_VertexGeometryInfos[curV_Ref.vertexIndexInArray].vPos_XXX));
                }
                ArrayList unitCurveList;
                CurveCharacter.NaturalizeAllTangents(curveCh, 0, out unitCurveList);
                CurveCharacter.SetupCurveSegment(curveCh, 0);
                for (int i = 0; i < transformSplineVerts.Count; i++)
                {
                    Vertex curV_Ref = (Vertex)transformSplineVerts[i];
                    float u;
                    // A closed curve divides by the vertex count so the last vertex does not land
                    // back on the first at u = 1. Example: 4 vertices give u = 0, 0.25, 0.5 and
                    // 0.75 closed, and 0, 1/3, 2/3 and 1 open.
                    if (curve.isEnclosed)
                        u = (float)i / (float)(transformSplineVerts.Count);
                    else
                        u = (float)i / (float)(transformSplineVerts.Count - 1);
                    Vector3 pPos = curveCh.GetPoint(0, u, false);
                    c.ar_VertexGeometryInfos[curV_Ref.vertexIndexInArray].vPos_XXX = pPos;
                    wsPosArr[i] = pPos;
                }
            }
        }
		private EdgeLoopAtionInfo edgeLoopAtionInfo;
		/// <summary>
		/// Applies the menu-chosen action to the loop in edgeLoopAtionInfo, comparing it with the
		/// stored reference where the action needs one. Handlers only ever set flags, so a second
		/// choice on the same info adds to the first, and the checks below then pick by order.
		/// </summary>
		private void PerformEdgeLoopAction()
		{
			Component c = edgeLoopAtionInfo.c;
			bool pickAtMiddle = edgeLoopAtionInfo.pickAtMiddle;
			Vertex curVert = edgeLoopAtionInfo.curVert;
			ArrayList edges = edgeLoopAtionInfo.edges;
			ArrayList verts = edgeLoopAtionInfo.verts;
			float[] edgeSegs2 = edgeLoopAtionInfo.edgeSegs2;
			Vector3[] vs = edgeLoopAtionInfo.vs;
			float L = edgeLoopAtionInfo.L;
			bool isClosed = edgeLoopAtionInfo.isClosed;
			bool proportion2 = edgeLoopAtionInfo.proportion2;
			bool sameLength2 = edgeLoopAtionInfo.sameLength2;
			bool passShape = edgeLoopAtionInfo.passShape;
			bool pasteShape = edgeLoopAtionInfo.pasteShape;
			bool parallel2 = edgeLoopAtionInfo.parallel2;
			bool perpendicular2 = edgeLoopAtionInfo.perpendicular2;
			bool evenProportion2 = edgeLoopAtionInfo.evenProportion2;
			bool straighten2 = edgeLoopAtionInfo.straighten2;
			bool measureAngle=edgeLoopAtionInfo.measureAngle;
			int symmetryIndex = edgeLoopAtionInfo.symmetryIndex;
            bool stay = this.mnus_PasteSymOption.Checked;
			// Reports the angle in degrees, to four decimals, between the straight line from first
			// to last vertex of this loop and of the reference loop, then highlights the loop
			// without moving anything.
			if(measureAngle)
			{
				Vector3[] ps1=iniPositions_World;
				Vector3[] ps2=vs;
				Vector3 v1 = ps2[ps2.Length - 1] - ps2[0];
				Vector3 v2 = ps1[ps1.Length - 1] - ps1[0];
				float angle=My3DUtil.GetAngleBetweenTwoVectors(v1,v2);
				angle=Geometry.RadianToDegree(angle);
				modelDesigner.graphicWindow.myMessageBox.Show(angle.ToString("f4"),
					"Angle Value", MessageBoxButtons.OK);
				modelDesigner.streamLineEngine.SetRenderTemporaryEdges(edges);
				return;
			}
			// These actions map the reference edges one-to-one onto this loop, so the edge counts
			// must match; a mismatch only sets an error text.
			if((proportion2 || passShape || pasteShape) && edges.Count != edgeSegs.Length)
			{
				modelDesigner.graphicWindow.strOperationError = "The two edge loops must have the same number of edges";
				return;
			}
			if(straighten2 && isClosed)
			{
				modelDesigner.graphicWindow.strOperationError = "Can not straighten a close loop";
				return;
			}
			// Proportion takes the reference loop's length shares; every other mode keeps this
			// loop's own shares.
			float[] edgeSegs3=edgeSegs;
			if(!proportion2)
			{
				edgeSegs3=edgeSegs2;
			}
			// Label for the undo record, chosen by the same priority as the branches below.
			string strKey="Edge loop transform";
			if(proportion2)
			{
				strKey = "Proportion";
			}
			else if(sameLength2)
			{
				strKey = "Same length";
			}
			else if(passShape)
			{
				strKey = "Pass shape";
			}
			else if(pasteShape)
			{
				strKey = "Paste shape";
			}
			else if(parallel2)
			{
				strKey = "Parallel";
			}
			else if(perpendicular2)
			{
				strKey = "perpendicular";
			}
			else if(evenProportion2)
			{
				strKey = "Even spacing";
			}
			else if(straighten2)
			{
				strKey = "Straighten";
			}
			ArrayList impactedVerts;
			// Positions are recorded before any change so the edit can be undone; impactedVerts
			// also holds symmetric partners.
			CreateEdgeProportionKey(c, strKey, verts, out impactedVerts);
			// Smooth-group data is saved here and put back once the vertices have moved.
			Component.RecordVertexSmoothGroupInfoRecord(c);
			if(evenProportion2)
			{
				EvenTransform(c, verts, isClosed);
			}
			else
			{
				Vector3[] sps=null;
                // Mirrors each reference point across a plane of the transform manager's frame:
                // into that frame, flip X for index 0, Y for 1, Z for any other index, then back
                // to world space.
                if (pasteShape && symmetryIndex > -1)
                {//Paste with symmetry
                    sps = new Vector3[iniPositions_World.Length];
                    Matrix mat2 = modelDesigner.transformManager.MatTransform;
                    Matrix mat2_inv = Matrix.Invert(mat2);
                    for (int i = 0; i < sps.Length; i++)
                    {
                        Vector3 p = Vector3.TransformCoordinate(iniPositions_World[i], mat2_inv);
                        switch (symmetryIndex)
                        {
                            case 0:
                                p.X = -p.X;
                                break;
                            case 1:
                                p.Y = -p.Y;
                                break;
                            default:
                                p.Z = -p.Z;
                                break;
                        }
                        sps[i] = Vector3.TransformCoordinate(p, mat2);
                    }
                }
                else
                {
                    sps = iniPositions_World;
                }
				Vector3 axis=Vector3.Zero;
				// Parallel takes the reference chord's direction, turned to face this loop's
				// chord. Perpendicular takes the direction in the plane of both chords at right
				// angles to the reference chord; when the chords are parallel the cross product is
				// zero, axis stays zero and no rotation follows.
				if(parallel2 || perpendicular2)
				{
					Vector3 vs_ = vs[vs.Length-1]-vs[0];
					Vector3 ps_ = sps[sps.Length-1]-sps[0];
					if(parallel2)
					{
						axis = My3DUtil.NormalizeVector3(ps_);
						if(Vector3.Dot(axis, vs_)<0)
						{
							axis=-axis;
						}
					}
					else
					{
						Vector3 n = Vector3.Cross(vs_, ps_);
						if(n!=Vector3.Zero)
						{
							axis = My3DUtil.NormalizeVector3(Vector3.Cross(n, ps_));
							if(Vector3.Dot(axis, vs_)<0)
							{
								axis=-axis;
							}
						}
					}
				}
				// Straighten gives every edge the first-to-last direction, so the rebuilt points
				// lie on one line; other modes keep each edge's own direction.
				Vector3[] evenDivWVs=new Vector3[edges.Count];
				for (int i = 0; i < edges.Count; i++)
				{
					if(straighten2)
						evenDivWVs[i]=My3DUtil.NormalizeVector3(vs[vs.Length-1]-vs[0]);
					else
						evenDivWVs[i]=My3DUtil.NormalizeVector3(vs[i+1]-vs[i]);
				}
				// New world positions, built outward from an unchanged first vertex.
				Vector3[] vs2=new Vector3[verts.Count];
				vs2[0]=vs[ 0];
				if(passShape || pasteShape)
				{
                    if (pasteShape && symmetryIndex > -1)
                    {
                        // With "stay" on, the mirrored copy is shifted so its start meets this
                        // loop's start; otherwise it keeps its mirrored world position.
                        Vector3 startOffset = vs[0] - sps[0];
                        if (!stay)
                            startOffset = Vector3.Zero;
                        for (int i = 0; i < vs2.Length; i++)
                        {
                            vs2[i] = sps[i] + startOffset;
                        }
                    }
                    else
                    {
                        // Adds up the reference loop's edge vectors from this loop's start,
                        // copying its shape translated.
                        for (int i = 0; i < edges.Count; i++)
                        {
                            vs2[i+1]=vs2[i] + sps[i+1] - sps[i];
                        }
                    }
				}
				else
				{
					// Each edge keeps its direction and takes its share of the total. Example:
					// shares 0.5, 0.25 and 0.25 with L = 8 give edges of 4, 2 and 2.
					for (int i = 0; i < edges.Count; i++)
					{
						float edgeSegs4=edgeSegs3[i]*L;
						if(evenProportion2)	// 平均分布时每段都是相同的边长
						{
							edgeSegs4=L/edges.Count;
						}
						vs2[i+1] = vs2[i] + edgeSegs4*evenDivWVs[i] ;
					}
				}
				// Scales the new chain about the start so its end-to-end distance equals the
				// original, then rotates it about the start so its end lands on the original end.
				// Example: original chord 10 and new chord 5 give ratio 2. A zero new chord gives
				// an infinite ratio and no scaling.
				if(!pasteShape)
				{
					//make vs2 point to the new position
					Vector3 vert0=vs[0];
					Vector3 vert1=vs[vs.Length-1]; 
					Vector3 vert2=vs2[vs2.Length-1];
					float ratio = ( vert1 - vert0 ).Length() / (vert2 - vert0).Length();
                    if (!float.IsNaN(ratio) && !float.IsInfinity(ratio))
                    {
                        Matrix mat2 = Matrix.Translation(vert0);
                        mat2 = Matrix.Invert(mat2) * Matrix.Scaling(new Vector3(ratio, ratio, ratio)) * mat2;
                        for (int i = 1; i < vs2.Length; i++)
                        {
                            vs2[i] = Vector3.TransformCoordinate(vs2[i], mat2);
                        }
                        vert2 = vs2[vs2.Length - 1];
                    }
					// A zero axis means both chords already point the same or opposite way, and
					// the rotation is skipped.
					Vector3 axis2=My3DUtil.NormalizeVector3(Vector3.Cross(vert2-vert0,vert1-vert0));
					if(axis2!=Vector3.Zero)
					{
						float angle=My3DUtil.GetAngleBetweenTwoVectors(vert2-vert0, vert1-vert0, axis2);
						Matrix mat3 = Matrix.Translation(vert0);
						mat3 = Matrix.Invert(mat3) * Matrix.RotationAxis(axis2, angle) * mat3;
						for (int i = 1; i < vs2.Length; i++)
						{
							vs2[i] = Vector3.TransformCoordinate(vs2[i], mat3);
						}
					}
					// Rotates the chain about its start so its chord lies along the axis found
					// above; the end then leaves the original end point.
					if( (parallel2 || perpendicular2)  && axis!=Vector3.Zero)
					{
						Vector3 v = vs2[vs2.Length-1]-vs2[0];
						Vector3 axis3=My3DUtil.NormalizeVector3(Vector3.Cross(v,axis));
						if(axis3!=Vector3.Zero)
						{
							float angle=My3DUtil.GetAngleBetweenTwoVectors(v, axis, axis3);
							Matrix mat3 = Matrix.Translation(vert0);
							mat3 = Matrix.Invert(mat3) * Matrix.RotationAxis(axis3, angle) * mat3;
							for (int i = 1; i < vs2.Length; i++)
							{
								vs2[i] = Vector3.TransformCoordinate(vs2[i], mat3);
							}
						}
					}
				}
				// Scales about the start by the reference length over this loop's original
				// polyline length, summed over vs. Example: a reference of 12 and a loop of 8
				// scale by 1.5.
				if(sameLength2)
				{
					//make vs2 has the same length with VS
					float l1=0;
					for (int i = 0; i < vs2.Length-1; i++)
					{
						l1+=(vs[i+1]-vs[i]).Length();
					}
					float ratio = edgeLength / l1;
					if (!float.IsNaN(ratio) && !float.IsInfinity(ratio))
					{
						Matrix mat3 = Matrix.Translation(vs[0]);
						mat3 = Matrix.Invert(mat3) * Matrix.Scaling(new Vector3(ratio, ratio, ratio)) * mat3;
						for (int i = 1; i < vs2.Length; i++)
						{
							vs2[i] = Vector3.TransformCoordinate(vs2[i], mat3);
						}
					}
				}
				// World positions go back into the component's local space through the inverse of
				// the picked vertex's frame transform.
				Matrix matO = Matrix.Invert(curVert.component.frame.CombinedTransformationMatrix);
				for (int i = 0; i < verts.Count; i++)
				{
					Vertex v=(Vertex)verts[i];
					Vector3 pos= vs2[i];
					c.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX =
						Vector3.TransformCoordinate(pos, matO);
				}
			}
			// Partners are moved only when symmetry is on and the component has a symmetry axis.
			if(modelDesigner.IsSymmetryFlagOn)
			{
				if(c.symmetryAxis > -1)
				{
					foreach (Vertex v in verts)
					{
						Util.UpdateSymmetricalVertexPosition(v, v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX);
					}
				}
			}
			// Normals are refreshed for vertices near the moved ones; a subdivided component also
			// rebuilds its subdivision from the base mesh.
			ArrayList aao = Component.GetNormalAffectedVerts(c, impactedVerts);
			if (c.subdivisionComponent != null)
				Component.UpdateSubdivisionComponentAfterBaseComponentTransformedAndClearNormalCustomizedFlag(c, aao, modelDesigner.IsSymmetryFlagOn);
			else
				c.UpdateAfterDeformingAndClearNormalCustomizedFlag(aao);
			Component.ApplyVertexSmoothGroupInfoRecord(c, false);
			Component.ClearVertexSmoothGroupInfoRecord(c);
			modelDesigner.streamLineEngine.SetRenderTemporaryEdges(edges);
		}
		void EdgeLoop_Cancel(object sender, EventArgs e)
		{
		}
		/// <summary>
		/// Each handler below sets one flag on the current info and runs the action; with no info
		/// yet, a click does nothing.
		/// </summary>
		void EdgeLoop_Straighten(object sender, EventArgs e)
		{
			if(edgeLoopAtionInfo!=null)
			{
				edgeLoopAtionInfo.straighten2=true;
				PerformEdgeLoopAction();
			}
		}
		void EdgeLoop_EvenSpace(object sender, EventArgs e)
		{
			if(edgeLoopAtionInfo!=null)
			{
				edgeLoopAtionInfo.evenProportion2=true;
				PerformEdgeLoopAction();
			}
		}
		void EdgeLoop_Perpendicular(object sender, EventArgs e)
		{
			if(edgeLoopAtionInfo!=null)
			{
				edgeLoopAtionInfo.perpendicular2=true;
				PerformEdgeLoopAction();
			}
		}
		void EdgeLoop_Parallel(object sender, EventArgs e)
		{
			if(edgeLoopAtionInfo!=null)
			{
				edgeLoopAtionInfo.parallel2=true;
				PerformEdgeLoopAction();
			}
		}
		void EdgeLoop_SameLength(object sender, EventArgs e)
		{
			if(edgeLoopAtionInfo!=null)
			{
				edgeLoopAtionInfo.sameLength2=true;
				PerformEdgeLoopAction();
			}
		}
		void EdgeLoop_Proportion(object sender, EventArgs e)
		{
			if(edgeLoopAtionInfo!=null)
			{
				edgeLoopAtionInfo.proportion2=true;
				PerformEdgeLoopAction();
			}
		}
		void EdgeLoop_PasteShape(object sender, EventArgs e)
		{
			if(edgeLoopAtionInfo!=null)
			{
				edgeLoopAtionInfo.pasteShape=true;
				PerformEdgeLoopAction();
			}
		}
        /// <summary>
        /// Only flips this menu item's check mark; the paste handlers read it through
        /// mnus_PasteSymOption.
        /// </summary>
        void EdgeLoop_SymPaste_MaitainStartPos(object sender, EventArgs e)
        {
            if (edgeLoopAtionInfo != null)
            {
                ToolStripMenuItem mi = (ToolStripMenuItem)sender;
                mi.Checked = !mi.Checked;
            }
        }
		/// <summary>
		/// Symmetry index 0 mirrors across X; the Y and Z handlers use 1 and 2.
		/// </summary>
		void EdgeLoop_SymPaste_X(object sender, EventArgs e)
		{
			if(edgeLoopAtionInfo!=null)
			{
				edgeLoopAtionInfo.pasteShape=true;
				edgeLoopAtionInfo.symmetryIndex = 0;
				PerformEdgeLoopAction();
			}
		}
		void EdgeLoop_SymPaste_Y(object sender, EventArgs e)
		{
			if(edgeLoopAtionInfo!=null)
			{
				edgeLoopAtionInfo.pasteShape=true;
				edgeLoopAtionInfo.symmetryIndex = 1;
				PerformEdgeLoopAction();
			}
		}
		void EdgeLoop_SymPaste_Z(object sender, EventArgs e)
		{
			if(edgeLoopAtionInfo!=null)
			{
				edgeLoopAtionInfo.pasteShape=true;
				edgeLoopAtionInfo.symmetryIndex = 2;
				PerformEdgeLoopAction();
			}
		}
		void EdgeLoop_MeasureAngle(object sender, EventArgs e)
		{
			if(edgeLoopAtionInfo!=null)
			{
				edgeLoopAtionInfo.measureAngle=true;
				PerformEdgeLoopAction();
			}
		}
		void EdgeLoop_PassShape(object sender, EventArgs e)
		{
			if(edgeLoopAtionInfo!=null)
			{
				edgeLoopAtionInfo.passShape=true;
				PerformEdgeLoopAction();
			}
		}
		#region My Colours
		/// <summary>
		/// Colour table for highlighted and pressed menu items, passed to the renderer the static
		/// constructor gives the strip.
		/// </summary>
		private class MyColours : ProfessionalColorTable
		{
			#region Override Properties
			public override Color MenuItemSelected
			{
				get{return Color.LightSkyBlue;}
			}
			public override Color MenuItemSelectedGradientBegin
			{
				get{return Color.DarkCyan;}
			}
			public override Color MenuItemSelectedGradientEnd
			{
				get{return Color.Cyan;}
			}
			public override Color MenuItemPressedGradientBegin
			{
				get{return Color.Cyan;}
			}
			public override Color MenuItemPressedGradientEnd
			{
				get{return Color.Cyan;}
			}
			#endregion
		}
		#endregion
		#region New Colour Renderer
		private class NewColourRenderer : ToolStripProfessionalRenderer
		{
			public NewColourRenderer() : base (new MyColours()) {}
		}
		#endregion
		/// <summary>
		/// Holds the target loop captured by OnMouseDown: its component, picked vertex, edges,
		/// vertices, world positions, length shares and total length. The menu handlers add the
		/// action flags afterwards. A symmetryIndex of -1 means a paste without mirroring.
		/// </summary>
		private class EdgeLoopAtionInfo
		{
			public Component c;
			public bool pickAtMiddle;
			public Vertex curVert;
			public ArrayList edges;
			public ArrayList verts;
			public float[] edgeSegs2;
			public Vector3[] vs;
			public float L;
			public bool isClosed;
			public bool proportion2;
			public bool sameLength2;
			public bool passShape;
			public bool pasteShape;
			public bool parallel2;
			public bool perpendicular2;
			public bool evenProportion2;
			public bool straighten2;
			public bool measureAngle;
			public int symmetryIndex = -1;
			public EdgeLoopAtionInfo(Component c,
				bool pickAtMiddle, Vertex curVert, ArrayList edges, ArrayList verts,
				float[] edgeSegs2, Vector3[] vs, float L, bool isClosed)
			{
				this.c=c;
				this.pickAtMiddle=pickAtMiddle;
				this.curVert=curVert;
				this.edges=edges;
				this.verts=verts;
				this.edgeSegs2=edgeSegs2;
				this.vs=vs;
				this.L=L;
				this.isClosed=isClosed;
			}
		}
		#region UI
		public override void OnMouseUp(object sender, MouseEventArgs e)
		{
			base.OnMouseUp (sender, e);
		}
		public override void OnMouseDown(object sender, MouseEventArgs e)
		{
			// Only the left button acts here; other buttons go straight to the base class.
			if(e.Button == MouseButtons.Left)
			{
                // The error text is set, but processing continues; with no vertex under the cursor
                // nothing more happens.
                if (IsInEdgeProportionUniformMode && underCursorVertex == null)
                {
                    modelDesigner.graphicWindow.strOperationError = "Please click at a vertex in the selected edges";
                }
				if(underCursorVertex != null)
				{
                    if (IsInEdgeProportionUniformMode)
                    {
                        Vertex v = underCursorVertex;
                        // Clicks on a subdivided mesh are mapped to the top base vertex, so loops
                        // are walked on the base mesh.
                        if (v.component.subdivisionParentComponent != null)
                        {
                            v = Vertex.GetTopSubParentVertex(v);
                        }
                        BaseEdge[] eArr = BaseVertex.GetEdgeArray(v);
                        ArrayList selectedEdges = new ArrayList();
                        foreach (Edge edge in eArr)
                        {
                            if (edge.selected)
                                selectedEdges.Add(edge);
                        }
                        ArrayList edges, verts;
                        bool pickAtMiddle, isClosed, endAtJointPt;
                        GetLoopInfo(v, out edges, out verts, out pickAtMiddle, out isClosed, out endAtJointPt);
                        if (edges.Count == 0)
                        {
                            modelDesigner.graphicWindow.strOperationError = "Please click at a vertex in the selected edges";
                        }
                        if (edges.Count > 0)
                        {
                            Component _c = (Component)v.component;
                            float[] edgeSegs3 = new float[edges.Count];
                            Vector3[] vs2 = new Vector3[verts.Count];
                            // Loop positions are taken into world space so lengths and shapes can
                            // be compared between components.
                            for (int i = 0; i < verts.Count; i++)
                            {
                                Vertex v3 = (Vertex)verts[i];
                                vs2[i] = Vector3.TransformCoordinate(
                                    _c.ar_VertexGeometryInfos[v3.vertexIndexInArray].vPos_XXX,
                                    v.component.frame.CombinedTransformationMatrix);
                            }
                            float L3 = 0;
                            // Shares are computed only for open loops; a zero total gives NaN,
                            // which is replaced by 0. Example: edges of 2, 3 and 5 give L3 = 10
                            // and shares 0.2, 0.3 and 0.5.
                            if (!isClosed)
                            {
                                for (int i = 0; i < edges.Count; i++)
                                {
                                    edgeSegs3[i] = (vs2[i + 1] - vs2[i]).Length();
                                    L3 += edgeSegs3[i];
                                }
                                for (int i = 0; i < edges.Count; i++)
                                {
                                    float ii = edgeSegs3[i] / L3;
                                    if (float.IsNaN(ii) || float.IsInfinity(ii))
                                        ii = 0;
                                    edgeSegs3[i] = ii;
                                }
                            }
                            bool proportion2 = this.proportion && !pickAtMiddle && selectedVertex != null;
                            bool sameLength2 = this.sameLength && !pickAtMiddle && selectedVertex != null;
                            bool parallel2 = this.parallel && !pickAtMiddle && selectedVertex != null;
                            bool perpendicular2 = this.perpendicular && !pickAtMiddle && selectedVertex != null;
                            bool evenProportion2 = this.evenProportion && pickAtMiddle;
                            bool straighten2 = this.straighten && pickAtMiddle;
                            if(sameLength2 || parallel2 || perpendicular2)
                            {
                                proportion2 = false;
                            }
                            if(parallel2 || perpendicular2)
                            {
                                sameLength2 = false;
                            }
                            if(perpendicular2)
                            {
                                parallel2 = false;
                            }
                            if (straighten2)
                            {
                                evenProportion2 = false;
                            }
                            // The first click at a loop end, with no reference held, stores that
                            // loop as the reference together with its lengths and world positions.
                            // Clicks in a loop's middle never become the reference.
                            if (selectedVertex == null && pickAtMiddle == false)
                            {
                                selectedVertex = v;
                                mouseX = modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.xCurrent;
                                mouseY = modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.yCurrent;
                                edgeLength = L3;
                                edgeSegs = edgeSegs3;
                                iniEdges = edges;
                                iniVerts = verts;
                                iniPositions_World = vs2;
                            }
                            else
                            {
                                // Clicking the reference vertex again releases it; the stored
                                // reference arrays stay until the next reference click.
                                if (selectedVertex == v)
                                {
                                    selectedVertex = null;
                                }
                                else
                                {
                                    // Items from index 2 on are split by position: 2 to 11 for end
                                    // picks, 12 and up for middle picks. Items 0 and 1 are left as
                                    // they are.
                                    for (int i = 2; i < contextMnuStrip.Items.Count; i++)
                                    {
                                        ToolStripItem tsi = contextMnuStrip.Items[i];
                                        if (i < 12)
                                        {
                                            tsi.Visible = pickAtMiddle ? false : true;
                                        }
                                        else
                                            tsi.Visible = pickAtMiddle ? true : false;
                                    }
                                    // Each menu opening replaces the previous info, so flags set
                                    // earlier start clear again.
                                    edgeLoopAtionInfo = new EdgeLoopAtionInfo(_c,
                                        pickAtMiddle, v, edges, verts,
                                        edgeSegs3, vs2, L3, isClosed);
                                    AnimationDesignForm.BuildMenuItemDraw(contextMnuStrip);
                                    contextMnuStrip.Show(System.Windows.Forms.Cursor.Position);
                                }
                            }
                        }
                    }
                    else if (underCursorVertex != selectedVertex)
					{
						// The first click holds the start vertex and reads the pattern from the
						// path control; channeled mode forces a gap-free pattern.
						if(selectedVertex==null)
						{
							mouseX = e.X;
							mouseY = e.Y;
							selectedVertex = underCursorVertex;
							length = modelDesigner.mainForm.edgeModControl.edgePathSelectCtrl.Length;
							gap = modelDesigner.mainForm.edgeModControl.edgePathSelectCtrl.Gap;
							offset = modelDesigner.mainForm.edgeModControl.edgePathSelectCtrl.Offset;
                            if (isInChanneledOperationMode)
                            {
                                length = 1;
                                gap = 0;
                                offset = 0;
                            }
						}
						else
						{
							// Later clicks commit the preview. All preview edges count toward the
							// pattern position, but only the filtered ones are merged into the
							// selection, or removed from it when the exclude shortcut matches. The
							// clicked vertex becomes the new start.
							if(previewEdges!=null && previewEdges.Count>0)
							{
								mouseX = e.X;
								mouseY = e.Y;
								selectedVertex = underCursorVertex;
								foreach (Edge edge in previewEdges)
								{
									accumulatedEdges.Add(edge);		
								}
								
								if(previewRenderEdges !=null && previewRenderEdges.Count>0)
								{
									modelDesigner.undoRedoManager.CreateTemperaryEdgeSelectionKey();
									ArrayList edges = new ArrayList();
									foreach (Edge k in previewRenderEdges)
									{
										edges.Add(k);
									}
									((Component)((Edge)previewRenderEdges[0]).component).MergeEdgeSelection(
										edges, modelDesigner.shortCutToolManager.shortCutExcludeSelectionOp.KeyMatched() ? ModelDesigner.SelectionOperator.SelectoinOp_Reduce : ModelDesigner.SelectionOperator.SelectoinOp_Merge);
									modelDesigner.undoRedoManager.ConfirmTemperaryKey();
									modelDesigner.changeFlags.selectionChanged = true;
								}
								previewEdges=null;
								previewRenderEdges=null;
							}
						}
					}
					else
					{
						// Clicking the held vertex again ends the path and drops all held data.
						ClearHoldingData();
						graphicWindow.UpdateAllViews();
					}
				}
			}
			base.OnMouseDown (sender, e);
		}
		public override void OnMouseMove(object sender, MouseEventArgs e)
		{
			// Hover state is rebuilt only while no button is held, so dragging keeps the last
			// preview.
			if(e.Button == MouseButtons.None)
			{
				mouseX = e.X;
				mouseY = e.Y;
				underCursorVertex=null;
				previewEdges=null;
				previewRenderEdges=null;
                if (modelDesigner.characterCurrent != null && modelDesigner.characterCurrent.isMeshObject)
                {
                    // Detection is limited to the held vertex's component (its most subdivided
                    // mesh when subdivided); with no held vertex, or in the proportion mode, any
                    // component is searched.
                    Component _c = null;
                    if (selectedVertex != null)
                    {
                        _c = (Component)selectedVertex.component;
                    }
                    if (_c != null && _c.subdivisionComponent != null)
                    {
                        _c = (Component)_c.mostSubDivisionMeshComponent;
                    }
                    if (IsInEdgeProportionUniformMode)
                        _c = null;
                    object detectedItem;
                    Vector3 detectedPos;
                    modelDesigner.streamLineEngine.DetectItem(false,true, _c, e.X, e.Y, 0,
                        out detectedItem, out detectedPos);
                    if (detectedItem != null)
                    {
                        Vertex v1 = (Vertex)detectedItem;
                        if (IsInEdgeProportionUniformMode)
                        {
                            Vertex v = v1;
                            if (v.component.subdivisionParentComponent != null)
                            {
                                v = Vertex.GetTopSubParentVertex(v);
                            }
                            ArrayList edges, verts;
                            bool pickAtMiddle, isClosed, endAtJointPt;
                            GetLoopInfo(v, out edges, out verts, out pickAtMiddle, out isClosed, out endAtJointPt);
                            // In the proportion mode only vertices on a selected loop that can be
                            // walked become hover targets.
                            if (edges.Count > 0)
                            {
                                if (selectedVertex == null)
                                {
                                    underCursorVertex = v;
                                }
                                else
                                {
                                    underCursorVertex = v;
                                }
                            }
                        }
                        else
                        {
                            underCursorVertex = v1;
                        }
                    }
                    if (underCursorVertex != null)
                    {
                        graphicWindow.SetRenderTargetCursor(modelDesigner.hasVertexCursor);
                        if (!this.IsInEdgeProportionUniformMode)
                        {
                            if (selectedVertex != null && underCursorVertex != selectedVertex)
                            {
                                previewEdges = UVUnwrapOp.SearchEdgePathFromTwoVertices(selectedVertex, underCursorVertex);
                                if (previewEdges != null && previewEdges.Count > 0)
                                {
                                    previewRenderEdges = new ArrayList();
                                    // The counter starts past the edges already taken, so the
                                    // pattern carries on from earlier segments. Example: length 2,
                                    // gap 1, offset 0, 4 edges taken: counters 4, 6 and 7 keep
                                    // preview edges 0, 2 and 3.
                                    for (int i = 0; i < accumulatedEdges.Count + previewEdges.Count; i++)
                                    {
                                        try
                                        {
                                            if (i - offset > -1 && ((i - offset) % (gap + length)) < length && i >= accumulatedEdges.Count)
                                            {
                                                previewRenderEdges.Add(previewEdges[i - accumulatedEdges.Count]);
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                                else
                                {
                                    previewRenderEdges = null;
                                }
                            }
                        }
                    }
                    else
                    {
                        modelDesigner.graphicWindow.ResetCursor();
                    }
                }
			}
			base.OnMouseMove (sender, e);
		}
		#endregion
		/// <summary>
		/// 创建移动顶点位置记录
		/// </summary>
		void CreateEdgeProportionKey(Component component, string strKey, ArrayList vertsIn, out ArrayList verts2)
		{
			verts2=new ArrayList();
			
			ArrayList chArr=new ArrayList();
			chArr.Add(component.characterHolder);
			ArrayList characterHolders=new ArrayList();
			ArrayList components=new ArrayList();
			ArrayList mapVertsArr=new ArrayList();
			ArrayList verticesArr=new ArrayList();
			ArrayList vertScaleArr=new ArrayList();
			ArrayList vertRotationArr=new ArrayList();
			ArrayList vertPosArr=new ArrayList();
			foreach (CharacterHolder characterHolder in chArr)
			{
				ArrayList components2=new ArrayList();
				ArrayList mapVertsArr2=new ArrayList();
				ArrayList verticesArr2=new ArrayList();
				ArrayList vertScaleArr2=new ArrayList();
				ArrayList vertRotationArr2=new ArrayList();
				ArrayList vertPosArr2=new ArrayList();
				foreach (Component comp in characterHolder.components)
				{
					if(!comp.Disabled)
					{
						Component c=comp;
						if(c.Subdivided)
						{
							c=(Component)c.baseMeshComponent;
						}
						if(c==component)
						{
							ArrayList _verts=new ArrayList();
							foreach (Vertex v in vertsIn)
							{
								_verts.Add(v);
								verts2.Add(v);
								if(c.symmetryAxis > -1 && modelDesigner.IsSymmetryFlagOn)
								{
									if(!c.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryNone &&
										!c.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryCenter)
									{
										Vertex v2=Util.GetSymmetricalVertex(v);
										if(v2!=null && !verts2.Contains(v2))
										{
											verts2.Add(v2);
										}
									}
								}
							}
							if(verts2.Count>0)
							{
								components2.Add(c);
								mapVertsArr2.Add(null);
								verticesArr2.Add(_verts);
								vertScaleArr2.Add(verts2);
							}
						}
					}
				}
				if(components2.Count>0)
				{
					characterHolders.Add(characterHolder);
					components.Add(components2);
					mapVertsArr.Add(mapVertsArr2);
					verticesArr.Add(verticesArr2);
					vertScaleArr.Add(vertScaleArr2);
					vertRotationArr.Add(vertRotationArr2);
					vertPosArr.Add(vertPosArr2);
				}
			}
			if(characterHolders.Count>0)
			{
				// The list handed over for recording is verts2, so symmetric partners are restored
				// on undo together with the loop.
				modelDesigner.undoRedoManager.CreateTemperaryVertexPositionRecord(strKey, 
					characterHolders, components, mapVertsArr, vertScaleArr, false);
				modelDesigner.undoRedoManager.ConfirmTemperaryKey();
			}
		}
	}
}
