/*
 * Copies character holders and their mesh components, taking a separate path for each kind of
 * holder: a camera, a guide-line object, an instance, or a mesh or curve object. For mesh objects,
 * the full Clone first builds tables that map each used material and each polygon, edge and vertex
 * group to its counterpart in the copy. It then clones every component through Component.Clone and
 * rebuilds each subdivided component's chain one level at a time, optionally blending vertex
 * positions toward a morph target. CloneComponent does the same per-component rebuild into a
 * caller-supplied frame. The generalFlag fields on materials and groups are shared scratch marks,
 * and each collecting pass clears them before it marks.
 */
using System.Collections;

using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
	public partial class CharacterHolder : BaseCharacterHolder
	{
		/// <summary>
		/// Clones one component into the given frame and registers the result in
		/// characterHolder.components, then returns it. A subdivided source is rebuilt from its
		/// base mesh and returns the deepest level, or only the base level when forSurfaceReference
		/// is set. A plain source is cloned directly.
		/// </summary>
		public static Component CloneComponent( Component c, FrameDerived frame, 
			bool transformChanged, CharacterHolder characterHolder, 
			Hashtable mtrTable, Hashtable polyGroupTable, Hashtable edgeGroupTable, 
			Hashtable vertexGroupTable, bool forSurfaceReference )
		{
			Component returnedComponent = null;

			Matrix cloneFrameTransform;

			// Re-expresses positions from c's frame in the target frame: a point goes to world
			// space through c's combined matrix, then back through the inverse of the target's.
			// Example: if c's frame is translated +5 on X and the target frame is at the origin, a
			// vertex at (1,0,0) becomes (6,0,0).
			cloneFrameTransform = c.frame.CombinedTransformationMatrix * Matrix.Invert(frame.CombinedTransformationMatrix);


			// Subdivided components are rebuilt from c.baseMeshComponent, not from the displayed
			// level.
			if (c.Subdivided)
			{
				Component baseMeshComponent = new Component();
									
				baseMeshComponent.characterHolder = characterHolder;

				// index created, filled vertices, edges, contours, polygons, 
				// uvpoints, uvedges, uvcontours, and uvpolygons
										
				ArrayList tArArrays;			
				// The lookup tables decide whether materials and groups in the copy are new
				// objects or the same objects as in the source.
				c.baseMeshComponent.Clone( baseMeshComponent, mtrTable, polyGroupTable, edgeGroupTable, vertexGroupTable , out tArArrays);
				
				// retranslate components
				if( transformChanged )
				{
					BaseComponent targetComponent = baseMeshComponent, sourceComponent = c.baseMeshComponent;

					for( int n = 0; n < targetComponent.ar_Vertexs.Length; n++)
					{
						// Reads the position from the source rather than the copy, so it
						// overwrites whatever Clone wrote with a freshly transformed value.
						targetComponent.ar_VertexGeometryInfos[n].vPos_XXX = Vector3.TransformCoordinate( sourceComponent.ar_VertexGeometryInfos[n].vPos_XXX,cloneFrameTransform );
					}
				}

				baseMeshComponent.frame = frame;

				baseMeshComponent.Name = c.Name;
				// Besides naming the component, this renames the target frame after the source
				// frame.
				frame.Name = c.frame.Name;
				
				// The base mesh is updated before the subdivision levels are attached.
				baseMeshComponent.UpdateMesh();
				// A surface reference keeps only the base level, with no subdivision chain
				// attached.
				if( forSurfaceReference )
				{	
					characterHolder.components.Add(baseMeshComponent);
					returnedComponent = baseMeshComponent;
				}
				else
				{
					// create subdivision component as its clone
					foreach( Vertex v in baseMeshComponent.ar_Vertexs )
						v.isOriginalSubVertex = true;

					// Every base edge is marked as original, addressed through its
					// edgeIndexInArray slot in the modeling-aid array.
					foreach( Edge e in baseMeshComponent.ar_Edges)
						baseMeshComponent.ar_EdgeModelingAidInfos[e.edgeIndexInArray].isFromOriginalSubEdge = true;		
	
					// Copies subdivision data from the source base mesh onto the new base mesh
					// before any level is linked.
					Component.CopySubdivisionContents( c.baseMeshComponent, baseMeshComponent );

					// Crease weights are computed on the source base mesh, not on the copy.
					Component.ComputeVertexCreaseWeight( c.baseMeshComponent );

					Component parentSDVC = baseMeshComponent;

					// Walks the source chain level by level. Each pass clones one level, links it
					// under the previous copy and advances trc, and the loop ends when a level has
					// no further subdivisionComponent.
					Component trc = (Component)c.baseMeshComponent.subdivisionComponent;
					while( trc != null )
					{
						Component subdivisionComponent = new Component();

						subdivisionComponent.characterHolder = characterHolder;
									
						ArrayList tArTemp;			
						trc.Clone( subdivisionComponent, mtrTable, polyGroupTable, edgeGroupTable, vertexGroupTable, out tArTemp );

						// Each subdivision level is moved with the same matrix as the base, so all
						// levels stay aligned.
						if( transformChanged )
						{
							BaseComponent targetComponent = subdivisionComponent, sourceComponent = trc;

							for( int n = 0; n < targetComponent.ar_Vertexs.Length; n++)
							{
								targetComponent.ar_VertexGeometryInfos[n].vPos_XXX = Vector3.TransformCoordinate( sourceComponent.ar_VertexGeometryInfos[n].vPos_XXX,cloneFrameTransform );
							}
						}

						// Only the deepest level copies the original-vertex, original-edge and
						// hidden flags. This is done index by index, so the clone must keep the
						// source's vertex and edge order and counts.
						if( trc.subdivisionComponent == null)
						{
							for( int n = 0; n < trc.ar_Vertexs.Length; n++)
							{
								((Vertex)subdivisionComponent.ar_Vertexs[n]).isOriginalSubVertex = 
									((Vertex)trc.ar_Vertexs[n]).isOriginalSubVertex;

								subdivisionComponent.ar_Vertexs[n].subdivisionHidden = trc.ar_Vertexs[n].subdivisionHidden;
							}

							for( int n = 0; n < trc.ar_Edges.Length; n++)
							{
								subdivisionComponent.ar_EdgeModelingAidInfos[n].isFromOriginalSubEdge
									= trc.ar_EdgeModelingAidInfos[n].isFromOriginalSubEdge;

								subdivisionComponent.ar_Edges[n].subdivisionHidden = trc.ar_Edges[n].subdivisionHidden;
							}						
						}

						subdivisionComponent.frame = frame;
						Component.CopySubdivisionContents( trc, subdivisionComponent );
												
						// Links the levels in both directions, then moves parentSDVC down so the
						// next clone hangs under this one.
						subdivisionComponent.subdivisionParentComponent = parentSDVC;
						parentSDVC.subdivisionComponent = subdivisionComponent;
						parentSDVC = subdivisionComponent;

						trc = (Component)trc.subdivisionComponent;
					}
									
					((Component)baseMeshComponent.mostSubDivisionMeshComponent).UpdateMesh();
					// The registered and returned component is the deepest level, reached through
					// the base mesh's mostSubDivisionMeshComponent.
					characterHolder.components.Add(baseMeshComponent.mostSubDivisionMeshComponent);
					

					returnedComponent = (Component)baseMeshComponent.mostSubDivisionMeshComponent;
				}
			}
			else
			{
				// The non-subdivided path clones c itself.
				Component component = new Component();  

				component.characterHolder = characterHolder;				

				// index created, filled vertices, edges, contours, polygons, 
				// uvpoints, uvedges, uvcontours, and uvpolygons
				ArrayList tArArrays;
				c.Clone( component, mtrTable, polyGroupTable, edgeGroupTable, vertexGroupTable , out tArArrays);
				
				// retranslate components
				if( transformChanged )
				{
					BaseComponent targetComponent = component, sourceComponent = c;

					for( int n = 0; n < targetComponent.ar_Vertexs.Length; n++)
					{
						targetComponent.ar_VertexGeometryInfos[n].vPos_XXX = Vector3.TransformCoordinate( sourceComponent.ar_VertexGeometryInfos[n].vPos_XXX,cloneFrameTransform );
					}
				}

				component.frame = frame;

				component.Name = c.Name;
				frame.Name = c.frame.Name;

				characterHolder.components.Add(component);
				
				returnedComponent = component;

				// Custom normals read before UpdateMesh are reapplied after it. Surface-reference
				// copies skip the mesh rebuild entirely.
				if( forSurfaceReference == false )
				{
					ArrayList arNormals = component.RetrieveNormals();										
					component.UpdateMesh();
					component.ApplyNormals( arNormals );
				}
			}

			return returnedComponent;
		}

		/// <summary>
		/// Value fields are assigned directly. The mirror normal, mirror matrix and polygon-order
		/// flag are wrapped in new reference objects, so the two holders do not share them. When a
		/// source wrapper is null, ch's field keeps its prior value.
		/// </summary>
		public void CloneInstanceAttributes( CharacterHolder ch )
		{
			ch.instanceBaseMatrix = this.instanceBaseMatrix ;

			ch.vInstanceScale = this.vInstanceScale ;

			if( mirrorPlaneNormal != null )
				ch.mirrorPlaneNormal = new ReferenceVector3( mirrorPlaneNormal.v );
						
			if( mirrorSourceMatrix != null )
				ch.mirrorSourceMatrix = new ReferenceMatrix( mirrorSourceMatrix.matrix );

			if( refPolygonOrderReversed != null )
				ch.refPolygonOrderReversed = new ReferenceBoolean( refPolygonOrderReversed.b );

			ch.mirrorPlanePos = this.mirrorPlanePos ;
			ch.instanceFlipX = this.instanceFlipX ;
			ch.instanceFlipY = this.instanceFlipY ;
			ch.instanceFlipZ = this.instanceFlipZ ;
		}

		
		/// <summary>
		/// Subdivided components are optimized on their base mesh rather than on the listed level.
		/// </summary>
		public void OptimizePolygons()
		{
			foreach( object o in components)
			{
				Component c = (Component)o;
				if( c.Subdivided )
					c = (Component)c.baseMeshComponent;
				
				Component.OptimizePolygons( c );
			}
		}

		#region Clone
		/// <summary>
		/// The overload chain fills in these defaults: scene materials off, exporting off, surface
		/// reference off, setName on, collapseSubd off, and no morph target with weight 0.
		/// </summary>
		public CharacterHolder Clone()
		{
			return Clone( false );
		}

		public CharacterHolder Clone( bool useSceneMatrls )
		{
			return Clone(useSceneMatrls, false );
		}

		public CharacterHolder Clone(bool useSceneMatrls, bool forExporting)
		{
			return Clone( useSceneMatrls, forExporting, false );
		}

		public CharacterHolder Clone(bool useSceneMatrls, bool forExporting, bool forSurfaceReference)
		{
			return Clone( useSceneMatrls, forExporting, forSurfaceReference, true );
		}

		public CharacterHolder Clone(bool useSceneMatrls, bool forExporting, bool forSurfaceReference, bool setName)
		{
			return Clone( useSceneMatrls, forExporting, forSurfaceReference, setName, false );
		}

		public CharacterHolder Clone( bool useSceneMatrls, bool forExporting, bool forSurfaceReference, bool setName, bool collapseSubd )
		{
			return Clone( useSceneMatrls, forExporting, forSurfaceReference, setName, collapseSubd , null, 0f );
		}


		/// <summary>
		/// Returns a new holder and takes one of four paths depending on the kind of object. Only
		/// the last path copies meshes, and only that path uses the morph and collapse arguments.
		/// </summary>
		public CharacterHolder Clone( bool useSceneMatrls, bool forExporting, bool forSurfaceReference,
			bool setName, bool collapseSubd, CharacterHolder chMorph, float morphWeight)
		{
			// Cameras get a freshly initialized camera character at the origin, which then takes
			// the source's internal scale and base matrix.
			if( IsCameraObject)
			{
				CameraCharacter cameraCharacter = new CameraCharacter(-1,-1, string.Empty, false, string.Empty, string.Empty, string.Empty, string.Empty, false, 
					string.Empty, null,modelDesigner.graphicWindow, false, false );
				cameraCharacter.isInModeling = true;

				// Returns null when the camera character fails to initialize on the graphics
				// device.
				if( cameraCharacter.InitializeCharacter(modelDesigner.graphicWindow.device, true ) )
				{
					cameraCharacter.Position = new Vector3(0.0f,0.0f,0.0f);

					CharacterHolder characterHolder = new CharacterHolder( modelDesigner, cameraCharacter);
					characterHolder.modified = true;

					// With setName, the copy gets a name that is unique among the existing
					// character names, derived from this one. Otherwise it reuses the name
					// unchanged.
					if( setName )
						characterHolder.name = My3DUtil.GetUniqueName(modelDesigner.AllExitingCharacterNames, name);
					else
						characterHolder.name = name;

					cameraCharacter.vScaleInternal = base.CharacterObject.vScaleInternal;
					characterHolder.CharacterObject.BaseMatrix = base.CharacterObject.BaseMatrix;
					
					return characterHolder;
				}
				else
					return null;
			}
			else if( isGuidLineObject )
			{
				// The guide-line holder is created at the origin with unit scale, and its scale
				// and base matrix are then overwritten from this holder.
				CharacterHolder characterHolder = CreateGuidLineCharacter(modelDesigner , Vector3.Zero, new Vector3(1,1,1) );
				characterHolder.modified = true;

				if( setName )
					characterHolder.name = My3DUtil.GetUniqueName(modelDesigner.AllExitingCharacterNames, name);
				else
					characterHolder.name = name;

				characterHolder.CharacterObject.vScale = this.CharacterObject.vScale ;
				characterHolder.CharacterObject.BaseMatrix = base.CharacterObject.BaseMatrix;

				// Cleared first so the copy holds only clones of this holder's guide lines.
				characterHolder.guidLines.Clear();								
				foreach( GuidLine g in guidLines )
					characterHolder.guidLines.Add( g.Clone( characterHolder ) );

				return characterHolder;
			}
			else if( this.isInstance )
			{			
				// Instances are copied by making a new instance of the same source holder, not by
				// copying this holder's geometry.
				CharacterHolder ch = instanceSourceCharacterHolder.CreateInstance( false );

				if( setName )
					ch.name = My3DUtil.GetUniqueName(modelDesigner.AllExitingCharacterNames, name);
				else
					ch.name = name;

				CloneInstanceAttributes( ch );

				// The mirror data used at instance creation is wrapped anew, as in
				// CloneInstanceAttributes.
				if( instanceMirrorMatrixInCreation != null )
					ch.instanceMirrorMatrixInCreation = new ReferenceMatrix( instanceMirrorMatrixInCreation.matrix );

				if( instanceMirrorAxisInCreation != null )
					ch.instanceMirrorAxisInCreation = new ReferenceVector3( instanceMirrorAxisInCreation.v );
				
				return ch;
			}
			else
			{
				// The general path handles mesh and curve objects.
				CharacterHolder characterHolder = new CharacterHolder(modelDesigner);
				// useSceneMatrls inverts into the copy's useSelfMaterials. The material branch
				// below tests this holder's own setting, not the argument.
				characterHolder.useSelfMaterials = (!useSceneMatrls);
				characterHolder.symmetryAxis_SSS = base.symmetryAxis_SSS;
				characterHolder.isBooleanObj = isBooleanObj;

				Hashtable mtrTable = null, polyGroupTable= null, edgeGroupTable = null, vertexGroupTable = null;

				// The lookup tables are built only for mesh objects. Curve objects pass through
				// with all four tables null.
				if( this.isMeshObject == true )
				{
					// When this holder uses its own materials, each material is cloned, added to
					// the copy, and mapped from old to new in mtrTable.
					if( useSelfMaterials == true )
					{
						mtrTable = new Hashtable();
						foreach( SkinMaterial m in this.GetMaterialList() )
						{
							SkinMaterial materialCloned = AnimationStorer.CloneSkinMaterial( m, modelDesigner.graphicWindow, this, null, true, true );
							materialCloned.fileNameOnSource = m.fileNameOnSource;

							characterHolder.AddMaterial(materialCloned);

							mtrTable.Add( m, materialCloned );
						}
					}
					else
					{
						// Otherwise each material maps to itself, and only materials referenced by
						// polygons of non-instance components are included. Example: with three
						// materials of which polygons use two, the table gets two entries.
						mtrTable = new Hashtable();

						ArrayList arMtrs = new ArrayList();

						ArrayList arAllMtrs = this.GetMaterialList();

						// All flags are cleared first, so marks left by an earlier pass cannot add
						// unused materials.
						foreach( SkinMaterial m in arAllMtrs )
							m.generalFlag = false;

						foreach( Component c in this.components )
						{
							if( c.IsInstance )
								continue;

							foreach( Polygon p in c.ar_Polys )
								if( p.skinMaterial != null )
									p.skinMaterial.generalFlag = true;
						}
						foreach( SkinMaterial m in arAllMtrs )
						{
							if( m.generalFlag == true )
							{
								// The flag is reset while collecting, so every material's flag
								// ends false.
								m.generalFlag = false;

								arMtrs.Add( m ); // has been used , cloned list
							}
						}

						foreach( SkinMaterial m in arMtrs )
							mtrTable.Add( m, m );
					}
				
					// CONSTURCT COMPONENTS
					// for retrieving polygon group
					ArrayList arPolygonGroups;
				
					// Two passes: first clear the flag on every group reachable from a polygon,
					// then collect each group the first time it is seen. A group shared by many
					// polygons therefore enters the table once, mapped to itself.
					polyGroupTable = new Hashtable();
					{
						arPolygonGroups = new ArrayList();

						foreach( object o in this.components )
						{
							Component c = (Component)o;
							if( c.Subdivided == true )
								c = (Component)c.baseMeshComponent;

							foreach( Polygon p in c.ar_Polys )
								if( p.polygonGroupHolder != null )
									foreach( GeneralGroup grp in p.polygonGroupHolder.groups )
										grp.generalFlag = false;
						}

						foreach( object o in this.components )
						{
							Component c = (Component)o;
							if( c.Subdivided == true )
								c = (Component)c.baseMeshComponent;

							foreach( Polygon p in c.ar_Polys )
								if( p.polygonGroupHolder != null )
									foreach( GeneralGroup grp in p.polygonGroupHolder.groups )
									{
										if( grp.generalFlag == false )
										{
											grp.generalFlag = true;
											arPolygonGroups.Add( grp );
										}
									}
						}

						foreach( GeneralGroup grp in arPolygonGroups )
							polyGroupTable.Add( grp, grp );					
					}

					// for retrieving edge group

					edgeGroupTable = new Hashtable();
					{
						// Edge groups follow the same clear-then-collect pattern over the base
						// meshes' edges.
						ArrayList arEdgeGroups = new ArrayList();

						foreach( object o in this.components )
						{
							Component c = (Component)o;
							if( c.Subdivided == true )
								c = (Component)c.baseMeshComponent;

							foreach( Edge e in c.ar_Edges )
								if( e.edgeGroupHolder != null )
									foreach( GeneralGroup grp in e.edgeGroupHolder.groups )
										grp.generalFlag = false;
						}

						foreach( object o in this.components )
						{
							Component c = (Component)o;
							if( c.Subdivided == true )
								c = (Component)c.baseMeshComponent;

							foreach( Edge e in c.ar_Edges )
								if( e.edgeGroupHolder != null )
									foreach( GeneralGroup grp in e.edgeGroupHolder.groups )
									{
										if( grp.generalFlag == false )
										{
											grp.generalFlag = true;
											arEdgeGroups.Add( grp );
										}
									}
						}

						foreach( GeneralGroup grp in arEdgeGroups )
							edgeGroupTable.Add( grp, grp );					
					}

					// for retrieving vertex group

					vertexGroupTable = new Hashtable();
					{
						// Vertex groups follow the same pattern over the base meshes' vertices.
						ArrayList arVertexGroups = new ArrayList();

						foreach( object o in this.components )
						{
							Component c = (Component)o;
							if( c.Subdivided == true )
								c = (Component)c.baseMeshComponent;

							foreach( Vertex v in c.ar_Vertexs )
								if( v.vertexGroupHolder != null )
									foreach( GeneralGroup grp in v.vertexGroupHolder.groups )
										grp.generalFlag = false;
						}

						foreach( object o in this.components )
						{
							Component c = (Component)o;
							if( c.Subdivided == true )
								c = (Component)c.baseMeshComponent;

							foreach( Vertex v in c.ar_Vertexs )
								if( v.vertexGroupHolder != null )
									foreach( GeneralGroup grp in v.vertexGroupHolder.groups )
									{
										if( grp.generalFlag == false )
										{
											grp.generalFlag = true;
											arVertexGroups.Add( grp );
										}
									}
						}

						foreach( GeneralGroup grp in arVertexGroups )
							vertexGroupTable.Add( grp, grp );					
					}
				}
				
				// set these properties before create components
				base.Clone( characterHolder );
				
				// Runs after base.Clone, which sets up the copy's character object whose frames
				// the components look up below.
				if( characterHolder.isMeshObject)
				{
					if( characterHolder.character != null && character != null )
						characterHolder.character.isImagePlane = character.isImagePlane ;

					characterHolder.ShowTexture = ShowTexture;

					if( characterHolder.character != null && character != null )
					{
						characterHolder.character.canRenderInMatCap = character.canRenderInMatCap ;

						characterHolder.character.drawInGray = character.drawInGray ;
						characterHolder.character.drawInTransparent = character.drawInTransparent ;
						characterHolder.character.drawInWireFrame = character.drawInWireFrame ;
					}

					// Crease groups are recreated as new objects carrying the same name and
					// weight.
					foreach( EdgeSubdCreaseGroup eg in edgeSubdCreaseGroups)
						characterHolder.edgeSubdCreaseGroups.Add( new EdgeSubdCreaseGroup( eg.name , eg.weight) );

					foreach( Component c in this.components  )
					{
						// With collapseSubd, a subdivided component skips this branch, and the
						// listed component c is cloned as a plain mesh instead of being rebuilt
						// from its base.
						if( collapseSubd == false && c.Subdivided )
						{
							Component baseMeshComponent = new Component();
									
							baseMeshComponent.characterHolder = characterHolder;

							// index created, filled vertices, edges, contours, polygons, 
							// uvpoints, uvedges, uvcontours, and uvpolygons
										
							ArrayList tArArrays;			
							c.baseMeshComponent.Clone( baseMeshComponent, mtrTable, polyGroupTable, edgeGroupTable, vertexGroupTable , out tArArrays);

							bool applyMorphing = false;

							// Morphing applies only when this holder has exactly one component. It
							// reads chMorph's first component's base mesh and needs equal vertex
							// counts.
							if( chMorph != null && this.components.Count == 1 )
							{
								BaseComponent morphBaseComponent = ((Component)chMorph.components[0]).baseMeshComponent;

								if( morphBaseComponent.ar_Vertexs.Length == baseMeshComponent.ar_Vertexs.Length )
								{
									applyMorphing = true;

									for( int n = 0; n < baseMeshComponent.ar_Vertexs.Length; n++)
									{
										Vector3 vSrc = baseMeshComponent.ar_VertexGeometryInfos[n].vPos_XXX;
										Vector3 vDest = morphBaseComponent.ar_VertexGeometryInfos[n].vPos_XXX;
										
										// Linear blend per vertex. Example: with weight 0.25, a
										// source vertex at (0,0,0) and a target at (4,0,0) give
										// (1,0,0). Weight 0 keeps the source position.
										baseMeshComponent.ar_VertexGeometryInfos[n].vPos_XXX = (1.0f - morphWeight)*vSrc + morphWeight * vDest;
									}
								
								}
							}
							
							// The frame is found by name in the copy's character object, so the
							// copy must hold a frame with the source frame's name.
							baseMeshComponent.frame = characterHolder.CharacterObject.GetFrame( c.frame.Name );
					
							ArrayList arTempNormals = baseMeshComponent.RetrieveNormals();
																	
							baseMeshComponent.UpdateMesh();
							baseMeshComponent.ApplyNormals( arTempNormals );

							// For exports, meshHidden is left as the new component sets it.
							if( !forExporting )
								baseMeshComponent.meshHidden = c.meshHidden;

							if( forSurfaceReference )
							{									
								// Surface-reference copies keep only the morphed base level.
								characterHolder.components.Add(baseMeshComponent);
							}
							else
							{
								// create subdivision component as its clone
																				
								foreach( Vertex v in baseMeshComponent.ar_Vertexs )
									v.isOriginalSubVertex = true;



								foreach( Edge e in baseMeshComponent.ar_Edges)
									baseMeshComponent.ar_EdgeModelingAidInfos[e.edgeIndexInArray].isFromOriginalSubEdge = true;		
	
								// From here the chain is rebuilt as in CloneComponent, except that
								// no frame transform is applied and each level's frame is looked
								// up by name.
								Component.CopySubdivisionContents( c.baseMeshComponent, baseMeshComponent );

								Component.ComputeVertexCreaseWeight( c.baseMeshComponent );

								Component parentSDVC = baseMeshComponent;

								Component trc = (Component)c.baseMeshComponent.subdivisionComponent;
								while( trc != null )
								{
									Component subdivisionComponent = new Component();

									subdivisionComponent.characterHolder = characterHolder;
									
									ArrayList tArTemp;			
									trc.Clone( subdivisionComponent, mtrTable, polyGroupTable, edgeGroupTable, vertexGroupTable, out tArTemp );

									if( trc.subdivisionComponent == null)
									{
										for( int n = 0; n < trc.ar_Vertexs.Length; n++)
										{
											((Vertex)subdivisionComponent.ar_Vertexs[n]).isOriginalSubVertex = 
												((Vertex)trc.ar_Vertexs[n]).isOriginalSubVertex;

											subdivisionComponent.ar_Vertexs[n].subdivisionHidden = trc.ar_Vertexs[n].subdivisionHidden;
										}

										for( int n = 0; n < trc.ar_Edges.Length; n++)
										{
											subdivisionComponent.ar_EdgeModelingAidInfos[n].isFromOriginalSubEdge
												= trc.ar_EdgeModelingAidInfos[n].isFromOriginalSubEdge;

											subdivisionComponent.ar_Edges[n].subdivisionHidden = trc.ar_Edges[n].subdivisionHidden;
										}						
									}

									subdivisionComponent.frame = characterHolder.CharacterObject.GetFrame( c.frame.Name );
									Component.CopySubdivisionContents( trc, subdivisionComponent );
												
									subdivisionComponent.subdivisionParentComponent = parentSDVC;
									parentSDVC.subdivisionComponent = subdivisionComponent;
									parentSDVC = subdivisionComponent;

									trc = (Component)trc.subdivisionComponent;
								}
									
								((Component)baseMeshComponent.mostSubDivisionMeshComponent).UpdateMesh();
								characterHolder.components.Add( baseMeshComponent.mostSubDivisionMeshComponent );
							}

							// Once the chain exists, the morphed base positions are pushed down to
							// the subdivision levels, with every base vertex passed as changed.
							if( applyMorphing )
							{
								ArrayList arVertices = new ArrayList();												
								foreach( Vertex v in baseMeshComponent.ar_Vertexs )
									arVertices.Add( v );

								Component.UpdateSubdivisionComponentAfterBaseComponentTransformed( baseMeshComponent, arVertices, false );		
							}
						}
						else
						{
							Component component = new Component();

							component.characterHolder = characterHolder;
										
							ArrayList tArArrays;
							c.Clone( component, mtrTable, polyGroupTable, edgeGroupTable, vertexGroupTable, out tArArrays);

							// Unlike the subdivided path, vertex counts need not be equal here; the
							// morph base mesh must have at least as many vertices as the copy.
							// Index n reads the morph base mesh at each vertex of the copy.
							if( chMorph != null && this.components.Count == 1 )
							{
								BaseComponent morphBaseComponent = ((Component)chMorph.components[0]).baseMeshComponent;
										
								if( morphBaseComponent.ar_Vertexs.Length >= component.ar_Vertexs.Length )
								for( int n = 0; n < component.ar_Vertexs.Length; n++)
								{
									Vector3 vSrc = component.ar_VertexGeometryInfos[n].vPos_XXX;
									Vector3 vDest = morphBaseComponent.ar_VertexGeometryInfos[n].vPos_XXX;
										
									component.ar_VertexGeometryInfos[n].vPos_XXX = (1.0f - morphWeight)*vSrc + morphWeight * vDest;
								}							
							}
								
							// The component is registered after it is morphed but before its mesh
							// is rebuilt below.
							component.frame = characterHolder.CharacterObject.GetFrame( c.frame.Name );
							characterHolder.components.Add( component );
									
							if( !forExporting )
								component.meshHidden = c.meshHidden;

							if( !forSurfaceReference )
							{
								ArrayList arNormals = component.RetrieveNormals();										
								component.UpdateMesh();
								component.ApplyNormals( arNormals );
							}
						}
					}

					// Clears vPos_LatticeSet on every vertex geometry entry of each new
					// component's base mesh, so the copy carries no lattice state over.
					foreach( Component cp in characterHolder.components )
					{
						BaseComponent c = (cp).baseMeshComponent;

						for( int n = 0; n < c.ar_VertexGeometryInfos.Length; n++)
						{
							c.ar_VertexGeometryInfos[n].vPos_LatticeSet = false;
						}
					}
				}
				
				// Profile data and animation drawing data are rebuilt for the copy, and the copy
				// starts unselected.
				characterHolder.ComputeProfileData();

				characterHolder.CharacterObject.SetupAnimationDrawingData();								
				characterHolder.Selected = false;

				// For curve objects, the first curve, if any, is marked as selected for animation
				// design.
				if( !( characterHolder.isMeshObject ) )
				{
					CurveCharacter curveCharacter = (CurveCharacter)(characterHolder.CharacterObject);

					if( curveCharacter.curves.Count > 0 )
						((Curve)curveCharacter.curves[0]).isSelectedForAnimationDesign = true;
				}
										
				// Unlike the guide-line path, the list is not cleared before these clones are
				// added.
				foreach( GuidLine g in guidLines )
					characterHolder.guidLines.Add( g.Clone( characterHolder ) );

				characterHolder.isOrganicType = isOrganicType ;

				// assign environment map unit
				if( character != null && characterHolder.character != null )
				{	
					// The environment map unit and matcap setting are copied only when both
					// holders have a character.
					characterHolder.character.assignedEnvMapUnit = character.assignedEnvMapUnit;
					characterHolder.character.canRenderInMatCap = character.canRenderInMatCap;
				}

				return characterHolder;
			}
		}
		#endregion


		/// <summary>
		/// Copies into an existing holder rather than creating one. It touches only the first
		/// component of each holder, so both must already have at least one component when they are
		/// mesh objects.
		/// </summary>
		public void Copy( CharacterHolder characterHolder)
		{
			characterHolder.useSelfMaterials = this.useSelfMaterials;
			characterHolder.symmetryAxis_SSS = base.symmetryAxis_SSS;
			
			base.Clone( characterHolder );
				
			if( characterHolder.isMeshObject)
			{
				characterHolder.ShowTexture = ShowTexture;

				if( characterHolder.character != null && character != null )
				{
					characterHolder.character.canRenderInMatCap = character.canRenderInMatCap ;

					characterHolder.character.drawInGray = character.drawInGray ;
					characterHolder.character.drawInTransparent = character.drawInTransparent ;
					characterHolder.character.drawInWireFrame = character.drawInWireFrame ;
				}

				foreach( EdgeSubdCreaseGroup eg in edgeSubdCreaseGroups)
					characterHolder.edgeSubdCreaseGroups.Add( new EdgeSubdCreaseGroup( eg.name , eg.weight) );

				Component srcComponent = (Component)components[0], destComponent = (Component)characterHolder.components[0];

				destComponent.characterHolder = characterHolder;				
				// The component data is copied into destComponent, which is then rebound to the
				// frame of the same name in the target.
				srcComponent.Copy( destComponent );
					
				destComponent.frame = characterHolder.CharacterObject.GetFrame( srcComponent.frame.Name );

			}
				
			characterHolder.CharacterObject.SetupAnimationDrawingData();							
			
			characterHolder.isOrganicType = isOrganicType ;
			if( character != null && characterHolder.character != null )
			{	
				characterHolder.character.assignedEnvMapUnit = character.assignedEnvMapUnit;
				characterHolder.character.canRenderInMatCap = character.canRenderInMatCap;
			}
		}

		/// <summary>
		/// Forwards with createDummyObject false.
		/// </summary>
		public CharacterHolder CreateInstance( bool setName )
		{
			return CreateInstance( setName, false );
		}

		/// <summary>
		/// Builds a new holder whose contents refer to this holder as the instance source. Its
		/// instanceBaseMatrix is this holder's internal base matrix, multiplied by refBaseMatrix
		/// when one exists.
		/// </summary>
		public CharacterHolder CreateInstance( bool setName, bool createDummyObject )
		{
			CharacterHolder instanceCharacterHolder = new CharacterHolder( modelDesigner );

			instanceCharacterHolder.BuildInstanceContents( this, createDummyObject );

			// according to current dir scale

			instanceCharacterHolder.instanceBaseMatrix = this.CharacterObject.refBaseMatrix != null ? 
				this.CharacterObject.baseMatrixInternal  * CharacterObject.refBaseMatrix.matrix :
					this.CharacterObject.baseMatrixInternal;
						
			// Dummy instances skip the naming, modified flag and selection change.
			if( !createDummyObject )
			{
				instanceCharacterHolder.modified = true;

				// The name is this holder's name plus the suffix. With setName it is made unique
				// among all model characters' names.
				string newName = name + "_Instance01";

				if( setName )
				{
					ArrayList arNames = new ArrayList();
					foreach( CharacterHolder ch in modelDesigner.AllModelCharacters )
						arNames.Add( ch.name );

					instanceCharacterHolder.name = My3DUtil.GetUniqueName(arNames, newName);							
				}
				else
					instanceCharacterHolder.name = newName;

				instanceCharacterHolder.selectionChanged = true;
			}

			return instanceCharacterHolder;			
		}

		/// <summary>
		/// Forwards with a null argument.
		/// </summary>
		public CharacterHolder Deinstance()
		{
			return Deinstance( null );
		}

	}
}
