/*
 * Bends, tapers and twists selected mesh vertices by moving them from slices along an axis curve
 * onto frames sampled along a path curve. CreateModifySection_Static cuts the axis into
 * numSections slices, gives each weighted vertex one slice and records its offset in that slice's
 * frame. DoDeform_Static then walks the path, builds a moving frame for each sample and moves each
 * slice's vertices there, blending with their captured world position by weight. The operation
 * class ties this to the taper panel, keeps original positions and normals so Restore can undo a
 * preview before a new capture, and records an undo entry on apply. DeformUnit keeps a capture
 * tied to one curve, so later edits of that curve run the deform again.
 */
using System;
using System.Collections;
using SlimDX;
using LanlaNor;
namespace LanlaNor.AnimationDesign
{
	/// <summary>
	/// The interactive taper tool. It holds the current selection, the chosen axis, path and lookup
	/// curves, the captured sections and the saved DeformUnits. Its handlers decide when to capture
	/// again (axis or selection changes) and when only to run the deform again on the existing
	/// capture (path, lookup curve or setting changes).
	/// </summary>
	public class VertexPathModifyOp_Taper : BaseModelingOperation
	{
        /// <summary>
        /// One sample of a divided curve, as filled from CurveLatheOp.GetCurveDividPoints:
        /// position, direction, derivative tangent and parameter position, plus the curve's
        /// reference frame when one was requested. Both static routines fill an array of these, one
        /// per sample, and walk it in order.
        /// </summary>
        private class StackPoint
        {
            public Vector3 vPos;
            public Vector3 vDir;
            public Vector3 vTangentDT;
            public float posInCurve;

            /// <summary>
            /// Stays null unless spline tangent-space matrices were requested. The frame-walking
            /// loops follow a reference frame only while this is non-null, and they may negate its
            /// Y and Z rows in place.
            /// </summary>
            public ReferenceMatrix refMat;

            public StackPoint() { }
        }

        /// <summary>
        /// One slice of the axis curve. matrix is the slice frame built from the axis, and slice i
        /// lies i section lengths along it. refMatrix, when set, is the curve-following frame at
        /// that slice and takes precedence wherever both exist. Vertices are stored grouped per
        /// component, each with its offset in the slice frame.
        /// </summary>
        public class Section
        {
            public ReferenceMatrix matrix;
            public ReferenceMatrix refMatrix;
            /// <summary>
            /// Created on the first AddVertex. While it is null the section counts as empty, and
            /// DoDeform_Static then skips its taper scaling.
            /// </summary>
            private System.Collections.ArrayList componentUnits;

            /// <summary>
            /// All vertices of one slice that belong to one component, so the component's inverse
            /// world matrix is computed once per Transform call instead of once per vertex.
            /// </summary>
            private class ComponentUnit
            {
                public Component component;

                /// <summary>
                /// Per-vertex capture: position is the vertex in the slice frame, worldPosition is
                /// its world position at capture time, and weight sets how strongly the deformed
                /// position replaces that world position.
                /// </summary>
                private class VertexHolder
                {
                    public Vertex vertex;
                    public float weight;
                    public Vector3 position;
                    public Vector3 worldPosition;

                    /// <summary>
                    /// Takes values already computed by CreateModifySection_Static, so nothing is
                    /// read from the mesh here.
                    /// </summary>
                    public VertexHolder(
                        Vertex vertex, 
                        Vector3 worldPos, 
                        Vector3 pos, 
                        float weight)
                    {
                        this.vertex = vertex;
                        this.weight = weight;
                        this.position = pos;
                        this.worldPosition = worldPos;
                    }

                    /// <summary>
                    /// Computes the capture from the vertex's current local position. matrix must
                    /// map component-local coordinates into the slice frame, and worldPosition uses
                    /// the component's combined transform. The weight comes from GetVertexWeight,
                    /// so it follows the current object mode and hidden state.
                    /// </summary>
                    public VertexHolder(
                        Vertex vertex, 
                        Matrix matrix)
                    {
                        this.vertex = vertex;
                        this.weight = VertexPathModifyOp_Taper.GetVertexWeight(vertex);
                        this.position = Vector3.TransformCoordinate(vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX, matrix);
                        this.worldPosition = Vector3.TransformCoordinate(vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX, this.vertex.component.frame.CombinedTransformationMatrix);
                    }
                }

                private System.Collections.ArrayList vertexHolders = new System.Collections.ArrayList();

                public ComponentUnit(Component component)
                {
                    this.component = component;
                }

                public void AddVertex(
                    Vertex vertex, 
                    Vector3 worldPos, 
                    Vector3 pos, 
                    float weight)
                {
                    vertexHolders.Add(new VertexHolder(vertex, worldPos, pos, weight));
                }

				public void AddVertex(
					Vertex vertex, 
					Matrix matrix)
				{
                    vertexHolders.Add(new VertexHolder(vertex, matrix));
				}

				/// <summary>
				/// Moves every captured vertex of this component to its deformed place. Nothing
				/// happens once the component's character is missing or disposed, or the component
				/// is no longer contained in it.
				/// </summary>
				public void Transform(Matrix targetMatrix, Matrix mediaMatrix, bool alignToX, bool alignToY, bool alignToZ)
				{
                    if (this.component.characterHolder == null || this.component.characterHolder.disposed) return;
                    if (!this.component.ContainsInCharacterHolder) return;

					// In SlimDX's row-vector order a point p becomes p·mediaMatrix·targetMatrix,
					// so the slice-local scale, orient, move, offset and twist happen before the
					// path frame places the slice.
					Matrix tMatrix = mediaMatrix * targetMatrix;

					// Only the first checked of X, Y and Z is used, as the else-if chain shows.
					// The chosen local axis, as mapped by tMatrix, is turned back onto the
					// matching world axis, so the slice keeps that world direction along the whole
					// path.
					if (alignToX || alignToY || alignToZ)
					{
						Vector3 axisX = My3DUtil.NormalizeVector3(Vector3.TransformNormal(new Vector3(1, 0, 0), tMatrix));
						Vector3 axisY = My3DUtil.NormalizeVector3(Vector3.TransformNormal(new Vector3(0, 1, 0), tMatrix));
						Vector3 axisZ = My3DUtil.NormalizeVector3(Vector3.TransformNormal(new Vector3(0, 0, 1), tMatrix));

						Vector3 axis = new Vector3(1, 0, 0);
						float radian = 0.0f;

						if (alignToX)
						{
							// The cross product gives the rotation axis from the mapped axis
							// toward world X. When the two are parallel or opposite it normalizes
							// to zero and the angle stays 0, so no rotation is added.
							axis = My3DUtil.NormalizeVector3(Vector3.Cross(axisX, new Vector3(1, 0, 0)));
							if (axis != Vector3.Zero)
							{
								radian = My3DUtil.GetAngleBetweenTwoVectors(axisX, new Vector3(1, 0, 0));
							}
						}
						else if (alignToY)
						{
							axis = My3DUtil.NormalizeVector3(Vector3.Cross(axisY, new Vector3(0, 1, 0)));
							if (axis != Vector3.Zero)
							{
								radian = My3DUtil.GetAngleBetweenTwoVectors(axisY, new Vector3(0, 1, 0));
							}
						}
						else if (alignToZ)
						{
							axis = My3DUtil.NormalizeVector3(Vector3.Cross(axisZ, new Vector3(0, 0, 1)));
							if (axis != Vector3.Zero)
							{
								radian = My3DUtil.GetAngleBetweenTwoVectors(axisZ, new Vector3(0, 0, 1));
							}
						}

						// The world-space rotation axis is carried into tMatrix's local space and
						// the rotation is put in front of tMatrix, so it acts on the slice before
						// placement. Example: if tMatrix maps local X to world Y, the axis is
						// cross(Y, X) = -Z in world space, brought into local coordinates, and the
						// angle is 90°.
						axis = Vector3.TransformNormal(axis, Matrix.Invert(tMatrix));
						tMatrix = Matrix.RotationAxis(axis, radian) * tMatrix;
					}

					// Deformed points are built in world space and converted back into
					// component-local space with this inverse, because vPos_XXX is stored in local
					// space.
					Matrix i = Matrix.Invert(this.component.frame.CombinedTransformationMatrix);

					foreach (VertexHolder vertexHolder in this.vertexHolders)
					{
						// Vertices that ContainedInComponent no longer reports as part of their
						// component are skipped, so nothing is written into their old slots.
						if (BaseVertex.ContainedInComponent(vertexHolder.vertex))
						{
							Vector3 p = Vector3.TransformCoordinate(
								vertexHolder.position,
								tMatrix);

							// Linear blend in world space between the deformed point and the
							// capture-time position. Example: weight 0.25, p = (4,0,0) and
							// worldPosition = (0,0,0) give (1,0,0). Weight 0 keeps the captured
							// world position and weight 1 takes p fully. Because worldPosition is
							// the capture snapshot, partly weighted vertices are pulled toward
							// where they were at capture, not where they are now.
							Vector3 v = vertexHolder.weight * p + (1 - vertexHolder.weight) * vertexHolder.worldPosition;

							v = Vector3.TransformCoordinate(v, i);

							// A singular inverse or a degenerate frame can yield NaN or infinity.
							// Such components are set to zero instead of being written into the
							// mesh.
							if (float.IsInfinity(v.X) || float.IsNaN(v.X)) v.X = 0;
							if (float.IsInfinity(v.Y) || float.IsNaN(v.Y)) v.Y = 0;
							if (float.IsInfinity(v.Z) || float.IsNaN(v.Z)) v.Z = 0;

							// Each component is then clamped to ±Util.maxPosValue and keeps its
							// sign. Example: X = -2·maxPosValue becomes -maxPosValue.
							if (Math.Abs(v.X) > Util.maxPosValue) v.X = Math.Sign(v.X) * Util.maxPosValue;
							if (Math.Abs(v.Y) > Util.maxPosValue) v.Y = Math.Sign(v.Y) * Util.maxPosValue;
							if (Math.Abs(v.Z) > Util.maxPosValue) v.Z = Math.Sign(v.Z) * Util.maxPosValue;

							vertexHolder.vertex.component.ar_VertexGeometryInfos[vertexHolder.vertex.vertexIndexInArray].vPos_XXX = v;
						}
					}
				}
            }



            public bool isEmpty { get { return componentUnits == null; } }

            public Section() { }

			/// <summary>
			/// Wraps the frame in a ReferenceMatrix. refMatrix stays null until the curved-axis
			/// capture fills it.
			/// </summary>
			public Section(Matrix matrix)
			{
				this.matrix = new ReferenceMatrix(matrix);
			}

			/// <summary>
			/// Appends a vertex with precomputed values to the unit for its component, creating the
			/// list and the unit on first use. Units are found by reference equality with a linear
			/// search, so each component gets exactly one unit per section.
			/// </summary>
			public void AddVertex(
                Component component,
                Vertex vertex,
                Vector3 worldPos,
                Vector3 pos,
                float weight)
			{
                if (this.componentUnits == null) this.componentUnits = new System.Collections.ArrayList();

                ComponentUnit componentUnit = null;
                foreach (ComponentUnit cpUnit in this.componentUnits)
                {
                    if (cpUnit.component == component)
                    {
                        componentUnit = cpUnit;
                        break;
                    }
                }

                if (componentUnit == null)
                {
                    componentUnit = new ComponentUnit(component);
                    this.componentUnits.Add(componentUnit);
                }

				componentUnit.AddVertex(vertex, worldPos, pos, weight);
			}

			/// <summary>
			/// Same find-or-create step, but the holder computes the slice offset itself. The
			/// matrix passed maps component-local space to world (combined transform) and then into
			/// the slice frame (inverse of refMatrix when set, otherwise of matrix). One of the two
			/// frames must be non-null; after CreateModifySection_Static only section 0 keeps
			/// matrix.
			/// </summary>
			public void AddVertex(
				Component component,
				Vertex vertex)
			{
				if (this.componentUnits == null) this.componentUnits = new System.Collections.ArrayList();

				ComponentUnit componentUnit = null;
				foreach (ComponentUnit cpUnit in this.componentUnits)
				{
					if (cpUnit.component == component)
					{
						componentUnit = cpUnit;
						break;
					}
				}

				if (componentUnit == null)
				{
					componentUnit = new ComponentUnit(component);
					this.componentUnits.Add(componentUnit);
				}

				componentUnit.AddVertex(vertex, component.frame.CombinedTransformationMatrix * Matrix.Invert(this.refMatrix != null ? this.refMatrix.matrix : this.matrix.matrix));
			}

			/// <summary>
			/// Forwards to each component unit. An empty section moves nothing.
			/// </summary>
			public void Transform(Matrix targetMatrix, Matrix mediaMatrix, bool alignToX, bool alignToY, bool alignToZ)
			{
				if (this.componentUnits != null)
				{
                    foreach (ComponentUnit cpUnit in this.componentUnits)
					{
						cpUnit.Transform(targetMatrix, mediaMatrix, alignToX, alignToY, alignToZ);
					}
				}
			}
		}

		/// <summary>
		/// A saved capture bound to one curve character. Its sections were cut along that curve,
		/// and whenever the curve is edited OnCurveModified runs the deform again with fixed
		/// settings, so the mesh follows the new shape. Refresh derives workOnCharacters from
		/// componentInfos.
		/// </summary>
		public class DeformUnit
		{
            private ModelDesigner modelDesigner;
			public CharacterHolder chPath;
			public string chPathName;
			public bool reverse;
			public Section[] sections;
			public System.Collections.ArrayList componentInfos;
            public System.Collections.ArrayList workOnCharacterNames;

            /// <summary>
            /// The distinct character holders that own the components in componentInfos. Refresh
            /// rebuilds this list before each deform.
            /// </summary>
            public System.Collections.ArrayList workOnCharacters = new System.Collections.ArrayList();

            public DeformUnit(ModelDesigner modelDesigner)
			{
                this.modelDesigner = modelDesigner;
            }

            /// <summary>
            /// Refresh runs at the end so workOnCharacters is filled as soon as the unit exists.
            /// </summary>
            public DeformUnit(ModelDesigner modelDesigner, CharacterHolder chPath, bool reverse, Section[] sections, System.Collections.ArrayList componentInfos)
			{
                this.modelDesigner = modelDesigner;
                this.chPath = chPath;
				this.reverse = reverse;
				this.sections = sections;
				this.componentInfos = componentInfos;

                Refresh();
			}

            /// <summary>
            /// Rebuilds the distinct list of owning characters. The Contains check keeps duplicates
            /// out, so three components of one character add that character once. componentInfos
            /// must not be null.
            /// </summary>
            public void Refresh()
            {
                this.workOnCharacters.Clear();
                foreach (ComponentInfo cpInfo in this.componentInfos)
                {
                    if (!this.workOnCharacters.Contains(cpInfo.component.characterHolder))
                    {
                        this.workOnCharacters.Add(cpInfo.component.characterHolder);
                    }
                }
            }

            /// <summary>
            /// Only a change list that contains this unit's own curve starts a deform. A null list
            /// does nothing.
            /// </summary>
            public void OnCurveModified(System.Collections.ArrayList curveCharacters)
            {
                if (curveCharacters != null)
                {
                    if (curveCharacters.Contains(this.chPath))
                    {
                        this.DoDeform();
                    }
                }
            }

            /// <summary>
            /// Replays the deform on the stored sections with the unit's curve as path, no lookup
            /// curves, no alignment, the start position moved onto the path start, no auto orient
            /// and no twist. It then updates meshes with the same steps as DeformObject.
            /// </summary>
            private void DoDeform()
			{
                this.Refresh();

				// Percentage 1.0 makes startScale and endScale both 1, so there is no taper
				// whichever way reverse points. numSections is taken from the stored array so
				// indices match the capture. The boolean result is not checked, so a degenerate
				// path start moves nothing and keeps the sections.
				VertexPathModifyOp_Taper.DoDeform_Static(
					this.chPath, null, null, null, null, null,
					this.reverse,
					this.sections.Length,
					1.0f,
					true, false, false, false,
					true, false,
					0, 
					false,
					false,
					false,
					false,
					this.sections);
                // Disposed characters are dropped before flags are set and profile data is
                // recomputed.
                System.Collections.ArrayList workOnCharacters = new System.Collections.ArrayList();
                foreach (CharacterHolder ch in this.workOnCharacters)
                {
                    if (!ch.disposed)
                    {
                        workOnCharacters.Add(ch);
                    }
                }
                foreach (CharacterHolder characterHolder in workOnCharacters)
				{
					characterHolder.changeFlags.transformed = true;
				}
				// For each component: mirror the symmetric sides, drop vertices that have left the
				// component, refresh the mesh or its subdivision, then apply smooth groups again.
				foreach (VertexPathModifyOp_Taper.ComponentInfo cpInfo in this.componentInfos)
				{
					if (cpInfo.component.characterHolder != null && !cpInfo.component.characterHolder.disposed)
					{
						// Mirroring runs only when the designer's symmetry flag is on and the
						// component has a symmetry axis. The side with more moved vertices is
						// mirrored first and the other side second; on a tie the positive side
						// goes first.
						if (this.modelDesigner.IsSymmetryFlagOn && cpInfo.component.symmetryAxis > -1)
						{
							if (cpInfo.vertsN.Count > cpInfo.vertsP.Count)
							{
								foreach (Vertex vertex in cpInfo.vertsN)
								{
                                    if (BaseVertex.ContainedInComponent(vertex))
                                    {
                                        Util.UpdateSymmetricalVertexPosition(vertex, vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX);
                                    }
								}
								foreach (Vertex vertex in cpInfo.vertsP)
								{
                                    if (BaseVertex.ContainedInComponent(vertex))
                                    {
                                        Util.UpdateSymmetricalVertexPosition(vertex, vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX);
                                    }
								}
							}
							else
							{
								foreach (Vertex vertex in cpInfo.vertsP)
								{
                                    if (BaseVertex.ContainedInComponent(vertex))
                                    {
                                        Util.UpdateSymmetricalVertexPosition(vertex, vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX);
                                    }
								}
								foreach (Vertex vertex in cpInfo.vertsN)
								{
                                    if (BaseVertex.ContainedInComponent(vertex))
                                    {
                                        Util.UpdateSymmetricalVertexPosition(vertex, vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX);
                                    }
								}
							}
						}

                        // vertices2 also holds the symmetric partners, so mirrored vertices are
                        // refreshed too. A filtered copy is made only when at least one vertex is
                        // gone, and the stored list is left as it is.
                        System.Collections.ArrayList verticies = cpInfo.vertices2;
                        bool b = false;
                        foreach (object obj in verticies)
                        {
                            if (!BaseVertex.ContainedInComponent((Vertex)obj))
                            {
                                b = true;
                                break;
                            }
                        }
                        if (b)
                        {
                            ArrayList arTemp = new ArrayList();
                            foreach (object obj in verticies)
                            {
                                if (BaseVertex.ContainedInComponent((Vertex)obj))
                                {
                                    arTemp.Add(obj);
                                }
                            }
                            verticies = arTemp;
                        }
                        // Subdivided components are refreshed through their subdivision path.
                        // Otherwise the mesh positions, normals and the design-mode container are
                        // updated directly for the moved vertices.
                        if (cpInfo.component.subdivisionComponent != null)
						{
							Component.UpdateSubdivisionComponentAfterBaseComponentTransformed(cpInfo.component, verticies, this.modelDesigner.IsSymmetryFlagOn);
						}
						else
						{
							cpInfo.component.changeFlags.transformed = true;
							cpInfo.component.UpdateMeshVerticesPositions(verticies);
							cpInfo.component.UpdateNormals(verticies);
							((MeshContainerDerived)cpInfo.component.frame.MeshContainer).UpdateOnDesignMode(cpInfo.component.frame, false);
						}

						// When the component had edited normals before the operation, vertices
						// with a smooth-group record mark their neighbours for normal updates, and
						// then the recorded smooth groups are applied again.
						if (cpInfo.component.normalsModifiedBeforeOperation)
						{
                            foreach (Vertex vertex in verticies)
                            {
								if (vertex.vertexSmoothGroupInfoRecord != null)
								{
                                    BaseVertex.SetSurroundingVerticesNormalModifyFlags(vertex);
								}
							}
							BaseComponent.ApplyVertexSmoothGroupInfoRecord(cpInfo.component, false);
						}
					}
				}

				// Profile data is recomputed once for each live character after all its components
				// are updated.
				foreach (CharacterHolder characterHolder in workOnCharacters)
				{
					characterHolder.ComputeProfileData();
				}

				this.modelDesigner.graphicWindow.UpdateAllViews();
			}

