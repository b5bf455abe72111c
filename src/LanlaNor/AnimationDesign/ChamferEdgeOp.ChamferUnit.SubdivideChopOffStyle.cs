using System;
using System.Collections;

namespace LanlaNor.AnimationDesign {
	/// <summary>
	/// This class handles the livecyle of chamfering 1 or more edges of a mesh for a user.
	/// This is specialized version of a BaseExtrudeOp.
	/// </summary>
	public partial class ChamferEdgeOp : BaseExtrudeOp {
		private partial class ChamferUnit {
			#region SubdivideChopOffStyle
			/// <summary>
			/// Subdivides the selected internal loop edges into extrusionDivision segments and
			/// records every inserted vertex in edgeInsertVerts.
			/// </summary>
			public  void SubdivideChopOffStyle(int extrusionDivision) {
			   

				int newVertexCount, newEdgeCount, newPolygonCount;
				// Space for the new geometry is reserved before the edge selection and subdivision
				// below run.
				Util.ComputeNewGeometryForEdgeBridging(extrusionDivision,internalLoopEdges.Count, out newVertexCount, out newEdgeCount, out newPolygonCount);
				this.component.AllocateNewGeometryInMemory(newVertexCount, newEdgeCount, newPolygonCount);

				// Clear every selection first so the ring-connect step below acts only on the
				// internal loop edges; entries in ar_Edges can be null.
				foreach (Edge e in this.component.ar_Edges) {
					if (e != null) {
						e.selected = false;
					}
				}

				//Selected the internal loop edges that the user chamfered 
				//on the model.
				foreach (Edge e in this.internalLoopEdges) {
					e.selected = true;
				}
				ArrayList a_Vertex1 = new ArrayList();
				ArrayList a_Vertex2 = new ArrayList();
				ArrayList a_CoEdge2 = new ArrayList();
				ArrayList a_NewRatio = new ArrayList();


				//Perform the actual subdivide operation
				chamferEdgeOp.modelDesigner.RingConnectInternal(this.component, extrusionDivision,
					a_Vertex1, a_Vertex2, a_CoEdge2, a_NewRatio, vertexUVInsertInfoHolders, true);


				// The four lists are read in step by the same index i.
				for (int i = 0; i < a_Vertex1.Count; i++) {
					this.edgeInsertVerts.Add(new EdgeInsertVertex((Vertex)a_Vertex1[i], (float)a_NewRatio[i], (BaseVertex)a_Vertex2[i],
						(BaseVertex)a_CoEdge2[i]));
				}
			}
			#endregion
		}
	}
}
