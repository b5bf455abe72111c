using System;
using System.Collections;
using System.Windows.Forms;
using SlimDX;
using D3D = SlimDX.Direct3D9;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
	/// <summary>
	/// Static helpers for sorting and finding tree nodes by their text. The one implementation,
	/// with both FindTreeNodeCascade forms, is BaseExplorerOperation.TreeNodeSorter.
	/// </summary>
	public class TreeNodeSorter : BaseExplorerOperation.TreeNodeSorter
	{
	}
}