			/// <summary>
			/// Builds a new unit for the same curve. The sections array is shared, not duplicated.
			/// Component infos are copied with ComponentInfo.Copy, and those that return null are
			/// dropped. Returns null when the curve is disposed or no component info is left.
			/// </summary>
			public VertexPathModifyOp_Taper.DeformUnit Copy()
			{
                if (this.chPath.disposed) return null;

                VertexPathModifyOp_Taper.DeformUnit unit = new VertexPathModifyOp_Taper.DeformUnit(this.modelDesigner);
				unit.chPath = this.chPath;
				unit.sections = this.sections;
				unit.componentInfos = new System.Collections.ArrayList();
				foreach (VertexPathModifyOp_Taper.ComponentInfo cpInfo in this.componentInfos)
				{
					VertexPathModifyOp_Taper.ComponentInfo cpInfo2 = cpInfo.Copy();
					if (cpInfo2 != null) unit.componentInfos.Add(cpInfo2);
				}
				if (unit.componentInfos.Count == 0) return null;

                // Refresh fills workOnCharacters, because this constructor does not call it.
                unit.Refresh();

                return unit;
			}
		}

		/// <summary>
		/// Capture record for one component. vertices and the four ar* arrays are parallel: entry j
		/// of each describes the same vertex, its world position at capture, its offset in its
		/// slice frame, its weight and its slice index. vertices2 adds the symmetric partners,
		/// vertsP and vertsN split off-centre vertices by side, and the restore fields hold what
		/// RestoreCharactersToOriginal writes back.
		/// </summary>
		public class ComponentInfo
		{
			public Component component;
			public string characterName;
			public string componentName;
			public int[] vertexIndices;
			public System.Collections.ArrayList normalsOriginal;
            public System.Collections.ArrayList vertexNormalsCustomizedFlags;
            /// <summary>
            /// The component's normalsModified value when CreateRestoreInfo ran.
            /// </summary>
            public bool normalsModified;

            public System.Collections.ArrayList vertices = new System.Collections.ArrayList();
            public System.Collections.ArrayList vertices2 = new System.Collections.ArrayList();
            /// <summary>
            /// Local positions of vertices2, entry for entry, as taken by CreateRestoreInfo.
            /// RestoreCharactersToOriginal relies on that alignment.
            /// </summary>
            public System.Collections.ArrayList vertexPositonsOriginal = new System.Collections.ArrayList();
            /// <summary>
            /// Vertices on the positive side of the symmetry plane. Centre vertices and vertices
            /// without symmetry are left out.
            /// </summary>
            public System.Collections.ArrayList vertsP = new System.Collections.ArrayList();
            public System.Collections.ArrayList vertsN = new System.Collections.ArrayList();

			public Vector3[] arWorldPosition;
			public Vector3[] arOffsetPosition;
			public float[] arWeight;
			public int[] arSectionIndex;

            public ComponentInfo()
            {
            }

            /// <summary>
            /// Unboxes the ArrayLists into typed arrays. Each element must be exactly the boxed
            /// type (Vector3, float or int), or the cast throws InvalidCastException. All five
            /// lists must have the same length and order, as CreateModifySection_Static builds
            /// them.
            /// </summary>
            public ComponentInfo(
                Component component,
                System.Collections.ArrayList vertices,
                System.Collections.ArrayList arWorldPosition,
                System.Collections.ArrayList arOffsetPosition,
                System.Collections.ArrayList arWeight,
                System.Collections.ArrayList arSectionIndex)
            {
                this.component = component;

                this.arWorldPosition = new Vector3[arWorldPosition.Count];
                for (int i = 0; i < this.arWorldPosition.Length; i++)
                {
                    this.arWorldPosition[i] = (Vector3)arWorldPosition[i];
                }

                this.arOffsetPosition = new Vector3[arOffsetPosition.Count];
                for (int i = 0; i < this.arOffsetPosition.Length; i++)
                {
                    this.arOffsetPosition[i] = (Vector3)arOffsetPosition[i];
                }

                this.arWeight = new float[arWeight.Count];
                for (int i = 0; i < this.arWeight.Length; i++)
                {
                    this.arWeight[i] = (float)arWeight[i];
                }

                this.arSectionIndex = new int[arSectionIndex.Count];
                for (int i = 0; i < this.arSectionIndex.Length; i++)
                {
                    this.arSectionIndex[i] = (int)arSectionIndex[i];
                }

                foreach (Vertex vertex in vertices)
                {
                    this.vertices.Add(vertex);
                }

                // Initialize derives vertices2 and the symmetry side lists from the copied
                // vertices.
                this.Initialize();
            }

            /// <summary>
            /// Appends to vertices2, vertsP, vertsN and vertexPositonsOriginal without clearing
            /// them first. vertices2 starts as a copy of vertices. For components with a symmetry
            /// axis, each vertex's symmetric partner is appended when it is not already in
            /// vertices.
            /// </summary>
            public void Initialize()
            {
                foreach (Vertex vertex in this.vertices)
                {
                    this.vertices2.Add(vertex);
                }

                foreach (Vertex vertex in this.vertices)
                {
                    // Partners are looked up for every vertex when the component has a symmetry
                    // axis, centre vertices included. GetSymmetricalVertex may return null, and
                    // those results are skipped.
                    if (this.component.symmetryAxis > -1)
                    {
                        if (!vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryNone &&
                            !vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryCenter)
                        {
                            // Only off-centre vertices that have symmetry are put on a side; the
                            // rest go to neither list.
                            if (vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryPositive)
                            {
                                this.vertsP.Add(vertex);
                            }
                            else
                            {
                                this.vertsN.Add(vertex);
                            }
                        }
                        BaseVertex v = BaseVertex.GetSymmetricalVertex(vertex);
                        // The Contains check uses the vertices field, so a partner that was itself
                        // selected is not added a second time.
                        if (v != null && !vertices.Contains(v))
                        {
                            this.vertices2.Add(v);
                            // CreateRestoreInfo later replaces this list with a snapshot of all of
                            // vertices2.
                            this.vertexPositonsOriginal.Add(v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX);
                        }
                    }
                }
            }

			/// <summary>
			/// Returns a compacted copy that keeps only the vertices still in the component.
			/// Returns null when the character is gone, the component is no longer in it, or no
			/// vertex is left. vertices2, the side lists and the restore data are not copied;
			/// AddDeformUnits calls Initialize to rebuild the symmetry lists.
			/// </summary>
			public VertexPathModifyOp_Taper.ComponentInfo Copy()
			{
                if (this.component.characterHolder == null || this.component.characterHolder.disposed) return null;
                if (!this.component.ContainsInCharacterHolder) return null;

                VertexPathModifyOp_Taper.ComponentInfo cpInfo = new VertexPathModifyOp_Taper.ComponentInfo();
				cpInfo.component = this.component;
				cpInfo.vertices = new System.Collections.ArrayList();
                // The flags record which source indices survived, so the second loop can compact
                // the parallel arrays in the same order. Example: vertices a, b, c with b removed
                // give flags T, F, T, and new entries 0 and 1 take old entries 0 and 2.
                bool[] vertexCopyFlags = new bool[this.vertices.Count];
				for (int i = 0; i < this.vertices.Count; i++)
				{
                    Vertex vertex = (Vertex)vertices[i];
                    vertexCopyFlags[i] = BaseVertex.ContainedInComponent(vertex);
                    if (vertexCopyFlags[i])
                    {
                        cpInfo.vertices.Add(vertex);
                    }
				}
                if (cpInfo.vertices.Count == 0) return null;
                cpInfo.arWorldPosition = new Vector3[cpInfo.vertices.Count];
				cpInfo.arOffsetPosition = new Vector3[cpInfo.vertices.Count];
				cpInfo.arWeight = new float[cpInfo.vertices.Count];
				cpInfo.arSectionIndex = new int[cpInfo.vertices.Count];
                int newIndex = 0;
				for (int i = 0; i < this.vertices.Count; i++)
				{
                    if (vertexCopyFlags[i])
                    {
                        cpInfo.arWorldPosition[newIndex] = this.arWorldPosition[i];
                        cpInfo.arOffsetPosition[newIndex] = this.arOffsetPosition[i];
                        cpInfo.arWeight[newIndex] = this.arWeight[i];
                        cpInfo.arSectionIndex[newIndex] = this.arSectionIndex[i];

                        newIndex++;
                        
                    }
				}

				return cpInfo;
			}

			/// <summary>
			/// Takes what a Restore needs: the current local positions of vertices2 in the same
			/// order, the component's normals and normalsModified flag, and each vertex's
			/// normalCustomized flag in ar_Vertexs order, but only when normals were retrieved. It
			/// must run before the first deform moves anything, as CreateModifySection arranges.
			/// </summary>
			public void CreateRestoreInfo()
			{
                this.vertexPositonsOriginal = new System.Collections.ArrayList();
                foreach (Vertex vertex in this.vertices2)
                {
                    this.vertexPositonsOriginal.Add(vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX);
                }
                this.normalsOriginal = this.component.RetrieveNormals();
                this.normalsModified = this.component.normalsModified;
                if (this.normalsOriginal != null)
                {
                    this.vertexNormalsCustomizedFlags = new System.Collections.ArrayList();
                    foreach (Vertex vertex in this.component.ar_Vertexs)
                    {
                        this.vertexNormalsCustomizedFlags.Add(vertex.normalCustomized);
                    }
                }
			}

            /// <summary>
            /// Hands each captured vertex to the section its arSectionIndex names. It uses the
            /// precomputed overload, so no section frame is needed. Every index must lie within the
            /// sections array.
            /// </summary>
            public void TransferDataToSection(Section[] sections)
            {
                for (int j = 0; j < this.vertices.Count; j++)
                {
                    sections[this.arSectionIndex[j]].AddVertex(this.component, (Vertex)this.vertices[j], this.arWorldPosition[j], this.arOffsetPosition[j], this.arWeight[j]);
                }
            }
        }

        #region INSTANCE

        /// <summary>
        /// Set by the exit button. Exit then keeps the setup instead of clearing it, and the next
        /// Begin keeps the previous main and work characters.
        /// </summary>
        private bool isInExitMode;
        /// <summary>
        /// The current character at Begin. The edit checkboxes make a curve current, and this
        /// character is made current again when they are all cleared.
        /// </summary>
        private CharacterHolder mainCharacter;
		/// <summary>
		/// The meshes being deformed: the selected editable meshes plus the main character.
		/// </summary>
		private System.Collections.ArrayList workOnCharacters = new System.Collections.ArrayList();

		/// <summary>
		/// The curve whose slices define the capture. Changing it forces a restore and a new
		/// capture.
		/// </summary>
		private CharacterHolder axisCurveCharacter;
        private CharacterHolder pathCurveCharacter2;
        /// <summary>
        /// The curve highlighted under the mouse while A is held. OnMouseDown picks it as path or
        /// axis.
        /// </summary>
        private CharacterHolder underCurveCharacter;

		/// <summary>
		/// This property reads and writes pathCurveCharacter2; while no path is chosen it reads
		/// the axis curve, so the taper runs along the axis.
		/// </summary>
		private CharacterHolder pathCurveCharacter
		{
			get
			{
				return this.pathCurveCharacter2 ?? this.axisCurveCharacter;
			}
			set
			{
                this.pathCurveCharacter2 = value;
            }
		}

		/// <summary>
		/// Number of slices. Each slice is the axis length divided by numSections, so an axis of
		/// length 5 gives slices of 0.0005, and the path is sampled at numSections + 1 points.
		/// </summary>
		private int numSections = 10000;
        /// <summary>
        /// True once a deform has run with a path. RestoreCharactersToOriginal writes positions
        /// back only when it is set.
        /// </summary>
        private bool modified = false;

		/// <summary>
		/// Null means there is no capture. DeformObject builds one when needed, and restore, apply
		/// and a failed deform set it back to null.
		/// </summary>
		private Section[] sections;

		/// <summary>
		/// Saved units that deform again when their curve is edited. Only ClearSetupInfo(true)
		/// clears this list.
		/// </summary>
		private System.Collections.ArrayList deformUnits = new System.Collections.ArrayList();
		/// <summary>
		/// Capture records for the live operation, used together with sections.
		/// DisposeComponentInfos releases them.
		/// </summary>
		private System.Collections.ArrayList componentInfos;

        private System.Windows.Forms.ComboBox cmbxAxisCurve;
        private System.Windows.Forms.ComboBox cmbxPathCurve;
        private System.Windows.Forms.ComboBox cmbxRadiusCurve;
        private System.Windows.Forms.ComboBox cmbxScaleCurve;
        private System.Windows.Forms.ComboBox cmbxScaleCurveZ;
        private System.Windows.Forms.ComboBox cmbxMoveScaleCurve;
        private System.Windows.Forms.ComboBox cmbxTwistScaleCurve;

        /// <summary>
        /// These getters read the taper panel at call time, so each deform uses the values shown at
        /// that moment.
        /// </summary>
        private bool alignToX { get { return this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.rdbX.Checked; } }
		private bool alignToY { get { return this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.rdbY.Checked; } }
		private bool alignToZ { get { return this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.rdbZ.Checked; } }
		private bool UsingSplineTangentSpaceMatrix { get { return this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.UsingSplineTangentSpaceMatrix; } }
		private bool AutoOrient { get { return this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.AutoOrient; } }
		private bool AutoAlignStartPos { get { return this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.AutoAlignStartPos; } }
		/// <summary>
		/// Full turns added between the first and the last slice. DoDeform_Static converts them to
		/// radians.
		/// </summary>
		private float numTwist { get { return (float)this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.nudNumTwist.Value; } }
		/// <summary>
		/// Cross-section scale at the far end of the path, or at the start when reverse is checked.
		/// A value of 1 means no taper.
		/// </summary>
		private float percentage { get { return (float)this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.nudPercentage.Value; } }
		private bool ScaleLockedY { get { return this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.ScaleLockedY; } }
		private bool ScaleLockedZ { get { return this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.ScaleLockedZ; } }
		private bool ScaleY_YZPlane { get { return this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.ScaleY_YZPlane; } }
		private bool ScaleZ_YZPlane { get { return this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.ScaleZ_YZPlane; } }

		/// <summary>
		/// The last selected name for each combo box, selected again when SetLookupCurveContents
		/// refills the lists.
		/// </summary>
		string axisCurveNameSave;
		string pathCurveNameSave;
		string radiusCurveNameSave;
		string scaleCurveNameSave;
        string scaleCurveZNameSave;
        string moveScaleCurveNameSave;
		string twistScaleCurveNameSave;

        /// <summary>
        /// Guard raised while the edit checkboxes switch the current character. DeformObject,
        /// Restore, UpdateCurveEditButtonStates and the character and selection handlers skip their
        /// work while it is set.
        /// </summary>
        public bool changingCharacterSelection = false;

        /// <summary>
        /// Set by panel callbacks and consumed in Update, so a burst of value changes causes one
        /// deform on the next view update.
        /// </summary>
        private bool updatInWait;

        protected override void OpenFloatWindow()
        {
            this.modelDesigner.visualToolFloatControl.PutOnShow(this, this.graphicWindow.mainForm);
        }

