/*
 * Selects a component's vertices, edges and polygons in screen space from a set of rectangles, and
 * collects vertices under a circle. Each routine picks, by the graphic window's selected
 * present-target index, one of four sets of per-element arrays (screen X/Y/Z, cull flags,
 * camera-facing flags), tests every element against them and marks hits in the element's
 * generalFlag before gathering marked elements into an ArrayList in array order. Vertex and edge
 * arrays are tested with Parallel.ForEach over index ranges unless
 * AbstractGraphicWindow.MultiThreadingDisabled is set, while ISO vertices are always tested
 * serially. SelectSubobjectsFromRetangles dispatches on the designer's object mode and either
 * appends hits to a caller list or runs them through ProcessRandomSelection and merges them into
 * the selection; the other two methods only return lists. The screen-space arrays are read as they
 * stand; nothing here recomputes them.
 */
using System;
using System.Collections;
using System.Drawing;

namespace LanlaNor.AnimationDesign
{
public partial class Component : BaseComponent
{

    /// <summary>
    /// Selects the sub-objects of the current object mode that fall inside any of the given screen
    /// rectangles and returns true when at least one was found. A non-null items list only receives
    /// the hits; a null list means the hits are merged into this component's selection with the
    /// designer's regionSelectionOperator and also relaxes nothing: hidden-by-subdivision and
    /// self-hidden vertices are then excluded. boundingRect is used as a quick reject before the
    /// per-rectangle tests.
    /// </summary>
    public Boolean SelectSubobjectsFromRetangles(ArrayList items, RectangleF boundingRect, RectangleF[] rects, Region region, Boolean raycastIn)
    {

      // Occluded selection forces the raycast path, which skips the cull and camera-facing
      // rejection for vertices and edges.
      Boolean raycast = raycastIn;
      if (modelDesigner.OccludedSelectionEnabled)
      {
        raycast = true;
      }
      // A disabled component returns before any flag is reset or any list is touched.
      if (this.Disabled)
      {
        return false;
      }

      // Vertices are tested against these rectangles; if none come back the method returns false
      // without entering the switch.
      RectangleF[] rectsTemp = GetValidScrRectangles(rects);

      // Index 1, 2 or 3 selects the matching array set below; any other value falls back to the
      // set ending in 0.
      int selectedMatrixIndex = ((AbstractGraphicWindow)modelDesigner.graphicWindow).SelectedPresentTargetIndex;

      if (rectsTemp.Length > 0)
      {
        ArrayList tempSelectedItems = new ArrayList();
        // Modes other than skin, vertex, edge and polygon leave tempSelectedItems empty, so the
        // method returns false.
        switch (modelDesigner.currentObjectMode)
        {
          case ModelDesigner.ObjectMode.skin:
          case ModelDesigner.ObjectMode.vertex:
            {
              // Skin mode shares the vertex path, so both select Vertex objects.
              if (ar_Vertexs.Length > 0 || ar_ISOVertexs.Length > 0)
              {

                // An instance reads the face cull mode of its source component's character. When
                // that mode is anything but Cull.None, the camera-facing flag is not consulted and
                // only the cull flag can reject a vertex.
                Boolean ignoreCameraFacing;
                if (this.IsInstance)
                {
                  ignoreCameraFacing = this.instanceSourceBaseComponent.characterHolder.CharacterObject.FaceCullMode != SlimDX.Direct3D9.Cull.None;
                }
                else
                {
                  ignoreCameraFacing = this.characterHolder.CharacterObject.FaceCullMode != SlimDX.Direct3D9.Cull.None;
                }
                // Each of the following blocks binds a local to one of the four per-target arrays,
                // so the loops below index a single array per kind.
                Boolean[] ar_VertexCullInfos = ar_VertexCullInfos0;
                if (selectedMatrixIndex == 1)
                {
                  ar_VertexCullInfos = ar_VertexCullInfos1;
                }
                else if (selectedMatrixIndex == 2)
                {
                  ar_VertexCullInfos = ar_VertexCullInfos2;
                }
                else if (selectedMatrixIndex == 3)
                {
                  ar_VertexCullInfos = ar_VertexCullInfos3;
                }
                Boolean[] ar_ISOVertexCullInfos = ar_ISOVertexCullInfos0;
                if (selectedMatrixIndex == 1)
                {
                  ar_ISOVertexCullInfos = ar_ISOVertexCullInfos1;
                }
                else if (selectedMatrixIndex == 2)
                {
                  ar_ISOVertexCullInfos = ar_ISOVertexCullInfos2;
                }
                else if (selectedMatrixIndex == 3)
                {
                  ar_ISOVertexCullInfos = ar_ISOVertexCullInfos3;
                }
                Boolean[] ar_VertexCameraFacingInfos = ar_VertexCameraFacingInfos0;
                if (selectedMatrixIndex == 1)
                {
                  ar_VertexCameraFacingInfos = ar_VertexCameraFacingInfos1;
                }
                else if (selectedMatrixIndex == 2)
                {
                  ar_VertexCameraFacingInfos = ar_VertexCameraFacingInfos2;
                }
                else if (selectedMatrixIndex == 3)
                {
                  ar_VertexCameraFacingInfos = ar_VertexCameraFacingInfos3;
                }

                float[] ar_VertexScrPresentInfosScrX = ar_VertexScrPresentInfosScrX0;
                if (selectedMatrixIndex == 1)
                {
                  ar_VertexScrPresentInfosScrX = ar_VertexScrPresentInfosScrX1;
                }
                else if (selectedMatrixIndex == 2)
                {
                  ar_VertexScrPresentInfosScrX = ar_VertexScrPresentInfosScrX2;
                }
                else if (selectedMatrixIndex == 3)
                {
                  ar_VertexScrPresentInfosScrX = ar_VertexScrPresentInfosScrX3;
                }
                float[] ar_VertexScrPresentInfosScrY = ar_VertexScrPresentInfosScrY0;
                if (selectedMatrixIndex == 1)
                {
                  ar_VertexScrPresentInfosScrY = ar_VertexScrPresentInfosScrY1;
                }
                else if (selectedMatrixIndex == 2)
                {
                  ar_VertexScrPresentInfosScrY = ar_VertexScrPresentInfosScrY2;
                }
                else if (selectedMatrixIndex == 3)
                {
                  ar_VertexScrPresentInfosScrY = ar_VertexScrPresentInfosScrY3;
                }
                float[] ar_VertexScrPresentInfosScrZ = ar_VertexScrPresentInfosScrZ0;
                if (selectedMatrixIndex == 1)
                {
                  ar_VertexScrPresentInfosScrZ = ar_VertexScrPresentInfosScrZ1;
                }
                else if (selectedMatrixIndex == 2)
                {
                  ar_VertexScrPresentInfosScrZ = ar_VertexScrPresentInfosScrZ2;
                }
                else if (selectedMatrixIndex == 3)
                {
                  ar_VertexScrPresentInfosScrZ = ar_VertexScrPresentInfosScrZ3;
                }

                float[] ar_ISOVertexScrPresentInfosScrX = ar_ISOVertexScrPresentInfosScrX0;
                if (selectedMatrixIndex == 1)
                {
                  ar_ISOVertexScrPresentInfosScrX = ar_ISOVertexScrPresentInfosScrX1;
                }
                else if (selectedMatrixIndex == 2)
                {
                  ar_ISOVertexScrPresentInfosScrX = ar_ISOVertexScrPresentInfosScrX2;
                }
                else if (selectedMatrixIndex == 3)
                {
                  ar_ISOVertexScrPresentInfosScrX = ar_ISOVertexScrPresentInfosScrX3;
                }
                float[] ar_ISOVertexScrPresentInfosScrY = ar_ISOVertexScrPresentInfosScrY0;
                if (selectedMatrixIndex == 1)
                {
                  ar_ISOVertexScrPresentInfosScrY = ar_ISOVertexScrPresentInfosScrY1;
                }
                else if (selectedMatrixIndex == 2)
                {
                  ar_ISOVertexScrPresentInfosScrY = ar_ISOVertexScrPresentInfosScrY2;
                }
                else if (selectedMatrixIndex == 3)
                {
                  ar_ISOVertexScrPresentInfosScrY = ar_ISOVertexScrPresentInfosScrY3;
                }
                float[] ar_ISOVertexScrPresentInfosScrZ = ar_ISOVertexScrPresentInfosScrZ0;
                if (selectedMatrixIndex == 1)
                {
                  ar_ISOVertexScrPresentInfosScrZ = ar_ISOVertexScrPresentInfosScrZ1;
                }
                else if (selectedMatrixIndex == 2)
                {
                  ar_ISOVertexScrPresentInfosScrZ = ar_ISOVertexScrPresentInfosScrZ2;
                }
                else if (selectedMatrixIndex == 3)
                {
                  ar_ISOVertexScrPresentInfosScrZ = ar_ISOVertexScrPresentInfosScrZ3;
                }

                // Flags left over from an earlier pass would otherwise be gathered below as hits,
                // so every vertex is cleared first, including hidden ones.
                foreach (Vertex tempVertex in ar_Vertexs)
                {
                  tempVertex.generalFlag = false;
                }
                if (ar_Vertexs.Length > 0)
                {
                  // The serial and parallel branches apply identical tests; they differ only in
                  // how the index range is walked.
                  if (AbstractGraphicWindow.MultiThreadingDisabled || (ar_Vertexs.Length < 1))
                  {

                    for (int i = 0; i < ar_Vertexs.Length; i++)
                    {
                      Vertex vertex = (Vertex)ar_Vertexs[i];
                      // Poly-hidden vertices are never selected; subdivision-hidden and
                      // self-hidden ones are skipped only when merging into the selection (items
                      // is null).
                      if (vertex.polyHidden)
                      {
                        continue;
                      }
                      if ((items == null) && (vertex.subdivisionHidden || vertex.selfHidden))
                      {
                        continue;
                      }

                      // Without raycast a vertex is rejected when its cull flag is set, or when
                      // its camera-facing flag is set and the cull mode is None. Example: cull
                      // mode None, facing true, cull false gives a rejection; cull mode not None
                      // with the same flags keeps the vertex.
                      if (!raycast && ((!ignoreCameraFacing && ar_VertexCameraFacingInfos[vertex.vertexIndexInArray]) || ar_VertexCullInfos[vertex.vertexIndexInArray]))
                      {
                        continue;
                      }
                      // Only screen Z strictly between 0 and 1 passes, and the point must lie in
                      // boundingRect (left/top edges inclusive, right/bottom exclusive, as
                      // RectangleF.Contains works) before the individual rectangles are tried.
                      if (!((ar_VertexScrPresentInfosScrZ[vertex.vertexIndexInArray] > 0) && (ar_VertexScrPresentInfosScrZ[vertex.vertexIndexInArray] < 1) && boundingRect.Contains(ar_VertexScrPresentInfosScrX[vertex.vertexIndexInArray], ar_VertexScrPresentInfosScrY[vertex.vertexIndexInArray])))
                      {
                        continue;
                      }
                      // A hit in any one rectangle is enough; the break stops testing the rest.
                      foreach (RectangleF rect in rectsTemp)
                      {
                        if (rect.Contains(ar_VertexScrPresentInfosScrX[vertex.vertexIndexInArray], ar_VertexScrPresentInfosScrY[vertex.vertexIndexInArray]))
                        {
                          vertex.generalFlag = true;
                          break;
                        }
                      }
                    }
                  }
                  else
                  {
                    // Each index belongs to exactly one partition range, so each vertex's
                    // generalFlag is written by one thread only and no shared list is touched
                    // inside the loop; ArrayList does not support concurrent Add.
                    System.Threading.Tasks.Parallel.ForEach(System.Collections.Concurrent.Partitioner.Create(0, ar_Vertexs.Length), (range, loopState) =>
                    {
                      for (int i = range.Item1; i < range.Item2; i++)
                      {
                        Vertex vertex = (Vertex)ar_Vertexs[i];
                        if (vertex.polyHidden)
                        {
                          continue;
                        }
                        if ((items == null) && (vertex.subdivisionHidden || vertex.selfHidden))
                        {
                          continue;
                        }

                        if (!raycast && ((!ignoreCameraFacing && ar_VertexCameraFacingInfos[vertex.vertexIndexInArray]) || ar_VertexCullInfos[vertex.vertexIndexInArray]))
                        {
                          continue;
                        }
                        if (!((ar_VertexScrPresentInfosScrZ[vertex.vertexIndexInArray] > 0) && (ar_VertexScrPresentInfosScrZ[vertex.vertexIndexInArray] < 1) && boundingRect.Contains(ar_VertexScrPresentInfosScrX[vertex.vertexIndexInArray], ar_VertexScrPresentInfosScrY[vertex.vertexIndexInArray])))
                        {
                          continue;
                        }
                        foreach (RectangleF rect in rectsTemp)
                        {
                          if (rect.Contains(ar_VertexScrPresentInfosScrX[vertex.vertexIndexInArray], ar_VertexScrPresentInfosScrY[vertex.vertexIndexInArray]))
                          {
                            vertex.generalFlag = true;
                            break;
                          }
                        }
                      }
                    });
                  }
                }
                // Gathering after the loop keeps hits in ar_Vertexs order whichever branch ran.
                foreach (Vertex vertex in ar_Vertexs)
                {
                  if (vertex.generalFlag)
                  {
                    tempSelectedItems.Add(vertex);
                  }
                }
                // ISO vertices are tested serially and appended after the regular vertices.
                // BaseVertex.IsHidden and the ISO cull flag reject them whether or not raycast is
                // set, and no camera-facing test applies; they are added directly without using
                // generalFlag.
                foreach (Vertex vertex in ar_ISOVertexs)
                {
                  if (BaseVertex.IsHidden(vertex))
                  {
                    continue;
                  }
                  if (ar_ISOVertexCullInfos[vertex.vertexIndexInArray])
                  {
                    continue;
                  }
                  if (!((ar_ISOVertexScrPresentInfosScrZ[vertex.vertexIndexInArray] > 0) &&
                     (ar_ISOVertexScrPresentInfosScrZ[vertex.vertexIndexInArray] < 1) &&
                     boundingRect.Contains(ar_ISOVertexScrPresentInfosScrX[vertex.vertexIndexInArray],
                     ar_ISOVertexScrPresentInfosScrY[vertex.vertexIndexInArray])))
                  {
                    continue;
                  }
                  foreach (RectangleF rect in rectsTemp)
                  {
                    if (rect.Contains(ar_ISOVertexScrPresentInfosScrX[vertex.vertexIndexInArray],
                       ar_ISOVertexScrPresentInfosScrY[vertex.vertexIndexInArray]))
                    {
                      tempSelectedItems.Add(vertex);
                      break;
                    }
                  }
                }
                // With no hits neither the caller's list nor the selection is changed, and the
                // method returns false.
                if (tempSelectedItems.Count > 0)
                {
                  // Handing hits to a caller list skips ProcessRandomSelection and the merge, as
                  // well as the remembered point-selected vertex.
                  if (items != null)
                  {
                    foreach (object obj in tempSelectedItems)
                    {
                      items.Add(obj);
                    }
                  }
                  else
                  {
                    // The remembered point-selected vertex is updated only when occluded selection
                    // is off and either real-time selection is not in use or has finished.
                    if (!(modelDesigner.OccludedSelectionEnabled))
                    {
                      if ((!modelDesigner.usingRealTimeSelection) || modelDesigner.realTimeSelectionFinished)
                      {
                        // Exactly one hit remembers that vertex; two or more clear the remembered
                        // vertex to null.
                        if (tempSelectedItems.Count == 1)
                        {
                          Vertex vertex = (Vertex)tempSelectedItems[0];
                          if (this.subdivisionParentComponent == null)
                          {
                            modelDesigner.prevPointSelectedVertex = vertex;
                          }
                          else
                          {
                            // For a subdivision child component the top subdivision parent is
                            // remembered instead, but only when this vertex's subdivision info is
                            // assigned; otherwise the previous value is kept.
                            if (vertexSubdivisionInfos[vertex.vertexIndexInArray].assigned)
                            {
                              modelDesigner.prevPointSelectedVertex = Vertex.GetTopSubParentVertex(vertex);
                            }
                          }
                        }
                        else
                        {
                          modelDesigner.prevPointSelectedVertex = null;
                        }
                      }
                    }
                    // ProcessRandomSelection takes the list by ref and may replace it, so the
                    // merge and the return value use whatever list it leaves.
                    modelDesigner.ProcessRandomSelection(ref tempSelectedItems);
                    MergeVertexSelection(tempSelectedItems, modelDesigner.regionSelectionOperator);
                  }
                }
              }
              break;
            }
          case ModelDesigner.ObjectMode.edge:
            {
              // The raw rects are passed because CollectEdgesFromRectangles filters them itself.
              // Subdivision-hidden edges are excluded exactly when merging, matching the vertex
              // rule.
              tempSelectedItems = CollectEdgesFromRectangles(boundingRect, rects, raycast, items == null);

              if (tempSelectedItems.Count > 0)
              {
                if (items != null)
                {
                  foreach (object obj in tempSelectedItems)
                  {
                    items.Add(obj);
                  }
                }
                else
                {
                  // As for vertices, random processing and merging happen only when no caller list
                  // was given.
                  modelDesigner.ProcessRandomSelection(ref tempSelectedItems);
                  MergeEdgeSelection(tempSelectedItems, modelDesigner.regionSelectionOperator);
                }
              }
              break;
            }
          case ModelDesigner.ObjectMode.polygon:
            {
              // Polygons are collected unless the IgnoreWiredPolygonOnSelection_Used option vetoes
              // it with one of the three checks below.
              Boolean shouldColFaces = true;
              if (modelDesigner.IgnoreWiredPolygonOnSelection_Used)
              {
                // An instance holder delegates to its source holder, both for the character's draw
                // flags and for the Selected state.
                CharacterHolder ch = ((CharacterHolder)this.characterHolder);
                LanlaNor.Character c;
                CharacterHolder ch2;
                if (ch.isInstance)
                {
                  c = ch.instanceSourceCharacterHolder.CharacterObject;
                  ch2 = ch.instanceSourceCharacterHolder;
                }
                else
                {
                  c = ch.CharacterObject;
                  ch2 = ch;
                }

                // && binds tighter than ||, so this reads as (drawn transparent and transparent
                // polygons ignored) or drawn in wireframe.
                if (c.drawInTransparent && modelDesigner.IgnoreTransparentPolygonOnSelection || c.drawInWireFrame)
                {
                  shouldColFaces = false;
                }

                // When the selected present target hides meshes of selected holders, a selected
                // holder contributes no polygons.
                if (!((AbstractGraphicWindow)this.modelDesigner.graphicWindow).selectedPresentTarget.showMeshSelected && ch2.Selected)
                {
                  shouldColFaces = false;
                }

                // Likewise a holder that is not selected contributes nothing when the target hides
                // unselected meshes.
                if (!((AbstractGraphicWindow)this.modelDesigner.graphicWindow).selectedPresentTarget.showMeshUnselected && !ch2.Selected)
                {
                  shouldColFaces = false;
                }
              }

              if (shouldColFaces)
              {

                // CollectPolygonsFromRectangles receives no flag for subdivision-hidden faces,
                // unlike the vertex and edge paths.
                tempSelectedItems = CollectPolygonsFromRectangles(boundingRect, rects, raycast);

                if (tempSelectedItems.Count > 0)
                {
                  // Unlike the vertex and edge paths, random processing runs here before the
                  // branch, so a caller's list also receives the processed result.
                  modelDesigner.ProcessRandomSelection(ref tempSelectedItems);                  

                  if (items != null)
                  {
                    foreach (object obj in tempSelectedItems)
                    {
                      items.Add(obj);
                    }
                  }
                  else
                  {
                    MergePolygonSelection(tempSelectedItems, modelDesigner.regionSelectionOperator);
                  }
                }
              }
              break;
            }
        }
        // The count is read after ProcessRandomSelection, so a pass that finds hits but has all of
        // them removed returns false.
        return tempSelectedItems.Count > 0;
      }
      return false;
    }

