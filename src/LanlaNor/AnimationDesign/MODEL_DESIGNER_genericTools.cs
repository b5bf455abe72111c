/*
 * Pastes instances of a copied object onto selected sub-object groups, one instance per group, and
 * fits each instance's position, orientation and scale to that group's vertex ring. The static
 * method wraps the selection into SelectionUnit objects and scales each group relative to the
 * largest one. On the first call for a new selection it has the tool create the source copies and
 * keeps them in the tool's _Ini fields for later calls. Units on the copied characters are pruned
 * from both lists. Each instance is then aligned to its surface normal or, when its copy carries a
 * border ring, fitted ring to ring, and the resulting matrices and scales are stored on the group.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Management;
using System.Collections;

using Util = LanlaNor.My3DUtil;


using Microsoft.Win32;

using SlimDX;

using LanlaNor;



namespace LanlaNor.AnimationDesign
{
public partial class ModelDesigner : IVertexSelector
{


public partial class StrlBasicTool_PasteObject : ModelDesigner.StrlBasicTool_GenericTool
{


/// <summary>
/// The tool instance op carries the state shared across calls: the copied character, its copy
/// infos, the one-time creation flag and the initial scale. The ref input list may be shortened or
/// set to null here, so the caller sees the pruned selection afterward. The four out lists return
/// the wrapped selection units, the created instance characters (the same objects in two lists) and
/// the selection groups that received an instance, in creation order.
/// </summary>
static void PasteObjectsBaseOnExistingSelection_PolyCopy_Static( StrlBasicTool_PasteObject op, bool isNewSelection, ref System.Collections.ArrayList subobjectSelectionUnits_In, out System.Collections.ArrayList selectionUnits_Out, out System.Collections.ArrayList instanceCharactersInCreation_Out, out System.Collections.ArrayList createdInstances_Out, out System.Collections.ArrayList createdInstanceGroups_Out )
{
    // The current cursor is saved so that both the early return for oversized selections and the
    // normal end can put it back after the wait cursor has been shown.
    Cursor cc = op.modelDesigner.mainForm.Cursor;
    {
        op.modelDesigner.mainForm.Cursor = System.Windows.Forms.Cursors.WaitCursor;
        selectionUnits_Out = null;
        // The three instance lists are created before any check, so callers get empty lists rather
        // than null even on the early return. selectionUnits_Out stays null until the selection
        // passes the size check.
        instanceCharactersInCreation_Out = new System.Collections.ArrayList();
        createdInstances_Out = new System.Collections.ArrayList();
        createdInstanceGroups_Out = new System.Collections.ArrayList();
        ArrayList stGroups_Out = new ArrayList();
        // A null or empty selection skips all work and falls through to the final checks and the
        // cursor restore.
        if ( ( subobjectSelectionUnits_In != null ) && ( subobjectSelectionUnits_In.Count > 0 ) )
        {
            {
                // Sums the selection-group counts of every incoming unit. A unit whose
                // selectionGroups is null adds nothing to the sum.
                int totalNumVerts = 0;
                foreach ( Util.SubobjectSelectionUnit selUnit in subobjectSelectionUnits_In )
                {
                    if ( selUnit.selectionGroups != null )
                    {
                        totalNumVerts += selUnit.selectionGroups.Count;
                    }
                }

                // Selections whose summed group count exceeds 100000 are abandoned. The cursor is
                // restored and the method returns with selectionUnits_Out still null, the instance
                // lists empty and the ref input list left as it was.
                if ( totalNumVerts > 100000 )
                {
                    op.modelDesigner.mainForm.Cursor = cc;
                    return ;
                }
            }

            selectionUnits_Out = new System.Collections.ArrayList();
            foreach ( Util.SubobjectSelectionUnit subobjectSelectionUnit in subobjectSelectionUnits_In )
            {
                // A SelectionUnit is built for every incoming unit, but a unit is kept only if its
                // group list is non-null and has fewer than 10000 groups. For example, a unit with
                // 12000 groups is wrapped and then dropped.
                SelectionUnit selectionUnit = new SelectionUnit( op, subobjectSelectionUnit.component, subobjectSelectionUnit );
                if ( ( subobjectSelectionUnit.selectionGroups != null ) && ( subobjectSelectionUnit.selectionGroups.Count < 10000 ) )
                {
                    selectionUnits_Out.Add( selectionUnit );
                }

            }


            {
                // Finds the largest world bound radius across all kept groups. That value is the
                // reference for every group's relative scale.
                float lMax = 0.0f;
                float lMin = float.MaxValue;
                foreach ( object o in selectionUnits_Out )
                {
                    foreach ( SelectionGroup selectionGroup in ( o as SelectionUnit ).selectionGroups )
                    {
                        if ( lMax < selectionGroup.g.worldBoundRadius )
                        {
                            lMax = selectionGroup.g.worldBoundRadius;
                        }

                        if ( lMin > selectionGroup.g.worldBoundRadius )
                        {
                            lMin = selectionGroup.g.worldBoundRadius;
                        }

                    }

                }

                foreach ( object o in selectionUnits_Out )
                {
                    foreach ( SelectionGroup selectionGroup in ( o as SelectionUnit ).selectionGroups )
                    {
                        // Each group's relatedScale is its radius divided by the largest radius,
                        // so the biggest group gets 1; radii 2 and 8 give 0.25 and 1. When the
                        // largest radius is 0, the division is 0/0 and produces NaN, which is then
                        // replaced by 1.
                        selectionGroup.relatedScale = selectionGroup.g.worldBoundRadius / lMax;
                        if ( ( float.IsNaN( selectionGroup.relatedScale ) ) || ( float.IsNaN( selectionGroup.relatedScale ) ) )
                        {
                            selectionGroup.relatedScale = 1.0f;
                        }

                        // Clamps relatedScale to the range 0.001 to 1000. A group with radius
                        // 0.0001 against a largest radius of 10 therefore ends at 0.001 instead of
                        // 0.00001.
                        selectionGroup.relatedScale = System.Math.Max( 0.001f, System.Math.Min( 1000.0f, selectionGroup.relatedScale ) );
                    }

                }

            }

            // Runs once per paste operation. The flag is set before creation, so later calls, even
            // with a new selection, reuse the copies already stored on op.
            if ( ( isNewSelection == true ) && ( op.iniObjectCreationDone == false ) )
            {
                op.iniObjectCreationDone = true;
                CharacterHolder chForCreation = null;
                {
                    // Creates the source copy at the identity matrix. The call fills op's copied
                    // character, the flag saying whether the source already sits in the scene, and
                    // the list of per-character copy infos.
                    op.CreateObjectFromSource( SlimDX.Matrix.Identity, true, out op.chCopied_Ini, out chForCreation, out op.isSourceInScene_Ini, out op.chInfos_Ini );
                }

                // A freshly made copy that is a full character rather than an instance, and is not
                // already in the scene, gets its frame matrices, profile data and per-component
                // edge render and scene info built. Later reads of its geometry then see current
                // values.
                if ( ( op.chCopied_Ini != null ) && ( op.chCopied_Ini.isInstance == false ) && ( op.isSourceInScene_Ini == false ) )
                {
                    op.chCopied_Ini.character.UpdateFrameMatrices();
                    op.chCopied_Ini.ComputeProfileData();
                    foreach ( Component c in op.chCopied_Ini.components )
                    {
                        c.SetEdgeRenderGeoInfo();
                        c.UpdateElementSceneInfoDataHolder();
                    }

                }

                // Each copy info's character gets the same refresh, because instances are made
                // from these characters and their vertex positions are read while fitting.
                if ( ( op.chInfos_Ini != null ) && ( op.chInfos_Ini.Count > 0 ) )
                {
                    foreach ( CharacterCopyInfo chInfo in op.chInfos_Ini )
                    {
                        chInfo.ch.character.UpdateFrameMatrices();
                        chInfo.ch.ComputeProfileData();
                        foreach ( Component c in chInfo.ch.components )
                        {
                            c.SetEdgeRenderGeoInfo();
                            c.UpdateElementSceneInfoDataHolder();
                        }

                    }


                    // A morph is considered only when there is exactly one selection unit and
                    // exactly two copy infos.
                    if ( ( selectionUnits_Out != null ) && ( selectionUnits_Out.Count == 1 ) && ( op.chInfos_Ini != null ) && ( op.chInfos_Ini.Count == 2 ) )
                    {
                        // The first component of each copied character is replaced by its base
                        // mesh component before the two vertex counts are compared.
                        Component c0 = ( Component ) ( ( CharacterCopyInfo ) op.chInfos_Ini[0] ).ch.components[0];
                        c0 = c0.baseMeshComponent as Component;
                        Component c1 = ( Component ) ( ( CharacterCopyInfo ) op.chInfos_Ini[1] ).ch.components[0];
                        c1 = c1.baseMeshComponent as Component;
                        // Equal vertex counts on the two base meshes are required before the unit
                        // checks whether a transition is possible. BuildMorph then receives both
                        // copy infos only if transitionEnabled came back true.
                        if ( c0.ar_Vertexs.Length == c1.ar_Vertexs.Length )
                        {
                            SelectionUnit su = ( SelectionUnit ) selectionUnits_Out[0];
                            su.CheckTransitionalAbility();
                            if ( su.transitionEnabled == true )
                            {
                                su.BuildMorph( op.chInfos_Ini );
                            }

                        }

                    }

                }

            }


            // On a new selection with no copied character and no copy infos there is nothing to
            // paste. Both the caller's list, through the ref parameter, and the output are set to
            // null, and no instances are made.
            if ( ( isNewSelection == true ) && ( op.chCopied_Ini == null ) && ( ( op.chInfos_Ini == null ) || ( op.chInfos_Ini.Count == 0 ) ) )
            {
                subobjectSelectionUnits_In = null;
                selectionUnits_Out = null;
            }
            else
            {
                // Collects units whose component belongs to the copied character or to any copy
                // info's character. This keeps the pasted object off the characters it was copied
                // from.
                System.Collections.ArrayList removableUnits = new System.Collections.ArrayList();
                foreach ( SelectionUnit su in selectionUnits_Out )
                {
                    if ( su.subobjectSelectionUnit.component.characterHolder == op.chCopied_Ini )
                    {
                        removableUnits.Add( su );
                    }
                    else if ( op.chInfos_Ini != null )
                    {
                        foreach ( CharacterCopyInfo chInfo in op.chInfos_Ini )
                        {
                            if ( chInfo.ch == su.subobjectSelectionUnit.component.characterHolder )
                            {
                                removableUnits.Add( su );
                                break;
                            }

                        }

                    }

                }


                // A second pass uses generalFlag to find units on copy-info characters. First
                // every selected unit's holder is cleared, then each copy-info holder is set, so
                // any unit on a set holder is listed; this overwrites generalFlag on those
                // holders. A unit found by both passes is listed twice, which is harmless because
                // ArrayList.Remove does nothing when the item is already gone.
                if ( op.chInfos_Ini != null )
                {
                    foreach ( object o in selectionUnits_Out )
                    {
                        ( o as SelectionUnit ).subobjectSelectionUnit.component.characterHolder.generalFlag = false;
                    }

                    foreach ( object o in op.chInfos_Ini )
                    {
                        ( o as CharacterCopyInfo ).ch.generalFlag = true;
                    }


                    foreach ( SelectionUnit su in selectionUnits_Out )
                    {
                        if ( su.subobjectSelectionUnit.component.characterHolder.generalFlag == true )
                        {
                            removableUnits.Add( su );
                        }

                    }

                }


                {
                    // Removal happens after the scans because an ArrayList cannot be changed while
                    // a foreach walks over it. The matching sub-object unit is also removed from
                    // the caller's input list.
                    foreach ( SelectionUnit su in removableUnits )
                    {
                        selectionUnits_Out.Remove( su );
                        subobjectSelectionUnits_In.Remove( su.subobjectSelectionUnit );
                    }

                }

                // The total group count over the remaining units decides whether a BluntCornerInfo
                // is built later. That only happens when exactly one group is pasted in the whole
                // call.
                int totalNumSelectionGroups;
                {
                    totalNumSelectionGroups = 0;
                    foreach ( SelectionUnit su in selectionUnits_Out )
                    {
                        totalNumSelectionGroups += su.selectionGroups.Count;
                    }

                }

                // maxRelScale stays at 1. On a new selection the initial character scale is
                // therefore recorded as (1, 1, 1), and the later multiplication of each instance
                // scale by it leaves the scale as it is.
                float maxRelScale = 1.0f;
                {
                    if ( isNewSelection == true )
                    {
                        op.chScale_Ini = new Vector3( maxRelScale, maxRelScale, maxRelScale );
                    }

                }


                {
                    // The generator is seeded with the current millisecond, a value from 0 to 999.
                    // It chooses copy infos when several are available, so the same selection can
                    // receive different copies in different pastes.
                    Random rnd = new Random( System.DateTime.Now.Millisecond );
                    foreach ( ModelDesigner.StrlBasicTool_PasteObject.SelectionUnit su in selectionUnits_Out )
                    {
                        Util.SubobjectSelectionUnit subobjectSelectionUnit = su.subobjectSelectionUnit;
                        // Groups are visited by index because the index decides which copy info a
                        // transitional unit uses.
                        for ( int groupIndex = 0; groupIndex < su.selectionGroups.Count; groupIndex++ )
                        {
                            ModelDesigner.StrlBasicTool_PasteObject.SelectionGroup selectionGroup = ( SelectionGroup ) su.selectionGroups[groupIndex];
                            Util.SubobjectSelectionGroup subobjectSelectionGroup = selectionGroup.g;
                            // Instances are created only when a copied character exists. With copy
                            // infos but no copied character, a group gets no instance and is
                            // skipped by the later matrix pass.
                            if ( op.chCopied_Ini != null )
                            {
                                // The group's local matrix is read with its first row taken as the
                                // surface normal. The rows are then rearranged so the new X axis
                                // is the negated old Y axis and the new Y axis is that normal,
                                // which makes the instance's up direction follow the surface.
                                Matrix mat = subobjectSelectionGroup.GetSpaceMatrix( Util.SubobjectSelectionUnit.SpaceStyle.Local );
                                Vector3 surfaceNormal = new Vector3( mat.M11, mat.M12, mat.M13 );
                                mat.M11 = -mat.M21;
                                mat.M12 = -mat.M22;
                                mat.M13 = -mat.M23;
                                mat.M21 = surfaceNormal.X;
                                mat.M22 = surfaceNormal.Y;
                                mat.M23 = surfaceNormal.Z;
                                // Moving the matrix into world space through the component frame's
                                // combined transform and normalizing it gives the instance matrix
                                // for the simple placement.
                                mat = mat * subobjectSelectionUnit.component.frame.CombinedTransformationMatrix;
                                mat = LanlaNor.My3DUtil.NormalizeMatrix( mat );
                                CharacterHolder newCH;
                                bool[] borderBlunts;
                                int numBorderBlunts;
                                // Marks the group's ring vertices that pass the 165-degree test
                                // and returns how many were marked. The arrays below assume that
                                // this count equals the number of true flags, and that the flag
                                // array is at least as long as the vertex list.
                                LanlaNor.My3DUtil.GetBorderBluntInfo( subobjectSelectionGroup.vertices, 165.0f, out borderBlunts, out numBorderBlunts );
                                int[] ARBlunts = new int[numBorderBlunts];
                                int cnt = 0;
                                // Compacts the flags into the ring positions of the marked
                                // vertices; flags true, false, true, true give 0, 2, 3. These
                                // positions feed both the copy-info choice and the single-group
                                // blunting.
                                for ( int i1 = 0; i1 < subobjectSelectionGroup.vertices.Count; i1++ )
                                {
                                    if ( borderBlunts[i1] == true )
                                    {
                                        ARBlunts[cnt] = i1;
                                        cnt++;
                                    }

                                }

                                selectionGroup.borderVerts_BluntB = ARBlunts;
                                // With copy infos present, each group picks one of them and the
                                // new instance is made from that copy info's character. Otherwise
                                // the instance is made from the copied character itself.
                                if ( ( op.chInfos_Ini != null ) && ( op.chInfos_Ini.Count > 0 ) )
                                {
                                    {
                                        CharacterCopyInfo chCopyInfo = null;
                                        // For a transitional unit with more than one group, the
                                        // last group uses the last copy info and every other group
                                        // uses the first. With three groups, the first two take
                                        // copy info 0 and the third takes the final one.
                                        if ( ( su.transitionEnabled == true ) && ( su.selectionGroups.Count > 1 ) )
                                        {
                                            if ( groupIndex == su.selectionGroups.Count - 1 )
                                            {
                                                chCopyInfo = ( CharacterCopyInfo ) op.chInfos_Ini[op.chInfos_Ini.Count - 1];
                                            }
                                            else
                                            {
                                                chCopyInfo = ( CharacterCopyInfo ) op.chInfos_Ini[0];
                                            }

                                        }
                                        else
                                        {
                                            if ( selectionGroup.borderVerts_BluntB != null )
                                            {
                                                // Otherwise the tool chooses the copy info from the
                                                // number of marked ring vertices, using the seeded
                                                // generator.
                                                chCopyInfo = op.PickCharacterCopyInfo( rnd, selectionGroup.borderVerts_BluntB.Length );
                                            }

                                            if ( chCopyInfo == null )
                                            {
                                                // If that choice returns null, a copy info is taken
                                                // at random; Next returns an index from 0 to Count
                                                // minus 1.
                                                chCopyInfo = ( CharacterCopyInfo ) op.chInfos_Ini[rnd.Next( op.chInfos_Ini.Count )];
                                            }

                                        }

                                        // The new instance is recorded in its copy info's instance
                                        // list, and the group remembers which copy info it used.
                                        // The branch below depends on that link.
                                        newCH = op.CreateInstance( chCopyInfo.ch );
                                        chCopyInfo.chInstances.Add( newCH );
                                        selectionGroup.chCopyInfo = chCopyInfo;
                                    }

                                }
                                else
                                {
                                    newCH = op.CreateInstance( op.chCopied_Ini );
                                }

                                // Places the instance with the surface-aligned matrix and saves
                                // its resulting scale as the group's initial scale, before any
                                // fitting.
                                newCH.SetInstanceBaseMatrixFromTransformMatrix( mat );
                                selectionGroup.chInstance_vInstanceScale_Ini = newCH.vInstanceScale;
                                // Multiplying by maxRelScale, which is 1, leaves the scale
                                // unchanged.
                                newCH.vInstanceScale = maxRelScale * newCH.vInstanceScale;
                                // Instance-side vertex positions are read from the base mesh of
                                // the component that the instance's first component was made from.
                                // This holds here and in every ring comparison below.
                                Component baseComponentOfInstance = ( ( Component ) newCH.components[0] ).instanceSourceComponent.baseMeshComponent as Component;
                                // When there is no copy info, or the copy info has no border
                                // vertices, the instance keeps the surface placement. It gets a
                                // uniform local scale equal to the group's relatedScale, with an
                                // original copy kept.
                                if ( ( selectionGroup.chCopyInfo == null ) || ( selectionGroup.chCopyInfo.borderVerts == null ) || ( selectionGroup.chCopyInfo.borderVerts.Count <= 0 ) )
                                {
                                    //  added 7-23-23
                                    selectionGroup.scaleLocal = new Vector3( selectionGroup.relatedScale, selectionGroup.relatedScale, selectionGroup.relatedScale );
                                    selectionGroup.scaleLocalOri = selectionGroup.scaleLocal;
                                    int[] borderIndices = selectionGroup.borderVerts_BluntB;
                                    // Blunt corner data is built on this path only when a single
                                    // group is pasted in the whole call.
                                    if ( totalNumSelectionGroups == 1 )
                                    {
                                        // b/c cannot have duplicate characters being used for blunting
                                        Component targetComponent_0 = ( Component ) newCH.components[0];
                                        // When the instance's first component is subdivided, its
                                        // base mesh component is used instead, so vertex indices
                                        // refer to the unsubdivided mesh.
                                        if ( targetComponent_0.Subdivided == true )
                                        {
                                            targetComponent_0 = targetComponent_0.baseMeshComponent as Component;
                                        }

                                        Component sourceComponent_0 = subobjectSelectionUnit.component;
                                        // Converts the ring positions of the marked vertices into
                                        // vertex indices in the source component's vertex array. A
                                        // ring whose vertices have array indices 40, 41 and 57,
                                        // with marked positions 0 and 2, gives 40 and 57.
                                        int[] selectedIndices = new int[borderIndices.Length];
                                        for ( int i1 = 0; i1 < borderIndices.Length; i1++ )
                                        {
                                            selectedIndices[i1] = ( ( Vertex ) subobjectSelectionGroup.vertices[borderIndices[i1]] ).vertexIndexInArray;
                                        }

                                        // Receives the instance, the target and source components,
                                        // null for the copy-side indices, and the selected source
                                        // indices.
                                        new ModelDesigner.StrlBasicTool_PasteObject.BluntCornerInfo( newCH, targetComponent_0, sourceComponent_0, null, selectedIndices );
                                    }

                                }
                                else
                                {
                                    // setup vertex mapping for the newly created instance character
                                    {
                                        // Ring-to-ring fitting starts from the group's stored
                                        // matrix_XXX, moved into world space through the component
                                        // frame. The result also becomes the group's saved initial
                                        // base matrix and is refined below.
                                        newCH.instanceBaseMatrix = LanlaNor.My3DUtil.NormalizeMatrix( ( selectionGroup.matrix_XXX * subobjectSelectionUnit.component.frame.CombinedTransformationMatrix ) );
                                        selectionGroup.chInstance_instanceBaseMatrix_Ini = newCH.instanceBaseMatrix;
                                        // Vertex array indices of the copy's border ring, in the
                                        // order they are stored on the copy info.
                                        int[] copiedMesh_BorderIndices = new int[selectionGroup.chCopyInfo.borderVerts.Count];
                                        int i;
                                        for ( i = 0; i < copiedMesh_BorderIndices.Length; i++ )
                                        {
                                            copiedMesh_BorderIndices[i] = ( ( Vertex ) selectionGroup.chCopyInfo.borderVerts[i] ).vertexIndexInArray;
                                        }

                                        // Vertex array indices of the selected group's ring in the
                                        // source component, in ring order.
                                        int[] instance_BorderIndices = new int[subobjectSelectionGroup.vertices.Count];
                                        for ( i = 0; i < instance_BorderIndices.Length; i++ )
                                        {
                                            instance_BorderIndices[i] = ( ( Vertex ) subobjectSelectionGroup.vertices[i] ).vertexIndexInArray;
                                        }

                                        // Records the larger of the two ring sizes; a copy border
                                        // of 4 and a selected ring of 6 give 6.
                                        selectionGroup.maxNumBorderVerts = System.Math.Max( copiedMesh_BorderIndices.Length, instance_BorderIndices.Length );
                                        bool reversed = false;
                                        {
                                            Component targetComponent_0 = ( Component ) newCH.components[0];
                                            if ( targetComponent_0.Subdivided == true )
                                            {
                                                targetComponent_0 = targetComponent_0.baseMeshComponent as Component;
                                            }

                                            Component sourceComponent_0 = subobjectSelectionUnit.component;
                                            Vector3[] instanceVerts_OWS_0 = new Vector3[copiedMesh_BorderIndices.Length];
                                            Vector3[] sourceVerts_WS_0 = new Vector3[instance_BorderIndices.Length];
                                            // Selected ring vertices are taken to world space
                                            // through the source component's frame.
                                            Matrix mat_OS_to_OWS = sourceComponent_0.frame.CombinedTransformationMatrix;
                                            for ( i = 0; i < sourceVerts_WS_0.Length; i++ )
                                            {
                                                sourceVerts_WS_0[i] = Vector3.TransformCoordinate( sourceComponent_0.ar_VertexGeometryInfos[instance_BorderIndices[i]].vPos_XXX, mat_OS_to_OWS );
                                            }

                                            Matrix mat_WS_to_OS = ( ( BasicVisibleObject ) targetComponent_0.characterHolder.instanceSourceCharacterHolder.CharacterObject ).baseMatrix;
                                            // The instance ring is taken to world space by a
                                            // chain: the frame of the component the instance was
                                            // made from, the inverse of the instance source
                                            // character's base matrix, and the new instance's
                                            // transform. This cancels the source character's own
                                            // placement before the instance's placement is
                                            // applied. The same chain is rebuilt after every
                                            // change to the instance below.
                                            Matrix mat_OWS_to_OS = targetComponent_0.instanceSourceComponent.frame.CombinedTransformationMatrix * Matrix.Invert( mat_WS_to_OS ) * newCH.InstanceTransformMatrix;
                                            for ( i = 0; i < instanceVerts_OWS_0.Length; i++ )
                                            {
                                                instanceVerts_OWS_0[i] = Vector3.TransformCoordinate( baseComponentOfInstance.ar_VertexGeometryInfos[copiedMesh_BorderIndices[i]].vPos_XXX, mat_OWS_to_OS );
                                            }

                                            Vector3 sourceCenter = Vector3.Zero;
                                            Vector3 sourceNormal = Vector3.Zero;
                                            // Computes a center and normal for each ring so their
                                            // winding directions can be compared.
                                            My3DUtil.GetRingPointsCenterAndNormal( instanceVerts_OWS_0, true, ref sourceCenter, ref sourceNormal );
                                            Vector3 targetCenter = Vector3.Zero;
                                            Vector3 targetNormal = Vector3.Zero;
                                            My3DUtil.GetRingPointsCenterAndNormal( sourceVerts_WS_0, true, ref targetCenter, ref targetNormal );
                                            // Opposite normals mean the rings wind in opposite
                                            // directions. The selected group's vertex list is then
                                            // replaced by its reverse, so a, b, c, d becomes d, c,
                                            // b, a, and the index array is rebuilt to match. The
                                            // new order is stored on the shared sub-object group,
                                            // so later users of its vertex list see it.
                                            if ( Vector3.Dot( sourceNormal, targetNormal ) < 0.0f )
                                            {
                                                ArrayList newSubVertList = new ArrayList();
                                                for ( i = 0; i < subobjectSelectionGroup.vertices.Count; i++ )
                                                {
                                                    newSubVertList.Add( subobjectSelectionGroup.vertices[subobjectSelectionGroup.vertices.Count - 1 - i] );
                                                }

                                                subobjectSelectionGroup.vertices = newSubVertList;
                                                instance_BorderIndices = new int[subobjectSelectionGroup.vertices.Count];
                                                for ( i = 0; i < instance_BorderIndices.Length; i++ )
                                                {
                                                    instance_BorderIndices[i] = ( ( Vertex ) subobjectSelectionGroup.vertices[i] ).vertexIndexInArray;
                                                }

                                                reversed = false;
                                            }

                                            if ( reversed == true )
                                            {
                                                int[] tempArray = new int[instance_BorderIndices.Length];
                                                for ( i = 0; i < instance_BorderIndices.Length; i++ )
                                                {
                                                    tempArray[i] = instance_BorderIndices[instance_BorderIndices.Length - 1 - i];
                                                }

                                                instance_BorderIndices = tempArray;
                                            }


                                            // Recomputes both world rings after any reversal, this
                                            // time also summing them to get centroids.
                                            Component targetComponent_1 = ( Component ) newCH.components[0];
                                            if ( targetComponent_1.Subdivided == true )
                                            {
                                                targetComponent_1 = targetComponent_1.baseMeshComponent as Component;
                                            }

                                            Component sourceComponent_1 = subobjectSelectionUnit.component;
                                            int[] selectedIndices = new int[copiedMesh_BorderIndices.Length];
                                            int[] selectedIndices_Alt = new int[instance_BorderIndices.Length];
                                            Vector3[] instanceVerts_OWS_1 = new Vector3[copiedMesh_BorderIndices.Length];
                                            Vector3[] sourceVerts_WS_1 = new Vector3[instance_BorderIndices.Length];
                                            Vector3 sourceCenter_OWS = Vector3.Zero;
                                            Vector3 targetCenter_WS = Vector3.Zero;
                                            mat_WS_to_OS = ( ( BasicVisibleObject ) targetComponent_1.characterHolder.instanceSourceCharacterHolder.CharacterObject ).baseMatrix;
                                            mat_OWS_to_OS = targetComponent_1.instanceSourceComponent.frame.CombinedTransformationMatrix * Matrix.Invert( mat_WS_to_OS ) * newCH.InstanceTransformMatrix;
                                            for ( i = 0; i < instanceVerts_OWS_1.Length; i++ )
                                            {
                                                instanceVerts_OWS_1[i] = Vector3.TransformCoordinate( baseComponentOfInstance.ar_VertexGeometryInfos[copiedMesh_BorderIndices[i]].vPos_XXX, mat_OWS_to_OS );
                                                sourceCenter_OWS += instanceVerts_OWS_1[i];
                                            }

                                            // Averaging gives the instance ring's centroid in
                                            // world space.
                                            sourceCenter_OWS /= ( float ) instanceVerts_OWS_1.Length;
                                            mat_OS_to_OWS = sourceComponent_1.frame.CombinedTransformationMatrix;
                                            for ( i = 0; i < sourceVerts_WS_1.Length; i++ )
                                            {
                                                sourceVerts_WS_1[i] = Vector3.TransformCoordinate( sourceComponent_1.ar_VertexGeometryInfos[instance_BorderIndices[i]].vPos_XXX, mat_OS_to_OWS );
                                                targetCenter_WS += sourceVerts_WS_1[i];
                                            }

                                            float instance_Max_Radius;
                                            float candidate_Max_Radius_Ini;
                                            {
                                                targetCenter_WS /= ( float ) sourceVerts_WS_1.Length;
                                                // The largest distance from each centroid to its
                                                // ring's vertices serves as that ring's radius. The
                                                // selected ring's value is kept as the reference for
                                                // the weld threshold later.
                                                instance_Max_Radius = 0.0f;
                                                foreach ( Vector3 op1 in instanceVerts_OWS_1 )
                                                {
                                                    Vector3 v = sourceCenter_OWS - op1;
                                                    float dist = v.Length();
                                                    if ( instance_Max_Radius < dist )
                                                    {
                                                        instance_Max_Radius = dist;
                                                    }

                                                }

                                                candidate_Max_Radius_Ini = 0.0f;
                                                foreach ( Vector3 op1 in sourceVerts_WS_1 )
                                                {
                                                    Vector3 v = targetCenter_WS - op1;
                                                    float dist = v.Length();
                                                    if ( candidate_Max_Radius_Ini < dist )
                                                    {
                                                        candidate_Max_Radius_Ini = dist;
                                                    }

                                                }

                                            }

                                            // Ratio of the selected ring radius to the instance
                                            // ring radius; 3 over 1.5 gives 2. A division by zero
                                            // that yields infinity or NaN falls back to 1, and the
                                            // value is then clamped to the range 0.001 to 1000.
                                            float difFactor = candidate_Max_Radius_Ini / instance_Max_Radius;
                                            if ( float.IsInfinity( difFactor ) || float.IsNaN( difFactor ) )
                                            {
                                                difFactor = 1.0f;
                                            }

                                            difFactor = System.Math.Max( 0.001f, System.Math.Min( 1000.0f, difFactor ) );
                                            // Stores on the sub-object group the reversal flag
                                            // that goes with this fit.
                                            subobjectSelectionGroup.polyCopy_Reversed = reversed;
                                            // selectedIndices holds the copy ring's vertex array
                                            // indices and selectedIndices_Alt holds the selected
                                            // ring's. Both may be replaced by corner-only lists
                                            // below, and both are handed to BluntCornerInfo at the
                                            // end.
                                            selectedIndices = new int[selectionGroup.chCopyInfo.borderVerts.Count];
                                            {
                                                for ( i = 0; i < selectedIndices.Length; i++ )
                                                {
                                                    selectedIndices[i] = ( ( Vertex ) selectionGroup.chCopyInfo.borderVerts[i] ).vertexIndexInArray;
                                                }

                                                selectedIndices_Alt = new int[instance_BorderIndices.Length];
                                                {
                                                    for ( i = 0; i < selectedIndices_Alt.Length; i++ )
                                                    {
                                                        selectedIndices_Alt[i] = instance_BorderIndices[i];
                                                    }

                                                    // Working arrays for the two rings. indices_0 and
                                                    // verts_OWS_0 describe the instance side, and
                                                    // indices_1 and verts_WS_1 describe the selected
                                                    // side. All four may be swapped for shorter
                                                    // corner-only arrays.
                                                    int[] indices_0 = selectedIndices;
                                                    int[] indices_1 = selectedIndices_Alt;
                                                    Vector3[] verts_OWS_0 = new Vector3[indices_0.Length];
                                                    Vector3[] verts_WS_1 = new Vector3[indices_1.Length];
                                                    for ( i = 0; i < verts_OWS_0.Length; i++ )
                                                    {
                                                        verts_OWS_0[i] = instanceVerts_OWS_1[i];
                                                    }

                                                    for ( i = 0; i < verts_WS_1.Length; i++ )
                                                    {
                                                        verts_WS_1[i] = sourceVerts_WS_1[i];
                                                    }

                                                    int[] borderBlunts0_Original_HiRes = null;
                                                    int[] borderBlunts1_Original_HiRes = null;
                                                    {
                                                        bool[] borderBlunts0 = null;
                                                        bool[] borderBlunts1 = null;
                                                        {
                                                            int numBluntsBorderBlunts0 = 0;
                                                            int numBluntsBorderBlunts1 = 0;
                                                            {
                                                                // Gathers corner flags for both rings. Pass 0 takes
                                                                // the values stored on the copy info; pass 1
                                                                // computes them for the selected ring at 165
                                                                // degrees, passing the copy's corner count as an
                                                                // extra argument.
                                                                for ( int test = 0; test < 2; test++ )
                                                                {
                                                                    ArrayList arAl;
                                                                    if ( test == 0 )
                                                                    {
                                                                        borderBlunts0 = selectionGroup.chCopyInfo.borderBlunts;
                                                                        numBluntsBorderBlunts0 = selectionGroup.chCopyInfo.numBluntsBorderBlunts;
                                                                    }
                                                                    else
                                                                    {
                                                                        arAl = subobjectSelectionGroup.vertices;
                                                                        if ( reversed == true )
                                                                        {
                                                                            arAl = new ArrayList();
                                                                            {
                                                                                for ( i = 0; i < subobjectSelectionGroup.vertices.Count; i++ )
                                                                                {
                                                                                    arAl.Add( subobjectSelectionGroup.vertices[subobjectSelectionGroup.vertices.Count - 1 - i] );
                                                                                }

                                                                            }

                                                                        }

                                                                        My3DUtil.GetBorderBluntInfo( arAl, 165.0f, out borderBlunts1, out numBluntsBorderBlunts1, numBluntsBorderBlunts0 );
                                                                    }

                                                                }

                                                                {
                                                                    // When the two corner counts differ but the rings
                                                                    // have the same length, the counts are overridden if
                                                                    // either ring is marked as all corners or the rings
                                                                    // have 3 or 4 vertices. In that case every vertex on
                                                                    // both rings becomes a corner, so two quads with 4
                                                                    // and 2 corners end with 4 and 4.
                                                                    if ( ( numBluntsBorderBlunts0 != numBluntsBorderBlunts1 ) && ( indices_0.Length == indices_1.Length ) )
                                                                    {
                                                                        if ( ( numBluntsBorderBlunts0 == indices_0.Length ) || ( numBluntsBorderBlunts1 == indices_1.Length ) || ( indices_0.Length == 4 ) || ( indices_0.Length == 3 ) )
                                                                        {
                                                                            int numBlunts = indices_0.Length;
                                                                            numBluntsBorderBlunts0 = numBlunts;
                                                                            borderBlunts0 = new bool[numBlunts];
                                                                            int i1;
                                                                            for ( i1 = 0; i1 < numBlunts; i1++ )
                                                                            {
                                                                                borderBlunts0[i1] = true;
                                                                            }

                                                                            numBluntsBorderBlunts1 = numBlunts;
                                                                            borderBlunts1 = new bool[numBlunts];
                                                                            for ( i1 = 0; i1 < numBlunts; i1++ )
                                                                            {
                                                                                borderBlunts1[i1] = true;
                                                                            }

                                                                        }

                                                                    }

                                                                    {
                                                                        // Corner snipping runs only when both rings have
                                                                        // more than two corners; otherwise the full rings
                                                                        // are matched.
                                                                        if ( ( numBluntsBorderBlunts0 > 2 ) && ( numBluntsBorderBlunts1 > 2 ) )
                                                                        {
                                                                            // Loop 0 processes the instance ring and loop 1 the
                                                                            // selected ring. Each is reduced to its corner
                                                                            // vertices only.
                                                                            for ( int loop = 0; loop < 2; loop++ )
                                                                            {
                                                                                int[] bvIndices;
                                                                                Vector3[] verts_WS;
                                                                                bool[] borderBlunts_ForMatch;
                                                                                int numBlunts_ForMatch;
                                                                                int[] borderBlunts_Original_HiRes;
                                                                                if ( loop == 0 )
                                                                                {
                                                                                    bvIndices = indices_0;
                                                                                    verts_WS = verts_OWS_0;
                                                                                    borderBlunts_ForMatch = borderBlunts0;
                                                                                    numBlunts_ForMatch = numBluntsBorderBlunts0;
                                                                                    borderBlunts0_Original_HiRes = new int[numBlunts_ForMatch];
                                                                                    borderBlunts_Original_HiRes = borderBlunts0_Original_HiRes;
                                                                                }
                                                                                else
                                                                                {
                                                                                    bvIndices = indices_1;
                                                                                    verts_WS = verts_WS_1;
                                                                                    borderBlunts_ForMatch = borderBlunts1;
                                                                                    numBlunts_ForMatch = numBluntsBorderBlunts1;
                                                                                    borderBlunts1_Original_HiRes = new int[numBlunts_ForMatch];
                                                                                    borderBlunts_Original_HiRes = borderBlunts1_Original_HiRes;
                                                                                }

                                                                                // Copies the corner vertices in ring order and
                                                                                // records each one's position in the full ring. A
                                                                                // six-vertex ring flagged at 0, 2 and 4 yields
                                                                                // positions 0, 2 and 4, along with the matching
                                                                                // vertex indices and points.
                                                                                int[] borderIndices_Snipped = new int[numBlunts_ForMatch];
                                                                                Vector3[] borderVerts_Snipped = new Vector3[numBlunts_ForMatch];
                                                                                int ind = 0;
                                                                                {
                                                                                    for ( i = 0; i < bvIndices.Length; i++ )
                                                                                    {
                                                                                        if ( borderBlunts_ForMatch[i] == true )
                                                                                        {
                                                                                            borderIndices_Snipped[ind] = bvIndices[i];
                                                                                            borderVerts_Snipped[ind] = verts_WS[i];
                                                                                            borderBlunts_Original_HiRes[ind] = i;
                                                                                            ind++;
                                                                                        }

                                                                                    }

                                                                                    {
                                                                                        // The corner-only index lists replace
                                                                                        // selectedIndices and selectedIndices_Alt, so later
                                                                                        // scoring and blunting use corners only.
                                                                                        if ( loop == 0 )
                                                                                        {
                                                                                            selectedIndices = new int[borderIndices_Snipped.Length];
                                                                                            borderIndices_Snipped.CopyTo( selectedIndices, 0 );
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            selectedIndices_Alt = new int[borderIndices_Snipped.Length];
                                                                                            borderIndices_Snipped.CopyTo( selectedIndices_Alt, 0 );
                                                                                        }

                                                                                        {
                                                                                            if ( loop == 0 )
                                                                                            {
                                                                                                indices_0 = borderIndices_Snipped;
                                                                                                // On the instance side, the corner positions are
                                                                                                // stored on the group, and the corner-only indices
                                                                                                // and points become the working ring.
                                                                                                selectionGroup.borderVerts_BluntA = borderBlunts_Original_HiRes;
                                                                                                verts_OWS_0 = borderVerts_Snipped;
                                                                                            }
                                                                                            else
                                                                                            {
                                                                                                indices_1 = borderIndices_Snipped;
                                                                                                // On the selected side, the corner positions replace
                                                                                                // the earlier marked-vertex list, a separate copy is
                                                                                                // kept as the original, and the group's matrix is
                                                                                                // rebuilt from the corners.
                                                                                                selectionGroup.borderVerts_BluntB = borderBlunts_Original_HiRes;
                                                                                                if ( borderBlunts_Original_HiRes != null )
                                                                                                {
                                                                                                    selectionGroup.borderVerts_BluntB_Original = new int[borderBlunts_Original_HiRes.Length];
                                                                                                    borderBlunts_Original_HiRes.CopyTo( selectionGroup.borderVerts_BluntB_Original, 0 );
                                                                                                    // Corner points are taken in the source component's
                                                                                                    // own space, without the frame transform, and
                                                                                                    // averaged to get a center.
                                                                                                    Vector3[] pts = new Vector3[borderBlunts_Original_HiRes.Length];
                                                                                                    Vector3 center = Vector3.Zero;
                                                                                                    for ( int loop1 = 0; loop1 < borderBlunts_Original_HiRes.Length; loop1++ )
                                                                                                    {
                                                                                                        int n = bvIndices[borderBlunts_Original_HiRes[loop1]];
                                                                                                        pts[loop1] = sourceComponent_1.ar_VertexGeometryInfos[n].vPos_XXX;
                                                                                                        center += pts[loop1];
                                                                                                    }

                                                                                                    center /= ( float ) pts.Length;
                                                                                                    // The ring normal computed from the corner points is
                                                                                                    // flipped when it points against the Y axis of the
                                                                                                    // group's current matrix. This keeps the new frame
                                                                                                    // facing the same side of the surface.
                                                                                                    My3DUtil.GetRingPointsCenterAndNormal( pts, ref center, ref targetNormal );
                                                                                                    Vector3 toUp = Vector3.TransformNormal( new Vector3( 0f, 1f, 0f ), selectionGroup.matrix_XXX );
                                                                                                    if ( Vector3.Dot( targetNormal, toUp ) < 0.0f )
                                                                                                    {
                                                                                                        targetNormal = -targetNormal;
                                                                                                    }

                                                                                                    // Builds a frame whose Y axis is the corner normal,
                                                                                                    // placed at the corner center raised by 1 along Y.
                                                                                                    Matrix newMat = LanlaNor.My3DUtil.BuildMatrixFromYAxis( targetNormal );
                                                                                                    {
                                                                                                        newMat.M41 = center.X;
                                                                                                        newMat.M42 = center.Y + 1.0f;
                                                                                                        newMat.M43 = center.Z;
                                                                                                    }

                                                                                                    selectionGroup.matrix_XXX = newMat;
                                                                                                    // The instance's base matrix and the group's saved
                                                                                                    // initial base matrix are both derived again from
                                                                                                    // the new group matrix through the component frame.
                                                                                                    newCH.instanceBaseMatrix = LanlaNor.My3DUtil.NormalizeMatrix( ( selectionGroup.matrix_XXX * subobjectSelectionUnit.component.frame.CombinedTransformationMatrix ) );
                                                                                                    selectionGroup.chInstance_instanceBaseMatrix_Ini = newCH.instanceBaseMatrix;
                                                                                                }
                                                                                                verts_WS_1 = borderVerts_Snipped;
                                                                                            }

                                                                                        }

                                                                                    }

                                                                                }

                                                                            }

                                                                            // Moves the instance to the world-space centroid of
                                                                            // the selected corner ring.
                                                                            Vector3 snippedCenter_WS = Vector3.Zero;
                                                                            mat_OS_to_OWS = sourceComponent_1.frame.CombinedTransformationMatrix;
                                                                            for ( i = 0; i < indices_1.Length; i++ )
                                                                            {
                                                                                snippedCenter_WS += Vector3.TransformCoordinate( sourceComponent_1.ar_VertexGeometryInfos[indices_1[i]].vPos_XXX, mat_OS_to_OWS );
                                                                            }

                                                                            snippedCenter_WS /= ( float ) indices_1.Length;
                                                                            newCH.Position = snippedCenter_WS;
                                                                        }

                                                                        // Saves the instance scale at this point. The final
                                                                        // pass restores this scale to the instance, while
                                                                        // the fitted factor is kept separately as the
                                                                        // group's local scale.
                                                                        selectionGroup.vScaleSave = newCH.vInstanceScale;
                                                                        Vector3 _sourceCenter_OWS = Vector3.Zero;
                                                                        Vector3 _targetCenter_WS = Vector3.Zero;
                                                                        mat_WS_to_OS = ( ( BasicVisibleObject ) targetComponent_1.characterHolder.instanceSourceCharacterHolder.CharacterObject ).baseMatrix;
                                                                        mat_OWS_to_OS = targetComponent_1.instanceSourceComponent.frame.CombinedTransformationMatrix * Matrix.Invert( mat_WS_to_OS ) * newCH.InstanceTransformMatrix;
                                                                        // With the new placement, both working rings are
                                                                        // transformed to world space again and averaged. The
                                                                        // instance's points overwrite verts_OWS_0 in place.
                                                                        for ( i = 0; i < indices_0.Length; i++ )
                                                                        {
                                                                            verts_OWS_0[i] = Vector3.TransformCoordinate( baseComponentOfInstance.ar_VertexGeometryInfos[indices_0[i]].vPos_XXX, mat_OWS_to_OS );
                                                                            _sourceCenter_OWS += verts_OWS_0[i];
                                                                        }

                                                                        _sourceCenter_OWS /= ( float ) verts_OWS_0.Length;
                                                                        mat_OS_to_OWS = sourceComponent_1.frame.CombinedTransformationMatrix;
                                                                        for ( i = 0; i < verts_WS_1.Length; i++ )
                                                                        {
                                                                            verts_WS_1[i] = Vector3.TransformCoordinate( sourceComponent_1.ar_VertexGeometryInfos[indices_1[i]].vPos_XXX, mat_OS_to_OWS );
                                                                            _targetCenter_WS += verts_WS_1[i];
                                                                        }

                                                                        float _instance_Max_Radius;
                                                                        float _candidate_Max_Radius;
                                                                        {
                                                                            _targetCenter_WS /= ( float ) verts_WS_1.Length;
                                                                            // Recomputes each working ring's radius as its
                                                                            // largest centroid-to-vertex distance.
                                                                            _instance_Max_Radius = 0.0f;
                                                                            foreach ( Vector3 op1 in verts_OWS_0 )
                                                                            {
                                                                                Vector3 v = _sourceCenter_OWS - op1;
                                                                                float dist = v.Length();
                                                                                if ( _instance_Max_Radius < dist )
                                                                                {
                                                                                    _instance_Max_Radius = dist;
                                                                                }

                                                                            }

                                                                            _candidate_Max_Radius = 0.0f;
                                                                            foreach ( Vector3 op1 in verts_WS_1 )
                                                                            {
                                                                                Vector3 v = _targetCenter_WS - op1;
                                                                                float dist = v.Length();
                                                                                if ( _candidate_Max_Radius < dist )
                                                                                {
                                                                                    _candidate_Max_Radius = dist;
                                                                                }

                                                                            }

                                                                        }

                                                                        {
                                                                            // A separate corner test for scale runs on the full
                                                                            // rings, meaning the copy's border vertices and the
                                                                            // selected group's vertices, each at 165 degrees.
                                                                            bool[] scaleBlunts0 = null;
                                                                            bool[] scaleBlunts1 = null;
                                                                            int numScaleBlunts0 = 0;
                                                                            int numScaleBlunts1 = 0;
                                                                            for ( int test = 0; test < 2; test++ )
                                                                            {
                                                                                if ( test == 0 )
                                                                                {
                                                                                    My3DUtil.GetBorderBluntInfo( selectionGroup.chCopyInfo.borderVerts, 165.0f, out scaleBlunts0, out numScaleBlunts0 );
                                                                                }
                                                                                else
                                                                                {
                                                                                    ArrayList arAl = subobjectSelectionGroup.vertices;
                                                                                    if ( reversed == true )
                                                                                    {
                                                                                        arAl = new ArrayList();
                                                                                        for ( i = 0; i < subobjectSelectionGroup.vertices.Count; i++ )
                                                                                        {
                                                                                            arAl.Add( subobjectSelectionGroup.vertices[subobjectSelectionGroup.vertices.Count - 1 - i] );
                                                                                        }

                                                                                    }

                                                                                    My3DUtil.GetBorderBluntInfo( arAl, 165.0f, out scaleBlunts1, out numScaleBlunts1 );
                                                                                }

                                                                            }

                                                                            // Corner-based radii replace the full-ring ones only
                                                                            // under two conditions: both rings have more than
                                                                            // two corners, and the flag arrays match the lengths
                                                                            // of the full-ring point arrays computed earlier.
                                                                            if ( ( numScaleBlunts0 > 2 ) && ( numScaleBlunts1 > 2 ) && ( scaleBlunts0 != null ) && ( scaleBlunts1 != null ) && ( scaleBlunts0.Length == instanceVerts_OWS_1.Length ) && ( scaleBlunts1.Length == sourceVerts_WS_1.Length ) )
                                                                            {
                                                                                ArrayList bluntVerts_OWS_0 = new ArrayList();
                                                                                ArrayList bluntVerts_WS_1 = new ArrayList();
                                                                                for ( i = 0; i < instanceVerts_OWS_1.Length; i++ )
                                                                                {
                                                                                    if ( scaleBlunts0[i] == true )
                                                                                    {
                                                                                        bluntVerts_OWS_0.Add( instanceVerts_OWS_1[i] );
                                                                                    }

                                                                                }

                                                                                for ( i = 0; i < sourceVerts_WS_1.Length; i++ )
                                                                                {
                                                                                    if ( scaleBlunts1[i] == true )
                                                                                    {
                                                                                        bluntVerts_WS_1.Add( sourceVerts_WS_1[i] );
                                                                                    }

                                                                                }

                                                                                Vector3 bluntCenter_OWS = Vector3.Zero;
                                                                                Vector3 bluntCenter_WS = Vector3.Zero;
                                                                                foreach ( Vector3 p in bluntVerts_OWS_0 )
                                                                                {
                                                                                    bluntCenter_OWS += p;
                                                                                }

                                                                                // Each corner set is averaged to get a center. Its
                                                                                // radius is the largest distance from that center to
                                                                                // one of its corners.
                                                                                bluntCenter_OWS /= ( float ) bluntVerts_OWS_0.Count;
                                                                                foreach ( Vector3 p in bluntVerts_WS_1 )
                                                                                {
                                                                                    bluntCenter_WS += p;
                                                                                }

                                                                                bluntCenter_WS /= ( float ) bluntVerts_WS_1.Count;
                                                                                _instance_Max_Radius = 0.0f;
                                                                                _candidate_Max_Radius = 0.0f;
                                                                                foreach ( Vector3 p in bluntVerts_OWS_0 )
                                                                                {
                                                                                    Vector3 v = p - bluntCenter_OWS;
                                                                                    float dist = v.Length();
                                                                                    if ( _instance_Max_Radius < dist )
                                                                                    {
                                                                                        _instance_Max_Radius = dist;
                                                                                    }

                                                                                }

                                                                                foreach ( Vector3 p in bluntVerts_WS_1 )
                                                                                {
                                                                                    Vector3 v = p - bluntCenter_WS;
                                                                                    float dist = v.Length();
                                                                                    if ( _candidate_Max_Radius < dist )
                                                                                    {
                                                                                        _candidate_Max_Radius = dist;
                                                                                    }

                                                                                }

                                                                            }

                                                                        }

                                                                        // Scale factor of selected radius over instance
                                                                        // radius; radii 4 and 2 give 2. A zero instance
                                                                        // radius gives infinity or NaN, which becomes 1, and
                                                                        // the factor is clamped to the range 0.001 to 1000.
                                                                        float _difFactor = _candidate_Max_Radius / _instance_Max_Radius;
                                                                        if ( float.IsInfinity( _difFactor ) || float.IsNaN( _difFactor ) )
                                                                        {
                                                                            _difFactor = 1.0f;
                                                                        }

                                                                        _difFactor = System.Math.Max( 0.001f, System.Math.Min( 1000.0f, _difFactor ) );

                                                                        // The group keeps the instance scale and the uniform
                                                                        // fitted factor separately, each with an original
                                                                        // copy.
                                                                        selectionGroup.scale = newCH.vInstanceScale;
                                                                        selectionGroup.scaleOri = selectionGroup.scale;
                                                                        selectionGroup.scaleLocal = new Vector3( _difFactor, _difFactor, _difFactor );
                                                                        selectionGroup.scaleLocalOri = selectionGroup.scaleLocal;
                                                                        // The instance is scaled component by component by
                                                                        // both values, so a scale of (2, 2, 2) with a factor
                                                                        // of 1.5 becomes (3, 3, 3) during the orientation
                                                                        // search.
                                                                        newCH.vInstanceScale = new Vector3( selectionGroup.scaleLocal.X * selectionGroup.scale.X, selectionGroup.scaleLocal.Y * selectionGroup.scale.Y, selectionGroup.scaleLocal.Z * selectionGroup.scale.Z );
                                                                        // Working rings of equal length can be welded vertex
                                                                        // to vertex, so every cyclic offset between them is
                                                                        // tried.
                                                                        if ( indices_0.Length == indices_1.Length )
                                                                        {
                                                                            subobjectSelectionGroup.polyCopy_CanWeld = true;
                                                                            // Keeps the orientation from before the search. Each
                                                                            // offset starts from it, and its translation is
                                                                            // reused for every stored matrix.
                                                                            Matrix keepOrientationMatrix = newCH.instanceBaseMatrix;
                                                                            float minCandidate = float.MaxValue;
                                                                            int minCandidateIndex = -1;
                                                                            Matrix matCandidate = keepOrientationMatrix;
                                                                            Vector3 center_1 = Vector3.Zero;
                                                                            foreach ( Vector3 v in verts_WS_1 )
                                                                            {
                                                                                center_1 += v;
                                                                            }

                                                                            // Center of the selected ring in world space, used
                                                                            // for the plane normals of its edges.
                                                                            center_1 /= ( float ) verts_WS_1.Length;
                                                                            // For offset loop0, instance vertex k is matched
                                                                            // with selected vertex (k + loop0) mod n. With four
                                                                            // vertices and offset 1, the pairs are 0 and 1, 1
                                                                            // and 2, 2 and 3, and 3 and 0.
                                                                            for ( int loop0 = 0; loop0 < indices_1.Length; loop0++ )
                                                                            {
                                                                                newCH.instanceBaseMatrix = keepOrientationMatrix;
                                                                                mat_WS_to_OS = ( ( BasicVisibleObject ) targetComponent_1.characterHolder.instanceSourceCharacterHolder.CharacterObject ).baseMatrix;
                                                                                mat_OWS_to_OS = targetComponent_1.instanceSourceComponent.frame.CombinedTransformationMatrix * Matrix.Invert( mat_WS_to_OS ) * newCH.InstanceTransformMatrix;
                                                                                _sourceCenter_OWS = Vector3.Zero;
                                                                                {
                                                                                    for ( i = 0; i < indices_0.Length; i++ )
                                                                                    {
                                                                                        verts_OWS_0[i] = Vector3.TransformCoordinate( baseComponentOfInstance.ar_VertexGeometryInfos[indices_0[i]].vPos_XXX, mat_OWS_to_OS );
                                                                                        _sourceCenter_OWS += verts_OWS_0[i];
                                                                                    }

                                                                                    _sourceCenter_OWS /= ( float ) verts_OWS_0.Length;
                                                                                    // Computes two plane normals: one from the first two
                                                                                    // instance vertices and one from selected vertices
                                                                                    // loop0 and loop0 + 1, each relative to its ring's
                                                                                    // center. The selected normal is kept as the axis
                                                                                    // for the later twist.
                                                                                    Vector3 _sourceV = Vector3.Cross( verts_OWS_0[0] - _sourceCenter_OWS, verts_OWS_0[1] - _sourceCenter_OWS );
                                                                                    Vector3 _targetV = Vector3.Cross( verts_WS_1[loop0] - center_1, verts_WS_1[( loop0 + 1 ) % verts_WS_1.Length] - center_1 );
                                                                                    Vector3 _axis = _targetV;
                                                                                    Vector3 axis = LanlaNor.My3DUtil.NormalizeVector3( Vector3.Cross( _sourceV, _targetV ) );
                                                                                    if ( axis != Vector3.Zero )
                                                                                    {
                                                                                        // Rotates the instance by the angle between the two
                                                                                        // normals, about the axis perpendicular to both;
                                                                                        // that axis is first expressed in the instance's
                                                                                        // local space. Parallel normals give a zero axis and
                                                                                        // no rotation.
                                                                                        float angle = Util.GetAngleBetweenTwoVectors( _sourceV, _targetV, axis );
                                                                                        axis = Vector3.TransformNormal( axis, Matrix.Invert( newCH.instanceBaseMatrix ) );
                                                                                        newCH.instanceBaseMatrix = Matrix.RotationAxis( axis, angle ) * newCH.instanceBaseMatrix;
                                                                                    }

                                                                                    mat_WS_to_OS = ( ( BasicVisibleObject ) targetComponent_1.characterHolder.instanceSourceCharacterHolder.CharacterObject ).baseMatrix;
                                                                                    mat_OWS_to_OS = targetComponent_1.instanceSourceComponent.frame.CombinedTransformationMatrix * Matrix.Invert( mat_WS_to_OS ) * newCH.InstanceTransformMatrix;
                                                                                    _sourceCenter_OWS = Vector3.Zero;
                                                                                    for ( i = 0; i < indices_0.Length; i++ )
                                                                                    {
                                                                                        verts_OWS_0[i] = Vector3.TransformCoordinate( baseComponentOfInstance.ar_VertexGeometryInfos[indices_0[i]].vPos_XXX, mat_OWS_to_OS );
                                                                                        _sourceCenter_OWS += verts_OWS_0[i];
                                                                                    }

                                                                                    _sourceCenter_OWS /= ( float ) verts_OWS_0.Length;
                                                                                    // Translates the instance so that its vertex 0 lands
                                                                                    // on selected vertex loop0.
                                                                                    newCH.Position = newCH.Position + verts_WS_1[loop0] - verts_OWS_0[0];
                                                                                    mat_WS_to_OS = ( ( BasicVisibleObject ) targetComponent_1.characterHolder.instanceSourceCharacterHolder.CharacterObject ).baseMatrix;
                                                                                    mat_OWS_to_OS = targetComponent_1.instanceSourceComponent.frame.CombinedTransformationMatrix * Matrix.Invert( mat_WS_to_OS ) * newCH.InstanceTransformMatrix;
                                                                                    for ( i = 0; i < indices_0.Length; i++ )
                                                                                    {
                                                                                        verts_OWS_0[i] = Vector3.TransformCoordinate( baseComponentOfInstance.ar_VertexGeometryInfos[indices_0[i]].vPos_XXX, mat_OWS_to_OS );
                                                                                    }

                                                                                    // Works in the instance's local space. The edge from
                                                                                    // instance vertex 0 to vertex 1 is turned onto the
                                                                                    // selected edge from loop0 to loop0 + 1, about the
                                                                                    // selected plane normal and pivoting at vertex 0, so
                                                                                    // the vertex that was just placed stays put.
                                                                                    Matrix invMat = Matrix.Invert( newCH.instanceBaseMatrix );
                                                                                    Vector3 origin = Vector3.TransformCoordinate( verts_OWS_0[0], invMat );
                                                                                    Vector3 _origin = Vector3.TransformCoordinate( verts_OWS_0[1], invMat );
                                                                                    Vector3 target = Vector3.TransformCoordinate( verts_WS_1[loop0], invMat );
                                                                                    Vector3 target_1 = Vector3.TransformCoordinate( verts_WS_1[( loop0 + 1 ) % verts_WS_1.Length], invMat );
                                                                                    axis = LanlaNor.My3DUtil.NormalizeVector3( Vector3.TransformNormal( _axis, invMat ) );
                                                                                    if ( axis != Vector3.Zero )
                                                                                    {
                                                                                        float angle = Util.GetAngleBetweenTwoVectors( _origin - origin, target_1 - target, axis );
                                                                                        newCH.instanceBaseMatrix = Matrix.Invert( Matrix.Translation( origin ) ) * Matrix.RotationAxis( axis, angle ) * Matrix.Translation( origin ) * newCH.instanceBaseMatrix;
                                                                                    }

                                                                                    mat_WS_to_OS = ( ( BasicVisibleObject ) targetComponent_1.characterHolder.instanceSourceCharacterHolder.CharacterObject ).baseMatrix;
                                                                                    mat_OWS_to_OS = targetComponent_1.instanceSourceComponent.frame.CombinedTransformationMatrix * Matrix.Invert( mat_WS_to_OS ) * newCH.InstanceTransformMatrix;
                                                                                    for ( int loop1 = 0; loop1 < verts_OWS_0.Length; loop1++ )
                                                                                    {
                                                                                        verts_OWS_0[loop1] = Vector3.TransformCoordinate( baseComponentOfInstance.ar_VertexGeometryInfos[indices_0[loop1]].vPos_XXX, mat_OWS_to_OS );
                                                                                    }

                                                                                    // The score for this offset is the largest distance
                                                                                    // between any matched pair.
                                                                                    float candidate_Max_Radius = 0.0f;
                                                                                    for ( int loop1 = 0; loop1 < verts_OWS_0.Length; loop1++ )
                                                                                    {
                                                                                        Vector3 v = verts_WS_1[( loop0 + loop1 ) % verts_WS_1.Length] - verts_OWS_0[loop1];
                                                                                        float dist = v.Length();
                                                                                        if ( candidate_Max_Radius < dist )
                                                                                        {
                                                                                            candidate_Max_Radius = dist;
                                                                                        }

                                                                                    }

                                                                                    // The best offset so far is the one with the
                                                                                    // smallest score; its matrix is kept with it.
                                                                                    if ( minCandidate > candidate_Max_Radius )
                                                                                    {
                                                                                        minCandidate = candidate_Max_Radius;
                                                                                        minCandidateIndex = loop0;
                                                                                        matCandidate = newCH.instanceBaseMatrix;
                                                                                    }

                                                                                    // Once the best score drops below 1% of the selected
                                                                                    // ring radius computed earlier, the current matrix
                                                                                    // is appended to the group's mats, with the kept
                                                                                    // translation and expressed relative to the
                                                                                    // component frame. With a radius of 2 the threshold
                                                                                    // is 0.02. Because the test reads the running best,
                                                                                    // each later offset also appends its matrix.
                                                                                    if ( minCandidate < 0.01f * candidate_Max_Radius_Ini )
                                                                                    {
                                                                                        Matrix m = newCH.instanceBaseMatrix;
                                                                                        m.M41 = keepOrientationMatrix.M41;
                                                                                        m.M42 = keepOrientationMatrix.M42;
                                                                                        m.M43 = keepOrientationMatrix.M43;
                                                                                        selectionGroup.mats.Add( LanlaNor.My3DUtil.NormalizeMatrix( m * Matrix.Invert( subobjectSelectionUnit.component.frame.CombinedTransformationMatrix ) ) );
                                                                                    }

                                                                                }

                                                                            }

                                                                            // When any matrix was stored, the best offset is
                                                                            // recorded on the sub-object group and its
                                                                            // orientation is applied with the kept translation.
                                                                            if ( selectionGroup.mats.Count > 0 )
                                                                            {
                                                                                subobjectSelectionGroup.polyCopy_Offset = minCandidateIndex;
                                                                                matCandidate.M41 = keepOrientationMatrix.M41;
                                                                                matCandidate.M42 = keepOrientationMatrix.M42;
                                                                                matCandidate.M43 = keepOrientationMatrix.M43;
                                                                                newCH.instanceBaseMatrix = matCandidate;
                                                                            }
                                                                            else
                                                                            {
                                                                                // Otherwise no weld fit came close enough, and the
                                                                                // instance returns to the orientation it had before
                                                                                // the search.
                                                                                selectionGroup.mats.Clear();
                                                                                newCH.instanceBaseMatrix = keepOrientationMatrix;
                                                                            }

                                                                        }

                                                                        // Without a weld fit, and with more than two
                                                                        // vertices on each side, a rotation about the
                                                                        // instance's local Y axis is searched instead.
                                                                        if ( ( selectionGroup.mats.Count == 0 ) && ( selectedIndices.Length > 2 ) && ( selectedIndices_Alt.Length > 2 ) )
                                                                        {
                                                                            // Two four-vertex rings get a second pass that
                                                                            // compares the edge midpoints of each ring.
                                                                            bool oneToFourTest = false;
                                                                            if ( ( selectedIndices.Length == 4 ) && ( selectedIndices_Alt.Length == 4 ) )
                                                                            {
                                                                                oneToFourTest = true;
                                                                            }

                                                                            verts_OWS_0 = new Vector3[selectedIndices.Length];
                                                                            verts_WS_1 = new Vector3[selectedIndices_Alt.Length];
                                                                            Vector3[] hy_verts_WS_1 = new Vector3[selectedIndices_Alt.Length];
                                                                            // The instance origin and up direction define a
                                                                            // plane. Both rings are flattened onto it by
                                                                            // removing each point's offset along up, so the
                                                                            // search scores only the turn about up.
                                                                            Vector3 keepOrientCenter = Vector3.TransformCoordinate( Vector3.Zero, newCH.InstanceTransformMatrix );
                                                                            Vector3 _up = Vector3.TransformNormal( new Vector3( 0f, 1f, 0f ), newCH.InstanceTransformMatrix );
                                                                            _up = LanlaNor.My3DUtil.NormalizeVector3( _up );
                                                                            mat_OS_to_OWS = sourceComponent_1.frame.CombinedTransformationMatrix;
                                                                            for ( i = 0; i < selectedIndices_Alt.Length; i++ )
                                                                            {
                                                                                verts_WS_1[i] = Vector3.TransformCoordinate( sourceComponent_1.ar_VertexGeometryInfos[selectedIndices_Alt[i]].vPos_XXX, mat_OS_to_OWS );
                                                                                verts_WS_1[i] = verts_WS_1[i] + Vector3.Dot( keepOrientCenter - verts_WS_1[i], _up ) * _up;
                                                                            }

                                                                            // A copy of the flattened selected ring is kept for
                                                                            // the final four-vertex comparison, because pass 1
                                                                            // replaces verts_WS_1 with midpoints.
                                                                            verts_WS_1.CopyTo( hy_verts_WS_1, 0 );
                                                                            // keepMat starts as the orientation from before the
                                                                            // search. A four-vertex pass 0 replaces it with its
                                                                            // own result.
                                                                            Matrix keepMat = newCH.instanceBaseMatrix;
                                                                            float minCandidate = 0.0f;
                                                                            for ( int passes = 0; passes < 2; passes++ )
                                                                            {
                                                                                // Only four-vertex pairs get pass 1.
                                                                                if ( ( oneToFourTest == false ) && ( passes == 1 ) )
                                                                                {
                                                                                    break;
                                                                                }

                                                                                Matrix startMat;
                                                                                float blockSize;
                                                                                int numPasses;
                                                                                float candidate_Max_Radius;
                                                                                float minCandidate_1 = float.MaxValue;
                                                                                Matrix matCandidate_1;
                                                                                int minCandidateIndex_1 = -1;
                                                                                // Pass 1 turns the selected ring into its edge
                                                                                // midpoints; for a square this gives the midpoints
                                                                                // of its four sides.
                                                                                if ( ( oneToFourTest == true ) && ( passes == 1 ) )
                                                                                {
                                                                                    Vector3[] temp = new Vector3[verts_WS_1.Length];
                                                                                    for ( int _i = 0; _i < verts_WS_1.Length; _i++ )
                                                                                    {
                                                                                        temp[_i] = 0.5f * ( verts_WS_1[_i] + verts_WS_1[( _i + 1 ) % verts_WS_1.Length] );
                                                                                    }

                                                                                    verts_WS_1 = temp;
                                                                                }

                                                                                // Each pass searches relative to the instance
                                                                                // orientation at its start, so pass 1 rotates from
                                                                                // the pass 0 result.
                                                                                startMat = newCH.instanceBaseMatrix;
                                                                                {
                                                                                    blockSize = 5.0f;
                                                                                    // A 5-degree step gives (int)(72 + 0.5) = 72
                                                                                    // samples. Recomputing the step as 360 / 72 keeps it
                                                                                    // at 5 degrees while covering a full turn exactly.
                                                                                    numPasses = ( int ) ( ( 360.0f / blockSize ) + 0.5f );
                                                                                    blockSize = 360.0f / ( ( float ) numPasses );
                                                                                    candidate_Max_Radius = float.MaxValue;
                                                                                    matCandidate_1 = newCH.instanceBaseMatrix;
                                                                                    minCandidateIndex_1 = -1;
                                                                                    for ( int _i = 0; _i < numPasses; _i++ )
                                                                                    {
                                                                                        newCH.instanceBaseMatrix = startMat;
                                                                                        float deg = _i * blockSize;
                                                                                        // Each sample rotates the instance about its local Y
                                                                                        // axis by the sample's angle. The instance ring is
                                                                                        // then rebuilt in world space and flattened.
                                                                                        newCH.instanceBaseMatrix = Matrix.RotationY( Geometry.DegreeToRadian( deg ) ) * newCH.instanceBaseMatrix;
                                                                                        mat_WS_to_OS = ( ( BasicVisibleObject ) targetComponent_1.characterHolder.instanceSourceCharacterHolder.CharacterObject ).baseMatrix;
                                                                                        mat_OWS_to_OS = targetComponent_1.instanceSourceComponent.frame.CombinedTransformationMatrix * Matrix.Invert( mat_WS_to_OS ) * newCH.InstanceTransformMatrix;
                                                                                        for ( i = 0; i < verts_OWS_0.Length; i++ )
                                                                                        {
                                                                                            verts_OWS_0[i] = Vector3.TransformCoordinate( baseComponentOfInstance.ar_VertexGeometryInfos[selectedIndices[i]].vPos_XXX, mat_OWS_to_OS );
                                                                                            verts_OWS_0[i] = verts_OWS_0[i] + Vector3.Dot( keepOrientCenter - verts_OWS_0[i], _up ) * _up;
                                                                                        }

                                                                                        // The score is the largest, over all instance
                                                                                        // vertices, of the distance to the nearest selected
                                                                                        // vertex. A lower score means every instance vertex
                                                                                        // has a close partner.
                                                                                        float candidate_Sum_Radius = 0.0f;
                                                                                        for ( int loop0 = 0; loop0 < verts_OWS_0.Length; loop0++ )
                                                                                        {
                                                                                            float minSum = float.MaxValue;
                                                                                            for ( int loop1 = 0; loop1 < verts_WS_1.Length; loop1++ )
                                                                                            {
                                                                                                Vector3 v = verts_WS_1[loop1] - verts_OWS_0[loop0];
                                                                                                float dist = v.Length();
                                                                                                if ( minSum > dist )
                                                                                                {
                                                                                                    minSum = dist;
                                                                                                }

                                                                                            }

                                                                                            if ( candidate_Sum_Radius < minSum )
                                                                                            {
                                                                                                candidate_Sum_Radius = minSum;
                                                                                            }

                                                                                        }

                                                                                        if ( candidate_Max_Radius > candidate_Sum_Radius )
                                                                                        {
                                                                                            candidate_Max_Radius = candidate_Sum_Radius;
                                                                                            matCandidate_1 = newCH.instanceBaseMatrix;
                                                                                            minCandidateIndex_1 = _i;
                                                                                        }

                                                                                    }

                                                                                    // The coarse best is applied and then refined
                                                                                    // between one step before it and one step after it.
                                                                                    // A best sample of 10 gives a range of 45 to 55
                                                                                    // degrees, covered in 50 samples about 0.204 degrees
                                                                                    // apart.
                                                                                    newCH.instanceBaseMatrix = matCandidate_1;
                                                                                    if ( minCandidateIndex_1 > -1 )
                                                                                    {
                                                                                        float angleStart = ( minCandidateIndex_1 - 1 ) * blockSize;
                                                                                        float angleEnd = ( minCandidateIndex_1 + 1 ) * blockSize;
                                                                                        float range = angleEnd - angleStart;
                                                                                        numPasses = 50;
                                                                                        float pSize = range / ( ( float ) ( numPasses - 1 ) );
                                                                                        candidate_Max_Radius = float.MaxValue;
                                                                                        matCandidate_1 = newCH.instanceBaseMatrix;
                                                                                        minCandidateIndex_1 = -1;
                                                                                        for ( int _i = 0; _i < numPasses; _i++ )
                                                                                        {
                                                                                            newCH.instanceBaseMatrix = startMat;
                                                                                            float deg = angleStart + _i * pSize;
                                                                                            newCH.instanceBaseMatrix = Matrix.RotationY( Geometry.DegreeToRadian( deg ) ) * newCH.instanceBaseMatrix;
                                                                                            mat_WS_to_OS = ( ( BasicVisibleObject ) targetComponent_1.characterHolder.instanceSourceCharacterHolder.CharacterObject ).baseMatrix;
                                                                                            mat_OWS_to_OS = targetComponent_1.instanceSourceComponent.frame.CombinedTransformationMatrix * Matrix.Invert( mat_WS_to_OS ) * newCH.InstanceTransformMatrix;
                                                                                            for ( i = 0; i < verts_OWS_0.Length; i++ )
                                                                                            {
                                                                                                verts_OWS_0[i] = Vector3.TransformCoordinate( baseComponentOfInstance.ar_VertexGeometryInfos[selectedIndices[i]].vPos_XXX, mat_OWS_to_OS );
                                                                                                verts_OWS_0[i] = verts_OWS_0[i] + Vector3.Dot( keepOrientCenter - verts_OWS_0[i], _up ) * _up;
                                                                                            }

                                                                                            // In pass 1 of a four-vertex pair, the instance ring
                                                                                            // is also replaced by its edge midpoints to match
                                                                                            // the selected side.
                                                                                            if ( oneToFourTest == true && passes == 1 )
                                                                                            {
                                                                                                Vector3[] _temp = new Vector3[verts_OWS_0.Length];
                                                                                                for ( int _i1 = 0; _i1 < verts_OWS_0.Length; _i1++ )
                                                                                                {
                                                                                                    _temp[_i1] = 0.5f * ( verts_OWS_0[_i1] + verts_OWS_0[( _i1 + 1 ) % verts_OWS_0.Length] );
                                                                                                }

                                                                                                verts_OWS_0 = _temp;
                                                                                            }

                                                                                            candidate_Max_Radius = 0.0f;
                                                                                            for ( int loop0 = 0; loop0 < verts_OWS_0.Length; loop0++ )
                                                                                            {
                                                                                                float minSum = float.MaxValue;
                                                                                                for ( int loop1 = 0; loop1 < verts_WS_1.Length; loop1++ )
                                                                                                {
                                                                                                    Vector3 v = verts_WS_1[loop1] - verts_OWS_0[loop0];
                                                                                                    float dist = v.Length();
                                                                                                    if ( minSum > dist )
                                                                                                    {
                                                                                                        minSum = dist;
                                                                                                    }

                                                                                                }

                                                                                                if ( candidate_Max_Radius < minSum )
                                                                                                {
                                                                                                    candidate_Max_Radius = minSum;
                                                                                                }

                                                                                            }

                                                                                            if ( minCandidate_1 > candidate_Max_Radius )
                                                                                            {
                                                                                                minCandidate_1 = candidate_Max_Radius;
                                                                                                matCandidate_1 = newCH.instanceBaseMatrix;
                                                                                                minCandidateIndex_1 = _i;
                                                                                            }

                                                                                        }

                                                                                        // A second refinement spans one sample on each side
                                                                                        // of the first refinement's best, about 0.408
                                                                                        // degrees in 50 samples roughly 0.0083 degrees
                                                                                        // apart, using the same score.
                                                                                        if ( minCandidateIndex_1 > -1 )
                                                                                        {
                                                                                            angleEnd = angleStart + ( minCandidateIndex_1 + 1 ) * pSize;
                                                                                            angleStart = angleStart + ( minCandidateIndex_1 - 1 ) * pSize;
                                                                                            range = angleEnd - angleStart;
                                                                                            numPasses = 50;
                                                                                            pSize = range / ( ( float ) ( numPasses - 1 ) );
                                                                                            minCandidate_1 = float.MaxValue;
                                                                                            matCandidate_1 = newCH.instanceBaseMatrix;
                                                                                            minCandidateIndex_1 = -1;
                                                                                            for ( int _i = 0; _i < numPasses; _i++ )
                                                                                            {
                                                                                                newCH.instanceBaseMatrix = startMat;
                                                                                                float deg = angleStart + _i * pSize;
                                                                                                newCH.instanceBaseMatrix = Matrix.RotationY( Geometry.DegreeToRadian( deg ) ) * newCH.instanceBaseMatrix;
                                                                                                mat_WS_to_OS = ( ( BasicVisibleObject ) targetComponent_1.characterHolder.instanceSourceCharacterHolder.CharacterObject ).baseMatrix;
                                                                                                mat_OWS_to_OS = targetComponent_1.instanceSourceComponent.frame.CombinedTransformationMatrix * Matrix.Invert( mat_WS_to_OS ) * newCH.InstanceTransformMatrix;
                                                                                                for ( i = 0; i < verts_OWS_0.Length; i++ )
                                                                                                {
                                                                                                    verts_OWS_0[i] = Vector3.TransformCoordinate( baseComponentOfInstance.ar_VertexGeometryInfos[selectedIndices[i]].vPos_XXX, mat_OWS_to_OS );
                                                                                                    verts_OWS_0[i] = verts_OWS_0[i] + Vector3.Dot( keepOrientCenter - verts_OWS_0[i], _up ) * _up;
                                                                                                }

                                                                                                if ( oneToFourTest == true && passes == 1 )
                                                                                                {
                                                                                                    Vector3[] _temp = new Vector3[verts_OWS_0.Length];
                                                                                                    for ( int _i1 = 0; _i1 < verts_OWS_0.Length; _i1++ )
                                                                                                    {
                                                                                                        _temp[_i1] = 0.5f * ( verts_OWS_0[_i1] + verts_OWS_0[( _i1 + 1 ) % verts_OWS_0.Length] );
                                                                                                    }

                                                                                                    verts_OWS_0 = _temp;
                                                                                                }

                                                                                                candidate_Max_Radius = 0.0f;
                                                                                                for ( int loop0 = 0; loop0 < verts_OWS_0.Length; loop0++ )
                                                                                                {
                                                                                                    float minSum = float.MaxValue;
                                                                                                    for ( int loop1 = 0; loop1 < verts_WS_1.Length; loop1++ )
                                                                                                    {
                                                                                                        Vector3 v = verts_WS_1[loop1] - verts_OWS_0[loop0];
                                                                                                        float dist = v.Length();
                                                                                                        if ( minSum > dist )
                                                                                                        {
                                                                                                            minSum = dist;
                                                                                                        }

                                                                                                    }

                                                                                                    if ( candidate_Max_Radius < minSum )
                                                                                                    {
                                                                                                        candidate_Max_Radius = minSum;
                                                                                                    }

                                                                                                }

                                                                                                if ( minCandidate_1 > candidate_Max_Radius )
                                                                                                {
                                                                                                    minCandidate_1 = candidate_Max_Radius;
                                                                                                    matCandidate_1 = newCH.instanceBaseMatrix;
                                                                                                    minCandidateIndex_1 = _i;
                                                                                                }

                                                                                            }

                                                                                            if ( minCandidateIndex_1 > -1 )
                                                                                            {
                                                                                                // The finest best sample becomes the instance's
                                                                                                // orientation.
                                                                                                newCH.instanceBaseMatrix = matCandidate_1;
                                                                                                //one-to-four test
                                                                                                if ( oneToFourTest == true )
                                                                                                {
                                                                                                    // For four-vertex pairs the orientation is also
                                                                                                    // judged by a second measure. Over every cyclic
                                                                                                    // offset, it sums the distances between the saved
                                                                                                    // flattened selected corners and the instance
                                                                                                    // corners, and takes the smallest sum.
                                                                                                    mat_WS_to_OS = ( ( BasicVisibleObject ) targetComponent_1.characterHolder.instanceSourceCharacterHolder.CharacterObject ).baseMatrix;
                                                                                                    mat_OWS_to_OS = targetComponent_1.instanceSourceComponent.frame.CombinedTransformationMatrix * Matrix.Invert( mat_WS_to_OS ) * newCH.InstanceTransformMatrix;
                                                                                                    for ( i = 0; i < verts_OWS_0.Length; i++ )
                                                                                                    {
                                                                                                        verts_OWS_0[i] = Vector3.TransformCoordinate( baseComponentOfInstance.ar_VertexGeometryInfos[selectedIndices[i]].vPos_XXX, mat_OWS_to_OS );
                                                                                                        verts_OWS_0[i] = verts_OWS_0[i] + Vector3.Dot( keepOrientCenter - verts_OWS_0[i], _up ) * _up;
                                                                                                    }

                                                                                                    float minCandidate_2 = float.MaxValue;
                                                                                                    for ( int loop0 = 0; loop0 < verts_OWS_0.Length; loop0++ )
                                                                                                    {
                                                                                                        float sum = 0.0f;
                                                                                                        for ( int loop1 = 0; loop1 < hy_verts_WS_1.Length; loop1++ )
                                                                                                        {
                                                                                                            sum += Vector3.Distance( hy_verts_WS_1[loop1], verts_OWS_0[( loop1 + loop0 ) % hy_verts_WS_1.Length] );
                                                                                                        }

                                                                                                        if ( sum < minCandidate_2 )
                                                                                                        {
                                                                                                            minCandidate_2 = sum;
                                                                                                        }

                                                                                                    }

                                                                                                    // Pass 0 stores its sum and its orientation. Pass 1
                                                                                                    // keeps its own result only when its sum is not
                                                                                                    // larger; otherwise it returns to the pass 0
                                                                                                    // orientation.
                                                                                                    if ( passes == 0 )
                                                                                                    {
                                                                                                        minCandidate = minCandidate_2;
                                                                                                        keepMat = matCandidate_1;
                                                                                                    }
                                                                                                    else if ( minCandidate < minCandidate_2 )
                                                                                                    {
                                                                                                        newCH.instanceBaseMatrix = keepMat;
                                                                                                    }

                                                                                                }

                                                                                            }

                                                                                        }

                                                                                    }

                                                                                }

                                                                            }

                                                                        }

                                                                        // Converts the final instance orientation back into
                                                                        // the component's frame and saves it as the group's
                                                                        // matrix, which the final pass reapplies.
                                                                        selectionGroup.matrix_XXX = LanlaNor.My3DUtil.NormalizeMatrix( newCH.instanceBaseMatrix * Matrix.Invert( subobjectSelectionUnit.component.frame.CombinedTransformationMatrix ) );
                                                                        // Stores the remaining fit error as maxDif. For each
                                                                        // copy vertex it takes the distance to the nearest
                                                                        // selected vertex in world space, and keeps the
                                                                        // largest.
                                                                        if ( ( selectedIndices.Length > 2 ) && ( selectedIndices_Alt.Length > 2 ) )
                                                                        {
                                                                            verts_OWS_0 = new Vector3[selectedIndices.Length];
                                                                            verts_WS_1 = new Vector3[selectedIndices_Alt.Length];
                                                                            mat_OS_to_OWS = sourceComponent_1.frame.CombinedTransformationMatrix;
                                                                            for ( i = 0; i < selectedIndices_Alt.Length; i++ )
                                                                            {
                                                                                verts_WS_1[i] = Vector3.TransformCoordinate( sourceComponent_1.ar_VertexGeometryInfos[selectedIndices_Alt[i]].vPos_XXX, mat_OS_to_OWS );
                                                                            }

                                                                            mat_WS_to_OS = ( ( BasicVisibleObject ) targetComponent_1.characterHolder.instanceSourceCharacterHolder.CharacterObject ).baseMatrix;
                                                                            mat_OWS_to_OS = targetComponent_1.instanceSourceComponent.frame.CombinedTransformationMatrix * Matrix.Invert( mat_WS_to_OS ) * newCH.InstanceTransformMatrix;
                                                                            for ( i = 0; i < verts_OWS_0.Length; i++ )
                                                                            {
                                                                                verts_OWS_0[i] = Vector3.TransformCoordinate( baseComponentOfInstance.ar_VertexGeometryInfos[selectedIndices[i]].vPos_XXX, mat_OWS_to_OS );
                                                                            }

                                                                            float maxSum = 0.0f;
                                                                            for ( i = 0; i < verts_OWS_0.Length; i++ )
                                                                            {
                                                                                float minSum = float.MaxValue;
                                                                                for ( int j = 0; j < verts_WS_1.Length; j++ )
                                                                                {
                                                                                    Vector3 v = verts_WS_1[j] - verts_OWS_0[i];
                                                                                    float dist = v.Length();
                                                                                    if ( minSum > dist )
                                                                                    {
                                                                                        minSum = dist;
                                                                                    }

                                                                                }

                                                                                if ( maxSum < minSum )
                                                                                {
                                                                                    maxSum = minSum;
                                                                                }

                                                                            }

                                                                            selectionGroup.maxDif = maxSum;
                                                                        }

                                                                    }

                                                                }

                                                                // For a single pasted group, blunt corner data is
                                                                // built from the instance and source components,
                                                                // using the corner-only or full index lists chosen
                                                                // above.
                                                                if ( totalNumSelectionGroups == 1 )
                                                                {
                                                                    //added 9-29-23
                                                                    // b/c cannot have duplicate characters being used for blunting
                                                                    new ModelDesigner.StrlBasicTool_PasteObject.BluntCornerInfo( newCH, targetComponent_1, sourceComponent_1, selectedIndices, selectedIndices_Alt );
                                                                }

                                                            }

                                                        }

                                                    }

                                                }

                                            }

                                        }

                                    }

                                }

                                // Links the instance to its sub-object group and adds it to both
                                // instance lists. Its group goes into the group list at the same
                                // position.
                                subobjectSelectionGroup.chInstance = newCH;
                                instanceCharactersInCreation_Out.Add( newCH );
                                createdInstances_Out.Add( newCH );
                                createdInstanceGroups_Out.Add( selectionGroup );
                            }

                        }

                        // After all groups of a unit are handled, the unit's groups are finalized
                        // together before their instances are placed.
                        su.StringSelectionGroups_End();
                        foreach ( SelectionGroup selectionGroup in su.selectionGroups )
                        {
                            if ( selectionGroup.g.chInstance == null )
                            {
                                continue;
                            }

                            // Each instance's base matrix is derived again from its group's matrix
                            // through the current component frame. Groups without an instance are
                            // skipped.
                            selectionGroup.g.chInstance.instanceBaseMatrix = LanlaNor.My3DUtil.NormalizeMatrix( ( selectionGroup.matrix_XXX * subobjectSelectionUnit.component.frame.CombinedTransformationMatrix ) );
                        }

                        foreach ( SelectionGroup selectionGroup in su.selectionGroups )
                        {
                            if ( selectionGroup.g.chInstance != null )
                            {
                                // Restores the saved instance scale, then records it and the base
                                // matrix as the instance's initial values.
                                selectionGroup.g.chInstance.vInstanceScale = selectionGroup.vScaleSave;
                                selectionGroup.chInstance_vInstanceScale_Ini = selectionGroup.g.chInstance.vInstanceScale;
                                selectionGroup.chInstance_instanceBaseMatrix_Ini = selectionGroup.g.chInstance.instanceBaseMatrix;
                            }
                            // Every group, with or without an instance, stores its current matrix
                            // as its initial one.
                            selectionGroup.matIni = selectionGroup.matrix_XXX;
                        }

                    }

                }

            }

        }

        // This check can be true only when a new selection arrived null or empty before any copy
        // was made. In that case both lists are set to null.
        if ( ( isNewSelection == true ) && ( op.iniObjectCreationDone == false ) )
        {
            subobjectSelectionUnits_In = null;
            selectionUnits_Out = null;
        }

        // Puts back the cursor that was saved at the start.
        op.modelDesigner.mainForm.Cursor = cc;
    }

}



}
}
}