        /// <summary>
        /// Takes the taper panel's checkbox and control from the designer's form and subscribes to
        /// the panel's value, button, combo and checkbox events.
        /// </summary>
        public VertexPathModifyOp_Taper(ModelDesigner modelDesigner) : base(
            modelDesigner,
            modelDesigner.mainForm.vertexModControl.cbxSplineModify_Taper,
            modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper)
        {
            this.helpKeyString = "Topics\\Modeling\\Vertex Section\\Mesh Vertex\\Spline Modify.htm";

            this.gbxSettings = this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.gbxMain;

            this.isNormalInterruptMethod = false;

            this.cmbxAxisCurve = this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cmbxAxisCurve;
            this.cmbxPathCurve = this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cmbxPathCurve;
            this.cmbxRadiusCurve = this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cmbxRadiusCurve;
            this.cmbxScaleCurve = this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cmbxScaleCurve;
            this.cmbxScaleCurveZ = this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cmbxScaleCurveZ;
            this.cmbxMoveScaleCurve = this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cmbxMoveScaleCurve;
            this.cmbxTwistScaleCurve = this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cmbxTwistScaleCurve;

            this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.onConstraintAxisChanged += new VertexSplineModifyCtrl_Taper.OnConstraintAxisChanged(this.OnConstraintAxisChanged);
            this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.onInputValueChanged += new VertexSplineModifyCtrl_Taper.OnInputValueChanged(this.OnInputValueChanged);

            this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxApplyClick += new VertexSplineModifyCtrl_Taper.BtnClick(this.cbxApply_Click);
            this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.btnEClick += new VertexSplineModifyCtrl_Taper.BtnClick(this.btnE_Click);

            this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cmbxAxisCurve.SelectedIndexChanged += new System.EventHandler(this.cmbxAxisCurve_SelectedIndexChanged);
            this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cmbxPathCurve.SelectedIndexChanged += new System.EventHandler(this.cmbxPathCurve_SelectedIndexChanged);
            this.cmbxRadiusCurve.SelectedIndexChanged += new System.EventHandler(this.cmbxRadiusCurve_SelectedIndexChanged);
			this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.btnResetRadiusLookupCurve.Click += new System.EventHandler(this.btnResetRadiusLookupCurve_Click);
            this.cmbxScaleCurve.SelectedIndexChanged += new System.EventHandler(this.cmbxScaleCurve_SelectedIndexChanged);
			this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.btnResetScaleLookupCurve.Click += new System.EventHandler(this.btnResetScaleLookupCurve_Click);
            this.cmbxScaleCurveZ.SelectedIndexChanged += new System.EventHandler(this.cmbxScaleCurveZ_SelectedIndexChanged);
            this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.btnResetScaleLookupCurveZ.Click += new System.EventHandler(this.btnResetScaleLookupCurveZ_Click);
            this.cmbxMoveScaleCurve.SelectedIndexChanged += new System.EventHandler(this.cmbxMoveScaleCurve_SelectedIndexChanged);
			this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.btnResetMoveScaleLookupCurve.Click += new System.EventHandler(this.btnResetMoveScaleLookupCurve_Click);
            this.cmbxTwistScaleCurve.SelectedIndexChanged += new System.EventHandler(this.cmbxTwistScaleCurve_SelectedIndexChanged);
			this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.btnResetTwistScaleLookupCurve.Click += new System.EventHandler(this.btnResetTwistScaleLookupCurve_Click);

            this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditRadius.CheckedChanged += new System.EventHandler(this.cbxEditCurve_CheckedChanged);
            this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditScale.CheckedChanged += new System.EventHandler(this.cbxEditCurve_CheckedChanged);
            this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditScaleZ.CheckedChanged += new System.EventHandler(this.cbxEditCurve_CheckedChanged);
            this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditMove.CheckedChanged += new System.EventHandler(this.cbxEditCurve_CheckedChanged);
            this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditTwist.CheckedChanged += new System.EventHandler(this.cbxEditCurve_CheckedChanged);
            this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditPath.CheckedChanged += new System.EventHandler(this.cbxEditCurve_CheckedChanged);
            this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditAxis.CheckedChanged += new System.EventHandler(this.cbxEditCurve_CheckedChanged);

            this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxReverse.CheckedChanged += new System.EventHandler(this.cbxReverse_CheckedChanged);
        }

        /// <summary>
        /// Reverse is handled like any other value change, through the deferred update.
        /// </summary>
        private void cbxReverse_CheckedChanged(object sender, System.EventArgs e)
        {
            this.OnInputValueChanged();
        }

        /// <summary>
        /// Does not deform directly. It sets the flag and asks for a redraw, and Update then runs
        /// the deform.
        /// </summary>
        private void OnConstraintAxisChanged()
        {
            this.updatInWait = true;
            ((AbstractGraphicWindow)this.graphicWindow).UpdateAllViews();
        }

        private void OnInputValueChanged()
        {
            this.updatInWait = true;
            ((AbstractGraphicWindow)this.graphicWindow).UpdateAllViews();
        }

        /// <summary>
        /// The flag is cleared before deforming, so a change raised during the deform schedules
        /// another pass and is not lost.
        /// </summary>
        public override void Update()
        {
            if (this.updatInWait)
            {
                this.updatInWait = false;
                this.DeformObject(true);
            }

            base.Update();
        }

		/// <summary>
		/// Clears the radius curve. SaveCurveNames ignores combos with no selection, so the
		/// remembered name is set to null explicitly; otherwise the next refill would select the
		/// old curve again. The deform then runs without a radial move.
		/// </summary>
		private void btnResetRadiusLookupCurve_Click(object sender, System.EventArgs e)
		{
			if (this.cmbxRadiusCurve.SelectedIndex != -1)
			{
				this.cmbxRadiusCurve.SelectedIndex = -1;
				this.cmbxRadiusCurve.Text = string.Empty;
				this.SaveCurveNames();

				this.radiusCurveNameSave = null;

				this.DeformObject(true);
			}
		}

		/// <summary>
		/// Same reset steps for the scale lookup curve.
		/// </summary>
		private void btnResetScaleLookupCurve_Click(object sender, System.EventArgs e)
		{
			if (this.cmbxScaleCurve.SelectedIndex != -1)
			{
				this.cmbxScaleCurve.SelectedIndex = -1;
				this.cmbxScaleCurve.Text = string.Empty;
				this.SaveCurveNames();

				this.scaleCurveNameSave = null;

				this.DeformObject(true);
			}
		}

        /// <summary>
        /// Same reset steps for the Z scale lookup curve.
        /// </summary>
        private void btnResetScaleLookupCurveZ_Click(object sender, System.EventArgs e)
        {
            if (this.cmbxScaleCurveZ.SelectedIndex != -1)
            {
                this.cmbxScaleCurveZ.SelectedIndex = -1;
                this.cmbxScaleCurveZ.Text = string.Empty;
                this.SaveCurveNames();

                this.scaleCurveZNameSave = null;

                this.DeformObject(true);
            }
        }

        /// <summary>
        /// Reacts only to a user choice, when the combo has focus, so selections that
        /// SetLookupCurveContents makes in code do not start a deform. The deform runs on the
        /// existing capture, and the move-scale curve is passed into the path sampling.
        /// </summary>
        private void cmbxMoveScaleCurve_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            if (this.cmbxMoveScaleCurve.SelectedIndex != -1)
            {
                if (((System.Windows.Forms.Control)sender).ContainsFocus)
                {
                    this.DeformObject(true);
                    this.SaveCurveNames();
                }
            }
        }

		/// <summary>
		/// Same reset steps for the move-scale lookup curve.
		/// </summary>
		private void btnResetMoveScaleLookupCurve_Click(object sender, System.EventArgs e)
		{
			if (this.cmbxMoveScaleCurve.SelectedIndex != -1)
			{
				this.cmbxMoveScaleCurve.SelectedIndex = -1;
				this.cmbxMoveScaleCurve.Text = string.Empty;
				this.SaveCurveNames();

				this.moveScaleCurveNameSave = null;

				this.DeformObject(true);
			}
		}

