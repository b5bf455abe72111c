using System.Collections;
using System.Threading;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class Strln_DrawRetopo
        {
            // The line or guide line under the cursor, and the line being drawn.
            CharacterHolder underCursorCharacter;
            CharacterHolder underCursorGuideLine;
            CharacterHolder chCurve;
            /// <summary>Helper (guide) lines; frozen guide lines are not picked.</summary>
            ArrayList guideLines = new ArrayList();
            bool guideLineFrozen;
            /// <summary>Set when the screen data of the lines must be built again; running passes stop early.</summary>
            public bool updateScrDataRequired;
            /// <summary>Undo records a caller can roll back while several patches are processed.</summary>
            ModelDesigner.UndoRedoManager.Record multiplePatchesProcessRecoverKey;
            ModelDesigner.UndoRedoManager.Record multiplePatchesProcessRecoverKey2;
            /// <summary>The edge drag (loop extrude, bridge, transform spline) in progress, null when none is.</summary>
            EdgeDragUnit edgeDragUnit;

            public bool HasTransformSplineCreated
            {
                get { return edgeDragUnit != null && edgeDragUnit.chTransformSpline != null; }
            }

            /// <summary>The drawn lines (curve characters) the best-fit view frames.</summary>
            public ArrayList GetLineObjectsForBestFitViewCalculation()
            {
                ArrayList lines = new ArrayList();
                foreach (object o in chCurves)
                    if (o is CharacterHolder)
                        lines.Add(o);
                return lines;
            }

            /// <summary>With no lines, the best-fit view centres on the current snapping point.</summary>
            public ReferenceVector3 InterestPointForBestFitViewCalculation
            {
                get { return StreamLineTool.SnappingPoint; }
            }

            private partial class EdgeDragUnit
            {
                Strln_DrawRetopo op;
                ArrayList vertexHolders;
                ArrayList transformSplineVerts;
                ArrayList bridgeVerts, bridgeVerts2;

                public CharacterHolder chTransformSpline;
                CharacterHolder chTransformSplineCopied;
                static CharacterHolder chTransformSpline_static, chTransformSplineCopied_static;
                CharacterHolder retopoSpline;
                CharacterHolder bridgingToSplineCh;
                CubicPoint highlightedSplintPt;
                bool highlightedSplintPtMoved;
                int[] transformSplinePtSymmetryInfo;
                bool transformSplineEvenSpacing;
                float[] attachedVertexPositionsInCurve;
                float[] attachedVertexPositionsInCurve_EvenSpace;
                ArrayList transformVerts = new ArrayList();
                bool updating;
                System.Drawing.Point mouseDownPtPrev2;

                // Patch fill between two horizontal and two vertical splines.
                CharacterHolder[] splinesH, splinesV;
                Vertex[] vertsHA, vertsHB, vertsVA, vertsVB;
                float[] positionsHA, positionsHB, positionsVA, positionsVB;
                Vertex cornerVert;
                Edge edgeA, edgeB;

                // Loop extrude state.
                Vector3 vCursor;
                Vector3 vCenter;
                Vector3 loopCenter;
                Vector3[] loopPositions;
                ReferenceVector3 refLoopNormal;
                ReferenceVector3 refVAxis;
                ReferenceMatrix refStartMatrix;
                Matrix endMatrix = Matrix.Identity;
                float edgeScale = 1f;
                float edgeRotationAngle;
                float curveOffset;
                bool cursorDir;
                bool cursorDirFlagSetOnLoopExtrude;
                bool loopSnapped;
                bool loopSnappedToRetopoRefObject;
                bool snapToLoopCenter;
                bool isBorderExtrude;
                bool bridgingToSpline;
                bool bridgingToBorder;

                // The cut line is traced on a worker thread from these inputs into these outputs.
                Thread cutlineThread;
                bool threadTimeToolLong;
                Vector3 planePt_Thread, planeNormal_Thread;
                ArrayList arPts_Thread = new ArrayList();
                ArrayList arCloseFlags_Thread = new ArrayList();
            }
        }
    }
}