    /// <summary>
    /// Returns, without changing the selection, the vertices and ISO vertices whose screen position
    /// lies strictly inside a circle of radius plus half a pixel around centerPt. The same depth,
    /// cull and camera-facing rules as the rectangle path apply, except that BaseVertex.IsHidden
    /// decides visibility for every vertex.
    /// </summary>
    public ArrayList CollectVerticesUnderCircle(SlimDX.Vector2 centerPt, float radius, bool raycastIn)
    {
      // Occluded selection forces raycast, which disables the cull and camera-facing rejection for
      // regular vertices.
      bool raycast = raycastIn;
      if (modelDesigner.OccludedSelectionEnabled)
      {
        raycast = true;
      }
      // Cull mode other than None means the camera-facing flag is ignored; an instance reads its
      // source component's character.
      Boolean ignoreCameraFacing;
      if (this.IsInstance)
      {
        ignoreCameraFacing = this.instanceSourceBaseComponent.characterHolder.CharacterObject.FaceCullMode != SlimDX.Direct3D9.Cull.None;
      }
      else
      {
        ignoreCameraFacing = this.characterHolder.CharacterObject.FaceCullMode != SlimDX.Direct3D9.Cull.None;
      }

      // Values 1, 2 and 3 pick the matching per-target arrays below; anything else uses the 0 set.
      int selectedMatrixIndex = ((AbstractGraphicWindow)modelDesigner.graphicWindow).SelectedPresentTargetIndex;

      Boolean[] ar_VertexCullInfos = ar_VertexCullInfos0;
      if (selectedMatrixIndex == 1)
      {
        ar_VertexCullInfos = ar_VertexCullInfos1;
      }
      else if (selectedMatrixIndex == 2)
      {
        ar_VertexCullInfos = ar_VertexCullInfos2;
      }
      else if (selectedMatrixIndex == 3)
      {
        ar_VertexCullInfos = ar_VertexCullInfos3;
      }
      Boolean[] ar_ISOVertexCullInfos = ar_ISOVertexCullInfos0;
      if (selectedMatrixIndex == 1)
      {
        ar_ISOVertexCullInfos = ar_ISOVertexCullInfos1;
      }
      else if (selectedMatrixIndex == 2)
      {
        ar_ISOVertexCullInfos = ar_ISOVertexCullInfos2;
      }
      else if (selectedMatrixIndex == 3)
      {
        ar_ISOVertexCullInfos = ar_ISOVertexCullInfos3;
      }
      Boolean[] ar_VertexCameraFacingInfos = ar_VertexCameraFacingInfos0;
      if (selectedMatrixIndex == 1)
      {
        ar_VertexCameraFacingInfos = ar_VertexCameraFacingInfos1;
      }
      else if (selectedMatrixIndex == 2)
      {
        ar_VertexCameraFacingInfos = ar_VertexCameraFacingInfos2;
      }
      else if (selectedMatrixIndex == 3)
      {
        ar_VertexCameraFacingInfos = ar_VertexCameraFacingInfos3;
      }

      float[] ar_VertexScrPresentInfosScrX = ar_VertexScrPresentInfosScrX0;
      if (selectedMatrixIndex == 1)
      {
        ar_VertexScrPresentInfosScrX = ar_VertexScrPresentInfosScrX1;
      }
      else if (selectedMatrixIndex == 2)
      {
        ar_VertexScrPresentInfosScrX = ar_VertexScrPresentInfosScrX2;
      }
      else if (selectedMatrixIndex == 3)
      {
        ar_VertexScrPresentInfosScrX = ar_VertexScrPresentInfosScrX3;
      }
      float[] ar_VertexScrPresentInfosScrY = ar_VertexScrPresentInfosScrY0;
      if (selectedMatrixIndex == 1)
      {
        ar_VertexScrPresentInfosScrY = ar_VertexScrPresentInfosScrY1;
      }
      else if (selectedMatrixIndex == 2)
      {
        ar_VertexScrPresentInfosScrY = ar_VertexScrPresentInfosScrY2;
      }
      else if (selectedMatrixIndex == 3)
      {
        ar_VertexScrPresentInfosScrY = ar_VertexScrPresentInfosScrY3;
      }
      float[] ar_VertexScrPresentInfosScrZ = ar_VertexScrPresentInfosScrZ0;
      if (selectedMatrixIndex == 1)
      {
        ar_VertexScrPresentInfosScrZ = ar_VertexScrPresentInfosScrZ1;
      }
      else if (selectedMatrixIndex == 2)
      {
        ar_VertexScrPresentInfosScrZ = ar_VertexScrPresentInfosScrZ2;
      }
      else if (selectedMatrixIndex == 3)
      {
        ar_VertexScrPresentInfosScrZ = ar_VertexScrPresentInfosScrZ3;
      }

      float[] ar_ISOVertexScrPresentInfosScrX = ar_ISOVertexScrPresentInfosScrX0;
      if (selectedMatrixIndex == 1)
      {
        ar_ISOVertexScrPresentInfosScrX = ar_ISOVertexScrPresentInfosScrX1;
      }
      else if (selectedMatrixIndex == 2)
      {
        ar_ISOVertexScrPresentInfosScrX = ar_ISOVertexScrPresentInfosScrX2;
      }
      else if (selectedMatrixIndex == 3)
      {
        ar_ISOVertexScrPresentInfosScrX = ar_ISOVertexScrPresentInfosScrX3;
      }
      float[] ar_ISOVertexScrPresentInfosScrY = ar_ISOVertexScrPresentInfosScrY0;
      if (selectedMatrixIndex == 1)
      {
        ar_ISOVertexScrPresentInfosScrY = ar_ISOVertexScrPresentInfosScrY1;
      }
      else if (selectedMatrixIndex == 2)
      {
        ar_ISOVertexScrPresentInfosScrY = ar_ISOVertexScrPresentInfosScrY2;
      }
      else if (selectedMatrixIndex == 3)
      {
        ar_ISOVertexScrPresentInfosScrY = ar_ISOVertexScrPresentInfosScrY3;
      }
      float[] ar_ISOVertexScrPresentInfosScrZ = ar_ISOVertexScrPresentInfosScrZ0;
      if (selectedMatrixIndex == 1)
      {
        ar_ISOVertexScrPresentInfosScrZ = ar_ISOVertexScrPresentInfosScrZ1;
      }
      else if (selectedMatrixIndex == 2)
      {
        ar_ISOVertexScrPresentInfosScrZ = ar_ISOVertexScrPresentInfosScrZ2;
      }
      else if (selectedMatrixIndex == 3)
      {
        ar_ISOVertexScrPresentInfosScrZ = ar_ISOVertexScrPresentInfosScrZ3;
      }

      ArrayList tempSelectedItems = new ArrayList();

      float ptX = centerPt.X;
      float ptY = centerPt.Y;
      // Half a pixel is added to the radius. Example: radius 4 gives r = 4.5 and a squared limit
      // of 20.25.
      float r = radius + 0.5f;

      // A square of side 2r centred on the point serves as a cheap prefilter before the exact
      // distance test. Example: centre (100,100), r 4.5 gives a square from (95.5,95.5) with size
      // 9 by 9.
      RectangleF rect = new RectangleF(new PointF(ptX - r, ptY - r), new SizeF(2 * r, 2 * r));

      if (ar_Vertexs.Length > 0)
      {
        // Flags are cleared only when there are regular vertices; the gather below is skipped
        // otherwise.
        foreach (Vertex tempVertex in ar_Vertexs)
        {
          tempVertex.generalFlag = false;
        }
        if (AbstractGraphicWindow.MultiThreadingDisabled || (ar_Vertexs.Length < 1))
        {

          for (int i = 0; i < ar_Vertexs.Length; i++)
          {
            Vertex vertex = (Vertex)ar_Vertexs[i];
            // Here BaseVertex.IsHidden decides visibility, with no distinction between selecting
            // for a list or for the selection.
            if (BaseVertex.IsHidden(vertex))
            {
              continue;
            }

            if (!raycast && ((!ignoreCameraFacing && ar_VertexCameraFacingInfos[vertex.vertexIndexInArray]) || ar_VertexCullInfos[vertex.vertexIndexInArray]))
            {
              continue;
            }

            // Screen Z must be strictly between 0 and 1 and the point inside the square before the
            // distance is computed.
            if (!((ar_VertexScrPresentInfosScrZ[vertex.vertexIndexInArray] > 0) && (ar_VertexScrPresentInfosScrZ[vertex.vertexIndexInArray] < 1) && rect.Contains(ar_VertexScrPresentInfosScrX[vertex.vertexIndexInArray], ar_VertexScrPresentInfosScrY[vertex.vertexIndexInArray])))
            {
              continue;
            }

            // The comparison is strict, so points exactly at distance r are excluded. Example with
            // centre (100,100) and r 4.5: (103,103) gives 9+9 = 18 < 20.25 and is kept; (104,103)
            // gives 16+9 = 25 and is rejected.
            float dX = ar_VertexScrPresentInfosScrX[vertex.vertexIndexInArray] - ptX;
            float dY = ar_VertexScrPresentInfosScrY[vertex.vertexIndexInArray] - ptY;
            if (dX * dX + dY * dY >= r * r)
            {
              continue;
            }

            vertex.generalFlag = true;
          }
        }
        else
        {
          // Same tests per partition range; each vertex's flag is written by a single thread, and
          // the list is built afterwards.
          System.Threading.Tasks.Parallel.ForEach(System.Collections.Concurrent.Partitioner.Create(0, ar_Vertexs.Length), (range, loopState) =>
          {
            for (int i = range.Item1; i < range.Item2; i++)
            {
              Vertex vertex = (Vertex)ar_Vertexs[i];
              if (BaseVertex.IsHidden(vertex))
              {
                continue;
              }

              if (!raycast && ((!ignoreCameraFacing && ar_VertexCameraFacingInfos[vertex.vertexIndexInArray]) || ar_VertexCullInfos[vertex.vertexIndexInArray]))
              {
                continue;
              }

              if (!((ar_VertexScrPresentInfosScrZ[vertex.vertexIndexInArray] > 0) && (ar_VertexScrPresentInfosScrZ[vertex.vertexIndexInArray] < 1) && rect.Contains(ar_VertexScrPresentInfosScrX[vertex.vertexIndexInArray], ar_VertexScrPresentInfosScrY[vertex.vertexIndexInArray])))
              {
                continue;
              }

              float dX = ar_VertexScrPresentInfosScrX[vertex.vertexIndexInArray] - ptX;
              float dY = ar_VertexScrPresentInfosScrY[vertex.vertexIndexInArray] - ptY;
              if (dX * dX + dY * dY >= r * r)
              {
                continue;
              }

              vertex.generalFlag = true;
            }
          });
        }
        // Gathering after the loop keeps ar_Vertexs order regardless of threading.
        foreach (Vertex vertex in ar_Vertexs)
        {
          if (vertex.generalFlag)
          {
            tempSelectedItems.Add(vertex);
          }
        }
      }
      // ISO vertices are checked serially with IsHidden and their cull flag only; raycast and
      // camera facing play no part, and hits follow the regular vertices.
      foreach (Vertex vertex in ar_ISOVertexs)
      {
        if (BaseVertex.IsHidden(vertex))
        {
          continue;
        }

        if (ar_ISOVertexCullInfos[vertex.vertexIndexInArray])
        {
          continue;
        }

        if (!((ar_ISOVertexScrPresentInfosScrZ[vertex.vertexIndexInArray] > 0) && (ar_ISOVertexScrPresentInfosScrZ[vertex.vertexIndexInArray] < 1) && rect.Contains(ar_ISOVertexScrPresentInfosScrX[vertex.vertexIndexInArray], ar_ISOVertexScrPresentInfosScrY[vertex.vertexIndexInArray])))
        {
          continue;
        }

        float dX = ar_ISOVertexScrPresentInfosScrX[vertex.vertexIndexInArray] - ptX;
        float dY = ar_ISOVertexScrPresentInfosScrY[vertex.vertexIndexInArray] - ptY;
        if (dX * dX + dY * dY >= r * r)
        {
          continue;
        }

        tempSelectedItems.Add(vertex);
      }

      // An empty list means no hit; the caller decides what to do with the vertices.
      return tempSelectedItems;
    }

