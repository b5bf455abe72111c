/*
 * Runs a soft-selection falloff editor on a WinForms panel: an enable check box, a numeric up-down
 * for the falloff, and a curve the user reshapes with the mouse. The curve starts low at the left
 * and climbs to a peak at the panel's horizontal middle, and its left half is mirrored to the
 * right. It is built from two quadratics that join at a draggable pivot, where both share the
 * slope set by rotating a pair of handles. Control events are passed on to the public delegate
 * fields, and mouse events move the pivot or change the slope. Each redraw recomputes the
 * quadratic coefficients that GetValue uses to turn a normalised distance into a weight; static
 * overloads evaluate the same curve without a panel.
 */
namespace LanlaNor.AnimationDesign {
	using System;
	using System.Windows.Forms;
	using System.Drawing;
	using Microsoft.DirectX.Direct3D;
	using Microsoft.DirectX;

	public class VertexSoftSelectionClerk {
		/// <summary>
		/// Receives the check box state and a focus flag; the SoftSelectionEnabled setter passes
		/// true for the flag in every case.
		/// </summary>
		public delegate void OnEnableCheckBoxChanged(bool controlChecked,bool controlFocused);
		public OnEnableCheckBoxChanged onEnableCheckBoxChanged;

		public delegate void OnFallOutControlValueChanged(float fallOut,bool controlContainsFocus);
		public OnFallOutControlValueChanged onFallOutControlValueChanged;		

		public delegate void OnFallOutControlGotFocus();
		public OnFallOutControlGotFocus onFallOutControlGotFocus;

		/// <summary>
		/// Reports the value, whether it differs from the value saved when focus arrived, and the
		/// focus state; OnNudCtrlValueChanged also raises it with changed set to true.
		/// </summary>
		public delegate void OnFallOutControlLostFocus(float fallOut,bool valueChanged,bool controlContainsFocus);
		public OnFallOutControlLostFocus onFallOutControlLostFocus;

		public delegate void BeforeCurveChanged();
		public BeforeCurveChanged beforeCurveChanged;

		/// <summary>
		/// Raised after a mouse release with whether a drag moved anything, and by SetStyle with
		/// true.
		/// </summary>
		public delegate void AfterCurveChanged(bool curveChanged);
		public AfterCurveChanged aftereCurveChanged;

		/// <summary>
		/// Raised from a redraw only when updateSelection is true and the panel holds mouse
		/// capture.
		/// </summary>
		public delegate void AfterCurveDrawed(bool curveChanged);
		public AfterCurveDrawed afterCurveDrawed;

		Control panel;
		public CheckBox cbxEnable;
		NumericUpDown nudFallOut;
		/// <summary>
		/// Chooses the bitmap clear colour in DrawSoftSelectionPanel.
		/// </summary>
		bool active = false;
		private Color backColor = Color.WhiteSmoke;
		private Color ActiveColor = Color.LightGray;
		private Color InactiveColor = Color.DarkGray;

		/// <summary>
		/// Each frame is composed on bitmap and then copied to this screen surface in one call; the
		/// surface and the bitmap both take the panel size at construction.
		/// </summary>
		Graphics graphics;
		Bitmap bitmap;
		Graphics bitmapGraphics;

		HandlePoint positionPt;
		HandlePoint upperPt;
		HandlePoint lowerPt;

		/// <summary>
		/// Both are fixed from the panel size at construction. leftSidePt is the curve's low end,
		/// two thirds of the way down, and middlePt is its peak, at the horizontal centre and one
		/// third down.
		/// </summary>
		Point leftSidePt;
		Point middlePt;

		/// <summary>
		/// Last mouse position seen by MouseMove; RotateHandle subtracts it to get the movement
		/// since the previous event.
		/// </summary>
		private int mxSave;
		private int mySave;

		/// <summary>
		/// Slope at the pivot in radians, in screen coordinates where y grows downward, so a
		/// negative value rises to the right; RotateHandle keeps it within ±75°.
		/// </summary>
		private float slopeAngle = Microsoft.DirectX.Direct3D.Geometry.DegreeToRadian(-51.0F);
		private float minSlopeAngle = Microsoft.DirectX.Direct3D.Geometry.DegreeToRadian(-75.0F);
		private float maxSlopeAngle = Microsoft.DirectX.Direct3D.Geometry.DegreeToRadian(75.0F);

