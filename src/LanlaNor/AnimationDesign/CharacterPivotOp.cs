/*
 * Moves an object's pivot (its base matrix) and the frames its mesh components hang from, while
 * vertices and curve points are carried back so the geometry stays where it is in the world. Mouse
 * moves with no button held refresh a snap point. Clicks then place the pivot at that point, the
 * work plane, the view matrix, the vertex average or the bounding-box centre, or they pick gizmo
 * axes and rotate one onto a target. Each alignment captures vertex world positions, may create
 * and confirm an undo key, rewrites frame matrices, re-applies the positions, re-expresses curve
 * points and notifies curve and instance listeners. ClearInnerInfo resets the axis and snap state.
 */
namespace LanlaNor.AnimationDesign;
using LanlaNor;
using SlimDX;
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Pivot operation driven by the shared ModelDesigner. It has no geometry of its own: each change
/// goes through the designer's transform manager, undo manager and the selected CharacterHolders.
/// </summary>
public class CharacterPivotOp : BaseModelingOperation
{
    /// <summary>
    /// Taken from the gizmo's touchedInNegativePart when an axis is picked for rotation. Render
    /// uses it to choose which end of the handled axis to draw from, and ComputeRotationAngle
    /// passes it on.
    /// </summary>
    private bool alignToOppositeDir;
    /// <summary>
    /// World-space snap point under the cursor, recomputed only on mouse moves with no button held,
    /// so it stays fixed during a drag. Null means targets fall back to the locked work plane's
    /// origin or the world origin, and OperationTargetCaptured is false.
    /// </summary>
    private LanlaNor.ReferenceVector3 snapPt = (LanlaNor.ReferenceVector3) null;
    /// <summary>
    /// Object reported by GetSnapPoint for the current snap point. OnMouseDown asks
    /// CreateBasicObjectOp.GetSnapMatrix for its orientation.
    /// </summary>
    private object snappedObject;
    /// <summary>
    /// Used by ObjectPivotOnly instead of the control's checkbox while the op runs in channeled
    /// mode. It is set through SetExternalCallSettings.
    /// </summary>
    private bool externalCallPivotOnly = false;

    /// <summary>
    /// Filled by SelectRotationAxis and read by ComputeRotationAngle. It is -1 when no rotation is
    /// being set up.
    /// </summary>
    private int rotationAxis = -1;
    /// <summary>
    /// Gizmo axis chosen to be rotated onto a target, or -1 when none. Write it through handleAxis
    /// so that the fixed axis is reset along with it.
    /// </summary>
    private int handleAxisInternal = -1;
    /// <summary>
    /// Axis held still during the rotation: 0, 1 or 2, as the switch in OnMouseDown reads it, or
    /// -1. OnMouseDown only sets it to a gizmo axis that differs from the handled one.
    /// </summary>
    private int fixedAxis = -1;
    /// <summary>
    /// Assigning any negative value also clears fixedAxis, so ending or cancelling an axis rotation
    /// always forgets the fixed axis. A non-negative value leaves fixedAxis untouched.
    /// </summary>
    private int handleAxis
    {
        get => this.handleAxisInternal;
        set
        {
            this.handleAxisInternal = value;
            if (value >= 0)
                return;
            this.fixedAxis = -1;
        }
    }

    public CharacterPivotOp(ModelDesigner modelDesigner)
      : base(modelDesigner, modelDesigner.mainForm.bodyModControl.cbxPivot, (BaseOperationControl) modelDesigner.mainForm.bodyModControl.characterPivotControl)
    {
        this.helpKeyString = "Topics\\Modeling\\Object Section\\Object Pivot.htm";
        this.constraintObjectSelectionToOneOnAtivated = true;
        this.gbxSettings = this.modelDesigner.mainForm.bodyModControl.characterPivotControl.gbxParams;
        this.toolNameInternal = "Object Pivot";
        // Hooks the pivot control's three delegates to this op's methods. The panel's actions then
        // run AlignMeshPivotToBaseMatrix, AlignGeometryCenter and AlignBottom on this instance.
        this.modelDesigner.mainForm.bodyModControl.characterPivotControl.alignMeshPivotToBaseMatrix = new CharacterPivotControl.AlignMeshPivotToBaseMatrix(this.AlignMeshPivotToBaseMatrix);
        this.modelDesigner.mainForm.bodyModControl.characterPivotControl.alignGeometryCenter = new CharacterPivotControl.AlignGeometryCenter(this.AlignGeometryCenter);
        this.modelDesigner.mainForm.bodyModControl.characterPivotControl.alignBottom = new CharacterPivotControl.AlignBottom(this.AlignBottom);
    }

    /// <summary>
    /// Every snap flag is read live from the shared snapping manager, so the op follows the global
    /// snap settings and holds none of its own.
    /// </summary>
    public override bool SnapToVertex => this.modelDesigner.snappingManager.SnapToVertex;

    public override bool SnapToEdgeMidPoint => this.modelDesigner.snappingManager.SnapToEdgeMidPoint;

    public override bool SnapToEdge => this.modelDesigner.snappingManager.SnapToEdge;

    public override bool SnapToFace => this.modelDesigner.snappingManager.SnapToFace;

    public override bool SnapToPolyCenter => this.modelDesigner.snappingManager.SnapToPolyCenter;

    public override bool SnapToSpline => this.modelDesigner.snappingManager.SnapToSpline;

    public override bool SnapToPlane => this.modelDesigner.snappingManager.SnapToPlane;

    public override bool SnapToGridPoint => this.modelDesigner.snappingManager.SnapToGridPoint;

    public override bool SnapToGridLine => this.modelDesigner.snappingManager.SnapToGridLine;

    public override bool SnapToObject => this.modelDesigner.snappingManager.SnapToObject;

    public override bool SnapToMesh => this.modelDesigner.snappingManager.SnapToMesh;

    /// <summary>
    /// True once a snap point is held. A null snapPt means the target is the origin fallback.
    /// </summary>
    public override bool OperationTargetCaptured => this.snapPt != null;

    public override bool ItemClearActionDisabled => true;

    public override bool TransformGizmoDisabled
    {
        get
        {
            // The gizmo is disabled only while this op is current and an axis is being handled.
            // Clicks then go to fixed-axis picking and the rotation, not to a gizmo drag.
            return this.modelDesigner.currentOperation == (BaseModelingOperation)this && this.handleAxis > -1;
        }
    }

    public bool ObjectPivotOnly
    {
        get
        {
            // True only when there is no current object or the current object is a mesh object, so
            // a curve object always moves its geometry pivots as well. The rest comes from
            // externalCallPivotOnly in channeled mode, otherwise from the control's checkbox.
            return (this.modelDesigner.characterCurrent == null || this.modelDesigner.characterCurrent.isMeshObject) && (this.isInChanneledOperationMode ? this.externalCallPivotOnly : this.modelDesigner.mainForm.bodyModControl.characterPivotControl.ObjectPivotOnly);
        }
    }

    /// <summary>
    /// Chooses the hint lines by state. Over a gizmo axis 0–2, it prompts for a fixed axis while an
    /// axis is handled and none is fixed, or for an orient axis when none is handled. Otherwise it
    /// names the target and lists the button actions for the current mode.
    /// </summary>
    public override ArrayList GetOperationCueStrs()
    {
        ArrayList cueStrs = new ArrayList();
        if (this.modelDesigner.transformManager.gizmoHighlighted)
        {
            if (this.modelDesigner.transformManager.motionGismo.selectedAxisIndex1 > -1 && this.modelDesigner.transformManager.motionGismo.selectedAxisIndex1 < 3)
            {
                if (this.handleAxis > -1)
                {
                    // Once the fixed axis is picked, no hint is added while the gizmo is
                    // highlighted.
                    if (this.fixedAxis < 0)
                        cueStrs.Add((object)"Pick fixed axis<><>LMB/MMB");
                }
                else
                    cueStrs.Add((object)"Pick orient axis<>MMB/RMB");
            }
        }
        else
        {
            // Target wording follows snapPt, the same fallback that Render and OnMouseDown use.
            if (this.snapPt != null)
            {
                cueStrs.Add((object)"Target: Snap point");
            }
            else
            {
                cueStrs.Add((object)"Target: Origin");
                cueStrs.Add((object)"Waiting for snap point");
            }
            if (this.handleAxis > -1)
            {
                if (this.fixedAxis < 0)
                    cueStrs.Add((object)"Waiting for picking fixed axis");
                // The empty string is added as its own entry between the target lines and the
                // button lines.
                cueStrs.Add((object)"");
                if (this.fixedAxis > -1)
                {
                    cueStrs.Add((object)"Align axis<>LMB/MMB");
                }
                else
                {
                    cueStrs.Add((object)"Align axis(one axis fixed)<>LMB");
                    cueStrs.Add((object)"Align axis(no axis fixed)<>MMB");
                }
            }
            else
            {
                cueStrs.Add((object)"");
                cueStrs.Add((object)"Location<>LMB");
                cueStrs.Add((object)"Orientation<>MMB");
                cueStrs.Add((object)"Location+Orientation<>RMB");
                // The chord is offered only without a snap point. This matches OnMouseDown, where
                // the left+right and left+middle chords are checked only in the no-snap branch.
                if (this.snapPt == null)
                    cueStrs.Add((object)"Align to selection center<>LMB+RMB");
            }
        }
        return cueStrs;
    }

