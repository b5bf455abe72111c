/*
 * Handles mouse release and press for the tweak operation, and chooses brush cursors by radius. A
 * press may record the right-button point, start paint-select with a temporary vertex-selection
 * undo key, or pass on to OnMouseDownCore. A left release settles what the gesture started: it
 * confirms or drops temporary undo keys, ends paint strokes with a paint key, may clear the
 * selection, and then resets the per-gesture flags. SetBrushCursor snaps the paint radius to the
 * nearest cursor radius and fills the per-viewport scale tables the first time they are needed.
 * CreateBrushCursors builds the list of radii, each about ten percent larger than the last.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using SlimDX;

namespace LanlaNor
{
  namespace AnimationDesign
  {
    public partial class TweakOp : BaseModelingOperation
    {
		/// <summary>
		/// Only a left release does any work here; every button still reaches base.OnMouseUp at the
		/// end. canClearSelection gates both the temporary-key confirmation just below and the
		/// selection clearing further down.
		/// </summary>
		public void OnMouseUpCore( object sender, MouseEventArgs e, bool canClearSelection )
        {
          // Read once here and used only when deciding how to clear the selection in body mode.
          bool workOnSubobjectsInAllModes = modelDesigner.streamLineEngine.WorkOnSubobjectsInAllModes;

          if ( e.Button == MouseButtons.Left )
          {
            // Cleared on release, as OnMouseDown also clears them on press.
            mouseTracer = null;
            mouseTracerBrush = null;

            // An existing tweak key is confirmed only when DropNewSelection is off and the caller
            // allows clearing the selection; otherwise it stays open.
            if ( tweakKeyCreated && !DropNewSelection )
            {
                      
              if ( canClearSelection ){
                //you want it to go to a false key if this is where selection was made
                this.modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                this.tweakKeyCreated = false;              
              }
            }

            modelDesigner.transformManager.DeactivateGizmo();

            // A tweak drag that transformed the selection ends as one undo step.
            if ( tweaking && dragging )
            {
              modelDesigner.undoRedoManager.ConfirmTemperaryKey();
              tweakKeyCreated = false;
            }

            // Set by OnMouseDown's paint-select branch, which opened a temporary vertex-selection
            // key. Below, a drag or click confirms that key if any weight changed and unconfirms
            // it if none did.
            if ( inVertexSelectionMode )
            {

              if ( modelDesigner.characterCurrent != null )
              {

                if ( dragging )
                {

                  if ( vertexSelectionChanged )
                  {
                    modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                  } 
                  else 
                  {
                    modelDesigner.undoRedoManager.UnconfirmTemperaryKey();
                  }

                } else {

                  // A click without a drag selects at the release point. If nothing is under the
                  // brush, this branch neither confirms nor unconfirms the key.
                  ArrayList underBrush = GetUnderBrushVertices( e.X, e.Y );
                  if ( underBrush != null && underBrush.Count > 0 )
                  {

                    vertexSelectionChanged = false;

                    // With Shift, only weights of exactly 1 drop to 0 and partial weights are left
                    // alone. Without Shift, any weight below 1 rises to 1. For weights 1, 0.5 and
                    // 0, Shift changes only the first, while a plain click changes the second and
                    // third.
                    if ( modelDesigner.mainForm.Key_Shift_Down )
                    {

                      foreach( Vertex v in underBrush )
                      {
                        if ( v.weight == 1f )
                        {
                          Vertex.SetVertexWeight( v, 0f );
                          vertexSelectionChanged = true;
                        }
                      }

                    } else {

                      foreach( Vertex v in underBrush )
                      {
                        if ( v.weight < 1f )
                        {
                          Vertex.SetVertexWeight( v, 1f );
                          vertexSelectionChanged = true;
                        }
                      }

                    } //end if not append

                    //we come out here whether changed or not in order to 
                    //  clear the deferred temporary key
                    if ( vertexSelectionChanged )
                    {
                      modelDesigner.characterCurrent.selectionChanged = true;
                      modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                    } else {
                      modelDesigner.undoRedoManager.UnconfirmTemperaryKey();
                    }

                  } //end if anything under brush

                } //end if dragging

              } //end if has current character

            } else {

              // Hover highlights from the cursor are dropped, and the views are redrawn only if
              // one was set.
              if ( fetchedCursorVertex != null || fetchedCursorEdge != null || fetchedCursorPoly != null )
              {
                fetchedCursorVertex = null;
                fetchedCursorEdge = null;
                fetchedCursorPoly = null;
                graphicWindow.UpdateAllViews();
              }

              if ( mode == Mode.transform )
              {

                if ( tweaking )
                {

                  //need to call only if inside the gizmo area!
                  //may seem redundant, but this is where we get that test...
                  modelDesigner.transformManager.OnMouseUpCore( sender, e, tweaking );
                  if ( tweaking )
                  {
                    graphicWindow.UpdateAllViews();
                  }
                }

              } else if ( painting ) {

                // A finished drag with update-style painting ends the stroke: nothing waits any
                // more, a paint key is made only if the stroke changed geometry, and the captured
                // start records are released.
                if ( dragging )
                {
                  dragging = false;

                  if ( usingUpdatePainting )
                  {
                    paintWaiting = false;

                    if ( changed )
                    {
                      changed = false;

                      CreatePaintKey();

                    } 

                    componentVertexPositionRecords = null;
                    polyCapturedOnStart = null;
                    polyCapturedOnStartSet = false;

                    modelDesigner.graphicWindow.UpdateAllViews();

                  } //end if usingUpdatePainting

                } else if ( !UseCursorControl )
                {

                  //painting, not dragging

                  if ( !brushChangedByDragging && mode != Mode.move )
                  {
                    // Update-style painting defers the click: it stores the point and flags for
                    // the update pass and redraws. While an earlier paint is still waiting, a new
                    // click is ignored.
                    if ( usingUpdatePainting )
                    {

                      if ( !paintWaiting )
                      {
                        this.creatingPaintKey = true;
                        this.paintWaiting = true;
                        this.isPaintAtPoint = true;
                        this.paintPt = new Point( e.X, e.Y );

                        // In channeled mode with the external brush style, the update runs at once
                        // rather than waiting for the redraw.
                        if ( isInChanneledOperationMode && externalCallBrushStyle ) {
                          this.Update();
                        } 

                        modelDesigner.graphicWindow.UpdateAllViews();

                      }

                    } else {

                      //NOTE! There would have been at most one hit
                      //  since this is a tweak op, not a face subdivision op.
                      //in this case, we are not passing in a click point
                      changed = PaintVertex( e.X, e.Y, 5.0f, false, Vector3.Zero );

                    } //end if we do that updated style paint at start of drag operation

                  } //end if we are actually modifying geomtry (not just doing push pull)

                } //end if dragging

                // Without update-style painting, the key for a click or drag is created here once,
                // after changed was set above.
                if ( !usingUpdatePainting && changed )
                {
                  changed = false;
                  CreatePaintKey();
                  modelDesigner.graphicWindow.UpdateAllViews();
                }

          		  modelDesigner.changeFlags.selectionChanged = true;

              } //end if in painting or transform mode


              // Selection can be cleared only in transform mode or in channeled mode without the
              // external brush style.
              if ( mode == Mode.transform || ( IsInChanneledOperationMode && !externalCallBrushStyle )  )
              {

                // Clearing applies when polygon creation is the current operation, or when
                // DropNewSelection is set and either nothing was selected before the tweak or
                // pick-through is on.
                if ( modelDesigner.currentOperation == modelDesigner.polygonCreateOp || ( DropNewSelection && ( !hasSelectionBeforeTweaking || this.externalCallPickThrough ) ) )
                {

                  //we clear the current selection IF there is no polygon there/hit
                  if ( canClearSelection  )
                  {
                    // In body mode without subobject work, every character is deselected and none
                    // is left current, unless the draw-mesh tool is active.
                    if ( modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.body && !workOnSubobjectsInAllModes )
                    {

                      if ( !modelDesigner.streamLineEngine.IsDrawMeshToolActivated )
                      {
                        foreach( CharacterHolder ch in modelDesigner.meshSplineCharacters )
                        {
                          ch.Selected = false;
                        }
                        modelDesigner.CharacterCurrent = null;
                      }

                    } else {

                      // Otherwise, outside bone mode and with a current character, only the item
                      // selections inside each selected editable mesh and spline character are
                      // cleared; the characters stay selected.
                      if ( modelDesigner.currentObjectMode != ModelDesigner.ObjectMode.bone && 
                            ( modelDesigner.characterCurrent != null ) )
                      {
  
                        foreach( CharacterHolder ch in modelDesigner.AllSelectedEditableMeshCharacters )
                        {
                          ch.ClearItemSelection();
                        }

                        foreach( CharacterHolder ch in modelDesigner.AllSelectedEditableSplineCharacters )
                        {
                          ch.ClearItemSelection();
                        }

                        modelDesigner.changeFlags.selectionChanged = true;

                      } //end if in proper editing mode

                    } //end if vertex and above

                  } //end if can clear selection

                } //end if in poly creation mode or subobject mode

              } //end if not currently editing specific vertices

            } //end if vert sel mode

            // Per-gesture state is reset so that the next press starts clean.
            this.tweaking = false;
            this.painting = false;
            this.dragging = false;

            // With update-style painting these records are left in place here; they are cleared
            // only where a drag ends, in the painting branch above.
            if ( !usingUpdatePainting )
            {
              componentVertexPositionRecords = null;
              polyCapturedOnStart = null;
              polyCapturedOnStartSet = false;
            }

            this.vertexSelectionChanged = false;
            this.inVertexSelectionMode = false;              
            this.hasSelectionBeforeTweaking = false;

            modelDesigner.changeFlags.selectionChanged = true;

          } //end if left button

          base.OnMouseUp( sender, e );

        } //end mouse up

        public override void OnMouseDown( object sender, MouseEventArgs e )
        {

          // A press that is part of a right-button double click is ignored entirely.
          if ( this.modelDesigner.graphicWindow.cursorClerk.mouseRightBtnDoubleClicked ) { return; }

          mouseTracer = null;
          mouseTracerBrush = null;

          if ( e.Button == MouseButtons.Left )
          {
            // Each left press clears the transform manager's old info before the core press
            // handling runs.
            modelDesigner.transformManager.ClearOldInfo();
          }


          if ( e.Button == MouseButtons.Right )
          {
            if ( !this.isInChanneledOperationMode )
            {
              //when we map the siggraph menu, have to check the || of both here
              //  we can't check the TweakOp here because of push/pull and others of it would not be covered
              if ( this.graphicWindow.selectedPresentTarget.cursorClerk.TheOnlyDownButton == e.Button )
              {
                // Stored only outside channeled mode and only when the right button is the sole
                // button down.
                RMBDownPt = new LanlaNor.ReferencePoint( e.X, e.Y );
              }
            }
          }

          // Paint select: the middle button (the left one with Edit > Preference's switch) selects
          // the vertices the brush passes over, as a click with the selection mode on does.
          if ( e.Button == PaintSelectButton && !( mode == Mode.tweak || ( isInChanneledOperationMode && !externalCallBrushStyle ) ) )
          {
            // Returns before OnMouseDownCore, so no tweak begins. The temporary key opened here is
            // settled in OnMouseUpCore's vertex-selection branch. Paint-select is unavailable in
            // tweak mode and in channeled mode without the external brush style.
            modelDesigner.undoRedoManager.CreateTemperaryVertexSelectionKey();
            this.inVertexSelectionMode = true;
            return;
          }

          OnMouseDownCore( sender, e );

        } //end OnMouseDown


        //------------------------------------
        //cursor methods and properties
        public void SetBrushCursor_OnViewChanged()
        {
          // Passes false, so the radius and the UI selection are resynced but the render-target
          // cursor is left as it is; only SetBrushCursor() passes true.
          SetBrushCursor( false );
        }

        void SetBrushCursor_OnInitializeDataInfo()
        {
          SetBrushCursor( false );
        }

        void SetBrushCursor_FromUI()
        {
          SetBrushCursor( false );
        }

        public void SetBrushCursor()
        {
          SetBrushCursor( true );
        }

        /// <summary>
        /// Linear search for the cursor whose radius is nearest paintRadiusInternal; because the
        /// test is strict, a tie keeps the earlier one. For radii 10, 11 and 12 and an internal
        /// radius of 11.4, the differences are 1.4, 0.4 and 0.6, so index 1 and radius 11 are
        /// chosen. With an empty list, nothing is changed.
        /// </summary>
        public void SetBrushCursor( bool canSetCursor )
        {
        
	        AnimationDesignGraphicWindow.BrushCursor foundCursor = null;
	        float lowDiff = float.MaxValue;
          int index = -1;
	        for ( int i = 0; i < graphicWindow.brushCursors.Count; ++i )
	        {
	          AnimationDesignGraphicWindow.BrushCursor bc = (AnimationDesignGraphicWindow.BrushCursor) graphicWindow.brushCursors[i];
		        float diff = Math.Abs( paintRadiusInternal - bc.radius );
		        if ( diff < lowDiff )
		        {
		          lowDiff = diff;
		          foundCursor = bc;
              index = i;
			      }
		      }

	        if ( foundCursor != null )
	        {

            MiscModControl.miscModControl.SetBrushCursro( index );

		        if ( canSetCursor ){
              graphicWindow.SetRenderTargetCursor( foundCursor.cursor );
            }

		        // paintRadius snaps to the cursor's radius while paintRadiusInternal keeps the
		        // unsnapped value. When the internal radius is 0, the nearest cursor is the
		        // smallest one, and the internal radius adopts that snapped value.
		        paintRadius = foundCursor.radius;

            if ( paintRadiusInternal == 0f ){
			        paintRadiusInternal = paintRadius;
            }

            // The tables are filled once, using the pull table's count as the marker.
            if ( this.viewportScaleInfoTable_pull.Count == 0 )
            {
              InitializeViewportScaleInfoTable();
            }

	        }
        }


        /// <summary>
        /// Gives each present target its own ViewportScaleInfo in all twelve tables, creating
        /// entries only where the lookup returns null, so existing entries are kept.
        /// </summary>
        private void InitializeViewportScaleInfoTable()
        {
          foreach( AbstractGraphicWindow.PresentTarget pr in graphicWindow.presentTargets )
          {

            if ( viewportScaleInfoTable[pr] == null ){
              viewportScaleInfoTable[pr] = new ViewportScaleInfo( pr );
            }

            if ( viewportScaleInfoTable_pull[pr] == null ){
              viewportScaleInfoTable_pull[pr] = new ViewportScaleInfo( pr );
            }

            if ( viewportScaleInfoTable_push[pr] == null ){
              viewportScaleInfoTable_push[pr] = new ViewportScaleInfo( pr );
            }

            if ( viewportScaleInfoTable_inflate[pr] == null ){
              viewportScaleInfoTable_inflate[pr] = new ViewportScaleInfo( pr );
            }

            if ( viewportScaleInfoTable_cave[pr] == null ){
              viewportScaleInfoTable_cave[pr] = new ViewportScaleInfo( pr );
            }

            if ( viewportScaleInfoTable_relax[pr] == null ){
              viewportScaleInfoTable_relax[pr] = new ViewportScaleInfo( pr );
            }

            if ( viewportScaleInfoTable_relaxUV[pr] == null ){
              viewportScaleInfoTable_relaxUV[pr] = new ViewportScaleInfo( pr );
            }

            if ( viewportScaleInfoTable_move[pr] == null ){
              viewportScaleInfoTable_move[pr] = new ViewportScaleInfo( pr );
            }

            if ( viewportScaleInfoTable_flatten[pr] == null ){
              viewportScaleInfoTable_flatten[pr] = new ViewportScaleInfo( pr );
            }

            if ( viewportScaleInfoTable_pinch[pr] == null ){
              viewportScaleInfoTable_pinch[pr] = new ViewportScaleInfo( pr );
            }

            if ( viewportScaleInfoTable_extend[pr] == null ){
              viewportScaleInfoTable_extend[pr] = new ViewportScaleInfo( pr );
            }

            if ( viewportScaleInfoTable_morph[pr] == null ){
              viewportScaleInfoTable_morph[pr] = new ViewportScaleInfo( pr );
            }


          }
        } //end InitializeViewportScaleInfoTable

        private void CreateBrushCursors()
        {

        	// The limit is a quarter of the smaller primary-monitor dimension, capped at 500.
        	int smallestHalfDim = Math.Min( System.Windows.Forms.SystemInformation.PrimaryMonitorSize.Width, System.Windows.Forms.SystemInformation.PrimaryMonitorSize.Height );

        	smallestHalfDim /= 4;
          smallestHalfDim = Math.Min( 500, smallestHalfDim );

        	ArrayList radii = new ArrayList();

        	int lastR = 4;
          int moveLimit = 50;
          for ( int i = 0; i < moveLimit; ++i )
        	{
        	  // Each radius grows by a tenth of the last one, rounded down, and by at least 1.
        	  // From 4 this gives 5 through 20 in steps of 1, then 22, 24 and so on. At a height
        	  // of 1080 the limit is 270, so the list ends at 259 with 45 radii. At the 500 cap,
        	  // the 50-step limit stops it at 414.
        	  int newR = lastR + Math.Max( 1, (int) ( 0.1f * lastR ) );
        	  if ( newR > smallestHalfDim ) { break; }

        	  radii.Add( newR );
        	  lastR  = newR;
        	}

          // Only the list of radii is stored here.
          brushCursorRadius = radii;

        } //end CreateBrushCursors
        //------------------------------------
      }
    }
  }
