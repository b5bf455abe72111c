/*
 * Keeps a list of Curve objects on a character skeleton and drives them from animation data. Curve
 * 0 is the one most properties, the closest-point search and the string constraint read. Each
 * update rebuilds every curve's points from the keyed steps of the bone action's curve actions,
 * then lets the base character update. After that, a chain of frames on another character can be
 * bent along curve 0. Static helpers turn a world position into a normalized length along a curve,
 * either where it crosses a horizontal plane or at the closest point. A static device list and a
 * shared line container hold one Line per Direct3D device; InitializeCharacter adds entries and
 * device_Disposing removes them.
 */
namespace LanlaNor {
    using SlimDX;
    using SlimDX.Direct3D9;
    using System.IO;
    using System.Collections;
    using System.Windows.Forms;

    using System;

    public partial class CurveCharacter : Character, ICurveHolder {
        /// <summary>
        /// Owned Curve instances. The full constructor seeds one curve, and
        /// UpdateCurvesFromCurveAction rebuilds the list whenever its count differs from the number
        /// of curve actions.
        /// </summary>
        public ArrayList curves = new ArrayList();

        /// <summary>
        /// Returns true with the normalized position (0 to 1 of TotalLength) of the first place
        /// where the chosen curve crosses the plane Y = yWorld. Returns false, with the out value
        /// left at 0, when the curve is missing, has fewer than two points, has no segments or
        /// never reaches the plane.
        /// </summary>
        public static bool FindXZPlaneIntersectPosition(CurveCharacter curveCharacter, int curveIndex, float yWorld, out float lengthFromCurveStartPoint) {
            lengthFromCurveStartPoint = 0f;

            Curve curve = curveCharacter.GetCurve(curveIndex);
            if (curve != null && curve.points.Count > 1 && curve.segments.Count > 0) {
                // Takes the first child frame's combined matrix, or the root's when there is no
                // child, and multiplies it by the inverse of the selected present target's
                // directional view matrix. Segment sample points are compared with yWorld in the
                // resulting space.
                Matrix toWolrdMatrix = (curveCharacter.frameRoot.FirstChild != null ? (FrameDerived) curveCharacter.frameRoot.FirstChild : curveCharacter.frameRoot).CombinedTransformationMatrix * Matrix.Invert(AbstractGraphicWindow.PresentTarget.GetDirectionalViewDefinitionMatrix(curveCharacter.graphicWindow.selectedPresentTarget));
                // The tolerance scales with the object's size; for example, ObjectRadius 50 gives
                // 0.005.
                float epsilon = 0.0001f * curveCharacter.ObjectRadius;
                for (int i = 0; i < curve.segments.Count; i++) {
                    CubicCurveSegment cubicSegment = (CubicCurveSegment) curve.segments[i];
                    Vector3[] vPt3DsTransforemd = new Vector3[cubicSegment.vPts.Length];
                    // The Y range of the transformed sample points lets a segment that cannot
                    // reach the plane be skipped without testing its pieces.
                    float maxY = float.MinValue;
                    float minY = float.MaxValue;
                    for (int j = 0; j < cubicSegment.vPts.Length; j++) {
                        Vector3 trunsfored = Vector3.TransformCoordinate(cubicSegment.vPts[j], toWolrdMatrix);
                        vPt3DsTransforemd[j] = trunsfored;
                        if (maxY < vPt3DsTransforemd[j].Y)
                            maxY = vPt3DsTransforemd[j].Y;

                        if (minY > vPt3DsTransforemd[j].Y)
                            minY = vPt3DsTransforemd[j].Y;
                    }


                    // Widening by epsilon keeps a plane that only touches a segment's top or
                    // bottom sample inside the range.
                    minY -= epsilon;
                    maxY += epsilon;
                    if (yWorld > minY && yWorld < maxY) {
                        // Each segment is handled as a polyline through its sample points, and t
                        // is the fraction along the piece from point j to point j + 1.
                        for (int j = 0; j < cubicSegment.vPts.Length - 1; j++) {
                            float t = Single.NaN;
                            // A sample already lying on the plane is taken directly, so a piece
                            // nearly parallel to the plane never reaches the intersection math.
                            if (Math.Abs(vPt3DsTransforemd[j].Y - yWorld) < epsilon) {
                                t = 0;
                            } else if (Math.Abs(vPt3DsTransforemd[j + 1].Y - yWorld) < epsilon) {
                                t = 1;
                            } else {
                                Vector3 vPtOnPlane;
                                // Intersects the infinite line through the piece with the
                                // horizontal plane through (0, yWorld, 0).
                                if (My3DUtil.GetLineIntersectionPointOnPlane(vPt3DsTransforemd[j], vPt3DsTransforemd[j + 1] - vPt3DsTransforemd[j], new Vector3(0f, yWorld, 0f), new Vector3(0f, 1f, 0f), out vPtOnPlane)) {
                                    Vector3 vDiff = vPtOnPlane - vPt3DsTransforemd[j];
                                    Vector3 vDiffToNest = vPt3DsTransforemd[j + 1] - vPt3DsTransforemd[j];
                                    // Accepts the hit only when it lies on the piece itself: in
                                    // the piece's direction and no farther than its end. For
                                    // example, a piece rising from Y 0 to Y 10 with yWorld 4 gives
                                    // t = 0.4.
                                    if (Vector3.Dot(vDiff, vDiffToNest) >= 0 && vDiff.Length() <= vDiffToNest.Length()) {
                                        t = vDiff.Length() / vDiffToNest.Length();
                                        // A zero-length piece divides by zero, so t falls back to
                                        // the piece start.
                                        if (Single.IsNaN(t) || Single.IsInfinity(t)) {
                                            t = 0f;
                                        }
                                    }
                                }
                            }

                            // The first accepted hit wins. Its length inside the segment plus
                            // segLengths[i - 1], the length before segment i, is divided by
                            // TotalLength; a zero total yields 0.
                            if (!Single.IsNaN(t)) {
                                lengthFromCurveStartPoint = CubicCurveSegment.GetInSegmentLength(cubicSegment, j, t);
                                lengthFromCurveStartPoint = lengthFromCurveStartPoint + (i > 0 ? curve.segLengths[i - 1] : 0);
                                lengthFromCurveStartPoint = curve.TotalLength == 0 ? 0 : lengthFromCurveStartPoint / curve.TotalLength;
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Linear search by reference. The returned index is also the slot used in lists kept
        /// parallel to devices, and -1 means the device is not registered.
        /// </summary>
        private static int GetDeviceIndex(Device device) {
            for (int i = 0; i < devices.Count; i++) {
                if ((Device) devices[i] == device) {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Reads the entry for a device from a list kept parallel to devices. Returns null for an
        /// unknown device, an index past the list's end or an empty slot.
        /// </summary>
        private static object GetStaticDeviceObject(ArrayList objects, Device device) {
            int deviceIndex = GetDeviceIndex(device);
            if (deviceIndex > -1 && deviceIndex < objects.Count && objects[deviceIndex] != null) {
                return objects[deviceIndex];
            }
            return null;
        }

        /// <summary>
        /// Registers a device only once. The shared LineContainer is created on first use, and each
        /// device gets its own Line of width 1.
        /// </summary>
        private static void SetStaticProperties(Device device) {
            if (GetDeviceIndex(device) == -1) {
                devices.Add(device);
                if (curveLineContainer == null) {
                    curveLineContainer = new LineContainer();
                }
                Line line = new Line(device);
                line.Width = 1f;
                curveLineContainer.AddLine(line, device);
            }
        }

        /// <summary>
        /// Event handler whose sender must be the Device itself. It undoes SetStaticProperties, so
        /// the device would register again on its next InitializeCharacter.
        /// </summary>
        public static void device_Disposing(object sender, EventArgs e) {
            Device device = (Device) sender;
            curveLineContainer.DeleteLine(device);
            devices.Remove(device);
        }

        /// <summary>
        /// Same search with no reference plane direction.
        /// </summary>
        public static void GetClosestPointOnCurve(CurveCharacter curveCharacter, Vector3 vPt, float tolerance, out float lengthFromCurveStartPoint, out Vector3 vPtOnLine) {
            GetClosestPointOnCurve(curveCharacter, vPt, (ReferenceVector3) null, tolerance, out lengthFromCurveStartPoint, out vPtOnLine);
        }

        /// <summary>
        /// Uses curve 0 only. Sample points are transformed by GetCurveHoldingMatrix and each
        /// polyline piece is searched for the point nearest vPt. The best hit becomes a normalized
        /// length, which GetPoint then evaluates into vPtOnLine.
        /// </summary>
        public static void GetClosestPointOnCurve(CurveCharacter curveCharacter, Vector3 vPt, ReferenceVector3 refPlaneDir, float tolerance, out float lengthFromCurveStartPoint, out Vector3 vPtOnLine) {
            lengthFromCurveStartPoint = 0f;
            vPtOnLine = Vector3.Zero;
            Curve curve = curveCharacter.GetCurve(0);
            Matrix holdingMatrix = curveCharacter.GetCurveHoldingMatrix();
            float minDistance = float.MaxValue;
            if (curve.points.Count > 1 && curve.segments.Count > 0) {
                for (int i = 0; i < curve.segments.Count; i++) {
                    CubicCurveSegment cubicSegment = (CubicCurveSegment) curve.segments[i];
                    int numPts = cubicSegment.vPts.Length;
                    Vector3[] ptsWorld = new Vector3[numPts];
                    // One direction and one degenerate flag per piece. A piece whose ends coincide
                    // normalizes to the zero vector.
                    Vector3[] dirs = new Vector3[numPts - 1];
                    bool[] degenerated = new bool[numPts - 1];
                    for (int j = 0; j < numPts; j++) {
                        ptsWorld[j] = Vector3.TransformCoordinate(cubicSegment.vPts[j], holdingMatrix);
                    }

                    for (int j = 0; j < numPts - 1; j++) {
                        dirs[j] = My3DUtil.NormalizeVector3(ptsWorld[j + 1] - ptsWorld[j]);
                        degenerated[j] = dirs[j] == Vector3.Zero;
                    }

                    for (int j = 0; j < numPts - 1; j++) {
                        Vector3 toPt = vPt - ptsWorld[j];
                        float distance;
                        float t;
                        // A degenerate piece is measured from its start point only.
                        if (degenerated[j]) {
                            distance = toPt.Length();
                            t = 0f;
                        } else {
                            float projected = Vector3.Dot(toPt, dirs[j]);
                            Vector3 foot = ptsWorld[j] + projected * dirs[j];
                            // Because dirs[j] is unit length, this equals projected divided by the
                            // piece length. For a piece of length 10, a projection of 4 gives 0.4;
                            // a projection of -3 gives -0.3, which is clamped to 0 so the foot
                            // sits at the piece start.
                            t = Math.Sign(projected) * (foot - ptsWorld[j]).Length() / (ptsWorld[j + 1] - ptsWorld[j]).Length();
                            t = Math.Max(0f, Math.Min(1f, t));
                            foot = ptsWorld[j] + t * (ptsWorld[j + 1] - ptsWorld[j]);
                            distance = (vPt - foot).Length();
                        }

                        // Strict comparison keeps the earlier piece when two distances tie.
                        if (minDistance > distance) {
                            minDistance = distance;
                            float length = CubicCurveSegment.GetInSegmentLength(cubicSegment, j, t);
                            length += i > 0 ? curve.segLengths[i - 1] : 0f;
                            lengthFromCurveStartPoint = curve.TotalLength == 0f ? 0f : length / curve.TotalLength;
                        }
                    }
                }
            }
            // If the curve has no segments, the parameter stays 0, so the curve is evaluated at
            // its start.
            curveCharacter.GetPoint(0, lengthFromCurveStartPoint, true, out vPtOnLine, out Vector3 _, out int _);
        }

        /// <summary>
        /// Reports the design visibility flag.
        /// </summary>
        public bool curveVisible => isDesignVisible;

        /// <summary>
        /// Properties from here down to numCurves read only curve 0.
        /// </summary>
        public bool IsVlid => GetCurve(0).IsValid;

        public bool IsEnclosed => GetCurve(0).isEnclosed;

        public int NumPoints => GetCurve(0).points.Count;

        public float TotalLength => GetCurve(0).TotalLength;

        public float WorldLengthToCurveSpaceLengthConversionRate => GetCurve(0).WorldLengthToCurveSpaceLengthConversionRate;

        public float ComputeLengthInWorldSpace() => GetCurve(0).ComputeLengthInWorldSpace();

        public int numCurves => curves.Count;

        public override Vector3 ObjectCenter => Position;

        /// <summary>
        /// True only when there is exactly one curve and it carries control break points data
        /// (curveCBPts).
        /// </summary>
        public bool IsCBCurve => (curves.Count == 1 && ((Curve) curves[0]).curveCBPts != null);

        /// <summary>
        /// True only when there is exactly one curve and it has break points.
        /// </summary>
        public bool HasCurveBreakPoints => (curves.Count == 1 && ((Curve) curves[0]).breakPts != null);

        public int cpAVertexIndex = -1, cpAEdgeIndex = -1;


        public int cpBVertexIndex = -1, cpBEdgeIndex = -1;

        /// <summary>
        /// Leaves curves empty. Clone and CreateAnimationBlendingCharacter start from this
        /// constructor.
        /// </summary>
        public CurveCharacter() { }

        public CurveCharacter(int characterID,
                            int meshID,
                            string meshGUID,
                            bool isMeshIntrinsic,

                            string characterName,
                            string typeName,
                            string characterGroupName,
                            string characterGuid,
                            bool isCharacterIntrinsic,
                            string bodyMeshPath,
                            string bodyMeshFileName,
                            AbstractGraphicWindow graphicWindow,
                            bool isInDesignMode,
                            bool isInModifying
            )
            : base(characterID,
                            meshID,
                            meshGUID,
                            isMeshIntrinsic,

                            characterName,
                            typeName,
                            characterGroupName,
                            characterGuid,
                            isCharacterIntrinsic,
                            bodyMeshPath,
                            bodyMeshFileName,
                            graphicWindow,
                            isInDesignMode,
                            isInModifying
            )
        {
            // Clears both face-order flags before the first curve is added with this character as
            // its owner.
            renderBackFaceFirstInNoneCullMode = false;
            renderFrontFaceFirstInNoneCullMode = false;
            curves.Add(new Curve(this));
        }

        /// <summary>
        /// Later code casts boneAction to CurveCharacterAnimation, so bone actions for this type
        /// must come from this factory.
        /// </summary>
        public override BoneAction CreateNewBoneAction(BoneAction.Type boneActionType, float scale) {
            return new CurveCharacterAnimation(this, boneActionType, scale);
        }

        /// <summary>
        /// Passes this character to the static overload.
        /// </summary>
        public override MemoryStream GetAnimationSepecialDataSetStream() {
            return GetAnimationSepecialDataSetStream(this);
        }

        /// <summary>
        /// Passes this character to the static overload, which fills all three out values.
        /// </summary>
        public override void SetSpecialAnimationData(MemoryStream st, BoneAction boneAction, out IUseTexcturePack txUser, out string txCharacterGuid, out string txMeshGuid) {
            SetSpecialAnimationData(this, st, boneAction, out txUser, out txCharacterGuid, out txMeshGuid);
        }

        /// <summary>
        /// Registers the device before base initialization; SetStaticProperties checks for
        /// duplicates as well.
        /// </summary>
        public override bool InitializeCharacter(Device device) {
            int deviceIndex = GetDeviceIndex(device);
            if (deviceIndex == -1) {
                SetStaticProperties(device);
            }
            return base.InitializeCharacter(device);
        }

        /// <summary>
        /// lineList and the explosion values are copied, and curves are copied through
        /// TransplantCurveData so each copy belongs to the clone. The base Clone(clonedCharacter)
        /// then fills in the rest.
        /// </summary>
        public override Character Clone() {
            CurveCharacter clonedCharacter = new CurveCharacter();
            clonedCharacter.lineList = lineList;
            TransplantCurveData(clonedCharacter);
            clonedCharacter.explodeSpinSpeed = explodeSpinSpeed;
            clonedCharacter.explodeSpinDir = explodeSpinDir;
            clonedCharacter.explodeInfluenceDir = explodeInfluenceDir;
            clonedCharacter.explodeMatrice = explodeMatrice;
            clonedCharacter.explodeInfluenceCenter = explodeInfluenceCenter;
            clonedCharacter.explosionSize = explosionSize;
            return Clone(clonedCharacter);
        }
        /// <summary>
        /// Empties every owned curve but keeps them in the list. The guide and present curves are
        /// also set to null, so DrawCurve creates a present curve again when needed.
        /// </summary>
        public void Clear() {
            foreach (Curve curve in curves) {
                curve.Clear();
            }
            if (guideLineCurve != null) {
                guideLineCurve.Clear();
                guideLineCurve = null;
            }
            if (presentCurve != null) {
                presentCurve.Clear();
                presentCurve = null;
            }
        }

        /// <summary>
        /// Curve data is cleared before the base character is disposed.
        /// </summary>
        public override void Dispose() {
            Clear();
            base.Dispose();
        }

        /// <summary>
        /// A new list keeps the clone from sharing curves with this character; each Curve.Clone
        /// receives the new owner.
        /// </summary>
        private void TransplantCurveData(CurveCharacter character) {
            character.curves = new ArrayList();
            foreach (Curve curve in curves) {
                character.curves.Add(curve.Clone(character));
            }
        }

        /// <summary>
        /// The blending character starts from the parameterless constructor, with no curves, before
        /// it is filled.
        /// </summary>
        public override void CreateAnimationBlendingCharacter(bool createEmbededBlendingCharacterToo) {
            animationBlendingCharacter = new CurveCharacter();
            FillAnimationBlendingCharacter(createEmbededBlendingCharacterToo);
        }

        /// <summary>
        /// Builds a two-frame skeleton: a root rotated 90 degrees about Y, and a child turned 90
        /// degrees about Z that carries an empty mesh container. TransformMatrixPrev is set equal
        /// to TransformationMatrix on each frame, so the first update sees no earlier motion.
        /// </summary>
        public void Build() {
            // this one is for creating a curve from nothing
            frameRoot = new FrameDerived();
            frameRoot.character = this;
            frameRoot.isBoneFrame = true;
            frameRoot.Name = FrameRootDefaultName;
            frameRoot.TransformationMatrix = Matrix.RotationY((float) Math.PI * 0.5f);
            frameRoot.TransformMatrixPrev = frameRoot.TransformationMatrix;

            FrameDerived frame = new FrameDerived();
            frame.character = this;
            frame.Name = "Bone_Second";
            frame.isBoneFrame = true;
            frame.MeshContainer = new MeshContainerDerived();
            frame.TransformationMatrix = Matrix.RotationZ((float) Math.PI * 0.5f);
            frame.TransformMatrixPrev = frame.TransformationMatrix;
            frameRoot.AppendChild(frame);

            // objectRadius is reset to 50 only when there is no curve or curve 0 has no points, so
            // a curve loaded earlier keeps its own radius.
            objectRadiusStatic = 50f;
            if (curves == null || curves.Count == 0 || ((Curve) curves[0]).points.Count == 0) {
                objectRadius = 50f;
            }

            objectCenter = Vector3.Zero;
        }

        /// <summary>
        /// The file argument is not read; the skeleton is always built from scratch.
        /// </summary>
        protected override void CreateAnimation(string file) {
            Build(); // this one is for creating a curve from nothing
        }

        /// <summary>
        /// Adds nothing to the base placement.
        /// </summary>
        public override void SetOnGroundPosition(Vector3 vPos) {
            base.SetOnGroundPosition(vPos);
        }

        /// <summary>
        /// Updates explodeMatrice for the frame. It does nothing but store the size when the size
        /// is 0 and initializing is false.
        /// </summary>
        private void SetExplosion(bool initializing, float explosionSize, float explosionGravity, float explosionTime, float downTime, bool isSwirling) {
            this.explosionSize = explosionSize;
            if (explosionSize != 0 || initializing) {
                if (initializing) {
                    // Spin speed is drawn from [0, 20). Each random axis component lies in [-0.5,
                    // 0.5), and a zero vector falls back to +X.
                    explodeSpinSpeed = 20 * (float) random.NextDouble();
                    float x = (float) random.NextDouble() - 0.5f;
                    float y = (float) random.NextDouble() - 0.5f;
                    float z = (float) random.NextDouble() - 0.5f;
                    Vector3 dir = new Vector3(x, y, z);
                    if (dir != Vector3.Zero) {
                        dir.Normalize();
                    } else {
                        dir = new Vector3(1f, 0f, 0f);
                    }

                    explodeSpinDir = dir;
                    x = (float) random.NextDouble() - 0.5f;
                    y = (float) random.NextDouble() - 0.5f;
                    z = (float) random.NextDouble() - 0.5f;
                    Vector3 explodeInfluenceDir = new Vector3(x, y, z);
                    if (explodeInfluenceDir != Vector3.Zero) {
                        explodeInfluenceDir.Normalize();
                    } else {
                        explodeInfluenceDir = new Vector3(1f, 0f, 0f);
                    }

                    this.explodeInfluenceDir = explodeInfluenceDir;
                }

                // The root's combined transform relative to ObjectMatrix; its origin becomes the
                // influence center. With a size of 0 or less, explodeMatrice ends the call holding
                // this relative transform.
                explodeMatrice = frameRoot.CombinedTransformationMatrix * Matrix.Invert(ObjectMatrix);
                explodeInfluenceCenter = Vector3.TransformCoordinate(Vector3.Zero, explodeMatrice);

                // A center farther than 0.001 from the object origin replaces the random
                // direction, so the object is pushed outward from the origin toward that center.
                if (explodeInfluenceCenter.Length() > 0.001f) {
                    explodeInfluenceDir = explodeInfluenceCenter;
                    explodeInfluenceDir.Normalize();
                }

                if (explosionSize > 0) {
                    // Moves the object explosionSize units along the influence direction.
                    Matrix m = Matrix.Translation(explosionSize * explodeInfluenceDir);

                    if (isSwirling) {
                        // Swirling rotates about the spin axis through the influence center by an
                        // angle of explosionTime times explodeSpinSpeed, before the outward move.
                        m = Matrix.Translation(-explodeInfluenceCenter) *
                            Matrix.RotationAxis(explodeSpinDir, explosionTime * explodeSpinSpeed) *
                            Matrix.Translation(explodeInfluenceCenter) * m;
                    }

                    if (explosionGravity > 0) {
                        Vector3 downni = new Vector3(0f, -1f, 0f);
                        // World down expressed in object space, so the gravity offset combines
                        // with the object-space matrix m.
                        Vector3 gravibvector = Vector3.TransformNormal(downni, Matrix.Invert(ObjectMatrix));
                        Matrix m2 = m * Matrix.Translation(explosionGravity * downTime * gravibvector);
                        // Finds where the object origin would land in the world. For example, a
                        // landing Y of -3 over ground at 0 gives a depth of -3, and the
                        // translation below lifts the object back to the ground when ObjectMatrix
                        // has no scaling.
                        Vector3 potPos = Vector3.TransformCoordinate(Vector3.Zero, m2 * ObjectMatrix);
                        float groundHeight = graphicWindow.GroundHeightField(potPos.X, potPos.Y, potPos.Z).height;
                        // When gravity would carry the object below the ground, it is shifted back
                        // along the gravity vector by its depth below the ground.
                        if (potPos.Y - groundHeight < 0) {
                            m2 = m2 * Matrix.Translation((potPos.Y - groundHeight) * gravibvector);
                        }
                        explodeMatrice = m2;
                    } else {
                        explodeMatrice = m;
                    }

                }
            }
        }

        /// <summary>
        /// The explosion distance scales with object size; for example, maxExplosionSize 0.5 and
        /// objectRadius 50 give 25.
        /// </summary>
        public override void SetMeshExplodeMatrices(bool initializing, float maxExplosionSize, float explosionGravity, float explosionTime, float downTime, bool isSwirling) {
            base.SetMeshExplodeMatrices(initializing, maxExplosionSize, explosionGravity, explosionTime, downTime, isSwirling);
            float explosionSize = maxExplosionSize * this.objectRadius;
            SetExplosion(initializing, explosionSize, explosionGravity, explosionTime, downTime, isSwirling);
        }

        /// <summary>
        /// Returns null for any index outside the list, including negative ones.
        /// </summary>
        public Curve GetCurve(int curveIndex) {
            if (curveIndex > -1 && curveIndex < curves.Count) {
                return (Curve) curves[curveIndex];
            }
            return null;
        }

        /// <summary>
        /// Returns null when there is no animation, no curve action object or the index is out of
        /// range.
        /// </summary>
        public CurveCharacter.CurveAction GetCurveAction(int index) {
            CurveCharacterAnimation curveCharacterAnimation = (CurveCharacterAnimation) boneAction;
            if (curveCharacterAnimation != null && curveCharacterAnimation.curveActionObject != null && (index > -1 && index < curveCharacterAnimation.curveActionObject.curveActions.Count)) {
                return (CurveAction) curveCharacterAnimation.curveActionObject.curveActions[index];
            }
            return null;
        }

        /// <summary>
        /// Rebuilds each curve's points from its curve action at the given time reading;
        /// unconditional also processes actions whose maxActionTime is 0. When the counts differ,
        /// the list is replaced with fresh curves, which also drops any earlier highlighting.
        /// </summary>
        public void UpdateCurvesFromCurveAction(float timeScaleReading, bool unconditional) {
            CurveCharacterAnimation curveCharacterAnimation = (CurveCharacterAnimation) boneAction;
            if (curveCharacterAnimation.curveActionObject.curveActions.Count != curves.Count) {
                // in case the curve action count has changed
                curves.Clear();
                for (int i = 0; i < curveCharacterAnimation.curveActionObject.curveActions.Count; i++) {
                    curves.Add(new Curve(this));
                }
            }

            for (int i = 0; i < curveCharacterAnimation.curveActionObject.curveActions.Count; i++) {
                // Visits curves 1 through n - 1 and then curve 0. Curve 0 is therefore rebuilt
                // after every other curve, so its attached vertices read their updated shapes.
                // Other curves read curve 0 as it stood from the previous update.
                int x = i + 1;
                if (x == curveCharacterAnimation.curveActionObject.curveActions.Count) {
                    x = 0;
                }

                CurveAction curveAction = (CurveAction) curveCharacterAnimation.curveActionObject.curveActions[x];
                Curve curve = (Curve) curves[x];
                if (curveAction.maxActionTime > 0 || unconditional) {
                    if (curveAction.curveVertexActions != null && curveAction.curveVertexActions.Length > 0) {
                        // In design mode, the indices of highlighted points are saved so
                        // highlighting survives the rebuild.
                        ArrayList pointsHighlited = new ArrayList();
                        if (isInDesignMode) {
                            for (int i2 = 0; i2 < curve.points.Count; i2++) {
                                if (((CubicPoint) curve.points[i2]).highLighted) {
                                    pointsHighlited.Add(i2);
                                }
                            }
                        }

                        curve.points.Clear();
                        foreach (CurveVertexAction curveVertexAction in curveAction.curveVertexActions) {
                            // Gets the step at or before the time reading and the one after it;
                            // next is null after the last step.
                            curveVertexAction.GetCurrentAndNextSteps(timeScaleReading, out CurveVertexActionStep curr, out int indx, out CurveVertexActionStep next, out int nextIndex);
                            CubicPoint dPt;
                            float l = 0f;
                            Curve curveAttachTo = GetCurve(curveVertexAction.curveAttachToIndex);
                            // An exact hit on a step, or no later step, copies the step's point
                            // without its highlight.
                            if (timeScaleReading == curr.timeScaleReading || next == null) {
                                dPt = curr.point.Clone();
                                dPt.highLighted = false;
                                if (curveAttachTo != null && curveAttachTo.IsValid) {
                                    l = curr.curveAttachingPos;
                                }
                            } else {
                                float f1 = curr.timeScaleReading;
                                float f2 = next.timeScaleReading;
                                // Normalized time between the two steps; for example, steps at 10
                                // and 20 with a reading of 15 give 0.5 before GetSoftedElapseTime
                                // reshapes it. Position and both tangents are then blended
                                // linearly.
                                float l1 = (float) (timeScaleReading - f1) / (float) (f2 - f1);
                                l1 = My3DUtil.GetSoftedElapseTime(l1, curr);
                                float l2 = 1f - l1;
                                dPt = new CubicPoint {
                                    vPos = l2 * curr.point.vPos + l1 * next.point.vPos,
                                    inTangent = l2 * curr.point.inTangent + l1 * next.point.inTangent,
                                    outTangent = l2 * curr.point.outTangent + l1 * next.point.outTangent
                                };

                                if (curveAttachTo != null && curveAttachTo.IsValid) {
                                    if (curveAttachTo.isEnclosed) {
                                        // On a closed attach curve the parameter takes the shorter
                                        // way around. From 0.9 to 0.1, dif is -0.8, so l = 0.9 +
                                        // 0.2 * l1 and reaches 1.0 halfway; l can therefore pass 1
                                        // or drop below 0.
                                        float dif = next.curveAttachingPos - curr.curveAttachingPos;
                                        if (Math.Abs(dif) > 0.5f) {
                                            l = curr.curveAttachingPos - Math.Sign(dif) * l1 * (1 - Math.Abs(dif));
                                        } else {
                                            l = curr.curveAttachingPos + l1 * dif;
                                        }

                                    } else {
                                        // On an open attach curve the parameter is interpolated
                                        // directly.
                                        l = l2 * curr.curveAttachingPos + l1 * next.curveAttachingPos;
                                    }
                                }
                            }

                            // An attached vertex takes its position from the other curve; its
                            // tangents stay as copied or blended.
                            if (curveAttachTo != null && curveAttachTo.IsValid) {
                                GetPoint(curveVertexAction.curveAttachToIndex, l, false, out Vector3 vPosLine, out Vector3 n, out int n2);
                                dPt.vPos = vPosLine;
                            }

                            curve.points.Add(dPt);
                        }


                        // Closure must be set before the segments are computed. Auto-naturalizing
                        // derives segment data from all points, while the other path sets up
                        // segments from the points as given.
                        curve.isEnclosed = curveAction.isCurveEnclosed;
                        if (curveAction.isCurveAutoNatralizing) {
                            ComputeDataFromAllPoints(this, x);
                        } else {
                            SetupCurveSegment(this, x);
                        }

                        // The radius is recomputed, and a saved highlight is reapplied only if its
                        // index still exists after the rebuild.
                        if (isInDesignMode) {
                            ComputeObjectRadius(this, x);
                            foreach (int ix in pointsHighlited) {
                                if (ix < curve.points.Count && ix > -1) {
                                    ((CubicPoint) curve.points[ix]).highLighted = true;
                                }
                            }
                        }

                    } else {
                        // An action with no vertex actions leaves an empty, open curve.
                        curve.points.Clear();
                        curve.segments.Clear();
                        curve.isEnclosed = false;
                    }
                }
            }
        }

        /// <summary>
        /// canUpdate forces one refresh even without curve keys and is then reset. The string
        /// constraint runs after the base update, so it works with the refreshed curve and the base
        /// frame matrices.
        /// </summary>
        public override void UpdateCharacterDetail(float timeScaleReading, int currentTimeScalerReading, ref int timeScalerReadingSaved, bool isUpdateStepPositionToo, bool withFreeFallEffect, bool isPlayingAnimation, bool isGoFreeAnimation, bool isSettingDynamicStepPosition, bool isSettingFreeFall) {
            if (!updatePointsFromeBoneActionSupressed) {
                if (boneAction != null) {
                    if (((CurveCharacterAnimation) boneAction).maxCurveActionKeyTime > 0 || canUpdate) {
                        UpdateCurvesFromCurveAction(timeScaleReading, canUpdate);
                        canUpdate = false;
                    }
                }
            }

            base.UpdateCharacterDetail(timeScaleReading, currentTimeScalerReading, ref timeScalerReadingSaved, isUpdateStepPositionToo, withFreeFallEffect, isPlayingAnimation, isGoFreeAnimation, isSettingDynamicStepPosition, isSettingFreeFall);

            if (canUpdateEffect) {
                ApplyStringConstraint(timeScaleReading, true);
            }
        }

        /// <summary>
        /// Bends the constraint frames one by one along curve 0. It runs only when the step is
        /// attached to a frame of a StandardCharacter, the curve has more than one point and a
        /// positive length, and constraint frames exist.
        /// </summary>
        public void ApplyStringConstraint(float timeScaleReading, bool updateThisMatrixNeeded) {
            Curve curve = GetCurve(0);
            boneAction.positionAction.GetCurrentStep(timeScaleReading, out BoneActionStep boneActionStep, out _);
            if (curve != null && boneActionStep.frameAttachTo != null && boneActionStep.frameAttachTo.character is StandardCharacter && curve.NumPoints > 1 && curve.TotalLength > 0 && boneActionStep.stringConstraintFrames != null && boneActionStep.stringConstraintFrames.Length > 0) {

                FrameDerived[] framesToBendAlongCurve;
                // A blending character bends the blend copies of the frames instead of the frames
                // themselves.
                if (!isAnimationBlendingCharacter) {
                    framesToBendAlongCurve = boneActionStep.stringConstraintFrames;
                } else {
                    framesToBendAlongCurve = new FrameDerived[boneActionStep.stringConstraintFrames.Length];
                    for (int i = 0; i < framesToBendAlongCurve.Length; i++) {
                        framesToBendAlongCurve[i] = boneActionStep.stringConstraintFrames[i].animationBlendFrame;
                    }
                }
                float lengthWorldToCurveSpace = curve.WorldLengthToCurveSpaceLengthConversionRate;

                // The first frame's pivot is where the curve start must sit.
                Vector3 endOfCurveInWorldSpace = framesToBendAlongCurve[0].pivotPos;
                // The first row of the combined matrix is the frame's X axis in world space.
                Vector3 directionOfCurveEndInWorldSpace = new Vector3(framesToBendAlongCurve[0].CombinedTransformationMatrix.M11, framesToBendAlongCurve[0].CombinedTransformationMatrix.M12, framesToBendAlongCurve[0].CombinedTransformationMatrix.M13);
                directionOfCurveEndInWorldSpace.Normalize();
                GetPoint(0, 0f, true, out Vector3 pt, out Vector3 _);
                // Moving ObjectMatrix by this offset puts the curve's start point, parameter 0, on
                // the first frame's pivot; all GetPoint calls below happen after that move.
                Vector3 adjustmentVectorInWorldSpace = endOfCurveInWorldSpace - pt;

                if (updateThisMatrixNeeded) {
                    ObjectMatrix = ObjectMatrix * Matrix.Translation(adjustmentVectorInWorldSpace);
                }

                // A single frame is only pinned by the translation above and is not rotated.
                if (framesToBendAlongCurve.Length > 1) {
                    float paramForMiddleFrameLocation = 0;
                    Vector3 posOfMiddlePoint = Vector3.Zero;
                    Vector3 tanOfMiddleFrame = Vector3.Zero;
                    for (int i = 0; i < framesToBendAlongCurve.Length; i++) {
                        FrameDerived frameCurAndAboveToApplyMiddlePointLocation = framesToBendAlongCurve[i];
                        FrameDerived nextFrame = i + 1 < framesToBendAlongCurve.Length ? framesToBendAlongCurve[i + 1] : null;

                        float paramForFrameCurAndAboveToApplyMiddlePointLocation;
                        Vector3 posOfMiddlePointForFrameCurAndAboveToApplyMiddlePointLocation, tanOfMiddleToApplyMiddlePointLocation;
                        // Frame 0 sits at parameter 0; every later frame reuses the point and
                        // tangent computed for it in the previous iteration.
                        if (i == 0) {
                            paramForFrameCurAndAboveToApplyMiddlePointLocation = 0f;
                            GetPoint(0, paramForFrameCurAndAboveToApplyMiddlePointLocation, true, out posOfMiddlePointForFrameCurAndAboveToApplyMiddlePointLocation, out tanOfMiddleToApplyMiddlePointLocation);
                        } else {
                            paramForFrameCurAndAboveToApplyMiddlePointLocation = paramForMiddleFrameLocation;
                            posOfMiddlePointForFrameCurAndAboveToApplyMiddlePointLocation = posOfMiddlePoint;
                            tanOfMiddleToApplyMiddlePointLocation = tanOfMiddleFrame;
                        }
                        framesToBendAlongCurve[i].curveAttachingPosition = paramForFrameCurAndAboveToApplyMiddlePointLocation;

                        bool reverse = (boneAction.reverseAttachingToCurve);
                        if (nextFrame != null) {
                            float nextLengthFromPrevToNext = nextFrame.pivotPtToParentWSLength;
                            // The next frame's distance from its parent is turned into a curve
                            // parameter. For example, 10 world units at a rate of 1 on a 100-long
                            // curve step the parameter by 0.1, and reverse steps it backwards.
                            paramForMiddleFrameLocation = paramForFrameCurAndAboveToApplyMiddlePointLocation + (reverse ? -1 : 1) * (nextLengthFromPrevToNext * lengthWorldToCurveSpace / curve.TotalLength);
                            GetPoint(0, paramForMiddleFrameLocation, true, out posOfMiddlePoint, out tanOfMiddleFrame);
                        } else {
                            // NaN marks the last frame, which has no next point to aim at.
                            paramForMiddleFrameLocation = Single.NaN;
                        }


                        // Keeps the frame's current orientation but moves its translation onto its
                        // curve point.
                        Matrix m = frameCurAndAboveToApplyMiddlePointLocation.CombinedTransformationMatrix;
                        m.M41 = posOfMiddlePointForFrameCurAndAboveToApplyMiddlePointLocation.X;
                        m.M42 = posOfMiddlePointForFrameCurAndAboveToApplyMiddlePointLocation.Y;
                        m.M43 = posOfMiddlePointForFrameCurAndAboveToApplyMiddlePointLocation.Z;


                        Vector3 boneCurrentDir = new Vector3(m.M11, m.M12, m.M13);
                        Vector3 boneDesiredDir = reverse ? -tanOfMiddleToApplyMiddlePointLocation : tanOfMiddleToApplyMiddlePointLocation;
                        // Aiming at the next frame's curve point (the chord) is preferred over the
                        // tangent, so the bones meet end to end; a zero chord falls back to the
                        // tangent.
                        if (!Single.IsNaN(paramForMiddleFrameLocation)) {
                            Vector3 dir = posOfMiddlePoint - posOfMiddlePointForFrameCurAndAboveToApplyMiddlePointLocation;
                            if (dir != Vector3.Zero) {
                                boneDesiredDir = dir;
                            }
                        }
                        Vector3 axis = Vector3.Cross(boneCurrentDir, boneDesiredDir);

                        float angle;
                        // Parallel vectors make the cross product useless, so the bone's Y axis is
                        // used instead: a half turn if they point opposite ways, none if they
                        // point the same way.
                        if (My3DUtil.TwoVectorsAlligned(boneCurrentDir, boneDesiredDir)) {
                            axis = new Vector3(m.M21, m.M22, m.M23);
                            if (Vector3.Dot(boneCurrentDir, boneDesiredDir) < 0) {
                                angle = (float) Math.PI;
                            } else {
                                angle = 0f;
                            }
                        } else {
                            angle = My3DUtil.GetAngleBetweenTwoVectors(boneCurrentDir, boneDesiredDir);
                        }

                        // With the translation zeroed, m is rotated about its own pivot and then
                        // moved back onto the curve point.
                        Matrix curveMatrix = Matrix.RotationAxis(axis, angle) * Matrix.Translation(m.M41, m.M42, m.M43);
                        m.M41 = 0;
                        m.M42 = 0;
                        m.M43 = 0;
                        m *= curveMatrix;

                        // Every frame except the last is updated together with the next frame in
                        // the chain; the last uses the downward update.
                        if (i < framesToBendAlongCurve.Length - 1) {
                            UpdateFrameMatrices(frameCurAndAboveToApplyMiddlePointLocation, m, framesToBendAlongCurve[i + 1]);
                        } else {
                            UpdateFrameMatricesDownward(frameCurAndAboveToApplyMiddlePointLocation, m);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Nothing is drawn at all, the base included, during an environment map pass.
        /// </summary>
        public override void Render() {
            if (!RenderingEnvMap) {
                if (isInDesignMode || isInModeling) {
                    DrawCurve();
                    bool previewEnabled = false;
                    if (graphicWindow.PreviewInSelectedViewportEnabled) {
                        previewEnabled = true;
                    }

                    if (graphicWindow.PreviewEnabledInInactiveViewport) {
                        previewEnabled = true;
                    }

                    // The spline counts as in preview only when hiding in preview is on and
                    // preview is enabled in either the selected or an inactive viewport.
                    bool isInPreview = graphicWindow.HideSplineInpreview & previewEnabled;
                    // Points are drawn only when the curve is visible, not in preview, not in an
                    // occlusion test, not blocked by the window, and the character is selected or
                    // being modeled.
                    if (!drawPointSuppressed) {
                        if (curveVisible && !isInPreview && !renderingInOcclusionTest) {
                            if (isSelectedForAnimationDesign || isInModeling) {
                                if (!graphicWindow.SplinePointsRenderBlocked) {
                                    DrawPoint(!this.isSelectedForAnimationDesign && !isInModeling);
                                }
                            }
                        }
                    }
                }

                base.Render();
            }
        }


        protected override void DrawBonesAndGismos() {
            base.DrawBonesAndGismos();
        }

        /// <summary>
        /// A frozen character draws no points.
        /// </summary>
        private void DrawPoint(bool drawEndPointsOnly) {
            if (freezed) {
                return;
            }

            // Middle points show in curve edit mode, or when the window asks for them on selected
            // splines and this character is selected.
            bool showMiddleOnSelected = isInCurveEditMode || (graphicWindow.ShowSplinePointsOnSelectedSplinesNeeded && isSelectedForAnimationDesign);
            Curve slelectedCurve = null;
            // Unselected curves are drawn first and the selected curve last, with the selected
            // flag, so it appears on top. If several curves are flagged, only the last one in the
            // list is kept and drawn.
            foreach (Curve c in curves) {
                if (c.isSelectedForAnimationDesign) {
                    slelectedCurve = c;
                } else {
                    c.DrawPoint(false, drawEndPointsOnly, isInModeling, isSelectedForAnimationDesign, showMiddleOnSelected || isSelectedForAnimationDesign, showMiddleOnSelected);
                }
            }

            if (slelectedCurve != null) {
                slelectedCurve.DrawPoint(true, drawEndPointsOnly, isInModeling, isSelectedForAnimationDesign, showMiddleOnSelected || isSelectedForAnimationDesign, showMiddleOnSelected);
            }

        }

        /// <summary>
        /// Draws nothing while a guide line curve exists, while a present curve exists for a
        /// retopology character, or when curve 0 is a retopology line being drawn as part of a
        /// group.
        /// </summary>
        public void DrawCurve() {
            if (guideLineCurve == null) {
                if (presentCurve == null || !isForRetopo) {
                    if (!(curves.Count > 0 && ((Curve) curves[0]).isRetopoLine && renderingRetopoLineInGroup)) {
                        bool previewEnabled = false;
                        if (graphicWindow.PreviewInSelectedViewportEnabled) {
                            previewEnabled = true;
                        }

                        if (graphicWindow.PreviewEnabledInInactiveViewport) {
                            previewEnabled = true;
                        }

                        bool isInPreview = graphicWindow.HideSplineInpreview & previewEnabled;
                        foreach (Curve curve in curves) {
                            // A frozen line-list curve with more than 12 points is drawn through a
                            // lazily created present curve, and the method returns after drawing
                            // it.
                            if (freezed && !isForRetopo && (lineList) && !curve.IsCBCurve && curve.points.Count > 12) {
                                if (presentCurve == null) {
                                    Curve.CreatePresentCurve(this, false, false);
                                }

                                presentCurve.DrawCurve(this, presentCurve, curveVisible && !isInPreview, 255);
                                return;
                            }

                            // Once unfrozen, a non-retopology character drops its present curve so
                            // the next freeze builds a fresh one.
                            if (!freezed && !isForRetopo) {
                                if (presentCurve != null) {
                                    presentCurve.Clear();
                                    presentCurve = null;
                                }
                            }

                            curve.DrawCurve(this, curve, curveVisible && !isInPreview, 255);
                            if (!isForRetopo) {
                                if (graphicWindow.ShowSplineTangents) {
                                    if (curveVisible && !isInPreview) {
                                        curve.DrawTangent(this, 3, false, 0, false);
                                    }
                                }
                            }

                            // An unselected character draws only its first curve.
                            if (!isSelectedForAnimationDesign) {
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Modeling sizes bones from their width (three times the width for child frames, the width
        /// itself for the root); otherwise fixed lengths of 50 and 20 are used.
        /// </summary>
        protected override float SetBoneLength(FrameDerived frame, float boneLength, float boneWidth) {
            if (isInModeling) {
                if (frame != frameRoot) {
                    return boneWidth * 3;
                } else {
                    return boneWidth;
                }
            } else {
                if (frame != frameRoot) {
                    return 50f;
                } else {
                    return 20f;
                }
            }

        }
        /// <summary>
        /// The root bone is drawn twice as wide as the others.
        /// </summary>
        protected override float SetBoneWidth(FrameDerived frame, float boneWidth) {
            if (frame != frameRoot) {
                return boneWidth;
            } else {
                return boneWidth * 2;
            }
        }
        /// <summary>
        /// Every frame of this character is marked as a bone frame.
        /// </summary>
        protected override void CheckIfFrameIsBoneFrame(FrameDerived frame) {
            frame.isBoneFrame = true;
        }
    }
}
