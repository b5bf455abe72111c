namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class StreamLineBasicTool
        {
            // Which items the StreamLine engine may detect under the cursor while this tool runs:
            // a blocked kind is not detected unless its ...Always flag asks for it anyway.
            public bool streamLineEngineVertexSelectionBlocked;
            public bool streamLineEngineEdgeSelectionBlocked;
            public bool streamLineEnginePolygonSelectionBlocked;
            public bool streamLineEngineVertexSelectionAlways;
            public bool streamLineEngineEdgeSelectionAlways;
            public bool streamLineEnginePolygonSelectionAlways;

            /// <summary>The ray detects every visible object, not only the selected ones.</summary>
            public bool detectAllVisibleObject;
            /// <summary>A ray that runs through a selected mesh hits it, else it hits nothing.</summary>
            public bool detectAllSelectedObject = true;

            protected bool streamLineEngineContexItemsChangeDisabled;
            protected bool workOnSubobjectsInAllModes;
            protected bool hilightItemUnDefined;

            /// <summary>The engine keeps the highlighted items while this tool runs.</summary>
            public virtual bool StreamLineEngineContexItemsChangeDisabled
            {
                get { return streamLineEngineContexItemsChangeDisabled; }
            }

            /// <summary>The tool detects vertices, edges and polygons whatever the object mode.</summary>
            public virtual bool WorkOnSubobjectsInAllModes
            {
                get { return workOnSubobjectsInAllModes; }
            }

            /// <summary>The kind of item to highlight is not fixed by the object mode.</summary>
            public virtual bool HilightItemUnDefined
            {
                get { return hilightItemUnDefined; }
            }

            public virtual bool ShowSplineVertex
            {
                get { return false; }
            }

            public virtual bool SplineVertexHighlightBlocked
            {
                get { return true; }
            }
        }
    }
}