		/// <summary>
		/// A user choice of the twist scale curve runs the deform again on the existing capture.
		/// </summary>
		private void cmbxTwistScaleCurve_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            if (this.cmbxTwistScaleCurve.SelectedIndex != -1)
            {
                if (((System.Windows.Forms.Control)sender).ContainsFocus)
                {
                    this.DeformObject(true);
                    this.SaveCurveNames();
                }
            }
        }

		/// <summary>
		/// Same reset steps for the twist scale lookup curve.
		/// </summary>
		private void btnResetTwistScaleLookupCurve_Click(object sender, System.EventArgs e)
		{
			if (this.cmbxTwistScaleCurve.SelectedIndex != -1)
			{
				this.cmbxTwistScaleCurve.SelectedIndex = -1;
				this.cmbxTwistScaleCurve.Text = string.Empty;
				this.SaveCurveNames();

				this.twistScaleCurveNameSave = null;

				this.DeformObject(true);
			}
		}

        /// <summary>
        /// True when the character is one of the meshes being deformed.
        /// </summary>
        public bool ModelDesignerCharacterCurrentIsModifyObject(CharacterHolder characterIn)
        {
            return this.workOnCharacters.Contains(characterIn);
        }

        /// <summary>
        /// True when the character is the curve currently chosen in any of the seven combo boxes;
        /// null gives false. OnCharacterChanged uses this so that making a curve current for
        /// editing does not start a new capture.
        /// </summary>
        public bool ModelDesignerCharacterCurrentIsModifyCurve(CharacterHolder characterIn)
        {
            if (characterIn != null)
			{
				CharacterHolder ch = this.GetCurveCharacter(this.cmbxRadiusCurve);
				if (ch != null && ch == characterIn) return true;
				
				ch = this.GetCurveCharacter(this.cmbxScaleCurve);
				if (ch != null && ch == characterIn) return true;
				
				ch = this.GetCurveCharacter(this.cmbxScaleCurveZ);
				if (ch != null && ch == characterIn) return true;
                
				ch = this.GetCurveCharacter(this.cmbxMoveScaleCurve);
				if (ch != null && ch == characterIn) return true;
				
				ch = this.GetCurveCharacter(this.cmbxTwistScaleCurve);
				if (ch != null && ch == characterIn) return true;

				ch = this.GetCurveCharacter(this.cmbxPathCurve);
				if (ch != null && ch == characterIn) return true;

				ch = this.GetCurveCharacter(this.cmbxAxisCurve);
				if (ch != null && ch == characterIn) return true;
			}

			return false;
        }

		/// <summary>
		/// Resolves a combo selection by name among the non-mesh characters in meshSplineCharacters
		/// and returns the first match. Returns null when nothing is selected or no curve has that
		/// name.
		/// </summary>
		private CharacterHolder GetCurveCharacter(System.Windows.Forms.ComboBox cmbx)
		{
			CharacterHolder ch = null;
			if (cmbx.SelectedIndex != -1)
			{
				string curveName = (string)cmbx.Items[cmbx.SelectedIndex];

				foreach (CharacterHolder characterHolder in this.modelDesigner.meshSplineCharacters)
				{
					if (!characterHolder.isMeshObject)
					{
						if (characterHolder.name == curveName)
						{
							ch = characterHolder;

							break;
						}
					}
				}
			}

			return ch;
		}

		/// <summary>
		/// Keeps each edit checkbox in step with its combo. A checked box is cleared when its combo
		/// has no curve, and an unchecked box is checked when its curve is the designer's current
		/// character. Setting Checked raises cbxEditCurve_CheckedChanged, so these writes have side
		/// effects.
		/// </summary>
		private void UpdateCurveEditButtonStates()
		{
			if (this.changingCharacterSelection) return;

			System.Windows.Forms.ComboBox cmbx;
			System.Windows.Forms.CheckBox cbx;
			CharacterHolder ch;

			cmbx = this.cmbxRadiusCurve;
			cbx = this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditRadius;
			ch = this.GetCurveCharacter(cmbx);
            if (cbx.Checked)
            {
                if (ch == null) cbx.Checked = false;
            }
            else
            {
                if (ch == this.modelDesigner.characterCurrent)
                {
                    cbx.Checked = true;
                }
            }

			cmbx = this.cmbxScaleCurve;
			cbx = this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditScale;
			ch = this.GetCurveCharacter(cmbx);
            if (cbx.Checked)
            {
                if (ch == null) cbx.Checked = false;
            }
            else
            {
                if (ch == this.modelDesigner.characterCurrent)
                {
                    cbx.Checked = true;
                }
            }

			cmbx = this.cmbxScaleCurveZ;
			cbx = this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditScaleZ;
			ch = this.GetCurveCharacter(cmbx);
            if (cbx.Checked)
            {
                if (ch == null) cbx.Checked = false;
            }
            else
            {
                if (ch == this.modelDesigner.characterCurrent)
                {
                    cbx.Checked = true;
                }
            }

			cmbx = this.cmbxMoveScaleCurve;
			cbx = this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditMove;
			ch = this.GetCurveCharacter(cmbx);
            if (cbx.Checked)
            {
                if (ch == null) cbx.Checked = false;
            }
            else
            {
                if (ch == this.modelDesigner.characterCurrent)
                {
                    cbx.Checked = true;
                }
            }

			cmbx = this.cmbxTwistScaleCurve;
			cbx = this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditTwist;
			ch = this.GetCurveCharacter(cmbx);
            if (cbx.Checked)
            {
                if (ch == null) cbx.Checked = false;
            }
            else
            {
                if (ch == this.modelDesigner.characterCurrent)
                {
                    cbx.Checked = true;
                }
            }

			cmbx = this.cmbxPathCurve;
			cbx = this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditPath;
			ch = this.GetCurveCharacter(cmbx);
            if (cbx.Checked)
            {
                if (ch == null) cbx.Checked = false;
            }
            else
            {
                if (ch == this.modelDesigner.characterCurrent)
                {
                    cbx.Checked = true;
                }
            }

			cmbx = this.cmbxAxisCurve;
			cbx = this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditAxis;
			ch = this.GetCurveCharacter(cmbx);
            if (cbx.Checked)
            {
                if (ch == null) cbx.Checked = false;
            }
            else
            {
                if (ch == this.modelDesigner.characterCurrent)
                {
                    cbx.Checked = true;
                }
            }
        }

        /// <summary>
        /// Raised for every edit checkbox. With the lock held and the guard set, it forwards to the
        /// form's shared sub-operation handler. When a box becomes checked, that box's curve is
        /// made current, or the box is unchecked when no curve is chosen. When all boxes end up
        /// cleared, the main mesh becomes current again with its work characters selected, or the
        /// operation ends if the main character is gone.
        /// </summary>
        private void cbxEditCurve_CheckedChanged(object sender, System.EventArgs e)
		{
            // A C# lock can be re-entered by the same thread, so the nested CheckedChanged events
            // raised below can enter again.
            lock (this)
            {
                this.changingCharacterSelection = true;
                this.modelDesigner.changeFlags.selectionChanged = true;

                AnimationDesignForm.cbxSubOperation_CheckedChanged(
                    (System.Windows.Forms.CheckBox)sender,
                    e);

                if (this.active)
                {
                    if (((System.Windows.Forms.CheckBox)sender).Checked)
                    {
                        System.Windows.Forms.ComboBox cmbx = null;
                        if (sender == this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditRadius)           { cmbx = this.cmbxRadiusCurve; }
                        else if (sender == this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditScale)       { cmbx = this.cmbxScaleCurve; }
                        else if (sender == this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditScaleZ)      { cmbx = this.cmbxScaleCurveZ; }
                        else if (sender == this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditMove)        { cmbx = this.cmbxMoveScaleCurve; }
                        else if (sender == this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditTwist)       { cmbx = this.cmbxTwistScaleCurve; }
                        else if (sender == this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditPath)        { cmbx = this.cmbxPathCurve; }
                        else if (sender == this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditAxis)        { cmbx = this.cmbxAxisCurve; }

                        if (cmbx != null)
                        {
                            CharacterHolder ch = this.GetCurveCharacter(cmbx);
                            // Unchecking raises this handler again for the same box, and that
                            // nested call takes the unchecked path.
                            if (ch == null)
                            {
                                ((System.Windows.Forms.CheckBox)sender).Checked = false;
                            }
                            else
                            {
                                // Making the curve current lets the user edit it. The guard keeps
                                // OnCharacterChanged from starting a new capture meanwhile.
                                if (this.modelDesigner.CharacterCurrent != ch) this.modelDesigner.CharacterCurrent = ch;

                                // Calls the overload that unchecks the other six boxes, so at most
                                // one edit checkbox stays on.
                                this.cbxEditCurve_CheckedChanged((System.Windows.Forms.CheckBox)sender);
                            }
                        }
                    }

                    if (!this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditRadius.Checked &&
                        !this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditScale.Checked &&
                        !this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditScaleZ.Checked &&
                        !this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditMove.Checked &&
                        !this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditTwist.Checked &&
                        !this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditPath.Checked &&
                        !this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditAxis.Checked)
                    {
                        // The main character must still be among the designer's characters;
                        // otherwise the operation ends.
                        if (this.modelDesigner.meshSplineCharacters.Contains(this.mainCharacter))
                        {
                            if (this.modelDesigner.characterCurrent != this.mainCharacter)
                            {
                                this.modelDesigner.CharacterCurrent = this.mainCharacter;
                            }
                            foreach (CharacterHolder ch in this.workOnCharacters)
                            {
                                ch.Selected = true;
                            }
                            this.modelDesigner.changeFlags.selectionChanged = true;
                        }
                        else
                        {
                            this.modelDesigner.CurrentOperation = null;
                        }
                    }
                }

                this.changingCharacterSelection = false;
            }
        }

        /// <summary>
        /// Mutual exclusion: for the given box, every other edit box is unchecked, and each write
        /// may raise CheckedChanged again.
        /// </summary>
        private void cbxEditCurve_CheckedChanged(System.Windows.Forms.CheckBox checkBox)
        {
            if (checkBox == this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditRadius)
            {
                this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditScale.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditScaleZ.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditMove.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditTwist.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditPath.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditAxis.Checked = false;
            }
            else if (checkBox == this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditScale)
            {
                this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditRadius.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditScaleZ.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditMove.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditTwist.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditPath.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditAxis.Checked = false;
            }
            else if (checkBox == this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditScaleZ)
            {
                this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditRadius.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditScale.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditMove.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditTwist.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditPath.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditAxis.Checked = false;
            }
            else if (checkBox == this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditMove)
            {
                this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditRadius.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditScale.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditScaleZ.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditTwist.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditPath.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditAxis.Checked = false;
            }
            else if (checkBox == this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditTwist)
            {
                this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditRadius.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditScale.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditScaleZ.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditMove.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditPath.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditAxis.Checked = false;
            }
            else if (checkBox == this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditPath)
            {
                this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditRadius.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditScale.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditScaleZ.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditMove.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditTwist.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditAxis.Checked = false;
            }
            else if (checkBox == this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditAxis)
            {
                this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditRadius.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditScale.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditScaleZ.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditMove.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditTwist.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditPath.Checked = false;
            }
        }

		/// <summary>
		/// Commits the previewed deform. It groups component infos by character into parallel lists
		/// for the undo manager and confirms the record. It then drops sections and infos before
		/// ending the operation, so the restore that runs on exit finds nothing to revert and the
		/// deformed positions stay. Does nothing when there is no capture.
		/// </summary>
		private void cbxApply_Click(object sender, System.EventArgs e)
		{
			if (this.sections != null)
			{
				System.Collections.ArrayList characters = new System.Collections.ArrayList();
				System.Collections.ArrayList characters_ = new System.Collections.ArrayList();
				System.Collections.ArrayList vertexIndiciesLists = new System.Collections.ArrayList();
				System.Collections.ArrayList verticiesLists = new System.Collections.ArrayList();
				System.Collections.ArrayList vertexPosLists = new System.Collections.ArrayList();
				System.Collections.ArrayList arNormalsValue = new System.Collections.ArrayList();
				System.Collections.ArrayList arNormalsFlags = new System.Collections.ArrayList();
				System.Collections.ArrayList arNormalsModified = new System.Collections.ArrayList();

				// Distinct owning characters in first-seen order. The per-character lists below
				// follow this order.
				foreach (ComponentInfo cpInfo in this.componentInfos)
				{
					if (!characters.Contains(cpInfo.component.characterHolder))
						characters.Add(cpInfo.component.characterHolder);
				}

				foreach (CharacterHolder characterHolder in characters)
				{
					System.Collections.ArrayList components = new System.Collections.ArrayList();
					System.Collections.ArrayList vertexIndicies = new System.Collections.ArrayList();
					System.Collections.ArrayList verticiesList = new System.Collections.ArrayList();
					System.Collections.ArrayList vertexPositionInfos = new System.Collections.ArrayList();
					System.Collections.ArrayList arNormalsValue2 = new System.Collections.ArrayList();
					System.Collections.ArrayList arNormalsFlags2 = new System.Collections.ArrayList();
					System.Collections.ArrayList arNormalsModified2 = new System.Collections.ArrayList();

					foreach (ComponentInfo cpInfo in this.componentInfos)
					{
						// For each component of this character, one entry at the same index in
						// each list: base mesh component, an empty index list, the vertices2
						// vertices, their original positions, the original normals or null, the
						// customized-normal flags and the normalsModified value.
						if (cpInfo.component.characterHolder == characterHolder)
						{
							components.Add(cpInfo.component.baseMeshComponent);
                            vertexIndicies.Add(new System.Collections.ArrayList());
                            System.Collections.ArrayList verticies = new System.Collections.ArrayList();
							foreach (Vertex vertex in cpInfo.vertices2)
							{
								verticies.Add(vertex);
							}

							System.Collections.ArrayList worldPositions = new System.Collections.ArrayList();
							foreach (Vector3 worldPos in cpInfo.vertexPositonsOriginal)
							{
								worldPositions.Add(worldPos);
							}

							System.Collections.ArrayList normals = null;
							if (cpInfo.normalsOriginal != null)
							{
                                normals = new System.Collections.ArrayList();
                                foreach (Vector3 normal in cpInfo.normalsOriginal)
								{
									normals.Add(normal);
								}
							}

							verticiesList.Add(verticies);
							vertexPositionInfos.Add(worldPositions);
							arNormalsValue2.Add(normals);
							arNormalsFlags2.Add(cpInfo.vertexNormalsCustomizedFlags);
							arNormalsModified2.Add(cpInfo.normalsModified);
						}
					}
					characters_.Add(components);
					vertexIndiciesLists.Add(vertexIndicies);
					verticiesLists.Add(verticiesList);
					vertexPosLists.Add(vertexPositionInfos);
					arNormalsValue.Add(arNormalsValue2);
					arNormalsFlags.Add(arNormalsFlags2);
					arNormalsModified.Add(arNormalsModified2);
				}

				// The undo record is created only when some character was captured, and it is
				// confirmed right after creation, with polygonRetopoRewindDisabled set in its
				// flags.
				if (characters.Count > 0)
				{
                    ModelDesigner.UndoRedoManager.UndoRedoFlags flags = new ModelDesigner.UndoRedoManager.UndoRedoFlags();
                    flags.polygonRetopoRewindDisabled = true;

                    this.modelDesigner.undoRedoManager.CreateTemperaryVertexNormalPositionRecord(
						"Taper modify",
						characters, characters_, vertexIndiciesLists, verticiesLists, vertexPosLists, arNormalsValue, arNormalsFlags, arNormalsModified, 
						false,
                        flags);

					this.modelDesigner.undoRedoManager.ConfirmTemperaryKey();
				}

				// Clearing these before leaving makes RestoreCharactersToOriginal do nothing,
				// which keeps the applied shape.
				this.sections = null;
                this.DisposeComponentInfos();

                // If the tool is still current, ending it runs Exit. Otherwise the setup is
                // cleared directly and the saved deform units are kept.
                if (this.modelDesigner.currentOperation == this)
                {
                    this.modelDesigner.CurrentOperation = null;
                }
                else
                {
                    this.ClearSetupInfo(false);
                }
			}
		}

		/// <summary>
		/// Leaves the tool without restoring. With isInExitMode set, Exit skips ClearSetupInfo, so
		/// the preview, the capture and the characters remain for a later Begin or CancelModifier.
		/// </summary>
		private void btnE_Click(object sender, System.EventArgs e)
		{
            if (this.sections != null)
            {
                this.isInExitMode = true;
                this.modelDesigner.CurrentOperation = null;
            }
		}

		/// <summary>
		/// Applies the current preview as if the apply button were clicked.
		/// </summary>
		public void FinalizeModifier()
		{
			this.cbxApply_Click(null, null);
		}
		public bool IsInSplineModifyMode { get { return this.isInExitMode; } }

		/// <summary>
		/// Clears exit mode and runs Exit, which then clears the setup and restores the mesh.
		/// </summary>
		public void CancelModifier()
		{
			this.isInExitMode = false;
			this.Exit();
		}

		/// <summary>
		/// Resolves the axis curve on every selection change, including changes made in code, so
		/// axisCurveCharacter follows the combo after a refill. Only a user choice restores the
		/// mesh, which also drops the capture, and runs the deform, which captures again along the
		/// new axis.
		/// </summary>
		private void cmbxAxisCurve_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (this.cmbxAxisCurve.SelectedIndex != -1)
			{
				// Set to null first, so a name with no matching curve leaves no axis.
				this.axisCurveCharacter = null;

				string axisCurveName = (string)cmbxAxisCurve.Items[cmbxAxisCurve.SelectedIndex];
				foreach (CharacterHolder characterHolder in this.modelDesigner.meshSplineCharacters)
				{
					if (!characterHolder.isMeshObject && characterHolder.name == axisCurveName)
					{
						this.axisCurveCharacter = characterHolder;
						break;
					}
				}

				if (((System.Windows.Forms.Control)sender).ContainsFocus)
				{
                    this.Restore();
					this.DeformObject(true);
					this.SaveCurveNames();
				}
			}
		}

		/// <summary>
		/// Resolves the path curve the same way. A user choice runs the deform again on the
		/// existing capture, because the slices depend only on the axis.
		/// </summary>
		private void cmbxPathCurve_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (this.cmbxPathCurve.SelectedIndex != -1)
			{
				// Setting null makes the property fall back to the axis curve until a match is
				// found.
				this.pathCurveCharacter = null;

				string pathCurveName = (string)cmbxPathCurve.Items[cmbxPathCurve.SelectedIndex];
				foreach (CharacterHolder characterHolder in this.modelDesigner.meshSplineCharacters)
				{
					if (!characterHolder.isMeshObject && characterHolder.name == pathCurveName)
					{
						this.pathCurveCharacter = characterHolder;
						break;
					}
				}

				if (((System.Windows.Forms.Control)sender).ContainsFocus)
				{
					this.DeformObject(true);
					this.SaveCurveNames();
				}
			}
		}

		/// <summary>
		/// A user choice of a radius curve runs the deform again on the existing capture.
		/// </summary>
		private void cmbxRadiusCurve_SelectedIndexChanged(object sender, System.EventArgs e)
		{
            if (this.cmbxRadiusCurve.SelectedIndex != -1)
            {
                if (((System.Windows.Forms.Control)sender).ContainsFocus)
                {
                    this.DeformObject(true);
                    this.SaveCurveNames();
                }
            }
        }

		private void cmbxScaleCurve_SelectedIndexChanged(object sender, System.EventArgs e)
		{
            if (this.cmbxScaleCurve.SelectedIndex != -1)
            {
                if (((System.Windows.Forms.Control)sender).ContainsFocus)
                {
                    this.DeformObject(true);
                    this.SaveCurveNames();
                }
            }
        }

        private void cmbxScaleCurveZ_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this.cmbxScaleCurveZ.SelectedIndex != -1)
            {
                if (((System.Windows.Forms.Control)sender).ContainsFocus)
                {
                    this.DeformObject(true);
                    this.SaveCurveNames();
                }
            }
        }

        /// <summary>
        /// Puts the mesh back while the tool is current or parked in exit mode. Exceptions are
        /// caught and shown only when the static debugging switch is on.
        /// </summary>
        public void RestoreObjectToOriginal()
        {
            try
            {
                if (this.modelDesigner.currentOperation == this || this.isInExitMode)
                {
                    this.RestoreCharactersToOriginal();
                }
            }
            catch (Exception exception)
            {
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    System.Windows.Forms.MessageBox.Show(exception.Message);
                }
            }
        }
        /// <summary>
        /// Applies the deform again under the same conditions and with the same error handling.
        /// </summary>
        public void RestoreObjectToDeformed()
        {
            try
            {
                if (this.modelDesigner.currentOperation == this || this.isInExitMode)
                {
                    this.DeformObject(true);
                }
            }
            catch (Exception exception)
            {
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    System.Windows.Forms.MessageBox.Show(exception.Message);
                }
            }
        }

        /// <summary>
        /// Picks the characters to deform, refills the curve lists and shows the first preview. A
        /// main character that no longer exists is dropped. When resuming from exit mode with a
        /// valid main character, the earlier set is kept.
        /// </summary>
        public override void Begin()
        {
			if (this.mainCharacter != null && !this.modelDesigner.AllCharacters.Contains(this.mainCharacter))
			{
				this.mainCharacter = null;
				this.workOnCharacters.Clear();
			}
			// Fresh start: the current character becomes main, and every selected editable mesh
			// joins the work set, with the main character added if it was not selected.
			if (!this.isInExitMode || this.mainCharacter == null)
			{
				this.mainCharacter = this.modelDesigner.characterCurrent;
				if (this.mainCharacter != null)
				{
					foreach (CharacterHolder characterHolder in this.modelDesigner.AllSelectedEditableMeshCharacters)
					{
                            this.workOnCharacters.Add(characterHolder);
					}
					if (!this.workOnCharacters.Contains(this.mainCharacter))
					{
						this.workOnCharacters.Add(this.mainCharacter);
					}
				}
			}
			this.isInExitMode = false;

			// The remembered names are selected again. The axis handler resolves
			// axisCurveCharacter during that step, so DeformObject below can capture.
			this.SetLookupCurveContents(false);

			this.DeformObject(true);

			base.Begin();
        }

        /// <summary>
        /// Saves curve names, drops the guard and removes highlights from the path, axis, hovered
        /// and all unselected curves. The setup is cleared unless the tool is leaving through exit
        /// mode. Afterwards the panel mode depends on whether the current character is a curve.
        /// </summary>
        public override void Exit()
        {
            this.SaveCurveNames();

            this.changingCharacterSelection = false;

			if (this.pathCurveCharacter != null)
			{
                LanlaNor.CurveCharacter.SetCurveHighlightStatus((LanlaNor.CurveCharacter)this.pathCurveCharacter.CharacterObject, 0, false);
			}
			if (this.axisCurveCharacter != null)
			{
                LanlaNor.CurveCharacter.SetCurveHighlightStatus((LanlaNor.CurveCharacter)this.axisCurveCharacter.CharacterObject, 0, false);
			}

			if (this.underCurveCharacter != null)
			{
				LanlaNor.CurveCharacter.SetCurveHighlightStatus((LanlaNor.CurveCharacter)this.underCurveCharacter.CharacterObject, 0, false);
			}
			foreach (CharacterHolder characterHolder in this.modelDesigner.meshSplineCharacters)
			{
                if (!characterHolder.Selected && !characterHolder.isMeshObject)
				{
                    LanlaNor.CurveCharacter.SetCurveHighlightStatus((LanlaNor.CurveCharacter)characterHolder.CharacterObject, 0, false);
				}
			}

			if (!this.isInExitMode)
			{
				this.ClearSetupInfo(false);
			}

            base.Exit();

            if (this.modelDesigner.characterCurrent != null && !this.modelDesigner.characterCurrent.isMeshObject)
			{
				this.modelDesigner.mainForm.vertexModControl.SwitchMode(true);
			}
			else
			{
				this.modelDesigner.mainForm.vertexModControl.SwitchMode(false);
			}

            this.InterruptActivationThread();
		}

		/// <summary>
		/// Public variant that also forgets the saved deform units.
		/// </summary>
		public void ClearSetupInfo()
		{
			this.ClearSetupInfo(true);
		}

		/// <summary>
		/// Unchecks all edit boxes, then restores the mesh and drops the capture while holding the
		/// lock. It empties the combo lists and forgets the curve references. The main and work
		/// characters are selected again before being forgotten. Deform units are cleared only when
		/// asked.
		/// </summary>
		private void ClearSetupInfo(bool clearDeformUnits)
		{
			this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditRadius.Checked = false;
			this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditScale.Checked = false;
			this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditScaleZ.Checked = false;
			this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditMove.Checked = false;
			this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditTwist.Checked = false;
            this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditPath.Checked = false;
            this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditAxis.Checked = false;

            // The lock is the same one the checkbox handler takes.
            lock (this)
            {
                this.Restore();

                this.modified = false;

                this.sections = null;

                this.DisposeComponentInfos();
            }

			this.cmbxAxisCurve.Items.Clear();
			this.cmbxPathCurve.Items.Clear();
			this.cmbxRadiusCurve.Items.Clear();
			this.cmbxScaleCurve.Items.Clear();
            this.cmbxScaleCurveZ.Items.Clear();
            this.cmbxMoveScaleCurve.Items.Clear();
			this.cmbxTwistScaleCurve.Items.Clear();

            this.axisCurveCharacter = null;
			// Sets pathCurveCharacter2 to null through the property.
			this.pathCurveCharacter = null;

			this.underCurveCharacter = null;

            if (this.mainCharacter != null)
			{
				if (this.modelDesigner.characterCurrent != this.mainCharacter)
				{
					this.modelDesigner.CharacterCurrent = this.mainCharacter;
				}
                foreach (CharacterHolder ch in this.workOnCharacters)
                {
					ch.Selected = true;
                }
				this.modelDesigner.changeFlags.selectionChanged = true;

				this.mainCharacter = null;
				this.workOnCharacters.Clear();
			}

            if (clearDeformUnits)
            {
                this.deformUnits.Clear();
            }
        }

        /// <summary>
        /// When the new current character is not one of the chosen curves, the curve lists are
        /// refilled (names saved first), the mesh is restored and the deform runs again, which
        /// captures with the new state. The edit box states are synced in every case, and the tool
        /// ends if the main character is no longer among the designer's characters.
        /// </summary>
        public override void OnCharacterChanged()
        {
			if (!this.changingCharacterSelection)
			{
                if (!this.ModelDesignerCharacterCurrentIsModifyCurve(this.modelDesigner.characterCurrent))
                {
                    this.SetLookupCurveContents(true);
                    this.Restore();
                    this.DeformObject(true);
                }
			}

			this.UpdateCurveEditButtonStates();

			if (!this.modelDesigner.meshSplineCharacters.Contains(this.mainCharacter))
			{
				this.modelDesigner.CurrentOperation = null;
			}

			base.OnCharacterChanged();
        }

        /// <summary>
        /// Captures again after a selection change only when the main mesh is current, no chosen
        /// curve is current, and the real-time selection has finished.
        /// </summary>
        public override void OnSelectionChanged()
        {
            if (!this.changingCharacterSelection)
            {
                if (!this.ModelDesignerCharacterCurrentIsModifyCurve(this.modelDesigner.characterCurrent) && this.mainCharacter == this.modelDesigner.characterCurrent && this.modelDesigner.realTimeSelectionFinished)
                {
                    this.Restore();
                    this.DeformObject(true);
                }
            }

            base.OnSelectionChanged();
        }

        public override void OnSelectionCleared()
        {
            base.OnSelectionCleared();
        }

        public override void BeforeUndoRedo()
        {
            base.BeforeUndoRedo();
        }

        /// <summary>
        /// Decides between a new capture and a new deform. If the axis curve is current, the mesh
        /// is restored first. A changed axis curve leads to restore and a new capture. Otherwise,
        /// any change to the path or a lookup curve runs the deform on the existing capture. Saved
        /// deform units are notified only in that second branch.
        /// </summary>
        public override void OnCurveModified(System.Collections.ArrayList curveCharacters)
        {
            if (this.GetCurveCharacter(this.cmbxAxisCurve) == this.modelDesigner.characterCurrent)
            {
                this.Restore();
            }

            if (curveCharacters != null)
            {
				if (curveCharacters.Contains(this.axisCurveCharacter))
                {
                    this.Restore();
                    this.DeformObject(true);
                }
                else
                {
                    // These are resolved once, before the loop, instead of once per changed curve.
                    CharacterHolder characterPath = this.PathCharacter;
                    CharacterHolder characterRadius = this.LookupRadiusCharacter;
                    CharacterHolder characterScale = this.LookupScaleCharacter;
                    CharacterHolder characterScaleZ = this.LookupScaleZCharacter;
                    CharacterHolder characterMoveScale = this.LookupMoveScaleCharacter;
                    CharacterHolder characterTwistScale = this.LookupTwistScaleCharacter;

                    bool refresh = false;

                    foreach (object characterHolderObj in curveCharacters)
                    {
                        CharacterHolder characterHolder = (CharacterHolder)characterHolderObj;

                        if (characterHolder != null)
                        {
                            if (characterHolder == this.axisCurveCharacter ||
                                characterHolder == characterPath ||
                                characterHolder == characterRadius ||
                                characterHolder == characterScale ||
                                characterHolder == characterScaleZ ||
                                characterHolder == characterMoveScale ||
                                characterHolder == characterTwistScale)
                            {
                                refresh = true;

                                break;
                            }
                        }
                    }

                    if (refresh)
                    {
                        this.DeformObject(true);
                    }

                    foreach (object obj in this.deformUnits)
                    {
                        ((DeformUnit)obj).OnCurveModified(curveCharacters);
                    }
                }
            }

            base.OnCurveModified(curveCharacters);
        }

        /// <summary>
        /// For a current mesh it clears the selection. For a current curve it deselects every point
        /// of its first curve and returns true only if some point was selected.
        /// </summary>
        public override bool ClearHoldingData()
        {
            if (this.modelDesigner.characterCurrent != null)
            {
                if (this.modelDesigner.characterCurrent.isMeshObject)
                {
                    return this.modelDesigner.ClearSelection();
                }
                else
				{
					LanlaNor.Curve curve = (LanlaNor.Curve)((LanlaNor.CurveCharacter)this.modelDesigner.characterCurrent.CharacterObject).curves[0];

                    bool f = false;
                    foreach (LanlaNor.CubicPoint point in curve.points)
                    {
                        if (point.selected)
                        {
                            point.selected = false;
                            f = true;
                        }
                    }
                    if (f)
                    {
                        this.modelDesigner.changeFlags.selectionChanged = true;

                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Enter applies the preview unless the panel's tab control has focus.
        /// </summary>
        public override void OnAppFormKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
			if (e.KeyCode == System.Windows.Forms.Keys.Return || e.KeyCode == System.Windows.Forms.Keys.Return)
			{
				if (!this.TabControlFocused)
				{
					this.cbxApply_Click(null, null);

                    this.modelDesigner.changeFlags.selectionChanged = true;
                }
			}

            base.OnAppFormKeyDown(sender, e);
        }

        public override void OnAppFormKeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            base.OnAppFormKeyUp(sender, e);
        }

        /// <summary>
        /// With A held and a curve highlighted, a left click picks that curve: as path when P is
        /// also held, otherwise as axis. Setting SelectedIndex here does not start the combo
        /// handler's deform, because the viewport has focus, so the deform runs directly. Picking
        /// the curve that is already selected does nothing. The base handler runs only while A is
        /// held.
        /// </summary>
        public override void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (this.modelDesigner.mainForm.Key_A_Down)
            {
                if (e.Button == System.Windows.Forms.MouseButtons.Left)
                {
                    if (this.underCurveCharacter != null)
                    {
                        if (this.modelDesigner.mainForm.Key_P_Down)
                        {
                            for (int i = 0; i < this.cmbxPathCurve.Items.Count; i++)
                            {
                                if ((string)this.cmbxPathCurve.Items[i] == this.underCurveCharacter.name)
                                {
                                    if (this.cmbxPathCurve.SelectedIndex == i)
                                    {
                                    }
                                    else
                                    {
                                        this.cmbxPathCurve.SelectedIndex = i;

                                        this.DeformObject(true);
                                        this.SaveCurveNames();
                                    }
                                    break;
                                }
                            }
                        }
                        else if (this.modelDesigner.mainForm.Key_A_Down)
                        {
                            // Choosing an axis restores first, because the capture depends on it.
                            for (int i = 0; i < this.cmbxAxisCurve.Items.Count; i++)
                            {
                                if ((string)this.cmbxAxisCurve.Items[i] == this.underCurveCharacter.name)
                                {
                                    if (this.cmbxAxisCurve.SelectedIndex == i)
                                    {
                                    }
                                    else
                                    {
                                        this.cmbxAxisCurve.SelectedIndex = i;

                                        this.Restore();
                                        this.DeformObject(true);
                                        this.SaveCurveNames();
                                    }
                                    break;
                                }
                            }
                        }

                    }
                }

                base.OnMouseDown(sender, e);
            }
        }

        /// <summary>
        /// Hover tracking runs only while no button is pressed. The previous highlight is removed,
        /// and while A is held the first visible curve under the cursor, other than the current
        /// character, is highlighted and remembered.
        /// </summary>
        public override void OnMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if ((int)e.Button == 0)
            {
                if (this.underCurveCharacter != null)
                {
					LanlaNor.CurveCharacter.SetCurveHighlightStatus((LanlaNor.CurveCharacter)this.underCurveCharacter.CharacterObject, 0, false);
                }

                this.underCurveCharacter = null;

                if (this.modelDesigner.mainForm.Key_A_Down)
                {
                    foreach (CharacterHolder characterHolder in this.modelDesigner.meshSplineCharacters)
                    {
                        if (!characterHolder.isMeshObject && characterHolder != this.modelDesigner.characterCurrent)
                        {
                            LanlaNor.CurveCharacter pathCharacter = (LanlaNor.CurveCharacter)characterHolder.CharacterObject;
                            float f;
                            if (pathCharacter.curveVisible && LanlaNor.CurveCharacter.FindMouseOverPosition(pathCharacter, 0, new System.Drawing.Point(e.X, e.Y), out f))
                            {
                                this.underCurveCharacter = characterHolder;
								LanlaNor.CurveCharacter.SetCurveHighlightStatus(pathCharacter, 0, true);

                                break;
                            }
                        }
                    }
                }
            }

            base.OnMouseMove(sender, e);
        }

        /// <summary>
        /// Remembers each combo's selected name while the tool is active. A combo with no selection
        /// leaves its remembered name unchanged.
        /// </summary>
        private void SaveCurveNames()
        {
            if (this.active)
            {
                if (this.cmbxAxisCurve.Items.Count > 0 && this.cmbxAxisCurve.SelectedIndex > -1)
                {
                    this.axisCurveNameSave = (string)this.cmbxAxisCurve.Items[this.cmbxAxisCurve.SelectedIndex];
                }
                if (this.cmbxPathCurve.Items.Count > 0 && this.cmbxPathCurve.SelectedIndex > -1)
                {
                    this.pathCurveNameSave = (string)this.cmbxPathCurve.Items[this.cmbxPathCurve.SelectedIndex];
                }
                if (this.cmbxRadiusCurve.Items.Count > 0 && this.cmbxRadiusCurve.SelectedIndex > -1)
                {
                    this.radiusCurveNameSave = (string)this.cmbxRadiusCurve.Items[this.cmbxRadiusCurve.SelectedIndex];
                }
                if (this.cmbxScaleCurve.Items.Count > 0 && this.cmbxScaleCurve.SelectedIndex > -1)
                {
                    this.scaleCurveNameSave = (string)this.cmbxScaleCurve.Items[this.cmbxScaleCurve.SelectedIndex];
                }
                if (this.cmbxScaleCurveZ.Items.Count > 0 && this.cmbxScaleCurveZ.SelectedIndex > -1)
                {
                    this.scaleCurveZNameSave = (string)this.cmbxScaleCurveZ.Items[this.cmbxScaleCurveZ.SelectedIndex];
                }
                if (this.cmbxMoveScaleCurve.Items.Count > 0 && this.cmbxMoveScaleCurve.SelectedIndex > -1)
                {
                    this.moveScaleCurveNameSave = (string)this.cmbxMoveScaleCurve.Items[this.cmbxMoveScaleCurve.SelectedIndex];
                }
                if (this.cmbxTwistScaleCurve.Items.Count > 0 && this.cmbxTwistScaleCurve.SelectedIndex > -1)
                {
                    this.twistScaleCurveNameSave = (string)this.cmbxTwistScaleCurve.Items[this.cmbxTwistScaleCurve.SelectedIndex];
                }
            }
        }

        /// <summary>
        /// Refills all seven combo boxes and selects the remembered names again. Only curves that
        /// are not hidden, have no break points and have at least two points on their first curve
        /// are listed. The axis and path lists take closed curves too, while the five lookup lists
        /// take open curves only. Names are sorted with ArrayList's default comparer.
        /// </summary>
        private void SetLookupCurveContents(bool saveCurveNamesFirst)
        {
            if (saveCurveNamesFirst) this.SaveCurveNames();

            this.cmbxAxisCurve.Text = string.Empty;
            this.cmbxPathCurve.Text = string.Empty;
            this.cmbxRadiusCurve.Text = string.Empty;
            this.cmbxScaleCurve.Text = string.Empty;
            this.cmbxScaleCurveZ.Text = string.Empty;
            this.cmbxMoveScaleCurve.Text = string.Empty;
            this.cmbxTwistScaleCurve.Text = string.Empty;

            this.cmbxAxisCurve.Items.Clear();
			this.cmbxPathCurve.Items.Clear();
            this.cmbxRadiusCurve.Items.Clear();
			this.cmbxScaleCurve.Items.Clear();
            this.cmbxScaleCurveZ.Items.Clear();
            this.cmbxMoveScaleCurve.Items.Clear();
            this.cmbxTwistScaleCurve.Items.Clear();

            System.Collections.ArrayList arAxisNames = new System.Collections.ArrayList();
            System.Collections.ArrayList arPathNames = new System.Collections.ArrayList();
            System.Collections.ArrayList names = new System.Collections.ArrayList();
            foreach (CharacterHolder characterHolder in this.modelDesigner.meshSplineCharacters)
            {
                if (!characterHolder.isMeshObject)
                {
                    if (!characterHolder.HasCurveBreakPoints && !characterHolder.hidden_XXX)
                    {
                        LanlaNor.Curve curve = (LanlaNor.Curve)((LanlaNor.CurveCharacter)characterHolder.CharacterObject).curves[0];

                        if (curve.points.Count > 1)
                        {
                            arAxisNames.Add(characterHolder.name);
                        }
                        if (curve.points.Count > 1)
                        {
                            arPathNames.Add(characterHolder.name);
                        }
                        if (!curve.isEnclosed && curve.points.Count > 1)
                        {
                            names.Add(characterHolder.name);
                        }
                    }
                }
            }

            if (arAxisNames.Count > 0)
            {
                if (arAxisNames.Count > 1)
                {
                    arAxisNames.Sort();
                }
                foreach (string name in arAxisNames)
                {
                    this.cmbxAxisCurve.Items.Add(name);
                }
            }
            if (arPathNames.Count > 0)
            {
                if (arPathNames.Count > 1)
                {
                    arPathNames.Sort();
                }
                foreach (string name in arPathNames)
                {
                    this.cmbxPathCurve.Items.Add(name);
                }
            }

            if (names.Count > 0)
            {
                if (names.Count > 1)
                {
                    names.Sort();
                }
                foreach (string name in names)
                {
                    this.cmbxRadiusCurve.Items.Add(name);
                    this.cmbxScaleCurve.Items.Add(name);
                    this.cmbxScaleCurveZ.Items.Add(name);
                    this.cmbxMoveScaleCurve.Items.Add(name);
                    this.cmbxTwistScaleCurve.Items.Add(name);
                }
            }

            // Setting SelectedIndex raises SelectedIndexChanged. The axis and path handlers
            // resolve their curve references here, while their deform parts wait for focus.
            for (int i = 0; i < this.cmbxAxisCurve.Items.Count; i++)
            {
                if ((string)this.cmbxAxisCurve.Items[i] == this.axisCurveNameSave)
                {
                    this.cmbxAxisCurve.SelectedIndex = i;
                    break;
                }
            }

            for (int i = 0; i < this.cmbxPathCurve.Items.Count; i++)
            {
                if ((string)this.cmbxPathCurve.Items[i] == this.pathCurveNameSave)
                {
                    this.cmbxPathCurve.SelectedIndex = i;
                    break;
                }
            }

            for (int i = 0; i < this.cmbxRadiusCurve.Items.Count; i++)
            {
                if ((string)this.cmbxRadiusCurve.Items[i] == this.radiusCurveNameSave)
                {
                    this.cmbxRadiusCurve.SelectedIndex = i;
                    break;
                }
            }

            for (int i = 0; i < this.cmbxScaleCurve.Items.Count; i++)
            {
                if ((string)this.cmbxScaleCurve.Items[i] == this.scaleCurveNameSave)
                {
                    this.cmbxScaleCurve.SelectedIndex = i;
                    break;
                }
            }

            for (int i = 0; i < this.cmbxScaleCurveZ.Items.Count; i++)
            {
                if ((string)this.cmbxScaleCurveZ.Items[i] == this.scaleCurveZNameSave)
                {
                    this.cmbxScaleCurveZ.SelectedIndex = i;
                    break;
                }
            }

            for (int i = 0; i < this.cmbxMoveScaleCurve.Items.Count; i++)
            {
                if ((string)this.cmbxMoveScaleCurve.Items[i] == this.moveScaleCurveNameSave)
                {
                    this.cmbxMoveScaleCurve.SelectedIndex = i;
                    break;
                }
            }

            for (int i = 0; i < this.cmbxTwistScaleCurve.Items.Count; i++)
            {
                if ((string)this.cmbxTwistScaleCurve.Items[i] == this.twistScaleCurveNameSave)
                {
                    this.cmbxTwistScaleCurve.SelectedIndex = i;
                    break;
                }
            }
        }

        #endregion

        /// <summary>
        /// The path curve, or the axis curve when no path is chosen.
        /// </summary>
        private CharacterHolder PathCharacter
		{
			get
            {
				return this.pathCurveCharacter;
            }
		}
        /// <summary>
        /// Same name lookup as GetCurveCharacter, repeated for each lookup combo.
        /// </summary>
        private CharacterHolder LookupRadiusCharacter
        {
            get
            {
				if (this.cmbxRadiusCurve.SelectedIndex != -1)
				{
					string curveName = (string)this.cmbxRadiusCurve.Items[this.cmbxRadiusCurve.SelectedIndex];

                    foreach (CharacterHolder characterHolder in this.modelDesigner.meshSplineCharacters)
                    {
                        if (!characterHolder.isMeshObject)
                        {
                            if (characterHolder.name == curveName)
                            {
								return characterHolder;
							}
                        }
                    }
				}
				return null;
            }
        }
        private CharacterHolder LookupScaleCharacter
        {
            get
            {
				if (this.cmbxScaleCurve.SelectedIndex != -1)
				{
					string curveName = (string)this.cmbxScaleCurve.Items[this.cmbxScaleCurve.SelectedIndex];

                    foreach (CharacterHolder characterHolder in this.modelDesigner.meshSplineCharacters)
                    {
                        if (!characterHolder.isMeshObject)
                        {
                            if (characterHolder.name == curveName)
                            {
								return characterHolder;
							}
                        }
                    }
				}
				return null;
            }
        }


        private CharacterHolder LookupScaleZCharacter
        {
            get
            {
				if (this.cmbxScaleCurveZ.SelectedIndex != -1)
				{
					string curveName = (string)this.cmbxScaleCurveZ.Items[this.cmbxScaleCurveZ.SelectedIndex];

                    foreach (CharacterHolder characterHolder in this.modelDesigner.meshSplineCharacters)
                    {
                        if (!characterHolder.isMeshObject)
                        {
                            if (characterHolder.name == curveName)
                            {
								return characterHolder;
							}
                        }
                    }
				}
				return null;
            }
        }

        private CharacterHolder LookupMoveScaleCharacter
        {
			get
			{
                if (this.cmbxMoveScaleCurve.SelectedIndex != -1)
                {
                    string curveName = (string)this.cmbxMoveScaleCurve.Items[this.cmbxMoveScaleCurve.SelectedIndex];

                    foreach (CharacterHolder characterHolder in this.modelDesigner.meshSplineCharacters)
                    {
                        if (!characterHolder.isMeshObject)
                        {
                            if (characterHolder.name == curveName)
                            {
                                return characterHolder;
                            }
                        }
                    }
                }
                return null;
            }
        }
        private CharacterHolder LookupTwistScaleCharacter
        {
			get
			{
				if (this.cmbxTwistScaleCurve.SelectedIndex != -1)
				{
					string curveName = (string)this.cmbxTwistScaleCurve.Items[this.cmbxTwistScaleCurve.SelectedIndex];

                    foreach (CharacterHolder characterHolder in this.modelDesigner.meshSplineCharacters)
                    {
                        if (!characterHolder.isMeshObject)
                        {
                            if (characterHolder.name == curveName)
                            {
								return characterHolder;
							}
                        }
                    }
				}
				return null;
			}
        }

        public override void RenderTwo()
        {
            base.RenderTwo();
        }

        /// <summary>
        /// Builds a capture if there is none and both a mesh main character and an axis exist.
        /// Then, if there is a path (or the axis as fallback), it deforms and refreshes every
        /// affected component and character. modified is reset first and set only when the deform
        /// runs; RestoreCharactersToOriginal checks it before writing back.
        /// </summary>
        private void DeformObject(bool temporary)
        {
            if (this.changingCharacterSelection) return;

            if (this.sections == null)
            {
                if (this.mainCharacter != null && this.mainCharacter.isMeshObject && this.axisCurveCharacter != null)
                {
                    this.CreateModifySection(this.workOnCharacters, (LanlaNor.CurveCharacter)this.axisCurveCharacter.CharacterObject);
                }
            }

            this.modified = false;

            if (this.sections != null)
            {
                if (this.pathCurveCharacter != null)
                {
                    this.modified = true;

                    this.DoDeform();

                    foreach (CharacterHolder characterHolder in this.workOnCharacters)
                    {
                        characterHolder.changeFlags.transformed = true;
                    }

                    // Same per-component steps as DeformUnit.DoDeform, applied to the full
                    // vertices2 lists.
                    foreach (VertexPathModifyOp_Taper.ComponentInfo cpInfo in this.componentInfos)
                    {
                        if (this.modelDesigner.IsSymmetryFlagOn && cpInfo.component.symmetryAxis > -1)
                        {
                            // The side with more moved vertices is mirrored first; on a tie the
                            // positive side goes first.
                            if (cpInfo.vertsN.Count > cpInfo.vertsP.Count)
                            {
                                foreach (Vertex vertex in cpInfo.vertsN)
                                {
                                    Util.UpdateSymmetricalVertexPosition(vertex, vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX);
                                }
                                foreach (Vertex vertex in cpInfo.vertsP)
                                {
                                    Util.UpdateSymmetricalVertexPosition(vertex, vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX);
                                }
                            }
                            else
                            {
                                foreach (Vertex vertex in cpInfo.vertsP)
                                {
                                    Util.UpdateSymmetricalVertexPosition(vertex, vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX);
                                }
                                foreach (Vertex vertex in cpInfo.vertsN)
                                {
                                    Util.UpdateSymmetricalVertexPosition(vertex, vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX);
                                }
                            }
                        }

                        if (cpInfo.component.subdivisionComponent != null)
                        {
                            Component.UpdateSubdivisionComponentAfterBaseComponentTransformed(cpInfo.component, cpInfo.vertices2, this.modelDesigner.IsSymmetryFlagOn);
                        }
                        else
                        {
                            cpInfo.component.changeFlags.transformed = true;

                            cpInfo.component.UpdateMeshVerticesPositions(cpInfo.vertices2);
                            cpInfo.component.UpdateNormals(cpInfo.vertices2);

                            ((MeshContainerDerived)cpInfo.component.frame.MeshContainer).UpdateOnDesignMode(cpInfo.component.frame, false);
                        }

                        if (cpInfo.component.normalsModifiedBeforeOperation)
                        {
                            foreach (Vertex vertex in cpInfo.vertices2)
                            {
                                if (vertex.vertexSmoothGroupInfoRecord != null)
                                {
                                    BaseVertex.SetSurroundingVerticesNormalModifyFlags(vertex);
                                }
                            }
                            BaseComponent.ApplyVertexSmoothGroupInfoRecord(cpInfo.component, false);
                        }
                    }

                    foreach (CharacterHolder characterHolder in this.workOnCharacters)
                    {
                        characterHolder.ComputeProfileData();
                    }

                    this.modelDesigner.graphicWindow.UpdateAllViews();
                }
            }
        }

        /// <summary>
        /// Runs DoDeform_Static with the current curves and panel values under a wait cursor. A
        /// false result, which means a zero start direction, drops the sections, so the next
        /// DeformObject captures again.
        /// </summary>
        private void DoDeform()
        {
            System.Windows.Forms.Cursor oldCursor = this.modelDesigner.mainForm.Cursor;
            this.modelDesigner.mainForm.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            if (!VertexPathModifyOp_Taper.DoDeform_Static(
                pathCurveCharacter,
                LookupRadiusCharacter,
                LookupScaleCharacter,
                LookupScaleZCharacter,
                LookupMoveScaleCharacter,
                LookupTwistScaleCharacter,
                this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxReverse.Checked,
                this.numSections,
                this.percentage,
                UsingSplineTangentSpaceMatrix,
                alignToX,
                alignToY,
                alignToZ,
                AutoAlignStartPos,
                AutoOrient,
                numTwist,
                ScaleLockedY,
                ScaleLockedZ,
                ScaleY_YZPlane,
                ScaleZ_YZPlane,
                this.sections))
            {
                this.sections = null;
            }
            this.modelDesigner.mainForm.Cursor = oldCursor;
        }

        /// <summary>
        /// Captures along the axis under a wait cursor, then records smooth-group state and restore
        /// data for each captured component. This must happen before any deform moves vertices,
        /// because CreateRestoreInfo records the current positions.
        /// </summary>
        private void CreateModifySection(
            System.Collections.ArrayList characters,
			LanlaNor.CurveCharacter axisCurve)
		{
            System.Windows.Forms.Cursor oldCursor = this.modelDesigner.mainForm.Cursor;
            this.modelDesigner.mainForm.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            VertexPathModifyOp_Taper.CreateModifySection_Static(
                characters,
                axisCurve,
                this.numSections,
                ref this.sections,
                ref this.componentInfos);
            if (this.componentInfos != null)
            {
                foreach (ComponentInfo componentInfo in this.componentInfos)
                {
                    BaseComponent.RecordVertexSmoothGroupInfoRecord(componentInfo.component);
                    componentInfo.CreateRestoreInfo();
                }
            }
            this.modelDesigner.mainForm.Cursor = oldCursor;
        }

        /// <summary>
        /// Walks the path curve once per slice, builds a frame at each sample and moves the slice's
        /// vertices there. Returns true when the path has fewer than two points, in which case
        /// nothing moves, or after deforming. Returns false only when the start direction is zero.
        /// sections must be non-empty, with section 0's matrix set.
        /// </summary>
        private static bool DoDeform_Static(
            CharacterHolder pathCurveCharacter,
            CharacterHolder LookupRadiusCharacter,
            CharacterHolder LookupScaleCharacter,
            CharacterHolder LookupScaleZCharacter,
            CharacterHolder LookupMoveScaleCharacter,
            CharacterHolder LookupTwistScaleCharacter,
            bool reverse,
            int numSections,
            float percentage,
            bool UsingSplineTangentSpaceMatrix,
            bool alignToX,
            bool alignToY,
            bool alignToZ,
            bool AutoAlignStartPos,
            bool AutoOrient,
            float numTwist,
            bool ScaleLockedY,
            bool ScaleLockedZ,
            bool ScaleY_YZPlane,
            bool ScaleZ_YZPlane,
            Section[] sections)
        {
            // Samples equal slices plus one, so 10000 slices ask for 10001 samples.
            int numDividPoints = numSections + 1;
            LanlaNor.CurveCharacter pathCurve = (LanlaNor.CurveCharacter)pathCurveCharacter.CharacterObject;
            LanlaNor.Curve curve = (LanlaNor.Curve)pathCurve.curves[0];
            if (curve.points.Count < 2) return true;

            LanlaNor.CurveCharacter radiusCurve = null;
            // Lookup curves with fewer than two points are treated as absent.
            if (LookupRadiusCharacter != null)
            {
                radiusCurve = (LanlaNor.CurveCharacter)LookupRadiusCharacter.CharacterObject;
                if (((LanlaNor.Curve)radiusCurve.curves[0]).points.Count < 2) radiusCurve = null;
            }
            LanlaNor.CurveCharacter scaleCurve = null;
            if (LookupScaleCharacter != null)
            {
                scaleCurve = (LanlaNor.CurveCharacter)LookupScaleCharacter.CharacterObject;
                if (((LanlaNor.Curve)scaleCurve.curves[0]).points.Count < 2) scaleCurve = null;
            }
            LanlaNor.CurveCharacter scaleCurveZ = null;
            if (LookupScaleZCharacter != null)
            {
                scaleCurveZ = (LanlaNor.CurveCharacter)LookupScaleZCharacter.CharacterObject;
                if (((LanlaNor.Curve)scaleCurveZ.curves[0]).points.Count < 2) scaleCurveZ = null;
            }
            // The two scale curves fall back to each other, so choosing either one fills both.
            if (scaleCurve == null) scaleCurve = scaleCurveZ;
            if (scaleCurveZ == null) scaleCurveZ = scaleCurve;
            LanlaNor.CurveCharacter moveScaleCurve = null;
            if (LookupMoveScaleCharacter != null)
            {
                moveScaleCurve = (LanlaNor.CurveCharacter)LookupMoveScaleCharacter.CharacterObject;
                if (((LanlaNor.Curve)moveScaleCurve.curves[0]).points.Count < 2) moveScaleCurve = null;
            }
            LanlaNor.CurveCharacter twistScaleCurve = null;
            if (LookupTwistScaleCharacter != null)
            {
                twistScaleCurve = (LanlaNor.CurveCharacter)LookupTwistScaleCharacter.CharacterObject;
                if (((LanlaNor.Curve)twistScaleCurve.curves[0]).points.Count < 2) twistScaleCurve = null;
            }

            System.Collections.ArrayList arPoints;
            System.Collections.ArrayList arDirections;
            System.Collections.ArrayList arTangentsDT;
            System.Collections.ArrayList arOthers;
            System.Collections.ArrayList arRefMatrices;
            Vector3[] points;
            float[] positionsInCurve;
            // Samples the path into positions, directions, tangents, parameter positions and
            // reference frames. The move-scale curve is passed into this sampling.
            CurveLatheOp.GetCurveDividPoints(1f, true, true, pathCurve, curve, numDividPoints, false, moveScaleCurve, false, out points, out positionsInCurve, out arPoints, out arDirections, out arTangentsDT, out arOthers, out arRefMatrices);

            StackPoint[] sp = new StackPoint[points.Length];
            for (int i = 0; i < sp.Length; i++)
            {
                sp[i] = new StackPoint();
                sp[i].vPos = points[i];
                sp[i].vDir = (Vector3)arDirections[i];
                sp[i].vTangentDT = (Vector3)arTangentsDT[i];
                sp[i].posInCurve = positionsInCurve[i];
                // Reference frames are kept only when tangent-space matrices are requested.
                // Otherwise refMat stays null and the frame is only carried along the path.
                if (UsingSplineTangentSpaceMatrix)
                {
                    sp[i].refMat = (ReferenceMatrix)arRefMatrices[i];
                }
            }
            points = null;
            positionsInCurve = null;
            arDirections.Clear();

            Vector3 startDir = sp[0].vDir;
            startDir.Normalize();
            // A unit direction is expected. If normalizing left it far from length 1, or the curve
            // is a line list, the chord from sample 0 to sample 1 is used instead. Example: a zero
            // direction has length 0, which is 1 away from 1 and more than 0.1.
            if (Math.Abs(1f - startDir.Length()) > 0.1f || pathCurve.lineList)
            {
                startDir = sp[1].vPos - sp[0].vPos;
            }

            Vector3 sideDir;
            // Crosses the start direction with the world axis it is least aligned with, which
            // keeps the cross product far from zero. Example: startDir (0.9, 0.1, 0.4) has the
            // smallest |Y|, so world Y is used.
            if (Math.Abs(startDir.X) <= Math.Abs(startDir.Y) && Math.Abs(startDir.X) <= Math.Abs(startDir.Z))
            {
                sideDir = Vector3.Cross(startDir, new Vector3(1, 0, 0));
            }
            else if (Math.Abs(startDir.Y) <= Math.Abs(startDir.X) && Math.Abs(startDir.Y) <= Math.Abs(startDir.Z))
            {
                sideDir = Vector3.Cross(startDir, new Vector3(0, 1, 0));
            }
            else
            {
                sideDir = Vector3.Cross(startDir, new Vector3(0, 0, 1));
            }

            // Start frame: rows 1 to 3 hold the X (along the path), Y (side) and Z axes, and row 4
            // holds the first sample's position, as SlimDX row-vector matrices expect.
            Matrix startMatrix = Matrix.Translation(sp[0].vPos);
            Vector3 axisX = My3DUtil.NormalizeVector3(startDir);
            Vector3 axisY = My3DUtil.NormalizeVector3(sideDir);
            Vector3 axisZ = Vector3.Cross(axisX, axisY);
            // A zero start direction gives no usable frame, and false tells DoDeform to drop the
            // capture.
            if (axisX == Vector3.Zero) return false;

            startMatrix.M11 = axisX.X;
            startMatrix.M12 = axisX.Y;
            startMatrix.M13 = axisX.Z;
            startMatrix.M21 = axisY.X;
            startMatrix.M22 = axisY.Y;
            startMatrix.M23 = axisY.Z;
            startMatrix.M31 = axisZ.X;
            startMatrix.M32 = axisZ.Y;
            startMatrix.M33 = axisZ.Z;

            // Section 0's frame is turned so its X axis matches the path's start X. The turn axis
            // is carried into the frame's local space and the rotation is put in front. For
            // parallel axes the cross product is zero; a half turn about world Y, expressed in
            // local space, is used only when they point opposite ways.
            Matrix sectionMatrix = sections[0].matrix.matrix;
            Vector3 sectionAxisX = new Vector3(sectionMatrix.M11, sectionMatrix.M12, sectionMatrix.M13);
            Vector3 rotationAxis = My3DUtil.NormalizeVector3(Vector3.Cross(sectionAxisX, axisX));
            float rotationAngle = 0f;
            if (rotationAxis == Vector3.Zero)
            {
                rotationAxis = new Vector3(0, 1, 0);
                if (Vector3.Dot(sectionAxisX, axisX) < 0f)
                {
                    rotationAngle = (float)Math.PI;
                }
            }
            else
            {
                rotationAngle = My3DUtil.GetAngleBetweenTwoVectors(sectionAxisX, axisX, rotationAxis);
            }
            rotationAxis = Vector3.TransformNormal(rotationAxis, Matrix.Invert(sectionMatrix));
            sectionMatrix = Matrix.RotationAxis(rotationAxis, rotationAngle) * sectionMatrix;

            // offsetMatrix maps the path-start frame back onto section 0's frame. At the first
            // sample the path frame is close to startMatrix, so offsetMatrix·frame is close to
            // sectionMatrix and the first slice stays near where it was captured.
            Matrix offsetMatrix = sectionMatrix * Matrix.Invert(startMatrix);
            // With AutoAlignStartPos, section 0's position is replaced by the path start before
            // the offset is built, so the offset has no translation and the mesh start moves onto
            // the path start. The radial move below then finds a zero sideways offset and does
            // nothing.
            if (AutoAlignStartPos)
            {
                Matrix alignedMatrix = sectionMatrix;
                alignedMatrix.M41 = startMatrix.M41;
                alignedMatrix.M42 = startMatrix.M42;
                alignedMatrix.M43 = startMatrix.M43;
                offsetMatrix = alignedMatrix * Matrix.Invert(startMatrix);
            }

            bool scaleLockedY = ScaleLockedY;
            bool scaleLockedZ = ScaleLockedZ;
            System.Collections.ArrayList arStartPositions = new System.Collections.ArrayList();

            // Two passes over the same samples: pass 0 only collects the world position of each
            // slice origin, and pass 1 moves the vertices.
            for (int pass = 0; pass < 2; pass++)
            {
                Matrix orientMatrix = Matrix.Identity;
                if (pass == 1)
                {
                    // AutoOrient uses the first two origins from pass 0. Their difference, in the
                    // start frame's local space, becomes the target for local X, and orientMatrix
                    // turns X onto it. At least two origins must have been collected.
                    if (AutoOrient)
                    {
                        Vector3 orientDir = (Vector3)arStartPositions[1] - (Vector3)arStartPositions[0];
                        orientDir = Vector3.TransformNormal(orientDir, Matrix.Invert(startMatrix));
                        orientDir = My3DUtil.NormalizeVector3(orientDir);
                        if (orientDir != Vector3.Zero)
                        {
                            Vector3 orientAxis = My3DUtil.NormalizeVector3(Vector3.Cross(new Vector3(1, 0, 0), orientDir));
                            if (orientAxis != Vector3.Zero)
                            {
                                float orientAngle = My3DUtil.GetAngleBetweenTwoVectors(new Vector3(1, 0, 0), orientDir);
                                orientMatrix = Matrix.RotationAxis(orientAxis, orientAngle);
                            }
                        }
                    }
                }

                // Each pass restarts the moving frame from startMatrix with no reference offset
                // and zero twist, so both passes build the same frames.
                Matrix previousMatrix = startMatrix;
                ReferenceMatrix refOffsetMatrix = null;
                ReferenceVector3 refLastY = null;
                float twistAngle = 0f;

                // Runs over samples 0 to count minus 2, one per slice, so sections must have at
                // least that many entries.
                for (int index = 0; index < sp.Length - 1; index++)
                {
                    StackPoint point = sp[index];
                    // The previous frame is copied and moved to this sample. Its axes are then
                    // turned by the smallest rotation toward this sample's direction, so the frame
                    // does not spin around the path.
                    Matrix matrix = previousMatrix;
                    matrix.M41 = point.vPos.X;
                    matrix.M42 = point.vPos.Y;
                    matrix.M43 = point.vPos.Z;

                    Vector3 dir = My3DUtil.NormalizeVector3(sp[index].vDir);
                    dir.Normalize();
                    // Fallback directions for a zero tangent or a line-list curve: the forward
                    // chord at an open start, the backward chord at an open end, the sum of the
                    // unit incoming and outgoing chords at inner points of a line list, and
                    // otherwise the chord to the next sample, wrapping for closed curves.
                    if (dir == Vector3.Zero || pathCurve.lineList)
                    {
                        if (pathCurve.lineList)
                        {
                            if (index == 0 && !curve.isEnclosed)
                            {
                                dir = sp[1].vPos - sp[0].vPos;
                            }
                            else if (index == sp.Length - 1 && !curve.isEnclosed)
                            {
                                dir = sp[sp.Length - 1].vPos - sp[sp.Length - 2].vPos;
                            }
                            else
                            {
                                StackPoint prevPoint = sp[(sp.Length + index - 1) % sp.Length];
                                StackPoint nextPoint = sp[(index + 1) % sp.Length];
                                Vector3 dirIn = point.vPos - prevPoint.vPos;
                                Vector3 dirOut = nextPoint.vPos - point.vPos;
                                dirIn.Normalize();
                                dirOut.Normalize();
                                dir = dirIn + dirOut;
                            }
                        }
                        else if (curve.isEnclosed || index < sp.Length - 1)
                        {
                            dir = sp[(index + 1) % sp.Length].vPos - point.vPos;
                        }
                        else
                        {
                            StackPoint prevPoint = sp[index - 1];
                            dir = point.vPos - prevPoint.vPos;
                        }
                        dir = My3DUtil.NormalizeVector3(dir);
                    }

                    if (dir != Vector3.Zero)
                    {
                        Vector3 currentX = new Vector3(previousMatrix.M11, previousMatrix.M12, previousMatrix.M13);
                        float angle = My3DUtil.GetAngleBetweenTwoVectors(currentX, dir);
                        Vector3 axis;
                        // Near a half turn the cross product of X and dir is unreliable, so the
                        // turn axis is taken perpendicular to X and to the step moved since the
                        // previous frame.
                        if (Vector3.Dot(dir, currentX) < 0f && Math.Abs(angle - (float)Math.PI) < My3DUtil.snapRangeAngleRadian)
                        {
                            Vector3 move = new Vector3(matrix.M41 - previousMatrix.M41, matrix.M42 - previousMatrix.M42, matrix.M43 - previousMatrix.M43);
                            axis = My3DUtil.NormalizeVector3(Vector3.Cross(currentX, move));
                        }
                        else
                        {
                            axis = My3DUtil.NormalizeVector3(Vector3.Cross(currentX, dir));
                        }
                        if (axis != Vector3.Zero)
                        {
                            // The world axis is converted into the frame's local space and the
                            // rotation placed in front, so the turn happens about the frame's own
                            // origin.
                            axis = Vector3.TransformNormal(axis, Matrix.Invert(matrix));
                            matrix = Matrix.RotationAxis(axis, angle) * matrix;
                        }
                    }

                    // At the first sample, the offset between the built frame and the curve's
                    // reference frame is stored. Later samples use offset·reference, so the frame
                    // follows the curve's own tangent-space orientation.
                    if (index == 0)
                    {
                        if (point.refMat != null)
                        {
                            refLastY = new ReferenceVector3(new Vector3(point.refMat.matrix.M21, point.refMat.matrix.M22, point.refMat.matrix.M23));
                            refOffsetMatrix = new ReferenceMatrix(matrix * Matrix.Invert(point.refMat.matrix));
                        }
                    }
                    else if (refOffsetMatrix != null && point.refMat != null)
                    {
                        // If the reference Y flips against the previous one, its Y and Z rows are
                        // negated in place. Negating two rows together keeps the frame
                        // right-handed.
                        if (refLastY != null && Vector3.Dot(refLastY.v, new Vector3(point.refMat.matrix.M21, point.refMat.matrix.M22, point.refMat.matrix.M23)) < 0f)
                        {
                            point.refMat.matrix.M21 = -point.refMat.matrix.M21;
                            point.refMat.matrix.M22 = -point.refMat.matrix.M22;
                            point.refMat.matrix.M23 = -point.refMat.matrix.M23;
                            point.refMat.matrix.M31 = -point.refMat.matrix.M31;
                            point.refMat.matrix.M32 = -point.refMat.matrix.M32;
                            point.refMat.matrix.M33 = -point.refMat.matrix.M33;
                        }
                        refLastY = new ReferenceVector3(new Vector3(point.refMat.matrix.M21, point.refMat.matrix.M22, point.refMat.matrix.M23));
                        Matrix refMatrix = refOffsetMatrix.matrix * point.refMat.matrix;
                        Vector3 refZ = new Vector3(refMatrix.M31, refMatrix.M32, refMatrix.M33);
                        Vector3 matrixZ = new Vector3(matrix.M31, matrix.M32, matrix.M33);
                        // The result is also flipped when its Z opposes the carried frame's Z,
                        // again by negating Y and Z together.
                        if (Vector3.Dot(refZ, matrixZ) < 0f)
                        {
                            refMatrix.M21 = -refMatrix.M21;
                            refMatrix.M22 = -refMatrix.M22;
                            refMatrix.M23 = -refMatrix.M23;
                            refMatrix.M31 = -refMatrix.M31;
                            refMatrix.M32 = -refMatrix.M32;
                            refMatrix.M33 = -refMatrix.M33;
                        }
                        matrix = refMatrix;
                    }
                    previousMatrix = matrix;

                    // Twist adds up slice by slice. Slice 0 adds nothing, and each later slice
                    // adds twistScale/(N-2) of numTwist full turns, where N is the sample count.
                    // With no scale curve the last slice ends at exactly numTwist turns, so
                    // numTwist 2 gives 4π.
                    float twistScale = 1f;
                    if (twistScaleCurve != null)
                    {
                        // t runs from 0 at slice 0 to 1 at the last slice. With only two samples
                        // the division gives NaN, and the default is kept.
                        float t = (float)index / (float)(sp.Length - 2);
                        if (!float.IsInfinity(t) && !float.IsNaN(t))
                        {
                            twistScale = CurveLatheOp.GetScaleOffsetFromCurve(twistScaleCurve, t);
                        }
                    }
                    float twistStep = 1f / (sp.Length - 2);
                    if (index == 0)
                    {
                        twistStep = 0f;
                    }
                    float twist = twistAngle + twistScale * twistStep * numTwist * 2f * (float)Math.PI;
                    Matrix twistMatrix = Matrix.RotationX(twist);
                    twistAngle = twist;

                    Matrix scaleMatrix = Matrix.Identity;
                    // Empty slices keep the identity scale, since they hold no vertices.
                    if (!sections[index].isEmpty)
                    {
                        float t = (float)index / (float)(sp.Length - 2);
                        if (!float.IsInfinity(t) && !float.IsNaN(t))
                        {
                            float startScale = 1f;
                            float endScale = percentage;
                            if (reverse)
                            {
                                startScale = percentage;
                                endScale = 1f;
                            }
                            // Linear taper from startScale to endScale. Example: percentage 0.5 at
                            // t = 0.5 gives 0.5·1 + 0.5·0.5 = 0.75. Reverse swaps the ends, so the
                            // start is the narrow end. Only local Y and Z, the cross-section, are
                            // scaled, and each stays 1 when locked.
                            float scale = (1f - t) * startScale + t * endScale;
                            scaleMatrix = Matrix.Scaling(1f, scaleLockedY ? 1f : scale, scaleLockedZ ? 1f : scale);
                        }
                    }

                    Matrix moveMatrix = Matrix.Identity;
                    if (radiusCurve != null)
                    {
                        // The radial direction is the sideways part of offsetMatrix's translation,
                        // that is, how far the captured mesh sits off the path start across the
                        // path. Offsets shorter than ten snap ranges count as zero and give no
                        // move.
                        Vector3 offsetDir = new Vector3(0f, offsetMatrix.M42, offsetMatrix.M43);
                        if (offsetDir.Length() < 10f * My3DUtil.VolumeScaleSnapRange)
                        {
                            offsetDir = Vector3.Zero;
                        }
                        offsetDir = My3DUtil.NormalizeVector3(offsetDir);
                        if (offsetDir != Vector3.Zero)
                        {
                            float t = (float)index / (float)(sp.Length - 2);
                            if (!float.IsInfinity(t) && !float.IsNaN(t))
                            {
                                // The radius curve value at t, scaled by the path's total length,
                                // is applied along that direction. The vector is brought into
                                // offsetMatrix's local space because moveMatrix is applied before
                                // offsetMatrix.
                                moveMatrix = Matrix.Translation(Vector3.TransformNormal(CurveLatheOp.GetXOffsetFromCurve(radiusCurve, t, curve.TotalLength) * offsetDir, Matrix.Invert(offsetMatrix)));
                            }
                        }
                    }

                    // Applied to a slice-local point in this order: taper scale, orientation,
                    // radial move, offset to the path-start frame, then twist about the local X
                    // axis.
                    Matrix mediaMatrix = scaleMatrix * orientMatrix * moveMatrix * offsetMatrix * twistMatrix;

                    if (pass == 0)
                    {
                        // The slice origin (local zero) in world space under this sample's full
                        // transform.
                        arStartPositions.Add(Vector3.TransformCoordinate(Vector3.Zero, mediaMatrix * matrix));
                    }
                    else
                    {
                        // Pass 1 hands the path frame and the slice-local transform to the
                        // section, which also applies alignment and the weight blend.
                        sections[index].Transform(matrix, Matrix.Identity * mediaMatrix, alignToX, alignToY, alignToZ);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Captures the mesh along an axis curve. It builds an axis frame at the curve start, cuts
        /// numSections equal slices along it (curved axes also get curve-following frames per
        /// slice), assigns every weighted vertex of enabled components to one slice with its offset
        /// in that slice's frame, and fills sections and componentInfos. The outputs keep their
        /// passed-in values when a precondition fails: no characters, fewer than two curve points,
        /// a zero axis direction, no weighted vertex, or a non-finite slice length.
        /// </summary>
        private static void CreateModifySection_Static(
            System.Collections.ArrayList characters,
            LanlaNor.CurveCharacter axisCurve,
            int numSections,
            ref Section[] sections,
            ref System.Collections.ArrayList componentInfos)
        {
            Vector3 startPos = new Vector3();
            Vector3 endPos = new Vector3();
            if (characters.Count > 0 && axisCurve != null)
            {
                // Curve point matrix info is prepared before the curve is read.
                axisCurve.CreateCurvePointMatrixInfos(0);
                LanlaNor.Curve curve = (LanlaNor.Curve)axisCurve.curves[0];
                if (curve.points.Count > 1)
                {
                    bool isStraightLine = false;
                    // A two-point open curve with zero outgoing and incoming tangents is a
                    // straight segment. Its slices are then assigned by distance along the axis
                    // instead of by the nearest curve frame.
                    if (curve.points.Count == 2 && !curve.isEnclosed)
                    {
                        LanlaNor.CubicPoint firstPoint = (LanlaNor.CubicPoint)curve.points[0];
                        LanlaNor.CubicPoint secondPoint = (LanlaNor.CubicPoint)curve.points[1];
                        if (firstPoint.outTangent == Vector3.Zero && secondPoint.inTangent == Vector3.Zero)
                        {
                            isStraightLine = true;
                        }
                    }

                    // axisVector is the chord between the two positions from GetPointInfo. For
                    // curved axes its length is replaced by the curve's total length, and the
                    // chord direction is kept.
                    axisCurve.GetPointInfo(0, 0, out startPos);
                    axisCurve.GetPointInfo(0, 1, out endPos);
                    Vector3 axisVector = endPos - startPos;
                    Vector3 axisDir = axisVector;
                    axisDir = My3DUtil.NormalizeVector3(axisDir);
                    if (axisDir != Vector3.Zero)
                    {
                        if (!isStraightLine)
                        {
                            axisVector = curve.TotalLength * axisDir;
                        }
                        // The X axis is expressed in the present view's definition space before
                        // the frame is built and then mapped back, so the frame's Y and Z follow
                        // that space. The origin is the start position.
                        axisDir = Vector3.TransformNormal(axisDir, Matrix.Invert(AbstractGraphicWindow.PresentTarget.DirectionalViewDefinitionMatrix));
                        Matrix axisMatrix = My3DUtil.BuildMatrixFromXAxis(axisDir);
                        axisMatrix *= AbstractGraphicWindow.PresentTarget.DirectionalViewDefinitionMatrix;
                        axisMatrix.M41 = startPos.X;
                        axisMatrix.M42 = startPos.Y;
                        axisMatrix.M43 = startPos.Z;

                        float minX = float.MaxValue;
                        float maxX = float.MinValue;
                        // This only checks that at least one vertex has a non-zero weight.
                        // Subdivided components are read through their base mesh.
                        bool hasVertex = false;
                        foreach (CharacterHolder characterHolder in characters)
                        {
                            foreach (Component cp in characterHolder.components)
                            {
                                if (!cp.Disabled)
                                {
                                    Component component = cp;
                                    if (component.Subdivided)
                                    {
                                        component = (Component)component.baseMeshComponent;
                                    }
                                    Matrix toAxis = component.frame.CombinedTransformationMatrix * Matrix.Invert(axisMatrix);
                                    foreach (Vertex vertex in component.ar_Vertexs)
                                    {
                                        if (GetVertexWeight(vertex) != 0f)
                                        {
                                            Vector3 pos = Vector3.TransformCoordinate(vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX, toAxis);
                                            if (minX > pos.X) minX = pos.X;
                                            if (maxX < pos.X) maxX = pos.X;
                                            hasVertex = true;
                                        }
                                    }
                                }
                            }
                        }

                        if (hasVertex)
                        {
                            // Slice length is axis length divided by slice count, for example 5 /
                            // 10000 = 0.0005. An infinite or NaN result stops the capture.
                            float sectionLength = axisVector.Length() / numSections;
                            if (!float.IsInfinity(sectionLength) && !float.IsNaN(sectionLength))
                            {
                                sections = new Section[numSections];
                                componentInfos = new System.Collections.ArrayList();
                                axisCurve.CreateCurvePointMatrixInfos(0);
                                for (int i = 0; i < sections.Length; i++)
                                {
                                    // Slice i sits i slice lengths along the axis frame's X.
                                    Matrix matrix = Matrix.Translation(new Vector3(i * sectionLength, 0f, 0f)) * axisMatrix;
                                    sections[i] = new Section(matrix);
                                }

                                // For a curved axis, the curve is sampled and a frame is carried
                                // along it the same way DoDeform_Static does. Each slice therefore
                                // gets the frame the deform later meets at the same sample.
                                if (!isStraightLine)
                                {
                                    int numDividPoints = numSections + 1;
                                    System.Collections.ArrayList arPoints;
                                    System.Collections.ArrayList arDirections;
                                    System.Collections.ArrayList arTangentsDT;
                                    System.Collections.ArrayList arOthers;
                                    System.Collections.ArrayList arRefMatrices;
                                    Vector3[] points;
                                    float[] positionsInCurve;
                                    CurveLatheOp.GetCurveDividPoints(1f, true, true, axisCurve, curve, numDividPoints, false, (LanlaNor.CurveCharacter)null, false, out points, out positionsInCurve, out arPoints, out arDirections, out arTangentsDT, out arOthers, out arRefMatrices);

                                    StackPoint[] sp = new StackPoint[points.Length];
                                    for (int i = 0; i < sp.Length; i++)
                                    {
                                        sp[i] = new StackPoint();
                                        sp[i].vPos = points[i];
                                        sp[i].vDir = (Vector3)arDirections[i];
                                        sp[i].vTangentDT = (Vector3)arTangentsDT[i];
                                        sp[i].posInCurve = positionsInCurve[i];
                                        // refMat is taken unconditionally here, unlike
                                        // DoDeform_Static, where it depends on the setting.
                                        sp[i].refMat = (ReferenceMatrix)arRefMatrices[i];
                                    }
                                    points = null;
                                    positionsInCurve = null;
                                    arDirections.Clear();

                                    Matrix previousMatrix = axisMatrix;
                                    ReferenceMatrix refOffsetMatrix = null;
                                    ReferenceVector3 refLastY = null;

                                    for (int index = 0; index < sp.Length - 1; index++)
                                    {
                                        StackPoint point = sp[index];
                                        Matrix matrix = previousMatrix;
                                        matrix.M41 = point.vPos.X;
                                        matrix.M42 = point.vPos.Y;
                                        matrix.M43 = point.vPos.Z;

                                        Vector3 dir = My3DUtil.NormalizeVector3(sp[index].vDir);
                                        dir.Normalize();
                                        if (dir == Vector3.Zero || axisCurve.lineList)
                                        {
                                            if (axisCurve.lineList)
                                            {
                                                if (index == 0 && !curve.isEnclosed)
                                                {
                                                    dir = sp[1].vPos - sp[0].vPos;
                                                }
                                                else if (index == sp.Length - 1 && !curve.isEnclosed)
                                                {
                                                    dir = sp[sp.Length - 1].vPos - sp[sp.Length - 2].vPos;
                                                }
                                                else
                                                {
                                                    StackPoint prevPoint = sp[(sp.Length + index - 1) % sp.Length];
                                                    StackPoint nextPoint = sp[(index + 1) % sp.Length];
                                                    Vector3 dirIn = point.vPos - prevPoint.vPos;
                                                    Vector3 dirOut = nextPoint.vPos - point.vPos;
                                                    dirIn.Normalize();
                                                    dirOut.Normalize();
                                                    dir = dirIn + dirOut;
                                                }
                                            }
                                            else if (curve.isEnclosed || index < sp.Length - 1)
                                            {
                                                dir = sp[(index + 1) % sp.Length].vPos - point.vPos;
                                            }
                                            else
                                            {
                                                StackPoint prevPoint = sp[index - 1];
                                                dir = point.vPos - prevPoint.vPos;
                                            }
                                            dir = My3DUtil.NormalizeVector3(dir);
                                        }

                                        if (dir != Vector3.Zero)
                                        {
                                            Vector3 currentX = new Vector3(previousMatrix.M11, previousMatrix.M12, previousMatrix.M13);
                                            float angle = My3DUtil.GetAngleBetweenTwoVectors(currentX, dir);
                                            Vector3 axis;
                                            if (Vector3.Dot(dir, currentX) < 0f && Math.Abs(angle - (float)Math.PI) < My3DUtil.snapRangeAngleRadian)
                                            {
                                                Vector3 move = new Vector3(matrix.M41 - previousMatrix.M41, matrix.M42 - previousMatrix.M42, matrix.M43 - previousMatrix.M43);
                                                axis = My3DUtil.NormalizeVector3(Vector3.Cross(currentX, move));
                                            }
                                            else
                                            {
                                                axis = My3DUtil.NormalizeVector3(Vector3.Cross(currentX, dir));
                                            }
                                            if (axis != Vector3.Zero)
                                            {
                                                axis = Vector3.TransformNormal(axis, Matrix.Invert(matrix));
                                                matrix = Matrix.RotationAxis(axis, angle) * matrix;
                                            }
                                        }

                                        if (index == 0)
                                        {
                                            if (point.refMat != null)
                                            {
                                                refLastY = new ReferenceVector3(new Vector3(point.refMat.matrix.M21, point.refMat.matrix.M22, point.refMat.matrix.M23));
                                                refOffsetMatrix = new ReferenceMatrix(matrix * Matrix.Invert(point.refMat.matrix));
                                            }
                                        }
                                        else if (refOffsetMatrix != null && point.refMat != null)
                                        {
                                            if (refLastY != null && Vector3.Dot(refLastY.v, new Vector3(point.refMat.matrix.M21, point.refMat.matrix.M22, point.refMat.matrix.M23)) < 0f)
                                            {
                                                point.refMat.matrix.M21 = -point.refMat.matrix.M21;
                                                point.refMat.matrix.M22 = -point.refMat.matrix.M22;
                                                point.refMat.matrix.M23 = -point.refMat.matrix.M23;
                                                point.refMat.matrix.M31 = -point.refMat.matrix.M31;
                                                point.refMat.matrix.M32 = -point.refMat.matrix.M32;
                                                point.refMat.matrix.M33 = -point.refMat.matrix.M33;
                                            }
                                            refLastY = new ReferenceVector3(new Vector3(point.refMat.matrix.M21, point.refMat.matrix.M22, point.refMat.matrix.M23));
                                            Matrix refMatrix = refOffsetMatrix.matrix * point.refMat.matrix;
                                            Vector3 refZ = new Vector3(refMatrix.M31, refMatrix.M32, refMatrix.M33);
                                            Vector3 matrixZ = new Vector3(matrix.M31, matrix.M32, matrix.M33);
                                            if (Vector3.Dot(refZ, matrixZ) < 0f)
                                            {
                                                refMatrix.M21 = -refMatrix.M21;
                                                refMatrix.M22 = -refMatrix.M22;
                                                refMatrix.M23 = -refMatrix.M23;
                                                refMatrix.M31 = -refMatrix.M31;
                                                refMatrix.M32 = -refMatrix.M32;
                                                refMatrix.M33 = -refMatrix.M33;
                                            }
                                            matrix = refMatrix;
                                        }

                                        // The frame after this sample's turn is stored, so
                                        // section index gets the same frame the deform pass
                                        // uses at this sample.
                                        sections[index].refMatrix = new ReferenceMatrix(matrix);
                                        previousMatrix = matrix;
                                    }
                                }

                                // Straight axis: a vertex's slice is its distance along the axis
                                // divided by the slice length, rounded down. Negative distances go
                                // to slice 0, and anything past the end goes to the last slice.
                                if (isStraightLine)
                                {
                                    foreach (CharacterHolder characterHolder in characters)
                                    {
                                        foreach (Component cp in characterHolder.components)
                                        {
                                            if (!cp.Disabled)
                                            {
                                                Component component = cp;
                                                if (component.Subdivided)
                                                {
                                                    component = (Component)component.baseMeshComponent;
                                                }
                                                Matrix toAxis = component.frame.CombinedTransformationMatrix * Matrix.Invert(axisMatrix);
                                                System.Collections.ArrayList vertices = new System.Collections.ArrayList();
                                                System.Collections.ArrayList worldPositions = new System.Collections.ArrayList();
                                                System.Collections.ArrayList offsetPositions = new System.Collections.ArrayList();
                                                System.Collections.ArrayList weights = new System.Collections.ArrayList();
                                                System.Collections.ArrayList sectionIndices = new System.Collections.ArrayList();
                                                foreach (Vertex vertex in component.ar_Vertexs)
                                                {
                                                    if (GetVertexWeight(vertex) != 0f)
                                                    {
                                                        Vector3 pos = Vector3.TransformCoordinate(vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX, toAxis);
                                                        int sectionIndex;
                                                        // Example: slice length 0.0005 and x = 0.0012 give
                                                        // 2.4, so slice 2; x = -0.3 gives slice 0; x beyond
                                                        // the end gives the last slice.
                                                        float position = Math.Max(0f, pos.X) / sectionLength;
                                                        if (float.IsInfinity(position))
                                                        {
                                                            sectionIndex = sections.Length - 1;
                                                        }
                                                        else if (position < sections.Length)
                                                        {
                                                            sectionIndex = (int)position;
                                                            if (sectionIndex > sections.Length - 1)
                                                            {
                                                                sectionIndex = sections.Length - 1;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            sectionIndex = sections.Length - 1;
                                                        }

                                                        vertices.Add(vertex);
                                                        // worldPosition is the capture snapshot used for
                                                        // weight blending. offsetPosition is the vertex in
                                                        // its slice frame, the reference frame when present.
                                                        worldPositions.Add(Vector3.TransformCoordinate(component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX, component.frame.CombinedTransformationMatrix));
                                                        offsetPositions.Add(Vector3.TransformCoordinate(component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX, component.frame.CombinedTransformationMatrix * Matrix.Invert(sections[sectionIndex].refMatrix != null ? sections[sectionIndex].refMatrix.matrix : sections[sectionIndex].matrix.matrix)));
                                                        weights.Add(GetVertexWeight(vertex));
                                                        sectionIndices.Add(sectionIndex);
                                                    }
                                                }
                                                if (vertices.Count > 0)
                                                {
                                                    componentInfos.Add(new ComponentInfo(component, vertices, worldPositions, offsetPositions, weights, sectionIndices));
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Curved axis: each vertex goes to the slice whose origin (the
                                    // reference frame origin when set) is nearest in world space,
                                    // found by checking every slice.
                                    foreach (CharacterHolder characterHolder in characters)
                                    {
                                        foreach (Component cp in characterHolder.components)
                                        {
                                            if (!cp.Disabled)
                                            {
                                                Component component = cp;
                                                if (component.Subdivided)
                                                {
                                                    component = (Component)component.baseMeshComponent;
                                                }
                                                System.Collections.ArrayList vertices = new System.Collections.ArrayList();
                                                System.Collections.ArrayList worldPositions = new System.Collections.ArrayList();
                                                System.Collections.ArrayList offsetPositions = new System.Collections.ArrayList();
                                                System.Collections.ArrayList weights = new System.Collections.ArrayList();
                                                System.Collections.ArrayList sectionIndices = new System.Collections.ArrayList();
                                                foreach (Vertex vertex in component.ar_Vertexs)
                                                {
                                                    if (GetVertexWeight(vertex) != 0f)
                                                    {
                                                        Vector3 worldPos = Vector3.TransformCoordinate(vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX, component.frame.CombinedTransformationMatrix);
                                                        float distanceMin = float.MaxValue;
                                                        int sectionIndex = -1;
                                                        for (int i = 0; i < sections.Length; i++)
                                                        {
                                                            Vector3 sectionPos = new Vector3(sections[i].matrix.matrix.M41, sections[i].matrix.matrix.M42, sections[i].matrix.matrix.M43);
                                                            if (sections[i].refMatrix != null)
                                                            {
                                                                sectionPos = new Vector3(sections[i].refMatrix.matrix.M41, sections[i].refMatrix.matrix.M42, sections[i].refMatrix.matrix.M43);
                                                            }
                                                            float distance = (worldPos - sectionPos).Length();
                                                            if (distance < distanceMin)
                                                            {
                                                                distanceMin = distance;
                                                                sectionIndex = i;
                                                            }
                                                        }
                                                        // Stays -1 only if no distance compared below
                                                        // float.MaxValue, for instance when the distances
                                                        // are NaN. Such vertices are left out.
                                                        if (sectionIndex > -1)
                                                        {
                                                            vertices.Add(vertex);
                                                            worldPositions.Add(Vector3.TransformCoordinate(component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX, component.frame.CombinedTransformationMatrix));
                                                            offsetPositions.Add(Vector3.TransformCoordinate(component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX, component.frame.CombinedTransformationMatrix * Matrix.Invert(sections[sectionIndex].refMatrix != null ? sections[sectionIndex].refMatrix.matrix : sections[sectionIndex].matrix.matrix)));
                                                            weights.Add(GetVertexWeight(vertex));
                                                            sectionIndices.Add(sectionIndex);
                                                        }
                                                    }
                                                }
                                                // A ComponentInfo is created only for components
                                                // with at least one captured vertex.
                                                if (vertices.Count > 0)
                                                {
                                                    componentInfos.Add(new ComponentInfo(component, vertices, worldPositions, offsetPositions, weights, sectionIndices));
                                                }
                                            }
                                        }
                                    }
                                }

                                // Vertices are added to sections only after all component infos
                                // exist, using the precomputed offsets.
                                foreach (ComponentInfo componentInfo in componentInfos)
                                {
                                    componentInfo.TransferDataToSection(sections);
                                }

                                // After the transfer, reference frames are dropped and only
                                // section 0 keeps its matrix, which is the only frame
                                // DoDeform_Static reads. Sections that received vertices still
                                // count as non-empty through their component units.
                                for (int i = 0; i < sections.Length; i++)
                                {
                                    sections[i].refMatrix = null;
                                    if (i != 0)
                                    {
                                        sections[i].matrix = null;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reports shortcut keys as disabled while this tool is active.
        /// </summary>
        public override bool ShortCutKeyDisabled
        {
			get
			{
				return true;
			}
        }

        public override bool TabControlFocused
        {
			get
			{
                return this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.TabControlFocused;
			}
        }

        /// <summary>
        /// Locks item selection while A is held. OnMouseDown uses A-clicks to pick curves.
        /// </summary>
        public override bool ItemSelectionOpLocked
        {
			get
			{
				if (this.modelDesigner.mainForm.Key_A_Down)
				{
					return true;
				}
				return false;
			}
        }

		/// <summary>
		/// Transforming items is allowed only while the path or the axis curve is being edited.
		/// </summary>
		public override bool ItemTransformOpLocked
        {
			get
			{
				if (this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditPath.Checked)
				{
					return false;
				}
				if (this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxEditAxis.Checked)
				{
					return false;
				}
                return true;
            }
		}

		/// <summary>
		/// Clearing is disabled while A is held; otherwise the base class decides.
		/// </summary>
		public override bool ItemClearActionDisabled
        {
			get
			{
				if (this.modelDesigner.mainForm.Key_A_Down)
				{
					return true;
				}
				return base.ItemClearActionDisabled;
			}
        }

        /// <summary>
        /// Accepts units from outside. Name fields are cleared, and a unit is kept only if it has a
        /// curve and every component info has a component and at least one vertex. Kept units get
        /// their symmetry lists rebuilt and their vertices pushed into their sections before
        /// joining deformUnits.
        /// </summary>
        public void AddDeformUnits(System.Collections.ArrayList units)
        {
            foreach (VertexPathModifyOp_Taper.DeformUnit du in units)
            {
                du.chPathName = null;

                bool a = du.chPath != null;
                if (a)
                {
                    foreach (VertexPathModifyOp_Taper.ComponentInfo ci in du.componentInfos)
                    {
                        ci.characterName = null;
                        ci.componentName = null;
                        ci.vertexIndices = null;
                        if (ci.component == null || ci.vertices == null || ci.vertices.Count == 0)
                        {
                            a = false;
                        }
                    }
                }

                if (a)
                {
                    foreach (VertexPathModifyOp_Taper.ComponentInfo ci in du.componentInfos)
                    {
                        ci.Initialize();
                        ci.TransferDataToSection(du.sections);
                    }

                    this.deformUnits.Add(du);
                }
            }
        }

        /// <summary>
        /// Creates a unit for a curve with at least two points. The selected editable meshes are
        /// captured with that curve as the axis, so later edits of the same curve deform them. Any
        /// existing unit for the curve is replaced, and nothing is added when the capture fails.
        /// </summary>
        public void CreateDeformUnit(CharacterHolder chPath)
        {
            if (!chPath.isMeshObject)
			{
				LanlaNor.CurveCharacter pathCurveCharacter;
				pathCurveCharacter = (LanlaNor.CurveCharacter)chPath.character;
				if (((LanlaNor.Curve)pathCurveCharacter.curves[0]).points.Count > 1)
				{
                    CharacterHolder chPath2 = chPath.Clone();

                    Section[] sections = null;
                    System.Collections.ArrayList componentInfos = null;
                    VertexPathModifyOp_Taper.CreateModifySection_Static(this.modelDesigner.AllSelectedEditableMeshCharacters, pathCurveCharacter, this.numSections, ref sections, ref componentInfos);

					if (sections != null && sections.Length > 0)
					{

                        // Removal happens in a second loop because changing an ArrayList while
                        // enumerating it throws InvalidOperationException.
                        System.Collections.ArrayList remove = new System.Collections.ArrayList();

                        foreach (DeformUnit deformUnit in this.deformUnits)
                        {
                            if (deformUnit.chPath == chPath)
                            {
                                remove.Add(deformUnit);
                            }
                        }
                        foreach (DeformUnit deformUnit in remove)
                        {
                            this.deformUnits.Remove(deformUnit);
                        }

                        this.deformUnits.Add(new VertexPathModifyOp_Taper.DeformUnit(this.modelDesigner, chPath, this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Taper.cbxReverse.Checked, sections, componentInfos));
					}

                    chPath2.Dispose();
                }
			}
        }

        /// <summary>
        /// Removes every unit bound to the given curve, in two steps for the same enumeration
        /// reason.
        /// </summary>
        public void RemoveDeformUnit(CharacterHolder chPath)
        {
            System.Collections.ArrayList remove = new System.Collections.ArrayList();

            foreach (DeformUnit deformUnit in this.deformUnits)
            {
                if (deformUnit.chPath == chPath)
                {
                    remove.Add(deformUnit);
                }
            }
            foreach (DeformUnit deformUnit in remove)
            {
                this.deformUnits.Remove(deformUnit);
            }
        }

        /// <summary>
        /// Returns copies of the units whose Copy succeeds. Copy runs once as a test and again to
        /// produce the stored copy.
        /// </summary>
        public System.Collections.ArrayList CopyDeformUnits()
        {
            System.Collections.ArrayList arUnits = new System.Collections.ArrayList();

            foreach (VertexPathModifyOp_Taper.DeformUnit du in this.deformUnits)
            {
                if (du.Copy() != null)
                {
                    arUnits.Add(du.Copy());
                }
            }

            return arUnits;
        }

		/// <summary>
		/// Writes back the recorded positions of vertices2, the per-vertex customized-normal flags
		/// when their count still matches the component, and the original normals, then refreshes
		/// meshes, subdivision and profile data. It acts only when a capture exists and a deform
		/// has changed it. sections is set to null in every case, so the next deform captures
		/// again.
		/// </summary>
		private void RestoreCharactersToOriginal()
		{
			if (this.sections != null && this.componentInfos != null && this.modified)
			{
				foreach (VertexPathModifyOp_Taper.ComponentInfo cpInfo in this.componentInfos)
				{
					for (int i = 0; i < cpInfo.vertices2.Count; i++)
					{
						Vertex vertex = (Vertex)cpInfo.vertices2[i];
						// Entry i of vertexPositonsOriginal belongs to entry i of vertices2, as
						// CreateRestoreInfo built them.
						vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX = (Vector3)cpInfo.vertexPositonsOriginal[i];
					}
					cpInfo.component.UpdateMesh();

					if (cpInfo.vertexNormalsCustomizedFlags != null && cpInfo.vertexNormalsCustomizedFlags.Count == cpInfo.component.ar_Vertexs.Length)
					{
						for (int i = 0; i < cpInfo.component.ar_Vertexs.Length; i++)
						{
							cpInfo.component.ar_Vertexs[i].normalCustomized = (bool)cpInfo.vertexNormalsCustomizedFlags[i];
						}
					}

					cpInfo.component.ApplyNormals(cpInfo.normalsOriginal);

					cpInfo.component.changeFlags.transformed = true;

					if (cpInfo.component.subdivisionComponent != null)
					{
						Component.UpdateSubdivisionComponentAfterBaseComponentTransformed(cpInfo.component, cpInfo.vertices2, true);
					}
				}

				ArrayList arChs = new ArrayList();
				foreach (VertexPathModifyOp_Taper.ComponentInfo cpInfo in this.componentInfos)
				{
					if (!arChs.Contains(cpInfo.component.characterHolder))
						arChs.Add(cpInfo.component.characterHolder);
				}
				foreach (CharacterHolder characterHolder in arChs)
				{
					characterHolder.ComputeProfileData();
				}
			}

			this.sections = null;
		}

		/// <summary>
		/// Guarded restore under a wait cursor that also resets modified and releases the component
		/// infos, so the next DeformObject starts from a new capture.
		/// </summary>
		private void Restore()
        {
			if (this.changingCharacterSelection) return;

			System.Windows.Forms.Cursor oldCursor = this.modelDesigner.mainForm.Cursor;
            this.modelDesigner.mainForm.Cursor = System.Windows.Forms.Cursors.WaitCursor;

            RestoreCharactersToOriginal();

			this.modified = false;

            this.DisposeComponentInfos();

			this.modelDesigner.mainForm.Cursor = oldCursor;
        }

        /// <summary>
        /// Clears the smooth-group records for all components of each distinct captured character,
        /// then drops the infos. When the infos are already null it only sets the field to null.
        /// </summary>
        private void DisposeComponentInfos()
        {
            if (this.componentInfos != null)
            {
                System.Collections.ArrayList characters = new System.Collections.ArrayList();
                foreach (VertexPathModifyOp_Taper.ComponentInfo cpInfo in this.componentInfos)
                {
                    if (!characters.Contains(cpInfo.component.characterHolder))
                    {
                        characters.Add(cpInfo.component.characterHolder);
                    }
                }
                foreach (CharacterHolder characterHolder in characters)
                {
                    BaseComponent.ClearVertexSmoothGroupInfoRecord(characterHolder.components);
                }
            }

            this.componentInfos = null;
        }

        /// <summary>
        /// Body and component modes give every vertex weight 1, so whole objects move. Otherwise
        /// hidden vertices weigh 0 and the rest use their own weight. A weight of 0 keeps a vertex
        /// out of the capture.
        /// </summary>
        private static  float GetVertexWeight(Vertex vertex)
        {
			if (((Component)vertex.component).modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.body ||
				((Component)vertex.component).modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.component)
				return 1.0f;

			if (BaseVertex.IsHidden(vertex))
				return 0.0f;
			else
				return vertex.weight;
        }
    }
}
