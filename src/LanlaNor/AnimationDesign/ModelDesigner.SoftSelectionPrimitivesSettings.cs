using System;
using System.Collections;
using System.Drawing;
using System.IO;
using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        #region drawing exchange and Collada helpers

        /// <summary>
        /// The point of a B-spline (de Boor's algorithm) with control points ctrlPts (Vector3),
        /// the given degree and knot vector, at parameter t.
        /// </summary>
        static Vector3 BSplinePoint(ArrayList ctrlPts, int degree, double[] knots, double t)
        {
            int n = ctrlPts.Count;
            int p = Math.Min(degree, n - 1);
            if (n == 0)
            {
                return Vector3.Zero;
            }
            if (p < 1 || knots.Length < n + p + 1)
            {
                // Without a full knot vector the point of the control polygon is taken.
                int index = knots.Length > 0 && knots[knots.Length - 1] > 0 ? (int)Math.Round(t / knots[knots.Length - 1] * (n - 1)) : 0;
                return (Vector3)ctrlPts[Math.Max(0, Math.Min(n - 1, index))];
            }
            // The knot span holding t, kept inside the valid range so t at the end uses the last span.
            int k = p;
            for (int i = p; i < n; i++)
            {
                if (t >= knots[i])
                {
                    k = i;
                }
            }
            Vector3[] d = new Vector3[p + 1];
            for (int j = 0; j <= p; j++)
            {
                d[j] = (Vector3)ctrlPts[j + k - p];
            }
            for (int r = 1; r <= p; r++)
            {
                for (int j = p; j >= r; j--)
                {
                    double denom = knots[j + 1 + k - r] - knots[j + k - p];
                    float alpha = denom == 0 ? 0f : (float)((t - knots[j + k - p]) / denom);
                    d[j] = (1f - alpha) * d[j - 1] + alpha * d[j];
                }
            }
            return d[p];
        }

        /// <summary>
        /// Whether a drawing exchange text line starts a new entity (or ends the section), so the
        /// entity read so far must be stored. Inside a polyline its vertices do not, its SEQEND does.
        /// </summary>
        static bool IsDxfLineModeChangeMet(string lineT, bool isLINEPolyline)
        {
            string[] entityStarts = { "3DFACE", "POLYLINE", "AcDbPolyline", "LWPOLYLINE", "AcDbCircle", "CIRCLE", "ARC", "AcDbEllipse", "ELLIPSE",
                "LINE", "AcDbLine", "SPLINE", "AcDbSpline", "ENDSEC", "EOF" };
            foreach (string s in entityStarts)
            {
                if (string.Compare(lineT, s, true) == 0)
                {
                    return true;
                }
            }
            return isLINEPolyline && string.Compare(lineT, "SEQEND", true) == 0;
        }

        /// <summary>A colour from red, green, blue (and alpha) values between 0 and 1.</summary>
        static Color ConvertFloatParamsToColor(float[] values)
        {
            Func<float, int> toByte = delegate (float f) { return (int)Math.Round(Math.Max(0f, Math.Min(1f, f)) * 255f); };
            int a = values.Length > 3 ? toByte(values[3]) : 255;
            return Color.FromArgb(a, toByte(values[0]), toByte(values[1]), toByte(values[2]));
        }

        #endregion

        #region soft selection

        /// <summary>Scales the soft selection fall-off by (1 + increament); the clerk reports the new value back (OnSoftSelectionSettingsChanged).</summary>
        public void AdjustFallOut(float increament, bool fromKeyboard)
        {
            if (softSelectionClerk != null)
            {
                softSelectionClerk.AdjustFallOut(increament);
                graphicWindow.UpdateAllViews();
            }
        }

        /// <summary>Doubles the fall-off.</summary>
        private void IncSoftSelection()
        {
            AdjustFallOut(1f, true);
        }

        /// <summary>Halves the fall-off, undoing one Increase.</summary>
        private void DecSoftSelection()
        {
            AdjustFallOut(-0.5f, true);
        }

        /// <summary>The soft selection window's check box, fall-off and curve drive the designer's own soft selection settings.</summary>
        void HookSoftSelectionClerk()
        {
            softSelectionClerk.onEnableCheckBoxChanged = delegate (bool controlChecked, bool controlFocused) { OnSoftSelectionSettingsChanged(); ShowSoftSelectionWindowIfLinked(); };
            // Linked by the preference, closing the soft selection window turns soft selection off.
            mainForm.dockPanelSoftSelection.VisibilityChanged += delegate (object sender, DevExpress.XtraBars.Docking.VisibilityChangedEventArgs e)
            {
                if (AnimationDesignGraphicWindow.LinkSoftSelectionEnabledAndSoftSelectionWindowVisibled && e.Visibility == DevExpress.XtraBars.Docking.DockVisibility.Hidden && softSelectionClerk.SoftSelectionEnabled)
                    ToggleSoftSelection();
            };
            softSelectionClerk.onFallOutControlValueChanged = delegate (float fallOut, bool controlContainsFocus) { OnSoftSelectionSettingsChanged(); };
            softSelectionClerk.onFallOutControlGotFocus = OnSoftSelectionSettingsChanged;
            softSelectionClerk.aftereCurveChanged = delegate (bool curveChanged) { if (curveChanged) OnSoftSelectionSettingsChanged(); };
        }

        /// <summary>With Edit > Preference's link on, the soft selection window shows while soft selection is on and hides while it is off.</summary>
        void ShowSoftSelectionWindowIfLinked()
        {
            DevExpress.XtraBars.Docking.DockVisibility dv = mainForm.dockPanelSoftSelection.Visibility;
            if (AnimationDesignGraphicWindow.LinkSoftSelectionEnabledAndSoftSelectionWindowVisibled && (dv != DevExpress.XtraBars.Docking.DockVisibility.Hidden) != SoftSelectionEnabled)
                mainForm.ToggleSoftSelectionWindowVisible(false);
        }

        /// <summary>Takes soft selection on or off and the fall-off from the window, and weights the selection again by them.</summary>
        void OnSoftSelectionSettingsChanged()
        {
            SoftSelectionEnabled = softSelectionClerk.SoftSelectionEnabled;
            SoftSelectionFallout = softSelectionClerk.FallOut;
            mainForm.mnuSoftSelectionEnabled.Checked = SoftSelectionEnabled;
            BuildSoftSelection();
            vertexPathRigOp.OnSoftSelectionFalloutChanged();
            graphicWindow.UpdateAllViews();
        }

        #endregion

        #region bones

        /// <summary>Clears the highlight colours the bone tools put on the bones of a character.</summary>
        public void ClearCharacterBoneColorIndication(CharacterHolder ch)
        {
            if (ch == null || ch.CharacterObject == null)
            {
                return;
            }
            foreach (FrameDerived frame in ch.CharacterObject.allFrames)
            {
                frame.designPurposeProperties.isSelectedForScalingHighlight = false;
                frame.designPurposeProperties.isSelectedForParentHighlight = false;
                frame.designPurposeProperties.isBoneInSwingSpinStyleSetingHighlight = false;
            }
            graphicWindow.UpdateAllViews();
        }

        #endregion

        #region tools setup

        /// <summary>Once the device exists, every visual tool may build what needs it.</summary>
        public void InitializeAfterGraphicEnvironmentCreated()
        {
            foreach (object o in visualTools)
            {
                BaseModelingOperation op = o as BaseModelingOperation;
                if (op != null)
                {
                    op.InitializeAfterGraphicEnvironmentCreated();
                }
            }
        }

        /// <summary>The open visual tool adds a composite tool holding its current settings.</summary>
        private void CreateCompositeToolFromCurrentVisualToolSettings()
        {
            if (currentOperation != null)
            {
                currentOperation.CreateCompositeToolFromSettings();
            }
        }

        #endregion

        #region primitives

        /// <summary>Creates one object of a primitive tool with the tool's current settings.</summary>
        private void CreatePrimitive(CreateBasicObjectOp op)
        {
            if (UIProcessBlocked || op == null)
            {
                return;
            }
            // an object the open tool is still editing is finished first: the menu makes a new one
            if (this.currentOperation == op && op.CreatedCharacter != null)
            {
                CloseCurrentOperation();
            }
            op.CreateObject();
            graphicWindow.UpdateAllViews();
        }

        private void CreateBox() { CreatePrimitive(createBoxOp); }
        private void CreatePlane() { CreatePrimitive(createPlaneOp); }
        private void CreateSphere() { CreatePrimitive(createSphereOp); }
        private void CreateGeoSphere() { CreatePrimitive(createGeoSphereOp); }
        private void CreateCylinder() { CreatePrimitive(createCylinderOp); }
        private void CreateTorus() { CreatePrimitive(createTorusOp); }
        private void CreateNGon() { CreatePrimitive(createNGonOp); }
        private void CreateText() { CreatePrimitive(createTextOp); }

        /// <summary>Puts the saved default settings back into every tool (the primitive tools keep theirs).</summary>
        private void LoadDefaultPrimitiveSettings()
        {
            foreach (object o in visualTools)
            {
                BaseModelingOperation op = o as BaseModelingOperation;
                if (op != null)
                {
                    op.LoadDefaultPrimitiveSettings();
                }
            }
        }

        /// <summary>Gives every tool and the File Format Options their settings from the preference data set, as RetrieveModelingSettings stored them.</summary>
        public void ApplyModelingSettings(System.Data.DataSet ds)
        {
            foreach (object o in visualTools)
            {
                BaseModelingOperation op = o as BaseModelingOperation;
                if (op != null)
                {
                    op.LoadPrimitiveSettings(ds);
                }
            }
            sceneIO.ApplyFileFormatSettings_Specific(ds);
        }

        #endregion

        #region environment map

        /// <summary>
        /// Renders the scene into a sphere map once (the graphic window does it in a full frame,
        /// drawn here); the file made is left in graphicWindow.sphereMapFileCreated. The capture
        /// leaves the selected view's matrices on its last cube face and the designer's render
        /// does not set them again, so they are put back here for picking and drops.
        /// </summary>
        public void CreateSphereMapFromCurrentScene()
        {
            AbstractGraphicWindow.PresentTarget view = graphicWindow.selectedPresentTarget;
            Matrix matView = view.matView, matProj = view.matProjOriginal;
            string folder = Path.Combine(Path.GetTempPath(), "LanlaNor");
            Directory.CreateDirectory(folder);
            graphicWindow.createSphereMapPath = Path.Combine(folder, "SphereMap_" + DateTime.Now.Ticks);
            graphicWindow.createSphereMapReqired = true;
            bool testing = Character.TestingEnvMap;
            Character.TestingEnvMap = true;
            try
            {
                graphicWindow.FullRender(true, false);
            }
            finally
            {
                Character.TestingEnvMap = testing;
                view.matView = matView;
                view.matProj = matProj;
                view.device.SetTransform(SlimDX.Direct3D9.TransformState.View, matView);
                view.device.SetTransform(SlimDX.Direct3D9.TransformState.Projection, view.matProj);
            }
        }

        #endregion
        #region symmetry placement

        /// <summary>
        /// Keeps a world point on the same symmetry side as a reference point of the component:
        /// on the symmetry centre when the reference lies there, otherwise not past the centre.
        /// </summary>
        static Vector3 ConfineSymmetryPosition(Vector3 v, Vector3 refPos, BaseComponent component)
        {
            if (component == null || component.symmetryAxis < 0)
            {
                return v;
            }
            Matrix world = component.frame.CombinedTransformationMatrix;
            Matrix toLocal = Matrix.Invert(world);
            Vector3 local = Vector3.TransformCoordinate(v, toLocal);
            Vector3 refLocal = Vector3.TransformCoordinate(refPos, toLocal);
            float value = component.symmetryAxis == 0 ? local.X : component.symmetryAxis == 1 ? local.Y : local.Z;
            if (BaseVertex.IsSymmetricalCenter(component, refLocal)
                || (BaseVertex.IsSymmetricalPositive(component, refLocal) && value < 0)
                || (BaseVertex.IsSymmetricalNegative(component, refLocal) && value > 0))
            {
                value = 0;
            }
            if (component.symmetryAxis == 0) local.X = value;
            else if (component.symmetryAxis == 1) local.Y = value;
            else local.Z = value;
            return Vector3.TransformCoordinate(local, world);
        }

        #endregion
    }
}
