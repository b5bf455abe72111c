using System;
using System.Collections;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Sorts tools (shortcut operations, radial menus, StreamLine tools: anything that is an
    /// ITool) by their tool name, ascending.
    /// </summary>
    public class ShortCutOpSortByNameClass : IComparer
    {
        public int Compare(Object left, Object right)
        {
            if (left == null || right == null) return 0;
            return String.Compare(((ITool)left).GetToolName(), ((ITool)right).GetToolName());
        }
    }
}
