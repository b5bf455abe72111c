/*
 * Pastes a copied model onto selected surface regions of existing meshes, fitting one copy per
 * selection group and then either merging it into the target mesh or leaving it as a separate
 * scene object. Insert_ObjectPaste resolves the copied holder's single mesh and, if it has open
 * borders, orders them by closeness to the model's pivot plane. It temporarily shifts the involved
 * holders to their shared center and builds a lattice per group. Depending on the flags, that
 * lattice is wrapped or projected onto the target so the copy deforms to follow the surface.
 * Merging then cuts holes, moves polygons across, bridges borders and rebuilds mesh data under a
 * temporary undo key that is confirmed or rolled back; otherwise the copies are named and queued.
 */
using System;
using System.Collections;
using SlimDX;
using SlimDX.Direct3D9;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class StrlBasicTool_PasteObject :
            ModelDesigner.StrlBasicTool_GenericTool
        {
            /// <summary>
            /// Runs the whole paste as one pass over subobjectSelectionUnits and the ghosts created
            /// from each selection group's chInstance. It relies on iniObjectCreationDone,
            /// chCopied_Ini and createdInstances being set beforehand. On exit it clears
            /// chCopied_Ini and calls ClearInstancesInCreation. The exceptions are the early return
            /// for unmerged undeformed pastes and a source model without exactly one usable
            /// component, where it returns before that cleanup.
            /// </summary>
            private void Insert_ObjectPaste(
                    bool mergeMeshes,
                    bool removeSelections,
                    bool fillBorders,
                    // Fit options
                    bool wrapAndProject,
                    bool xDirOnly,
                    bool zDirOnly,
                    bool noSurfaceProject,
                    bool projectOnly,
                    bool noDeform,
                    float projectOffset,
                    int deformResolution
                )
            {
                // noDeform overrides every fit option: wrapping, axis restriction and projection
                // are switched off and noSurfaceProject is forced on. That way a later flag test
                // cannot start lattice work the caller asked to skip.
                if (noDeform == true)
                {
                    wrapAndProject = false;
                    xDirOnly       = false;
                    zDirOnly       = false;
                    projectOnly    = false;
                    noSurfaceProject = true;
                }

                bool fillInWithSameMesh = false;
                // With no merge and no deformation there is nothing to fit or cut, so the prepared
                // instances go to the scene through AddInstancesToScene and none of the work below
                // runs.
                if ( mergeMeshes==false &&
                     noDeform == true )
                {
                    AddInstancesToScene(false, false);
                    return;
                }

 
                // The options form a chain: removing the selected polygons needs a merge, and
                // filling borders needs both. For example, mergeMeshes=false with
                // removeSelections=true and fillBorders=true ends with all three false.
                if ( mergeMeshes==false )
                {
                        removeSelections = false;
                        fillBorders      = false;
                }

                // Bridging needs the hole left by removed polygons, so border filling is dropped
                // whenever removal is off, even if merging stays on.
                if ( removeSelections == false )
                {
                        fillBorders      = false;
                }

                // These bounds are shared across all selection groups and overwritten for each
                // group that gets fitted. projectOffset starts again from the passed value for
                // each group.
                float boundingDX = 0, boundingDY = 0, boundingDZ = 0, boundingExtent = 0;
                Vector3 boundingPivot = Vector3.Zero;
                float baseProjectOffset = projectOffset;

                // All five conditions must hold or the method ends here without touching the
                // scene. The same check guarantees at least one selection unit, which later keeps
                // the center averaging from dividing by zero.
                if (iniObjectCreationDone == true && 
                    chCopied_Ini != null &&
                    createdInstances.Count > 0 &&
                    subobjectSelectionUnits != null &&
                    subobjectSelectionUnits.Count > 0)
                {
                    // An instanced copy carries no geometry of its own, so its source holder
                    // supplies the mesh that is measured for borders.
                    CharacterHolder chModel    = chCopied_Ini;
                    if (chCopied_Ini.isInstance == true)
                      chModel = chCopied_Ini.instanceSourceCharacterHolder;
 
                    ArrayList subestExtendedBorder = null;
                    Component subestComponent = null;
                    // Only a model with exactly one component is handled. With any other count
                    // subestComponent stays null and the whole paste below is skipped.
                    if (chModel.components.Count == 1)
                    {
                        // The base mesh of that component is tested first; an empty polygon array
                        // means there is nothing to paste from it.
                        subestComponent = ((Component)chModel.components[0]).baseMeshComponent;
                        if (subestComponent.ar_Polys.Length == 0)
                          subestComponent = null;
                        else
                        {
                            // Borders are built here only long enough to copy the Border objects
                            // into subestExtendedBorder. ClearBorderInfo runs on both branches
                            // afterwards, and the kept list is what the fill step later remaps by
                            // edge and vertex index.
                            subestComponent.BuildBorders();
                            if (subestComponent.borders != null && 
                                    subestComponent.borders.Count > 0)
                            {
                                subestExtendedBorder = new ArrayList();
                                // With one border there is nothing to rank. With several, the
                                // border whose vertices lie closest on average to the model's
                                // pivot plane goes first and the rest follow in their original
                                // order.
                                if (subestComponent.borders.Count == 1)
                                  subestExtendedBorder.Add(subestComponent.borders[0]);
                                else
                                {
                                    // Find border with min distance to a pivot with direction as normal
                                    Vector3 pivot = Vector3.TransformCoordinate(Vector3.Zero, chModel.character.baseMatrix); 
                                    Vector3 nPivot = My3DUtil.NormalizeVector3(
                                            Vector3.TransformNormal(new Vector3(0, 1, 0), 
                                                chModel.character.baseMatrix));
    
                                    // Each border scores the mean absolute distance of its world
                                    // vertices from the plane through the model origin with the
                                    // model's local up axis as normal. For example, a rim at
                                    // height 0 scores 0 and one at height 2 scores 2, so the first
                                    // comes first. A border with no vertices would divide by zero
                                    // and score NaN, which never wins the comparison.
                                    float minDist = float.MaxValue;
                                    Border dBorder = null;
                                    foreach (Border bdr in subestComponent.borders)
                                    {
                                      Vector3 []  vPos = new Vector3[bdr.vertices.Count];
                                      for (int m=0; m<bdr.vertices.Count; m++)
                                      {
                                        vPos[m] = Vertex.ComputeWorldPosition((Vertex)(bdr.vertices[m]));
                                      }
                                      float dist = 0;
                                      foreach (Vector3 v in vPos)
                                      {
                                        dist +=  Math.Abs(Vector3.Dot(v - pivot, nPivot));
                                      }
                                      
                                      dist /= vPos.Length;
                                      if (minDist > dist)
                                      {
                                        minDist = dist;
                                        dBorder = bdr;
                                      }
                                    }
                                 
                                    // dBorder stays null only if every score failed the
                                    // comparison, in which case the list holds the remaining
                                    // borders without a leading one.
                                    if (dBorder != null)
                                    {
                                        subestExtendedBorder.Add(dBorder);
                                    }

                                    foreach (Border bdr in subestComponent.borders)
                                    {
                                        if (bdr != dBorder)
                                        {
                                          subestExtendedBorder.Add(bdr);
                                        }
                                    }
                                }

                                // Border data is cleared on the component right after copying, so
                                // only subestExtendedBorder keeps the references used later.
                                subestComponent.ClearBorderInfo();
                            }
                            else
                            {
                                // A closed base mesh yields no borders, so there is nothing to
                                // bridge; subestComponent is reset and then falls back to the
                                // component itself just below.
                                subestComponent.ClearBorderInfo();
                                subestComponent = null;
                            }
                        }
                    }

                    // Falls back to the single component itself when its base mesh was empty or
                    // closed. A closed mesh thus still pastes, just with subestExtendedBorder left
                    // null so no bridge is built.
                    if (subestComponent==null && 
                        chModel.components.Count == 1 )
                      subestComponent = (Component)(chModel.components[0]);
                    // A fallback component with no polygons also ends the paste before anything in
                    // the scene changes.
                    if (subestComponent!=null && subestComponent.ar_Polys.Length == 0 )
                      subestComponent = null;
                       

                    if ( subestComponent!= null )
                    {
                          // The symmetry state is read once and reused for the undo flags, side
                          // detection and symmetry rebuild, so all three agree even if the setting
                          // changes mid-run.
                          bool symmetryFlagOn = modelDesigner.IsSymmetryFlagOn;

                          // When merging, a temporary undo key is opened before any geometry
                          // changes. It is later confirmed on success or recovered on cancel or
                          // exception.
                          if ( mergeMeshes )
                          {
                            // group subobjectSelectionUnits by character holder

                            ArrayList chs = new ArrayList();
                            // Three parallel lists feed the undo key: distinct holders, the
                            // components of each holder, and one empty list per component in
                            // matching order. For example, two units on holder A and one on holder
                            // B give chs [A,B], comsInChs [[a1,a2],[b1]] and matching empty lists.
                            ArrayList comsInChs = new ArrayList();
                            ArrayList bitSetsInComsInChs = new ArrayList();

                            foreach (Util.SubobjectSelectionUnit subobjectSelectionUnit in 
                                                             subobjectSelectionUnits)
                            {
                                // Duplicates are checked by reference so each holder appears once,
                                // in the order it is first met among the selection units.
                                if ( !chs.Contains(subobjectSelectionUnit.component.characterHolder))
                                   chs.Add(subobjectSelectionUnit.component.characterHolder);
                            }

                            foreach (CharacterHolder ch in chs)
                            {
                                ArrayList coms = new ArrayList();
                                ArrayList bitSetsInComs = new ArrayList();

                                comsInChs.Add(coms);
                                bitSetsInComsInChs.Add(bitSetsInComs);

                                foreach (Util.SubobjectSelectionUnit subobjectSelectionUnit in 
                                                             subobjectSelectionUnits)
                                {
                                    if (subobjectSelectionUnit.component.characterHolder == (object)ch)
                                    {
                                        coms.Add(subobjectSelectionUnit.component);
                                        bitSetsInComs.Add(new ArrayList());
                                    }
                                }

                            }

                            // The flags object is created with defaults; only the symmetry
                            // suppression flag is ever changed here.
                            ModelDesigner.UndoRedoManager.UndoRedoFlags flag = 
                                     new ModelDesigner.UndoRedoManager.UndoRedoFlags();
                            // With symmetry on, vertex symmetry info must survive the undo
                            // snapshot because RebuildSymmetrySide reads it after the merge.
                            if ( symmetryFlagOn == true )
                                flag.vertexSymmetryInfoClearingSuppressed = true;

                            // Registers the pre-edit state under the label "Paste-Insert object"
                            // so the whole merge can be undone or rolled back as a single step.
                            modelDesigner.undoRedoManager.CreateTemperaryBridgeHoleKey(
                                "Paste-Insert object", 
                                null, chs, comsInChs, bitSetsInComsInChs, flag);
                          }

                          // Move object to sceney xz-plane center.

                          ArrayList srcChs = new ArrayList();
                          // The center is the plain average of the distinct source holder
                          // positions; all three coordinates are averaged and subtracted, not only
                          // x and z. For example, holders at (2,0,0) and (4,0,2) give (3,0,1) and
                          // are moved to (-1,0,-1) and (1,0,1).
                          Vector3 srcBaseMeshChsCenter = Vector3.Zero;
                          foreach (Util.SubobjectSelectionUnit ssu in subobjectSelectionUnits)
                          {
                              if( !srcChs.Contains(ssu.component.characterHolder) )
                              {
                                  srcChs.Add(ssu.component.characterHolder);
                                  srcBaseMeshChsCenter += ssu.component.characterHolder.Position;
                              }
                          }
                          // srcChs has at least one entry because the guard above requires a
                          // selection unit, so this division is never by zero.
                          srcBaseMeshChsCenter /= srcChs.Count;
 
                          // The original positions are cached by index so the loop after the
                          // try/catch can restore them. That restore runs on success, cancel and
                          // exception alike.
                          Vector3 [] srcChPositionsCache = new Vector3[srcChs.Count]; 
                          for (int m=0; m<srcChs.Count; m++)
                          {
                              CharacterHolder chSrc = (CharacterHolder)srcChs[m];
                              srcChPositionsCache[m] = chSrc.Position;
                              chSrc.Position  =  chSrc.Position - srcBaseMeshChsCenter;
                          }

                          // End Move object to sceney xz-plane center.

                          try
                          {
                            // The progress total is selection groups times base vertex count,
                            // summed over the units. For example, units with 3 and 1 groups on a
                            // 500-vertex mesh give 4 × 500 = 2000.
                            int processCnt = 0;
                            foreach (Util.SubobjectSelectionUnit subobjectSelectionItem in 
                                            subobjectSelectionUnits)
                            {
                                processCnt += subobjectSelectionItem.selectionGroups.Count * 
                                                subestComponent.ar_Vertexs.Length;
                            }
                            AbstractGraphicWindow.ProcessTotalCount = processCnt;

                            // Collects every ghost from every unit; it is used for disposal on
                            // cancel or for naming and queuing when not merging.
                            ArrayList destChs = new ArrayList();

                            foreach (Util.SubobjectSelectionUnit subobjectSelectionItem in 
                                            subobjectSelectionUnits)
                            {
                              // A cancel stops processing further units. The cancel branch after
                              // the loop then undoes the merge or disposes the ghosts made so far.
                              if( AbstractGraphicWindow.IsSideProcessThreadCancelled == true ) 
                                  break;

                              // prepare subobject vertex and polygon selections for access
                              ArrayList hardenedEdges                  = new ArrayList();
                              // Outside polygon mode the affected polygons are marked selected
                              // only for the duration of this unit. The finally block clears the
                              // mark again, so the user's selection state is not left changed.
                              if ( modelDesigner.currentObjectMode != ObjectMode.polygon)
                              {
                                  foreach (Util.SubobjectSelectionGroup selectionGroup in subobjectSelectionItem.selectionGroups)
                                  {
                                    foreach (Polygon polygon in selectionGroup.polysAffected)
                                    {
                                        polygon.selected = true;
                                    }
                                  }
                              }

                              // The target component is both the surface the lattices are cut and
                              // projected against and, when merging, the mesh the ghost polygons
                              // are moved into.
                              Component wrapComponent = subobjectSelectionItem.component;
                              
                              ((CharacterHolder)(subobjectSelectionItem.component.
                                    characterHolder)).CreatePolygonCubicCellContainer();
                              // The try pairs with a finally that clears the cubic cell container
                              // built just above and undoes the temporary polygon selection, even
                              // if fitting or merging throws.
                              try
                              {
                              // These arrays are indexed by selection group. ghostChs[m] is later
                              // paired with selectionGroups[m] in the merge loop, so the group
                              // order must not change between the two loops.
                              CharacterHolder [] ghostChs = new CharacterHolder[subobjectSelectionItem.selectionGroups.Count]; 
                              CharacterHolder [] chModelScaleLattices = 
                                          new CharacterHolder[subobjectSelectionItem.selectionGroups.Count]; 
                              Vector3 [] ghostFilledPositions = 
                                          new Vector3[subobjectSelectionItem.selectionGroups.Count]; 

                              for ( int m=0; m<subobjectSelectionItem.selectionGroups.Count; m++ )
                              {
                                  // Breaking on cancel leaves later ghostChs slots null. They are
                                  // still added to destChs, and the cancel branch skips nulls when
                                  // disposing.
                                  if ( AbstractGraphicWindow.IsSideProcessThreadCancelled == true )
                                      break;

                                  // Create original son mesh
                                  Util.SubobjectSelectionGroup selectionGroup = 
                                          (Util.SubobjectSelectionGroup)
                                          subobjectSelectionItem.selectionGroups[m];
                                  // The holder returned by Deinstance becomes the editable ghost,
                                  // and the instance is disposed at once, so only ghostChs refers
                                  // to this group's copy from here on.
                                  CharacterHolder chCloneGhost = selectionGroup.chInstance.Deinstance();
                                  selectionGroup.chInstance.Dispose();

                                  ghostChs[m] = chCloneGhost; 
                                  // The ghost gets the same shift as the source holders, so it and
                                  // the target share one centered frame during fitting. Unmerged
                                  // ghosts get the center added back before being queued.
                                  chCloneGhost.Position = chCloneGhost.Position - srcBaseMeshChsCenter;

                                  // Fitting and merging both work on the base mesh of the ghost's
                                  // first component.
                                  Component componentGhost = ((Component)chCloneGhost.
                                                                        components[0]).baseMeshComponent;

                                  // Without wrapping or projection the ghost keeps its copied
                                  // shape and position, and only the merge or queuing steps apply
                                  // to it.
                                  if ( (wrapAndProject == true) | (projectOnly == true ) )
                                  {
                                    Vector3 [] vPos = new Vector3[componentGhost.ar_Vertexs.Length];
                                    // Vertex positions are taken through the frame transform and
                                    // then back out of the character base matrix. The bounding box
                                    // is therefore measured in the model's own axes rather than in
                                    // world axes.
                                    Matrix modelLocalMatrix = componentGhost.frame.CombinedTransformationMatrix * 
                                                      Matrix.Invert(componentGhost.characterHolder.character.baseMatrix);
                                    for (int l=0; l<componentGhost.ar_Vertexs.Length; l++)
                                    {
                                        vPos[l] = Vector3.TransformCoordinate(
                                                        componentGhost.ar_VertexGeometryInfos[l].vPos_XXX, 
                                                        modelLocalMatrix);
                                    }
                 
                                    // Writes into the shared bounding variables, which replaces
                                    // whatever the previous group measured.
                                    My3DUtil.GetBoundingInfo(vPos, ref boundingDX, ref boundingDY, 
                                            ref boundingDZ, ref boundingExtent, ref boundingPivot
                                        );                                
                                    // The offset is the caller's value plus the bottom of the
                                    // local box: pivot Y minus half the height. For example, base
                                    // 0.1, pivot Y 1 and height 0.5 give 0.85.
                                    projectOffset = baseProjectOffset + boundingPivot.Y - 0.5f * boundingDY;

                                    // Each size is padded by 0.1 percent with a small floor. The
                                    // height padding follows the larger horizontal size instead of
                                    // the height, so a flat piece still gets a lattice with
                                    // thickness. For example, DX 2, DZ 1 and DY 0 give DY 0.002
                                    // and DX 2.002.
                                    float scaleFX = 0.001f * boundingDX;
                                    float scaleFY = 0.001f * boundingDY;
                                    float scaleFZ = 0.001f * boundingDZ;

                                    scaleFX = Math.Max(0.0001f * 1.0001f, scaleFX);
                                    scaleFY = Math.Max(0.0001f * 1.0101f, 0.001f * Math.Max(boundingDX, boundingDZ));
                                    scaleFZ = Math.Max(0.0001f * 1.0001f, scaleFZ);

                                    boundingDX = boundingDX + scaleFX;
                                    boundingDY = boundingDY + scaleFY;
                                    boundingDZ = boundingDZ + scaleFZ;
                                    // Half of the height padding is taken off the offset so the
                                    // padded box's bottom still lines up. In the example above,
                                    // 0.85 becomes 0.849.
                                    projectOffset -= scaleFY/2f;

                                    // The pivot moves from model-local to world space so the
                                    // lattice can be centered on it.
                                    boundingPivot = Vector3.TransformCoordinate( 
                                                      boundingPivot, 
                                                      componentGhost.characterHolder.character.baseMatrix
                                                    );
                                    // The lattice keeps the model's orientation with scale
                                    // normalized away, and its translation is replaced by the
                                    // world pivot.
                                    Matrix scaleLatticeMatrix = 
                                              My3DUtil.NormalizeMatrix(componentGhost.characterHolder.character.baseMatrix);
                                    scaleLatticeMatrix.M41 = boundingPivot.X;
                                    scaleLatticeMatrix.M42 = boundingPivot.Y;
                                    scaleLatticeMatrix.M43 = boundingPivot.Z;
                                    ghostFilledPositions[m] = boundingPivot;

                                    // Starts as the pivot and is only replaced when wrapping
                                    // computes an intersection point. A project-only lattice is
                                    // therefore placed relative to the unmoved pivot.
                                    Vector3 ghostFilledPosition = boundingPivot;
                                    ArrayList latXRoutes = null;
                                    ArrayList latZRoutes = null;
                                    ArrayList latXRouteSericialStartIndexes = null;
                                    ArrayList latZRouteSericialStartIndexes = null;
                                    if ( wrapAndProject == true )
                                    {

                                        // Both cut directions start at the pivot and run along the
                                        // lattice's local X axis (first matrix row) and local Z
                                        // axis (third row). The call returns the routes on the
                                        // target and a new placement point.
                                        Vector3 bXOrigin = boundingPivot;
                                        Vector3 bXDir = new Vector3(scaleLatticeMatrix.M11, scaleLatticeMatrix.M12, scaleLatticeMatrix.M13); 
                                        Vector3 bZOrigin = boundingPivot;
                                        Vector3 bZDir = new Vector3(scaleLatticeMatrix.M31, scaleLatticeMatrix.M32, scaleLatticeMatrix.M33); 

                                        Util.BuildCutRoutesAndFindIntersectionPoint(
                                          wrapComponent, true, bXOrigin, bXDir, bZOrigin, bZDir,
                                          out ghostFilledPosition, out latXRoutes, out latZRoutes, out latXRouteSericialStartIndexes, out latZRouteSericialStartIndexes
                                        ); 
                                    }

                                    // A lattice is built when projecting only, or when the X cut
                                    // produced more than one route and more than one start index.
                                    // A wrap that finds no usable routes leaves this group's ghost
                                    // undeformed.
                                    if (projectOnly == true || ( latXRoutes !=null && latXRoutes.Count > 1 && latXRouteSericialStartIndexes != null && latXRouteSericialStartIndexes.Count > 1 )  )
                                    {
                                        // A footprint smaller than generalSnapRange on both axes
                                        // has its sizes replaced by deformResolution, so the
                                        // lattice and relax spacing stay above zero.
                                        int sampleMinThreshold = 1;

                                        if ( boundingDX < My3DUtil.generalSnapRange &&
                                             boundingDZ < My3DUtil.generalSnapRange )
                                        {
                                            boundingDX = deformResolution;
                                            boundingDZ = deformResolution;
                                        }
                                      
                                        int latticeSampleNumberDZ;
                                        int latticeSampleNumberDX;
                                        
                                        // Axis-restricted modes that skip surface projection, and
                                        // footprints where one side is under 0.1 percent of the
                                        // other, get one sample on one axis and deformResolution
                                        // on the other.
                                        if (xDirOnly == true && noSurfaceProject == true )
                                        {
                                            latticeSampleNumberDX = sampleMinThreshold;
                                            latticeSampleNumberDZ = deformResolution; 
                                        }
                                        else if (zDirOnly == true && noSurfaceProject == true )
                                        {
                                            latticeSampleNumberDZ = sampleMinThreshold;
                                            latticeSampleNumberDX = deformResolution; 
                                        }
                                        else if ( boundingDZ < 0.001 * boundingDX ) 
                                        {
                                            latticeSampleNumberDX = sampleMinThreshold;
                                            latticeSampleNumberDZ = deformResolution; 
                                        }
                                        else if ( boundingDX < 0.001f * boundingDZ ) 
                                        {
                                            latticeSampleNumberDZ =  sampleMinThreshold;
                                            latticeSampleNumberDX = deformResolution; 
                                        }
                                        else
                                        {
                                            // Otherwise the counts follow the footprint ratio. For
                                            // example, deformResolution 10 with DX 4 and DZ 1
                                            // gives r 0.25 and l 5, so DZ count (int)(10.5)=10 and
                                            // DX count (int)(3.0)=3. Equal sides give 5 and 5.
                                            float r = boundingDZ/boundingDX; 
                                            float l = deformResolution * (float)Math.Sqrt(r);

                                            latticeSampleNumberDZ = (int)(l * boundingDX / boundingDZ / 2f + 0.5f);
                                            latticeSampleNumberDX = (int)(l / 2f + 0.5f);

                                            // When rounding drops a count below one, that count
                                            // becomes one and the other is set to deformResolution
                                            // squared over it. The clamp below then caps it, so
                                            // resolution 10 gives 1 and 10, not 1 and 100.
                                            if (latticeSampleNumberDZ < sampleMinThreshold)
                                            {
                                                latticeSampleNumberDZ = sampleMinThreshold;
                                                latticeSampleNumberDX = (int)((float)(deformResolution * deformResolution) / (float)latticeSampleNumberDZ + 0.5f);
                                            }
                                            else if (latticeSampleNumberDX < sampleMinThreshold)
                                            {
                                                latticeSampleNumberDX = sampleMinThreshold;
                                                latticeSampleNumberDZ = (int)((float)(deformResolution * deformResolution) / (float)latticeSampleNumberDX + 0.5f);
                                            }

                                            // Neither count may exceed deformResolution, whichever
                                            // branch produced them.
                                            latticeSampleNumberDZ = Math.Min(deformResolution, latticeSampleNumberDZ);
                                            latticeSampleNumberDX = Math.Min(deformResolution, latticeSampleNumberDX);
                                        }
                                        
                                        // Create a ghost grid
                                        CharacterHolder chScaleLattice = modelDesigner.createBoxOp.Create(
                                                                boundingDZ, boundingDX, boundingDY, 
                                                                2*latticeSampleNumberDZ, 2*latticeSampleNumberDX, 
                                                                1,
                                                                true, false);
                                        // The box is sized DZ, DX, DY with both sample counts
                                        // doubled and a count of 1 for the third axis. A null
                                        // result skips all lattice work for this group and leaves
                                        // the ghost as created.
                                        chModelScaleLattices[m] = chScaleLattice;


                                        if ( chScaleLattice != null )
                                        {
                                            Component componentGhostScaleLattice = 
                                              (Component)chScaleLattice.components[0];
                                            // The lattice center is raised half its height from
                                            // the placement point along its own up axis, so its
                                            // bottom face sits on that point. The same move is
                                            // applied to the ghost later to keep the two aligned.
                                            Vector3 newBoundingPivot = ghostFilledPosition + boundingDY/2.0f * Vector3.TransformNormal(new Vector3(0,1,0), scaleLatticeMatrix);
                                            Vector3 newPositionOffset = newBoundingPivot - boundingPivot;
                                            scaleLatticeMatrix.M41 = newBoundingPivot.X;
                                            scaleLatticeMatrix.M42 = newBoundingPivot.Y;
                                            scaleLatticeMatrix.M43 = newBoundingPivot.Z;

                                            // Frame matrices are refreshed right after setting the
                                            // object matrix so the cut, project and deform calls
                                            // below read the new placement.
                                            chScaleLattice.ObjectMatrix = scaleLatticeMatrix;

                                            chScaleLattice.character.UpdateFrameMatrices(); 

                                            // The only reference passed to projection and
                                            // deformation is the target's
                                            // mostSubDivisionMeshComponent, so fitting follows the
                                            // most subdivided surface.
                                            ArrayList chGhostScaleLatticeMoveControlingVertexCollection = new ArrayList();
                                            chGhostScaleLatticeMoveControlingVertexCollection.Add(subobjectSelectionItem.component.mostSubDivisionMeshComponent);

                                            if ( wrapAndProject == true )
                                            {
                                              // Full two-axis wrapping runs only when neither axis
                                              // restriction is set and neither side is under 0.1
                                              // percent of the other. Every other wrap deforms the
                                              // lattice once with the axis flags.
                                              if (xDirOnly == false && zDirOnly == false && 
                                                  boundingDX > 0.001f * boundingDZ && 
                                                  boundingDZ > 0.001f * boundingDX)
                                              {
                                                //Create XZ flat lattice to fake morphing mesh for better texture quality
                                                Vector3 [,,] restGhostScaleLatticeVertexPositions = 
                                                        Component.RetrieveLatticeVerticesPositions(
                                                              componentGhostScaleLattice);
                                                Vector3 [,,] wrapGhostScaleLatticeVertexPositions =  
                                                        Component.RetrieveLatticeVerticesPositions(
                                                            componentGhostScaleLattice);
                                                Vector3 [,,] xDirGhostScaleLatticeVertexPositions = 
                                                        Component.RetrieveLatticeVerticesPositions(
                                                            componentGhostScaleLattice);
                                                Vector3 [,,] fakeXProjectedVertexPostions = null;
                                                Vector3 [,,] fakeXZProjectedVertexPostions = null;
                                                Vector3 [,,] zDirXMorphedGhostScaleLatticeVertexPositions = null;
                                                Vector3 [,,] zDirMorphedGhostScaleLatticeVertexPositions = null;

                                                // The rest snapshot taken above records each lattice
                                                // vertex before deformation; its X and Z signs later
                                                // pick the blend quadrant. The lattice is then
                                                // restored before the first deformation along both
                                                // cut routes.
                                                componentGhostScaleLattice.RestoreLatticeVertexPosition(true);

                                                {
                                                  Component.DeformLattice(
                                                    chScaleLattice, 
                                                    latXRouteSericialStartIndexes, latZRouteSericialStartIndexes, 
                                                    latXRoutes, latZRoutes, 
                                                    false, false);

                                                  // Both names receive the same retrieved array, so
                                                  // the center-column and center-row cases below read
                                                  // identical positions.
                                                  fakeXZProjectedVertexPostions = fakeXProjectedVertexPostions =
                                                       Component.RetrieveLatticeVerticesPositions(
                                                            componentGhostScaleLattice);
                                                }

                                                //Deform to XZ plane
                                                float fakeFlatWidthAngle = (float)Math.Atan2(boundingDZ, boundingDX);
                                                // The flat lattices are laid along the footprint's
                                                // diagonals. Their width is the diagonal length and
                                                // their length is 2·DX·DZ/width, since
                                                // sin(atan2(DZ,DX)) is DZ/width. For example, DX 3
                                                // and DZ 4 give width 5 and length 4.8.
                                                float origScaleLatticeFakeFlatWidth = (float)Math.Sqrt(boundingDX * boundingDX + boundingDZ * boundingDZ);
                                                float fakeFlatLength = 2.0f * boundingDX * (float)Math.Sin(fakeFlatWidthAngle);
                                                int fakeFlatLatticeWidth,fakeFlatLatticeLength;
                                                                            
                                                // Since 2·DX·DZ never exceeds DX²+DZ², the length
                                                // only reaches the width when DX equals DZ.
                                                // Otherwise the longer width takes the larger sample
                                                // count.
                                                if (origScaleLatticeFakeFlatWidth > fakeFlatLength )
                                                {
                                                    fakeFlatLatticeWidth = Math.Max(latticeSampleNumberDZ,latticeSampleNumberDX);
                                                    fakeFlatLatticeLength = Math.Min(latticeSampleNumberDZ,latticeSampleNumberDX);
                                                }
                                                else
                                                {
                                                    fakeFlatLatticeWidth = Math.Min(latticeSampleNumberDZ,latticeSampleNumberDX);
                                                    fakeFlatLatticeLength = Math.Max(latticeSampleNumberDZ,latticeSampleNumberDX);
                                                }

                                                // Two identical flat lattices are made, one for each
                                                // diagonal.
                                                CharacterHolder chFakeFlatScaleLattice = modelDesigner.createBoxOp.Create(
                                                                        fakeFlatLength, origScaleLatticeFakeFlatWidth, boundingDY,
                                                                        2*fakeFlatLatticeWidth, 2*fakeFlatLatticeLength,
                                                                        1, true, false);
                                                CharacterHolder chFakeFlatScaleLatticeB = modelDesigner.createBoxOp.Create(
                                                                        fakeFlatLength, origScaleLatticeFakeFlatWidth, boundingDY,
                                                                        2*fakeFlatLatticeWidth, 2*fakeFlatLatticeLength,
                                                                        1, true, false);

                                                if ( chFakeFlatScaleLattice != null )
                                                {
                                                  // Pass 0 turns its lattice by minus the diagonal
                                                  // angle and pass 1 by plus it. The rotation is
                                                  // applied in the main lattice's own frame, about its
                                                  // local Y axis.
                                                  for (int z=0; z<2; z++)
                                                  {
                                                        CharacterHolder chAFakeFlatScaleLattice;
                                                        if (z == 0)
                                                          chAFakeFlatScaleLattice = chFakeFlatScaleLattice;
                                                        else
                                                          chAFakeFlatScaleLattice = chFakeFlatScaleLatticeB;

                                                        // The second lattice is restored to rest positions
                                                        // before use, and its rotation is switched to the
                                                        // opposite diagonal.
                                                        Matrix rotMatrix = Matrix.RotationY(-fakeFlatWidthAngle);
                                                        if ( z == 1 )
                                                          {
                                                            Component chAComponentFakeFlatScaleLattice = (Component)(chAFakeFlatScaleLattice.components[0]);
                                                            chAComponentFakeFlatScaleLattice.RestoreLatticeVertexPosition(true);

                                                     rotMatrix = Matrix.RotationY(fakeFlatWidthAngle);
                                                          }

                                                        // Matrices are updated right after the base matrix
                                                        // changes so the position and axes read next belong
                                                        // to the rotated lattice.
                                                        chAFakeFlatScaleLattice.character.baseMatrix = rotMatrix * chScaleLattice.character.baseMatrix;
                                                        chAFakeFlatScaleLattice.character.UpdateFrameMatrices(); 

                                                        Matrix chAFakeFlatScaleLatticeMatrix = chAFakeFlatScaleLattice.character.baseMatrix;
                                                        // The cut routes are rebuilt from the rotated
                                                        // lattice's position along its rotated X and Z axes.
                                                        // ghostFilledPosition is overwritten here, but the
                                                        // main lattice has already been placed by then.
                                                        Vector3 chAFakeFlatScaleLatticeMatrixPoviot = chAFakeFlatScaleLattice.Position;

                                                        Vector3 refPos = chAFakeFlatScaleLatticeMatrixPoviot;
                                                        Vector3 direction = new Vector3(chAFakeFlatScaleLatticeMatrix.M11, chAFakeFlatScaleLatticeMatrix.M12, chAFakeFlatScaleLatticeMatrix.M13);
                                                        Vector3 direction2 = new Vector3(chAFakeFlatScaleLatticeMatrix.M31, chAFakeFlatScaleLatticeMatrix.M32, chAFakeFlatScaleLatticeMatrix.M33);
                                                        refPos = chAFakeFlatScaleLatticeMatrixPoviot;
                                                        ArrayList latXRoutes2;
                                                        ArrayList latZRoutes2;
                                                        ArrayList latXRouteSericialStartIndexes2;
                                                        ArrayList latZRouteSericialStartIndexes2;
                                                        Util.BuildCutRoutesAndFindIntersectionPoint(
                                                          wrapComponent, true, chAFakeFlatScaleLatticeMatrixPoviot, direction, refPos, direction2,
                                                          out ghostFilledPosition, out latXRoutes2, out latZRoutes2, out latXRouteSericialStartIndexes2, out latZRouteSericialStartIndexes2
                                                        ); 
                                                        // If a diagonal cut yields too few routes, that
                                                        // diagonal's result stays null and the whole XZ
                                                        // blend below is skipped, leaving the main lattice
                                                        // as the plain two-route deformation.
                                                        if( latXRoutes2 != null && latXRoutes2.Count > 1 &&
                                                            latXRouteSericialStartIndexes2 != null && latXRouteSericialStartIndexes2.Count > 1 )
                                                        {
                                                          // Morph Lattice               
                                                          componentGhostScaleLattice.RestoreLatticeVertexPosition(true);
                                                          // The main lattice is restored first so the transfer
                                                          // from the flat lattice starts from rest positions,
                                                          // not from an earlier diagonal's result.
                                                          Component.DeformLattice(
                                                              chAFakeFlatScaleLattice, 
                                                              latXRouteSericialStartIndexes2, latZRouteSericialStartIndexes2,
                                                              latXRoutes2, latZRoutes2, true, false);


                                                          // The flat lattice's deformation is carried onto the
                                                          // main lattice using the inverse rotation and the
                                                          // rotation, which undoes the diagonal turn.
                                                          Component.PerformLatticeTransform(
                                                                (Component)chAFakeFlatScaleLattice.components[0],
                                                                (Component)chScaleLattice.components[0],
                                                                Matrix.Invert(rotMatrix),
                                                                rotMatrix,
                                                                true
                                                              );

                                                          // Pass 0 fills
                                                          // zDirXMorphedGhostScaleLatticeVertexPositions and
                                                          // pass 1 fills
                                                          // zDirMorphedGhostScaleLatticeVertexPositions; the
                                                          // blend below reads them by quadrant.
                                                          if ( z == 0 )
                                                          {
                                                             zDirXMorphedGhostScaleLatticeVertexPositions = 
                                                               Component.RetrieveLatticeVerticesPositions(
                                                                            componentGhostScaleLattice);
                                                          }
                                                          else
                                                          {
                                                             zDirMorphedGhostScaleLatticeVertexPositions = 
                                                                Component.RetrieveLatticeVerticesPositions(
                                                                            componentGhostScaleLattice);
                                                          }

                                                        }
                                                  }
                                                  
                                                  //Merge two Z dir morphing to provide XZ mixed morphing
                                                  if (zDirXMorphedGhostScaleLatticeVertexPositions != null && zDirXMorphedGhostScaleLatticeVertexPositions.Length > 1 &&
                                                      zDirMorphedGhostScaleLatticeVertexPositions != null && zDirMorphedGhostScaleLatticeVertexPositions.Length > 1)
                                                  {
                                                    // Dimension 1 is the thickness axis; the code below
                                                    // reads its layers 0 and 1 as the bottom and top of
                                                    // the lattice.
                                                    int lw = componentGhostScaleLattice.ar_LatticeVertexs.GetLength(0);
                                                    int ll = componentGhostScaleLattice.ar_LatticeVertexs.GetLength(1);
                                                    int lh = componentGhostScaleLattice.ar_LatticeVertexs.GetLength(2);

                                                    for (int g=0; g<lw; g++)
                                                    {
                                                      for (int h=0; h<lh; h++)
                                                      {
                                                        for (int k=0; k<ll; k++)
                                                        {
                                                            // Each vertex starts from its rest position. The
                                                            // middle column and middle row take the two-route
                                                            // result. Other vertices pick a diagonal by
                                                            // quadrant: same-sign X and Z use pass 0, opposite
                                                            // signs use pass 1.
                                                            Vector3 newPos = restGhostScaleLatticeVertexPositions[g,k,h];

                                                            Vector3 xDir = restGhostScaleLatticeVertexPositions[g,k,h];
 
                                                            if ( g == lw/2 ) 
                                                                newPos = fakeXZProjectedVertexPostions[g,k,h];
                                                            else if ( h == lh/2 )
                                                                newPos = fakeXProjectedVertexPostions[g,k,h];
                                                            else if ( xDir.X > 0 && xDir.Z > 0 ||
                                                                 xDir.X < 0 && xDir.Z < 0)
                                                            {
                                                              // The weight grows from the two-route result toward
                                                              // the diagonal result as the vertex nears the
                                                              // diagonal. For example, with equal lattice width
                                                              // and length, X 0.5 and Z 1 give weight 0.5, and X
                                                              // equal to Z gives weight 1.
                                                              if ( Math.Abs(xDir.X) * componentGhostScaleLattice.lattice_width < Math.Abs(xDir.Z) * componentGhostScaleLattice.lattice_length )
                                                              {
                                                                  float interpolationDZ = Math.Abs(xDir.X) / (Math.Abs(xDir.Z)*componentGhostScaleLattice.lattice_length/componentGhostScaleLattice.lattice_width);

                                                                  Vector3 zDir1 = fakeXZProjectedVertexPostions[g,k,h];
                                                                  Vector3 zDir2 = zDirXMorphedGhostScaleLatticeVertexPositions[g,k,h];
                                                                  newPos = (1 - interpolationDZ) * zDir1 + interpolationDZ * zDir2; 
                                                              }
                                                              else
                                                              {
                                                                  // Mirror case for vertices closer to the X side: the
                                                                  // weight is Z times length over X times width, which
                                                                  // again reaches 1 on the diagonal.
                                                                  float interpolationDX = Math.Abs(xDir.Z) / (Math.Abs(xDir.X)*componentGhostScaleLattice.lattice_width/componentGhostScaleLattice.lattice_length);

                                                                  Vector3 zDir1 = fakeXProjectedVertexPostions[g,k,h];
                                                                  Vector3 zDir2 = zDirXMorphedGhostScaleLatticeVertexPositions[g,k,h];
                                                                  newPos = (1 - interpolationDX) * zDir1 + interpolationDX * zDir2; 
                                                              }

                                                            }
                                                            else
                                                            {
                                                              if ( Math.Abs(xDir.X) * componentGhostScaleLattice.lattice_width < Math.Abs(xDir.Z) * componentGhostScaleLattice.lattice_length )
                                                              {
                                                                  float interpolationDZ = Math.Abs(xDir.X) / (Math.Abs(xDir.Z)*componentGhostScaleLattice.lattice_length/componentGhostScaleLattice.lattice_width);

                                                                  Vector3 zDir1 = fakeXZProjectedVertexPostions[g,k,h];
                                                                  Vector3 zDir2 = zDirMorphedGhostScaleLatticeVertexPositions[g,k,h];
                                                                  newPos = (1 - interpolationDZ) * zDir1 + interpolationDZ * zDir2; 
                                                              }
                                                              else
                                                              {
                                                                  float interpolationDX = Math.Abs(xDir.Z) / (Math.Abs(xDir.X)*componentGhostScaleLattice.lattice_width/componentGhostScaleLattice.lattice_length);

                                                                  Vector3 zDir1 = fakeXProjectedVertexPostions[g,k,h];
                                                                  Vector3 zDir2 = zDirMorphedGhostScaleLatticeVertexPositions[g,k,h];
                                                                  newPos = (1 - interpolationDX) * zDir1 + interpolationDX * zDir2; 
                                                              }

                                                            }

                                            componentGhostScaleLattice.ar_LatticeVertexs[g,k,h].vPos = newPos;
                                                        }
                                                      }
                                                    }
                                                    
                                                    //Geting centers from rugged lattice
                                                    Vector3 [,] latticeXYZCenters = new Vector3[lw,lh];
                                                    // Each column's center is the midpoint of its bottom
                                                    // and top layer vertices, giving one lw by lh grid
                                                    // for relaxation.
                                                    for (int g=0; g<lw; g++)
                                                    {
                                                      for (int h=0; h<lh; h++)
                                                      {
                                                        latticeXYZCenters[g,h] = 0.5f * 
                                                          (componentGhostScaleLattice.ar_LatticeVertexs[g,0,h].vPos + 
                                                          componentGhostScaleLattice.ar_LatticeVertexs[g,1,h].vPos);
                                                      }
                                                    }

                                                    // Relax them
                                                    Vector3 [,] relaxedLatticeXYZCenters = My3DUtil.RelaxGridPoints(
                                                      latticeXYZCenters, boundingDX/(lw-1), boundingDZ/(lh -1)
                                                    );
                                                    
                                                    // Rebuild lattice
                                                    for (int g=0; g<lw; g++)
                                                    {
                                                      for (int h=0; h<lh; h++)
                                                      {
                                                        latticeXYZCenters[g,h] = relaxedLatticeXYZCenters[g,h];
                                                      }
                                                    }

                                                    // If the grid's middle normal points below +Y, every
                                                    // normal is flipped. This keeps layer 0 on the lower
                                                    // side after the rebuild.
                                                    Vector3 [,] latticeXYZCenterNormals = My3DUtil.ComputeGridNormals(latticeXYZCenters);
                                                    if ( Vector3.Dot(latticeXYZCenterNormals[(lw-1)/2, (lh-1)/2], new Vector3(0,1,0)) < 0 )
                                                    {
                                                      for (int g=0; g<lw; g++)
                                                      {
                                                        for (int h=0; h<lh; h++)
                                                        {
                                                          latticeXYZCenterNormals[g,h] = - latticeXYZCenterNormals[g,h];
                                                        }
                                                      }
                                                    }

                                                    // Both layers are rebuilt half the box height either
                                                    // side of each center along its normal, so the
                                                    // lattice keeps thickness DY while following the
                                                    // relaxed surface.
                                                    for (int g=0; g<lw; g++)
                                                    {
                                                      for (int h=0; h<lh; h++)
                                                      {
                                                        componentGhostScaleLattice.ar_LatticeVertexs[g,0,h].vPos = 
                                                          latticeXYZCenters[g,h] - boundingDY/2 * latticeXYZCenterNormals[g,h];
                                                        componentGhostScaleLattice.ar_LatticeVertexs[g,1,h].vPos = 
                                                          latticeXYZCenters[g,h] + boundingDY/2 * latticeXYZCenterNormals[g,h];

                                                      }
                                                    }

                                                    // Four passes run (m2 from 0 to 3): project, read
                                                    // the bottom layer as new centers, relax on all but
                                                    // the last pass, then rebuild normals and layers.
                                                    const int iterationCnt = 3;
                                                    for (int m2=0; m2<=iterationCnt; m2++)
                                                    {
                                                      // Projection uses offset 0 here; projectOffset is
                                                      // applied later when the component itself is
                                                      // deformed.
                                                      Component.ProjectLattice(modelDesigner, chScaleLattice, chGhostScaleLatticeMoveControlingVertexCollection, 0, false);

                                                      for (int g=0; g<lw; g++)
                                                      {
                                                        for (int h=0; h<lh; h++)
                                                        {
                                                          // The projected bottom layer becomes the new center
                                                          // grid. After the rebuild, the projected surface
                                                          // therefore lies mid-thickness, not at the bottom.
                                                          latticeXYZCenters[g,h] = componentGhostScaleLattice.ar_LatticeVertexs[g,0,h].vPos;
                                                        }
                                                      }

                                                      // The last pass skips relaxation so the final
                                                      // lattice follows the projected positions directly.
                                                      if ( m2 < iterationCnt )
                                                      {
                                                        // Relax them
                                                        relaxedLatticeXYZCenters = My3DUtil.RelaxGridPoints(
                                                          latticeXYZCenters, boundingDX/(lw-1), boundingDZ/(lh -1)
                                                        );

                                                        for (int g=0; g<lw; g++)
                                                        {
                                                          for (int h=0; h<lh; h++)
                                                          {
                                                            latticeXYZCenters[g,h] = relaxedLatticeXYZCenters[g,h];
                                                          }
                                                        }
                                                      }

                                                      // Rebuild lattice
                                                        latticeXYZCenterNormals = My3DUtil.ComputeGridNormals(latticeXYZCenters);
                                                        // The same orientation check as before runs after
                                                        // each pass so a flipped normal grid cannot turn the
                                                        // lattice over between passes.
                                                        if ( Vector3.Dot(latticeXYZCenterNormals[(lw-1)/2, (lh-1)/2], new Vector3(0,1,0)) < 0 )
                                                        {
                                                          for (int g=0; g<lw; g++)
                                                          {
                                                            for (int h=0; h<lh; h++)
                                                            {
                                                              latticeXYZCenterNormals[g,h] = - latticeXYZCenterNormals[g,h];
                                                            }
                                                          }
                                                        }

                                                        for (int g=0; g<lw; g++)
                                                        {
                                                          for (int h=0; h<lh; h++)
                                                          {
                                                            componentGhostScaleLattice.ar_LatticeVertexs[g,0,h].vPos = 
                                                                latticeXYZCenters[g,h] - boundingDY/2 * latticeXYZCenterNormals[g,h];
                                                            componentGhostScaleLattice.ar_LatticeVertexs[g,1,h].vPos = 
                                                                latticeXYZCenters[g,h] + boundingDY/2 * latticeXYZCenterNormals[g,h];

                                                          }
                                                        }
                                                    }
                                                  }
                                                }
                                                // Both flat lattices are disposed here, outside the
                                                // null check on the first one, so the second is
                                                // released even if the first was not created.
                                                if ( chFakeFlatScaleLattice != null )
                                                  chFakeFlatScaleLattice.Dispose();
                                                if ( chFakeFlatScaleLatticeB != null )
                                                  chFakeFlatScaleLatticeB.Dispose();
                                              }
                                              else
                                              {
                                                // Axis-restricted or thin-footprint wraps deform the
                                                // lattice once with the original routes, passing the
                                                // axis flags through.
                                                Component.DeformLattice(
                                                  chScaleLattice, 
                                                  latXRouteSericialStartIndexes, latZRouteSericialStartIndexes, 
                                                  latXRoutes, latZRoutes, 
                                                  xDirOnly, zDirOnly);
                                              }
                                            }
                                            else if ( projectOnly == true && noSurfaceProject == true )
                                            {
                                                // Project-only with noSurfaceProject sets the
                                                // lattice on the surface with the offset here,
                                                // because the component deformation below is told to
                                                // skip its own surface projection.
                                                Component.ProjectLattice(modelDesigner, chScaleLattice, chGhostScaleLatticeMoveControlingVertexCollection, projectOffset, false);
                                            }


                                            if ( fillInWithSameMesh == true )
                                            {
                                              Component.ProjectLattice(modelDesigner, chScaleLattice, chGhostScaleLatticeMoveControlingVertexCollection, projectOffset, false);

                                            }
                                            
                                            // The ghost is moved by the same offset the lattice
                                            // got when it was centered on the placement point,
                                            // before deforming it by that lattice.
                                            chCloneGhost.Position = chCloneGhost.Position + newPositionOffset; 
                                            if (fillInWithSameMesh == false)
                                            {
                                              // The ghost's base mesh follows the fitted lattice.
                                              // RefProcessCount is passed so the progress total
                                              // set earlier advances with the work.
                                              Component.DeformComponentByLattice(
                                                modelDesigner,
                                                componentGhost, 
                                                chScaleLattice, 
                                                chGhostScaleLatticeMoveControlingVertexCollection, 
                                                projectOffset,
                                                noSurfaceProject, 
                                                AbstractGraphicWindow.RefProcessCount); 
                                            }
                                            else 
                                            {
                                              ((Component)(chScaleLattice.
                                                  components[0])).BuildLatticeDeformContent(
                                                                       chCloneGhost, false, false);
                                              ((Component)(chScaleLattice.
                                                  components[0])).PerformLatticeDeform(
                                                                     false, false, -1, 
                                                                     (ArrayList)null, 
                                                                     0.0f, false, false, false);
                                            }

                                            // Marking every ghost vertex as smooth-group modified
                                            // makes the later smoothing step recompute normals on
                                            // the deformed geometry.
                                            foreach (Vertex v in componentGhost.ar_Vertexs)
                                            {
                                                if (v.vertexSmoothGroupInfoRecord != null)
                                                    v.vertexSmoothGroupInfoRecord.smoothGroupModified = true; 
                                            }
                                            // Each group's lattice is disposed once its ghost is
                                            // deformed; only the ghost carries the result forward.
                                            chScaleLattice.Dispose();
                                        }
                                    }
                                  }
                              }

                              // Every ghost slot of this unit is recorded, including null slots
                              // left by a cancel, for the final dispose or queue step.
                              foreach (CharacterHolder ch in ghostChs)
                                destChs.Add(ch);

                              // Merging skips the whole step if cancelled; the rollback after the
                              // unit loop then restores the target meshes.
                              if ( mergeMeshes )
                              {
                                  if ( AbstractGraphicWindow.IsSideProcessThreadCancelled == false )
                                  {
                                    // With symmetry active, the side holding more selected
                                    // non-center vertices is the one later rebuilt from. For
                                    // example, 12 positive and 5 negative keeps the positive side,
                                    // and a tie also keeps the positive side.
                                    bool sideBegin=true;
                                    if ( symmetryFlagOn == true && 
                                            subobjectSelectionItem.component.symmetryAxis > -1 
                                       ) 
                                    {
                                        int ptCntN = 0;
                                        int ptCntP = 0;
                                        foreach (Util.SubobjectSelectionGroup selectionGroup in subobjectSelectionItem.selectionGroups)
                                        {
                                          foreach (Vertex v in selectionGroup.vertices)
                                          {
                                            if (subobjectSelectionItem.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryNone == false &&
                                               subobjectSelectionItem.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryCenter == false)
                                            {
                                              if (subobjectSelectionItem.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryPositive == true)
                                                ptCntP++;
                                              else 
                                                ptCntN++;
                                            }
                                          }
                                        }
                                        if (ptCntN > ptCntP)
                                            sideBegin = false; 
                                    }


                                    // The hole rim is computed for each group before removal, so
                                    // polyBorder still describes the polygons that are about to
                                    // go.
                                    ArrayList selectionPolysDisposed = new ArrayList();
                                    foreach(Util.SubobjectSelectionGroup selectionGroup in subobjectSelectionItem.selectionGroups)
                                    {
                                        selectionGroup.ComputePolyBorder();
                                        foreach (Polygon p in selectionGroup.polysAffected)
                                        {
                                            p.selected = true;
                                            selectionPolysDisposed.Add(p);
                                        }
                                    }
                                    // With removeSelections off, the ghost polygons are still
                                    // moved in on top of the selected region and the hole rim is
                                    // never bridged.
                                    if ( removeSelections == true )
                                    {
                                      Util.RemovePolygons(
                                        subobjectSelectionItem.component, 
                                        selectionPolysDisposed);
                                    }

                                    // Group m is paired with ghostChs[m]; the ghost loop finished
                                    // every group if no cancel was seen, so none of these slots is
                                    // null here.
                                    for(int m=0; m<subobjectSelectionItem.selectionGroups.Count; m++)
                                    {
                                        Util.SubobjectSelectionGroup selectionGroup = 
                                                      (Util.SubobjectSelectionGroup)
                                                      subobjectSelectionItem.selectionGroups[m];
                                        CharacterHolder chSupplyer = ghostChs[m];
                                    
                                        Component componentSupplyer = ((Component)chSupplyer.
                                                                components[0]).baseMeshComponent;

                                        if ( AbstractGraphicWindow.IsSideProcessThreadCancelled == false )
                                          {
                                            ArrayList borders = new ArrayList();
                                            // Source borders are rebuilt on this ghost by array
                                            // index. This depends on the ghost's base mesh keeping
                                            // the same edge and vertex order as the measured
                                            // source component, with the pivot-nearest border
                                            // still first.
                                            if (subestExtendedBorder != null && subestExtendedBorder.Count > 0)
                                            {
                                                
                                                foreach (Border b1 in subestExtendedBorder)
                                                {
                                                    ArrayList es = new ArrayList();
                                                    ArrayList vs = new ArrayList();
                                                    foreach (Edge e in b1.edges)
                                                      es.Add(componentSupplyer.ar_Edges[e.edgeIndexInArray]);
                                                    foreach (Vertex v in b1.vertices)
                                                      vs.Add(componentSupplyer.ar_Vertexs[v.vertexIndexInArray]);

                                                    Border b2 = new Border();
                                                    b2.edges = es;
                                                    b2.vertices = vs;

                                                    borders.Add(b2);
                                                }
                                            }

                                            // Every ghost polygon is moved, and when the source is
                                            // not in the scene each one takes the selection
                                            // group's material first.
                                            ArrayList polysAffected = new ArrayList();
                                            foreach (Polygon p in componentSupplyer.ar_Polys)
                                            {
                                                polysAffected.Add(p);
                                                if (this.isSourceInScene_Ini == false)
                                                  p.skinMaterial = selectionGroup.mtrl;
                                            }
                                            // After the move the remapped border vertices are
                                            // passed to the bridge together with the target
                                            // component.
                                            Util.MovePolygonsBtwComponents(subobjectSelectionItem.component, 
                                                    componentSupplyer, polysAffected, true);

                                            // A bridge needs a hole rim, at least one ghost border
                                            // and the fill option. Otherwise the pasted polygons
                                            // stay unconnected to the surrounding mesh.
                                            if (selectionGroup.polyBorder != null && 
                                                 borders.Count > 0 && fillBorders == true)
                                            {
                                                ArrayList verts = new ArrayList();

                                                foreach (Border b in borders)
                                                  verts.Add(b.vertices);

                                                ArrayList bridgePolys;
                                                    
                                                // BuildFlatBridge connects the hole rim to the ghost
                                                // borders using the group's material. The smoothing
                                                // marks and edge hardening below run only when it
                                                // reports success.
                                                if ( modelDesigner.borderBridgeOp.BuildFlatBridge(
                                                                subobjectSelectionItem.component, 
                                                                selectionGroup.polyBorder.vertices, 
                                                                verts, 
                                                                selectionGroup.mtrl, 
                                                                out bridgePolys) == true
                                                    )
                                                {
                                                    // Vertices on both sides of the bridge are marked so
                                                    // smoothing is recomputed across the new joint.
                                                    foreach (BaseVertex v in selectionGroup.polyBorder.vertices)
                                                    {
                                                        if (v.vertexSmoothGroupInfoRecord != null)
                                                            v.vertexSmoothGroupInfoRecord.smoothGroupModified = true; 
                                                    }
                                                    foreach (Border bb in borders)
                                                    {
                                                        foreach (BaseVertex v in bb.vertices)
                                                        {
                                                            if (v.vertexSmoothGroupInfoRecord != null)
                                                                v.vertexSmoothGroupInfoRecord.smoothGroupModified = true; 
                                                        }
                                                    }

                                                    // Only the outer edges of the bridge polygons are
                                                    // collected; they are hardened or softened by angle
                                                    // once all groups are merged.
                                                    foreach (Edge edge in Component.GetBorderEdges(bridgePolys))
                                                    {
                                                      hardenedEdges.Add(edge);
                                                    }
                                                }
                                            }
                                          }
                                        // The ghost holder is disposed whether or not its polygons
                                        // were moved, since after a move its geometry lives in the
                                        // target component.
                                        chSupplyer.Dispose();
                                    } //  foreach (Util.SubobjectSelectionGroup selectionGroup in subobjectSelectionItem.selectionGroups)

                                    // Array tidying follows all removals and moves so indices are
                                    // consistent before hardening, symmetry rebuild and mesh
                                    // update read them.
                                    subobjectSelectionItem.component.TidyUpSubobjectArrays();


                                    if ( modelDesigner.currentObjectMode != ObjectMode.polygon)
                                      {
                                        foreach (Polygon p in subobjectSelectionItem.component.ar_Polys)
                                        {
                                             p.selected = false;
                                        }
                                      }

                                    // Collected bridge edges are compared with the hard-edge
                                    // threshold angle, converted from degrees to radians, to
                                    // decide which stay hard.
                                    if ( hardenedEdges.Count > 0 )
                                      Edge.HardenSoftenEdgesBaseOnAngleThreshold(
                                                  hardenedEdges, 
                                                  Geometry.DegreeToRadian(AnimationDesignGraphicWindow.hardEdgeThresholdAngle) );

                                    // The symmetry rebuild uses the majority side found before the
                                    // selection was removed.
                                    if ( symmetryFlagOn == true && 
                                                subobjectSelectionItem.component.symmetryAxis > -1 )  
                                        Util.RebuildSymmetrySide(subobjectSelectionItem.component, sideBegin);
                                        
                                    // The mesh is updated before smoothing info is applied, and
                                    // subdivision runs after that. Profile data is computed before
                                    // the smoothing records are cleared and again afterwards, then
                                    // bounding points are refreshed.
                                    subobjectSelectionItem.component.UpdateMesh();
                                    BaseComponent.ApplyVertexSmoothGroupInfoRecord(subobjectSelectionItem.component, symmetryFlagOn);
                                    if (subobjectSelectionItem.component.subdivisionComponent != null)
                                    {
                                        Component.SubDivideComponent(subobjectSelectionItem.component, subobjectSelectionItem.component.subdivisionLevel);
                                    }
                                    ((CharacterHolder)(subobjectSelectionItem.component.characterHolder)).ComputeProfileData();
                                    BaseComponent.ClearVertexSmoothGroupInfoRecord(subobjectSelectionItem.component);
                                    ((CharacterHolder)(subobjectSelectionItem.component.characterHolder)).ComputeProfileData();
                                    ((CharacterHolder)(subobjectSelectionItem.component.characterHolder)).ComputeBoundingPoints();
                                  }
                              }
                              }
                              finally
                              {
                                ((CharacterHolder)(subobjectSelectionItem.component.
                                                        characterHolder)).ClearPolygonCubicCellContainer();
                                // Undoes the temporary polygon selection made for this unit
                                // outside polygon mode, even after an exception.
                                if ( modelDesigner.currentObjectMode != ObjectMode.polygon)
                                {
                                  foreach (Util.SubobjectSelectionGroup selectionGroup in subobjectSelectionItem.selectionGroups)
                                  {
                                    foreach (Polygon polygon in selectionGroup.polysAffected)
                                    {
                                        polygon.selected = false;
                                    }
                                  }
                                }
                              }
                            } // foreach (Util.SubobjectSelectionUnit subobjectSelectionItem in subobjectSelectionUnits)
                                    
                            // On cancel, a merge is rolled back. Without merging, the ghosts are
                            // disposed rather than queued.
                            if ( AbstractGraphicWindow.IsSideProcessThreadCancelled == true )
                            {
                                // A cancelled merge restores the meshes from the temporary key. A
                                // cancelled unmerged paste disposes every ghost created, skipping
                                // empty slots.
                                if ( mergeMeshes )
                                  modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
                                else
                                {
                                  foreach (CharacterHolder ch in destChs)
                                  {
                                      if (ch != null)
                                        ch.Dispose();
                                  }
                                }
                            }
                            else
                            {
                              // A completed merge commits the temporary key as one undo step.
                              if ( mergeMeshes )
                                  modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                              else
                              {
    			                // Each name is added to the list right after it is generated, so
    			                // every ghost in this paste gets a distinct name based on
    			                // "Paste_Object".
    			                ArrayList allCharacterNames = modelDesigner.AllExitingCharacterNames;
                                foreach (CharacterHolder ch in destChs)
                                {
                                    ch.name = My3DUtil.GetUniqueName(allCharacterNames, "Paste_Object");
                                    allCharacterNames.Add(ch.name);
                                    foreach (Component com in ch.components)
                                      com.UpdateMesh();
                                    // Adding the center back undoes the earlier shift, so each
                                    // unmerged ghost ends where its fitted position lies in the
                                    // scene.
                                    ch.Position = ch.Position + srcBaseMeshChsCenter;
                                }
                                // The ghosts are queued in a fresh newChsInWait and instance
                                // waiting is cleared, so only these deformed copies are pending
                                // for the scene.
                                newChsInWait = new ArrayList();
                                foreach (CharacterHolder ch in destChs)
                                {
                                    newChsInWait.Add(ch);
                                }
                                newInstanceChsInWait = null;
                              }
                            }
                        }
                        catch(Exception ex)
                        {
                            // An exception shows a message box only when DebugingStatic is set. A
                            // merge is rolled back; unmerged ghosts are left as they are.
                            if (AbstractGraphicWindow.DebugingStatic == true)
                                System.Windows.Forms.MessageBox.Show(ex.ToString()); 

                            if ( mergeMeshes )
                              modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
                        }

                        //Recover chs' poistion
                        for (int m=0; m<srcChs.Count; m++)
                        {
                            // Each source holder's original position is restored from the cache
                            // regardless of how the try block ended, and its subobject groups and
                            // render alpha flags are refreshed.
                            CharacterHolder chSrc = (CharacterHolder)srcChs[m];
                            chSrc.Position = srcChPositionsCache[m];
                            modelDesigner.sceneExplorerControl.AddSubobjectGroups(chSrc);

                            chSrc.character.UpdateCharacterRenderMaterialContentAlphaFlags(chSrc, false);
                        }

                        // The copied holder is disposed only when it is not also in the scene. The
                        // field is cleared in both cases so a later paste cannot reuse it.
                        if (this.isSourceInScene_Ini == false && chCopied_Ini != null)
                          chCopied_Ini.Dispose();
                        chCopied_Ini = null;

                        // Clears the instances prepared for this paste, which also ends the
                        // creation state the guard at the top checked.
                        ClearInstancesInCreation();
                    } // if ( subestComponent!= null )
                }
            }           
        }
    }
}
