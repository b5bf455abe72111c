/*
 * Lets the user cut selected mesh characters with a plane, either one stored in slicePlaneMatrix
 * or one built for a single cut from a line dragged on screen. Holding the X key enters
 * quick-slice mode. In that mode the mouse handlers turn a left-button drag into two screen points
 * (slicePtA, slicePtB), optionally snapped or angle-constrained, and mouse-up builds the plane and
 * runs the slice. Slice collects the affected components per character, stores a temporary undo
 * key, and calls SliceObject for each character. The undo key is then confirmed, dropped or
 * recovered. The render overrides draw the drag line, the stored plane, or symmetry planes as
 * translucent quads with edge lines.
 */
using System;
using System.Web;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using LanlaNor;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Keeps the stored slice plane and the quick-slice drag state, and routes the slice panel's
    /// buttons and events into the slicing code.
    /// </summary>
    public class SliceOperation : BaseModelingOperation
    {
		/// <summary>
		/// Slicing code reads the plane normal from the first row (M11..M13) and a point on the
		/// plane from the translation row (M41..M43). The second and third rows span the plane, and
		/// RenderSlicePlane draws it in that local Y/Z square.
		/// </summary>
		public Matrix slicePlaneMatrix = Matrix.Identity;

		/// <summary>
		/// Snap point found on the latest mouse move. OnMouseDown and OnMouseMove use it to replace
		/// the raw cursor position, and Render draws it; Exit clears it.
		/// </summary>
		ReferenceVector3 snapPt;

		/// <summary>
		/// Follows the X key, set on key down and key up. While it is true, item selection is
		/// locked and a left-button drag defines a screen cut line instead of showing the stored
		/// plane.
		/// </summary>
		bool inQuickSliceMode;
		/// <summary>
		/// Screen-space endpoints of the quick-slice line. A is set on mouse down, and B is set on
		/// moves once the cursor is more than 4 pixels away from A. Both are cleared on mouse up,
		/// on leaving quick-slice mode, and in Begin and ClearHoldingData.
		/// </summary>
		SlicePoint slicePtA, slicePtB;
		/// <summary>
		/// Cursor position at the previous drag move. It is always written whenever slicePtB can
		/// exist, so the Space-drag delta has a valid base.
		/// </summary>
		System.Drawing.Point mousePtSave;

		/// <summary>
		/// Shorthand with no step angle, which selects the horizontal/vertical/45-degree
		/// constraint.
		/// </summary>
		public static ReferenceVector2 FindConstraintCutPoint( Vector2 ePt, Vector2 ePtA )
		{
			return FindConstraintCutPoint( ePt, ePtA, null );
		}

		public static ReferenceVector2 FindConstraintCutPoint( Vector2 ePt, Vector2 ePtA, ReferenceFloat refAngle )
		{
			string strAngleDisplay;
			return FindConstraintCutPoint( ePt, ePtA, refAngle, false, out strAngleDisplay );
		}

		/// <summary>
		/// Returns the constrained second endpoint of a screen line that starts at ePtA, given the
		/// cursor at ePt. A non-null refAngle uses a step or fixed angle, and null snaps to
		/// 45-degree directions. When useAngleSnapping is set, refAngle is overwritten with the
		/// snapped angle and strAngleDisplay gets its degree text; otherwise strAngleDisplay stays
		/// null. The result can be null when the angle path produces a non-finite point.
		/// </summary>
		public static ReferenceVector2 FindConstraintCutPoint( Vector2 ePt, Vector2 ePtA, ReferenceFloat refAngle, bool useAngleSnapping, out string strAngleDisplay )
		{
			strAngleDisplay = null;

			if( refAngle != null ) // step constraint
			{
				// With no snapping, or a zero step, refAngle.f is used as it stands as the line
				// angle.
				if( useAngleSnapping && refAngle.f != 0 )
				{
					// Adjust the angle Steps
					Vector3 vx = new Vector3( 1, 0, 0 );
					Vector3 vSliceDir = new Vector3( ePt.X - ePtA.X, ePt.Y - ePtA.Y, 0 );
					Vector3 vNormal = new Vector3( 0, 0, 1 );
					
					// Signed angle of the cursor direction from the +X axis, measured about +Z.
					// Rounding works on its magnitude, and the sign is put back afterwards.
					float baseAngle = My3DUtil.GetAngleBetweenTwoVectors( vSliceDir, vx, vNormal, false );
					float unitAngle = Math.Abs( refAngle.f );
					float angleReal = Math.Abs( baseAngle );
					// Rounds to the nearest multiple of the step. For example, a step of 5 degrees
					// (0.0873) and a magnitude of 0.3 give remainder 0.0381, which is under half a
					// step, so the angle becomes 0.2618 (15 degrees). A remainder of 0.05 would
					// round up instead.
					float overlap = angleReal % unitAngle;
					angleReal -= overlap;
					if( overlap > 0.5f * unitAngle )
						angleReal += unitAngle;

					// Flips the sign, so the angle display and the cut below use the opposite sign
					// convention from baseAngle.
					float actualAngle = -Math.Sign( baseAngle ) * angleReal;

					// Text shown next to the cursor, in whole degrees. With the example above it
					// reads "15".
					float fAngleDisplay = Geometry.RadianToDegree( -actualAngle );
					strAngleDisplay = fAngleDisplay.ToString( "f0" );

				
					// Folds the angle into [-PI/2, PI/2], because a line at angle t and at t+PI is
					// the same line. For example, -120 degrees becomes 60 degrees and 100 degrees
					// becomes -80 degrees.
					if( Math.Abs( actualAngle ) > Math.PI / 2f )
					{
						if( actualAngle < 0 )
							actualAngle = (float) Math.PI + actualAngle;
						else
							actualAngle -= (float) Math.PI;

					}



					// Writes the snapped angle back into the caller's ReferenceFloat.
					refAngle.f = actualAngle;
				}

                // Holds the candidate endpoints. Only slot 0 is filled by the loop, so the
                // selection below returns crossPts[0] or null.
                ReferenceVector2[] crossPts = new ReferenceVector2[ 2 ];

                float angle = refAngle.f;

                for( int i = 0; i < 1; i++ )
                {
                    if( i == 1 )
                        angle = -angle;

                    ReferenceVector2 crossPt = null;

                    float a = ePt.X - ePtA.X;
                    float b = ePt.Y - ePtA.Y;

                    // Keeps the larger component of the drag and derives the other from the angle,
                    // so the point stays near the cursor. For example, a drag of (10, 3) at 15
                    // degrees keeps a = 10 and sets b = 10 * tan(15 degrees) = 2.68. At 80
                    // degrees, a = b / tan instead.
                    if( Math.Abs( angle ) < (Math.PI / 4) )
                        b = (float) (a * Math.Tan( angle ));
                    else
                        a = (float) (b / Math.Tan( angle ));

                    // A tangent that is huge or undefined can make a or b non-finite. In that case
                    // no point is produced and the method can return null.
                    if( !float.IsInfinity( a ) && !float.IsNaN( a ) &&
                        !float.IsInfinity( b ) && !float.IsNaN( b ) )
                    {
                        crossPt = new ReferenceVector2( new Vector2( ePtA.X + a, ePtA.Y + b ) );
                    }

                    crossPts[ i ] = crossPt;
                }

                // When both candidates exist, the one nearer to the cursor wins.
                if( crossPts[ 0 ] != null && crossPts[ 1 ] != null )
                {
                    Vector2 v1 = crossPts[ 0 ].v - ePt;
                    Vector2 v2 = crossPts[ 1 ].v - ePt;
                    if( v1.Length() < v2.Length() )
                        return crossPts[ 0 ];
                    else
                        return crossPts[ 1 ];
                }
                else if( crossPts[ 0 ] != null )
                    return crossPts[ 0 ];
                else if( crossPts[ 1 ] != null )
                    return crossPts[ 1 ];
                else
                    return null;
            }
            else // vertical-horizontal constraint
            {
                // Boundaries of 22.5-degree bands around the 0, 45, 90, 135 and 180 degree
                // directions.
                float t1 = Geometry.DegreeToRadian( 22.5f );
                float t2 = Geometry.DegreeToRadian( 67.5f );
                float t3 = Geometry.DegreeToRadian( 112.5f );
                float t4 = Geometry.DegreeToRadian( 157.5f );

                // Angle between the drag direction and +X. The band tests below treat it as an
                // unsigned value from 0 to PI, which is why the Y side is checked separately.
                float angle = My3DUtil.GetAngleBetweenTwoVectors( new Vector3( ePt.X - ePtA.X, ePt.Y - ePtA.Y, 0 ), new Vector3( 1.0f, 0, 0 ) );

                int mode;
                // Mode 0 is horizontal, 2 is vertical, and 1 and 3 are the two diagonals. Which
                // diagonal a band maps to depends on whether the cursor is above or below A. For
                // example, a drag of (10, 12) gives about 50 degrees, which is mode 1 with
                // direction (1,1). A drag of (-10, -12) gives about 130 degrees with Y below,
                // which is also mode 1, pointing (-1,-1).
                if( ePt.Y < ePtA.Y )
                {
                    if( angle >= t4 )
                        mode = 0;
                    else if( angle >= t3 )
                        mode = 1;
                    else if( angle >= t2 )
                        mode = 2;
                    else if( angle >= t1 )
                        mode = 3;
                    else
                        mode = 0;
                }
                else
                {
                    if( angle >= t4 )
                        mode = 0;
                    else if( angle >= t3 )
                        mode = 3;
                    else if( angle >= t2 )
                        mode = 2;
                    else if( angle >= t1 )
                        mode = 1;
                    else
                        mode = 0;
                }

                Vector2 cutPt;

                // Diagonal endpoints keep the drag length, so a drag of (10, 12) (length 15.62)
                // ends at A + (11.05, 11.05).
                float length = (ePt - ePtA).Length();

                switch( mode )
                {
                    // Diagonal running up-left to down-right; the sign of the Y offset picks which
                    // end.
                    case 3:
                        if( ePt.Y > ePtA.Y )
                            cutPt = ePtA + length * My3DUtil.NormalizeVector2( new Vector2( -1, 1 ) );
                        else
                            cutPt = ePtA + length * My3DUtil.NormalizeVector2( new Vector2( 1, -1 ) );
                        break;
                    case 1:
                        if( ePt.Y > ePtA.Y )
                            cutPt = ePtA + length * My3DUtil.NormalizeVector2( new Vector2( 1, 1 ) );
                        else
                            cutPt = ePtA + length * My3DUtil.NormalizeVector2( new Vector2( -1, -1 ) );
                        break;
                    // Vertical: keeps A's X and the cursor's Y.
                    case 2:
                        cutPt = new Vector2( ePtA.X, ePt.Y );
                        break;
                    // Horizontal, used for mode 0: keeps the cursor's X and A's Y.
                    default:
                        cutPt = new Vector2( ePt.X, ePtA.Y );
                        break;
                }


                return new ReferenceVector2( cutPt );
            }


		}

        /// <summary>
        /// Step used by Ctrl-constrained dragging. A trimmed value below 1e-8 falls back to 5
        /// degrees, so rounding never divides by zero.
        /// </summary>
        public float StepAngle
        {
            get
            {
                float stepAngle = modelDesigner.mainForm.modellingControlBottomBar.angleSnapValueTrimmed;
                // Guards against a zero step, since FindConstraintCutPoint takes the remainder
                // modulo this value.
                if( Math.Abs( stepAngle ) < 1e-08f )
                    stepAngle = Geometry.DegreeToRadian( 5 );

                return stepAngle;
            }
        }

		Line line
		{
			get { return graphicWindow.line_WD1; }
		}

		/// <summary>
		/// Shift makes OnMouseMove constrain the drag.
		/// </summary>
		bool VHConstrained
		{
			get { return modelDesigner.mainForm.Key_Shift_Down; }
		}

		bool StepConstrained
		{
			get { return modelDesigner.mainForm.Key_Ctrl_Down; }
		}

		/// <summary>
		/// Shift and Ctrl together make OnMouseMove pass useAngleSnapping = false.
		/// FindConstraintCutPoint then uses StepAngle itself as the fixed line angle instead of
		/// rounding to a multiple of it.
		/// </summary>
		bool StepConstrained2
		{
			get { return modelDesigner.mainForm.Key_Shift_Down && modelDesigner.mainForm.Key_Ctrl_Down; }
		}

		public float SlicePlaneSize
		{
			get { return modelDesigner.mainForm.polygonModControl.sliceCtrl.SlicePlaneSize; }
		}

		public override bool SnapToVertex
		{
			get { return modelDesigner.snappingManager.SnapToVertex; }
		}

		public override bool SnapToEdgeMidPoint
		{
			get { return modelDesigner.snappingManager.SnapToEdgeMidPoint; }
		}

		public override bool SnapToEdge
		{
			get { return modelDesigner.snappingManager.SnapToEdge; }
		}

		public override bool SnapToFace
		{
			get { return modelDesigner.snappingManager.SnapToFace; }
		}

		public override bool SnapToPolyCenter
		{
			get { return modelDesigner.snappingManager.SnapToPolyCenter; }
		}

		public override bool SnapToSpline
		{
			get { return modelDesigner.snappingManager.SnapToSpline; }
		}

		public override bool SnapToPlane
		{
			get { return modelDesigner.snappingManager.SnapToPlane; }
		}

		public override bool SnapToGridPoint
		{
			get { return modelDesigner.snappingManager.SnapToGridPoint; }
		}

		public override bool SnapToGridLine
		{
			get { return modelDesigner.snappingManager.SnapToGridLine; }
		}

		public override bool SnapToObject
		{
			get { return modelDesigner.snappingManager.SnapToObject; }
		}

		public override bool SnapToMesh
		{
			get { return modelDesigner.snappingManager.SnapToMesh; }
		}

		/// <summary>
		/// Item selection stays locked while quick-slice mode is on, so dragging draws a cut line
		/// instead of selecting.
		/// </summary>
		public override bool ItemSelectionOpLocked
		{
			get { return inQuickSliceMode; }
		}




        /// <summary>
        /// Finds the components of one character that the plane touches or crosses. Two parallel
        /// lists come back: components[i] pairs with arAffectedPolys[i], the list of polygons hit
        /// in that component. Subdivided components are tested through their base mesh, and
        /// disabled ones are skipped. Filtering requires at least one hit polygon to be unhidden or
        /// selected when the matching flag is set.
        /// </summary>
        public static void GetSliceAffectedItemInfos( CharacterHolder character, Matrix slicePlaneMatrix, bool cutOnUnhiddenPolyOnly, bool cutOnSelectedPolyOnly,
                                                     out ArrayList components, out ArrayList arAffectedPolys )
		{
            components = new ArrayList();
            arAffectedPolys = new ArrayList();


			// check polygon is intersected
			Vector3 vPtA = new Vector3( slicePlaneMatrix.M41, slicePlaneMatrix.M42, slicePlaneMatrix.M43 );
			// The plane's X axis acts as the normal; it is not normalized here, so the dot values
			// below are scaled by its length.
			Vector3 vDir = new Vector3( slicePlaneMatrix.M11, slicePlaneMatrix.M12, slicePlaneMatrix.M13 );

			foreach( Component com in character.components )
			{
				if( !com.Disabled )
				{
					Component material_com = com;
					if( material_com.Subdivided )
						material_com = (Component) material_com.baseMeshComponent;

					// Tolerance band around the plane. Any vertex within this distance marks the
					// polygon as hit, even if it does not straddle the plane.
					float maxDist = 2f * My3DUtil.GetSnapRange( material_com.boundingRadius );

					ArrayList arAffectedPoly = new ArrayList();
                    int unhiddenCount = 0;
                    int selectedCount = 0;
					foreach( Polygon poly in material_com.ar_Polys )
					{
						bool intersected = false;
						// Signed plane-distance range of the vertices. A polygon with values on
						// both sides is split by the plane.
						float maxDot = float.MinValue;
						float minDot = float.MaxValue;
                        foreach( Vertex vertex in poly.GetVertexArray() )
						{
							float dot = Vector3.Dot( vertex.ComputeWorldPosition() - vPtA, vDir );
							// Leaving early on a near vertex means minDot and maxDot may be
							// incomplete, but the polygon is already counted as hit.
							if( Math.Abs( dot ) < maxDist ) // polygon touches the slice plane.
							{
								intersected = true;
								break;
							}
							else
							{
								if( dot > maxDot )
									maxDot = dot;
								if( dot < minDot )
									minDot = dot;

							}
						}
						// For example, vertex distances of -3 and 5 with a band of 1 give minDot =
						// -3 and maxDot = 5, so the polygon is hit.
						if( minDot < 0 && maxDot > 0 ) // polygon is separated by slice plane.
						{
							intersected = true;
						}

						if( intersected )
						{
                            if( !poly.hidden )
                                unhiddenCount++;

                            if( poly.selected )
                                selectedCount++;

							arAffectedPoly.Add( poly );
						}
					}

					if( arAffectedPoly.Count > 0 )
					{
                        // The component is kept when no filter is set, or when an active filter
                        // has at least one matching hit polygon. With both filters set, either one
                        // is enough.
                        if( (!cutOnUnhiddenPolyOnly && !cutOnSelectedPolyOnly) || 
                            ((unhiddenCount > 0) && cutOnUnhiddenPolyOnly) ||
                            ((selectedCount > 0) && cutOnSelectedPolyOnly) )
                        {
                            components.Add( material_com );
                            // In symmetry mode, a component with a symmetry axis records all of
                            // its polygons, since the cut may change both mirrored halves.
                            if( character.modelDesigner.IsSymmetryFlagOn && material_com.symmetryAxis > -1 )
                            {
                                arAffectedPoly.Clear( );
                                foreach( Polygon poly in material_com.ar_Polys )
                                    arAffectedPoly.Add(poly);
                            }
                            arAffectedPolys.Add( arAffectedPoly );
                        }
                    }
				}
			}
		}




		/// <summary>
		/// Binds the operation to the slice checkbox and panel. It also subscribes to the panel's
		/// slice and reset events and the Slice All and Align to Workplane buttons, so each
		/// instance adds its own handlers.
		/// </summary>
		public SliceOperation( ModelDesigner modelDesigner )
			: base( modelDesigner, modelDesigner.mainForm.polygonModControl.cbxSlice, modelDesigner.mainForm.polygonModControl.sliceCtrl )
		{
			helpKeyString = "Topics\\Modeling\\Polygon Section\\Slice.htm";
			
			gbxSettings = modelDesigner.mainForm.polygonModControl.sliceCtrl.gbxParam;
            constraintObjectSelectionToOneOnAtivated = true;

			// Slice() with no arguments limits the cut to selected polygons, unlike the Slice All
			// button.
			modelDesigner.mainForm.polygonModControl.slice += new PolygonModControl.Slice( Slice );
			modelDesigner.mainForm.polygonModControl.resetSlicePlane += new PolygonModControl.ResetSlicePlane( ResetPlaneMatrix );
			modelDesigner.mainForm.polygonModControl.resetSlicePlaneWorld += new PolygonModControl.ResetSlicePlaneWorld( ResetPlaneMatrixWorld );
			modelDesigner.mainForm.polygonModControl.sliceCtrl.btnSliceAll.Click += new EventHandler( btnSliceAll_Click );

			modelDesigner.mainForm.polygonModControl.sliceCtrl.btnAlignToWorkplane.Click += new EventHandler( btnAlignToWorkplane_Click );
		}

		/// <summary>
		/// Starts with no drag line and outside quick-slice mode before the base setup runs.
		/// </summary>
		public override void Begin()
		{
			slicePtA = null;
			slicePtB = null;

			inQuickSliceMode = false;

			base.Begin();
		}

		public override void Exit()
		{
			snapPt = null;

			base.Exit();
		}

		public override void ClearInnerInfo()
		{
			AbstractGraphicWindow.strTransformationValueDisplay = null;

			base.ClearInnerInfo();
		}

		/// <summary>
		/// Quick-slice mode follows the X key. Entering it raises selectionChanged so the views
		/// refresh.
		/// </summary>
		public override void OnAppFormKeyDown( object sender, System.Windows.Forms.KeyEventArgs e )
		{
			if( inQuickSliceMode != modelDesigner.mainForm.Key_X_Down )
			{
				inQuickSliceMode = modelDesigner.mainForm.Key_X_Down;
                if( inQuickSliceMode )
	                modelDesigner.changeFlags.selectionChanged = true;
			}
			
			base.OnAppFormKeyDown( sender, e );
		}

		/// <summary>
		/// Releasing X ends quick-slice mode and throws away a half-drawn line. A refresh is raised
		/// only if the mode actually changed.
		/// </summary>
		public override void OnAppFormKeyUp( object sender, System.Windows.Forms.KeyEventArgs e )
		{
			bool origMode = inQuickSliceMode;

			inQuickSliceMode = modelDesigner.mainForm.Key_X_Down;
			if( !inQuickSliceMode )
			{
				slicePtA = null;
				slicePtB = null;
			}

			if( inQuickSliceMode != origMode )
                modelDesigner.changeFlags.selectionChanged = true;

			base.OnAppFormKeyUp( sender, e );
		}

		/// <summary>
		/// Drops the drag line and delegates the result to clearing the designer's selection.
		/// </summary>
		public override bool ClearHoldingData()
		{
			slicePtA = null;
			slicePtB = null;

			return modelDesigner.ClearSelection();
		}

		

		/// <summary>
		/// Copies the visible workplane matrix, then rotates its axes. The slice normal becomes the
		/// negated workplane Y axis, and the plane's Y axis becomes the workplane X axis. The Z row
		/// and translation stay as copied, so the plane passes through the workplane origin and
		/// contains the workplane's X and Z axes.
		/// </summary>
		void btnAlignToWorkplane_Click( object sender, EventArgs e )
		{
			if( modelDesigner.characterCurrent != null && graphicWindow.workPlane.visible )
			{
				slicePlaneMatrix = graphicWindow.workPlane.matrix;

				// Row 2 must be written before row 1 is replaced. Both read from the untouched
				// workplane matrix, so the order only matters for clarity.
				slicePlaneMatrix.M21 = graphicWindow.workPlane.matrix.M11;
				slicePlaneMatrix.M22 = graphicWindow.workPlane.matrix.M12;
				slicePlaneMatrix.M23 = graphicWindow.workPlane.matrix.M13;

				slicePlaneMatrix.M11 = -graphicWindow.workPlane.matrix.M21;
				slicePlaneMatrix.M12 = -graphicWindow.workPlane.matrix.M22;
				slicePlaneMatrix.M13 = -graphicWindow.workPlane.matrix.M23;

				modelDesigner.changeFlags.transformChanged = true;

				modelDesigner.graphicWindow.UpdateAllViews();
			}
		}

		/// <summary>
		/// Slices with the stored plane across all polygons. It is ignored while a quick-slice drag
		/// may be in progress.
		/// </summary>
		void btnSliceAll_Click( object sender, EventArgs e )
		{
			if( inQuickSliceMode )
				return;

            Slice( false, modelDesigner.mainForm.polygonModControl.splitMeshAfterSlice, false, false, Vector2.Zero, Vector2.Zero );
		}

		/// <summary>
		/// Handler for the panel's slice event: stored plane, selected polygons only, no
		/// screen-line limit.
		/// </summary>
		void Slice()
		{
			Slice( true , modelDesigner.mainForm.polygonModControl.splitMeshAfterSlice, false, false, Vector2.Zero, Vector2.Zero );
		}

		/// <summary>
		/// Core slice. It collects affected components, creates a temporary undo key over them,
		/// runs SliceObject on every selected editable mesh character, and then confirms, drops or
		/// recovers the undo key. Rendering is blocked during the work and the cursor shows a wait
		/// state. Nothing happens while the UI is blocked or when the current character is not a
		/// mesh object.
		/// </summary>
		void Slice( bool cutOnSelectedPolyOnly, bool splitMeshAfterSlice, bool limitToScrLine, bool checkRetopoBlock, Vector2 scrPtA, Vector2 scrPtB )
		{
			if( modelDesigner.UIProcessBlocked )
				return;

			// The original cursor is put back at the end of the method.
			System.Windows.Forms.Cursor origCursor = modelDesigner.mainForm.Cursor;
			modelDesigner.mainForm.Cursor = Cursors.WaitCursor;

			if( modelDesigner.characterCurrent != null &&
				modelDesigner.characterCurrent.isMeshObject )
			{
				graphicWindow.renderBlocked = true;

				// collecting slice affected item info
				ArrayList arAffectedComponents = new ArrayList( );
                ArrayList arAffectedPolyNumInEachComponentsList = new ArrayList( );
				// For each character, cutOnUnhiddenPolyOnly is the inverse of
				// cutOnSelectedPolyOnly, so exactly one filter is active.
				foreach( CharacterHolder ch in modelDesigner.AllSelectedEditableMeshCharacters )
				{
					ArrayList components, arAffectedPoly;
					// Components and polygon lists are appended in matching order, keeping the two
					// flat lists index-aligned.
					SliceOperation.GetSliceAffectedItemInfos( ch, slicePlaneMatrix, !cutOnSelectedPolyOnly, cutOnSelectedPolyOnly, out components, out arAffectedPoly );
					foreach( Component component in components )
						arAffectedComponents.Add( component );

					foreach( ArrayList tempArAffectedPolys  in arAffectedPoly )
						arAffectedPolyNumInEachComponentsList.Add( tempArAffectedPolys );
				}

				if( arAffectedComponents.Count > 0 )
				{
                    //create undo/redo data
                    ArrayList arCharacterList = new ArrayList();
                    ArrayList arComponentsList = new ArrayList( );
                    ArrayList arPolyListInEachComponentsList = new ArrayList( );
                    int index = 0;

                    // Groups the flat lists into runs of the same character for the undo key.
                    // Entries arrive character by character, so each run is contiguous. For
                    // example, [c1(A), c2(A), c3(B)] gives A with [c1, c2] after index becomes 2,
                    // then B with [c3], and leave ends the loop.
                    while( true )
                    {
                        bool leave = false;

                        CharacterHolder ch = null;
                        ArrayList arCompo = new ArrayList( );
                        ArrayList arPolys = new ArrayList( );

                        // Each pass starts where the previous run stopped and reads the component
                        // and its polygon list at the same index.
                        for( int i = index; i < arAffectedComponents.Count; i++ )
                        {
                            Component com = (Component) arAffectedComponents[ i ];
                            ArrayList arPoly = (ArrayList) arAffectedPolyNumInEachComponentsList[ i ];

                            // The first entry of a run fixes the character; a different character
                            // ends the run.
                            if( i == index )
                                ch = (CharacterHolder) com.characterHolder;
                            else if( ch != (CharacterHolder) com.characterHolder )
                            {
                                index = i;
                                break;
                            }

                            arCompo.Add( com );
                            arPolys.Add( arPoly );

                            // Reaching the last entry ends the outer loop after this run is
                            // stored.
                            if( i == arAffectedComponents.Count - 1 )
                                leave = true;
                        }

                        arCharacterList.Add( ch );
                        arComponentsList.Add( arCompo );
                        arPolyListInEachComponentsList.Add( arPolys );

                        if( leave )
                            break;
                    }

                    // In symmetry mode, the undo key is told not to clear vertex symmetry data.
                    ModelDesigner.UndoRedoManager.UndoRedoFlags undoRedoFlags = new ModelDesigner.UndoRedoManager.UndoRedoFlags();
                    if( modelDesigner.IsSymmetryFlagOn )
                        undoRedoFlags.vertexSymmetryInfoClearingSuppressed = true;

					// The temporary key must exist before any geometry changes, so it can be
					// confirmed, dropped or used to recover afterwards.
					modelDesigner.undoRedoManager.CreateTemperaryPolygonSliceKey( arCharacterList, arComponentsList, arPolyListInEachComponentsList, undoRedoFlags );

                    // Smooth-group data is recorded before the cut and applied to the sliced
                    // characters afterwards, then cleared at the end.
                    foreach( ArrayList arComponent in arComponentsList )
                        BaseComponent.RecordVertexSmoothGroupInfoRecord( arComponent );
                    
                    // slice them

					try
					{
						ArrayList arSliceAppliedCharacters = new ArrayList();
						foreach( CharacterHolder ch in modelDesigner.AllSelectedEditableMeshCharacters )
						{
							// Axis index 0 is unused here because the stored plane matrix is used
							// instead of component space.
							if( SliceOperation.SliceObject( ch, null, modelDesigner.IsSymmetryFlagOn, slicePlaneMatrix, false, 0, // no axis index
								splitMeshAfterSlice, true, cutOnSelectedPolyOnly, false, null, limitToScrLine, checkRetopoBlock, scrPtA, scrPtB ) )
							{
								// Only characters that actually changed get their smooth-group
								// data reapplied.
								foreach( Component com in ch.components )
									BaseComponent.ApplyVertexSmoothGroupInfoRecord( com, modelDesigner.IsSymmetryFlagOn );

								arSliceAppliedCharacters.Add( ch );
							}
						}

						// The undo entry is kept only if at least one character was sliced;
						// otherwise the temporary key is discarded.
						if( arSliceAppliedCharacters.Count > 0 )
						{
							// keep undo/redo data
							modelDesigner.undoRedoManager.ConfirmTemperaryKey();

							modelDesigner.undoRedoManager.RemoveRedundantData();
						}
						else
						{
							modelDesigner.undoRedoManager.UnconfirmTemperaryKey();
						}
					}
					catch( Exception e )
					{
                        if( AbstractGraphicWindow.DebugingStatic )
                            MessageBox.Show( e.ToString( ) );

						// On any exception, the meshes are restored from the temporary key. The
						// message box appears only in debugging builds.
						modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
					}

                    // Clears the recorded smooth-group data for every character that had an undo
                    // run, whether or not it was sliced.
                    foreach( CharacterHolder character in arCharacterList )
                        BaseComponent.ClearVertexSmoothGroupInfoRecord( character.components );
                }

				graphicWindow.renderBlocked = false;

				modelDesigner.changeFlags.selectionChanged = true;
			}

			modelDesigner.mainForm.Cursor = origCursor;
		}

		/// <summary>
		/// Overload without a target component and without the retopology block check.
		/// </summary>
		public static bool SliceObject( CharacterHolder character, bool inSymmetryMode, Matrix sliceMatrix, bool usingComponentSpaceMatrix, int axisIndex,
			bool split, bool cutOnUnhiddenPolyOnly, bool cutOnSelectedPolyOnly, bool meshUpdatesuppressed, ArrayList affectedComponents,
			bool limitToScrLine, Vector2 scrPtA, Vector2 scrPtB )
		{
			return SliceObject( character, null, inSymmetryMode, sliceMatrix, usingComponentSpaceMatrix, axisIndex,
				split, cutOnUnhiddenPolyOnly, cutOnSelectedPolyOnly, meshUpdatesuppressed, affectedComponents, limitToScrLine, false, scrPtA, scrPtB );
		}

        /// <summary>
        /// Slices every enabled, non-empty component of one character, or only targetComponent when
        /// it is given. Subdivided components are cut through their base mesh. Each cut component
        /// gets generalFlag set, its selection resynced and itself deselected, and it is
        /// re-subdivided when it has a subdivision component. Returns true when at least one
        /// component changed.
        /// </summary>
        public static bool SliceObject( CharacterHolder character, Component targetComponent, bool inSymmetryMode, Matrix sliceMatrix, bool usingComponentSpaceMatrix, int axisIndex,
			bool split, bool cutOnUnhiddenPolyOnly, bool cutOnSelectedPolyOnly, bool meshUpdatesuppressed, ArrayList affectedComponents,
			bool limitToScrLine, bool checkRetopoBlock, Vector2 scrPtA, Vector2 scrPtB )
		{
			bool atLeastOneSliceApplied = false;

            // Clears every flag first, so afterwards generalFlag marks exactly the components cut
            // in this call.
            foreach( Component com in character.components )
                com.generalFlag = false;

			character.modelDesigner.graphicWindow.renderBlocked = true;
			for( int i=0; i < character.components.Count; i++ )
			{
				Component com = (Component) character.components[ i ];

				// Empty or disabled components are skipped before the base-mesh lookup.
				if( com.Disabled || com.totalNumPolys == 0 )
					continue;

				// A subdivided component is swapped for its base mesh. The target comparison below
				// is therefore against the base mesh.
				Component material_com = com;
				if( material_com.Subdivided )
					material_com = (Component) material_com.baseMeshComponent;

                if( targetComponent != null && material_com != targetComponent )
                    continue;

                // Matrix, Position, Normal Composition

				Vector3 vPtA, vNormal;

				// In component-space mode, sliceMatrix is replaced by the component's own combined
				// transform, and axisIndex picks the normal row. 0 is X, 1 is Y, and any other
				// value is Z. The plane then passes through the component's origin.
				if( usingComponentSpaceMatrix )
				{
					sliceMatrix = material_com.frame.CombinedTransformationMatrix;
					vPtA = new Vector3( sliceMatrix.M41, sliceMatrix.M42, sliceMatrix.M43 );
					if( axisIndex == 0 )
						vNormal = new Vector3( sliceMatrix.M11, sliceMatrix.M12, sliceMatrix.M13 );
					else if( axisIndex == 1 )
						vNormal = new Vector3( sliceMatrix.M21, sliceMatrix.M22, sliceMatrix.M23 );
					else
						vNormal = new Vector3( sliceMatrix.M31, sliceMatrix.M32, sliceMatrix.M33 );
				}
				else
				{
					vPtA = new Vector3( sliceMatrix.M41, sliceMatrix.M42, sliceMatrix.M43 );
					vNormal = new Vector3( sliceMatrix.M11, sliceMatrix.M12, sliceMatrix.M13 );
				}
				// The normal is normalized before being passed to Util.SliceComponent, whose true
				// result means this component's geometry was cut.
				vNormal = My3DUtil.NormalizeVector3( vNormal );

                // Slice Process controlled with split
                if( Util.SliceComponent( material_com, vPtA, vNormal, inSymmetryMode, cutOnUnhiddenPolyOnly, cutOnSelectedPolyOnly, 
					split, meshUpdatesuppressed, affectedComponents, limitToScrLine, scrPtA, scrPtB,
					 usingComponentSpaceMatrix, axisIndex, checkRetopoBlock ) )
				{
					// Make sure vertex arrays are sync to polygon(face) arrays.
					material_com.TidyUpSubobjectArrays();

					material_com.generalFlag = true;

					// if sliced 3d face is adjacent to existing retopo data, adjust the retopo data shape around the 3d mesh data.
					if( material_com.modelDesigner.sceneExplorerControl.HasRetopoReferenceObject )
					{
						ArrayList arMovedVertices = new ArrayList();

						Matrix worldMatrix = material_com.frame.CombinedTransformationMatrix;
						Matrix invertWorldMatrix = Matrix.Invert( worldMatrix );

						foreach( Vertex v in arMovedVertices )
						{
							Vector3 vPt = v.ComputeWorldPosition();
							Vector3 vNormal2 = Vector3.TransformNormal( v.GetAverageNormal( false ), worldMatrix );
							vNormal2 -= Vector3.Dot( vNormal2, vNormal ) * vNormal;
							vNormal2 = My3DUtil.NormalizeVector3( vNormal2 );

							Vector3 vRetopoInterPt;
							if( material_com.modelDesigner.sceneExplorerControl.GetNonScreenIntersectPoint( vPt, vNormal2, out vRetopoInterPt ) )
							{
								vRetopoInterPt -= Vector3.Dot( vRetopoInterPt - vPtA, vNormal ) * vNormal;
								Vector3 v3Position = Vector3.TransformCoordinate( vRetopoInterPt, invertWorldMatrix );

								material_com.ar_VertexGeometryInfos[ v.vertexIndexInArray ].vPos_XXX = v3Position;
							}
						}

						material_com.UpdateMesh( );
					}

					atLeastOneSliceApplied = true;
					// Syncs selection from the new polygons and deselects the component after the
					// cut.
					material_com.SynclonizeSelectionByPolygons();
					material_com.selected = false;

					// Outside symmetry mode, the component's symmetry data is cleared after the
					// cut.
					if( !inSymmetryMode )
						BaseComponent.ClearSymmetryInfo( material_com );

					// A subdivided display mesh is rebuilt from the cut base mesh at its existing
					// level.
					if( material_com.subdivisionComponent != null )
						Component.SubDivideComponent( material_com, material_com.subdivisionLevel );
				}
            }

			// Runs once per character after all components, then unblocks rendering and requests a
			// selection refresh.
			character.ComputeProfileData();
			character.modelDesigner.graphicWindow.renderBlocked = false;
			character.modelDesigner.changeFlags.selectionChanged = true;

			return atLeastOneSliceApplied;
		}

		/// <summary>
		/// Moves the stored plane to the current character's object matrix, so the plane's normal
		/// is that object's X axis through its origin.
		/// </summary>
		public void ResetPlaneMatrix()
		{
			if( modelDesigner.characterCurrent != null )
			{
				slicePlaneMatrix = modelDesigner.characterCurrent.CharacterObject.ObjectMatrix;

				modelDesigner.changeFlags.transformChanged = true;
				modelDesigner.graphicWindow.UpdateAllViews();
			}
		}

		/// <summary>
		/// Identity puts the plane through the world origin with its normal along world X.
		/// </summary>
		public void ResetPlaneMatrixWorld()
		{
			slicePlaneMatrix = Matrix.Identity;

			modelDesigner.changeFlags.transformChanged = true;
			modelDesigner.graphicWindow.UpdateAllViews();
		}

		/// <summary>
		/// Moves received between Update calls add up here and are applied once per Update. For
		/// example, Move(1,0,0) then Move(0,2,0) leads to a single MoveCore((1,2,0)).
		/// </summary>
		MoveCueInfo moveCueInfo;
		/// <summary>
		/// Applies the pending move, if any, and clears it.
		/// </summary>
		public override void Update()
		{
			MoveCueInfo cueInfo = moveCueInfo;
			if( cueInfo != null )
				MoveCore( cueInfo.vMoved );

			moveCueInfo = null;
		}

		/// <summary>
		/// Adds to the pending move instead of applying it at once; Update does the work.
		/// </summary>
		public void Move( Vector3 vMove )
		{
			MoveCueInfo cueInfo = moveCueInfo;
			if( cueInfo != null )
				cueInfo.vMoved += vMove;
			else
				moveCueInfo = new MoveCueInfo( vMove );
		}

		/// <summary>
		/// Moves the plane's translation by vMove and pushes the result into the transform manager.
		/// If a snap point is found for the transform's current center, the move becomes the offset
		/// from that center to the snap point.
		/// </summary>
		public void MoveCore( Vector3 vMove )
		{
			// The transform's center is its origin mapped through MatTransform; snapping is
			// searched from there.
			Vector3 vCenter = Vector3.TransformCoordinate( Vector3.Zero, modelDesigner.transformManager.MatTransform );
			ReferenceVector3 snapPt = modelDesigner.transformManager.SearchSnapPoint( vCenter );
			if( snapPt != null )
				vMove = snapPt.v - vCenter;

			// Only the translation row changes, so the plane's orientation is kept.
			Vector3 vPosition = new Vector3( slicePlaneMatrix.M41, slicePlaneMatrix.M42, slicePlaneMatrix.M43 );

			slicePlaneMatrix.M41 = vPosition.X + vMove.X;
			slicePlaneMatrix.M42 = vPosition.Y + vMove.Y;
			slicePlaneMatrix.M43 = vPosition.Z + vMove.Z;
			modelDesigner.transformManager.MatTransform = slicePlaneMatrix;
		}

		/// <summary>
		/// Rotates the plane by spinAngle about the X, Y or Z axis of transformMatrix's frame. Any
		/// other spinAxis uses X. The plane is moved into that frame, rotated, and moved back.
		/// </summary>
		public void Rotate( Matrix transformMatrix, int spinAxis, float spinAngle )
		{
            Vector3 vRotation = new Vector3(1.0f, 0, 0);
            switch( spinAxis )
            {
                case 0: vRotation = new Vector3( 1.0f, 0, 0 ); break;
                case 1: vRotation = new Vector3( 0, 1.0f, 0 ); break;
                case 2: vRotation = new Vector3( 0, 0, 1.0f ); break;
            }

			// The order of the products gives a rotation about transformMatrix's own origin and
			// axes, not about the world axes.
			Matrix matSlicePlane = slicePlaneMatrix * Matrix.Invert( transformMatrix ) * Matrix.RotationAxis( vRotation, spinAngle ) * transformMatrix;
			
			matSlicePlane.M44 = 1f;

			// When the plane sits exactly at the pivot, its translation is copied back from the
			// pivot, so the rotation cannot move it.
			if( slicePlaneMatrix.M41 == transformMatrix.M41 && slicePlaneMatrix.M42 == transformMatrix.M42 && slicePlaneMatrix.M43 == transformMatrix.M43 )
			{
				matSlicePlane.M41 = transformMatrix.M41;
				matSlicePlane.M42 = transformMatrix.M42;
				matSlicePlane.M43 = transformMatrix.M43;
			}

			slicePlaneMatrix = matSlicePlane;
			// The plane matrix is regulated after every rotation or alignment.
			slicePlaneMatrix = My3DUtil.RegulateMatrix( slicePlaneMatrix );
		}

		/// <summary>
		/// Replaces the plane with the given matrix, regulated in the same way as after a rotation.
		/// </summary>
		public void Align( Matrix alignToMatrix )
		{
			slicePlaneMatrix = alignToMatrix;
			slicePlaneMatrix = My3DUtil.RegulateMatrix( slicePlaneMatrix );
		}

		/// <summary>
		/// Public entry for a screen-line cut. In polygon object mode it limits the cut to selected
		/// polygons when any selected, unhidden polygon exists in an enabled component of a
		/// selected character.
		/// </summary>
		public void SliceByScreenLine( bool finitePlane, Vector2 ptA, Vector2 ptB, bool splitMeshAfterSlice )
		{
			bool selectedPolyOnly = false;
			// In other object modes, selectedPolyOnly stays false and the whole mesh can be cut.
			if( modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.polygon )
			{
				foreach( CharacterHolder ch in modelDesigner.AllSelectedEditableMeshCharacters )
				{
					foreach( Component com in ch.components )
					{
						if( com.Disabled )
							continue;

						Component material_com = com;
						if( material_com.Subdivided )
							material_com = (Component) material_com.baseMeshComponent;

						// This break only leaves the polygon loop; the outer checks stop the
						// remaining loops.
						foreach( Polygon poly in material_com.ar_Polys )
							if( !poly.hidden && poly.selected )
							{
								selectedPolyOnly = true;
								break;
							}
					}

					if( selectedPolyOnly )
						break;
				}
			}

			SliceByScreenLine( finitePlane, new Vector2( ptA.X, ptA.Y ), new Vector2( ptB.X, ptB.Y ), selectedPolyOnly, splitMeshAfterSlice );
		}

		/// <summary>
		/// Builds a plane that contains the screen line and the view direction, runs Slice with it,
		/// and restores the stored plane afterwards. finitePlane limits the cut to the dragged
		/// segment. The retopology block check is enabled only when the mesh is not split.
		/// </summary>
		void SliceByScreenLine( bool finitePlane, Vector2 ptA, Vector2 ptB, bool selectedPolyOnly, bool splitMeshAfterSlice )
		{
			Vector3 vEyePt = graphicWindow.selectedPresentTarget.vEyePt;
			Vector3 vEyeLookAtPt = graphicWindow.selectedPresentTarget.vEyeLookAtPt;

			// World-space points under the two screen endpoints. They define the line the plane
			// must contain.
			Vector3 vPtA = graphicWindow.selectedPresentTarget.cursorClerk.GetCursorPtInWorldSpace( ptA.X, ptA.Y );
			Vector3 vPtB = graphicWindow.selectedPresentTarget.cursorClerk.GetCursorPtInWorldSpace( ptB.X, ptB.Y );

			// The normal must be perpendicular to the drag line and to the viewing ray. In
			// orthographic views the ray direction is the same everywhere. In perspective views
			// the plane contains the eye, so the cross product of the two eye-to-point rays is
			// used.
			Vector3 vX;
			if( graphicWindow.selectedPresentTarget.orthographicView )
			{
				vX = Vector3.Cross( vEyeLookAtPt - vEyePt, vPtB - vPtA );
				vX.Normalize();
			}
			else
			{
				vX = Vector3.Cross( vPtA - vEyePt, vPtB - vEyePt );
				vX.Normalize();
			}


			Vector3 vZ;
			// Crosses the normal with whichever of world X or Y is less aligned with it, so the
			// cross product does not vanish. For example, with normal (0.1, 0.9, 0) the X axis is
			// used.
			if( Math.Abs( vX.X ) <= Math.Abs( vX.Y ) )
				vZ = Vector3.Cross( vX, new Vector3( 1, 0, 0 ) );
			else
				vZ = Vector3.Cross( vX, new Vector3( 0, 1, 0 ) );

			vZ.Normalize();

			// Completes a right-handed frame with the normal in row X and two in-plane axes in
			// rows Y and Z.
			Vector3 vY = Vector3.Cross( vZ, vX );

			// The translation is the world point under the first screen endpoint, which lies on
			// the plane.
			Matrix viewDragMat = Matrix.Translation( vPtA );

			viewDragMat.M11 = vX.X;
			viewDragMat.M12 = vX.Y;
			viewDragMat.M13 = vX.Z;

			viewDragMat.M21 = vY.X;
			viewDragMat.M22 = vY.Y;
			viewDragMat.M23 = vY.Z;

			viewDragMat.M31 = vZ.X;
			viewDragMat.M32 = vZ.Y;
			viewDragMat.M33 = vZ.Z;

            // The stored plane is swapped out only for this call and restored after Slice returns
            // normally.
            Matrix prevPlaneMatrix = slicePlaneMatrix;
			slicePlaneMatrix = viewDragMat;
			// The screen points are passed along, so Util.SliceComponent can limit the cut to the
			// segment when finitePlane is true.
			Slice( selectedPolyOnly, splitMeshAfterSlice, finitePlane, !splitMeshAfterSlice, new Vector2( ptA.X, ptA.Y ), new Vector2( ptB.X, ptB.Y ) );
			slicePlaneMatrix = prevPlaneMatrix;
		}

		/// <summary>
		/// Releasing the left button with both endpoints set performs the cut. The panel's Slice
		/// Selected checkbox decides the polygon filter.
		/// </summary>
		public override void OnMouseUp( object sender, System.Windows.Forms.MouseEventArgs e )
		{
			if( e.Button == MouseButtons.Left )
			{
				if( slicePtA != null && slicePtB != null )
				{
					// The cut is limited to the dragged segment only when neither endpoint came
					// from a snap point.
					SliceByScreenLine( !slicePtA.snappingUsed && !slicePtB.snappingUsed, slicePtA.v, slicePtB.v,
						modelDesigner.mainForm.polygonModControl.sliceCtrl.cbxSliceSelected.Checked, modelDesigner.mainForm.polygonModControl.splitMeshAfterSlice );
				}

				slicePtA = null;
				slicePtB = null;
			}

			base.OnMouseUp( sender, e );
		}

		/// <summary>
		/// In quick-slice mode, a left press starts a new line at the cursor, or at the screen
		/// projection of the current snap point.
		/// </summary>
		public override void OnMouseDown( object sender, System.Windows.Forms.MouseEventArgs e )
		{
			if( e.Button == MouseButtons.Left && inQuickSliceMode )
			{
				Vector2 v = new Vector2( e.X, e.Y );
				bool snappingUsed = false;

				// A snapped start point uses the screen position of the snapped world point and
				// remembers that it was snapped.
				if( snapPt != null )
				{
					v = modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt( snapPt.v );
					snappingUsed = true;
				}

				slicePtA = new SlicePoint( new Vector2( v.X, v.Y ), snappingUsed );
			}


			base.OnMouseDown( sender, e );
		}

		/// <summary>
		/// Updates the snap point on every move. During a left-button drag it also either moves the
		/// whole line (Space with an existing line) or sets the second endpoint. A constrained
		/// endpoint also publishes an angle text for the viewport.
		/// </summary>
		public override void OnMouseMove( object sender, System.Windows.Forms.MouseEventArgs e )
		{
			string strAngle = null;
			bool angleChanged = false;
			object backgroundObject;
			
			// The snap point is searched with the designer's current snap toggles, before the
			// button check, so Render can show it even when no button is held.
			snapPt = modelDesigner.GetSnapPoint( false, null, e.X, e.Y,
				SnapToPlane, SnapToGridPoint, SnapToGridLine, SnapToFace, SnapToPolyCenter,
				SnapToEdge, SnapToEdgeMidPoint, SnapToVertex, SnapToSpline, SnapToObject, SnapToMesh, null, out backgroundObject );

			if( e.Button == MouseButtons.Left )
			{
				Vector2 v = new Vector2( e.X, e.Y );
				bool snappingUsed = false;

				if( snapPt != null )
				{
					v = modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt( snapPt.v );
					snappingUsed = true;
				}

				// Nothing changes unless a line has been started with OnMouseDown.
				if( slicePtA != null )
				{
					// Space with a complete line moves both endpoints by the same delta. The delta
					// is the cursor movement since the last move, or, when snapping, the step that
					// puts B on the snapped point.
					if( slicePtB != null && modelDesigner.mainForm.Key_Space_Down )
					{
						Vector2 mousePt = new Vector2( e.X, e.Y );
						float delta_x = mousePt.X - mousePtSave.X;
						float delta_y = mousePt.Y - mousePtSave.Y;
						// With snapping, the line is shifted so B lands exactly on the snapped
						// screen point.
						if( snappingUsed )
						{
							delta_x = v.X - slicePtB.v.X;
							delta_y = v.Y - slicePtB.v.Y;
						}

						// Shift and Ctrl together slide the line along its own direction by
						// projecting the delta onto it. For example, a delta of (3, 4) on a
						// horizontal line moves both points by (3, 0).
						if( modelDesigner.mainForm.Key_Shift_Down && modelDesigner.mainForm.Key_Ctrl_Down )
						{
							Vector2 delta = new Vector2( delta_x, delta_y );
							Vector2 dir = My3DUtil.NormalizeVector2( new Vector2( slicePtB.v.X - slicePtA.v.X, slicePtB.v.Y - slicePtA.v.Y ) );

							Vector2 revisedDelta = Vector2.Dot( delta, dir ) * dir;

							delta_x = revisedDelta.X;
							delta_y = revisedDelta.Y;

							slicePtA.v.X += delta_x;
							slicePtA.v.Y += delta_y;
							slicePtB.v.X += delta_x;
							slicePtB.v.Y += delta_y;
						}
						else if( modelDesigner.mainForm.Key_Shift_Down )
						{
							slicePtA.v.X += delta_x;
							slicePtB.v.X += delta_x;
						}
						else if( modelDesigner.mainForm.Key_Ctrl_Down )
						{
							slicePtA.v.Y += delta_y;
							slicePtB.v.Y += delta_y;
						}
						else
						{
							slicePtA.v.X += delta_x;
							slicePtA.v.Y += delta_y;
							slicePtB.v.X += delta_x;
							slicePtB.v.Y += delta_y;
						}
					}
					else
					{
						// B is set only when the cursor is more than 4 pixels from A on some axis.
						// For example, A at (100,100) and the cursor at (103,102) leaves B null,
						// so tiny drags never cut.
						if( (Math.Abs( v.X - slicePtA.v.X ) > 4) || (Math.Abs( v.Y - slicePtA.v.Y ) > 4) )
						{
							// Shift alone snaps to 45-degree directions. Ctrl rounds to StepAngle.
							// Shift and Ctrl use StepAngle as a fixed angle.
							if( this.VHConstrained || this.StepConstrained )
							{
								ReferenceFloat refAngle = null;
								if( this.StepConstrained )
									refAngle = new ReferenceFloat( modelDesigner.sliceOperation.StepAngle );

								// A null result from the step path clears B instead of keeping a
								// stale endpoint.
								ReferenceVector2 cutPt = FindConstraintCutPoint( v, slicePtA.v, refAngle, !(StepConstrained2), out strAngle );
								angleChanged = true;
								if( cutPt != null )
									slicePtB = new SlicePoint( cutPt.v, snappingUsed );
								else
									slicePtB = null;
							}
							else
								slicePtB = new SlicePoint( new Vector2( v.X, v.Y ), snappingUsed );
						}
						else
							slicePtB = null;
					}

					// Saved for the next Space-drag delta.
					mousePtSave = new System.Drawing.Point( e.X, e.Y );
				}
			}

			base.OnMouseUp( sender, e );

			// Display Angle
			if( angleChanged )
			{
				// Publishes the constrained angle text and clears the display origin.
				AbstractGraphicWindow.strTransformationValueDisplay = strAngle;
				AbstractGraphicWindow.ptTransformationOrigin = null;
			}
		}

		/// <summary>
		/// Draws the current snap point, if any, before the base rendering.
		/// </summary>
		public override void Render()
		{
			if( snapPt != null )
				modelDesigner.RenderSnapPoint( snapPt );

			base.Render();
		}

		/// <summary>
		/// While a line is started, only the drag line is drawn, and only in the selected viewport
		/// once B exists. Outside quick-slice mode, the stored plane is drawn for the current
		/// character.
		/// </summary>
		public override void RenderTwo()
		{
			Device device = graphicWindow.device;

			if( slicePtA != null )
			{
				// The line is drawn in screen coordinates with alpha blending, which is switched
				// off again afterwards.
				if( slicePtB != null && graphicWindow.IsCurrentPresentTargetSelected )
				{
					line.Begin();

					// Red with alpha 150, so the mesh stays visible under the line.
					int color = Color.FromArgb( 150, Color.Red ).ToArgb();

					Vector2[] lineCoor = new Vector2[ 2 ];
					lineCoor[ 0 ] = new Vector2( slicePtA.v.X, slicePtA.v.Y );
					lineCoor[ 1 ] = new Vector2( slicePtB.v.X, slicePtB.v.Y );

					device.SetRenderState( RenderState.AlphaBlendEnable, true );

					device.SetRenderState( RenderState.SourceBlend, Blend.SourceAlpha );
					device.SetRenderState( RenderState.DestinationBlend, Blend.InverseSourceAlpha );

					line.Draw( lineCoor, new Color4( color ) );

					line.End();

					device.SetRenderState( RenderState.AlphaBlendEnable, false );
				}
			}
			else if( !inQuickSliceMode )
			{
				// Plane size comes from the slice panel, scaled by the current character's radius
				// inside RenderSlicePlane.
				if( modelDesigner.characterCurrent != null )
					RenderSlicePlane( modelDesigner.characterCurrent, SlicePlaneSize, slicePlaneMatrix, Color.SaddleBrown );
			}
		
			base.RenderTwo();
		}

		/// <summary>
		/// Draws the symmetry plane of each selected component. It is skipped while a preview is
		/// shown and the hide-on-preview menu item is checked.
		/// </summary>
		public void RenderSymmetryPlane()
		{
			// if preview is enabled, do not render the symmetry plane
			if( modelDesigner.mainForm.mnuHideSymmetryPlaneOnPreview.Checked && modelDesigner.graphicWindow.PreviewInSelectedViewportEnabled )
				return;

			if( modelDesigner.graphicWindow.PreviewEnabledInInactiveViewport && modelDesigner.mainForm.mnuHideSymmetryPlaneOnPreview.Checked  )
				return;

			RenderAxisPlane( -1, Color.Blue, false );
		}

		/// <summary>
		/// Draws an axis plane per enabled, non-empty component of the selected editable and
		/// lattice characters. axis 0, 1 and 2 pick the plane normal to X, Y and Z. A negative axis
		/// uses each component's symmetry axis, falling back to the shortcut axis. With nothing
		/// selected and showWorldPlaneIfNone set, one world plane is drawn.
		/// </summary>
		public void RenderAxisPlane( int axis, Color color, bool showWorldPlaneIfNone )
		{
			ArrayList exSelectedCharacters = modelDesigner.AllSelectedEditableMeshCharacters;
			foreach( CharacterHolder ch in modelDesigner.latticeCharacters )
			{
				if( ch.Selected )
					exSelectedCharacters.Add( ch );
			}

			// With no characters, a world-space plane of size 1.2 is drawn, scaled from the window
			// volume because no character is passed.
			if( exSelectedCharacters.Count == 0 && showWorldPlaneIfNone )
			{
				// RenderSlicePlane draws in the local Y/Z plane, so rotating about Z or Y turns
				// the X normal toward the requested axis.
				Matrix mat = Matrix.Identity;
				if( axis == 1 )
					mat = Matrix.RotationZ( (float) Math.PI / 2 );
				else if( axis == 2 )
					mat = Matrix.RotationY( (float) Math.PI / 2 );

				RenderSlicePlane( null, 1.200f, mat, color );
				
				return;
			}

			foreach( CharacterHolder ch in exSelectedCharacters )
			{
				foreach( Component com in ch.components )
				{
					if( com.Disabled || com.totalNumPolys == 0 )
						continue;

					// A negative axis means per-component: the component's own symmetry axis, or
					// the shortcut axis when it has none. Components still without an axis are
					// skipped.
					int symmetryAxis = axis;
					if( symmetryAxis < 0 )
					{
						symmetryAxis = com.symmetryAxis;
						if( com.symmetryAxis < 0 )
							symmetryAxis = modelDesigner.mainForm.GetShortcutSymmetryAxis();
					}

					if( symmetryAxis > -1 )
					{
						Matrix mat = Matrix.Identity;
						if( symmetryAxis == 1 )
							mat = Matrix.RotationZ( (float) Math.PI / 2 );
						else if( symmetryAxis == 2 )
							mat = Matrix.RotationY( (float) Math.PI / 2 );

						// The axis rotation is applied first, then the component's world
						// transform, so the plane follows the component.
						mat = mat * com.frame.CombinedTransformationMatrix;

						RenderSlicePlane( ch, 1.200f, mat, color );
					}
				}
			}
		}

		/// <summary>
		/// Draws a plane as a translucent quad in the local Y/Z square of planeMatrix, with a cross
		/// through its center and an outline. Cull mode and lighting are restored afterwards, and
		/// alpha blending is left off.
		/// </summary>
		public void RenderSlicePlane( CharacterHolder characterHolder, float planeSize, Matrix planeMatrix, Color planeColor )
		{
			// Size scales with the character's radius, or with the window volume when no character
			// is given.
			float windowScale = 200 * graphicWindow.VolumeScale;
			if( characterHolder != null )
				windowScale = characterHolder.character.objectRadiusStatic;

			Device device = graphicWindow.device;

			Color color = planeColor;

			Vector3 v0 = Vector3.Zero;
			Vector3 v1 = new Vector3( 0, 1, 0 );
			Vector3 v2 = new Vector3( 0, 0, 1 );

			// Cross arms are 31/32 of the half-size. For example, windowScale 10 and planeSize 1
			// give arms of 9.6875 along Z and Y.
			Vector3 p0 = v0 + (windowScale * 31f / 32f) * planeSize * v2;
			Vector3 p1 = v0 + (windowScale * 31f / 32f) * planeSize * v1;
			Vector3 p2 = v0 - (windowScale * 31f / 32f) * planeSize * v2;
			Vector3 p3 = v0 - (windowScale * 31f / 32f) * planeSize * v1;

			// The quad spans plus or minus the full half-size along Y and plus or minus 31/32 of
			// it along Z.
			Vector3 q0 = v0 + windowScale * planeSize * v1 + (windowScale * 31f / 32f) * planeSize * v2;
			Vector3 q1 = v0 + windowScale * planeSize * v1 - (windowScale * 31f / 32f) * planeSize * v2;
			Vector3 q2 = v0 - windowScale * planeSize * v1 + (windowScale * 31f / 32f) * planeSize * v2;
			Vector3 q3 = v0 - windowScale * planeSize * v1 - (windowScale * 31f / 32f) * planeSize * v2;

			Vector3 o0 = Vector3.TransformCoordinate( v0, planeMatrix );
			p0 = Vector3.TransformCoordinate( p0, planeMatrix );
			p1 = Vector3.TransformCoordinate( p1, planeMatrix );
			p2 = Vector3.TransformCoordinate( p2, planeMatrix );
			p3 = Vector3.TransformCoordinate( p3, planeMatrix );

			q0 = Vector3.TransformCoordinate( q0, planeMatrix );
			q1 = Vector3.TransformCoordinate( q1, planeMatrix );
			q3 = Vector3.TransformCoordinate( q3, planeMatrix );
			q2 = Vector3.TransformCoordinate( q2, planeMatrix );

			// Fill alpha 40 against edge alpha 200, so the plane face stays faint while its lines
			// stand out.
			int fill_color = Color.FromArgb( 40, planeColor ).ToArgb();
			CustomVertex.PositionColored[] v = new CustomVertex.PositionColored[ 4 ];

			// The corners are ordered for a triangle strip, (+Y,+Z), (+Y,-Z), (-Y,+Z), (-Y,-Z), so
			// the two triangles cover the rectangle.
			v[ 0 ].Position = q0;
			v[ 0 ].Color = fill_color;

			v[ 1 ].Position = q1;
			v[ 1 ].Color = fill_color;

			v[ 3 ].Position = q3;
			v[ 3 ].Color = fill_color;

			v[ 2 ].Position = q2;
			v[ 2 ].Color = fill_color;

			// Cull mode and lighting are saved so they can be restored after the unlit, two-sided
			// quad is drawn.
			Cull oldCullMode = (Cull) device.GetRenderState( RenderState.CullMode );
			bool origLightingEnabled =  device.GetRenderState( RenderState.Lighting )!=0;

			device.SetRenderState( RenderState.AlphaBlendEnable, true );

			device.SetRenderState( RenderState.SourceBlend, Blend.SourceAlpha );
			device.SetRenderState( RenderState.DestinationBlend, Blend.InverseSourceAlpha );

			// No culling makes the plane visible from both sides; lighting off makes the vertex
			// colors show as given.
			device.SetRenderState( RenderState.CullMode, Cull.None );

			device.SetRenderState( RenderState.Lighting, false );

			device.SetRenderState( RenderState.CullMode, Cull.None );

			device.VertexFormat = CustomVertex.PositionColored.Format;
			device.SetTexture( 0, null );
			// Corners are already in world space, so the world transform is identity.
			device.SetTransform( TransformState.World, Matrix.Identity );
			device.DrawUserPrimitives( PrimitiveType.TriangleStrip, 2, v );

			device.SetRenderState( RenderState.CullMode, oldCullMode );
			device.SetRenderState( RenderState.Lighting, origLightingEnabled );

			// Only the line endpoints are shifted by the view before being drawn as clipped lines;
			// the filled quad uses the unshifted corners.
			p0 = graphicWindow.GetViewShiftedPos( windowScale, p0 );
			p1 = graphicWindow.GetViewShiftedPos( windowScale, p1 );
			p2 = graphicWindow.GetViewShiftedPos( windowScale, p2 );
			p3 = graphicWindow.GetViewShiftedPos( windowScale, p3 );

			q0 = graphicWindow.GetViewShiftedPos( windowScale, q0 );
			q1 = graphicWindow.GetViewShiftedPos( windowScale, q1 );
			q3 = graphicWindow.GetViewShiftedPos( windowScale, q3 );
			q2 = graphicWindow.GetViewShiftedPos( windowScale, q2 );

			// Two cross lines through the center, then the four outline edges in strip-corner
			// order.
			line.Begin();

			int edge_color = Color.FromArgb( 200, color ).ToArgb();

			Character.DrawLineFrom2PointsCliping( line, edge_color, graphicWindow, p0, p2, Matrix.Identity );
			Character.DrawLineFrom2PointsCliping( line, edge_color, graphicWindow, p1, p3, Matrix.Identity );

			Character.DrawLineFrom2PointsCliping( line, edge_color, graphicWindow, q0, q1, Matrix.Identity );
			Character.DrawLineFrom2PointsCliping( line, edge_color, graphicWindow, q1, q3, Matrix.Identity );
			Character.DrawLineFrom2PointsCliping( line, edge_color, graphicWindow, q3, q2, Matrix.Identity );
			Character.DrawLineFrom2PointsCliping( line, edge_color, graphicWindow, q2, q0, Matrix.Identity );

			line.End();

			device.SetRenderState( RenderState.AlphaBlendEnable, false );
		}

		/// <summary>
		/// Pending translation that Move accumulates and Update applies with MoveCore.
		/// </summary>
		class MoveCueInfo
		{
			public Vector3 vMoved;

			public MoveCueInfo( Vector3 vMoved )
			{
				this.vMoved = vMoved;
			}
		}

		/// <summary>
		/// A quick-slice endpoint in screen pixels, plus whether it came from a snap point. A
		/// snapped endpoint makes the cut use the unlimited plane.
		/// </summary>
		class SlicePoint
		{
			public Vector2 v;
			public bool snappingUsed;

			public SlicePoint( Vector2 v, bool snappingUsed )
			{
				this.v = v;
				this.snappingUsed = snappingUsed;
			}
		}
	}
}
