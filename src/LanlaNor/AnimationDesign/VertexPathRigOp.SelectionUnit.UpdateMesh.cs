/*
 * Deforms a selection's vertices along path curves. UpdateMesh first settles each link's curve
 * position. With length maintained, positions are rebuilt from minPosLinkInfo's position plus the
 * shared static offset, which is consumed and reset to zero. Otherwise they revert to their
 * initial values and the offset is added per link. Each linked vertex is then placed by the
 * operation's orientation matrix at that position, twisted and scaled by the neighbouring cubic
 * points, and weight-blended with its original position. Results go to vPos_XXX through a serial
 * or partitioned parallel loop, followed by symmetry updates. LinkInfo, LinkInfo_Object and
 * RecordData are field-only holders.
 */
using System;
using SlimDX;
using System.Collections;
using LanlaNor;
using System.Collections.Concurrent;
using System.Threading.Tasks;

namespace LanlaNor.AnimationDesign
{
  /// <summary>
  /// A rigging operation using vertex paths.
  /// </summary>
  public partial class VertexPathRigOp : BaseModelingOperation
  {
    ///////////////////////////////////////////////
    //
    // incapsulations
    //
    ///////////////////////////////////////////////
    
    private partial class SelectionUnit
    {
      /// <summary>
      /// Recomputes vPos_XXX for every weighted link of this unit from the current driver and
      /// driven curves. Link positions are written back into each LinkInfo.posInCurve, so later
      /// calls start from those values.
      /// </summary>
      internal void UpdateMesh()
      {
        // Leaves before meshUpdateEverPerformed is set, so a component outside a character holder
        // neither moves vertices nor marks the unit as updated.
        if (!this.component.ContainedInCharacterHolder())
        {
          return;
        }

        this.meshUpdateEverPerformed = true;

        // Only the first curve of the driver character is read. Its closed state decides wrapping
        // and its length bounds the portion.
        CurveCharacter chDriver = (CurveCharacter)this.selectionInfo.op.pathCurveCharacter.character;
        Curve crvDriver = (Curve)chDriver.curves[0];

        // Results are computed in world space and mapped back into the component's local space
        // with this inverse. It is built once because every link shares the component frame.
        Matrix matInvert = Matrix.Invert(this.component.frame.CombinedTransformationMatrix);
                
        int constraintAxis = this.selectionInfo.constraintAxis;
        // While constraintAxis2 stays -1, no constraint matrix is applied later; the defaults
        // below only matter once it becomes 1 or 2.
        int constraintAxis2 = -1;
        Vector3 vConstraintAxisBase = Vector3.Zero;
        int constraintSign = 0;
        
        if (constraintAxis == 0 || constraintAxis == 1 || constraintAxis == 2)
        {
          if (this.selectionInfo.refMatIni != null)
          {
            // The rows of directionalMat are read as the basis X, Y and Z axes, and constraintAxis
            // 0, 1 or 2 picks one of them.
            Matrix matCurrentBasis = this.selectionInfo.directionalMat;
            Vector3 vBasisXAxisCurrent = new Vector3(matCurrentBasis.M11, matCurrentBasis.M12, matCurrentBasis.M13);
            Vector3 vBasisYAxisCurrent = new Vector3(matCurrentBasis.M21, matCurrentBasis.M22, matCurrentBasis.M23);
            Vector3 vBasisZAxisCurrent = new Vector3(matCurrentBasis.M31, matCurrentBasis.M32, matCurrentBasis.M33);
            switch (constraintAxis)
            {
              case 0:
                vConstraintAxisBase = vBasisXAxisCurrent;
                break;
              case 1:
                vConstraintAxisBase = vBasisYAxisCurrent;
                break;
              default:
                vConstraintAxisBase = vBasisZAxisCurrent;
                break;
            }
                                    
            // The second and third rows of the initial reference matrix serve as its up and front
            // directions.
            Vector3 refUpVectorDir = new Vector3(this.selectionInfo.refMatIni.matrix.M21, this.selectionInfo.refMatIni.matrix.M22, this.selectionInfo.refMatIni.matrix.M23);
            Vector3 refFrontVectorDir = new Vector3(this.selectionInfo.refMatIni.matrix.M31, this.selectionInfo.refMatIni.matrix.M32, this.selectionInfo.refMatIni.matrix.M33);
            float dotProduct1 = Vector3.Dot(refUpVectorDir, vConstraintAxisBase);
            float dotProduct2 = Vector3.Dot(refFrontVectorDir, vConstraintAxisBase);
            // The reference axis most parallel to the constraint axis wins. Example: dots 0.9 and
            // -0.3 give constraintAxis2 1 with sign 1; dots 0.2 and -0.8 give 2 with sign -1.
            // Equal magnitudes fall to the front axis.
            if (Math.Abs(dotProduct1) > Math.Abs(dotProduct2))
            {
              constraintAxis2 = 1;
              constraintSign = dotProduct1 > 0 ? 1 : -1;
            }
            else
            {
              constraintAxis2 = 2;
              constraintSign = dotProduct2 > 0 ? 1 : -1;
            }
          }
        }
        
        if (linkInfos.Length > 0)
        {
          // With length maintained, the whole portion is laid out again from the driver position,
          // so links keep their spacing along the curve.
          if (this.MaintainLength)
          {
            Curve crvDriven = (Curve)((CurveCharacter)this.minPosLinkInfo.ch.character).curves[0];
            float curvePtPosOffset = VertexPathRigOp.CurvePtPosOffset;
            // The offset is folded into the driver position here and the static is cleared. The
            // per-link loops only add it when MaintainLength is false, so it is applied once and
            // not carried into the next call.
            float posInCurve_Driver = this.minPosLinkInfo.posInCurve + VertexPathRigOp.CurvePtPosOffset;
            VertexPathRigOp.CurvePtPosOffset = 0;
            if (crvDriver.isEnclosed)
            {
              // Wraps into [0,1) on a closed curve. Example: 1.3 gives 0.3, and -0.25 gives -0.25
              // % 1 = -0.25, then 1 - 0.25 = 0.75.
              posInCurve_Driver = posInCurve_Driver % 1;
              if (posInCurve_Driver < 0)
              {
                posInCurve_Driver = 1 + posInCurve_Driver;
              }
              // Length at position 1 is the full world-space length, used to test whether the
              // portion runs past the seam.
              float lengthToEnd_Driver = Curve.GetLengthAtPoint_WorldSpace(crvDriver, 1);
              float lengthToPoint_Driver = Curve.GetLengthAtPoint_WorldSpace(crvDriver, posInCurve_Driver);
              if (lengthToPoint_Driver + this.portionLength < lengthToEnd_Driver)
              {
                // The portion fits before the seam. The end position is found by walking
                // portionLength from the driver position and is capped at 1.
                float posInCurve_Adjusted = Curve.GetPosInCurve(crvDriver, posInCurve_Driver, this.portionLength);
                posInCurve_Adjusted = Math.Min(1, posInCurve_Adjusted);
                for (int i = 0; i < linkInfos.Length; i++)
                {
                  LinkInfo info = linkInfos[i];
                  // Each link is interpolated between the start and end positions. Example: driver
                  // 0.2, end 0.6, relative 0.5 gives 0.4.
                  info.posInCurve = posInCurve_Driver + info.posInCurve_Relative * (posInCurve_Adjusted - posInCurve_Driver);
                }
              }
              else
              {
                // The portion crosses the seam. numCycles counts whole laps and the remainder is
                // turned back into a position measured from 0. Example: length 10, point at 8,
                // portion 4 gives 12/10 = 1 lap and remainder 2.
                int numCycles = (int)((lengthToPoint_Driver + this.portionLength)/lengthToEnd_Driver );
                float posInCurve_Adjusted = Curve.GetPosInCurve(crvDriver, 0, ((lengthToPoint_Driver + this.portionLength) - lengthToEnd_Driver) % lengthToEnd_Driver);
                for (int i = 0; i < linkInfos.Length; i++)
                {
                  LinkInfo info = linkInfos[i];
                  // Adding numCycles makes the end lie past 1 so interpolation runs forward across
                  // the seam before % 1 wraps it. Example: driver 0.8, end 1 + 0.2, relative 0.5
                  // gives 1.0 % 1 = 0.
                  info.posInCurve = (posInCurve_Driver + info.posInCurve_Relative * ((numCycles + posInCurve_Adjusted) - posInCurve_Driver)) % 1;
                }
              }
            }
            else
            {
              float lengthToEnd_Driver = Curve.GetLengthAtPoint_WorldSpace(crvDriver, 1);
              // Without squeezing, the driver may start no later than the position where the
              // remaining length equals portionLength, so the portion fits before the open end.
              // Max(0, ...) covers a portion longer than the curve.
              float lengthFromDrivenEnd_Driver = Math.Max(0, lengthToEnd_Driver - portionLength);
              float posInCurve_DriverMax = Curve.GetPosInCurve(crvDriver, 0, lengthFromDrivenEnd_Driver);
              posInCurve_DriverMax = Math.Max(0, Math.Min(1, posInCurve_DriverMax));
              if (this.selectionInfo.op.allowSqueeze)
              {
                posInCurve_Driver = Math.Max(0, Math.Min(1, posInCurve_Driver));
              }
              else
              {
                posInCurve_Driver = Math.Max(0, Math.Min(posInCurve_DriverMax, posInCurve_Driver));
              }
              // The end position is measured on the driven curve, starting from the clamped driver
              // position.
              float posInCurve_Adjusted = Curve.GetPosInCurve(crvDriven, posInCurve_Driver, this.portionLength);
              
              if (this.selectionInfo.op.allowSqueeze && this.linkInfos.Length > 1)
              {
                // The last link's posInCurve still holds its value from the previous call, since
                // the loop that rewrites it comes later. Adding the saved offset gives where that
                // end would now sit.
                float posInCurve_Driven_LowEnd = this.linkInfos[this.linkInfos.Length-1].posInCurve + curvePtPosOffset;
                float posInCurve_Driven_UpperEnd = Curve.GetPosInCurve(crvDriven, 0, this.portionLength);
                // Example: low end 0.1 and upper end 0.25 gives an end of 0.1, so the portion
                // shrinks toward the curve start instead of keeping its length.
                if (posInCurve_Driven_LowEnd < posInCurve_Driven_UpperEnd)
                {
                  posInCurve_Adjusted = posInCurve_Driven_LowEnd;
                }
              }
                           
              // Clamped to [0,1] so interpolation stays on the open curve.
              posInCurve_Adjusted = Math.Max(0, Math.Min(1, posInCurve_Adjusted));
              for (int i = 0; i < linkInfos.Length; i++)
              {
                LinkInfo info = linkInfos[i];
                info.posInCurve = posInCurve_Driver + info.posInCurve_Relative * (posInCurve_Adjusted - posInCurve_Driver);
              }
            }
          }
          else
          {
            // Without length maintenance, the positions revert to their initial values, and the
            // shared offset is added per link below.
            for (int i = 0; i < linkInfos.Length; i++)
            {
              LinkInfo info = linkInfos[i];
              info.posInCurve = info.posInCurveIni;
            }
          }
          // Runs the serial loop when multithreading is disabled; otherwise the parallel branch
          // computes the same values.
          if (AbstractGraphicWindow.MultiThreadingDisabled || linkInfos.Length < 1)
          {
            for (int i = 0; i < linkInfos.Length; i++)
            {
              LinkInfo info = linkInfos[i];
              // Null links and zero-weight links are skipped entirely, so their vertices keep
              // their current positions and get no symmetry update.
              if (info != null && info.weight != 0.0f)
              {
                CurveCharacter chDriven = (CurveCharacter)info.ch.character;
                Curve crvDriven = (Curve)chDriven.curves[0];
                Matrix matCurveHolding_chDriven = chDriven.GetCurveHoldingMatrix();
                                
                float posInCurve_Driven = info.posInCurve;
                if (!this.MaintainLength)
                {
                  posInCurve_Driven += VertexPathRigOp.CurvePtPosOffset;
                }
                // Wrapping follows the driver curve's closed state, not the driven curve's.
                if (crvDriver.isEnclosed)
                {
                  posInCurve_Driven = posInCurve_Driven % 1;
                  if (posInCurve_Driven < 0)
                  {
                    posInCurve_Driven += 1;
                  }
                }

                // When no orientation matrix is returned, this vertex is not moved, but the
                // symmetry update below still runs with its stored position.
                ReferenceMatrix refMat = this.selectionInfo.op.GetOrientationMatrix(chDriven, posInCurve_Driven);

                if (refMat != null)
                {
                  Matrix mat = refMat.matrix;

                  if (constraintAxis2 == 1 || constraintAxis2 == 2)
                  {
                    // Re-aligns the frame with the constraint axis picked above, using its sign
                    // and the selection's reverse-direction flag.
                    mat = ConstraintMatrix(constraintAxis2, constraintSign, this.selectionInfo.isInReverseDir, vConstraintAxisBase, mat);
                  }
                  
                  // info.vPos is the vertex's offset in the curve frame; transforming it gives a
                  // world-space position at this curve point.
                  Vector3 vPos = Vector3.TransformCoordinate(info.vPos, mat);

                  Vector3 vPos_XYZ = Vector3.Zero;
                  Vector3 derivative1 = Vector3.Zero;
                  Vector3 derivative2 = Vector3.Zero;
                  int index = -1;
                  Curve.GetPoint(crvDriven, posInCurve_Driven, out vPos_XYZ, out derivative1, out derivative2, out index);
                  // The curve point is mapped to world space with the driven character's holding
                  // matrix, so it matches vPos.
                  vPos_XYZ = Vector3.TransformCoordinate(vPos_XYZ, chDriven.GetCurveHoldingMatrix());
                  CubicPoint cpMin = null;
                  CubicPoint cpMax = null;
                  float blendingValue = 0;
                  
                  // Finds the cubic points around this position and the blend factor between them,
                  // from 0 at cpMin to 1 at cpMax.
                  chDriven.GetBetweenPointsAtCurve(0, posInCurve_Driven, out cpMin, out cpMax, out blendingValue);
                  if (cpMin != null && cpMax != null)
                  {
                    // If both neighbours exist but either lacks a reference record, no value is
                    // written for this vertex.
                    if (cpMin.refMatRecord != null && cpMax.refMatRecord != null)
                    {
                      // Twist is linearly blended. Example: angles 0 and 1 at blend 0.25 give
                      // 0.25.
                      float rotationAngle = (1 - blendingValue) * cpMin.rotationAngle + blendingValue * cpMax.rotationAngle;
                      Vector3 vScale = new Vector3(1, 1, 1);
                      Vector3 vScale_Front = new Vector3(1, 1, 1);
                      Vector3 vScale_Front_Rotated = new Vector3(1, 1, 1);
                      // Each point's scale goes into either the rotated slot or the plain slot;
                      // the other slot stays 1,1,1, so it has no effect in the blend.
                      if (cpMin.useRotatedOrientation)
                      {
                        vScale_Front_Rotated = cpMin.vScale;
                      }
                      else
                      {
                        vScale_Front = cpMin.vScale;
                      }
                      Vector3 vScale_Derived_Front = new Vector3(1, 1, 1);
                      Vector3 vScale_Derived_Front_Rotated = new Vector3(1, 1, 1);
                      if (cpMax.useRotatedOrientation)
                      {
                        vScale_Derived_Front_Rotated = cpMax.vScale;
                      }
                      else
                      {
                        vScale_Derived_Front = cpMax.vScale;
                      }
                      vScale = (1 - blendingValue) * vScale_Front + blendingValue * vScale_Derived_Front;
                      
                      // SlimDX applies the leftmost factor first. The rotated-orientation scale
                      // acts before the X twist, so it turns with it; the plain scale acts after
                      // the twist, along the frame's own axes.
                      mat = Matrix.Scaling((1 - blendingValue) * vScale_Front_Rotated + blendingValue * vScale_Derived_Front_Rotated) * Matrix.RotationX(rotationAngle) * Matrix.Scaling(vScale) * mat;
                      vPos = Vector3.TransformCoordinate(info.vPos, mat);
                      vPos = Vector3.TransformCoordinate(vPos, matInvert);
                      // Weight blends with the original position. Example: weight 0.25 moves the
                      // vertex a quarter of the way from vPosOriginal to the computed point.
                      vPos = info.weight * vPos + (1 - info.weight) * info.vPosOriginal;
                      component.ar_VertexGeometryInfos[info.vert.vertexIndexInArray].vPos_XXX = vPos;
                    }
                  }
                  else if (cpMin != null && cpMin.refMatRecord != null)
                  {
                    // The single point's reference frame is moved onto the world curve point, so
                    // the twist and scale pivot there.
                    Matrix matRef = cpMin.refMatRecord.matrix;
                    matRef.M41 = vPos_XYZ.X;
                    matRef.M42 = vPos_XYZ.Y;
                    matRef.M43 = vPos_XYZ.Z;
                    Matrix matRot = matRef;
                    if (cpMin.useRotatedOrientation)
                    {
                      matRot = Matrix.Scaling(cpMin.vScale) * Matrix.RotationX(cpMin.rotationAngle) * matRef;
                    }
                    else
                    {
                      matRot = Matrix.RotationX(cpMin.rotationAngle) * Matrix.Scaling(cpMin.vScale) * matRef;
                    }
                    
                    // Inverse(matRef) expresses vPos in that frame and matRot applies scale and
                    // twist, with the same order rule as above, before returning to world space.
                    vPos = Vector3.TransformCoordinate(vPos, Matrix.Invert(matRef) * matRot);
                    vPos = Vector3.TransformCoordinate(vPos, matInvert);
                    vPos = info.weight * vPos + (1 - info.weight) * info.vPosOriginal;
                    component.ar_VertexGeometryInfos[info.vert.vertexIndexInArray].vPos_XXX = vPos;
                  }
                }

                // The mirror vertex is refreshed from vPos_XXX whether or not a new value was
                // written above.
                if (component.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1)
                {
                  Util.UpdateSymmetricalVertexPosition(info.vert, info.vert.component.ar_VertexGeometryInfos[info.vert.vertexIndexInArray].vPos_XXX);
                }
              }
            }
          }
          else
          {
            // The link range is split into chunks. Each link records only its own result, and the
            // shared offset field is read from several threads at once. Results and the symmetry
            // update are then applied in link order, as in the serial path.
            Vector3?[] computed = new Vector3?[linkInfos.Length];
            // Partitioner.Create yields index ranges, so each task handles a contiguous run of
            // links instead of one delegate call per link.
            Parallel.ForEach(Partitioner.Create(0, linkInfos.Length), (range, loopState) =>
            {
              for (int i = range.Item1; i < range.Item2; i++)
              {
                LinkInfo info = linkInfos[i];
                if (info != null && info.weight != 0.0f)
                {
                  CurveCharacter chDriven = (CurveCharacter)info.ch.character;
                  Curve crvDriven = (Curve)chDriven.curves[0];
                  Matrix matCurveHolding_chDriven = chDriven.GetCurveHoldingMatrix();
                  
                  float posInCurve_Driven = info.posInCurve;
                  if (!this.MaintainLength)
                  {
                    // The static offset is only read here; it was already cleared in the
                    // length-maintaining branch.
                    posInCurve_Driven += VertexPathRigOp.CurvePtPosOffset;
                  }
                  if (crvDriver.isEnclosed)
                  {
                    posInCurve_Driven = posInCurve_Driven % 1;
                    if (posInCurve_Driven < 0)
                    {
                      posInCurve_Driven += 1;
                    }
                  }

                  ReferenceMatrix refMat = this.selectionInfo.op.GetOrientationMatrix(chDriven, posInCurve_Driven);

                  if (refMat != null)
                  {
                    Matrix mat = refMat.matrix;

                    if (constraintAxis2 == 1 || constraintAxis2 == 2)
                    {
                      mat = ConstraintMatrix(constraintAxis2, constraintSign, this.selectionInfo.isInReverseDir, vConstraintAxisBase, mat);
                    }
                    
                    Vector3 vPos = Vector3.TransformCoordinate(info.vPos, mat);

                    Vector3 vPos_XYZ = Vector3.Zero;
                    Vector3 derivative1 = Vector3.Zero;
                    Vector3 derivative2 = Vector3.Zero;
                    int index = -1;
                    Curve.GetPoint(crvDriven, posInCurve_Driven, out vPos_XYZ, out derivative1, out derivative2, out index);
                    vPos_XYZ = Vector3.TransformCoordinate(vPos_XYZ, chDriven.GetCurveHoldingMatrix());
                    CubicPoint cpMin = null;
                    CubicPoint cpMax = null;
                    float blendingValue = 0;

                    chDriven.GetBetweenPointsAtCurve(0, posInCurve_Driven, out cpMin, out cpMax, out blendingValue);
                    if (cpMin != null && cpMax != null)
                    {
                      if (cpMin.refMatRecord != null && cpMax.refMatRecord != null)
                      {
                        float rotationAngle = (1 - blendingValue) * cpMin.rotationAngle + blendingValue * cpMax.rotationAngle;
                        Vector3 vScale = new Vector3(1, 1, 1);
                        Vector3 vScale_Front = new Vector3(1, 1, 1);
                        Vector3 vScale_Front_Rotated = new Vector3(1, 1, 1);
                        if (cpMin.useRotatedOrientation)
                        {
                          vScale_Front_Rotated = cpMin.vScale;
                        }
                        else
                        {
                          vScale_Front = cpMin.vScale;
                        }
                        Vector3 vScale_Derived_Front = new Vector3(1, 1, 1);
                        Vector3 vScale_Derived_Front_Rotated = new Vector3(1, 1, 1);
                        if (cpMax.useRotatedOrientation)
                        {
                          vScale_Derived_Front_Rotated = cpMax.vScale;
                        }
                        else
                        {
                          vScale_Derived_Front = cpMax.vScale;
                        }
                        vScale = (1 - blendingValue) * vScale_Front + blendingValue * vScale_Derived_Front;
                        
                        mat = Matrix.Scaling((1 - blendingValue) * vScale_Front_Rotated + blendingValue * vScale_Derived_Front_Rotated) * Matrix.RotationX(rotationAngle) * Matrix.Scaling(vScale) * mat;
                        vPos = Vector3.TransformCoordinate(info.vPos, mat);
                        vPos = Vector3.TransformCoordinate(vPos, matInvert);
                        vPos = info.weight * vPos + (1 - info.weight) * info.vPosOriginal;
                        // Stored by index instead of written to the component, so vertex arrays
                        // are changed only after the loop.
                        computed[i] = vPos;
                      }
                    }
                    else if (cpMin != null && cpMin.refMatRecord != null)
                    {
                      Matrix matRef = cpMin.refMatRecord.matrix;
                      matRef.M41 = vPos_XYZ.X;
                      matRef.M42 = vPos_XYZ.Y;
                      matRef.M43 = vPos_XYZ.Z;
                      Matrix matRot = matRef;
                      if (cpMin.useRotatedOrientation)
                      {
                        matRot = Matrix.Scaling(cpMin.vScale) * Matrix.RotationX(cpMin.rotationAngle) * matRef;
                      }
                      else
                      {
                        matRot = Matrix.RotationX(cpMin.rotationAngle) * Matrix.Scaling(cpMin.vScale) * matRef;
                      }
                      
                      vPos = Vector3.TransformCoordinate(vPos, Matrix.Invert(matRef) * matRot);
                      vPos = Vector3.TransformCoordinate(vPos, matInvert);
                      vPos = info.weight * vPos + (1 - info.weight) * info.vPosOriginal;
                      computed[i] = vPos;
                    }
                    
                  }

                }
              }
            });
            // Applied in link order after all tasks finish, matching the serial loop's write and
            // symmetry order.
            for (int i = 0; i < linkInfos.Length; i++)
            {
              LinkInfo info = linkInfos[i];
              if (info != null && info.weight != 0.0f)
              {
                // An empty slot means no orientation matrix or no usable reference record, so the
                // stored position is left as is.
                if (computed[i].HasValue)
                {
                  component.ar_VertexGeometryInfos[info.vert.vertexIndexInArray].vPos_XXX = computed[i].Value;
                }
                if (component.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1)
                {
                  Util.UpdateSymmetricalVertexPosition(info.vert, info.vert.component.ar_VertexGeometryInfos[info.vert.vertexIndexInArray].vPos_XXX);
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Per-vertex link to a driven curve: where the vertex sits on the curve, its offset in the
    /// curve frame, and how strongly it follows.
    /// </summary>
    private class LinkInfo
    {
      /// <summary>
      /// Holder of the driven curve character this vertex follows.
      /// </summary>
      public CharacterHolder ch;
      public Vertex vert;
      /// <summary>
      /// Position blended back in when weight is below 1.
      /// </summary>
      public Vector3 vPosOriginal;
      public float dist;


      /// <summary>
      /// Vertex offset in the curve orientation frame, transformed by the orientation matrix in
      /// UpdateMesh.
      /// </summary>
      public Vector3 vPos;

      /// <summary>
      /// Current curve position, rewritten on each update.
      /// </summary>
      public float posInCurve;
      /// <summary>
      /// Position restored when length is not maintained.
      /// </summary>
      public float posInCurveIni;
      /// <summary>
      /// Fraction along the portion used to interpolate between its start and end positions, with 0
      /// at the start and 1 at the end.
      /// </summary>
      public float posInCurve_Relative;

      /// <summary>
      /// Weight 0 excludes the link from updates, and 1 follows the curve fully.
      /// </summary>
      public float weight = 1;
    }

    /// <summary>
    /// Per-object counterpart of LinkInfo, with an original matrix and scale in place of a vertex
    /// and a second character holder.
    /// </summary>
    private class LinkInfo_Object
    {
      public CharacterHolder ch;
      public Matrix matOriginal;
      public Vector3 vScaleOriginal;
      public float dist;

      
      public Matrix mat;
      
      public float posInCurve;
      public float posInCurve_Relative;
      public float posInCurveIni;

      public CharacterHolder ch_Spline;
    }

    /// <summary>
    /// Field-only record of selection state: soft-selection mode, reference vectors and matrices,
    /// path and spline holders, selected cubic points, direction, and constraint axis.
    /// </summary>
    private class RecordData
    {
      public bool isInSoftSelectionMode;
      public ReferenceVector3 refUpVector;
      public ReferenceMatrix refMat;
      public float offsetAngle;

      /// <summary>
      /// Starts as an empty table so it can be filled without a null check.
      /// </summary>
      public Hashtable tb_refUpVector = new Hashtable();

      public CharacterHolder pathCharacter;
      public CharacterHolder selectedSpline;

      /// <summary>
      /// -1 stands for no selected cubic point.
      /// </summary>
      public int selectedCubicPtIndex = -1;
      public ArrayList selectedCubicPts = new ArrayList();
      public bool isInReverseDir;
      /// <summary>
      /// -1 stands for no axis, as in UpdateMesh, which only constrains for values 0 to 2.
      /// </summary>
      public int constraintAxis = -1;
      public bool maintainObjectOrientation;
    }
  }
}
