using System;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Tool panel of the object level: object list, pivots, measuring, background images and the
    /// primitive creation tools. Each tool has a toggle button and an option panel in gbxParams.
    /// </summary>
    public partial class BodyModControl : System.Windows.Forms.UserControl
    {
        private AnimationDesignForm mainForm;
        public CharacterListControl characterListControl;
        public CharacterPivotControl characterPivotControl;
        public GroupPivotControl groupPivotControl;
        public MeasureControl measureControl;
        public BackgroundImageControl backgroundImageControl;
        public SplineParamControl splineParamControl;
        public BoxParamControl boxParamControl;
        public SphereParamControl sphereParamControl;
        public GeoSphereParamControl geoSphereParamControl;
        public CylinderParamControl cylinderParamControl;
        public PlaneParamControl planeParamControl;
        public TorusParamControl torusParamControl;
        public NGonParamControl nGonParamControl;
        public TextParamControl textParamControl;

        public BodyModControl(AnimationDesignForm mainForm)
        {
            this.InitializeComponent();
            this.mainForm = mainForm;
            // The panel registers with the main form before its option panels are built; each
            // option panel registers itself in its own constructor.
            this.mainForm.SetShiftFocusControl(this);
            this.Visible = false;

            // The option panels all sit at the origin of gbxParams and overlap; the tool whose
            // button is checked shows its own panel.
            this.characterListControl = new CharacterListControl(this.mainForm, this);
            this.characterListControl.Location = new Point(0, 0);
            this.gbxParams.Controls.Add(this.characterListControl);
            this.characterPivotControl = new CharacterPivotControl(this.mainForm, this);
            this.characterPivotControl.Location = new Point(0, 0);
            this.gbxParams.Controls.Add(this.characterPivotControl);
            this.groupPivotControl = new GroupPivotControl(this.mainForm, this);
            this.groupPivotControl.Location = new Point(0, 0);
            this.gbxParams.Controls.Add(this.groupPivotControl);
            this.measureControl = new MeasureControl(this.mainForm, this);
            this.measureControl.Location = new Point(0, 0);
            this.gbxParams.Controls.Add(this.measureControl);
            this.backgroundImageControl = new BackgroundImageControl(this.mainForm, this);
            this.backgroundImageControl.Location = new Point(0, 0);
            this.gbxParams.Controls.Add(this.backgroundImageControl);
            this.splineParamControl = new SplineParamControl(this.mainForm, this);
            this.splineParamControl.Location = new Point(0, 0);
            this.gbxParams.Controls.Add(this.splineParamControl);
            this.boxParamControl = new BoxParamControl(this.mainForm, this);
            this.boxParamControl.Location = new Point(0, 0);
            this.gbxParams.Controls.Add(this.boxParamControl);
            this.sphereParamControl = new SphereParamControl(this.mainForm, this);
            this.sphereParamControl.Location = new Point(0, 0);
            this.gbxParams.Controls.Add(this.sphereParamControl);
            this.geoSphereParamControl = new GeoSphereParamControl(this.mainForm, this);
            this.geoSphereParamControl.Location = new Point(0, 0);
            this.gbxParams.Controls.Add(this.geoSphereParamControl);
            this.cylinderParamControl = new CylinderParamControl(this.mainForm, this);
            this.cylinderParamControl.Location = new Point(0, 0);
            this.gbxParams.Controls.Add(this.cylinderParamControl);
            this.planeParamControl = new PlaneParamControl(this.mainForm, this);
            this.planeParamControl.Location = new Point(0, 0);
            this.gbxParams.Controls.Add(this.planeParamControl);
            this.torusParamControl = new TorusParamControl(this.mainForm, this);
            this.torusParamControl.Location = new Point(0, 0);
            this.gbxParams.Controls.Add(this.torusParamControl);
            this.nGonParamControl = new NGonParamControl(this.mainForm, this);
            this.nGonParamControl.Location = new Point(0, 0);
            this.gbxParams.Controls.Add(this.nGonParamControl);
            this.textParamControl = new TextParamControl(this.mainForm, this);
            this.textParamControl.Location = new Point(0, 0);
            this.gbxParams.Controls.Add(this.textParamControl);
        }

        /// <summary>
        /// Shows or hides the options that combine the meshes of a multi-mesh object, which only
        /// apply while the mesh hierarchy mode is shown: the group pivot tool works on the meshes
        /// of an object as a group.
        /// </summary>
        public void SetObjectCombineMultiMeshUI(bool visible)
        {
            if (!visible && this.cbxGroupPivot.Checked)
            {
                this.cbxGroupPivot.Checked = false;
            }
            this.cbxGroupPivot.Visible = visible;
        }
    }
}
