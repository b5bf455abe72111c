using System.Collections;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class SceneExplorerControl
    {
        private AnimationDesignForm mainForm;

        private AnimationDesignGraphicWindow graphicWindow
        {
            get
            {
                return this.mainForm == null ? null : (AnimationDesignGraphicWindow)this.mainForm.graphicWindow;
            }
        }

        // Value fields of the Retopo page, created in the constructor.
        private NTxtUnitPair nTxtPairPatchSubSize;
        private NTxtUnitPair nTxtPairRetopoOffset;
        private NTxtUnitPair nTxtPairRetopoDebugOffset;

        // Where the Hierarchy, Object List and Retopo pages are moved to while they are shown
        // outside this control, and whether they are out now.
        private Control hierarchyParentControl;
        private Control objectListParentControl;
        private Control retopoParentControl;
        private bool isHierarchyOut;
        private bool isObjectListOut;
        private bool isRetopoOut;

        // The context menus in use: the designer ones or their converted copies.
        private ContextMenuStrip mnuStripGroup_Used;
        private ContextMenuStrip mnuStripObjectList_Used;

        private bool cursorInTreeView;
        private bool cursorInTreeViewHierarchy;
        private bool treeViewHierarchyFocused;
        private bool treeViewGroupFocused;
        private bool blnDoubleClick;
        private bool blnDoubleClickHierarchy;
        private bool ExpandCollapseFlag;
        // Times of the last clicks, for the click-again-to-rename check.
        private float lastClickTime;
        private float lastClickTimeGroup;
        private ArrayList renamedGroupNodes;

        // Sort column (0 to 4) and direction (true: ascending) of the object list.
        protected int ObjectListSortType;
        protected bool ObjectListSortAccent = true;

        /// <summary>The objects the retopology projects onto.</summary>
        public ArrayList retopoReferenceObjects = new ArrayList();
        /// <summary>The spline object used as reference by the chamfer tools.</summary>
        public CharacterHolder referenceSpline;

        public bool RetopoModeEnabled
        {
            get { return this.cbxRetopoModeEnabled.Checked; }
            set { this.cbxRetopoModeEnabled.Checked = value; }
        }

        public bool HasRetopoReferenceObject
        {
            get { return this.retopoReferenceObjects.Count > 0; }
        }

        /// <summary>The reference objects that are not hidden for retopology.</summary>
        public ArrayList EffectiveRetopoObjects
        {
            get
            {
                ArrayList result = new ArrayList();
                foreach (CharacterHolder ch in this.retopoReferenceObjects)
                {
                    if (!ch.IsRetopoHidden)
                    {
                        result.Add(ch);
                    }
                }
                return result;
            }
        }

        public bool HasRetopoReferenceObjectVisible
        {
            get { return this.EffectiveRetopoObjects.Count > 0; }
        }

        public bool RetopEnabledAndHasWorkableReferenceObject
        {
            get { return this.RetopoModeEnabled && this.HasRetopoReferenceObjectVisible; }
        }
    }
}
