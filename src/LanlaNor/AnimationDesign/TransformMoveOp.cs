/*
 * Lets the user place the transform manipulator by snapping. While no mouse button is held, a
 * mouse move asks the model designer for a snap point using the snapping manager's current
 * toggles, and keeps that point and the object it landed on; Render then draws the point. A click
 * rewrites the manipulator matrix from the kept point: left sets the position, middle copies the
 * orientation from the snapped object's snap matrix, and right does both. An undo key is recorded
 * before the new matrix is applied, and Exit drops the kept point so nothing stale is drawn or
 * applied later.
 */
using System;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
	//---------------------------------------
	// class TransformMoveOp
	// implements an operation to set the manipulator position by snapping

	public class TransformMoveOp : BaseModelingOperation
	{
		/// <summary>
		/// Last snap point found on a buttonless mouse move. It is null when no snap was found or
		/// after Exit, and it drives OperationTargetCaptured, Render and whether a click does
		/// anything.
		/// </summary>
		ReferenceVector3 snapPt;
        /// <summary>
        /// Object the snap landed on, filled by GetSnapPoint's out parameter; OnMouseDown hands it
        /// to GetSnapMatrix to get an orientation.
        /// </summary>
        object snappedObject;
        

		//----------------------------
		// SnapToVertex property 

		public override bool SnapToVertex
		{
			// Each Snap* property forwards the snapping manager's live toggle, so a change there
			// takes effect on the next mouse move without any state kept here.
			get {return modelDesigner.snappingManager.SnapToVertex;}
		}
		
		//----------------------------
		// SnapToEdgeMidPoint property 
		

		public override bool SnapToEdgeMidPoint
		{
			get {return modelDesigner.snappingManager.SnapToEdgeMidPoint;}
		}
		
		//----------------------------
		// SnapToEdge property 

		public override bool SnapToEdge
		{
			get {return modelDesigner.snappingManager.SnapToEdge;}
		}
		
		//----------------------------
		// SnapToFace property 

		public override bool SnapToFace
		{
			get {return modelDesigner.snappingManager.SnapToFace;}
		}
		
		//----------------------------
		// SnapToPolyCenter property 

		public override bool SnapToPolyCenter
		{
			get {return modelDesigner.snappingManager.SnapToPolyCenter;}
		}
		
		//----------------------------
		// SnapToSpline property 

		public override bool SnapToSpline
		{
			get {return modelDesigner.snappingManager.SnapToSpline;}
		}
		
		//----------------------------
		// SnapToPlane property 

		public override bool SnapToPlane
		{
			get {return modelDesigner.snappingManager.SnapToPlane;}
		}
		
		//----------------------------
		// SnapToGridPoint property 

		public override bool SnapToGridPoint
		{
			get {return modelDesigner.snappingManager.SnapToGridPoint;}
		}
		
		//----------------------------
		// SnapToGridLine property 

		public override bool SnapToGridLine
		{
			get {return modelDesigner.snappingManager.SnapToGridLine;}
		}

		//----------------------------
		// SnapToObject property 

		public override bool SnapToObject
		{
			get {return modelDesigner.snappingManager.SnapToObject;}
		}

		//----------------------------
		// SnapToMesh property 

		public override bool SnapToMesh
		{
			get {return modelDesigner.snappingManager.SnapToMesh;}
		}



		//----------------------------
		// OperationTargetCaptured property 
		// return TRUE if the snap point has been created

		public override bool OperationTargetCaptured
		{
			get 
			{
				return snapPt != null;
			}
		}

		//=================================================================
		// ItemClearActionDisabled

		public override bool ItemClearActionDisabled
		{
			get {return true;}
		}



		//-------------------------------------------------------
		// constructor

		public TransformMoveOp(ModelDesigner modelDesigner):base(modelDesigner, modelDesigner.mainForm.modellingControlBottomBar.cbxManualPos, null)
		{
			helpKeyString = "Topics\\Modeling\\Object Manipulation.htm";
			toolName = "Set Manipulator Position";
			itemSelectionOpLocked = true;

			itemTransformOpOnAllTime = true;
		}

		//-----------------------------
		// Begin
		// invoked when you switch into this operation

		public override void Begin()
		{
			modelDesigner.SetMoveManipulator();   
            modelDesigner.transformManager.selectionModeManager.TurnOff();   
            modelDesigner.mainForm.modellingControlBottomBar.rdbManualPos.Checked = true;
            modelDesigner.changeFlags.selectionChanged = true;
			base.Begin();
		}

		//-------------------------------------
		// OpenFloatWindow

		 protected override  void OpenFloatWindow()
		 {
			modelDesigner.visualToolFloatControl.PutOnShow(this, graphicWindow.mainForm);
		 }

		//-------------------------
		// Exit

		public override void Exit()
		{
			modelDesigner.changeFlags.selectionChanged = true;
			modelDesigner.graphicWindow.ResetCursor();
			// Both fields are cleared together so that re-entering the operation starts with no
			// captured target.
			snapPt = null;
            snappedObject = null;

            base.Exit();
		}
	

		//-------------------------------------------------------------------
		// Render with D3D

		public override void Render()
		{
			if (snapPt != null)
			{
				modelDesigner.RenderSnapPoint(snapPt);
			}

			base.Render();
		}





		//-----------------------------------------------
		// OnMouseMove

		public override void OnMouseMove( Object sender, MouseEventArgs e )
		{

			// if no button is down then capture the snap point
			if (e.Button == MouseButtons.None)
			{
				snappedObject = null;
				// The toggles are passed positionally in the order GetSnapPoint takes them. A null
				// result leaves snapPt null, so a following click changes nothing.
				snapPt = modelDesigner.GetSnapPoint(false, null, 
					(float)(e.X),  (float)(e.Y),
					SnapToPlane, SnapToGridPoint, SnapToGridLine, 
					SnapToFace, 
					 SnapToPolyCenter, SnapToEdge,
					SnapToEdgeMidPoint, SnapToVertex, 
					SnapToSpline, SnapToObject, SnapToMesh, null, out snappedObject);
			}
		
			base.OnMouseMove( sender, e);
		}


		//----------------------------------------------
		// OnMouseDown 
		// moves and/or orients the manipulator to the
		// snap point, then calls the base.OnMouseDown

		public override void OnMouseDown(Object sender, MouseEventArgs e)
		{
			// Because && binds tighter than ||, the gizmo-highlight check only holds back left
			// clicks; middle and right clicks proceed even while the gizmo is highlighted.
			if (!modelDesigner.transformManager.gizmoHighlighted && (e.Button == MouseButtons.Left)
				|| (e.Button == MouseButtons.Middle)
				|| (e.Button == MouseButtons.Right))
			{
				if (snapPt != null)
				{
					 // SlimDX Matrix is a struct, so newMat is a copy; the manipulator only
					 // changes when it is assigned back further down.
					 Matrix newMat = modelDesigner.transformManager.MatTransform;

					if ((e.Button == MouseButtons.Left)
						|| (e.Button == MouseButtons.Right))
					{
						// M41–M43 form the translation row in Direct3D's row-vector layout, so
						// left and right clicks move the manipulator origin onto the snap point.
						newMat.M41 = snapPt.v.X;
						newMat.M42 = snapPt.v.Y;
						newMat.M43 = snapPt.v.Z;
					}

					if ((e.Button == MouseButtons.Middle)
						|| (e.Button == MouseButtons.Right))
					{
						// Middle and right clicks copy the first three rows (the axes) from the
						// snapped object's matrix, leaving the translation row as set above. If no
						// snap matrix is found, the orientation is left unchanged; a right click
						// then only moves the manipulator.
						ReferenceMatrix snapMat = CreateBasicObjectOp.GetSnapMatrix(snappedObject);
						if (snapMat != null)
						{
							newMat.M11 = snapMat.matrix.M11;
							newMat.M12 = snapMat.matrix.M12;
							newMat.M13 = snapMat.matrix.M13;
							newMat.M14 = snapMat.matrix.M14;
						
							newMat.M21 = snapMat.matrix.M21;
							newMat.M22 = snapMat.matrix.M22;
							newMat.M23 = snapMat.matrix.M23;
							newMat.M24 = snapMat.matrix.M24;
						
							newMat.M31 = snapMat.matrix.M31;
							newMat.M32 = snapMat.matrix.M32;
							newMat.M33 = snapMat.matrix.M33;
							newMat.M34 = snapMat.matrix.M34;
						}
					}

					// The key is created and confirmed while the manipulator still holds its old
					// transform, before MatTransform is assigned.
					modelDesigner.undoRedoManager.CreateTemperaryManipulatorTransformKey("Snap transform");
					modelDesigner.undoRedoManager.ConfirmTemperaryKey();

					modelDesigner.transformManager.MatTransform = newMat;
					graphicWindow.UpdateAllViews();
				}
			}
			
			// Base handling runs for every click, whether or not a snap was applied.
			base.OnMouseDown(sender, e);
		}





    }
}