    /// <summary>
    /// Resets each selected editable mesh character's component frames to its object matrix, then
    /// moves the pivots to destMat. Both steps run with createKey false, so no undo key is made. An
    /// empty selection returns at once.
    /// </summary>
    public void AlignObjectMeshPivotToMatrix(Matrix destMat)
    {
        ArrayList meshCharacters = this.modelDesigner.AllSelectedEditableMeshCharacters;
        if (meshCharacters.Count <= 0)
            return;
        // First step: all component frames go to each object's own matrix, with no key and neither
        // position nor orientation restricted.
        this.AlignMeshPivotToBaseMatrix(false, false, false, (ReferenceMatrix) null);
        ArrayList transforms = new ArrayList();
        foreach (CharacterHolder meshCharacter in meshCharacters)
        {
            transforms.Add((object)destMat);
        }
        // Each character gets its own copy of destMat because AlignToTransform pairs characters
        // and matrices by index. With ObjectPivotOnlyIn and meshPivotOnly both false, this reaches
        // TransformCharacterPivots.
        this.AlignToTransform(meshCharacters, transforms, false, false, false, false, false);
    }

    public void AlignMeshPivotToBaseMatrix() => this.AlignMeshPivotToBaseMatrix(false);

    /// <summary>
    /// Entry used by the control delegate. Unlike the private overload's other callers, it creates
    /// an undo key.
    /// </summary>
    public void AlignMeshPivotToBaseMatrix(bool positionOnly)
    {
        this.AlignMeshPivotToBaseMatrix(positionOnly, false, true, (ReferenceMatrix) null);
    }

    /// <summary>
    /// Aligns every component frame of each selected editable mesh character to that object's
    /// matrix, or to refMatAligntTo when it is given. checkObjectMode is false here, so all frames
    /// move whatever the component or bone selection.
    /// </summary>
    private void AlignMeshPivotToBaseMatrix(
      bool positionOnly,
      bool orientationOnly,
      bool createKey,
      ReferenceMatrix refMatAligntTo)
    {
        ArrayList selectedCharacters = this.modelDesigner.AllSelectedEditableMeshCharacters;
        if (selectedCharacters.Count <= 0)
            return;
        // One component list per character, in the same order as selectedCharacters, as the undo
        // key takes them.
        ArrayList meshesAllBeforeUndo = new ArrayList();
        foreach (CharacterHolder ch in selectedCharacters)
        {
            ArrayList meshes = new ArrayList();
            meshesAllBeforeUndo.Add((object)meshes);
            foreach (Component com in ch.components)
                meshes.Add((object)com);
        }
        if (createKey)
        {
            // The key is created and confirmed before any matrix is changed.
            this.modelDesigner.undoRedoManager.CreateTemperaryFrameMatricesKey("Allign mesh pivots", selectedCharacters, meshesAllBeforeUndo, (ArrayList) null);
            this.modelDesigner.undoRedoManager.ConfirmTemperaryKey();
        }
        foreach (CharacterHolder ch in selectedCharacters)
        {
            // ObjectMatrix is read per character, so each one aligns to its own matrix unless
            // refMatAligntTo overrides them all.
            Matrix baseMatrix = ((LanlaNor.BasicVisibleObject) ch.CharacterObject).ObjectMatrix;
            if (refMatAligntTo != null)
                baseMatrix = refMatAligntTo.matrix;
            this.AlignObjectFrameMatrix(ch, positionOnly, orientationOnly, baseMatrix, false);
        }
    }

    /// <summary>
    /// Moves a character's frames to matAlignTo in world space while its vertices keep their world
    /// positions. The early-return checks read modelDesigner.characterCurrent, not the character
    /// argument, and the curve conversion also uses the current object's curve.
    /// </summary>
    private void AlignObjectFrameMatrix(
      CharacterHolder character,
      bool positionOnly,
      bool orientationOnly,
      Matrix matAlignTo,
      bool checkObjectMode)
    {
        if (character == null || this.modelDesigner.characterCurrent.isInstance || this.modelDesigner.characterCurrent.IsCameraObject || this.modelDesigner.characterCurrent.isGuidLineObject)
            return;
        // Vertex world positions are captured before any frame changes.
        // ApplyVertexWorldPositionInfo writes them back after UpdateFrameMatrices, so the mesh
        // does not follow its frames.
        foreach (object com in character.components)
            ((Component) com).BuildVertexWorldPositionInfo();
        // The holding matrix changes with the frames, so the old one is saved here to convert the
        // curve points afterwards.
        LanlaNor.CurveCharacter curveCharacter = (LanlaNor.CurveCharacter) null;
        Matrix oldCurveHoldingMatrix = Matrix.Identity;
        if (this.modelDesigner.characterCurrent.character != null)
        {
            Character currentCharacter = this.modelDesigner.characterCurrent.character;
            if (currentCharacter is LanlaNor.CurveCharacter)
            {
                curveCharacter = (LanlaNor.CurveCharacter) currentCharacter;
                oldCurveHoldingMatrix = curveCharacter.GetCurveHoldingMatrix();
            }
        }
        // Snapshots the old combined (world) matrices before any frame is touched. Its keys also
        // drive the per-frame loop below.
        Hashtable oldFrameMatrixTable = new Hashtable();
        foreach (FrameDerived allFrame in character.CharacterObject.allFrames)
            oldFrameMatrixTable[(object) allFrame] = (object) allFrame.CombinedTransformationMatrix;
        Hashtable frameMatrixTable = new Hashtable();
        // The narrowing to selected parts applies only if something is actually selected: a
        // selected component in component mode, or a selected frame in bone mode. If nothing
        // qualifies, checkObjectMode is switched off and every frame moves, so an empty selection
        // means all frames, not none.
        bool isInExplictMode = false;
        if (checkObjectMode)
        {
            if (this.modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.component)
            {
                foreach (Component component in character.components)
                {
                    if (component.selected)
                    {
                        isInExplictMode = true;
                        break;
                    }
                }
            }
            else if (this.modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.bone)
            {
                foreach (FrameDerived derivedFrame in oldFrameMatrixTable.Keys)
                {
                    if (derivedFrame.designPurposeProperties.selected)
                    {
                        isInExplictMode = true;
                        break;
                    }
                }
            }
            if (!isInExplictMode)
                checkObjectMode = false;
        }
        foreach (FrameDerived derivedFrame in oldFrameMatrixTable.Keys)
        {
            bool selected = true;
            if (checkObjectMode)
            {
                // In component mode, a frame counts as selected if the first component attached to
                // it is selected. A frame with no component is left in place.
                if (this.modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.component)
                {
                    selected = false;
                    foreach (Component component in character.components)
                    {
                        if (component.frame == derivedFrame)
                        {
                            selected = component.selected;
                            break;
                        }
                    }
                }
                else if (this.modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.bone)
                    selected = derivedFrame.designPurposeProperties.selected;
            }
            Matrix oldMat = derivedFrame.CombinedTransformationMatrix;
            // An unselected frame keeps its old world matrix. Its local matrix is still rewritten
            // below because its parent may have moved.
            Matrix newWorldMatrix = !selected ? oldMat : matAlignTo;
            if (selected)
            {
                // Position only: the rotation/scale block M11–M33 is copied back from the old
                // matrix, so only the translation row M41–M43 comes from matAlignTo. If both flags
                // are set, positionOnly wins.
                if (positionOnly)
                {
                    newWorldMatrix.M11 = oldMat.M11;
                    newWorldMatrix.M12 = oldMat.M12;
                    newWorldMatrix.M13 = oldMat.M13;
                    newWorldMatrix.M21 = oldMat.M21;
                    newWorldMatrix.M22 = oldMat.M22;
                    newWorldMatrix.M23 = oldMat.M23;
                    newWorldMatrix.M31 = oldMat.M31;
                    newWorldMatrix.M32 = oldMat.M32;
                    newWorldMatrix.M33 = oldMat.M33;
                }
                else if (orientationOnly)
                {
                    // Orientation only: the old translation row is kept, so the frame turns in
                    // place.
                    newWorldMatrix.M41 = oldMat.M41;
                    newWorldMatrix.M42 = oldMat.M42;
                    newWorldMatrix.M43 = oldMat.M43;
                }
            }
            frameMatrixTable[(object) derivedFrame] = (object) newWorldMatrix;
        }
        // Local matrices are rebuilt for every frame against its parent's new world matrix. A root
        // frame uses the object matrix as its parent.
        foreach (FrameDerived allFrame in character.CharacterObject.allFrames)
        {
            Matrix objectMatrix = ((LanlaNor.BasicVisibleObject) character.CharacterObject).ObjectMatrix;
            Matrix parentWorldMatrix;
            if ((SlimDX.Direct3D9.Frame) allFrame.parentFrame != (SlimDX.Direct3D9.Frame) null)
                parentWorldMatrix = (Matrix) frameMatrixTable[(object) allFrame.parentFrame];
            else
                parentWorldMatrix = objectMatrix;
            // SlimDX multiplies row vectors, so world = local × parentWorld and local = desired
            // world × inverse(parent world). For example, a desired world translation of (5,0,0)
            // under a parent at (2,0,0) gives a local translation of (3,0,0). TransformMatrixPrev
            // receives the same value.
            allFrame.TransformMatrixPrev = allFrame.TransformationMatrix = ((Matrix) frameMatrixTable[(object) allFrame]) * Matrix.Invert(parentWorldMatrix);
        }
        ((LanlaNor.BasicVisibleObject) character.CharacterObject).UpdateFrameMatrices();
        foreach (Component component in character.components)
            component.ApplyVertexWorldPositionInfo();
        character.ComputeProfileData();
        character.UpdateSkinFrameOffSetMatrices();
        // Each point goes to world through the old holding matrix and back through the inverse of
        // the new one, so it stays put in world space. Example: with the old holding matrix at
        // translation (1,0,0) and the new one at (3,0,0), a point at (0,0,0) maps to world (1,0,0)
        // and then to (-2,0,0). Tangents use TransformNormal, which ignores translation, so a pure
        // move leaves them unchanged.
        if (curveCharacter != null)
        {
            // Only the first curve is converted.
            LanlaNor.Curve curve = (LanlaNor.Curve) curveCharacter.curves[0];
            Matrix invNewCurveHoldingMatrix = Matrix.Invert(curveCharacter.GetCurveHoldingMatrix());
            foreach (CubicPoint point in curve.points)
            {
                Vector3 worldPos = Vector3.TransformCoordinate(point.vPos, oldCurveHoldingMatrix);
                Vector3 newPos = Vector3.TransformCoordinate(worldPos, invNewCurveHoldingMatrix);
                Vector3 worldInTangent = Vector3.TransformNormal(point.inTangent, oldCurveHoldingMatrix);
                Vector3 newInTangent = Vector3.TransformNormal(worldInTangent, invNewCurveHoldingMatrix);
                Vector3 worldOutTangent = Vector3.TransformNormal(point.outTangent, oldCurveHoldingMatrix);
                Vector3 newOutTangent = Vector3.TransformNormal(worldOutTangent, invNewCurveHoldingMatrix);
                point.vPos = newPos;
                point.inTangent = newInTangent;
                point.outTangent = newOutTangent;
            }
            // Rebuilds segment data from the converted points before the profile data is
            // recomputed.
            LanlaNor.CurveCharacter.SetupCurveSegment(curveCharacter, 0);
            this.modelDesigner.characterCurrent.ComputeProfileData();
        }
        // Dropping the dummy pivot matrix makes RenderTwo fall back to ObjectMatrix.
        this.modelDesigner.transformManager.refCharacterDummyPivotMat = (ReferenceMatrix) null;
        this.modelDesigner.changeFlags.selectionChanged = true;
        // Only non-mesh (curve) objects raise OnCurveModified.
        if (!character.isMeshObject)
            this.modelDesigner.OnCurveModified(character);
        // Instance listeners are told only in body mode.
        if (this.modelDesigner.currentObjectMode != ModelDesigner.ObjectMode.body)
            return;
        ArrayList modifiedCharacters = new ArrayList();
        modifiedCharacters.Add((object) character);
        this.modelDesigner.instanceManager.OnObjectTansformed(modifiedCharacters);
    }