		/// <summary>
		/// Coefficients of y = s + m·x + n·x² in panel pixels for the piece from leftSidePt to the
		/// pivot; drawCurve rewrites them on every redraw and GetValue reads them.
		/// </summary>
		private float s1;
		private float m1;
		private float n1;

		/// <summary>
		/// Same coefficients for the piece from the pivot to middlePt.
		/// </summary>
		private float s2;
		private float m2;
		private float n2;

		/// <summary>
		/// Distance from the pivot to each handle, Width/10 by integer division; a width of 125
		/// gives 12.
		/// </summary>
		private float handleLength;

		/// <summary>
		/// Set by any drag movement, reported on mouse release, then cleared.
		/// </summary>
		private bool changed;

		NudCtrlPair nudCtrlPair;
		/// <summary>
		/// Value held when the numeric control gained focus, compared against on focus loss.
		/// </summary>
		decimal fallOutValueSave;

		/// <summary>
		/// Snapshot of the near-straight ramp taken in the constructor and restored by SetStyle(0).
		/// </summary>
		Point positionPtInitialValue0;
		Point upperPtInitialValue0;
		Point lowerPtInitialValue0;
		float slopeAngleInitialValue0;

		/// <summary>
		/// Snapshot of the second preset, restored by SetStyle(1).
		/// </summary>
		Point positionPtInitialValue1;
		Point upperPtInitialValue1;
		Point lowerPtInitialValue1;
		float slopeAngleInitialValue1;

		/// <summary>
		/// Coefficient cache for GetDefaultValue, filled on its first call and shared by all
		/// instances.
		/// </summary>
		static DefaultCurveData defaultCurveDataStatic;
		private class DefaultCurveData {
			public float s1;
			public float m1;
			public float n1;
			public float s2;
			public float m2;
			public float n2;
		}

		public bool SoftSelectionEnabled {
			get {
				return this.cbxEnable.Checked;
			}
			set {
				this.cbxEnable.Checked = value;
				if(this.onEnableCheckBoxChanged != null) {
					this.onEnableCheckBoxChanged(this.cbxEnable.Checked,true);
				}
			}
		}

		public float FallOut {
			get {
				this.nudFallOut.Value = this.nudFallOut.Value;
				return (float)this.nudFallOut.Value;
			}
		}

		public VertexSoftSelectionClerk(Control panel,CheckBox cbxEnable,NumericUpDown nudFallOut,Control fallOutCtrlParent,Control fallOutCtrlChild) {
			this.panel = panel;
			this.cbxEnable = cbxEnable;

			this.nudFallOut = nudFallOut;
			this.nudCtrlPair = new NudCtrlPair(this.nudFallOut,fallOutCtrlParent,fallOutCtrlChild,1,false);
			this.nudCtrlPair.onValueChanged += OnNudCtrlValueChanged;

			// The bitmap and both Graphics objects keep the panel's size at this moment.
			this.graphics = this.panel.CreateGraphics();
			this.bitmap = new Bitmap(this.panel.Width,this.panel.Height);
			this.bitmapGraphics = Graphics.FromImage(this.bitmap);			

			this.positionPt = new HandlePoint(Color.Blue);
			this.upperPt = new HandlePoint(Color.Green);
			this.lowerPt = new HandlePoint(Color.Green);

			this.handleLength = this.panel.Width / 10;

			// A width of 120 and a height of 90 give leftSidePt (8,60) and middlePt (59,30).
			leftSidePt = new Point((int)((float)this.panel.Width / 15.0F + 0.5F),(int)((float)this.panel.Height * 2.0F / 3.0F + 0.5F));
			middlePt = new Point(this.panel.Width / 2 - 1,(int)((float)this.panel.Height * 1.0F / 3.0F + 0.5F));

			// When the pivot sits near the midpoint and the slope matches the line between the end
			// points, both quadratics get n close to 0, so style 0 is close to a straight ramp.
			positionPt.Position = new Point((int)(0.5F * (leftSidePt.X + middlePt.X) + 0.5F),(int)(0.5F * (leftSidePt.Y + middlePt.Y) + 0.5F));

			// The angle is negative because screen y falls as the curve rises toward middlePt.
			this.slopeAngle = -(float)Math.Atan((float)Math.Abs(middlePt.Y - leftSidePt.Y) / (float)Math.Abs(middlePt.X - leftSidePt.X));

			this.ExtractParameters(out this.positionPtInitialValue0,out this.upperPtInitialValue0,out this.lowerPtInitialValue0,out this.slopeAngleInitialValue0);

			// Second preset: pivot at a quarter of the width and half the height, slope −51°.
			// These are the last values written, so they are also the curve the panel starts with.
			positionPt.Position = new Point((int)((float)this.panel.Width * 1.0F / 4.0F + 0.5F),(int)((float)this.panel.Height * 1.0F / 2.0F + 0.5F));
			this.slopeAngle = Microsoft.DirectX.Direct3D.Geometry.DegreeToRadian(-51.0F);
			this.ExtractParameters(out this.positionPtInitialValue1,out this.upperPtInitialValue1,out this.lowerPtInitialValue1,out this.slopeAngleInitialValue1);

			this.cbxEnable.CheckedChanged += new System.EventHandler(OnSoftSelectionEnableCbx_CheckedChanged);
			this.nudFallOut.ValueChanged += new System.EventHandler(OnFallOutValue_Changed);
			this.nudFallOut.GotFocus += new System.EventHandler(OnFallOutValue_GotFocus);
			this.nudFallOut.LostFocus += new System.EventHandler(OnFallOutValue_LostFocus);
			this.panel.MouseDown += new System.Windows.Forms.MouseEventHandler(panel_MouseDown);
			this.panel.MouseMove+=new System.Windows.Forms.MouseEventHandler(panel_MouseMove);
			this.panel.MouseUp+=new System.Windows.Forms.MouseEventHandler(panel_MouseUp);
			this.panel.Paint+=new System.Windows.Forms.PaintEventHandler(OnPanel_Paint);

			// Draws the first frame and enables the controls that share the check box's parent.
			this.SetInactive();

			// A second MouseUp handler that runs in addition to panel_MouseUp.
			this.panel.MouseUp += new System.Windows.Forms.MouseEventHandler(panel_MouseUpT);
		}

