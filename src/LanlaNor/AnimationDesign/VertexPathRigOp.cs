/*
 * Implements a spline-rig modeling operation: a path curve chosen in the vertex spline rig panel
 * is kept here, along with per-point scale curves and orientation frames along that path.
 * BuildScaleCurve copies each path point's scale components into three shared static curves,
 * plotted against the point's position along the path. GetScale(float) samples those curves by
 * remapping a path position into each scale curve's own parameter. GetSpaceMatrixInfo turns the
 * path points into a chain of frames, each derived from the previous one. The pathCurveCharacter
 * setter resets point transforms, rebuilds matrix info and records undo keys whenever the curve
 * changes, and most settings read straight from the panel.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using LanlaNor;
using SlimDX;

namespace LanlaNor.AnimationDesign {
	public partial class VertexPathRigOp : BaseModelingOperation
	{
		/// <summary>
		/// Stored on the rig control panel rather than in this object, so the operation and the UI
		/// share one value.
		/// </summary>
		public bool isInSoftSelectionMode {
			get{ return modelDesigner.mainForm.vertexModControl.vertexSplineRigCtrl.IsInSoftSelectionMode;}
			set{ modelDesigner.mainForm.vertexModControl.vertexSplineRigCtrl.IsInSoftSelectionMode = value;}
		}
		
		/// <summary>
		/// Shared by every instance; created on the first BuildScaleCurve call and refilled, not
		/// recreated, on later calls.
		/// </summary>
		static CharacterHolder Ch_Curve_ScaleX = null;
		static CharacterHolder Ch_Curve_ScaleY = null;
		static CharacterHolder Ch_Curve_ScaleZ = null;
		/// <summary>
		/// ptPositions[i] is path point i's position along the path; ptPositionsX/Y/Z[i] is that
		/// point's parameter on the matching scale curve. GetScale interpolates between these
		/// pairs. The arrays are reallocated only when the point count changes.
		/// </summary>
		static float[] ptPositions = null;
		static float[] ptPositionsX = null, ptPositionsY = null, ptPositionsZ = null;
		
		CharacterHolder pathCurveCharacterInternal = null;
		CharacterHolder underCurveCharacter = null;

		ReferenceVector3 refInsertPt = null;
		
		CharacterHolder chInsertPt = null;
		
		/// <summary>
		/// Reused by the CurveCharactersForVertexDetection getter and cleared on every read, so a
		/// caller holding the returned list sees it change on the next read.
		/// </summary>
		System.Collections.ArrayList curveCharactersForVertexDetection = new System.Collections.ArrayList();
		
		ComboBox cmbxPathCurve;
		ArrayList pathCharacters = new ArrayList();
		
		/// <summary>
		/// Extra curve characters that are offered for vertex detection and reset together with the
		/// path curve when the path changes.
		/// </summary>
		ArrayList additionalChs = new ArrayList();
		
		bool updatInWait = false;
		
		int idleLoopCheckTimeThreshold2 = 100;
		
		DateTime idleLoopCheckStartTime2;
		
		int xSave,ySave;
		
		bool mouseMoveThresholdSkipped = false;
		bool moveThresholdSkipped = false;
		
		SelectionInfo selectionInfo;
		
		/// <summary>
		/// Reset to 0 whenever the maintain-object-length option is toggled.
		/// </summary>
		public static float CurvePtPosOffset = 0;

		RecordData recordData = null;
		
		ArrayList chs_CheckState = new ArrayList();
		
		/// <summary>
		/// Builds a spline character with auto-normalizing and lineList off, so the scale curves
		/// evaluate as smooth cubic splines. Frame matrices are updated before it is returned.
		/// </summary>
		private static CharacterHolder CreateStaticChCurve(ModelDesigner modelDesigner){
			
			Curve curve = new Curve();
			curve.isRetopoLine = false;
			curve.isSelectedForAnimationDesign = false;
			curve.isCurveAutoNatralizing = true;
			CharacterHolder chCurve = CharacterHolder.CreateCharacter(modelDesigner,"Spline", null, curve, null, false, false, false);
			chCurve.character.UpdateFrameMatrices();
			((CurveCharacter)chCurve.character).lineList = false;
			return chCurve;
		}
		
		private static void BuildScaleCurve(ModelDesigner modelDesigner ,CharacterHolder ch_Spline){
			
			if(Ch_Curve_ScaleX == null){
				Ch_Curve_ScaleX = CreateStaticChCurve(modelDesigner);
				Ch_Curve_ScaleY= CreateStaticChCurve(modelDesigner);
				Ch_Curve_ScaleZ = CreateStaticChCurve(modelDesigner);	
			}
			// Only the first curve of the path character is read; every path point yields one
			// point on each scale curve.
			CurveCharacter chc1 = (CurveCharacter)(ch_Spline.character);
			Curve c1 = (Curve)(chc1.curves[0]);

			CurveCharacter chc2 = (CurveCharacter)(Ch_Curve_ScaleX.character);
			Curve c2 = (Curve)chc2.curves[0];
			c2.points.Clear();
			CurveCharacter chc3_1 = (CurveCharacter)(Ch_Curve_ScaleY.character);
			Curve c3_1 = (Curve)chc3_1.curves[0];
			c3_1.points.Clear();
			CurveCharacter chc4 = (CurveCharacter)(Ch_Curve_ScaleZ.character);
			Curve c4 = (Curve)chc4.curves[0];
			c4.points.Clear();
			
			// All four arrays share the path's point count, and GetScale relies on this.
			if(ptPositions == null || ptPositions.Length != c1.points.Count){
				ptPositions = new float[c1.points.Count];
				ptPositionsX = new float[c1.points.Count];
				ptPositionsY = new float[c1.points.Count];
				ptPositionsZ = new float[c1.points.Count];
			}
			

			// Each path point i becomes (pos_i, scale component, 0). For example, a point at path
			// position 0.25 with vScale.Y = 2 gives (0.25, 2, 0) on the Y curve, so a curve's
			// height is the scale value.
			for (int i = 0; i < c1.points.Count; i++) {
				CubicPoint cPt = (CubicPoint)c1.points[i];
				float curvePointPos = CurveCharacter.GetPointInCurvePosition(chc1, 0, i);
				ptPositions[i] = curvePointPos;
				Vector3 v1 = new Vector3(curvePointPos,cPt.vScale.X,0);
				Vector3 v2 = new Vector3(curvePointPos,cPt.vScale.Y,0);
				Vector3 v3 = new Vector3(curvePointPos,cPt.vScale.Z,0);
				
				CubicPoint clone1 = new CubicPoint(v1);
				c2.points.Add(clone1);
				
				CubicPoint clone2 = new CubicPoint(v2);
				c3_1.points.Add(clone2);
				
				CubicPoint clone3 = new CubicPoint(v3);
				c4.points.Add(clone3);
			}
			// Tangents are computed from the new points first, because the closed-curve step below
			// edits the computed tangents.
			CurveCharacter.ComputeDataFromAllPoints(chc2,0);
			CurveCharacter.ComputeDataFromAllPoints(chc3_1,0);
			CurveCharacter.ComputeDataFromAllPoints(chc4,0);
			// On a closed path, the first and last points of each scale curve get one shared
			// tangent v = 0.5*(start.out − end.in), with in = −v. This lets the curve meet itself
			// smoothly at the seam.
			if(c1.isEnclosed){
				
				for (int i = 0; i < 3; i++)
				{
					Curve c = null;
					switch (i) {
							case 0:
								c = c2; break;
							case 1:
								c = c3_1; break;
							case 2:
								c = c4; break;							
					}
	
					CubicPoint start = (CubicPoint)c.points[0];
					CubicPoint end = (CubicPoint)c.points[c.points.Count - 1];
					Vector3 v = 0.5f * (start.outTangent - end.inTangent);
					start.outTangent = v;
					start.inTangent = -v;

					end.outTangent = v; 
					end.inTangent = -v; 
				}
			}
			
			// Segments are set up after the tangent edits, so the positions read below reflect the
			// final curve shape.
			CurveCharacter.SetupCurveSegment(chc2, 0);
			CurveCharacter.SetupCurveSegment(chc3_1, 0);
			CurveCharacter.SetupCurveSegment(chc4, 0);
			// These parameters can differ from ptPositions because each scale curve has its own
			// length layout. Recording them lets GetScale map path positions onto them.
			for (int i = 0; i < c1.points.Count; i++) {
				ptPositionsX[i] = CurveCharacter.GetPointInCurvePosition(chc2, 0, i);
				ptPositionsY[i] = CurveCharacter.GetPointInCurvePosition(chc3_1, 0, i);
				ptPositionsZ[i] = CurveCharacter.GetPointInCurvePosition(chc4, 0, i);
			}
		}
		
		/// <summary>
		/// X stays 1; only Y and Z are sampled. BuildScaleCurve must have run first, or the static
		/// curves and arrays are still null.
		/// </summary>
		static Vector3 GetScale(float pos){
			
			return new Vector3(1,1,1){
				X = 1,
				Y = GetScale(Ch_Curve_ScaleY,pos,ptPositions,ptPositionsY),
				Z = GetScale(Ch_Curve_ScaleZ,pos,ptPositions,ptPositionsZ),
			};
		}
		
		/// <summary>
		/// Clamps pos to [0,1] and finds the segment of positionsA that holds it. It maps pos
		/// linearly into the same segment of positionsB and evaluates the curve there, returning
		/// the point's Y, which is the scale value. Example: positionsA {0, 0.5, 1}, positionsB {0,
		/// 0.4, 1}, pos 0.75 gives s = 0.5 and maps to 0.7.
		/// </summary>
		static float GetScale(CharacterHolder ch,float pos,float[] positionsA,float[] positionsB){
			
			pos = Math.Max(0,Math.Min( 1,pos));
			CurveCharacter chc5_1 = (CurveCharacter)ch.character;
			Curve c5_1 = (Curve)chc5_1.curves[0];
			
			
			// On a closed curve, positions past the last point map the range [last position, 1]
			// onto [positionsB at last, 1].
			if(c5_1.isEnclosed){
				if( pos > positionsA[positionsA.Length-1] ){
					float pA1,pA2,pB1,pB2;
					pA1 = positionsA[positionsA.Length-1];
					pA2 = 1;
					pB1 = positionsB[positionsA.Length-1];
					pB2 = 1;
					float s = (pos - pA1) / (pA2 - pA1);
					// A zero-length segment gives 0/0 or x/0; s falls back to 0, so the segment's
					// start value is used.
					if(float.IsNaN(s) || float.IsInfinity(s))s = 0;
					s = Math.Max(0,Math.Min( 1,s));
					pos =  pB1 + s * (pB2- pB1);
					
				}else{
					// If pos is beyond every stored position, no segment matches and pos is passed
					// to GetPoint unchanged.
					for(int i=1;i<c5_1.points.Count;i++){
						
						if(pos <= positionsA[i]){
							float pA1,pA2,pB1,pB2;
							pA1 = positionsA[i-1];
							pA2 = positionsA[i];
							pB1 = positionsB[i-1];
							pB2 = positionsB[i];
							float s = (pos - pA1) / (pA2 - pA1);
							if(float.IsNaN(s) || float.IsInfinity(s))s = 0;
							s = Math.Max(0,Math.Min( 1,s));
							
							pos =  pB1 + s * (pB2- pB1);
							break;
						}
					}
				}
				
			}else{
				for(int i=1;i<c5_1.points.Count;i++){
						
					if(pos <= positionsA[i]){
						float pA1,pA2,pB1,pB2;
						pA1 = positionsA[i-1];
						pA2 = positionsA[i];
						pB1 = positionsB[i-1];
						pB2 = positionsB[i];
						float s = (pos - pA1) / (pA2 - pA1);
						if(float.IsNaN(s) || float.IsInfinity(s))s = 0;
						s = Math.Max(0,Math.Min( 1,s));
						pos =  pB1 + s * (pB2- pB1);
						break;
					}
				}
			}
			return chc5_1.GetPoint(0, pos, false).Y;
		}
		
		/// <summary>
		/// Returns one world-space frame per path point, plus a repeat of the first point on a
		/// closed curve. It also returns the new up reference through refVUPOut. Returns null when
		/// the first direction degenerates to zero.
		/// </summary>
		private static Matrix[] GetSpaceMatrixInfo(Matrix directionalMat,CurveCharacter curveCharacterB,Curve curveB,ReferenceVector3 refVUpIn,out ReferenceVector3 refVUPOut)
        {
			refVUPOut = null;
			StackPoint[] stackPts;

			// The extra closed-curve entry wraps to point 0 through the modulo indexing below, so
			// the last frame sits on the first point.
			if(curveB.isEnclosed){
				stackPts = new StackPoint[curveB.points.Count+1];
			}else{
				stackPts = new StackPoint[curveB.points.Count];
			}
			
			Matrix m0 = curveCharacterB.GetCurveHoldingMatrix();

			for (int i = 0; i < stackPts.Length; i++)
            {
                CubicPoint prevCP = (CubicPoint)curveB.points[(curveB.points.Count + i - 1) % curveB.points.Count];
                CubicPoint curCP = (CubicPoint)curveB.points[(i)%curveB.points.Count];
                CubicPoint nextCP = (CubicPoint)curveB.points[(i + 1) % curveB.points.Count];
                
                stackPts[i] = new StackPoint();
                
                // Positions and out-tangent directions are moved into world space by the curve's
                // holding matrix.
                stackPts[i].vPos = Vector3.TransformCoordinate(curCP.vPos,m0);
                
                stackPts[i].vDir = My3DUtil.NormalizeVector3( (Vector3.TransformNormal(curCP.outTangent,m0)));
				// Zero tangents and line-list curves use the chord to the next point instead. The
				// last point of an open curve uses the chord from the previous point.
				if(stackPts[i].vDir == Vector3.Zero ||  curveCharacterB.lineList) {
					if(i<curveB.points.Count-1 || curveB.isEnclosed){
						stackPts[i].vDir = My3DUtil.NormalizeVector3( (Vector3.TransformNormal(nextCP.vPos - curCP.vPos,m0)));
					}else{
						stackPts[i].vDir = My3DUtil.NormalizeVector3( (Vector3.TransformNormal(curCP.vPos - prevCP.vPos,m0)));
					}
				}
            }
			// v0 becomes the first frame's X axis. If normalizing does not give roughly unit
			// length, or the curve is a line list, the chord between the first two points is used.
			Vector3 v0 = stackPts[0].vDir;
			v0.Normalize();
			if (Math.Abs(1-v0.Length()) > 0.1f || curveCharacterB.lineList) {
				v0 = stackPts[1].vPos - stackPts[0].vPos;
			}
			// The side vector w comes from the incoming up reference when one is given. With no
			// reference, or one parallel to v0, the cross product is zero and an axis of
			// directionalMat is chosen instead.
			Vector3 w = Vector3.Zero;
			if(refVUpIn != null){
            	w = Vector3.Cross(refVUpIn.v,v0);
			}
			if (w == Vector3.Zero) {
            	Vector3 vx = new Vector3(directionalMat.M11,directionalMat.M12,directionalMat.M13);
	            Vector3 vy = new Vector3(directionalMat.M21,directionalMat.M22,directionalMat.M23);
	            Vector3 vz = new Vector3(directionalMat.M31,directionalMat.M32,directionalMat.M33);
				float dx = Math.Abs(Vector3.Dot(v0, vx));
				float dy = Math.Abs(Vector3.Dot(v0, vy));
				float dz = Math.Abs(Vector3.Dot(v0, vz));
				// minD = cos 65° ≈ 0.42. The X or Z axis is preferred if it is more than 65° from
				// v0 and less aligned than the other. Otherwise the least-aligned axis wins.
				// Example: v0 along vy gives dx = dz = 0, so neither strict test passes and vx is
				// chosen.
				float minD = (float)Math.Cos(Geometry.DegreeToRadian(65));
				if(dx < dz && dx < minD){
					w = vx;
				}else if(dz < dx && dz < minD){
					w = vz;
				}else{
					if(dx <= dy && dx <= dz){
						w = vx;
					}else if(dy <= dx && dy <= dz){
						w = vy;
					}else{
						w = vz;
					}
				}
			}
			// v1 is perpendicular to v0 and becomes both the frame's Y axis and the returned up
			// reference, which a later call can pass back as refVUpIn.
			Vector3 v1 = Vector3.Cross(v0,w);
			refVUPOut = new ReferenceVector3(My3DUtil.NormalizeVector3(v1));
			
			// Matrix rows hold X = tangent, Y = v1, Z = X × Y, with translation at the first
			// point.
			Matrix m00 = Matrix.Translation(stackPts[0].vPos);
			Vector3 v00 = My3DUtil.NormalizeVector3(v0);
            Vector3 v11 = My3DUtil.NormalizeVector3(v1);
            Vector3 v22 = Vector3.Cross(v00, v11);
            if (v00 == Vector3.Zero) return null;
            
            {
	            m00.M11 = v00.X;
	            m00.M12 = v00.Y;
	            m00.M13 = v00.Z;
	
	            m00.M21 = v11.X;
	            m00.M22 = v11.Y;
	            m00.M23 = v11.Z;
	
	            m00.M31 = v22.X;
	            m00.M32 = v22.Y;
	            m00.M33 = v22.Z;
            }
            //based on 00;
            Matrix prevM = m00;
            // Each frame starts as a copy of the previous one moved to the new point. It is then
            // rotated by the angle between the previous X axis and the new direction, so twist
            // carries over from frame to frame.
            Matrix[] ms = new Matrix[stackPts.Length];
            for (int i = 0; i < stackPts.Length; i++)
            {
                StackPoint sp = stackPts[i];
                Matrix mat = prevM;
                mat.M41 = sp.vPos.X;
                mat.M42 = sp.vPos.Y;
                mat.M43 = sp.vPos.Z;

                Vector3 vBase = My3DUtil.NormalizeVector3(stackPts[i].vDir);
                vBase.Normalize();
		        // For line lists, end points use the end chord and interior points use the sum of
		        // the normalized incoming and outgoing chords.
		        if (vBase == Vector3.Zero ||  curveCharacterB.lineList) {
		        	if(curveCharacterB.lineList){
			        	if (i ==0 && !curveB.isEnclosed) {
							vBase = stackPts[1].vPos - stackPts[0].vPos;
						} else if(i == stackPts.Length-1 && !curveB.isEnclosed){
							vBase = stackPts[stackPts.Length-1].vPos - stackPts[stackPts.Length-2].vPos;
						} else {
							StackPoint prevPt = stackPts[(stackPts.Length+i-1)%stackPts.Length];
							StackPoint nextPt = stackPts[(i+1)%stackPts.Length];
			                Vector3 vPrev = sp.vPos - prevPt.vPos;
			                Vector3 vNext = nextPt.vPos - sp.vPos;
			                vPrev.Normalize();
			                vNext.Normalize();
			                vBase = vPrev + vNext;
		                }
		        	}else if(curveB.isEnclosed || (!curveB.isEnclosed && i < stackPts.Length -1) ){
		        		vBase = stackPts[(i+1)%stackPts.Length].vPos - sp.vPos;
		        	}else{
		        		StackPoint prevPt = stackPts[i-1];
		        		vBase = sp.vPos - prevPt.vPos;
		        	}
					vBase = My3DUtil.NormalizeVector3(vBase);
		        }
                if (vBase != Vector3.Zero) {
	                Vector3 vPointer = new Vector3(prevM.M11, prevM.M12, prevM.M13);
	
	                Vector3 v1_11 = vBase;
	                Vector3 v2_22 = vPointer;
	                float angle = My3DUtil.GetAngleBetweenTwoVectors(v2_22, v1_11);
	                Vector3 rotVector;
	                // When the new direction is nearly opposite the previous X axis, their cross
	                // product is unreliable. The axis is then taken from the previous X axis and
	                // the step between the two frame origins.
	                if (Vector3.Dot(v1_11, v2_22) < 0 && Math.Abs(angle - (float)Math.PI) < My3DUtil.snapRangeAngleRadian)
	                {
	                    Vector3 v0_11 = new Vector3(mat.M41 - prevM.M41, mat.M42 - prevM.M42, mat.M43 - prevM.M43);
	                    rotVector = My3DUtil.NormalizeVector3(Vector3.Cross(v2_22, v0_11));
	                }
	                else rotVector = My3DUtil.NormalizeVector3(Vector3.Cross(v2_22, v1_11));
	                if (rotVector != Vector3.Zero)
	                {
	                    // The axis is moved into the frame's local space because the rotation is
	                    // pre-multiplied, which rotates in local coordinates.
	                    rotVector = Vector3.TransformNormal(rotVector, Matrix.Invert(mat));
	                    mat = Matrix.RotationAxis(rotVector, angle) * mat;
	                }
                }
                ms[i] = mat;
                prevM = mat;
            }
			
            // For a closed curve, the twist between the first and last frames' Y axes, measured
            // about the first frame's X axis, is spread linearly. Frame i is turned by
            // angle·i/(n−1) about its local X axis; with n = 5 and angle 0.4, the steps are 0,
            // 0.1, 0.2, 0.3 and 0.4.
            if(curveB.isEnclosed){
	            Matrix m2_21 = ms[0];
	            Matrix m2_22 = ms[ms.Length - 1];
	            Vector3 v2_21 = Vector3.TransformNormal(new Vector3(0, 1, 0), m2_21);
	            Vector3 v2_22 = Vector3.TransformNormal(new Vector3(0, 1, 0), m2_22);
	            Vector3 v2_23 = Vector3.TransformNormal(new Vector3(1, 0, 0), m2_21);
	            float angle = My3DUtil.GetAngleBetweenTwoVectors(v2_21, v2_22, v2_23);
	            for (int i = 0; i < ms.Length; i++){ 
	                ms[i] = Matrix.RotationX(angle*i / (ms.Length - 1)) * ms[i];
	            }
            }

            
			return ms;
        }
		
		/// <summary>
		/// Lists the path curve and the additional curves only while this operation is current;
		/// otherwise the list is empty.
		/// </summary>
		public System.Collections.ArrayList CurveCharactersForVertexDetection{
			get{
				curveCharactersForVertexDetection.Clear();
				if(modelDesigner.currentOperation == this){
					if(pathCurveCharacter != null){
						curveCharactersForVertexDetection.Add(pathCurveCharacter);
					}
					foreach (CharacterHolder item in additionalChs)
					{
						curveCharactersForVertexDetection.Add(item);
					}
				}
				return curveCharactersForVertexDetection;
			}
		}
		
		/// <summary>
		/// Returns nothing for a CB curve or when this operation is not current.
		/// </summary>
		public CharacterHolder CurveCharacterForVertexDetection{
			get{
				if(modelDesigner.currentOperation == this && pathCurveCharacter != null && !pathCurveCharacter.IsCBCurve) {
					return pathCurveCharacter;
				}else return null;
			}
		}

		/// <summary>
		/// Returns the selected point's orientation, or null when no point or spline is selected.
		/// With a constraint axis of 0–2 and a recorded initial frame, it picks whichever of that
		/// frame's Y or Z axes is more aligned with the chosen directional axis, plus the sign of
		/// that alignment, and applies ConstraintMatrix.
		/// </summary>
		public ReferenceMatrix CurvePointMat {
			get {
				if (selectionInfo != null && selectionInfo.selectedCubicPt != null && selectionInfo.selectedSpline != null) {
					CurveCharacter chc = (CurveCharacter)selectionInfo.selectedSpline.character;
					
					ReferenceMatrix refMat = GetOrientationMatrix(chc, selectionInfo.selectedCubicPtIndex);
					if (refMat != null) {
						if (selectionInfo != null) {
							int axis = selectionInfo.constraintAxis;
							int ctrAxis = -1; Vector3 vDir = Vector3.Zero;
							int dotSignConst = 0;
							if (axis == 0 || axis == 1 || axis == 2) {
								if (selectionInfo.refMatIni != null) {
									Matrix zero = selectionInfo.directionalMat;
									Vector3 v0 = new Vector3(zero.M11, zero.M12, zero.M13);
									Vector3 v1 = new Vector3(zero.M21, zero.M22, zero.M23);
									Vector3 v2 = new Vector3(zero.M31, zero.M32, zero.M33);
									switch (axis) {
										case 0: vDir = v0; break;
										case 1: vDir = v1; break;
										case 2: vDir = v2; break;
									}
									Vector3 s2 = new Vector3(selectionInfo.refMatIni.matrix.M21, selectionInfo.refMatIni.matrix.M22, selectionInfo.refMatIni.matrix.M23);
									Vector3 s3 = new Vector3(selectionInfo.refMatIni.matrix.M31, selectionInfo.refMatIni.matrix.M32, selectionInfo.refMatIni.matrix.M33);
									
			               			float dot2 = Vector3.Dot(s2,vDir);
									float dot3 = Vector3.Dot(s3,vDir);
									// Example: dot2 = −0.9 and dot3 = 0.2 select axis 1 with sign
									// −1.
									if(Math.Abs(dot2) > Math.Abs(dot3)){
										ctrAxis = 1; dotSignConst = dot2 > 0 ? 1 : -1;
									}else{
										ctrAxis = 2; dotSignConst = dot3 > 0 ? 1 : -1;
									}
								}
							}
							if (ctrAxis == 1 || ctrAxis == 2) {
								Matrix mat = refMat.matrix;
								mat = ConstraintMatrix(ctrAxis, dotSignConst, selectionInfo.isInReverseDir, vDir, mat);
								refMat.matrix = mat;
							}
						}
						// The point's own rotationAngle is applied about the local X axis only
						// when the panel's rotated-orientation option is on.
						if(UsingRotatiedOrientation){
							refMat.matrix = Matrix.RotationX(selectionInfo.selectedCubicPt.rotationAngle) * refMat.matrix;
						}
						// A gizmo matrix replaces the computed orientation; only the computed
						// position is kept.
						if (selectionInfo != null && selectionInfo.refGizmoMat != null) {
							Matrix gizMat = selectionInfo.refGizmoMat.matrix;
							gizMat.M41 = refMat.matrix.M41;
							gizMat.M42 = refMat.matrix.M42;
							gizMat.M43 = refMat.matrix.M43;
							refMat.matrix = gizMat;
						}
						
						return refMat;
					} 
				}
				return null;
			}
		}

		/// <summary>
		/// The setter does nothing at all while selectionInfo is null, so the stored curve stays
		/// unchanged.
		/// </summary>
		CharacterHolder pathCurveCharacter{
			get{
				return pathCurveCharacterInternal;}
			set{
				if(selectionInfo != null){
					// When the first curve is set at vertex level, soft selection turns on only if
					// the operation is not selection-only and the designer enables soft selection.
					if(pathCurveCharacterInternal == null && value != null && !selectionInfo.isObjectLevle){
						if(!selectionInfo.selectionOnly && modelDesigner.SoftSelectionEnabled){
							isInSoftSelectionMode = true;
						}else{
							isInSoftSelectionMode = false;
						}
					}
					
					// The old curve's point transforms are reset before switching away from it.
					if(value != pathCurveCharacterInternal && pathCurveCharacterInternal != null){
						((CurveCharacter)pathCurveCharacterInternal.character).ResetCurvePointTransformValues(0);
					}
					// The panel is enabled only in vertex mode, without soft selection, and for an
					// open curve.
					bool enableSet = false;
					if(value != null 
					   && ! isInSoftSelectionMode 
					   && modelDesigner.mainForm.vertexModControl.vertexSplineRigCtrl.rdbVertexMode.Checked 
					   && ! ((Curve)( (CurveCharacter)value.character ).curves[0]).isEnclosed){
						enableSet = true;
					}
					modelDesigner.mainForm.vertexModControl.vertexSplineRigCtrl.Enabled = enableSet;
					if(value != null && value != pathCurveCharacterInternal){
						modelDesigner.mainForm.vertexModControl.vertexSplineRigCtrl.SetUIEnabled(true);
						
						// The first assignment only initializes matrices, link info and the
						// recorded state. The early return skips the undo key and the selection
						// reset used when switching curves.
						if(pathCurveCharacterInternal == null){
							pathCurveCharacterInternal = value;
							CurveCharacter chcs = ((CurveCharacter)pathCurveCharacterInternal.character);
							chcs.ResetCurvePointTransformValues(0);
							CreateCurvePointMatrixInfos(chcs);
							BuildLinkInfo();
							selectionInfo.RecordCurveMatrixInfo();
							
							graphicWindow.UpdateAllViews();
							return;
						}
						
						// The key is created before any selection or curve state changes below.
						CreateTransformKey(false,"Change parth curve");
						if(selectionInfo.keyCreated){
							modelDesigner.undoRedoManager.ConfirmTemperaryKey();
							selectionInfo.keyCreated = false;
						}
						
						// Point selections are indices into the old curve's points and would not
						// match the new curve.
						selectionInfo.selectedCubicPt = null;
						selectionInfo.selectedCubicPtIndex = -1;
						selectionInfo.underCursorCubicPt = null;
						selectionInfo.underCursorCubicPtIndex = -1;
						
						pathCurveCharacterInternal = value;
						CurveCharacter chc = (CurveCharacter)pathCurveCharacterInternal.character;
						chc.ResetCurvePointTransformValues(0);
						CreateCurvePointMatrixInfos(chc);
						foreach (CharacterHolder item in additionalChs)
						{
							CharacterHolder Ch = item as CharacterHolder;
							CurveCharacter chc3 = (CurveCharacter)Ch.character;
							chc3.ResetCurvePointTransformValues(0);
							CreateCurvePointMatrixInfos(chc3);
						}
						
						selectionInfo.refMat0 = null;
						
						selectionInfo.offsetAngle = 0;
						selectionInfo.selectedCubicPt = null;
						selectionInfo.selectedCubicPtIndex = -1;
						
						selectionInfo.selectedCubicPts.Clear();
						selectionInfo.ChangePathCurve(value);
						
						UpdateMesh();
						
						modelDesigner.changeFlags.selectionChanged = true ;
						graphicWindow.UpdateAllViews();
						
					}else{
						// Reached when the value is null or unchanged; the value is stored with no
						// reset or rebuild.
						pathCurveCharacterInternal = value;
					}
				}
				
			}
		}
		
		public int ConstraintAxis{
			get{return modelDesigner.mainForm.vertexModControl.vertexSplineRigCtrl.ConstraintAxis;}
			set{modelDesigner.mainForm.vertexModControl.vertexSplineRigCtrl.ConstraintAxis = value;}
		}
		
		/// <summary>
		/// Always false.
		/// </summary>
		bool allowSqueeze{
			get{
				return false;
			}
		}
		
		public bool MaintainObjectLength{
			get{
				return modelDesigner.mainForm.vertexModControl.vertexSplineRigCtrl.MaintainObjectLength;
			}
		}
		
		public bool IsInReverseConstraintDirection{
			get{return modelDesigner.mainForm.vertexModControl.vertexSplineRigCtrl.IsInReverseConstraintDirection;}
			set{modelDesigner.mainForm.vertexModControl.vertexSplineRigCtrl.IsInReverseConstraintDirection = value;}
		}
		
		private bool UsingRotatiedOrientation{
			get{return modelDesigner.mainForm.vertexModControl.vertexSplineRigCtrl.UseRotatedOrientation;}
		}
		/// <summary>
		/// Each instance subscribes its own handlers to the shared panel controls.
		/// </summary>
		public VertexPathRigOp(ModelDesigner modelDesigner)
			:base(modelDesigner, modelDesigner.mainForm.vertexModControl.cbxSplineRig,modelDesigner.mainForm.vertexModControl.vertexSplineRigCtrl)
		{
			helpKeyString = "Topics\\Modeling\\Vertex Section\\Mesh Vertex\\Spline Rig.htm";
			
			gbxSettings = this.modelDesigner.mainForm.vertexModControl.vertexSplineRigCtrl.gbxMain;
			isNormalInterruptMethod = false;
			cmbxPathCurve = this.modelDesigner.mainForm.vertexModControl.vertexSplineRigCtrl.cmbxPathCurve;
			this.modelDesigner.mainForm.vertexModControl.vertexSplineRigCtrl.cmbxPathCurve.SelectedIndexChanged += new  EventHandler(cmbxPathCurve_SelectedIndexChanged);
			this.modelDesigner.mainForm.vertexModControl.vertexSplineRigCtrl.cbxUseRotatedOrientation.CheckedChanged += new  EventHandler(cbxUseRotatedOrientation_CheckedChanged);
			this.modelDesigner.mainForm.vertexModControl.vertexSplineRigCtrl.rdbNone.CheckedChanged += new  EventHandler(rdbConstraintAxis_CheckedChanged);
			this.modelDesigner.mainForm.vertexModControl.vertexSplineRigCtrl.rdbX.CheckedChanged += new  EventHandler(rdbConstraintAxis_CheckedChanged);
			this.modelDesigner.mainForm.vertexModControl.vertexSplineRigCtrl.rdbY.CheckedChanged += new  EventHandler(rdbConstraintAxis_CheckedChanged);
			this.modelDesigner.mainForm.vertexModControl.vertexSplineRigCtrl.rdbZ.CheckedChanged += new  EventHandler(rdbConstraintAxis_CheckedChanged);
			this.modelDesigner.mainForm.vertexModControl.vertexSplineRigCtrl.cbxInReverseDir.CheckedChanged += new  EventHandler(cbxInReverseDir_CheckedChanged);
			this.modelDesigner.mainForm.vertexModControl.vertexSplineRigCtrl.rdbObjectMode.CheckedChanged +=new EventHandler(rdbObjectMode_CheckedChanged);
			this.modelDesigner.mainForm.vertexModControl.vertexSplineRigCtrl.cbxMaintainOrientation.CheckedChanged +=new EventHandler(cbxMaintainOrientation_CheckedChanged);
			this.modelDesigner.mainForm.vertexModControl.vertexSplineRigCtrl.btnResetTransformScale.Click +=new EventHandler(btnResetTransformScale_Click);
			this.modelDesigner.mainForm.vertexModControl.vertexSplineRigCtrl.btnResetTransformRotate.Click +=new EventHandler(btnResetTransformRotate_Click);
			this.modelDesigner.mainForm.vertexModControl.vertexSplineRigCtrl.cbxMaintainObjectLength.CheckedChanged +=new EventHandler(cbxMaintainObjectLength_CheckedChanged);
		}
		
		/// <summary>
		/// Runs only when the selection allows maintaining length. It clears the static offset,
		/// confirms an undo key, then rebuilds the mesh.
		/// </summary>
		void cbxMaintainObjectLength_CheckedChanged(object sender,EventArgs e){
			if(pathCharacters != null && selectionInfo != null){
				if(selectionInfo.MaintainObjectLengthPossible){
					CurvePtPosOffset = 0;
					CreateTransformKey(false, "Spline rig");
					modelDesigner.undoRedoManager.ConfirmTemperaryKey();
					UpdateMesh();
				}
			}
		}
		

		/// <summary>
		/// Confirms an undo key before zeroing rotations. It zeroes the selected points' rotations
		/// when a point is selected, otherwise every point on the path.
		/// </summary>
		private void btnResetTransformRotate_Click(object sender,EventArgs e)
		{
			if(pathCurveCharacter != null && selectionInfo != null){
				CreateTransformKey(false, "Reset curve point rotation");
				modelDesigner.undoRedoManager.ConfirmTemperaryKey();
				if(selectionInfo.selectedCubicPt != null){
					selectionInfo.selectedCubicPt.rotationAngle = 0;
					foreach (CubicPoint cp in selectionInfo.selectedCubicPts)
					{
						cp.rotationAngle = 0;
					}
				}else{
					Curve curve = (Curve)(((CurveCharacter)pathCurveCharacter.character).curves[0]);
					foreach (CubicPoint cp in curve.points)
					{
						cp.rotationAngle = 0;
					}
				}
				modelDesigner.changeFlags.selectionChanged = true ;
				updatInWait = true;
				Update();
				modelDesigner.graphicWindow.UpdateAllViews();
			}
		}

		public override bool ItemSelectionOpLocked {
			get {
				return true;
			}
		}
		
		public override bool ShortCutKeyDisabled
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Clearing is disabled while the P or A key is held.
		/// </summary>
		public override bool ItemClearActionDisabled
		{
			get
			{

				if (modelDesigner.mainForm.Key_P_Down || modelDesigner.mainForm.Key_A_Down)
				{
					return true;
				}
				else { 
					return base.ItemClearActionDisabled;
				}
			}
		}
		/// <summary>
		/// The snap properties forward the designer's snapping manager settings unchanged.
		/// </summary>
		public override bool SnapToVertex
		{
			get {
				return modelDesigner.snappingManager.SnapToVertex;
			}
		}
		
		public override bool SnapToEdgeMidPoint
		{
			get {
				return modelDesigner.snappingManager.SnapToEdgeMidPoint;
			}
		}
		
		public override bool SnapToEdge
		{
			get {
				return modelDesigner.snappingManager.SnapToEdge;
			}
		}
		
		public override bool SnapToFace
		{
			get {
				return modelDesigner.snappingManager.SnapToFace;
			}
		}
		
		public override bool SnapToPolyCenter
		{
			get {
				return modelDesigner.snappingManager.SnapToPolyCenter;
			}
		}
		
		public override bool SnapToSpline
		{
			get {
				return modelDesigner.snappingManager.SnapToSpline;
			}
		}
		
		public override bool SnapToPlane
		{
			get {
				return modelDesigner.snappingManager.SnapToPlane;
			}
		}
		
		public override bool SnapToGridPoint
		{
			get {
				return modelDesigner.snappingManager.SnapToGridPoint;
			}
		}
		
		public override bool SnapToGridLine
		{
			get {
				return modelDesigner.snappingManager.SnapToGridLine;
			}
		}
		
		public override bool SnapToObject
		{
			get {
				return modelDesigner.snappingManager.SnapToObject;
			}
		}
		
		public override bool SnapToMesh
		{
			get {
				return modelDesigner.snappingManager.SnapToMesh;
			}
		}
	}
}
