namespace LanlaNor.AnimationDesign
{
    /// <summary>A basic StreamLine function (move, rotate, cut, ...) as listed under OptionName.</summary>
    public class BaseStreamLineBasicTool
    {
        public string OptionName = "";
    }

    public partial class ModelDesigner : IVertexSelector
    {
        /// <summary>
        /// A basic tool a StreamLine tool can map to its mouse events, found by group and id.
        /// canMapToNMB tells whether it may be put on the no-mouse-button action.
        /// </summary>
        public partial class StreamLineBasicTool : BaseStreamLineBasicTool
        {
            /// <summary>Preference: a mouse up with no action reverses the last action (by click, by hotkey).</summary>
            public static bool OnNoActionMouseUpReversed;
            public static bool OnNoActionMouseUpReversedHotKey;

            public string groupName = "";
            public string secondGroupName;
            public string idName = "";
            public bool canMapToNMB;
            public bool isUserAddedStreamLineTool;
            public ShortCutOperation shortCutOperation;

            /// <summary>The hotkey of the tool this function runs, if it has one.</summary>
            public string GetHotKeyString()
            {
                return shortCutOperation != null ? shortCutOperation.GetHotKeyString(true) : "";
            }
        }
    }
}