    /// <summary>
    /// Same flow as AlignObjectFrameMatrix, but only the character's root frame is moved, to its
    /// object matrix. The other frames keep their old world matrices and get new local matrices
    /// against the moved root. An empty list returns before any key is made.
    /// </summary>
    public void AlignRootBoneToBaseMatrix(ArrayList chs, bool createKey)
    {
        if (chs.Count <= 0)
            return;
        ArrayList meshesAllBeforeUndo = new ArrayList();
        foreach (CharacterHolder ch in chs)
        {
            ArrayList meshes = new ArrayList();
            meshesAllBeforeUndo.Add((object)meshes);
            foreach (Component component in ch.components)
                meshes.Add((object)component);
        }
        if (createKey)
        {
            this.modelDesigner.undoRedoManager.CreateTemperaryFrameMatricesKey("Allign mesh pivots to base", chs, meshesAllBeforeUndo, (ArrayList) null);
            this.modelDesigner.undoRedoManager.ConfirmTemperaryKey();
        }
        foreach (CharacterHolder ch in chs)
        {
            // Null, instance, camera and guide-line entries are skipped. This happens after the
            // undo key was already made for the whole list.
            if (ch != null && !ch.isInstance && !ch.IsCameraObject && !ch.isGuidLineObject)
            {
                foreach (Component component in ch.components)
                    component.BuildVertexWorldPositionInfo();
                LanlaNor.CurveCharacter curveCharacter = (LanlaNor.CurveCharacter) null;
                Matrix oldCurveHoldingMatrix = Matrix.Identity;
                // The curve conversion runs only when this entry is the current object and its
                // character is a curve.
                if (this.modelDesigner.characterCurrent != null && this.modelDesigner.characterCurrent.character != null)
                {
                    Character character = this.modelDesigner.characterCurrent.character;
                    if (character is LanlaNor.CurveCharacter && ch == this.modelDesigner.characterCurrent)
                    {
                        curveCharacter = (LanlaNor.CurveCharacter) character;
                        oldCurveHoldingMatrix = curveCharacter.GetCurveHoldingMatrix();
                    }
                }
                Hashtable oldFrameMatrixTable = new Hashtable();
                foreach (FrameDerived allFrame in ch.CharacterObject.allFrames)
                    oldFrameMatrixTable[(object) allFrame] = (object) allFrame.CombinedTransformationMatrix;
                Matrix objectMatrix = ((LanlaNor.BasicVisibleObject) ch.CharacterObject).ObjectMatrix;
                Hashtable frameMatrixTable = new Hashtable();
                foreach (FrameDerived derivedFrame in oldFrameMatrixTable.Keys)
                {
                    Matrix oldMat = derivedFrame.CombinedTransformationMatrix;
                    Matrix newWorldMatrix;
                    // The comparison is between frame references. Only frameRoot takes the object
                    // matrix as its new world matrix.
                    if ((SlimDX.Direct3D9.Frame) derivedFrame == (SlimDX.Direct3D9.Frame) ch.character.frameRoot)
                    {
                        newWorldMatrix = objectMatrix;
                    }
                    else
                    {
                        newWorldMatrix = oldMat;
                    }
                    frameMatrixTable[(object) derivedFrame] = (object) newWorldMatrix;
                }
                // Same local = world × inverse(parent world) rebuild as in AlignObjectFrameMatrix,
                // with the object matrix as the parent of root frames.
                foreach (FrameDerived allFrame in ch.CharacterObject.allFrames)
                {
                    Matrix rootParentMatrix = objectMatrix;
                    Matrix parentWorldMatrix;
                    if ((SlimDX.Direct3D9.Frame) allFrame.parentFrame != (SlimDX.Direct3D9.Frame) null)
                        parentWorldMatrix = (Matrix) frameMatrixTable[(object) allFrame.parentFrame];
                    else
                        parentWorldMatrix = rootParentMatrix;
                    allFrame.TransformMatrixPrev = allFrame.TransformationMatrix = ((Matrix) frameMatrixTable[(object) allFrame]) * Matrix.Invert(parentWorldMatrix);
                }
                ((LanlaNor.BasicVisibleObject) ch.CharacterObject).UpdateFrameMatrices();
                foreach (Component component in ch.components)
                {
                    // Components without polygons are skipped when positions are re-applied,
                    // although positions were captured for all of them.
                    if (component.ar_Polys != null && component.ar_Polys.Length != 0)
                        component.ApplyVertexWorldPositionInfo();
                }
                ch.ComputeProfileData();
                ch.UpdateSkinFrameOffSetMatrices();
                if (curveCharacter != null)
                {
                    LanlaNor.Curve curve = (LanlaNor.Curve) curveCharacter.curves[0];
                    Matrix invNewCurveHoldingMatrix = Matrix.Invert(curveCharacter.GetCurveHoldingMatrix());
                    foreach (CubicPoint point in curve.points)
                    {
                        Vector3 worldPos = Vector3.TransformCoordinate(point.vPos, oldCurveHoldingMatrix);
                        Vector3 newPos = Vector3.TransformCoordinate(worldPos, invNewCurveHoldingMatrix);
                        Vector3 worldInTangent = Vector3.TransformNormal(point.inTangent, oldCurveHoldingMatrix);
                        Vector3 newInTangent = Vector3.TransformNormal(worldInTangent, invNewCurveHoldingMatrix);
                        Vector3 worldOutTangent = Vector3.TransformNormal(point.outTangent, oldCurveHoldingMatrix);
                        Vector3 newOutTangent = Vector3.TransformNormal(worldOutTangent, invNewCurveHoldingMatrix);
                        point.vPos = newPos;
                        point.inTangent = newInTangent;
                        point.outTangent = newOutTangent;
                    }
                    LanlaNor.CurveCharacter.SetupCurveSegment(curveCharacter, 0);
                    this.modelDesigner.characterCurrent.ComputeProfileData();
                }
                // Refresh and notifications run only when createKey is true. With false, this
                // method sets no selection-change flag and raises no listener calls.
                if (createKey)
                {
                    this.modelDesigner.transformManager.refCharacterDummyPivotMat = (ReferenceMatrix) null;
                    this.modelDesigner.changeFlags.selectionChanged = true;
                    if (!ch.isMeshObject)
                        this.modelDesigner.OnCurveModified(ch);
                    if (this.modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.body)
                    {
                        ArrayList modifiedCharacters = new ArrayList();
                        modifiedCharacters.Add((object) ch);
                        this.modelDesigner.instanceManager.OnObjectTansformed(modifiedCharacters);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Control callback for the current object. boundingBoxCenter chooses the box centre or the
    /// vertex average, and an undo key is always made.
    /// </summary>
    private void AlignGeometryCenter(bool boundingBoxCenter)
    {
        this.AlignGeometryCenter(this.modelDesigner.characterCurrent, boundingBoxCenter, true, this.ObjectPivotOnly);
    }

    /// <summary>
    /// Control callback. It uses the bounding-box centre lowered to the box bottom.
    /// </summary>
    private void AlignBottom()
    {
        this.AlignGeometryCenter(this.modelDesigner.characterCurrent, true, true, this.ObjectPivotOnly, true);
    }

    /// <summary>
    /// Overload that never lowers the centre to the bottom.
    /// </summary>
    public void AlignGeometryCenter(
      CharacterHolder character,
      bool boundingBoxCenter,
      bool createKey,
      bool objectPivotOnlyIn)
    {
        this.AlignGeometryCenter(character, boundingBoxCenter, createKey, objectPivotOnlyIn, false);
    }

    /// <summary>
    /// Computes a world-space centre, then replaces only the translation of the base matrix with
    /// it, keeping the base orientation. With objectPivotOnlyIn, only the base matrix changes.
    /// Otherwise TransformCharacterPivots moves the component frames too, while vertices keep their
    /// world positions.
    /// </summary>
    public void AlignGeometryCenter(
      CharacterHolder character,
      bool boundingBoxCenter,
      bool createKey,
      bool objectPivotOnlyIn,
      bool bottom)
    {
        // These object kinds are left alone and get no undo key.
        if (character == null || character.isInstance || character.IsCameraObject || character.isGuidLineObject)
            return;
        ReferenceVector3 centerPoint = (ReferenceVector3) null;
        if (boundingBoxCenter)
        {
            character.ComputeProfileData();
            Vector3 localCenter = character.boundingBoxCenterPoint;
            // The bottom is the box centre minus half the box height along local Y. Example:
            // centre (0,2,0) and height 4 give (0,0,0), which ObjectMatrix then maps to world.
            if (bottom)
                localCenter -= new Vector3(0.0f, 0.5f * character.boundingBoxHeight, 0.0f);
            // The box values are local to the object and become world space only through
            // ObjectMatrix.
            Vector3 worldCenter = Vector3.TransformCoordinate(localCenter, ((LanlaNor.BasicVisibleObject) character.CharacterObject).ObjectMatrix);
            centerPoint = new ReferenceVector3(worldCenter);
        }
        else
        {
            Vector3 positionSum = new Vector3();
            // Otherwise this is the plain average of the curve points or mesh vertices in world
            // space. For example, three vertices summing to (3,6,9) average to (1,2,3). With no
            // points, pointCount stays 0, no centre is set and the method returns without making an undo
            // key.
            int pointCount = 0;
            if (character.character != null && character.character is LanlaNor.CurveCharacter)
            {
                LanlaNor.CurveCharacter curveCharacter = (LanlaNor.CurveCharacter) character.character;
                // Only the first curve's points are averaged, taken to world through the holding
                // matrix.
                LanlaNor.Curve curve = (LanlaNor.Curve) curveCharacter.curves[0];
                Matrix curveHoldingMatrix = curveCharacter.GetCurveHoldingMatrix();
                foreach (CubicPoint point in curve.points)
                {
                    positionSum += Vector3.TransformCoordinate(point.vPos, curveHoldingMatrix);
                    ++pointCount;
                }
            }
            else
            {
                foreach (Component component in character.components)
                {
                    foreach (Vertex ar_Vertex in component.ar_Vertexs)
                    {
                        // Each vertex position comes from its component's geometry info and goes
                        // to world through that component frame's combined matrix.
                        positionSum += Vector3.TransformCoordinate(ar_Vertex.component.ar_VertexGeometryInfos[ar_Vertex.vertexIndexInArray].vPos_XXX, ar_Vertex.component.frame.CombinedTransformationMatrix);
                        ++pointCount;
                    }
                }
            }
            if (pointCount > 0)
                centerPoint = new ReferenceVector3(1f / (float) pointCount * positionSum);
        }
        if (centerPoint == null)
            return;
        // Object pivot only: the key stores frames but no meshes, because the vertices are not
        // touched.
        if (objectPivotOnlyIn)
        {
            if (createKey)
                this.modelDesigner.undoRedoManager.CreateTemperaryFrameMatricesKey("Transform object pivot", character, (ArrayList) null, (FrameDerived) null);
        }
        else
        {
            // Positions are captured before the key and before any change.
            // TransformCharacterPivots then finds them present and does not rebuild them.
            foreach (Component component in character.components)
                component.BuildVertexWorldPositionInfo();
            if (createKey)
                this.modelDesigner.undoRedoManager.CreateTemperaryFrameMatricesKey("Transform object and mesh pivots", character, character.components, (FrameDerived) null);
        }
        // Confirmed before the base matrix is touched.
        if (createKey)
            this.modelDesigner.undoRedoManager.ConfirmTemperaryKey();
        // Only M41–M43 are replaced, so the pivot keeps its current base orientation.
        Matrix newBaseMatrix = ((LanlaNor.BasicVisibleObject) character.CharacterObject).baseMatrix;
        newBaseMatrix.M41 = centerPoint.v.X;
        newBaseMatrix.M42 = centerPoint.v.Y;
        newBaseMatrix.M43 = centerPoint.v.Z;
        if (objectPivotOnlyIn)
        {
            // Passes positionOnly true and orientationOnly false, consistent with moving only the
            // translation.
            this.modelDesigner.ChangeCharacterBaseMatrix(character, newBaseMatrix, true, false, objectPivotOnlyIn);
            character.ComputeProfileData();
        }
        else
            this.TransformCharacterPivots(character, newBaseMatrix, false, false);
        // Same post-change refresh and notification as the other alignment methods.
        this.modelDesigner.transformManager.refCharacterDummyPivotMat = (ReferenceMatrix) null;
        this.modelDesigner.changeFlags.selectionChanged = true;
        if (!character.isMeshObject)
            this.modelDesigner.OnCurveModified(character);
        if (this.modelDesigner.currentObjectMode != ModelDesigner.ObjectMode.body)
            return;
        ArrayList modifiedCharacters = new ArrayList();
        modifiedCharacters.Add((object) character);
        this.modelDesigner.instanceManager.OnObjectTansformed(modifiedCharacters);
    }

    /// <summary>
    /// Wraps the current object and destMat into one-item lists and uses ObjectPivotOnly as read
    /// through modelDesigner.characterPivotOp. Instances, cameras and guide lines are skipped.
    /// </summary>
    public void AlignToTransform(Matrix destMat, bool createKey)
    {
        CharacterHolder characterCurrent = this.modelDesigner.characterCurrent;
        if (characterCurrent == null || this.modelDesigner.characterCurrent.isInstance || this.modelDesigner.characterCurrent.IsCameraObject || this.modelDesigner.characterCurrent.isGuidLineObject)
            return;
        ArrayList characters = new ArrayList();
        characters.Add((object) characterCurrent);
        ArrayList transforms = new ArrayList();
        transforms.Add((object) destMat);
        // meshPivotOnly, positionOnly and orientationOnly are all false, so position and
        // orientation both follow destMat.
        this.AlignToTransform(characters, transforms, this.modelDesigner.characterPivotOp.ObjectPivotOnly, false, false, false, createKey);
        // If a dummy pivot matrix reference exists after the alignment, it is set to the
        // normalized object matrix. RenderTwo draws it in place of ObjectMatrix.
        ReferenceMatrix pivotMatrixRef = this.modelDesigner.transformManager.refCharacterDummyPivotMat;
        if (pivotMatrixRef == null)
            return;
        pivotMatrixRef.matrix = My3DUtil.NormalizeMatrix(((LanlaNor.BasicVisibleObject) characterCurrent.CharacterObject).ObjectMatrix);
    }

    /// <summary>
    /// Convenience overload: meshPivotOnly is false and an undo key is always made.
    /// </summary>
    public void AlignToTransform(
      ArrayList characters,
      ArrayList matrices,
      bool ObjectPivotOnlyIn,
      bool positionOnly,
      bool orientationOnly)
    {
        this.AlignToTransform(characters, matrices, ObjectPivotOnlyIn, false, positionOnly, orientationOnly, true);
    }

    /// <summary>
    /// Characters and matrices are paired by index, so matrices must hold at least characters.Count
    /// entries. Each character takes one of three paths. Object-pivot-only changes just the base
    /// matrix. meshPivotOnly moves only component frames, narrowed to selected parts when any are
    /// selected. Otherwise both move through TransformCharacterPivots.
    /// </summary>
    public void AlignToTransform(
      ArrayList characters,
      ArrayList matrices,
      bool ObjectPivotOnlyIn,
      bool meshPivotOnly,
      bool positionOnly,
      bool orientationOnly,
      bool createKey)
    {
        // During composite tools or imported instructions, the selection is flagged as changed and
        // the transform manager is updated before any key or change.
        if (AnimationDesignGraphicWindow.ExecutingCompositeTool || AnimationDesignGraphicWindow.ExecutingImportNVilInstructions)
        {
            this.modelDesigner.changeFlags.selectionChanged = true;
            this.modelDesigner.transformManager.Update();
        }
        // Object pivot only: the key lists the characters but no meshes, since no vertex is
        // touched.
        if (ObjectPivotOnlyIn)
        {
            if (createKey)
                this.modelDesigner.undoRedoManager.CreateTemperaryFrameMatricesKey("Transform object pivot", characters, (ArrayList) null, (ArrayList) null);
        }
        else
        {
            // One component list per character, in character order, for the key. Vertex world
            // positions are captured in the same pass, before anything moves.
            ArrayList meshesAllBeforeUndo = new ArrayList();
            foreach (CharacterHolder character in characters)
            {
                ArrayList meshes = new ArrayList();
                meshesAllBeforeUndo.Add((object) meshes);
                foreach (Component components in character.components)
                {
                    meshes.Add((object) components);
                    components.BuildVertexWorldPositionInfo();
                }
            }
            if (createKey)
                this.modelDesigner.undoRedoManager.CreateTemperaryFrameMatricesKey("Transform object and mesh pivots", characters, meshesAllBeforeUndo, (ArrayList) null);
        }
        // The key is confirmed once, before the loop changes any matrix.
        if (createKey)
            this.modelDesigner.undoRedoManager.ConfirmTemperaryKey();
        // If matrices holds fewer entries than characters, the unboxing at matrices[index] fails.
        for (int index = 0; index < characters.Count; ++index)
        {
            CharacterHolder character = (CharacterHolder) characters[index];
            Matrix targetMatrix = (Matrix) matrices[index];
            if (ObjectPivotOnlyIn)
            {
                this.modelDesigner.ChangeCharacterBaseMatrix(character, targetMatrix, positionOnly, orientationOnly, ObjectPivotOnlyIn);
                character.ComputeProfileData();
            }
            else
            {
                // With meshPivotOnly, checkObjectMode is true, so only selected components or
                // bones move when a selection exists.
                if (meshPivotOnly)
                    this.AlignObjectFrameMatrix(character, positionOnly, orientationOnly, targetMatrix, true);
                else
                    this.TransformCharacterPivots(character, targetMatrix, positionOnly, orientationOnly);
                character.ComputeProfileData();
            }
        }
        this.modelDesigner.transformManager.refCharacterDummyPivotMat = (ReferenceMatrix) null;
        this.modelDesigner.changeFlags.selectionChanged = true;
        // Curve (non-mesh) characters are gathered and notified in one OnCurveModified call.
        ArrayList curveCharacters = new ArrayList();
        foreach (CharacterHolder character in characters)
        {
            if (!character.isMeshObject)
                curveCharacters.Add((object) character);
        }
        if (curveCharacters.Count > 0)
            this.modelDesigner.OnCurveModified(curveCharacters);
        // Instance listeners receive the whole list, but only in body mode.
        if (this.modelDesigner.currentObjectMode != ModelDesigner.ObjectMode.body)
            return;
        this.modelDesigner.instanceManager.OnObjectTansformed(characters);
    }

    /// <summary>
    /// Current object, with no masking of position or orientation.
    /// </summary>
    public void TransformCharacterPivots(Matrix matrix)
    {
        this.TransformCharacterPivots(this.modelDesigner.characterCurrent, matrix, false, false);
    }

    /// <summary>
    /// Moves the pivot through modelDesigner.TransformCharacterPivots while vertices, curve points
    /// and CB points keep their world positions. The flags mask the target with the current base
    /// matrix: positionOnly keeps the base's 3×3 block, and orientationOnly keeps its translation
    /// row.
    /// </summary>
    public void TransformCharacterPivots(
      CharacterHolder character,
      Matrix matrix,
      bool positionOnly,
      bool orientationOnly)
    {
        if (character == null || character.isInstance || character.IsCameraObject || character.isGuidLineObject)
            return;
        // Only components without captured positions are captured here. Positions captured earlier
        // by a caller such as AlignToTransform or AlignGeometryCenter are kept as they were taken.
        foreach (Component component in character.components)
        {
            if (component.vertexWorldPositionInfo == null)
                component.BuildVertexWorldPositionInfo();
        }
        // Masking uses baseMatrix, not ObjectMatrix.
        Matrix baseMatrix = ((LanlaNor.BasicVisibleObject) character.CharacterObject).baseMatrix;
        if (positionOnly)
        {
            matrix.M11 = baseMatrix.M11;
            matrix.M12 = baseMatrix.M12;
            matrix.M13 = baseMatrix.M13;
            matrix.M21 = baseMatrix.M21;
            matrix.M22 = baseMatrix.M22;
            matrix.M23 = baseMatrix.M23;
            matrix.M31 = baseMatrix.M31;
            matrix.M32 = baseMatrix.M32;
            matrix.M33 = baseMatrix.M33;
        }
        if (orientationOnly)
        {
            matrix.M41 = baseMatrix.M41;
            matrix.M42 = baseMatrix.M42;
            matrix.M43 = baseMatrix.M43;
        }
        // The old holding matrix must be read before the pivots move, because the conversion below
        // needs both the old and the new one.
        LanlaNor.CurveCharacter curveCharacter = (LanlaNor.CurveCharacter) null;
        Matrix oldCurveHoldingMatrix = Matrix.Identity;
        if (character.character != null && character.character is LanlaNor.CurveCharacter)
        {
            curveCharacter = (LanlaNor.CurveCharacter) character.character;
            oldCurveHoldingMatrix = curveCharacter.GetCurveHoldingMatrix();
        }
        // The designer does the actual pivot change. Everything after it restores world positions.
        this.modelDesigner.TransformCharacterPivots(character, matrix);
        // Positions are applied and then cleared, so the next call captures fresh ones instead of
        // reusing stale ones.
        foreach (Component component in character.components)
        {
            component.ApplyVertexWorldPositionInfo();
            component.ClearVertexWorldPositionInfo();
        }
        // Profile data and skin offsets are refreshed after the vertices are back in place.
        character.ComputeProfileData();
        character.UpdateSkinFrameOffSetMatrices();
        if (curveCharacter != null)
        {
            LanlaNor.Curve curve = (LanlaNor.Curve) curveCharacter.curves[0];
            Matrix invNewCurveHoldingMatrix = Matrix.Invert(curveCharacter.GetCurveHoldingMatrix());
            foreach (CubicPoint point in curve.points)
            {
                Vector3 worldPos = Vector3.TransformCoordinate(point.vPos, oldCurveHoldingMatrix);
                Vector3 newPos = Vector3.TransformCoordinate(worldPos, invNewCurveHoldingMatrix);
                Vector3 worldInTangent = Vector3.TransformNormal(point.inTangent, oldCurveHoldingMatrix);
                Vector3 newInTangent = Vector3.TransformNormal(worldInTangent, invNewCurveHoldingMatrix);
                Vector3 worldOutTangent = Vector3.TransformNormal(point.outTangent, oldCurveHoldingMatrix);
                Vector3 newOutTangent = Vector3.TransformNormal(worldOutTangent, invNewCurveHoldingMatrix);
                point.vPos = newPos;
                point.inTangent = newInTangent;
                point.outTangent = newOutTangent;
            }
            // The CB points, if present, are converted too, positions only, with the same world
            // round trip as the cubic points.
            if (curve.curveCBPts != null)
            {
                foreach (CBCurvePoint curveCbPt in curve.curveCBPts)
                {
                    Vector3 worldCbPos = Vector3.TransformCoordinate(curveCbPt.vPos, oldCurveHoldingMatrix);
                    Vector3 newCbPos = Vector3.TransformCoordinate(worldCbPos, invNewCurveHoldingMatrix);
                    curveCbPt.vPos = newCbPos;
                }
            }
            // Rebuilds segment data from the converted points.
            LanlaNor.CurveCharacter.SetupCurveSegment(curveCharacter, 0);
            character.ComputeProfileData();
        }
        if (!character.isMeshObject)
            this.modelDesigner.OnCurveModified(character);
        if (this.modelDesigner.currentObjectMode != ModelDesigner.ObjectMode.body)
            return;
        ArrayList modifiedCharacters = new ArrayList();
        modifiedCharacters.Add((object) character);
        this.modelDesigner.instanceManager.OnObjectTansformed(modifiedCharacters);
    }

    /// <summary>
    /// Takes effect only through ObjectPivotOnly, and only while isInChanneledOperationMode is
    /// true.
    /// </summary>
    public void SetExternalCallSettings(bool pivotOnly)
    {
        this.externalCallPivotOnly = pivotOnly;
    }

    /// <summary>
    /// Image planes cannot have their pivot moved: the op reports an error and exits right after
    /// starting.
    /// </summary>
    public override void Begin()
    {
        base.Begin();
        if (this.modelDesigner.characterCurrent != null && this.modelDesigner.characterCurrent.character != null && this.modelDesigner.characterCurrent.character.isImagePlane)
        {
            ((AbstractGraphicWindow) this.modelDesigner.graphicWindow).strOperationError = "Image plane pivot can not be modified";
            this.Exit();
        }
    }

    public override void Exit() => base.Exit();

    /// <summary>
    /// Drops the dummy pivot matrix and the snap and axis state, and flags the selection as changed
    /// so the display refreshes.
    /// </summary>
    public override void ClearInnerInfo()
    {
        this.modelDesigner.transformManager.refCharacterDummyPivotMat = (ReferenceMatrix) null;
        this.modelDesigner.changeFlags.selectionChanged = true;
        this.modelDesigner.graphicWindow.ResetCursor();
        this.rotationAxis = -1;
        // Through the setter, this also clears fixedAxis.
        this.handleAxis = -1;
        this.snapPt = (ReferenceVector3) null;
        this.snappedObject = (object) null;
        base.ClearInnerInfo();
    }

    /// <summary>
    /// Clears the axis and snap state before the base handling, so nothing from the previous object
    /// carries over.
    /// </summary>
    public override void OnCharacterChanged()
    {
        this.ClearInnerInfo();
        base.OnCharacterChanged();
    }

    protected override void OpenFloatWindow()
    {
        this.modelDesigner.visualToolFloatControl.PutOnShow((BaseModelingOperation) this, this.graphicWindow.mainForm);
    }

    /// <summary>
    /// Draws screen-space guide lines, each a solid white line under a stippled one. While an axis
    /// is handled, a line runs from that axis end to the cursor, or to the snap point with a red
    /// stipple. With a fixed axis, both of its ends get the same line. Then, unless both an axis
    /// and a snap point are held, and only when the gizmo is not highlighted, a red-stippled line
    /// joins the target to the gizmo origin.
    /// </summary>
    public override void Render()
    {
        if (((AbstractGraphicWindow) this.modelDesigner.graphicWindow).IsCurrentPresentTargetSelected)
        {
            int color1ARGB = Color.White.ToArgb();
            int color2ARGB = Color.Black.ToArgb();
            Vector2[] endPts = new Vector2[2];
            // The axis end is chosen by alignToOppositeDir, the gizmo half that was touched.
            if (this.handleAxis != -1)
            {
                Vector3 axisEndPoint = this.modelDesigner.transformManager.motionGismo.GetAxisEndPoint(this.handleAxis, this.alignToOppositeDir);
                endPts[0] = ((AbstractGraphicWindow) this.modelDesigner.graphicWindow).selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(axisEndPoint);
                endPts[1] = new Vector2((float) ((AbstractGraphicWindow) this.graphicWindow).selectedPresentTarget.cursorClerk.XCurrent, (float) ((AbstractGraphicWindow) this.graphicWindow).selectedPresentTarget.cursorClerk.YCurrent);
                // Once color2ARGB turns red, it stays red for the later lines in this frame.
                ReferenceVector3 currentSnapPt = this.snapPt;
                if (currentSnapPt != null)
                {
                    color2ARGB = Color.Red.ToArgb();
                    endPts[1] = ((AbstractGraphicWindow) this.modelDesigner.graphicWindow).selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(currentSnapPt.v);
                }
                ((AbstractGraphicWindow) this.modelDesigner.graphicWindow).line_WD1.Begin();
                ((AbstractGraphicWindow) this.modelDesigner.graphicWindow).line_WD1.Draw(endPts, new Color4(color1ARGB));
                ((AbstractGraphicWindow) this.modelDesigner.graphicWindow).line_WD1.End();
                ((AbstractGraphicWindow) this.modelDesigner.graphicWindow).line_Stipple_WD1.Begin();
                ((AbstractGraphicWindow) this.modelDesigner.graphicWindow).line_Stipple_WD1.Draw(endPts, new Color4(color2ARGB));
                ((AbstractGraphicWindow) this.modelDesigner.graphicWindow).line_Stipple_WD1.End();
                if (this.fixedAxis > -1 && this.fixedAxis != this.handleAxis)
                {
                    // Index 0 passes true and index 1 passes false, so both ends of the fixed axis
                    // are connected to the target.
                    for (int index = 0; index < 2; ++index)
                    {
                        Vector3 fixedAxisEndPoint = this.modelDesigner.transformManager.motionGismo.GetAxisEndPoint(this.fixedAxis, index == 0);
                        endPts[0] = ((AbstractGraphicWindow) this.modelDesigner.graphicWindow).selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(fixedAxisEndPoint);
                        endPts[1] = new Vector2((float) ((AbstractGraphicWindow) this.graphicWindow).selectedPresentTarget.cursorClerk.XCurrent, (float) ((AbstractGraphicWindow) this.graphicWindow).selectedPresentTarget.cursorClerk.YCurrent);
                        if (currentSnapPt != null)
                        {
                            color2ARGB = Color.Red.ToArgb();
                            endPts[1] = ((AbstractGraphicWindow) this.modelDesigner.graphicWindow).selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(currentSnapPt.v);
                        }
                        ((AbstractGraphicWindow) this.modelDesigner.graphicWindow).line_WD1.Begin();
                        ((AbstractGraphicWindow) this.modelDesigner.graphicWindow).line_WD1.Draw(endPts, new Color4(color1ARGB));
                        ((AbstractGraphicWindow) this.modelDesigner.graphicWindow).line_WD1.End();
                        ((AbstractGraphicWindow) this.modelDesigner.graphicWindow).line_Stipple_WD1.Begin();
                        ((AbstractGraphicWindow) this.modelDesigner.graphicWindow).line_Stipple_WD1.Draw(endPts, new Color4(color2ARGB));
                        ((AbstractGraphicWindow) this.modelDesigner.graphicWindow).line_Stipple_WD1.End();
                    }
                }
            }
            ReferenceVector3 intendedPt = this.snapPt;
            if (intendedPt == null)
            {
                // Same fallback as OnMouseDown: the translation row of the locked, visible work
                // plane, otherwise the world origin.
                intendedPt = this.graphicWindow.workPlane.VisibleAndLocked ? new ReferenceVector3(new Vector3(this.graphicWindow.workPlane.matrix.M41, this.graphicWindow.workPlane.matrix.M42, this.graphicWindow.workPlane.matrix.M43)) : new ReferenceVector3(Vector3.Zero);
            }
            if (this.handleAxis <= -1 || this.snapPt == null)
            {
                if (!this.modelDesigner.transformManager.gizmoHighlighted)
                {
                    endPts[0] = ((AbstractGraphicWindow) this.modelDesigner.graphicWindow).selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(intendedPt.v);
                    // Transforming the zero vector by MatTransform yields its translation row,
                    // which is the gizmo origin.
                    endPts[1] = ((AbstractGraphicWindow) this.modelDesigner.graphicWindow).selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(Vector3.TransformCoordinate(Vector3.Zero, this.modelDesigner.transformManager.MatTransform));
                    color2ARGB = Color.Red.ToArgb();
                    ((AbstractGraphicWindow) this.modelDesigner.graphicWindow).line_WD1.Begin();
                    ((AbstractGraphicWindow) this.modelDesigner.graphicWindow).line_WD1.Draw(endPts, new Color4(color1ARGB));
                    ((AbstractGraphicWindow) this.modelDesigner.graphicWindow).line_WD1.End();
                    ((AbstractGraphicWindow) this.modelDesigner.graphicWindow).line_Stipple_WD1.Begin();
                    ((AbstractGraphicWindow) this.modelDesigner.graphicWindow).line_Stipple_WD1.Draw(endPts, new Color4(color2ARGB));
                    ((AbstractGraphicWindow) this.modelDesigner.graphicWindow).line_Stipple_WD1.End();
                }
            }
        }
        base.Render();
    }

    /// <summary>
    /// Draws the object pivot, then a small axis cross at each component frame, then the snap
    /// point.
    /// </summary>
    public override void RenderTwo()
    {
        CharacterHolder characterCurrent = this.modelDesigner.characterCurrent;
        if (characterCurrent != null && !characterCurrent.isInstance && !characterCurrent.IsCameraObject && !characterCurrent.isGuidLineObject)
        {
            Matrix pivotMatrix = ((LanlaNor.BasicVisibleObject) characterCurrent.CharacterObject).ObjectMatrix;
            ReferenceMatrix pivotMatrixRef = this.modelDesigner.transformManager.refCharacterDummyPivotMat;
            if (pivotMatrixRef != null)
                pivotMatrix = pivotMatrixRef.matrix;
            // Uses the dummy pivot matrix when present, otherwise ObjectMatrix, normalized before
            // drawing.
            Matrix mat = My3DUtil.NormalizeMatrix(pivotMatrix);
            this.modelDesigner.transformManager.RenderPivot(mat);
        }
        if (characterCurrent != null && !characterCurrent.isInstance && !characterCurrent.IsCameraObject && !characterCurrent.isGuidLineObject)
        {
            foreach (Component component in characterCurrent.components)
            {
                Matrix renderedMatrix = component.frame.CombinedTransformationMatrix;
                Matrix pivotMarkMatrix = My3DUtil.NormalizeMatrix(renderedMatrix);
                int Base_ARGBColor = LanlaNor.Character.selectedBaseLineColor;
                int X_ARGBColor = LanlaNor.Character.selectedBaseLineColorX;
                int Y_ARGBColor = LanlaNor.Character.selectedBaseLineColorY;
                int Z_ARGBColor = LanlaNor.Character.selectedBaseLineColorZ;
                // Each arm is 0.12 units in frame space. The negative halves use the base colour,
                // and the positive halves use the X, Y and Z colours.
                float markHalfLength = 0.12f;
                Vector3 posXEnd = markHalfLength * new Vector3(1f, 0.0f, 0.0f);
                Vector3 negXEnd = markHalfLength * new Vector3(-1f, 0.0f, 0.0f);
                Vector3 posYEnd = markHalfLength * new Vector3(0.0f, 1f, 0.0f);
                Vector3 negYEnd = markHalfLength * new Vector3(0.0f, -1f, 0.0f);
                Vector3 posZEnd = markHalfLength * new Vector3(0.0f, 0.0f, 1f);
                Vector3 negZEnd = markHalfLength * new Vector3(0.0f, 0.0f, -1f);
                SlimDX.Direct3D9.Line line = ((AbstractGraphicWindow) this.graphicWindow).line_WD1;
                if (line != null)
                {
                    line.Begin();
                    LanlaNor.Character.DrawLineFrom2PointsCliping(line, Base_ARGBColor, this.graphicWindow, Vector3.Zero, negXEnd, pivotMarkMatrix);
                    LanlaNor.Character.DrawLineFrom2PointsCliping(line, Base_ARGBColor, this.graphicWindow, Vector3.Zero, negYEnd, pivotMarkMatrix);
                    LanlaNor.Character.DrawLineFrom2PointsCliping(line, Base_ARGBColor, this.graphicWindow, Vector3.Zero, negZEnd, pivotMarkMatrix);
                    LanlaNor.Character.DrawLineFrom2PointsCliping(line, X_ARGBColor, this.graphicWindow, posXEnd, Vector3.Zero, pivotMarkMatrix);
                    LanlaNor.Character.DrawLineFrom2PointsCliping(line, Y_ARGBColor, this.graphicWindow, posYEnd, Vector3.Zero, pivotMarkMatrix);
                    LanlaNor.Character.DrawLineFrom2PointsCliping(line, Z_ARGBColor, this.graphicWindow, posZEnd, Vector3.Zero, pivotMarkMatrix);
                    line.End();
                }
            }
        }
        // The snap marker is drawn only when a snap point is held.
        if (this.snapPt != null)
            this.modelDesigner.RenderSnapPoint(this.snapPt);
        base.RenderTwo();
    }

    public override void OnMouseMove(object sender, MouseEventArgs e)
    {
        // In channeled mode, the move is forwarded to the transform manager with the middle button
        // reported as left, so a middle drag drives the gizmo like a left drag.
        if (this.isInChanneledOperationMode)
        {
            if (e.Button == MouseButtons.Middle)
                e = new MouseEventArgs(MouseButtons.Left, e.Clicks, e.X, e.Y, e.Delta);
            this.modelDesigner.transformManager.OnMouseMoveCore(sender, e);
        }
        // The snap point is refreshed only with no button held, so it stays frozen while a button
        // is down.
        if (e.Button == MouseButtons.None)
        {
            // Cleared first. GetSnapPoint then writes it as an out argument.
            this.snappedObject = (object) null;
            this.snapPt = this.modelDesigner.GetSnapPoint(false, (ReferenceVector3) null, (float) e.X, (float) e.Y, this.SnapToPlane, this.SnapToGridPoint, this.SnapToGridLine, this.SnapToFace, this.SnapToPolyCenter, this.SnapToEdge, this.SnapToEdgeMidPoint, this.SnapToVertex, this.SnapToSpline, this.SnapToObject, this.SnapToMesh, (CharacterHolder) null, out this.snappedObject);
        }
        base.OnMouseMove(sender, e);
    }

    /// <summary>
    /// Handles a click in one of three ways. While an axis is handled, a click picks the fixed
    /// axis, applies the rotation or cancels it. Over the gizmo, a click starts a drag or starts
    /// handling an axis. Otherwise, a click places the pivot at the snap point, the work plane or
    /// the view, or at a centre for button chords.
    /// </summary>
    public override void OnMouseDown(object sender, MouseEventArgs e)
    {
        // wasHandlingAxis records whether an axis was being handled before this click, so the same click that
        // finishes or cancels an axis alignment does not also run the placement below.
        bool wasHandlingAxis = this.handleAxis != -1;
        if (this.handleAxis != -1)
        {
            if (this.modelDesigner.transformManager.gizmoHighlighted)
            {
                // A fixed axis must be in 0–2 and differ from the handled axis; other picks are
                // ignored.
                if (this.modelDesigner.transformManager.motionGismo.selectedAxisIndex1 > -1 && this.modelDesigner.transformManager.motionGismo.selectedAxisIndex1 < 3 && this.modelDesigner.transformManager.motionGismo.selectedAxisIndex1 != this.handleAxis)
                    this.fixedAxis = this.modelDesigner.transformManager.motionGismo.selectedAxisIndex1;
            }
            else if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Middle)
            {
                ReferenceVector3 refPoint = this.snapPt;
                // Without a snap point, the target is the locked work plane's origin or the world
                // origin.
                if (refPoint == null)
                {
                    refPoint = this.graphicWindow.workPlane.VisibleAndLocked ? new ReferenceVector3(new Vector3(this.graphicWindow.workPlane.matrix.M41, this.graphicWindow.workPlane.matrix.M42, this.graphicWindow.workPlane.matrix.M43)) : new ReferenceVector3(Vector3.Zero);
                }
                if (this.handleAxis != -1 && refPoint != null)
                {
                    // With a fixed axis, the target is taken into gizmo space, that coordinate is
                    // zeroed, and it is brought back, putting the target in the gizmo plane normal
                    // to the fixed axis. Example: identity MatTransform, fixedAxis 2 and target
                    // (3,4,5) give (3,4,0).
                    if (this.fixedAxis > -1)
                    {
                        Vector3 gizmoSpacePt = Vector3.TransformCoordinate(refPoint.v, Matrix.Invert(this.modelDesigner.transformManager.MatTransform));
                        switch (this.fixedAxis)
                        {
                            case 0:
                                gizmoSpacePt.X = 0.0f;
                                break;
                            case 1:
                                gizmoSpacePt.Y = 0.0f;
                                break;
                            case 2:
                                gizmoSpacePt.Z = 0.0f;
                                break;
                        }
                        // When refPoint is the snap point object, the projected value is written
                        // into snapPt too.
                        refPoint.v = Vector3.TransformCoordinate(gizmoSpacePt, this.modelDesigner.transformManager.MatTransform);
                    }
                    float angle;
                    int axis;
                    Matrix matOut;
                    // The first argument is true only for a left click with no fixed axis. A
                    // middle click, or any click with a fixed axis, passes false.
                    this.ComputeRotationAngle(e.Button == MouseButtons.Left && this.fixedAxis < 0, this.handleAxis, refPoint.v, this.modelDesigner.transformManager.MatTransform, out angle, out axis, out matOut);
                    // A zero angle rotates nothing and makes no key, but handle mode still ends
                    // below.
                    if (angle != 0.0f)
                    {
                        // A selection position key is made and confirmed before the rotation
                        // changes anything.
                        this.modelDesigner.transformManager.CreateSelectionPositionKey();
                        this.modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                        this.modelDesigner.transformManager.RotateSelections(axis, angle, matOut);
                        // Unless only the object pivot moves, the component pivots follow the
                        // dummy pivot matrix when the transform manager has one.
                        if (!this.ObjectPivotOnly && (ReferenceMatrix) null != this.modelDesigner.transformManager.refCharacterDummyPivotMat)
                            this.TransformCharacterPivots(this.modelDesigner.transformManager.refCharacterDummyPivotMat.matrix);
                        if ((CharacterHolder) null != this.modelDesigner.characterCurrent && !this.modelDesigner.characterCurrent.isMeshObject)
                            this.modelDesigner.OnCurveModified(this.modelDesigner.characterCurrent);
                    }
                    // Ends handle mode whether or not anything rotated. The setter also drops
                    // fixedAxis. A right click ends it without rotating.
                    this.handleAxis = -1;
                }
            }
            else if (e.Button == MouseButtons.Right)
                this.handleAxis = -1;
        }
        else if (this.modelDesigner.transformManager.gizmoHighlighted)
        {
            // With no axis handled, a left click on the gizmo starts an ordinary gizmo drag.
            // Another button, when it is the only one down, starts handling the touched axis and
            // records which half was hit.
            if (e.Button == MouseButtons.Left)
                this.modelDesigner.transformManager.OnMouseDownCore(sender, e, false);
            else if (((AbstractGraphicWindow) this.graphicWindow).selectedPresentTarget.cursorClerk.TheOnlyDownButton == e.Button)
            {
                this.alignToOppositeDir = this.modelDesigner.transformManager.motionGismo.touchedInNegativePart;
                this.SelectRotationAxis(this.modelDesigner.transformManager.motionGismo.selectedAxisIndex1, this.modelDesigner.transformManager.MatTransform);
            }
        }
        // Placement runs only when this click neither started nor ended axis handling and the
        // gizmo is not highlighted, and only for left, middle or right.
        if (!wasHandlingAxis && !this.modelDesigner.transformManager.gizmoHighlighted && (!this.modelDesigner.transformManager.gizmoHighlighted && e.Button == MouseButtons.Left || e.Button == MouseButtons.Middle || e.Button == MouseButtons.Right))
        {
            Matrix mat = Matrix.Identity;
            // With a snap point, the matrix takes the gizmo's orientation, or the snapped object's
            // snap matrix if it has one, and the snap point as its translation.
            if (this.snapPt != null)
            {
                mat = this.modelDesigner.transformManager.MatTransform;
                mat.M41 = this.snapPt.v.X;
                mat.M42 = this.snapPt.v.Y;
                mat.M43 = this.snapPt.v.Z;
                ReferenceMatrix snapMatrix = CreateBasicObjectOp.GetSnapMatrix(this.snappedObject);
                if (snapMatrix != null)
                {
                    mat = snapMatrix.matrix;
                    mat.M41 = this.snapPt.v.X;
                    mat.M42 = this.snapPt.v.Y;
                    mat.M43 = this.snapPt.v.Z;
                }
            }
            else
            {
                // A chord is the second button pressed while the other is held. Left with right
                // aligns to the vertex average. These chord paths return before ClearInnerInfo.
                if (e.Button == MouseButtons.Left && ((AbstractGraphicWindow) this.graphicWindow).selectedPresentTarget.cursorClerk.mouseRightBtnDown || e.Button == MouseButtons.Right && ((AbstractGraphicWindow) this.graphicWindow).selectedPresentTarget.cursorClerk.mouseLeftBtnDown)
                {
                    this.AlignGeometryCenter(false);
                    base.OnMouseDown(sender, e);
                    return;
                }
                // Left with middle aligns to the bounding-box centre.
                if (e.Button == MouseButtons.Left && ((AbstractGraphicWindow) this.graphicWindow).selectedPresentTarget.cursorClerk.mouseMiddleBtnDown || e.Button == MouseButtons.Middle && ((AbstractGraphicWindow) this.graphicWindow).selectedPresentTarget.cursorClerk.mouseLeftBtnDown)
                {
                    this.AlignGeometryCenter(true);
                    base.OnMouseDown(sender, e);
                    return;
                }
                // Without a snap point, the target is the locked, visible work plane's matrix,
                // otherwise the view's directional definition matrix.
                mat = this.graphicWindow.workPlane.VisibleAndLocked ? this.graphicWindow.workPlane.matrix : AbstractGraphicWindow.PresentTarget.DirectionalViewDefinitionMatrix;
            }
            // The second argument is true for left or right and the third for middle or right.
            // This matches the cue strings: left for location, middle for orientation, right for
            // both.
            this.modelDesigner.transformManager.AlignToTransform(mat, e.Button == MouseButtons.Left || e.Button == MouseButtons.Right, e.Button == MouseButtons.Middle || e.Button == MouseButtons.Right);
            // Each placement clears the snap and axis state, so the next target must be hovered
            // again.
            this.ClearInnerInfo();
        }
        base.OnMouseDown(sender, e);
    }

    public override void OnMouseUp(object sender, MouseEventArgs e)
    {
        // Same middle-to-left remap as OnMouseMove, so the gizmo sees a consistent button across
        // down, move and up.
        if (this.isInChanneledOperationMode)
        {
            if (e.Button == MouseButtons.Middle)
                e = new MouseEventArgs(MouseButtons.Left, e.Clicks, e.X, e.Y, e.Delta);
            this.modelDesigner.transformManager.OnMouseUpCore(sender, e, true);
        }
        base.OnMouseUp(sender, e);
    }

    /// <summary>
    /// SelectionRotationSnapOp fills rotationAxis from the gizmo matrix before handleAxis is set,
    /// which starts handle mode.
    /// </summary>
    public void SelectRotationAxis(int handleAxis, Matrix mat)
    {
        SelectionRotationSnapOp.SelectRotationAxis((AbstractGraphicWindow) this.graphicWindow, handleAxis, mat, out this.rotationAxis);
        // A non-negative value leaves fixedAxis as it was, which is -1 after any earlier handle
        // mode ended.
        this.handleAxis = handleAxis;
    }

    /// <summary>
    /// Uses the stored rotationAxis and alignToOppositeDir, so SelectRotationAxis must have run
    /// first. angle, axis and matOut come back from SelectionRotationSnapOp.
    /// </summary>
    public void ComputeRotationAngle(
      bool usingManipulatorAxisForRotation,
      int handleAxis,
      Vector3 targetPt,
      Matrix mat,
      out float angle,
      out int axis,
      out Matrix matOut)
    {
        SelectionRotationSnapOp.ComputeRotationAngle(usingManipulatorAxisForRotation, this.modelDesigner, this.rotationAxis, handleAxis, this.alignToOppositeDir, targetPt, mat, out angle, out axis, out matOut);
    }
}
