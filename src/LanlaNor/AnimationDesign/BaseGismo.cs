using System.Drawing;
using SlimDX;
using SlimDX.Direct3D9;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Base of the manipulator gizmos. Holds the window and device it draws with, its line
    /// object, its matrix (true position) and render matrix (possibly moved to the screen centre),
    /// its screen size and centre, and the axis and highlight colours. The static settings below
    /// are the user's manipulator preferences shared by every gizmo.
    /// </summary>
    public class BaseGismo
    {
        public static Color XColor = Color.Red;
        public static Color YColor = Color.Lime;
        public static Color ZColor = Color.Blue;
        public static Color PivotColor = Color.Yellow;
        public static Color HighlightColor = Color.Yellow;
        public static int HighlightColorAlpha = 96;
        public static Color RotationOuterCircleColor = Color.Gray;
        public static Color RotationSphereColor = Color.Gray;
        public static int RotationSphereColorAlpha = 48;
        public static Color RotationAreaColor = Color.Yellow;
        public static int RotationAreaColorAlpha = 64;
        public static float RotationGizmoScale = 1f;
        /// <summary>Manipulator size and pick tolerance (pixels) as set by the user, and the size taken as scale 1.</summary>
        public static int ManipulatorSizeSet = 128;
        public static int ManipulatorSizeDefaultSet = 128;
        public static int ManipulatorToleranceSet = 5;
        public static int PivotManipulatorSize = 64;
        public static bool MoveGizmoToScreenCenterIsOffSight;
        /// <summary>Scale of rendered images against the viewport (set while rendering a larger picture), else null.</summary>
        public static ReferenceFloat imgScale;

        protected BaseGraphicWindow graphicWindow;
        protected Device device;
        protected Line line;
        protected Matrix matrix = Matrix.Identity;
        protected Matrix matrixRender = Matrix.Identity;
        protected int bitmapSize = 128;
        protected int gismoScreenSize = 128;
        protected Vector2 screenCenterPos;
        protected bool displayOnly;
        protected bool isForObjectPivotDisplay;
        public bool drawInGrayColor;
        protected Material grayMaterial;
        /// <summary>The designer, fetched from the window when a gizmo first needs it.</summary>
        protected ModelDesigner modelDesigner;

        public BaseGismo(BaseGraphicWindow graphicWindow, bool isForObjectPivotDisplay)
        {
            this.graphicWindow = graphicWindow;
            this.isForObjectPivotDisplay = isForObjectPivotDisplay;
            grayMaterial = new Material();
            grayMaterial.Diffuse = new Color4(Color.Gray);
            grayMaterial.Ambient = grayMaterial.Diffuse;
        }

        protected AnimationDesignGraphicWindow aniGraphicWindow { get { return graphicWindow as AnimationDesignGraphicWindow; } }
        protected AnimationDesignForm mainForm { get { return (AnimationDesignForm)graphicWindow.mainForm; } }

        public static int ManipulatorSize { get { return ManipulatorSizeSet; } }
        public static int ManipulatorSizeDefault { get { return ManipulatorSizeDefaultSet; } }
        public static int ManipulatorTolerance { get { return ManipulatorToleranceSet; } }

        protected Color xAxisColor { get { return XColor; } }
        protected Color yAxisColor { get { return YColor; } }
        protected Color zAxisColor { get { return ZColor; } }
        protected Color selectedColor { get { return HighlightColor; } }

        /// <summary>True while the gizmo is being dragged.</summary>
        public virtual bool IsActing { get; set; }

        protected int BackBufferWidth { get { return ((AbstractGraphicWindow)graphicWindow).selectedPresentTarget.backBufferWidth; } }
        protected int BackBufferHeight { get { return ((AbstractGraphicWindow)graphicWindow).selectedPresentTarget.backBufferHeight; } }

        /// <summary>The gizmo shows an object's pivot: it has Preference's Pivot size and stays at the pivot.</summary>
        public bool IsForObjectPivotDisplay
        {
            get { return isForObjectPivotDisplay; }
            set { isForObjectPivotDisplay = value; }
        }

        /// <summary>Half the world-space size the gizmo's screen size covers at its render position.</summary>
        protected float GetGismoWroldSpaceHalfSize()
        {
            float size = isForObjectPivotDisplay ? PivotManipulatorSize : gismoScreenSize;
            if (imgScale != null)
                size *= imgScale.f;
            Vector3 pos = new Vector3(matrixRender.M41, matrixRender.M42, matrixRender.M43);
            return My3DUtil.GetGismoWroldSpaceHalfSizeStatic((AbstractGraphicWindow)graphicWindow, pos, new Vector2(size, size));
        }

        /// <summary>Takes the device the gizmo draws with and makes its line object.</summary>
        public virtual void InitializeDeviceObjects(Device device)
        {
            this.device = device;
            if (line != null)
                line.Dispose();
            line = new Line(device);
        }

        /// <summary>Draws nothing itself; the gizmos draw their parts and then call this.</summary>
        public virtual void Render()
        {
        }

        public virtual void Dispose()
        {
            if (line != null)
            {
                line.Dispose();
                line = null;
            }
        }
    }
}
