/*
 * Drives the vertex-path rig for the current selection. UpdateMesh reads the constraint and
 * orientation settings and refreshes the twist offset of the path's first point. It then either
 * places whole objects along the path curve or hands each vertex selection unit its own update.
 * For objects, positions along the curve are first recomputed: spread over a fixed length when
 * length is kept, otherwise reset to their initial values. Each object's base matrix and scale are
 * then rebuilt from the curve frame at that position and the roll and scale of the neighbouring
 * control points. RecordCurveMatrixInfo captures the first-point frame that ComputeOffsetAngle
 * compares against, FinalUpdate refreshes each affected holder once, and the SelectionUnit
 * constructor flags selected vertices and snapshots their positions and weights.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;
using System.Linq;
namespace LanlaNor.AnimationDesign
{
  public partial class VertexPathRigOp : BaseModelingOperation
  {
    private partial class SelectionInfo
    {
      /// <summary>
      /// Entry point for one rig update; the settings are cached on this instance first because
      /// UpdateObject and the units read the fields rather than the operation or the UI.
      /// </summary>
      internal void UpdateMesh()
      {
        this.constraintAxis = this.op.ConstraintAxis;
        this.isInReverseDir = this.op.IsInReverseConstraintDirection;
        // Read straight from the checkbox on each update, so toggling it takes effect on the next
        // update without any other notification.
        this.maintainObjectOrientation = modelDesigner.mainForm.vertexModControl.vertexSplineRigCtrl.cbxMaintainOrientation.Checked;
        // Must run before placing anything so offsetAngle reflects the current first-point frame.
        this.ComputeOffsetAngle();
        if (this.isObjectLevle)
        {
          this.UpdateObject();
        }
        else
        {
          {
            // Every unit should start from the same curve offset, so the value is saved once and
            // restored ahead of each unit in case an earlier unit's update changed it.
            Single oldOffset = CurvePtPosOffset;
            foreach (SelectionUnit unit in this.selectionUnits)
            {
              CurvePtPosOffset = oldOffset;
              unit.UpdateMesh();
            }
          }
        }
      }
      /// <summary>
      /// Sets the curve position of every linked object, then writes each object's base matrix and
      /// scale from the curve frame there. Null entries in ar_ObjectLinkIno are skipped throughout.
      /// </summary>
      private void UpdateObject()
      {
        this.meshUpdateEverPerformed = true;
        CurveCharacter cc = (CurveCharacter)op.pathCurveCharacter.character;
        Curve curve = (Curve)cc.curves[0];
        // With length kept, objects are laid out between posStart and a posEnd lying portionLength
        // further along the curve, at their relative positions (0 = start, 1 = end).
        if (this.MaintainLength)
        {
          Curve curveMin = (Curve)((CurveCharacter)this.minPosLinkInfo.ch_Spline.character).curves[0];
          Single oldOffset = CurvePtPosOffset;
          // The offset is folded into posStart here and then zeroed, so the per-object "pos +=
          // CurvePtPosOffset" below does not add it a second time.
          Single posStart = this.minPosLinkInfo.posInCurve + CurvePtPosOffset;
          CurvePtPosOffset = 0;
          if (curve.isEnclosed)
          {
            // Wraps into [0,1) on a closed curve; C# % keeps the sign, so -0.25 % 1 gives -0.25,
            // which becomes 0.75.
            posStart = posStart % 1;
            if (posStart < 0) { posStart = 1 + posStart; }
            Single totalLength = Curve.GetLengthAtPoint_WorldSpace(curve, 1);
            Single startLength = Curve.GetLengthAtPoint_WorldSpace(curve, posStart);
            // Chooses whether the laid-out span passes the curve's end point and wraps round to
            // its start.
            if (startLength + this.portionLength < totalLength)
            {
              // The end is clamped to 1 because the span is known not to pass the end of the
              // curve.
              Single posEnd = Curve.GetPosInCurve(curve, posStart, this.portionLength);
              posEnd = Math.Min(1, posEnd);
              foreach (LinkInfo_Object linkInfo in this.ar_ObjectLinkIno)
              {
                if (linkInfo == null) continue;
                linkInfo.posInCurve = posStart + linkInfo.posInCurve_Relative * (posEnd - posStart);
              }
            }
            else
            {
              // Wrapping case, e.g. total 10, start length 8, portion 4: rounds = 1 and posEnd is
              // the position at length 2 from the start. With posStart 0.8 and posEnd 0.2, the
              // span is 1 + 0.2 - 0.8 = 0.4, so relative 0.5 gives (0.8 + 0.2) % 1 = 0.
              int rounds = (int)((startLength + this.portionLength) / totalLength);
              Single posEnd = Curve.GetPosInCurve(curve, 0, (startLength + this.portionLength - totalLength) % totalLength);
              foreach (LinkInfo_Object linkInfo in this.ar_ObjectLinkIno)
              {
                if (linkInfo == null) continue;
                linkInfo.posInCurve = (posStart + linkInfo.posInCurve_Relative * (rounds + posEnd - posStart)) % 1;
              }
            }
          }
          else
          {
            Single totalLength = Curve.GetLengthAtPoint_WorldSpace(curve, 1);
            // Open curve: the last start length that still fits the whole portion; it is 0 when
            // the portion is longer than the curve.
            Single maxStartLength = Math.Max(0, totalLength - this.portionLength);
            Single maxStartPos = Curve.GetPosInCurve(curve, 0, maxStartLength);
            maxStartPos = Math.Max(0, Math.Min(1, maxStartPos));
            // With squeeze allowed the start may go anywhere on the curve and the span may be
            // shortened; otherwise the start is held back so the full portion fits before the end.
            if (op.allowSqueeze)
            {
              posStart = Math.Max(0, Math.Min(1, posStart));
            }
            else
            {
              posStart = Math.Max(0, Math.Min(maxStartPos, posStart));
            }
            // The end is measured along the curve of the minimum link's spline, not along the path
            // curve itself.
            Single posEnd = Curve.GetPosInCurve(curveMin, posStart, this.portionLength);
            // When squeezing, if the last object (with the pre-zeroed offset added) sits before
            // the point one portion length from the start, that position becomes the end,
            // compressing the spacing instead of stretching it.
            if (op.allowSqueeze && this.ar_ObjectLinkIno.Length > 1 && this.ar_ObjectLinkIno[this.ar_ObjectLinkIno.Length - 1] != null)
            {
              Single lastPos = this.ar_ObjectLinkIno[this.ar_ObjectLinkIno.Length - 1].posInCurve + oldOffset;
              Single minEndPos = Curve.GetPosInCurve(curveMin, 0, this.portionLength);
              if (lastPos < minEndPos)
              {
                posEnd = lastPos;
              }
            }
            // Keeps the end on the curve even when the portion runs past it.
            posEnd = Math.Max(0, Math.Min(1, posEnd));
            foreach (LinkInfo_Object linkInfo in this.ar_ObjectLinkIno)
            {
              if (linkInfo == null) continue;
              linkInfo.posInCurve = posStart + linkInfo.posInCurve_Relative * (posEnd - posStart);
            }
          }
        }
        else
        {
          // Without length keeping, each object goes back to the curve position it had initially.
          foreach (LinkInfo_Object linkInfo in this.ar_ObjectLinkIno)
          {
            if (linkInfo == null) continue;
            linkInfo.posInCurve = linkInfo.posInCurveIni;
          }
        }
        // An axis index 0, 1 or 2 with refMatIni present turns on axis constraint; any other value
        // leaves axAllowDir at -1 and ConstraintMatrix is skipped.
        int constraintAxis;
        int axAllowDir;
        Vector3 vConstraintAxis;
        int axDirSign;
        {
          constraintAxis = this.constraintAxis;
          axAllowDir = -1;
          vConstraintAxis = Vector3.Zero;
          axDirSign = 0;
          if (constraintAxis == 0 || constraintAxis == 1 || constraintAxis == 2)
          {
            if (this.refMatIni != null)
            {
              // Rows 1 to 3 of the matrix are its local X, Y and Z axes in Direct3D's row-vector
              // layout; the chosen row becomes the constraint axis.
              Matrix mat1 = this.directionalMat;
              Vector3 v1 = new Vector3(mat1.M11, mat1.M12, mat1.M13);
              Vector3 v2 = new Vector3(mat1.M21, mat1.M22, mat1.M23);
              Vector3 v3 = new Vector3(mat1.M31, mat1.M32, mat1.M33);
              switch (constraintAxis)
              {
                case 0:
                  vConstraintAxis = v1;
                  break;
                case 1:
                  vConstraintAxis = v2;
                  break;
                case 2:
                  vConstraintAxis = v3;
                  break;
              }
              {
                // The constraint axis is compared with the Y and Z rows of the initial reference
                // frame; whichever lines up more closely (larger absolute dot product) is picked,
                // with the dot's sign kept in axDirSign.
                Vector3 v1c = new Vector3(this.refMatIni.matrix.M21, this.refMatIni.matrix.M22, this.refMatIni.matrix.M23);
                Vector3 v2c = new Vector3(this.refMatIni.matrix.M31, this.refMatIni.matrix.M32, this.refMatIni.matrix.M33);
                Single dt1 = Vector3.Dot(v1c, vConstraintAxis);
                Single dt2 = Vector3.Dot(v2c, vConstraintAxis);
                if (Math.Abs(dt1) > Math.Abs(dt2))
                {
                  axAllowDir = 1;
                  axDirSign = dt1 > 0 ? 1 : -1;
                }
                else
                {
                  axAllowDir = 2;
                  axDirSign = dt2 > 0 ? 1 : -1;
                }
              }
            }
          }
        }
        // Scale written to each non-instance holder, keyed by holder. Pass 0 handles non-instance
        // objects and pass 1 instances, so an instance's source scale is already recorded when the
        // instance is placed.
        Hashtable hsScale = new Hashtable();
        for (int idx = 0; idx < 2; idx++)
        {
          foreach (LinkInfo_Object linkInfo in this.ar_ObjectLinkIno)
          {
            if (linkInfo == null) continue;
            if (linkInfo.ch.isInstance && idx == 0) continue;
            if (!linkInfo.ch.isInstance && idx == 1) continue;
            if (!linkInfo.ch.isInstance)
            {
              // Unit scale is stored up front so an instance of this holder finds an entry even if
              // no matrix is written for the holder below.
              hsScale[linkInfo.ch] = new Vector3(1, 1, 1);
            }
            {
              Single pos = linkInfo.posInCurve;
              // CurvePtPosOffset is zero here when the length-keeping branch ran above.
              pos += CurvePtPosOffset;
              if (curve.isEnclosed)
              {
                pos = pos % 1;
                if (pos < 0) { pos = pos + 1; }
              }
              {
                // A null frame at this position means the object is left unchanged.
                ReferenceMatrix matInfo = op.GetOrientationMatrix(cc, pos);
                if (matInfo != null)
                {
                  Matrix rotMat = matInfo.matrix;
                  if (axAllowDir == 1 || axAllowDir == 2)
                  {
                    rotMat = VertexPathRigOp.ConstraintMatrix(axAllowDir, axDirSign, this.isInReverseDir, vConstraintAxis, rotMat);
                  }
                  {
                    Vector3 pos1 = Vector3.Zero, pos2 = Vector3.Zero;
                    Vector3 tanVec = Vector3.Zero;
                    int idxPlane = -1;
                    Curve.GetPoint(curve, pos, out pos1, out pos2, out tanVec, out idxPlane);
                    // The point is converted to world space with the curve's holding matrix; only
                    // the single-neighbour branch below uses it.
                    pos1 = Vector3.TransformCoordinate(pos1, cc.GetCurveHoldingMatrix());
                    CubicPoint p1 = null, p2 = null;
                    Single percent = 0;
                    cc.GetBetweenPointsAtCurve(0, pos, out p1, out p2, out percent);
                    if (p1 != null && p2 != null)
                    {
                      if (p1.refMatRecord != null && p2.refMatRecord != null)
                      {
                        // Roll and scale are blended linearly between the two neighbouring control
                        // points, e.g. percent 0.25 with angles 0 and 0.4 gives 0.1.
                        Single rotZ = (1 - percent) * p1.rotationAngle + percent * p2.rotationAngle;
                        Vector3 vScale = new Vector3(1, 1, 1);
                        vScale = (1 - percent) * p1.vScale + percent * p2.vScale;
                        {
                          // In the row-vector convention the left factor applies first, so the
                          // roll about local X is applied before the curve frame.
                          Matrix fullRot = Matrix.RotationX(rotZ);
                          rotMat = fullRot * rotMat;
                        }
                        {
                          Matrix fullMat = linkInfo.mat * rotMat;
                          // Keeps the object's original rotation and scale, taking only the
                          // translation row (M41 to M43) from the computed matrix.
                          if (maintainObjectOrientation)
                          {
                            Matrix m = linkInfo.matOriginal;
                            m.M41 = fullMat.M41;
                            m.M42 = fullMat.M42;
                            m.M43 = fullMat.M43;
                            fullMat = m;
                          }
                          if (linkInfo.ch.isInstance)
                          {
                            // An instance's scale is divided per component by the scale recorded
                            // for its source holder in pass 0; a zero component there would give
                            // an infinite or NaN scale.
                            if (hsScale[linkInfo.ch.instanceSourceCharacterHolder] != null)
                            {
                              Vector3 vSrc = (Vector3)hsScale[linkInfo.ch.instanceSourceCharacterHolder];
                              vScale.X = vScale.X / vSrc.X;
                              vScale.Y = vScale.Y / vSrc.Y;
                              vScale.Z = vScale.Z / vSrc.Z;
                            }
                            linkInfo.ch.instanceBaseMatrix = fullMat;
                            linkInfo.ch.vInstanceScale = new Vector3(
                              linkInfo.vScaleOriginal.X * vScale.X,
                              linkInfo.vScaleOriginal.Y * vScale.Y,
                              linkInfo.vScaleOriginal.Z * vScale.Z);
                          }
                          else
                          {
                            hsScale[linkInfo.ch] = vScale;
                            linkInfo.ch.character.baseMatrix = fullMat;

                            linkInfo.ch.character.vScale = new Vector3(
                              linkInfo.vScaleOriginal.X * vScale.X,
                              linkInfo.vScaleOriginal.Y * vScale.Y,
                              linkInfo.vScaleOriginal.Z * vScale.Z);
                            linkInfo.ch.character.UpdateFrameMatrices();
                          }
                        }
                      }
                    }
                    else if (p1 != null && p1.refMatRecord != null)
                    {

                      // Only one neighbouring point has a recorded frame; its matrix is used with
                      // the translation replaced by the world-space curve point, instead of
                      // rotMat.
                      Matrix matP2 = p1.refMatRecord.matrix;
                      matP2.M41 = pos1.X;
                      matP2.M42 = pos1.Y;
                      matP2.M43 = pos1.Z;
                      Matrix matP2f = matP2;
                      // With the flag set, scaling is applied before the roll; otherwise the roll
                      // comes first and the scale acts on the rolled axes.
                      if (p1.useRotatedOrientation)
                      {
                        matP2f = Matrix.Scaling(p1.vScale) * Matrix.RotationX(p1.rotationAngle) * matP2;
                      }
                      else
                      {
                        matP2f = Matrix.RotationX(p1.rotationAngle) * Matrix.Scaling(p1.vScale) * matP2;
                      }
                      Matrix fulMat = (linkInfo.mat * matP2f);
                      if (maintainObjectOrientation)
                      {
                        Matrix m = linkInfo.matOriginal;
                        m.M41 = fulMat.M41;
                        m.M42 = fulMat.M42;
                        m.M43 = fulMat.M43;
                        fulMat = m;
                      }
                      // This branch applies p1's own scale with no blending.
                      Vector3 vScaleAppliedToObject = p1.vScale;
                      if (linkInfo.ch.isInstance)
                      {
                        if (hsScale[linkInfo.ch.instanceSourceCharacterHolder] != null)
                        {
                          Vector3 vSrc = (Vector3)hsScale[linkInfo.ch.instanceSourceCharacterHolder];
                          vScaleAppliedToObject.X = vScaleAppliedToObject.X / vSrc.X;
                          vScaleAppliedToObject.Y = vScaleAppliedToObject.Y / vSrc.Y;
                          vScaleAppliedToObject.Z = vScaleAppliedToObject.Z / vSrc.Z;
                        }
                        linkInfo.ch.instanceBaseMatrix = fulMat;
                        linkInfo.ch.vInstanceScale = new Vector3(
                          linkInfo.vScaleOriginal.X * vScaleAppliedToObject.X,
                          linkInfo.vScaleOriginal.Y * vScaleAppliedToObject.Y,
                          linkInfo.vScaleOriginal.Z * vScaleAppliedToObject.Z);
                      }
                      else
                      {
                        hsScale[linkInfo.ch] = vScaleAppliedToObject;
                        linkInfo.ch.character.baseMatrix = fulMat;

                        linkInfo.ch.character.vScale = new Vector3(
                          linkInfo.vScaleOriginal.X * vScaleAppliedToObject.X,
                          linkInfo.vScaleOriginal.Y * vScaleAppliedToObject.Y,
                          linkInfo.vScaleOriginal.Z * vScaleAppliedToObject.Z);
                        linkInfo.ch.character.UpdateFrameMatrices();
                      }
                    }
                  }

                }
              }
            }
          }
        }
      }
      /// <summary>
      /// Snapshots the curve's per-point frames and the first point's frame once; later calls
      /// return early until refMat0 is null again.
      /// </summary>
      internal void RecordCurveMatrixInfo()
      {
        // Because of this guard, a failure to obtain a first-point frame below leaves refMat0
        // null, so the next call tries again.
        if (this.refMat0 != null)
        {
          return;
        }
        if (this.op.pathCurveCharacter != null)
        {
          CurveCharacter cc = (CurveCharacter)this.op.pathCurveCharacter.character;
          Curve curve = (Curve)cc.curves[0];
          if (curve.points.Count > 0)
          {
            this.curveMatrixInfo = new ReferenceMatrix[curve.points.Count];
            for (int i = 0; i < curve.points.Count; i++)
            {
              this.curveMatrixInfo[i] = cc.GetOrientationMatrix(0, i);
            }
            // Creates the per-point frame records when the first point has none, so refMat0 can
            // usually be taken from it.
            if (((CubicPoint)curve.points[0]).refMatRecord == null)
            {
              op.CreateCurvePointMatrixInfos(cc);
            }
            // Matrix is a struct, so the value passed here is a copy of the first point's current
            // frame.
            if (((CubicPoint)curve.points[0]).refMatRecord != null)
            {
              this.refMat0 = new ReferenceMatrix(((CubicPoint)curve.points[0]).refMatRecord.matrix);
            }
            else
            {
              this.refMat0 = null;
            }
            this.offsetAngle = 0;
          }
        }
      }
      /// <summary>
      /// Measures how far the first curve point's frame has twisted about its X axis since refMat0
      /// was recorded, storing it in offsetAngle.
      /// </summary>
      public void ComputeOffsetAngle()
      {
        if (this.op.pathCurveCharacter == null)
        {
          return;
        }
        this.offsetAngle = 0;
        CurveCharacter cc = (CurveCharacter)this.op.pathCurveCharacter.character;
        Curve curve = (Curve)cc.curves[0];
        ReferenceMatrix refMat = ((CubicPoint)curve.points[0]).refMatRecord;
        if ((refMat != null) && (this.refMat0 != null))
        {
          Matrix rot1 = refMat.matrix;
          Matrix rot2 = this.refMat0.matrix;
          // Row-vector TransformNormal maps (1,0,0) to each matrix's X axis; these are the current
          // and the recorded directions along that axis.
          Vector3 ddir = Vector3.TransformNormal(new Vector3(1, 0, 0), refMat.matrix);
          Vector3 dir0 = Vector3.TransformNormal(new Vector3(1, 0, 0), this.refMat0.matrix);
          Vector3 dir = ddir;
          Single angle = My3DUtil.GetAngleBetweenTwoVectors(dir0, dir);
          Vector3 axis = My3DUtil.NormalizeVector3(Vector3.Cross(dir0, dir));
          // A zero cross product means the X axes are parallel (or one is zero); offsetAngle then
          // stays 0 and refMat0 is not changed.
          if (axis != Vector3.Zero)
          {
            // The rotation axis is expressed in rot2's local space, so pre-multiplying rotates the
            // recorded frame until its X axis lines up with the current one.
            axis = Vector3.TransformNormal(axis, Matrix.Invert(rot2));
            rot2 = Matrix.RotationAxis(axis, angle) * rot2;
            // With the X axes aligned, the twist is the angle between the two Y axes, passing the
            // current X direction as the third argument.
            Vector3 dir1 = Vector3.TransformNormal(new Vector3(0, 1, 0), refMat.matrix);
            Vector3 dir1_0 = Vector3.TransformNormal(new Vector3(0, 1, 0), rot2);
            ddir = Vector3.TransformNormal(new Vector3(1, 0, 0), rot1);
            this.offsetAngle = My3DUtil.GetAngleBetweenTwoVectors(dir1, dir1_0, ddir);
            // The aligned frame replaces the record, so the next call measures from it.
            this.refMat0.matrix = rot2;
          }
        }
      }
      /// <summary>
      /// Rebuilds the shared list on each read from the worked-on characters plus the internal path
      /// curve, and returns the same list instance, so a reference kept from an earlier read
      /// changes too.
      /// </summary>
      public ArrayList SnappingExcludeChs
      {
        get
        {
          this.snappingExcludeChs.Clear();
          foreach (CharacterHolder ch in this.workOnCharacters)
          {
            this.snappingExcludeChs.Add(ch);
          }
          if (this.op.pathCurveCharacterInternal != null)
          {
            this.snappingExcludeChs.Add(this.op.pathCurveCharacterInternal);
          }
          return this.snappingExcludeChs;
        }
      }


      /// <summary>
      /// Refreshes frame matrices and profile data after updates; at object level holders without a
      /// character are skipped.
      /// </summary>
      internal void FinalUpdate()
      {
        if (this.isObjectLevle)
        {
          foreach (CharacterHolder ch in this.ar_Objects)
          {
            {
              if (ch.character != null)
              {
                ch.character.UpdateFrameMatrices();
                ch.ComputeProfileData();
              }
            }
          }
        }
        else
        {
          // Several units can share one character holder; the list makes sure each holder is
          // refreshed only once.
          ArrayList arChPerformed = new ArrayList();
          foreach (SelectionUnit unit in selectionUnits)
          {
            if (arChPerformed.Contains(unit.component.characterHolder)) continue;
            {
              CharacterHolder ch = (CharacterHolder)unit.component.characterHolder;
              arChPerformed.Add(ch);
              ch.character.UpdateFrameMatrices();
              ch.ComputeProfileData();
            }
          }
        }
      }

      /// <summary>
      /// At object level both flags must hold; otherwise any unit with both suffices, and no units
      /// gives false.
      /// </summary>
      public bool MaintainObjectLengthPossible
      {
        get
        {
          if (isObjectLevle) return this.maintainLengthPossible && this.meshUpdateEverPerformed;
          foreach (SelectionUnit unit in selectionUnits)
          {
            if (unit.maintainLengthPossible && unit.meshUpdateEverPerformed)
            {
              return true;
            }
          }
          return false;
        }
      }

    }

    private partial class SelectionUnit
    {
      private SelectionInfo selectionInfo;
      public Component component;
      public ArrayList vertexPositonsOriginal2 = new ArrayList();
      public ArrayList vertsN = new ArrayList();
      public ArrayList vertsP = new ArrayList();
      public ArrayList vertices2 = new ArrayList();
      public Vertex[] vertices;
      public float[] arWeight;
      public LinkInfo[] linkInfos;
      private bool selectionOnly;
      public ArrayList vertices_Trans = new ArrayList();
      public ArrayList vertices_Trans1 = new ArrayList();
      public bool meshUpdateEverPerformed;
      public ArrayList vertexPositonsOriginal = new ArrayList();
      public ArrayList normalsOriginal = new ArrayList();
      public ArrayList vertexNormalsCustomizedFlags = new ArrayList();
      public bool maintainLengthPossible;
      public LinkInfo minPosLinkInfo;
      public float portionLength;
      public bool normalsModified;
      /// <summary>
      /// Length keeping needs both this unit's own possibility flag and the operation's setting.
      /// </summary>
      public bool MaintainLength
      {
        get { return maintainLengthPossible && selectionInfo.op.MaintainObjectLength; }
      }

      /// <summary>
      /// The vertices list and arWeight are read by index, and arWeight items are unboxed as float,
      /// so boxed doubles would throw an InvalidCastException.
      /// </summary>
      public SelectionUnit(SelectionInfo selectionInfo, Component component, ArrayList vertices, ArrayList arWeight, bool selectionOnly)
      {
        this.selectionInfo = selectionInfo;
        this.component = component;
        this.vertices = new Vertex[vertices.Count];
        this.selectionOnly = selectionOnly;
        this.vertices2.Clear();
        foreach (BaseVertex bv in this.component.ar_Vertexs)
        {
          ((Vertex)bv).generalFlag = false;
        }
        for (int i = 0; i < this.vertices.Length; i++)
        {
          Vertex v = (Vertex)vertices[i];
          this.vertices[i] = v;
          this.vertexPositonsOriginal2.Add(this.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX);
          v.generalFlag = true;
          // With symmetry on and a component symmetry axis set, the mirrored vertex is also
          // flagged when the selection info is selection-only. The partner goes only into
          // vertices2, not into vertices.
          if (this.selectionInfo.op.modelDesigner.IsSymmetryFlagOn && this.component.symmetryAxis > -1 && this.selectionInfo.selectionOnly)
          {
            BaseVertex v2 = BaseVertex.GetSymmetricalVertex(v);
            if (v2 != null)
            {
              if (!this.vertices.Contains(v2))
              {
                ((Vertex)v2).generalFlag = true;
              }
            }
          }
        }
        // One LinkInfo per selected vertex, matching the vertices array by index.
        this.linkInfos = new LinkInfo[this.vertices.Length];
        for (int i = 0; i < this.linkInfos.Length; i++)
        {
          this.linkInfos[i] = new LinkInfo();
        }
        this.arWeight = new float[arWeight.Count];
        for (int i = 0; i < this.arWeight.Length; i++)
        {
          this.arWeight[i] = (float)arWeight[i];
        }
        // vertices2 collects every flagged vertex in component order, i.e. the selected vertices
        // plus any symmetric partners.
        foreach (Vertex v in this.component.ar_Vertexs)
        {
          if (v.generalFlag)
          {
            vertices2.Add(v);
          }
        }
      }
    }
  }
}
