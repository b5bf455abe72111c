using DevExpress.Utils;
using LanlaNor;
using SlimDX;
using SlimDX.Direct3D9;
using System.Management;
using System.Windows.Forms;


namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Base class for protocol defined operations 
    /// </summary>
    public class Operation : ShortCutOperation
    {
        protected bool active = false;
        /// <summary>
        /// return true when this operationis active
        /// </summary>
        public bool Active { get { return active; } }
        /// <summary>
        /// Return true when operation is maintaining a mouse operation
        /// </summary>
        public virtual bool InAction { get { return false; } }
        /// <summary>
        /// Each snap target is off unless a derived operation overrides its property.
        /// </summary>
        public virtual bool SnapToVertex {  get { return false; } }
        public virtual bool SnapToEdgeMidPoint { get { return false; } }

        public virtual bool SnapToEdge { get { return false; } }

        public virtual bool SnapToFace { get { return false; } }

        public virtual bool SnapToPolyCenter { get { return false; } }

        public virtual bool SnapToSpline { get { return false; } }

        public virtual bool SnapToPlane { get { return false; } }

        public virtual bool SnapToGridPoint { get { return false; } }

        public virtual bool SnapToGridLine { get { return false; } }

        public virtual bool SnapToObject { get { return false; } }

        public virtual bool SnapToMesh { get { return false; } }

        /// <summary>
        /// Returns index -1 and a null string when there are no help strings or the current index
        /// lies outside the array; otherwise returns the current index with its string. The
        /// passed-in index is not used.
        /// </summary>
        public virtual void GetHelpString(int instructionIndexCurrent, out int instructionIndexNew, out string instructionString ) {
            instructionIndexNew = -1;
            instructionString = null;
            if (
                instructionStrings!= null && 
                -1 < instructionStringIndex && 
                instructionStringIndex < instructionStrings.Length )
            {
                instructionIndexNew = instructionStringIndex;
                instructionString= instructionStrings[instructionStringIndex];
            }
        }

        public bool canUseSnapp; 
        protected string[] instructionStrings;
        /// <summary>
        /// Stays -1 until a derived operation picks a step; any value outside the array makes
        /// GetHelpString report no help.
        /// </summary>
        protected int instructionStringIndex = -1;
        public Operation(AnimationDesignGraphicWindow graphicWindow, LanlaNor.KeyboardControler keyboardControler) : base( graphicWindow, keyboardControler) {
        }

        /// <summary>
        /// When Input Manager hands control to operation, 
        /// operations should call this sesteem to run default actions in addition to performing there own other setup
        /// </summary>
        public virtual void Begin() {
            // Overrides should call the base so Active turns true.
            active= true;
        }
        /// <summary>
        /// When Input Manager ends Operation, 
        /// operations should call this sesteem to run default actions in addition to performing there own other clearup activities
        /// </summary>
        public virtual void Exit() {
            // Overrides should call the base so Active turns false and the snap refresh below
            // still runs.
            active = false;
            if (canUseSnapp) {
                // Views are refreshed only when snapping was in use, so an operation that snaps
                // must set canUseSnapp for its snap markers to be cleared when it ends.
                oz.UpdateAllViews();
            }
        }

        /// <summary>
        /// Key hooks do nothing here; operations override the ones they need.
        /// </summary>
        public virtual void OnAppFormKeyDown(object sender, KeyEventArgs e) {
        }
        public virtual void OnAppFormKeyUp(object sender, KeyEventArgs e) {
        }
        public virtual void ClearKeysStatus() {
        }
    }
}
