/*
 * Spins or flips selected mesh edges on the editable mesh characters of the model designer.
 * SpinEdge gathers, per character and per enabled component (using the base mesh when subdivided),
 * the selected edges that can be spun, or else falls back to the highlighted edge. It then removes
 * each edge and reconnects its two polygons between vertices chosen by the view direction, and
 * afterwards relaxes, projects, mirrors and resubdivides. FlipEdgeVertexOrder swaps the endpoints
 * of selected edges and of their symmetric twins. Both methods follow the same order: build
 * aligned ArrayLists, create a temporary undo key, record smooth group info, block rendering, edit
 * inside try, confirm or recover the key, clear the records and unblock rendering. The two crease
 * methods check the guards and then delegate.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO.Compression;
using System.Windows.Forms;
using System.Media;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using SlimDX;
using D3D = SlimDX.Direct3D9;
using LanlaNor;
using SDXF = SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
  public partial class ModelDesigner : IVertexSelector
  {
    /// <summary>
    /// cw picks the spin direction as seen from the camera, relax smooths the vertices around each
    /// new edge, and highlightedEdgeOnly skips the mode checks and the selection scan so that only
    /// the highlighted edge is spun.
    /// </summary>
    void SpinEdge(bool cw, bool relax, bool highlightedEdgeOnly)
    {
      if (streamLineEngine.HighlightedPoly != null)
      {
        // A highlighted polygon that belongs to a component takes precedence: its polygons are
        // triangulated instead, and no edge is spun.
        if (streamLineEngine.HighlightedPoly.ContainedInComponent())
        {
          TriangulatePolys(true);
          return;
        }
      }

      if (UIProcessBlocked)
        return;

      // The mode checks apply only to selection-driven spins, and only when sub-object editing is
      // not allowed in every mode.
      if (!highlightedEdgeOnly)
      {
        if (!streamLineEngine.WorkOnSubobjectsInAllModes)
        {
          if (
              (currentObjectMode != ObjectMode.vertex) &&
              (currentObjectMode != ObjectMode.edge) && 
              (currentObjectMode != ObjectMode.polygon)
             )
            return;

          // Vertex and polygon modes get past this point only when element sensitivity is on,
          // while edge mode always does.
          if (currentObjectMode != ObjectMode.edge)
          {
            if (!streamLineEngine.isElementSensitive)
              return;
          }
        }
      }

      if (characterCurrent != null)
      {
        if (characterCurrent.isMeshObject)
        {
          // These lists run in parallel: index i of each outer list belongs to arCharacters[i],
          // and each inner list is indexed by component in the same order as arSelectedComponents.
          ArrayList arCharacters = new ArrayList();
          ArrayList arArSelectedComponents = new ArrayList();
          ArrayList arArArSelectedEdges = new ArrayList();
          ArrayList arArArSpinAlongFlag = new ArrayList();
          ArrayList arArArArRelatedPolys = new ArrayList();
          // Set as soon as any selected edge is met, even one filtered out later. It turns off the
          // highlighted-edge fallback and marks each new edge as selected.
          bool selectedVertexMode = false;

          foreach (CharacterHolder chTemp in AllSelectedEditableMeshCharacters)
          {
            // Selection is only scanned in edge mode when highlightedEdgeOnly is false, so in
            // every other case only the highlighted-edge path can supply work.
            if (highlightedEdgeOnly)
              break;

            if (currentObjectMode != ObjectMode.edge)
              break;

            ArrayList arSelectedComponents = new ArrayList();
            ArrayList arArSelectedEdges = new ArrayList();
            ArrayList arSpinAlongFlag = new ArrayList();
            ArrayList arArRelatedPolys = new ArrayList();

            foreach (Component componentCurrent0 in chTemp.components)
            {
              if (!componentCurrent0.Disabled)
              {
                Component componentCurrent = componentCurrent0;

                // Subdivided components are edited on their base mesh, and resubdivided after the
                // spin.
                if (componentCurrent.Subdivided)
                {
                  componentCurrent = componentCurrent.baseMeshComponent;
                }

                ArrayList arSelectedEdges = new ArrayList();

                foreach (Edge edgeTemp in componentCurrent.ar_Edges)
                {
                  if (edgeTemp.selected)
                    selectedVertexMode = true;

                  if (!edgeTemp.selected)
                    continue;

                  if (edgeTemp.IsHidden())
                    continue;

                  // A spinnable edge needs two visible adjacent polygons, so open boundary edges
                  // and edges beside hidden faces are skipped.
                  if (edgeTemp.GetPolyA() == null)
                    continue;

                  if (edgeTemp.GetPolyA().hidden)
                    continue;

                  if (edgeTemp.GetPolyB() == null)
                    continue;

                  if (edgeTemp.GetPolyB().hidden)
                    continue;

                  // An edge is kept only if neither of its polygons has another selected edge, so
                  // that no two spins edit the same polygon. For example, two selected edges on
                  // one triangle reject each other and neither is spun.
                  bool doIt = true;

                  for (int j = 0; j < 2; j++)
                  {
                    Polygon polyTemp;

                    if (j == 0)
                      polyTemp = edgeTemp.GetPolyA();
                    else
                      polyTemp = edgeTemp.GetPolyB();

                    foreach (Edge edgeTemp0 in polyTemp.GetEdgeArray())
                    {
                      if (edgeTemp0 == edgeTemp)
                        continue;

                      if (edgeTemp0.selected)
                      {
                        doIt = false;
                        break;
                      }
                    }
                  }

                  if (doIt)
                    arSelectedEdges.Add(edgeTemp);
                }

                bool spinAlongFlag = true;

                // With symmetry on an axis, a majority vote picks which side RebuildSymmetrySide
                // keeps. With 3 negative edges and 2 positive edges the flag becomes false, a tie
                // keeps it true, and neutral edges do not count.
                if (IsSymmetryFlagOn)
                {
                  if (componentCurrent.symmetryAxis > -1)
                  {
                    ArrayList arSpinAlong = new ArrayList();
                    ArrayList arSpinOppo = new ArrayList();
                    ArrayList arNeu = new ArrayList();

                    foreach (Edge edgeTemp in arSelectedEdges)
                    {
                      if (Edge.IsSymmetricalPositive(edgeTemp))
                        arSpinAlong.Add(edgeTemp);
                      else if (Edge.IsSymmetricalNegative(edgeTemp))
                        arSpinOppo.Add(edgeTemp);
                      else
                        arNeu.Add(edgeTemp);
                    }

                    if (arSpinOppo.Count > arSpinAlong.Count)
                    {
                      spinAlongFlag = false;
                    }
                    else
                    {
                      spinAlongFlag = true;
                    }
                  }
                }

                // Components that end up with no spinnable edge add nothing, so the parallel lists
                // stay aligned.
                if (arSelectedEdges.Count > 0)
                {
                  arSelectedComponents.Add(componentCurrent);
                  arSpinAlongFlag.Add(spinAlongFlag);
                  arArSelectedEdges.Add(arSelectedEdges);

                  // generalFlag is cleared on every polygon, then set on every polygon touching
                  // either endpoint of a kept edge. The flagged ring is what the undo key saves.
                  foreach (Polygon polyTemp in componentCurrent.ar_Polys)
                  {
                    polyTemp.generalFlag = false;
                  }

                  foreach (Edge edgeTemp in arSelectedEdges)
                  {
                    for (int i0 = 0; i0 < 2; i0++)
                    {
                      Vertex vertTemp;

                      if (i0 == 0)
                        vertTemp = edgeTemp.GetVertA();
                      else
                        vertTemp = edgeTemp.GetVertB();

                      foreach (Edge edgeTemp0 in vertTemp.GetEdgeArray())
                      {
                        if (edgeTemp0.GetPolyA() != null)
                          edgeTemp0.GetPolyA().generalFlag = true;

                        if (edgeTemp0.GetPolyB() != null)
                          edgeTemp0.GetPolyB().generalFlag = true;
                      }
                    }
                  }

                  ArrayList arSelectedPolys = new ArrayList();

                  arArRelatedPolys.Add(arSelectedPolys);

                  foreach (Polygon polyTemp in componentCurrent.ar_Polys)
                  {
                    // With symmetry active, every polygon of the component goes into the undo
                    // data, not only the flagged ring.
                    if ((polyTemp.generalFlag) ||
                        ((IsSymmetryFlagOn) && (componentCurrent.symmetryAxis > -1)))
                    {
                      arSelectedPolys.Add(polyTemp);
                    }
                  }
                }
              }
            }

            // A character is listed only if at least one of its components has edges, keeping
            // arCharacters aligned with the other outer lists.
            if (arSelectedComponents.Count > 0)
            {
              arCharacters.Add(chTemp);
              arArSelectedComponents.Add(arSelectedComponents);
              arArArSelectedEdges.Add(arArSelectedEdges);
              arArArSpinAlongFlag.Add(arSpinAlongFlag);
              arArArArRelatedPolys.Add(arArRelatedPolys);
            }
          }

          Edge edgeHightlighted = streamLineEngine.HighlightedEdge;

          // The fallback runs only when no selected edge was seen anywhere, and only for a
          // highlighted edge that has two polygons.
          if ((!selectedVertexMode) && (edgeHightlighted != null))
          {
            if (edgeHightlighted.ContainedInComponent())
            {
              if (edgeHightlighted.GetPolyA() != null)
              {
                if (edgeHightlighted.GetPolyB() != null)
                {
                  Component compTemp = edgeHightlighted.component;

                  if (compTemp.Subdivided)
                  {
                    // An edge of a subdivided mesh is mapped through
                    // edgeSubdivisionInfosTopParentEdgeIndex to its top parent edge on the base
                    // mesh, which is the one that gets spun.
                    int edgeIndexBase = compTemp.edgeSubdivisionInfosTopParentEdgeIndex[edgeHightlighted.edgeIndexInArray];

                    compTemp = compTemp.baseMeshComponent;

                    edgeHightlighted = (Edge)compTemp.ar_Edges[edgeIndexBase];
                  }

                  {
                    // Builds an entry for one character, one component and one edge in each
                    // parallel list, with the same nesting depth as the selection path so that the
                    // loop below can read either the same way.
                    ArrayList arSpinAlongFlag = new ArrayList();

                    arArArSpinAlongFlag.Add(arSpinAlongFlag);

                    bool spinAlongFlag = true;

                    if (IsSymmetryFlagOn)
                    {
                      if (compTemp.symmetryAxis > -1)
                      {
                        // A single edge spins along the positive side unless it lies on the
                        // negative side.
                        spinAlongFlag = (!Edge.IsSymmetricalNegative(edgeHightlighted));
                      }
                    }

                    arSpinAlongFlag.Add(spinAlongFlag);
                    arCharacters.Add(compTemp.characterHolder);

                    ArrayList arSelectedComponents = new ArrayList();

                    arSelectedComponents.Add(compTemp);
                    arArSelectedComponents.Add(arSelectedComponents);

                    ArrayList arArSelectedEdges = new ArrayList();

                    ArrayList arSelectedEdges0 = new ArrayList();

                    arSelectedEdges0.Add(edgeHightlighted);

                    arArSelectedEdges.Add(arSelectedEdges0);
                    arArArSelectedEdges.Add(arArSelectedEdges);

                    ArrayList arRelatedPolys = new ArrayList();
                    ArrayList arArRelatedPolys = new ArrayList();

                    arArRelatedPolys.Add(arRelatedPolys);

                    arArArArRelatedPolys.Add(arArRelatedPolys);

                    // The related polygons are the whole component under symmetry. Otherwise they
                    // are the polygons from the smooth groups of both endpoints, with Contains
                    // removing duplicates.
                    if ((IsSymmetryFlagOn) && (compTemp.symmetryAxis > -1))
                    {
                      foreach (Polygon polyTemp in compTemp.ar_Polys)
                      {
                        arRelatedPolys.Add(polyTemp);
                      }
                    }
                    else
                    {
                      for (int i0 = 0; i0 < 2; i0++)
                      {
                        foreach (Polygon polyTemp in ((i0 == 0) ? edgeHightlighted.GetVertA() : edgeHightlighted.GetVertB()).GetAllPolysFromSmoothGroups())
                        {
                          if (arRelatedPolys.Contains(polyTemp))
                            continue;

                          arRelatedPolys.Add(polyTemp);
                        }
                      }
                    }
                  }
                }
              }
            }
          }

          if (arCharacters.Count > 0)
          {
            Cursor cursorSaved = mainForm.Cursor;

            mainForm.Cursor = Cursors.WaitCursor;

            UndoRedoManager.UndoRedoFlags undoRedoFlags = new UndoRedoManager.UndoRedoFlags();

            // Under symmetry, the undo key is told not to clear vertex symmetry info.
            if (IsSymmetryFlagOn)
            {
              undoRedoFlags.vertexSymmetryInfoClearingSuppressed = true;
            }

            // The temporary key must exist before any mesh is changed. It is confirmed after the
            // loop succeeds, or restored in the catch.
            undoRedoManager.CreateTemperaryBreakEdgeKey("Spin edges", arCharacters, arArSelectedComponents, arArArArRelatedPolys, undoRedoFlags);

            foreach (ArrayList arSelectedComponentsTemp in arArSelectedComponents)
            {
              // Smooth group info is captured before the topology changes. It is applied per
              // component after the edit and cleared after the try/catch.
              Component.RecordVertexSmoothGroupInfoRecord(arSelectedComponentsTemp);
            }

            // Rendering stays blocked during the edit and is unblocked after the try/catch, on
            // both the success path and the failure path.
            graphicWindow.renderBlocked = true;

            try
            {
              for (int i0 = 0; i0 < arCharacters.Count; i0++)
              {
                CharacterHolder characterTemp = (CharacterHolder)arCharacters[i0];

                ArrayList arSelectedComponents = (ArrayList)arArSelectedComponents[i0];
                ArrayList arArSelectedEdges = (ArrayList)arArArSelectedEdges[i0];
                ArrayList arSpinAlongFlag = (ArrayList)arArArSpinAlongFlag[i0];

                for (int i1 = 0; i1 < arSelectedComponents.Count; i1++)
                {
                  Component componentTemp = (Component)arSelectedComponents[i1];

                  bool spinAlongFlag = (bool)arSpinAlongFlag[i1];

                  ArrayList arSelectedEdges = (ArrayList)arArSelectedEdges[i1];

                  // Each edge reserves one vertex and three polygons, so four edges grow the
                  // arrays by 4 vertices and 12 polygons before any spin runs.
                  int numVertexsToAdd = 0;
                  int numPolysToAdd = 0;

                  foreach (Edge edgeTemp in arSelectedEdges)
                  {
                    numVertexsToAdd += 1;
                    numPolysToAdd += 3;
                  }

                  componentTemp.ExpandVertexArray(numVertexsToAdd);
                  componentTemp.ExpandPolyArray(numPolysToAdd);

                  // When normals were edited beforehand, the vertices around each edge are flagged
                  // so that their normals are treated as modified.
                  if (componentTemp.normalsModifiedBeforeOperation)
                  {
                    foreach (Edge edgeTemp in arSelectedEdges)
                    {
                      edgeTemp.SetSurroundingVerticesNormalModifyFlags();
                    }
                  }
                  
                  ArrayList arVertsToRelax = new ArrayList();

                  foreach (Edge edgeTemp in arSelectedEdges)
                  {
                    // For each endpoint this finds the far end of its other edge on polyA and on
                    // polyB: AFar is on polyA at vertA, ANear is on polyB at vertA, BNear is on
                    // polyA at vertB and BFar is on polyB at vertB. If several edges match, the
                    // last one wins.
                    Vertex vertAFarVert = null;
                    Vertex vertANearVert = null;
                    Vertex vertBNearVert = null;
                    Vertex vertBFarVert = null;

                    foreach (Edge edgeTemp0 in edgeTemp.GetVertA().GetEdgeArray())
                    {
                      if (edgeTemp0 != edgeTemp)
                      {
                        if ((edgeTemp0.GetPolyA() == edgeTemp.GetPolyA()) || (edgeTemp0.GetPolyB() == edgeTemp.GetPolyA()))
                        {                          
                          vertAFarVert = (edgeTemp0.GetVertA() != edgeTemp.GetVertA()) ? edgeTemp0.GetVertA() : edgeTemp0.GetVertB();
                        }

                        if ((edgeTemp0.GetPolyA() == edgeTemp.GetPolyB()) || (edgeTemp0.GetPolyB() == edgeTemp.GetPolyB()))
                        {                          
                          vertANearVert = (edgeTemp0.GetVertA() != edgeTemp.GetVertA()) ? edgeTemp0.GetVertA() : edgeTemp0.GetVertB();
                        }
                      }
                    }

                    foreach (Edge edgeTemp0 in edgeTemp.GetVertB().GetEdgeArray())
                    {
                      if (edgeTemp0 != edgeTemp)
                      {
                        if ((edgeTemp0.GetPolyA() == edgeTemp.GetPolyA()) || (edgeTemp0.GetPolyB() == edgeTemp.GetPolyA()))
                        {                          
                          vertBNearVert = (edgeTemp0.GetVertA() != edgeTemp.GetVertB()) ? edgeTemp0.GetVertA() : edgeTemp0.GetVertB();
                        }

                        if ((edgeTemp0.GetPolyA() == edgeTemp.GetPolyB()) || (edgeTemp0.GetPolyB() == edgeTemp.GetPolyB()))
                        {                          
                          vertBFarVert = (edgeTemp0.GetVertA() != edgeTemp.GetVertB()) ? edgeTemp0.GetVertA() : edgeTemp0.GetVertB();
                        }
                      }
                    }

                    // All four neighbours must be found, otherwise the edge is silently left as it
                    // is.
                    if ((vertAFarVert != null) &&
                        (vertANearVert != null) &&
                        (vertBNearVert != null) &&
                        (vertBFarVert != null))
                    {                      
                      BaseVertex vertATemp = edgeTemp.GetVertA();
                      BaseVertex vertBTemp = edgeTemp.GetVertB();

                      // vArm1 runs from vertA to vertB in world space, and vArm2 runs from ANear
                      // to BNear. Both use the component's combined frame transform.
                      Vector3 vArm1 = Vector3.TransformCoordinate(((Vertex)vertBTemp).component.ar_VertexGeometryInfos[((Vertex)vertBTemp).vertexIndexInArray].vPos_XXX, componentTemp.frame.CombinedTransformationMatrix) - Vector3.TransformCoordinate(((Vertex)vertATemp).component.ar_VertexGeometryInfos[((Vertex)vertATemp).vertexIndexInArray].vPos_XXX, componentTemp.frame.CombinedTransformationMatrix);
                      Vector3 vArm2 = Vector3.TransformCoordinate(vertBNearVert.component.ar_VertexGeometryInfos[vertBNearVert.vertexIndexInArray].vPos_XXX, componentTemp.frame.CombinedTransformationMatrix) - Vector3.TransformCoordinate(vertANearVert.component.ar_VertexGeometryInfos[vertANearVert.vertexIndexInArray].vPos_XXX, componentTemp.frame.CombinedTransformationMatrix);

                      Vector3 arWorldDirs_V_X = My3DUtil.NormalizeVector3(graphicWindow.selectedPresentTarget.vEyeLookAtPt - graphicWindow.selectedPresentTarget.vEyePt);

                      // Removing each arm's component along the view direction projects both arms
                      // onto the screen plane, so the cross product below measures winding on
                      // screen only.
                      vArm1 = vArm1 - Vector3.Dot(vArm1, arWorldDirs_V_X) * arWorldDirs_V_X;
                      vArm2 = vArm2 - Vector3.Dot(vArm2, arWorldDirs_V_X) * arWorldDirs_V_X;

                      Vertex vertFirstToConnect;
                      Vertex vertSecondToConnect;

                      // The sign of the projected cross product along the direction toward the
                      // viewer gives the on-screen winding. A clockwise spin connects BNear to
                      // ANear when that sign is positive and BFar to AFar otherwise, and a
                      // counter-clockwise spin reverses the test. For example, a positive sign
                      // with cw set connects BNear and ANear.
                      if (cw)
                      {
                        if (Vector3.Dot(-arWorldDirs_V_X, Vector3.Cross(vArm1, vArm2)) > 0.0f)
                        {
                          vertFirstToConnect = vertBNearVert;
                          vertSecondToConnect = vertANearVert;
                        }
                        else
                        {
                          vertFirstToConnect = vertBFarVert;
                          vertSecondToConnect = vertAFarVert;
                        }
                      }
                      else
                      {
                        if (Vector3.Dot(-arWorldDirs_V_X, Vector3.Cross(vArm1, vArm2)) < 0.0f)
                        {
                          vertFirstToConnect = vertBNearVert;
                          vertSecondToConnect = vertANearVert;
                        }
                        else
                        {
                          vertFirstToConnect = vertBFarVert;
                          vertSecondToConnect = vertAFarVert;
                        }
                      }

                      ArrayList arVerts;
                      ArrayList arPolys;
                      bool isAPolyA;
                      Polygon polyOrigin;

                      // Removing the edge merges its two polygons into polyOrigin. If the removal
                      // fails, the edge is skipped and no new edge is made.
                      if (Util.RemoveClosedEdge(componentTemp, edgeTemp, false, out arVerts, out arPolys, out isAPolyA, out polyOrigin))
                      {
                        Edge edgeNew;
                        Vertex vertTempA;
                        Edge edgeTemp0;
                        Polygon polyNew0;
                        Polygon polyNew1;
                        Polygon polyNew2;

                        // Splits polyOrigin with a new edge between the two chosen vertices, which
                        // completes the spin.
                        Util.CreateAnEdgeBtwTwoVertices(componentTemp, polyOrigin, vertFirstToConnect, vertSecondToConnect, false, out edgeNew, out edgeTemp0, out vertTempA, out polyNew0, out polyNew1, out polyNew2);

                        if (selectedVertexMode)
                        {
                          edgeNew.selected = true;
                        }

                        if (relax)
                        {
                          // generalFlag removes duplicates among the vertices of the two polygons
                          // beside the new edge. All are set true, then each is added on its first
                          // visit and cleared, so the shared endpoints are added only once for
                          // this edge.
                          BaseVertex[] vertArParentPolyA = edgeNew.GetPolyA().GetVertexArray();
                          BaseVertex[] vertArParentPolyB = edgeNew.GetPolyB().GetVertexArray();

                          foreach (Vertex vertTemp in vertArParentPolyA)
                          {
                            vertTemp.generalFlag = true;
                          }

                          foreach (Vertex vertTemp in vertArParentPolyB)
                          {
                            vertTemp.generalFlag = true;
                          }

                          foreach (Vertex vertTemp in vertArParentPolyA)
                          {
                            if (vertTemp.generalFlag)
                            {
                              vertTemp.generalFlag = false;
                              arVertsToRelax.Add(vertTemp);
                            }
                          }

                          foreach (Vertex vertTemp in vertArParentPolyB)
                          {
                            if (vertTemp.generalFlag)
                            {
                              vertTemp.generalFlag = false;
                              arVertsToRelax.Add(vertTemp);
                            }
                          }

                        }
                      }
                    }

                  }

                  // Relaxing runs once, after all edges of this component are spun.
                  if (relax)
                  {
                    Util.RelaxVertices(componentTemp, arVertsToRelax, false);
                  }

                  // With a retopology reference, the vertices collected for relaxing are cast
                  // along their normals onto the reference. That list is filled only when relax is
                  // set, so nothing is projected otherwise.
                  if (sceneExplorerControl.HasRetopoReferenceObject)
                  {
                    componentTemp.UpdateNormals(arVertsToRelax, false);

                    foreach (Vertex vertTemp in arVertsToRelax)
                    {
                      Vector3 vNorm = vertTemp.GetAverageNormal(false);

                      Vector3 vPosTransformed = Vector3.TransformCoordinate(vertTemp.component.ar_VertexGeometryInfos[vertTemp.vertexIndexInArray].vPos_XXX, componentTemp.frame.CombinedTransformationMatrix);
                      Vector3 vNormTransformed = Vector3.TransformNormal(vNorm, componentTemp.frame.CombinedTransformationMatrix);

                      Polygon polyOut;
                      Vector3 vHitPoint;

                      sceneExplorerControl.GetNonScreenIntersectPoint(vPosTransformed, vNormTransformed, out polyOut, out vHitPoint);

                      if (polyOut != null)
                      {
                        // The hit point is brought back into local space with the inverse of the
                        // same combined transform, and only when a polygon was hit.
                        vertTemp.component.ar_VertexGeometryInfos[vertTemp.vertexIndexInArray].vPos_XXX = Vector3.TransformCoordinate(vHitPoint, Matrix.Invert(componentTemp.frame.CombinedTransformationMatrix));
                      }
                    }
                  }

                  // The mirrored half of the component is rebuilt from the side chosen by
                  // spinAlongFlag.
                  if (IsSymmetryFlagOn)
                  {
                    if (componentTemp.symmetryAxis > -1)
                    {
                      Util.RebuildSymmetrySide(componentTemp, spinAlongFlag);
                    }
                  }

                  // After the spin the mesh is rebuilt, the selection is synchronised from the
                  // edges, the component is deselected, the recorded smooth groups are reapplied,
                  // and symmetry info is cleared when symmetry is off.
                  componentTemp.UpdateMesh();

                  componentTemp.SynclonizeSelectionByEdges();

                  componentTemp.selected = false;

                  Component.ApplyVertexSmoothGroupInfoRecord(componentTemp, IsSymmetryFlagOn);

                  if (!IsSymmetryFlagOn)
                  {
                    Component.ClearSymmetryInfo(componentTemp);
                  }

                  // A component with a subdivision component and at least one vertex is
                  // resubdivided at its stored level.
                  if (componentTemp.subdivisionComponent != null)
                  {
                    if (componentTemp.totalNumVertexs > 0)
                    {
                      Component.SubDivideComponent(componentTemp, componentTemp.subdivisionLevel);
                    }
                  }
                }

                // Profile data is recomputed once per character, after all of its components are
                // edited.
                characterTemp.ComputeProfileData();
              }

              undoRedoManager.ConfirmTemperaryKey();
              undoRedoManager.RemoveRedundantData();

              changeFlags.selectionChanged = true;
            }
            catch (Exception ex)
            {
              // On any exception the stack trace is shown only in debug mode, and the mesh is
              // rolled back from the temporary key.
              if (AbstractGraphicWindow.DebugingStatic)
              {
                MessageBox.Show(ex.ToString());
              }

              undoRedoManager.RecoverFromTemperaryKey();
            }

            // Runs after both success and failure, so the recorded smooth group info never
            // outlives the operation.
            foreach (ArrayList arSelectedComponentsTemp in arArSelectedComponents)
            {
              Component.ClearVertexSmoothGroupInfoRecord(arSelectedComponentsTemp);
            }

            graphicWindow.renderBlocked = false;

            changeFlags.selectionChanged = true;

            mainForm.Cursor = cursorSaved;
          }
        }
      }
    }

    /// <summary>
    /// Only acts in edge mode, then delegates to edgeSubdCreaseOp.
    /// </summary>
    public void UncreaseSelectedEdges()
    {
      if (UIProcessBlocked)
        return;

      if (currentObjectMode != ObjectMode.edge)
        return;
      edgeSubdCreaseOp.UncreaseSelectedEdges();
    }

    /// <summary>
    /// Only acts in edge mode, then delegates the crease reset to edgeSubdCreaseOp.
    /// </summary>
    public void ResetIndividualEdgeCreaseInfo()
    {
      if (UIProcessBlocked)
        return;

      if (currentObjectMode != ObjectMode.edge)
        return;

      edgeSubdCreaseOp.ResetIndividualEdgeCreaseInfo();
    }

    /// <summary>
    /// Swaps the vertex A and vertex B roles of every selected, visible edge, and of each symmetric
    /// twin when symmetry is on, all under one undo step.
    /// </summary>
    void FlipEdgeVertexOrder()
    {
      if (UIProcessBlocked)
        return;

      if (currentObjectMode != ObjectMode.edge)
        return;

      if (characterCurrent != null)
      {
        if (characterCurrent.isMeshObject)
        {
          // The wait cursor is set before the scan and restored at the end, even when nothing was
          // selected.
          Cursor cursorSaved = mainForm.Cursor;

          mainForm.Cursor = Cursors.WaitCursor;

          ArrayList arCharacters = new ArrayList();
          ArrayList arArSelectedComponents = new ArrayList();
          ArrayList arArArSelectedEdges = new ArrayList();
          ArrayList arArArArRelatedPolys = new ArrayList();

          foreach (CharacterHolder chTemp in AllSelectedEditableMeshCharacters)
          {
            ArrayList arSelectedComponents = new ArrayList();
            ArrayList arArSelectedEdges = new ArrayList();
            ArrayList arArRelatedPolys = new ArrayList();

            foreach (Component componentCurrent0 in chTemp.components)
            {
              if (!componentCurrent0.Disabled)
              {
                Component componentCurrent = componentCurrent0;

                if (componentCurrent.Subdivided)
                  componentCurrent = componentCurrent.baseMeshComponent;

                ArrayList arSelectedEdges = new ArrayList();

                // Unlike a spin, a flip accepts boundary edges and edges that share a polygon;
                // only selection and visibility are checked.
                foreach (Edge edgeTemp in componentCurrent.ar_Edges)
                {
                  if (!edgeTemp.selected)
                    continue;

                  if (edgeTemp.IsHidden())
                    continue;

                  arSelectedEdges.Add(edgeTemp);
                }

                if (arSelectedEdges.Count > 0)
                {
                  arSelectedComponents.Add(componentCurrent);
                  arArSelectedEdges.Add(arSelectedEdges);

                  ArrayList arSelectedPolys = new ArrayList();

                  arArRelatedPolys.Add(arSelectedPolys);

                  if (arSelectedEdges.Count > 0)
                  {
                    foreach (Polygon polyTemp in componentCurrent.ar_Polys)
                    {
                      polyTemp.generalFlag = false;
                    }

                    // The undo data covers the polygons beside each selected edge, or every
                    // polygon when symmetry is active on an axis.
                    foreach (Edge edgeTemp in arSelectedEdges)
                    {
                      if (edgeTemp.GetPolyA() != null)
                        edgeTemp.GetPolyA().generalFlag = true;

                      if (edgeTemp.GetPolyB() != null)
                        edgeTemp.GetPolyB().generalFlag = true;
                    }

                    foreach (Polygon polyTemp in componentCurrent.ar_Polys)
                    {
                      if ((polyTemp.generalFlag) || 
                        ((IsSymmetryFlagOn) && (componentCurrent.symmetryAxis > -1)))
                      {
                        arSelectedPolys.Add(polyTemp);
                      }
                    }
                  }
                }
              }
            }

            if (arSelectedComponents.Count > 0)
            {
              arCharacters.Add(chTemp);
              arArSelectedComponents.Add(arSelectedComponents);
              arArArSelectedEdges.Add(arArSelectedEdges);
              arArArArRelatedPolys.Add(arArRelatedPolys);
            }
          }

          if (arCharacters.Count > 0)
          {
            UndoRedoManager.UndoRedoFlags undoRedoFlags = new UndoRedoManager.UndoRedoFlags();

            if (IsSymmetryFlagOn)
            {
              undoRedoFlags.vertexSymmetryInfoClearingSuppressed = true;
            }

            // This key records edge vertex order and takes no polygon lists, unlike the spin key.
            undoRedoManager.CreateTemperaryEdgeVertexOrderKey("Flip edge vertex order", arCharacters, arArSelectedComponents, undoRedoFlags);

            foreach (ArrayList arSelectedComponentsTemp in arArSelectedComponents)
            {
              Component.RecordVertexSmoothGroupInfoRecord(arSelectedComponentsTemp);
            }

            graphicWindow.renderBlocked = true;

            try
            {
              bool doneEdgeVertexOrderChange = false;

              for (int i0 = 0; i0 < arCharacters.Count; i0++)
              {
                CharacterHolder characterTemp = (CharacterHolder)arCharacters[i0];

                ArrayList arSelectedComponents = (ArrayList)arArSelectedComponents[i0];
                ArrayList arArSelectedEdges = (ArrayList)arArArSelectedEdges[i0];

                for (int i1 = 0; i1 < arSelectedComponents.Count; i1++)
                {
                  Component componentTemp = (Component)arSelectedComponents[i1];

                  bool doneEdgeVertexOrderChangeForCurrentComponent = false;

                  ArrayList arSelectedEdges = (ArrayList)arArSelectedEdges[i1];

                  if (arSelectedEdges.Count > 0)
                  {
                    doneEdgeVertexOrderChange = true;

                    doneEdgeVertexOrderChangeForCurrentComponent = true;

                    // generalFlag marks edges not yet flipped. If an edge and its mirror are both
                    // selected, the first flips both and clears the mirror's flag, so the loop
                    // skips the mirror and does not swap it back.
                    foreach (Edge edgeTemp in componentTemp.ar_Edges)
                    {
                      edgeTemp.generalFlag = true;
                    }

                    foreach (Edge edgeTemp in arSelectedEdges)
                    {
                      if (edgeTemp.generalFlag)
                      {
                        edgeTemp.generalFlag = false;

                        BaseVertex vertTemp = edgeTemp.GetVertA();

                        edgeTemp.SetVertA(edgeTemp.GetVertB());
                        edgeTemp.SetVertB(vertTemp);

                        // The symmetric twin is flipped together with its edge, but only if it has
                        // not been flipped already in this pass.
                        if ((IsSymmetryFlagOn)  && (componentTemp.symmetryAxis > -1))
                        {
                          BaseEdge edgeTempSym = edgeTemp.GetSymmetricalEdge();

                          if (edgeTempSym != null)
                          {
                            if (edgeTempSym.generalFlag)
                            {
                              edgeTempSym.generalFlag = false;

                              vertTemp = edgeTempSym.GetVertA();

                              edgeTempSym.SetVertA(edgeTempSym.GetVertB());
                              edgeTempSym.SetVertB(vertTemp);
                            }
                          }
                        }
                      }
                    }
                  }

                  if (doneEdgeVertexOrderChangeForCurrentComponent)
                  {
                    componentTemp.UpdateMesh();

                    // Smooth group info is reapplied with false here whether or not symmetry is
                    // on, unlike in the spin.
                    Component.ApplyVertexSmoothGroupInfoRecord(componentTemp, false);

                    if (componentTemp.subdivisionComponent != null)
                    {
                      if (componentTemp.totalNumVertexs > 0)
                      {
                        Component.SubDivideComponent(componentTemp, componentTemp.subdivisionLevel);
                      }
                    }
                  }
                }

                characterTemp.ComputeProfileData();
              }

              // The key is kept and OnEdgeOperationPerformed is raised only if some component had
              // edges to flip. Otherwise the temporary key is unconfirmed.
              if (doneEdgeVertexOrderChange)
              {
                undoRedoManager.ConfirmTemperaryKey();
                undoRedoManager.RemoveRedundantData();

                OnEdgeOperationPerformed();
              }
              else
              {
                undoRedoManager.UnconfirmTemperaryKey();
              }
            }
            catch (Exception ex)
            {
              if (AbstractGraphicWindow.DebugingStatic)
              {
                MessageBox.Show(ex.ToString());
              }

              undoRedoManager.RecoverFromTemperaryKey();
            }

            foreach (ArrayList arSelectedComponentsTemp in arArSelectedComponents)
            {
              Component.ClearVertexSmoothGroupInfoRecord(arSelectedComponentsTemp);
            }

            graphicWindow.renderBlocked = false;

            changeFlags.selectionChanged = true;
          }

          mainForm.Cursor = cursorSaved;
        }
      }

      // Recorded as the last shortcut operation whenever the mode and block checks pass, even if
      // no character was processed.
      graphicWindow.SetLastShortcutOperation("Edge Shortcut Tools", "Flip Edge Vertex Order");
    }
  }
}