    /// <summary>
    /// Returns the edges matched by the rectangles, leaving the selection unchanged. With the
    /// designer's crossingSelection on, an edge qualifies through
    /// RectsContainsOrIntersectsWithEdge; otherwise through My3DUtil.RectsContainsAllPoints on its
    /// two endpoints. excludeSubdEdges drops subdivision-hidden edges.
    /// </summary>
    public ArrayList CollectEdgesFromRectangles(RectangleF boundingRect, RectangleF[] rects, Boolean raycastIn, Boolean excludeSubdEdges)
    {
      ArrayList tempSelectedItems = new ArrayList();

      // With no edges the method returns an empty list without computing anything or resetting
      // flags.
      if (ar_Edges.Length > 0)
      {
        Boolean raycast = raycastIn;
        if (modelDesigner.OccludedSelectionEnabled)
        {
          raycast = true;
        }
        Boolean ignoreCameraFacing;
        if (this.IsInstance)
        {
          ignoreCameraFacing = this.instanceSourceBaseComponent.characterHolder.CharacterObject.FaceCullMode != SlimDX.Direct3D9.Cull.None;
        }
        else
        {
          ignoreCameraFacing = this.characterHolder.CharacterObject.FaceCullMode != SlimDX.Direct3D9.Cull.None;
        }

        // Values 1, 2 and 3 pick the per-target edge flag and vertex screen arrays below; other
        // values use the 0 set.
        int selectedMatrixIndex = ((AbstractGraphicWindow)modelDesigner.graphicWindow).SelectedPresentTargetIndex;
        // The rectangles are filtered here, so callers may pass them unfiltered.
        RectangleF[] rectsTemp = GetValidScrRectangles(rects);

        // Edge cull and camera-facing flags are indexed by edgeIndexInArray, while endpoint
        // positions come from the vertex screen arrays indexed by vertexIndexInArray.
        Boolean[] ar_EdgeCameraFacingInfos = ar_EdgeCameraFacingInfos0;
        if (selectedMatrixIndex == 1)
        {
          ar_EdgeCameraFacingInfos = ar_EdgeCameraFacingInfos1;
        }
        else if (selectedMatrixIndex == 2)
        {
          ar_EdgeCameraFacingInfos = ar_EdgeCameraFacingInfos2;
        }
        else if (selectedMatrixIndex == 3)
        {
          ar_EdgeCameraFacingInfos = ar_EdgeCameraFacingInfos3;
        }
        Boolean[] ar_EdgeCullInfos = ar_EdgeCullInfos0;
        if (selectedMatrixIndex == 1)
        {
          ar_EdgeCullInfos = ar_EdgeCullInfos1;
        }
        else if (selectedMatrixIndex == 2)
        {
          ar_EdgeCullInfos = ar_EdgeCullInfos2;
        }
        else if (selectedMatrixIndex == 3)
        {
          ar_EdgeCullInfos = ar_EdgeCullInfos3;
        }
        float[] ar_VertexScrPresentInfosScrX = ar_VertexScrPresentInfosScrX0;
        if (selectedMatrixIndex == 1)
        {
          ar_VertexScrPresentInfosScrX = ar_VertexScrPresentInfosScrX1;
        }
        else if (selectedMatrixIndex == 2)
        {
          ar_VertexScrPresentInfosScrX = ar_VertexScrPresentInfosScrX2;
        }
        else if (selectedMatrixIndex == 3)
        {
          ar_VertexScrPresentInfosScrX = ar_VertexScrPresentInfosScrX3;
        }
        float[] ar_VertexScrPresentInfosScrY = ar_VertexScrPresentInfosScrY0;
        if (selectedMatrixIndex == 1)
        {
          ar_VertexScrPresentInfosScrY = ar_VertexScrPresentInfosScrY1;
        }
        else if (selectedMatrixIndex == 2)
        {
          ar_VertexScrPresentInfosScrY = ar_VertexScrPresentInfosScrY2;
        }
        else if (selectedMatrixIndex == 3)
        {
          ar_VertexScrPresentInfosScrY = ar_VertexScrPresentInfosScrY3;
        }

        // Every edge flag is cleared so no hit from an earlier pass survives into the gather
        // below.
        foreach (Edge tempEdge in ar_Edges)
        {
          tempEdge.generalFlag = false;
        }

        // Both branches run the same per-edge tests; only the iteration differs.
        if (AbstractGraphicWindow.MultiThreadingDisabled || (ar_Edges.Length < 1))
        {
          for (int i = 0; i < ar_Edges.Length; i++)
          {
            Edge edge = (Edge)ar_Edges[i];
            // Poly-hidden edges are always skipped; subdivision-hidden ones only when the caller
            // asks.
            if (BaseEdge.IsPolyHidden(edge))
            {
              continue;
            }
            if (excludeSubdEdges && edge.subdivisionHidden)
            {
              continue;
            }

            // Without raycast an edge is rejected by its cull flag, or by its camera-facing flag
            // when the character's cull mode is None.
            if (!raycast && ((!ignoreCameraFacing && ar_EdgeCameraFacingInfos[edge.edgeIndexInArray]) || ar_EdgeCullInfos[edge.edgeIndexInArray]))
            {
              continue;
            }

            // The crossingSelection setting is read per edge, choosing between the intersect test
            // and the endpoint containment test.
            if (modelDesigner.crossingSelection)
            {
              if (RectsContainsOrIntersectsWithEdge(edge, boundingRect, rectsTemp, true))
              {
                edge.generalFlag = true;
              }
            }
            else
            {
              // Both endpoints are looked up in the vertex screen arrays of the selected target,
              // casting the BaseEdge endpoints to Vertex for their index.
              PointF[] scrXYVertA = new PointF[2];
              scrXYVertA[0] = new PointF(ar_VertexScrPresentInfosScrX[((Vertex)(BaseEdge.GetVertA(edge))).vertexIndexInArray], ar_VertexScrPresentInfosScrY[((Vertex)(BaseEdge.GetVertA(edge))).vertexIndexInArray]);
              scrXYVertA[1] = new PointF(ar_VertexScrPresentInfosScrX[((Vertex)(BaseEdge.GetVertB(edge))).vertexIndexInArray], ar_VertexScrPresentInfosScrY[((Vertex)(BaseEdge.GetVertB(edge))).vertexIndexInArray]);
              float minX = Math.Min(scrXYVertA[0].X, scrXYVertA[1].X);
              float maxX = Math.Max(scrXYVertA[0].X, scrXYVertA[1].X);
              float minY = Math.Min(scrXYVertA[0].Y, scrXYVertA[1].Y);
              float maxY = Math.Max(scrXYVertA[0].Y, scrXYVertA[1].Y);
              // The endpoints' extents are passed along with the points, boundingRect and the
              // filtered rectangles; a true result marks the edge.
              Boolean cont = My3DUtil.RectsContainsAllPoints(scrXYVertA, minX, maxX, minY, maxY, boundingRect, rectsTemp);
              if (cont)
              {
                edge.generalFlag = true;
              }
            }

          }
        }
        else
        {
          // Each edge index falls in one partition range, so each generalFlag has a single writer
          // and the result list is only built after the loop.
          System.Threading.Tasks.Parallel.ForEach(System.Collections.Concurrent.Partitioner.Create(0, ar_Edges.Length), (range, loopState) =>
          {
            for (int i = range.Item1; i < range.Item2; i++)
            {
              Edge edge = (Edge)ar_Edges[i];
              if (BaseEdge.IsPolyHidden(edge))
              {
                continue;
              }
              if (excludeSubdEdges && edge.subdivisionHidden)
              {
                continue;
              }

              if (!raycast && ((!ignoreCameraFacing && ar_EdgeCameraFacingInfos[edge.edgeIndexInArray]) || ar_EdgeCullInfos[edge.edgeIndexInArray]))
              {
                continue;
              }

              if (modelDesigner.crossingSelection)
              {
                if (RectsContainsOrIntersectsWithEdge(edge, boundingRect, rectsTemp, true))
                {
                  edge.generalFlag = true;
                }
              }
              else
              {

                PointF[] scrXYVertA = new PointF[2];
                scrXYVertA[0] = new PointF(ar_VertexScrPresentInfosScrX[((Vertex)(BaseEdge.GetVertA(edge))).vertexIndexInArray], ar_VertexScrPresentInfosScrY[((Vertex)(BaseEdge.GetVertA(edge))).vertexIndexInArray]);
                scrXYVertA[1] = new PointF(ar_VertexScrPresentInfosScrX[((Vertex)(BaseEdge.GetVertB(edge))).vertexIndexInArray], ar_VertexScrPresentInfosScrY[((Vertex)(BaseEdge.GetVertB(edge))).vertexIndexInArray]);
                float minX = Math.Min(scrXYVertA[0].X, scrXYVertA[1].X);
                float maxX = Math.Max(scrXYVertA[0].X, scrXYVertA[1].X);
                float minY = Math.Min(scrXYVertA[0].Y, scrXYVertA[1].Y);
                float maxY = Math.Max(scrXYVertA[0].Y, scrXYVertA[1].Y);
                Boolean cont = My3DUtil.RectsContainsAllPoints(scrXYVertA, minX, maxX, minY, maxY, boundingRect, rectsTemp);
                if (cont)
                {
                  edge.generalFlag = true;
                }
              }
            }
          });
        }
        // Marked edges are gathered in ar_Edges order, independent of threading.
        foreach (Edge edge in ar_Edges)
        {
          if (edge.generalFlag)
          {
            tempSelectedItems.Add(edge);
          }
        }
      }

      // The list is empty when no edge matched or the component has no edges.
      return tempSelectedItems;
    }

  }
}
