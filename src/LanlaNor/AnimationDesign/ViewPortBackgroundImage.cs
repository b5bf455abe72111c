using System;
using System.Collections;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// A background picture placed in a viewport: its placement (position, in-plane rotation,
    /// scale and mirroring), how it is drawn, and the character images it shows.
    /// </summary>
    public class ViewPortBackgroundImage
    {
        /// <summary>
        /// Transparency shared by every background image; kept in the preferences.
        /// </summary>
        public static float BGImgTransparency = 0.5f;

        public bool visible = true;
        public bool renderInFront = false;
        public float opacity = 1.0f;
        public bool flipHorizotal = false;
        public bool flipVertical = false;
        public Vector3 vPos = Vector3.Zero;
        public Vector3 vScale = new Vector3(1f, 1f, 1f);
        public float scale = 1.0f;
        public float rotationAngle = 0.0f;
        /// <summary>
        /// The images (BaseCharacterHolder.ViewBackgroundImage) this viewport image shows.
        /// </summary>
        public ArrayList imgContents = new ArrayList();

        public int NumImgContents
        {
            get { return this.imgContents.Count; }
        }

        /// <summary>
        /// Image plane to world: scaled (negative on a flipped side), turned by rotationAngle in
        /// its own plane, then moved to vPos.
        /// </summary>
        public Matrix matrix
        {
            get
            {
                Vector3 s = this.vScale * this.scale;
                if (this.flipHorizotal)
                    s.X = -s.X;
                if (this.flipVertical)
                    s.Y = -s.Y;
                return Matrix.Scaling(s) * Matrix.RotationZ(this.rotationAngle) * Matrix.Translation(this.vPos);
            }
        }

        /// <summary>
        /// Puts the placement back to its start: centred, unscaled, unrotated and not mirrored.
        /// </summary>
        public void Reset()
        {
            this.vPos = Vector3.Zero;
            this.vScale = new Vector3(1f, 1f, 1f);
            this.scale = 1.0f;
            this.rotationAngle = 0.0f;
            this.flipHorizotal = false;
            this.flipVertical = false;
        }
    }
}
