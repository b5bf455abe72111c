using System;
using System.Collections;
using System.Windows.Forms;
using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        #region instance pattern options

        // Options of the instance patterns; SetInstanceOptions sets the scale and flips.
        public float instanceOptScale = 1f;
        public bool instanceOptFlipX = false;
        public bool instanceOptFlipY = false;
        public bool instanceOptFlipZ = false;
        /// <summary>Radial: copies round the full turn (the source counts as copy 0) and the axis (0 X, 1 Y, 2 Z).</summary>
        public int instanceRadialCount = 8;
        public int instanceRadialAxis = 1;
        /// <summary>Directional array: copies, world axis (0 X, 1 Y, 2 Z) and step; a step of 0 uses the object's bounding diameter.</summary>
        public int instanceArrayCount = 5;
        public int instanceArrayAxis = 0;
        public float instanceArraySpacing = 0f;
        /// <summary>Mirror: world axis of the plane normal, and whether the plane runs through the selection centre instead of the origin.</summary>
        public int instanceMirrorAxis = 0;
        public bool instanceMirrorAtSelectionCenter = true;
        /// <summary>Spline: copies spread evenly along the selected curve, turned to follow its tangent.</summary>
        public int instanceSplineCount = 10;
        public bool instanceSplineAlignToTangent = true;
        /// <summary>The pattern "Create Instance" uses: 0 radial, 1 directional array, 2 mirror, 3 spline.</summary>
        public int instancePattern = 0;

        #endregion

        #region instance patterns

        /// <summary>The selected objects that can be instanced (meshes and instances).</summary>
        private ArrayList SelectedInstanceSources()
        {
            ArrayList sources = new ArrayList();
            foreach (CharacterHolder ch in AllSelectedCharacters)
            {
                CharacterHolder source = ch.isInstance && ch.instanceSourceCharacterHolder != null ? ch.instanceSourceCharacterHolder : ch;
                if (source.isMeshObject)
                {
                    sources.Add(ch);
                }
            }
            return sources;
        }

        /// <summary>A new instance standing where ch stands, with the instance options' scale and flips.</summary>
        private CharacterHolder NewPatternInstance(CharacterHolder ch, out Matrix placeMatrix)
        {
            CharacterHolder source = ch.isInstance && ch.instanceSourceCharacterHolder != null ? ch.instanceSourceCharacterHolder : ch;
            CharacterHolder inst = source.CreateInstance(true);
            if (inst != null && ch.isInstance)
            {
                inst.instanceBaseMatrix = ch.instanceBaseMatrix;
            }
            placeMatrix = inst != null ? inst.instanceBaseMatrix : Matrix.Identity;
            if (inst != null)
            {
                inst.instanceScale = instanceOptScale;
                inst.instanceFlipX = instanceOptFlipX;
                inst.instanceFlipY = instanceOptFlipY;
                inst.instanceFlipZ = instanceOptFlipZ;
            }
            return inst;
        }

        /// <summary>Adds the new instances to the scene as one undo step and selects them; each gets a name no other object has.</summary>
        private void AddPatternInstances(string description, ArrayList instances)
        {
            if (instances.Count > 0)
            {
                ArrayList names = new ArrayList();
                foreach (CharacterHolder ch in AllCharacters)
                {
                    names.Add(ch.name);
                }
                foreach (CharacterHolder inst in instances)
                {
                    inst.name = My3DUtil.GetUniqueName(names, inst.name);
                    names.Add(inst.name);
                }
                this.OnInfoAddRemoveCharacterHolder(description, null, null, instances, null, null, null, null, null, false, true, false);
            }
            graphicWindow.UpdateAllViews();
        }

        /// <summary>Places copies of the selection evenly round the world axis instanceRadialAxis, through the selection.</summary>
        private void CreateInstance_Radial()
        {
            if (UIProcessBlocked)
            {
                return;
            }
            instancePattern = 0;
            ArrayList sources = SelectedInstanceSources();
            if (sources.Count == 0 || instanceRadialCount < 2)
            {
                return;
            }
            Matrix referenceMat;
            ArrayList units = null;
            ArrayList created = new ArrayList();
            InstanceCreationOptionsDerived.CreateInstanceRadial(this, null, out referenceMat, Matrix.Identity,
                false, false, false, sources, instanceOptScale, ref units, ref created,
                0f, 0f, 0f, true, true, true,
                false, false, 1f, instanceRadialAxis, instanceRadialCount, false,
                (float)Math.PI * 2f / instanceRadialCount, 0f, true, false);
            foreach (CharacterHolder ch in created)
            {
                ch.instanceFlipX = instanceOptFlipX;
                ch.instanceFlipY = instanceOptFlipY;
                ch.instanceFlipZ = instanceOptFlipZ;
            }
            AddPatternInstances("Create instance (circle)", created);
        }

        /// <summary>Places instanceArrayCount copies of each selected object in a row along a world axis.</summary>
        private void CreateInstance_DirectionalArray()
        {
            if (UIProcessBlocked)
            {
                return;
            }
            instancePattern = 1;
            Vector3 dir = instanceArrayAxis == 0 ? new Vector3(1, 0, 0) : (instanceArrayAxis == 1 ? new Vector3(0, 1, 0) : new Vector3(0, 0, 1));
            ArrayList instances = new ArrayList();
            foreach (CharacterHolder ch in SelectedInstanceSources())
            {
                float step = instanceArraySpacing > 0f ? instanceArraySpacing : ch.boundingRadius * 2f * instanceOptScale;
                for (int i = 1; i <= instanceArrayCount; i++)
                {
                    Matrix place;
                    CharacterHolder inst = NewPatternInstance(ch, out place);
                    if (inst == null)
                    {
                        continue;
                    }
                    inst.instanceBaseMatrix = place * Matrix.Translation(dir * (step * i));
                    instances.Add(inst);
                }
            }
            AddPatternInstances("Create instance (directional array)", instances);
        }

        /// <summary>Adds a mirrored instance of each selected object across the plane of instanceMirrorAxis.</summary>
        private void CreateInstance_Mirror()
        {
            if (UIProcessBlocked)
            {
                return;
            }
            instancePattern = 2;
            ArrayList sources = SelectedInstanceSources();
            if (sources.Count == 0)
            {
                return;
            }
            Matrix matWP = Matrix.Identity;
            if (instanceMirrorAtSelectionCenter)
            {
                Vector3 center = Vector3.Zero;
                foreach (CharacterHolder ch in sources)
                {
                    center += ch.Position;
                }
                matWP = Matrix.Translation(center * (1f / sources.Count));
            }
            Vector3 axis = instanceMirrorAxis == 0 ? new Vector3(1, 0, 0) : (instanceMirrorAxis == 1 ? new Vector3(0, 1, 0) : new Vector3(0, 0, 1));
            ArrayList instances = new ArrayList();
            foreach (CharacterHolder ch in sources)
            {
                CharacterHolder mirrored = ch.CreateMirrorInstance(matWP, axis, false);
                if (mirrored != null)
                {
                    instances.Add(mirrored);
                }
            }
            AddPatternInstances("Create instance (mirror)", instances);
        }

        /// <summary>Spreads instanceSplineCount copies of the selected objects evenly along the first selected curve.</summary>
        private void CreateInstance_Spline()
        {
            if (UIProcessBlocked)
            {
                return;
            }
            instancePattern = 3;
            CurveCharacter curve = null;
            foreach (CharacterHolder ch in AllSelectedCharacters)
            {
                if (ch.character is CurveCharacter)
                {
                    curve = (CurveCharacter)ch.character;
                    break;
                }
            }
            ArrayList sources = SelectedInstanceSources();
            if (curve == null || sources.Count == 0 || instanceSplineCount < 1)
            {
                return;
            }
            ArrayList instances = new ArrayList();
            for (int i = 0; i < instanceSplineCount; i++)
            {
                float t = instanceSplineCount == 1 ? 0f : (float)i / (instanceSplineCount - 1);
                Vector3 pos, tangent;
                curve.GetPoint(0, t, true, out pos, out tangent);
                Matrix turn = Matrix.Identity;
                if (instanceSplineAlignToTangent && tangent != Vector3.Zero)
                {
                    // turns the objects' Z axis onto the curve tangent
                    Vector3 z = new Vector3(0, 0, 1);
                    tangent = My3DUtil.NormalizeVector3(tangent);
                    Vector3 rotAxis = Vector3.Cross(z, tangent);
                    if (rotAxis.Length() > 1e-6f)
                    {
                        turn = Matrix.RotationAxis(My3DUtil.NormalizeVector3(rotAxis), My3DUtil.GetAngleBetweenTwoVectors(z, tangent));
                    }
                    else if (Vector3.Dot(z, tangent) < 0f)
                    {
                        turn = Matrix.RotationY((float)Math.PI);
                    }
                }
                foreach (CharacterHolder ch in sources)
                {
                    Matrix place;
                    CharacterHolder inst = NewPatternInstance(ch, out place);
                    if (inst == null)
                    {
                        continue;
                    }
                    // keeps the object's own orientation and scale, moved from its position onto the curve point
                    Vector3 origin = new Vector3(place.M41, place.M42, place.M43);
                    inst.instanceBaseMatrix = place * Matrix.Translation(-origin) * turn * Matrix.Translation(pos);
                    instances.Add(inst);
                }
            }
            AddPatternInstances("Create instance (spline)", instances);
        }

        /// <summary>Opens the instance options and, on OK, creates instances in the last used pattern.</summary>
        private void CreateInstance_Advanced()
        {
            if (!SetInstanceOptions())
            {
                return;
            }
            switch (instancePattern)
            {
                case 1: CreateInstance_DirectionalArray(); break;
                case 2: CreateInstance_Mirror(); break;
                case 3: CreateInstance_Spline(); break;
                default: CreateInstance_Radial(); break;
            }
        }

        /// <summary>Opens the instance options (scale and flips of new instances); true when OK was pressed.</summary>
        private bool SetInstanceOptions()
        {
            if (UIProcessBlocked)
            {
                return false;
            }
            InstanceOptionsSettingDerived dlg = new InstanceOptionsSettingDerived(this, graphicWindow, null);
            return graphicWindow.ShowDialog(dlg) == DialogResult.OK;
        }

        /// <summary>The instance options dialog: OK stores its scale and flips in the designer.</summary>
        private class InstanceOptionsSettingDerived : InstanceOptionsSetting
        {
            private ModelDesigner modelDesigner;

            public InstanceOptionsSettingDerived(ModelDesigner modelDesigner, BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
                : base(graphicWindow, parentForm)
            {
                this.modelDesigner = modelDesigner;
                this.btnOK.Click += new EventHandler(this.btnOK_Click);
            }

            private void btnOK_Click(object sender, EventArgs e)
            {
                SaveSettings();
                modelDesigner.instanceOptScale = cbxScale.Checked ? (float)nudScale.Value : 1f;
                modelDesigner.instanceOptFlipX = cbxFlip.Checked && cbxFlipX.Checked;
                modelDesigner.instanceOptFlipY = cbxFlip.Checked && cbxFlipY.Checked;
                modelDesigner.instanceOptFlipZ = cbxFlip.Checked && cbxFlipZ.Checked;
                this.DialogResult = DialogResult.OK;
            }
        }

        #endregion
    }
}