		/// <summary>
		/// Restores snapshot 0 or 1, redraws and reports a change; any other style number does
		/// nothing. The stored handle points are replaced on the redraw, because handles are always
		/// recomputed from the pivot and the slope.
		/// </summary>
		public void SetStyle(int style) {
			if(style == 0) {
				this.ApplyParameters(this.positionPtInitialValue0,this.upperPtInitialValue0,this.lowerPtInitialValue0,this.slopeAngleInitialValue0);
				if(this.aftereCurveChanged != null) {
					this.aftereCurveChanged(true);
				}
			}
			else if(style == 1) {
				this.ApplyParameters(this.positionPtInitialValue1,this.upperPtInitialValue1,this.lowerPtInitialValue1,this.slopeAngleInitialValue1);
				if(this.aftereCurveChanged != null) {
					this.aftereCurveChanged(true);
				}
			}
		}

		/// <summary>
		/// A middle-button release shows the end points, the pivot and the slope in degrees in a
		/// message box.
		/// </summary>
		private void panel_MouseUpT(object sender,System.Windows.Forms.MouseEventArgs e) {
			if(e.Button == MouseButtons.Middle) {
				string infoT = this.leftSidePt.ToString() + "\r\r";
				infoT += this.middlePt.ToString() + "\r\r";
				infoT += this.positionPt.Position.ToString() + "\r\r";
				infoT += Microsoft.DirectX.Direct3D.Geometry.RadianToDegree(this.slopeAngle).ToString();

				MessageBox.Show(infoT);
			}
		}

		/// <summary>
		/// Gives the four values that fully define the curve; handle positions follow from the
		/// pivot and the slope.
		/// </summary>
		public void RetrievCurveStructInfo(out Point leftSidePt,out Point middlePt,out Point pivotPt,out float slopeAngle) {
			leftSidePt = this.leftSidePt;
			middlePt = this.middlePt;
			pivotPt = positionPt.Position;
			slopeAngle = this.slopeAngle;
		}

		/// <summary>
		/// Reports the new value with the focus flag false, whatever the control's focus.
		/// </summary>
		public void AdjustFallOut(float increament) {
			this.nudCtrlPair.AdjustValue(increament);
			this.onFallOutControlValueChanged((float)this.nudFallOut.Value,false);
		}

