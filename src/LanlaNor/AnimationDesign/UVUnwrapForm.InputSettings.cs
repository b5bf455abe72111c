using System;
using System.Drawing;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
    public partial class UVUnwrapForm
    {
        /// <summary>How near (pixels) the cursor must come to an item of the UV window to pick it.</summary>
        public static int SelectionAllowance
        {
            get { return (int)(My3DUtil.mouseSelectionAllowanceSet + 0.5f); }
        }

        /// <summary>A selection operator key (Shift for include, Ctrl for exclude, both for toggle) is held.</summary>
        protected bool IsAnySelectionOperatorKeyDown
        {
            get { return (Control.ModifierKeys & (Keys.Shift | Keys.Control)) != 0; }
        }

        /// <summary>Rotations go in steps of the angle snap when one is set.</summary>
        protected bool IncTransformEnabled
        {
            get { return this.angleSnapValue > 0; }
        }

        // Time (seconds) a relax may spend showing its progress, shared out over the shown frames.
        private float minDisplayMinutes = 2;

        // The brightness slider of the texture, made on first use.
        private NudCtrlPair nudCtrlPairInternal;
        private NudCtrlPair nudCtrlPair
        {
            get
            {
                if (this.nudCtrlPairInternal == null)
                {
                    this.nudCtrlPairInternal = new NudCtrlPair(this.nudBrightness, this.panelBrightnessParent, this.panelBrightnessChild, 0);
                }
                return this.nudCtrlPairInternal;
            }
        }

        // The slider of the similar select/copy tolerance, made on first use.
        private NudCtrlPair nudCtrlPairSimilarInternal;
        protected NudCtrlPair nudCtrlPairSimilar
        {
            get
            {
                if (this.nudCtrlPairSimilarInternal == null)
                {
                    this.nudCtrlPairSimilarInternal = new NudCtrlPair(this.nudSimilar, this.panelParentSimilar, this.panelChildSimilar, 0);
                }
                return this.nudCtrlPairSimilarInternal;
            }
        }

        /// <summary>The brush weight style checked in the brush options.</summary>
        private BrushWeightStyle brushWeightStyle
        {
            get
            {
                if (this.cbxWeightStyle_Sharp.Checked) return BrushWeightStyle.Sharp;
                if (this.cbxWeightStyle_Linear.Checked) return BrushWeightStyle.Linear;
                if (this.cbxWeightStyle_Flat.Checked) return BrushWeightStyle.Flat;
                return BrushWeightStyle.Smooth;
            }
        }

        /// <summary>Where the texture point (u, v) lies in the UV window (client pixels).</summary>
        protected Vector2 GetUVWindowPoint(float u, float v)
        {
            Size txSize = this.textureSize;
            Point txCenter = new Point(this.ctrlUVWindow.ClientSize.Width / 2, this.ctrlUVWindow.ClientSize.Height / 2);
            Point txPt = new Point(txCenter.X + this.offset.X - txSize.Width / 2, txCenter.Y + this.offset.Y - txSize.Height / 2);
            return new Vector2(txPt.X + u * txSize.Width, txPt.Y + v * txSize.Height);
        }

        /// <summary>
        /// Makes the Direct3D objects of the 3D drawing path again, for the window's present size:
        /// the device, the grid line, the sprites and the vertex textures.
        /// </summary>
        private void Update3DDeviceObjects()
        {
            PresentParameters pp = new PresentParameters();
            pp.Windowed = true;
            pp.SwapEffect = SwapEffect.Discard;
            pp.BackBufferWidth = Math.Max(1, this.ctrlUVWindow.ClientSize.Width);
            pp.BackBufferHeight = Math.Max(1, this.ctrlUVWindow.ClientSize.Height);
            this.device = new Device(new Direct3D(), 0, DeviceType.Hardware, this.ctrlUVWindow.Handle, CreateFlags.HardwareVertexProcessing, pp);
            this.line_Grid = new Line(this.device);
            this.sprite_Texture = new Sprite(this.device);
            this.sprite_Vertex = new Sprite(this.device);
            this.sprite_VertexLocked = new Sprite(this.device);
            this.CreateVertexTexture();
        }
    }
}
