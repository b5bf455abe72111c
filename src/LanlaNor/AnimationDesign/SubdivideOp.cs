/*
 * Connects the polygon-subdivision panel's button and the two mesh-smooth checkboxes to
 * subdivision and smoothing work on the current model. A subdivide click first collects, per
 * selected editable mesh character, each enabled, non-subdivided component with selected polygons.
 * For each such component it also collects those polygons and their neighbours. It then opens a
 * temporary undo key, subdivides the selection, optionally snaps the new vertices onto a
 * retopology reference and rebuilds the symmetric side. It then confirms the undo key, or rolls it
 * back if anything throws. The static SmoothComponent instead subdivides a whole component a given
 * number of times and reselects the edges of the original cage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using WinForm = System.Windows.Forms;
using XnaMatrix = SlimDX.Matrix;
using XnaVector2 = SlimDX.Vector2;
using XnaVector3 = SlimDX.Vector3;
using XnaVector4 = SlimDX.Vector4;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
	public class SubdivideOp : BaseModelingOperation
	{
		/// <summary>
		/// Hands the subdivision checkbox and panel to the base operation, then subscribes the
		/// handlers once for this instance.
		/// </summary>
		public SubdivideOp( ModelDesigner modelDesigner )
			: base( modelDesigner, modelDesigner.mainForm.polygonModControl.cbxSubdivision, modelDesigner.mainForm.polygonModControl.subDivideCtrl )
		{
			helpKeyString = "Topics\\Modeling\\Polygon Section\\Polygon Subdivision.htm";
			gbxSettings = modelDesigner.mainForm.polygonModControl.subDivideCtrl.gbxMain;
			modelDesigner.mainForm.polygonModControl.subDivideCtrl.btnSudivide.Click += new EventHandler( btnSudivide_Click );
			modelDesigner.mainForm.componentModControl.cbxMSmooth1.Click += new EventHandler( cbxMSmooth1_Click );
			modelDesigner.mainForm.componentModControl.cbxMSmooth2.Click += new EventHandler( cbxMSmooth2_Click );
		}

		public override bool ClearHoldingData()
		{
			return modelDesigner.ClearSelection();
		}

		void btnSudivide_Click( object sender, EventArgs e )
		{
			// Ignores the click while the designer has UI processing blocked.
			if ( modelDesigner.UIProcessBlocked )
				return;
			SubDividePolygons();
		}

		void cbxMSmooth1_Click( object sender, EventArgs e )
		{
			modelDesigner.MeshSmoothSelectedComponent1();
		}

		void cbxMSmooth2_Click( object sender, EventArgs e )
		{
			modelDesigner.MeshSmoothSelectedComponent2();
		}

		/// <summary>
		/// Returns false and changes nothing when the component already has more than an eighth of
		/// the allowed faces or vertices. If maxNumberFaces were 80000, a component with more than
		/// 10000 polygons would be refused. The check is made once, before any level runs.
		/// </summary>
		static public bool SmoothComponent( ref Component component, int level )
		{
			bool keepInIntermediateModelingPipeline = false;

			if ( component.totalNumPolys > BaseComponent.maxNumberFaces / 8 ||
				component.totalNumVertexs > BaseComponent.maxNumberVertices / 8 )
				return false;
			// Rendering stays blocked while the topology is rebuilt and is re-enabled just before
			// returning true.
			component.modelDesigner.graphicWindow.renderBlocked = true;
			//consider of performance consideration, directly use smoothComponent in surface rendering

			component.characterHolder.hideSubDevisionEdge = true;
			Component updatedComponent = component;
			if ( keepInIntermediateModelingPipeline )
				updatedComponent = component;
			//mark the original vertices
			foreach ( Vertex v in updatedComponent.ar_Vertexs )
				v.isOriginalSubVertex = true;
			foreach ( Edge e in updatedComponent.ar_Edges )
				updatedComponent.ar_EdgeModelingAidInfos[ e.edgeIndexInArray ].isFromOriginalSubEdge = true;

			// Each level reselects every polygon, including those created by the previous level,
			// so the whole mesh is subdivided again.
			for ( int levelIndex = 0; levelIndex < level; levelIndex++ )
			{
				//mark all polys as selected  
				ArrayList selectedPolys = new ArrayList();
				foreach ( Polygon p in updatedComponent.ar_Polys )
				{
					p.selected = true;
					selectedPolys.Add( p );
				}
				updatedComponent.MergePolygonSelection( selectedPolys, ModelDesigner.SelectionOperator.replace );
				Util.SubDividePolygons( updatedComponent, selectedPolys, true, false );
			}
			// Only edges from the original cage end up selected, and the rest of the selection
			// state is then synchronized from those edges.
			foreach ( Edge e in updatedComponent.ar_Edges )
				e.selected = updatedComponent.ar_EdgeModelingAidInfos[ e.edgeIndexInArray ].isFromOriginalSubEdge;
			updatedComponent.SynclonizeSelectionByEdges();

			if ( keepInIntermediateModelingPipeline )
			{
				updatedComponent.characterHolder.components.Remove( component );
				updatedComponent.characterHolder.components.Add( updatedComponent );
				component = updatedComponent;
			}
			component.modelDesigner.graphicWindow.renderBlocked = false;
			component.modelDesigner.changeFlags.selectionChanged = true;
			return true;
		}


		bool smoothMesh
		{
			get
			{
				return modelDesigner.mainForm.polygonModControl.subDivideCtrl.cbxSmooth.Checked;
			}
		}
		/// <summary>
		/// True when the "selection only" option is unchecked.
		/// </summary>
		bool affectBorder
		{
			get
			{
				return !modelDesigner.mainForm.polygonModControl.subDivideCtrl.cbxSelectionOnly.Checked;
			}
		}
		void SubDividePolygons()
		{
			if ( modelDesigner.characterCurrent == null )
				return;
			if ( modelDesigner.characterCurrent.isMeshObject == false )
				return;
			System.Windows.Forms.Cursor lastCursor = modelDesigner.mainForm.Cursor;
			modelDesigner.mainForm.Cursor = WinForm.Cursors.WaitCursor;

			// Three parallel lists share one index: the characters, each character's changed
			// components, and, per component, the polygons the undo key must capture.
			ArrayList cs = new ArrayList();
			ArrayList cis_Component = new ArrayList();
			ArrayList pis_Poly = new ArrayList();
			foreach ( CharacterHolder ch in modelDesigner.AllSelectedEditableMeshCharacters )
			{
				ArrayList changedComponents = new ArrayList();
				ArrayList changedPolygons = new ArrayList();
				foreach ( Component cpn in ch.components )
				{
					if ( cpn.Disabled || cpn.Subdivided )
						continue;
					ArrayList selectedPolys = new ArrayList();
					foreach ( Polygon p in cpn.ar_Polys )
						if ( p.selected )
							selectedPolys.Add( p );
					if ( selectedPolys.Count == 0 )
						continue;
					// Clears generalFlag, then sets it on every polygon sharing an edge with any
					// vertex of a selected polygon. For one interior quad in a regular quad grid,
					// that flags the quad and its 8 neighbours, 9 polygons in all.
					foreach ( Polygon p in cpn.ar_Polys )
						p.generalFlag = false;
					foreach ( Polygon p in selectedPolys )
						foreach ( Vertex v in BasePolygon.GetVertexArray( p ) )
							foreach ( Edge e in BaseVertex.GetEdgeArray( v ) )
							{
								if ( BaseEdge.GetPolyA( e ) != null )
									BaseEdge.GetPolyA( e ).generalFlag = true;
								if ( BaseEdge.GetPolyB( e ) != null )
									BaseEdge.GetPolyB( e ).generalFlag = true;
							}
					ArrayList changedPolys = new ArrayList();
					foreach ( Polygon p in cpn.ar_Polys )
					{
						if ( p.generalFlag )
							changedPolys.Add( p );
					}
					changedComponents.Add( cpn );
					changedPolygons.Add( changedPolys );
				}
				if ( changedComponents.Count > 0 )
				{
					cs.Add( ch );
					cis_Component.Add( changedComponents );
					pis_Poly.Add( changedPolygons );
				}
			}
			if ( cs.Count == 0 )
			{
				modelDesigner.mainForm.Cursor = lastCursor;
				return;
			}

			// With symmetry on, the undo record keeps vertex symmetry info instead of clearing it.
			ModelDesigner.UndoRedoManager.UndoRedoFlags undoRedoFlags = new ModelDesigner.UndoRedoManager.UndoRedoFlags();
			if ( modelDesigner.IsSymmetryFlagOn )
				undoRedoFlags.vertexSymmetryInfoClearingSuppressed = true;
			// The temporary key is taken before any geometry changes, so it can be confirmed on
			// success or recovered in the catch block.
			modelDesigner.undoRedoManager.CreateTemperarySubDivisionKey( cs, cis_Component, pis_Poly, undoRedoFlags );
			// Smoothing-group data is recorded before subdividing, reapplied per component after
			// its mesh update, and cleared at the end on both success and failure.
			foreach ( ArrayList cpns in cis_Component )
				BaseComponent.RecordVertexSmoothGroupInfoRecord( cpns );
			try
			{
				for ( int i = 0; i < cs.Count; i++ )
				{
					CharacterHolder ch = (CharacterHolder)cs[ i ];
					foreach ( Component cpn in (ArrayList)cis_Component[ i ] )
					{
						if ( cpn.Disabled || cpn.Subdivided )
							continue;
						bool fillNewMoreBackFaceToPositiveSide = true;
						// Counts selected polygons on each side of the symmetry plane; a tie keeps
						// the positive side. With 3 positive and 5 negative, the rebuild favours
						// the negative side.
						if ( modelDesigner.IsSymmetryFlagOn && cpn.symmetryAxis > -1 )
						{
							int cCountPositive = 0, cCountNegative = 0;
							foreach ( Polygon p in cpn.ar_Polys )
								if ( p.selected )
								{
									if ( BasePolygon.IsSymmetricalPositive( p ) )
										cCountPositive++;
									else
										cCountNegative++;
								}
							if ( cCountNegative > cCountPositive )
								fillNewMoreBackFaceToPositiveSide = false;
						}
						ArrayList selectedPolys = new ArrayList();
						foreach ( Polygon p in cpn.ar_Polys )
							if ( p.selected )
								selectedPolys.Add( p );
						if ( selectedPolys.Count > 0 )
						{
							// When normals were edited beforehand, surrounding vertices are
							// flagged. This is done per vertex of every selected polygon if the
							// border is affected, otherwise per polygon.
							if ( cpn.normalsModifiedBeforeOperation )
							{
								if ( affectBorder )
								{
									foreach ( Polygon p in selectedPolys )
										foreach ( Vertex v in BasePolygon.GetVertexArray( p ) )
											BaseVertex.SetSurroundingVerticesNormalModifyFlags( v );
								}
								else
									foreach ( Polygon p in selectedPolys )
										BasePolygon.SetSurroundingVerticesNormalModifyFlags( p );
							}
							cpn.MergePolygonSelection( selectedPolys, ModelDesigner.SelectionOperator.replace );
							ArrayList affectedVertices;
							// Returns the newly created polygons and, through the out list, the
							// older vertices whose positions or neighbours changed.
							ArrayList newPolygons = Util.SubDividePolygons_SingleThread( cpn, selectedPolys, smoothMesh, affectBorder, out affectedVertices );
							if ( modelDesigner.sceneExplorerControl.HasRetopoReferenceObject )
							{ //do not use cpn.RebuildAllNormals() in this case!
								// Builds a duplicate-free list from the vertices of the new
								// polygons plus the affected vertices, so only these get fresh
								// normals and projection.
								ArrayList vs = new ArrayList();
								foreach ( Polygon p in newPolygons )
									foreach ( Vertex v in BasePolygon.GetVertexArray( p ) )
										if ( !vs.Contains( v ) )
											vs.Add( v );
								foreach ( Vertex v in affectedVertices )
									if ( !vs.Contains( v ) )
										vs.Add( v );
								cpn.UpdateNormals( vs, false );
								// All normals are captured before any vertex moves, so projecting
								// one vertex does not alter the normal used for the next.
								XnaVector3[] vs_NormalOri = new XnaVector3[ vs.Count ];
								for ( int iV = 0; iV < vs.Count; iV++ )
								{
									Vertex v = (Vertex)vs[ iV ];
									vs_NormalOri[ iV ] = BaseVertex.GetAverageNormal( v, false );
								}
								for ( int iV = 0; iV < vs.Count; iV++ )
								{
									Vertex v = (Vertex)vs[ iV ];
									XnaVector3 normalOri = vs_NormalOri[ iV ];
									// Projects in world space along the world-space normal, then
									// maps the hit back into component space with the inverse
									// combined transform. Vertices with no hit keep their
									// position.
									XnaVector3 pos = XnaVector3.TransformCoordinate( v.component.ar_VertexGeometryInfos[ v.vertexIndexInArray ].vPos_XXX, cpn.frame.CombinedTransformationMatrix );
									XnaVector3 normal = XnaVector3.TransformNormal( normalOri, cpn.frame.CombinedTransformationMatrix );
									Polygon editablePoly;
									XnaVector3 hitPoint;
									modelDesigner.sceneExplorerControl.GetNonScreenIntersectPoint( pos, normal, out editablePoly, out hitPoint );
									if ( editablePoly != null )
									{
										v.component.ar_VertexGeometryInfos[ v.vertexIndexInArray ].vPos_XXX =
											XnaVector3.TransformCoordinate( hitPoint, XnaMatrix.Invert( cpn.frame.CombinedTransformationMatrix ) );
									}
								}
							}
							if ( modelDesigner.IsSymmetryFlagOn && cpn.symmetryAxis > -1 )
							{
								Util.RebuildSymmetrySide( cpn, fillNewMoreBackFaceToPositiveSide );
							}
							// Mesh update comes before reapplying smoothing groups, and the
							// selection then becomes the new polygons.
							cpn.UpdateMesh();
							BaseComponent.ApplyVertexSmoothGroupInfoRecord( cpn, modelDesigner.IsSymmetryFlagOn );
							cpn.MergePolygonSelection( newPolygons, ModelDesigner.SelectionOperator.replace );
						}
					}
					// Profile data is recomputed once per character, after all its components are
					// processed.
					ch.ComputeProfileData();
				}
				modelDesigner.undoRedoManager.ConfirmTemperaryKey();
				modelDesigner.undoRedoManager.RemoveRedundantData();
			}
			catch ( Exception err )
			{
				// The exception text is shown only in debug mode; in every case the temporary undo
				// key is used to restore the prior state.
				if ( AbstractGraphicWindow.DebugingStatic )
					MessageBox.Show( err.ToString() );
				modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
			}
			foreach ( CharacterHolder ch in cs )
				BaseComponent.ClearVertexSmoothGroupInfoRecord( ch.components );
			modelDesigner.changeFlags.selectionChanged = true;
			// Restores the cursor saved before the operation, on both the success path and the
			// rollback path.
			modelDesigner.mainForm.Cursor = lastCursor;
			( (AbstractGraphicWindow)graphicWindow ).UpdateAllViews();
		}
	
	}
}