		public void ExtractParameters(out Point positionPt,out Point upperPt,out Point lowerPt,out float slopeAngle) {
			positionPt = this.positionPt.Position;
			upperPt = this.upperPt.Position;
			lowerPt = this.lowerPt.Position;
			slopeAngle = this.slopeAngle;
		}

		/// <summary>
		/// The upper and lower points are overwritten by the redraw, which derives them from the
		/// pivot and the slope, so only positionPt and slopeAngle last.
		/// </summary>
		public void ApplyParameters(Point positionPt,Point upperPt,Point lowerPt,float slopeAngle) {
			this.positionPt.Position = positionPt;
			this.upperPt.Position = upperPt;
			this.lowerPt.Position = lowerPt;
			this.slopeAngle = slopeAngle;

			DrawSoftSelectionPanel(true);
		}

		/// <summary>
		/// Enables every control under the check box's parent, which includes the check box itself.
		/// </summary>
		public void SetActive() {
			this.active = true;
			this.backColor = Color.WhiteSmoke;
			DrawSoftSelectionPanel(true);

			foreach(Control ctrl in this.cbxEnable.Parent.Controls) {
				ctrl.Enabled = true;
			}
		}

		/// <summary>
		/// Runs the same steps as SetActive.
		/// </summary>
		public void SetInactive() {
			this.SetActive();
		}

		private void OnSoftSelectionEnableCbx_CheckedChanged(object sender,System.EventArgs e) {
			if(this.onEnableCheckBoxChanged != null) {
				this.onEnableCheckBoxChanged(this.cbxEnable.Checked,this.cbxEnable.ContainsFocus);
			}
		}

		private void OnFallOutValue_Changed(object sender,System.EventArgs e) {
			if(this.onFallOutControlValueChanged != null) {
				nudFallOut.Value = nudFallOut.Value;
				this.onFallOutControlValueChanged((float)this.nudFallOut.Value,this.nudFallOut.ContainsFocus);
			}
		}

		private void OnFallOutValue_GotFocus(object sender,System.EventArgs e) {
			this.fallOutValueSave = this.nudFallOut.Value;
			if(this.onFallOutControlGotFocus != null) {
				this.onFallOutControlGotFocus();
			}
		}

		/// <summary>
		/// valueChanged compares against the value saved in OnFallOutValue_GotFocus, so it tells
		/// whether that focus session changed anything.
		/// </summary>
		private void OnFallOutValue_LostFocus(object sender,System.EventArgs e) {
			nudFallOut.Value = this.nudFallOut.Value;
			if(this.onFallOutControlLostFocus != null) {
				this.onFallOutControlLostFocus((float)this.nudFallOut.Value,this.nudFallOut.Value != this.fallOutValueSave,this.nudFallOut.ContainsFocus);
			}
		}

		/// <summary>
		/// Changes that arrive through NudCtrlPair are reported as a finished edit: changed is true
		/// and focus is false.
		/// </summary>
		private void OnNudCtrlValueChanged() {
			if(this.onFallOutControlLostFocus != null) {
				this.onFallOutControlLostFocus((float)this.nudFallOut.Value,true,false);
			}
		}

		/// <summary>
		/// Each handle captures only if the press lands in its hit box. Several can capture when
		/// boxes overlap, and MouseMove then favours the pivot, then upperPt.
		/// </summary>
		private void panel_MouseDown(object sender,MouseEventArgs e) {
			this.panel.Focus();

			if(this.beforeCurveChanged != null) {
				this.beforeCurveChanged();
			}

			this.positionPt.SetCapturedStatus(e.X,e.Y);
			this.upperPt.SetCapturedStatus(e.X,e.Y);
			this.lowerPt.SetCapturedStatus(e.X,e.Y);
		}

