/*
 * Builds the cut, symmetry, curve and boolean tools that share this designer, keeps settings
 * backing fields, parses culture-independent floats, and routes cursor snapping through a chain of
 * GetSnapPoint overloads. Each shorter overload fills in defaults, such as a null excluded
 * character, discarded out values, false draw-mesh force-on flags or a null exclusion list, and
 * calls the next longer one. The longest overload calls GetSnapPointCore. Real-time queries store
 * their result in the snapping clerk fields, which ClearSnappingClerck resets.
 */
using System;
using System.Collections;
using System.Globalization;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        #region operations

        /// <summary>The cut tool of the edge panel.</summary>
        public BaseCutOperation cutOperation;
        /// <summary>The surface cut tool of the polygon panel.</summary>
        public BaseCutOperation cutOperation_Polygon;
        /// <summary>
        /// Each of these tools is created once by CreateCutCurveAndBooleanOperations and receives
        /// this designer as its owner.
        /// </summary>
        public CalculateSymmetryOp calculateSymmetryOp;
        public CreateCurveOp createCurveOp;
        public AddCurvePointOp addCurvePointOp;

        /// <summary>Creates the operations of this part; called from the constructor with the other tools.</summary>
        private void CreateCutCurveAndBooleanOperations()
        {
            // The edge and polygon cut tools are two separate BaseCutOperation instances, each
            // bound to its own panel's checkbox and control, so the two panels do not share tool
            // state.
            this.cutOperation = new BaseCutOperation(this, this.mainForm.edgeModControl.cbxCut, this.mainForm.edgeModControl.cutOperationCtrl);
            this.cutOperation_Polygon = new BaseCutOperation(this, this.mainForm.polygonModControl.cbxCut, this.mainForm.polygonModControl.surfaceCutOperationCtrl);
            this.calculateSymmetryOp = new CalculateSymmetryOp(this);
            this.createCurveOp = new CreateCurveOp(this);
            this.addCurvePointOp = new AddCurvePointOp(this);
            this.booleanStackOp = new BooleanStackOp(this);
            ((SceneExplorerControlDerived)this.sceneExplorerControl).modelDesigner = this;
        }

        #endregion

        #region settings backing fields

        /// <summary>
        /// Static fields are shared by every ModelDesigner instance, so changing one affects all
        /// designers. The colour defaults are read from Vertex once, when the type is initialised.
        /// </summary>
        static bool allowEdgeLoopRingCollapseOnHighlightedEdge = true;
        static System.Drawing.Color modelSelectionColor = Vertex.SelectedColor;
        static System.Drawing.Color modelSoftColor = Vertex.MiddleWeightColor;
        static System.Drawing.Color modelSoftColor2 = Vertex.ZeroWeightColor;
        static System.Drawing.Color modelVertexColor = System.Drawing.Color.Black;
        /// <summary>
        /// The lasso and transparent-polygon flags start false, and the Keep flags start true.
        /// </summary>
        bool isLassoDefaultSelectionStyle;
        bool KeepSceneHierarchyInSceneExplorerInternal = true;
        bool KeepSteppingsInfoInManipulationWindwoInternal = true;
        bool KeepObjectListInSceneExplorerInternal = true;
        bool KeepRetopoInSceneExplorerInternal = true;
        bool IgnoreTransparentPolygonOnSelectionInternal;

        #endregion

        #region parsing

        /// <summary>
        /// Parses a number written with a dot as decimal separator (as in DXF files), whatever the
        /// culture of the machine.
        /// </summary>
        static bool float_TryParse(string s, out float value)
        {
            // With the invariant culture, "1.5" parses as 1.5 even where a comma is the local
            // decimal separator. NumberStyles.Float allows a sign, a decimal point, an exponent
            // and surrounding white space, but not thousands separators. So "1,5" fails, and value
            // is set to 0.
            return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        #endregion

        #region snapping

        /// <summary>The last snap found while the cursor moves (real-time detection); cleared when a tool starts or ends.</summary>
        public ReferenceVector3 snappingClerckPoint;
        /// <summary>
        /// Paired with snappingClerckPoint. GetSnapPoint and ClearSnappingClerck set and clear the
        /// two fields together.
        /// </summary>
        public object snappingClerckObject;

        /// <summary>Forgets the snap kept from real-time detection.</summary>
        public void ClearSnappingClerck()
        {
            this.snappingClerckPoint = null;
            this.snappingClerckObject = null;
        }

        /// <summary>
        /// Shortest form: no character is excluded, and neither what was hit nor the plane-snapping
        /// flag is returned.
        /// </summary>
        public ReferenceVector3 GetSnapPoint(bool realTimeSnap, ReferenceVector3 refPt, float x, float y, bool SnapToPlane, bool SnapToGridPoint, bool SnapToGridLine, bool SnapToFace, bool SnapToPolyCenter,
            bool SnapToEdge, bool SnapToEdgeMidPoint, bool SnapToVertex, bool SnapToSpline, bool SnapToObject, bool SnapToMesh)
        {
            return GetSnapPoint(realTimeSnap, refPt, x, y, SnapToPlane, SnapToGridPoint, SnapToGridLine, SnapToFace, SnapToPolyCenter, SnapToEdge, SnapToEdgeMidPoint, SnapToVertex, SnapToSpline, SnapToObject, SnapToMesh, null);
        }

        public ReferenceVector3 GetSnapPoint(bool realTimeSnap, ReferenceVector3 refPt, float x, float y, bool SnapToPlane, bool SnapToGridPoint, bool SnapToGridLine, bool SnapToFace, bool SnapToPolyCenter,
            bool SnapToEdge, bool SnapToEdgeMidPoint, bool SnapToVertex, bool SnapToSpline, bool SnapToObject, bool SnapToMesh, CharacterHolder excludedCharacter)
        {
            object snappedObject;
            // snappedObject is a throwaway local. Callers that need to know what was hit use an
            // overload with the out parameter.
            return GetSnapPoint(realTimeSnap, refPt, x, y, SnapToPlane, SnapToGridPoint, SnapToGridLine, SnapToFace, SnapToPolyCenter, SnapToEdge, SnapToEdgeMidPoint, SnapToVertex, SnapToSpline, SnapToObject, SnapToMesh, excludedCharacter, out snappedObject);
        }

        public ReferenceVector3 GetSnapPoint(bool realTimeSnap, ReferenceVector3 refPt, float x, float y, bool SnapToPlane, bool SnapToGridPoint, bool SnapToGridLine, bool SnapToFace, bool SnapToPolyCenter,
            bool SnapToEdge, bool SnapToEdgeMidPoint, bool SnapToVertex, bool SnapToSpline, bool SnapToObject, bool SnapToMesh, CharacterHolder excludedCharacter, out object snappedObject)
        {
            bool isOthographicPlaneSnapping;
            // The plane-snapping flag is discarded here.
            return GetSnapPoint(realTimeSnap, refPt, x, y, SnapToPlane, SnapToGridPoint, SnapToGridLine, SnapToFace, SnapToPolyCenter, SnapToEdge, SnapToEdgeMidPoint, SnapToVertex, SnapToSpline, SnapToObject, SnapToMesh, excludedCharacter, out snappedObject, out isOthographicPlaneSnapping);
        }

        public ReferenceVector3 GetSnapPoint(bool realTimeSnap, ReferenceVector3 refPt, float x, float y, bool SnapToPlane, bool SnapToGridPoint, bool SnapToGridLine, bool SnapToFace, bool SnapToPolyCenter,
            bool SnapToEdge, bool SnapToEdgeMidPoint, bool SnapToVertex, bool SnapToSpline, bool SnapToObject, bool SnapToMesh, CharacterHolder excludedCharacter, out object snappedObject, out bool isOthographicPlaneSnapping)
        {
            // Both draw-mesh force-on flags are passed as false, and the exclusion list as null.
            // The two flags sit between SnapToVertex and SnapToSpline in the longer signature, so
            // the argument order differs from this method's own parameters.
            return GetSnapPoint(realTimeSnap, refPt, x, y, SnapToPlane, SnapToGridPoint, SnapToGridLine, SnapToFace, SnapToPolyCenter, SnapToEdge, SnapToEdgeMidPoint, SnapToVertex, false, false,
                SnapToSpline, SnapToObject, SnapToMesh, excludedCharacter, null, out snappedObject, out isOthographicPlaneSnapping);
        }

        /// <summary>
        /// Resolves the cursor at (x, y) to a snap position through GetSnapPointCore. refPt, when
        /// given, is the point being moved, so grid snaps keep it on its plane. A real-time query
        /// (mouse move) also records its result as the clerk's last snap.
        /// </summary>
        public ReferenceVector3 GetSnapPoint(bool realTimeSnap, ReferenceVector3 refPt, float x, float y, bool SnapToPlane, bool SnapToGridPoint, bool SnapToGridLine, bool SnapToFace, bool SnapToPolyCenter,
            bool SnapToEdge, bool SnapToEdgeMidPoint, bool SnapToVertex, bool IsDrawMeshToolSnapToVertexForceOn, bool IsDrawMeshToolSnapToEdgeForceOn,
            bool SnapToSpline, bool SnapToObject, bool SnapToMesh, CharacterHolder excludedCharacter, ArrayList excludeChs, out object snappedObject, out bool isOthographicPlaneSnapping)
        {
            // A null exclusion list is replaced with a new empty ArrayList, so GetSnapPointCore
            // can read its Count without a null check.
            ReferenceVector3 snapPt = GetSnapPointCore(refPt, x, y, SnapToPlane, SnapToGridPoint, SnapToGridLine, SnapToFace, SnapToPolyCenter, SnapToEdge, SnapToEdgeMidPoint, SnapToVertex,
                IsDrawMeshToolSnapToVertexForceOn, IsDrawMeshToolSnapToEdgeForceOn, SnapToSpline, SnapToObject, SnapToMesh, excludedCharacter, excludeChs == null ? new ArrayList() : excludeChs,
                out snappedObject, out isOthographicPlaneSnapping);
            // Only real-time queries touch the clerk, and other queries leave the last real-time
            // snap in place. A null result is also stored, so a real-time query that finds nothing
            // clears the previous point and object.
            if (realTimeSnap)
            {
                this.snappingClerckPoint = snapPt;
                this.snappingClerckObject = snappedObject;
            }
            return snapPt;
        }

        #endregion
    }
}