		private void panel_MouseMove(object sender,System.Windows.Forms.MouseEventArgs e) {
			if(this.positionPt.Captured || this.upperPt.Captured || this.lowerPt.Captured) {
				this.changed = true;
			}
			if(this.positionPt.Captured) {
				Point newPt = new Point(e.X,e.Y);

				// Keeping the pivot strictly between leftSidePt.X and middlePt.X gives each piece
				// at least two sample points. It also keeps the GetMathSolution denominator,
				// −(X1−X2)², nonzero.
				if(newPt.X < leftSidePt.X + 1) {
					newPt.X = leftSidePt.X + 1;
				}
				if(newPt.X > middlePt.X - 1) {
					newPt.X = middlePt.X - 1;
				}
				if(newPt.Y > this.panel.Height - 3) {
					newPt.Y = this.panel.Height - 3;
				}
				if(newPt.Y < 1) {
					newPt.Y = 1;
				}

				this.positionPt.Position = newPt;

			}
			else if(this.upperPt.Captured) {
				this.RotateHandle(e,this.upperPt);
			}
			else if(this.lowerPt.Captured) {
				this.RotateHandle(e,this.lowerPt);
			}

			// With no button held, handles under the cursor are highlighted.
			if(e.Button == MouseButtons.None) {
				this.positionPt.SetColor(e.X,e.Y);
				this.upperPt.SetColor(e.X,e.Y);
				this.lowerPt.SetColor(e.X,e.Y);
			}

			// Passes false, so afterCurveDrawed is not raised while dragging; the full update
			// happens on release.
			this.DrawSoftSelectionPanel(false);

			// Saved after the move is handled, so the next RotateHandle sees only the latest step.
			this.mxSave = e.X;
			this.mySave = e.Y;
		}

		/// <summary>
		/// Turns the mouse movement into a change of slopeAngle by treating the dragged handle as a
		/// lever around the pivot.
		/// </summary>
		private void RotateHandle(MouseEventArgs e,HandlePoint hPt) {
			Vector3 mouseMovement = new Vector3(e.X - this.mxSave,e.Y - this.mySave,0);
			Vector3 normalizedMouseMovement = mouseMovement;
			normalizedMouseMovement.Normalize();

			Vector3 handleDirection = new Vector3(hPt.Position.X - this.positionPt.Position.X,hPt.Position.Y - this.positionPt.Position.Y,0);
			float posAndHandleDistance = handleDirection.Length();
			handleDirection.Normalize();

			// Removes the part of the movement along the handle and keeps the perpendicular part
			// that turns it.
			Vector3 handleDireRelMouse = mouseMovement - Vector3.Dot(mouseMovement,handleDirection) * (handleDirection);

			// Movement exactly along the handle, or no movement at all, leaves the angle
			// unchanged.
			if(handleDireRelMouse != Vector3.Empty) {
				Vector3 revolveAxis = Vector3.Cross(handleDirection,handleDireRelMouse);

				// Arc length over radius: a 3-pixel sideways move on a handle 12 pixels out turns
				// it by 0.25 rad, about 14°. The sign of the cross product's z gives the
				// direction, so whichever handle is dragged follows the mouse.
				float deltaslopeAngle = Math.Sign(revolveAxis.Z) * handleDireRelMouse.Length() / posAndHandleDistance;

				this.slopeAngle += deltaslopeAngle;
				if(this.slopeAngle > this.maxSlopeAngle) {
					this.slopeAngle = this.maxSlopeAngle;
				}
				if(this.slopeAngle < this.minSlopeAngle) {
					this.slopeAngle = this.minSlopeAngle;
				}
			}
		}

		/// <summary>
		/// Releases every handle, redraws with updateSelection when something moved, and reports
		/// before clearing changed.
		/// </summary>
		private void panel_MouseUp(object sender,MouseEventArgs e) {
			this.positionPt.SetUnCaptured();
			this.upperPt.SetUnCaptured();
			this.lowerPt.SetUnCaptured();

			if(this.changed) {
				this.DrawSoftSelectionPanel(true);
			}

			if(this.aftereCurveChanged != null) {
				this.aftereCurveChanged(this.changed);
			}

			this.changed = false;
		}

		private void OnPanel_Paint(object sender,System.Windows.Forms.PaintEventArgs e) {
			DrawSoftSelectionPanel(true);
		}

		/// <summary>
		/// Places upperPt and lowerPt on opposite sides of the pivot, handleLength away along
		/// slopeAngle; an angle of 0 with length 12 gives the pivot ± (12,0).
		/// </summary>
		private void SetHandlePointsPosition() {
			this.upperPt.Position = new Point(this.positionPt.Position.X + (int)((float)Math.Cos(this.slopeAngle) * this.handleLength + 0.5F),this.positionPt.Position.Y + (int)((float)Math.Sin(this.slopeAngle) * this.handleLength + 0.5F));
			this.lowerPt.Position = new Point(this.positionPt.Position.X - (int)((float)Math.Cos(this.slopeAngle) * this.handleLength + 0.5F),this.positionPt.Position.Y - (int)((float)Math.Sin(this.slopeAngle) * this.handleLength + 0.5F));
		}

		/// <summary>
		/// The curve is drawn first because drawCurve refreshes s1..n2 for GetValue. The handles
		/// come after, since they are rebuilt from the pivot and the slope rather than kept.
		/// </summary>
		private void DrawSoftSelectionPanel(bool updateSelection) {
			try {
				this.bitmapGraphics.Clear(this.active ? ActiveColor : InactiveColor);
				this.drawCurve();

				this.SetHandlePointsPosition();

				this.positionPt.Draw(this.bitmapGraphics);
				this.lowerPt.Draw(this.bitmapGraphics);
				this.upperPt.Draw(this.bitmapGraphics);

				using(SolidBrush brushT = new SolidBrush(Color.Green))
				using(Pen penT = new Pen(brushT,1.0F)) {
					this.bitmapGraphics.DrawLine(penT,this.upperPt.Position,this.lowerPt.Position);
				}

				this.graphics.DrawImageUnscaled(this.bitmap,0,0);

				if(panel.Capture) {
					if(updateSelection) {
						if(this.afterCurveDrawed != null) {
							this.afterCurveDrawed(this.changed);
						}
					}
				}

			}
			catch(System.Exception exce) {
				// Errors are shown only when the global debugging flag is set; otherwise the frame
				// is silently dropped.
				if(LanlaNor.AbstractGraphicWindow.DebugingStatic) {
				MessageBox.Show(exce.ToString());
				}
			}
		}

		/// <summary>
		/// Draws flat lines from the left edge to leftSidePt and their mirror at the right, then
		/// the two quadratic pieces. Both pieces are solved with slope tan(slopeAngle) at the
		/// pivot, so they join smoothly.
		/// </summary>
		private void drawCurve() {
			Point[] lastLineToLeft = new Point[2];
			Point[] lastLineToRight = new Point[2];

			lastLineToLeft[0] = new Point(0,leftSidePt.Y);
			lastLineToLeft[1] = leftSidePt;
			// Reflection about x = middlePt.X: x' = 2·middlePt.X − x.
			lastLineToRight[0] = new Point(2 * middlePt.X - lastLineToLeft[0].X,lastLineToLeft[0].Y);
			lastLineToRight[1] = new Point(2 * middlePt.X - lastLineToLeft[1].X,lastLineToLeft[1].Y);

			this.bitmapGraphics.DrawLines(new Pen(new SolidBrush(Color.Green),1.0F),lastLineToLeft);
			this.bitmapGraphics.DrawLines(new Pen(new SolidBrush(Color.Green),1.0F),lastLineToRight);

			this.ConstructcurvePointsAndDrawIt(leftSidePt,positionPt.Position,false,out this.s1,out this.m1,out this.n1);
			this.ConstructcurvePointsAndDrawIt(positionPt.Position,middlePt,true,out this.s2,out this.m2,out this.n2);
		}

		/// <summary>
		/// Static form of the coefficient step, for callers that have no panel. isFirstPtTangentPt
		/// chooses which end takes the slope, and both callers pass the pivot as that end.
		/// </summary>
		public static void ComputeCurveInfo(Point firstPt,Point secondPt,bool isFirstPtTangentPt,float slopeAngle,out float s,out float m,out float n) {
			Point initialPt;
			Point terminalPt;

			if(isFirstPtTangentPt) {
				initialPt = firstPt;
				terminalPt = secondPt;
			}
			else {
				initialPt = secondPt;
				terminalPt = firstPt;
			}

			GetMathSolution(terminalPt,initialPt,(float)Math.Tan(slopeAngle),out m,out n,out s);
		}

		private void ConstructcurvePointsAndDrawIt(Point firstPt,Point secondPt,bool isFirstPtTangentPt,out float s,out float m,out float n) {
			Point initialPt;
			Point terminalPt;

			if(isFirstPtTangentPt) {
				initialPt = firstPt;
				terminalPt = secondPt;
			}
			else {
				initialPt = secondPt;
				terminalPt = firstPt;
			}

			GetMathSolution(terminalPt,initialPt,(float)Math.Tan(slopeAngle),out m,out n,out s);

			// One sample per integer x from firstPt.X to secondPt.X inclusive, so this needs
			// firstPt.X < secondPt.X; the pivot clamp ensures that for both calls.
			Point[] interPts = new Point[secondPt.X - firstPt.X + 1];
			Point[] interImagePts = new Point[interPts.Length];

			for(int i = 0; i < interPts.Length; i++) {
				int xT = i + firstPt.X;

				// Rounds y to the nearest pixel; each point also gets a mirror point for the right
				// half.
				interPts[i] = new Point(xT,(int)(s + m * xT + n * xT * xT + 0.5F));
				interImagePts[i] = new Point(2 * middlePt.X - interPts[i].X,interPts[i].Y);
			}

			using(SolidBrush brushT = new SolidBrush(Color.Black))
			using(Pen penT = new Pen(brushT,1.0F)) {
				this.bitmapGraphics.DrawLines(penT,interPts);
				this.bitmapGraphics.DrawLines(penT,interImagePts);
			}
		}

		/// <summary>
		/// Solves y = s + m·x + n·x² through startPt and endPt with slope tangent at endPt. The
		/// slope gives m = tangent − 2·X2·n, and n then comes from the difference of the two point
		/// equations. The denominator reduces to −(X1−X2)², so the two x values must differ; points
		/// on a line of slope tangent give n = 0.
		/// </summary>
		private static void GetMathSolution(Point startPt,Point endPt,float tangent,out float m,out float n,out float s) {
			float Y1 = startPt.Y;
			float X1 = startPt.X;

			float Y2 = endPt.Y;
			float X2 = endPt.X;

			float delX = X1 - X2;
			float delXSq = X1 * X1 - X2 * X2;
			float delY = Y1 - Y2;

			float tanValue = tangent;

			n = (delX * tanValue - delY) / (2 * X2 * delX - delXSq);
			m = tanValue - 2 * X2 * n;
			s = Y1 - m * X1 - n * X1 * X1;
		}

		/// <summary>
		/// nutralPos is scaled to the span middlePt.X − leftSidePt.X and measured leftward from the
		/// peak. The matching piece gives y, which becomes the height above leftSidePt as a
		/// fraction of the peak height: 0 gives 1, and 1 or more gives 0. With (8,60), (59,30) and
		/// a straight ramp, 0.25 gives x 46.25, y 37.5 and weight 0.75.
		/// </summary>
		public float GetValue(float nutralPos) {
			nutralPos *= middlePt.X - leftSidePt.X;
			float valueT = 0.0F;

			if(nutralPos > middlePt.X - leftSidePt.X) {
				valueT = 0.0F;
			}
			else {
				// An x left of the pivot uses the left piece; otherwise the pivot-to-peak piece
				// applies.
				if(nutralPos > middlePt.X - positionPt.Position.X) {
					float xT = middlePt.X - nutralPos;
					valueT = s1 + m1 * xT + n1 * xT * xT;
				}
				else {
					float xT = middlePt.X - nutralPos;
					valueT = s2 + m2 * xT + n2 * xT * xT;
				}
			}

			valueT = leftSidePt.Y - valueT;
			return valueT / (leftSidePt.Y - middlePt.Y);
		}

		/// <summary>
		/// Same evaluation over a fixed geometry, with coefficients solved once and cached, so it
		/// needs no instance or panel.
		/// </summary>
		public static float GetDefaultValue(float nutralPos) {
			float s1;
			float m1;
			float n1;
			float s2;
			float m2;
			float n2;

			Point leftSidePt = new Point(7,70);
			Point middlePt = new Point(55,35);
			Point positionPt = new Point(32,61);
			float slopeAngle = -0.6060831F;

			if(defaultCurveDataStatic == null) {
				ComputeCurveInfo(leftSidePt,positionPt,false,slopeAngle,out s1,out m1,out n1);
				ComputeCurveInfo(positionPt,middlePt,true,slopeAngle,out s2,out m2,out n2);

				defaultCurveDataStatic = new DefaultCurveData();
				defaultCurveDataStatic.s1 = s1;
				defaultCurveDataStatic.s2 = s2;
				defaultCurveDataStatic.m1 = m1;
				defaultCurveDataStatic.m2 = m2;
				defaultCurveDataStatic.n1 = n1;
				defaultCurveDataStatic.n2 = n2;
			}
			else {
				s1 = defaultCurveDataStatic.s1;
				s2 = defaultCurveDataStatic.s2;
				m1 = defaultCurveDataStatic.m1;
				m2 = defaultCurveDataStatic.m2;
				n1 = defaultCurveDataStatic.n1;
				n2 = defaultCurveDataStatic.n2;
			}

			nutralPos *= middlePt.X - leftSidePt.X;
			float valueT = 0.0F;

			if(nutralPos > middlePt.X - leftSidePt.X) {
				valueT = 0.0F;
			}
			else {
				if(nutralPos > middlePt.X - positionPt.X) {
					float xT = middlePt.X - nutralPos;
					valueT = s1 + m1 * xT + n1 * xT * xT;
				}
				else {
					float xT = middlePt.X - nutralPos;
					valueT = s2 + m2 * xT + n2 * xT * xT;
				}
			}


			valueT = leftSidePt.Y - valueT;

			return valueT / (leftSidePt.Y - middlePt.Y);
		}

		/// <summary>
		/// Same evaluation for a given geometry. Inputs outside 0..1 become weights 0 or 1, and the
		/// coefficients are solved again on every call.
		/// </summary>
		private static float GetValue(float nutralPos,Point leftSidePt,Point middlePt,Point positionPt,float slopeAngle) {
			if(nutralPos > 1.0F) {
				return 0.0F;
			}
			if(nutralPos < 0.0F) {
				return 1.0F;
			}

			float s1;
			float m1;
			float n1;
			ComputeCurveInfo(leftSidePt,positionPt,false,slopeAngle,out s1,out m1,out n1);

			float s2;
			float m2;
			float n2;
			ComputeCurveInfo(positionPt,middlePt,true,slopeAngle,out s2,out m2,out n2);

			nutralPos *= middlePt.X - leftSidePt.X;
			float valueT = 0.0F;

			if(nutralPos > middlePt.X - leftSidePt.X) {
				valueT = 0.0F;
			}
			else {
				if(nutralPos > middlePt.X - positionPt.X) {
					float xT = middlePt.X - nutralPos;
					valueT = s1 + m1 * xT + n1 * xT * xT;
				}
				else {
					float xT = middlePt.X - nutralPos;
					valueT = s2 + m2 * xT + n2 * xT * xT;
				}
			}


			valueT = leftSidePt.Y - valueT;

			return valueT / (leftSidePt.Y - middlePt.Y);
		}

		/// <summary>
		/// A draggable marker with a position, a hit box reaching size pixels each way, a captured
		/// flag set on press, and a colour swapped while hovered or captured.
		/// </summary>
		private class HandlePoint {

			Color colorSave;
			Color color;
			Color selectedColor = Color.Brown;

			bool captured;
			public bool Captured {
				get {
					return this.captured;
				}
			}

			int x;
			int y;
			public Point Position {
				get {
					return new Point(this.x,this.y);
				}
				set {
					this.x = value.X;
					this.y = value.Y;
				}
			}

			int size = 3;

			public HandlePoint(Color color) {
				this.color = color;
				this.colorSave = color;
			}

			/// <summary>
			/// Capture is decided once per press, and a miss clears any earlier capture.
			/// </summary>
			public void SetCapturedStatus(int mx,int my) {
				this.captured = this.Contains(mx,my);
			}

			public void SetUnCaptured() {
				this.captured = false;
			}

			public void SetColor(int mx,int my) {
				if(this.Contains(mx,my) || this.captured) {
					this.color = this.selectedColor;
				}
				else {
					this.color = this.colorSave;
				}
			}

			/// <summary>
			/// Rectangle.Contains includes the left and top edges but not the right and bottom
			/// ones, so hits span x−3 to x+2.
			/// </summary>
			private bool Contains(int x,int y) {
				Point topLeft = new Point(this.x - size,this.y - size);
				Rectangle boundBox = new Rectangle(topLeft,new Size(2 * size,2 * size));

				return boundBox.Contains(x,y);
			}

			public void Draw(Graphics graphics) {
				Point topLeft = new Point(this.x - size,this.y - size);
				Rectangle boundBox = new Rectangle(topLeft,new Size(2 * size,2 * size));

				using(SolidBrush brushT = new SolidBrush(this.color))
				using(Pen penT = new Pen(brushT,1.0F)) {
					graphics.DrawRectangle(penT,boundBox);
				}
			}
		}
	}
}
