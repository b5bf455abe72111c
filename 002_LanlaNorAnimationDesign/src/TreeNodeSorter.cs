using System;
using System.Collections;
using System.Windows.Forms;
using SlimDX;
using D3D = SlimDX.Direct3D9;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
	/// <summary>
	/// Static helpers for sorting and finding tree nodes by their text.
	/// </summary>
	public class TreeNodeSorter
	{
		/// <summary>
		/// Sorts the nodes of the specified collection and all their child nodes
		/// in ascending alphabetical order
		/// </summary>
		public static void SortTreeNodesCascade(TreeNodeCollection nodes)
		{
			SortTreeNodes(nodes);
			foreach (TreeNode node in nodes)
			{
				SortTreeNodesCascade(node.Nodes);
			}
		}

		/// <summary>
		/// TreeNodeCollection has no sort of its own, so the nodes are copied out, sorted, and
		/// added back. Clear followed by Add may change the collection's selection and expansion.
		/// </summary>
		private static void SortTreeNodes(TreeNodeCollection nodes)
		{
			ArrayList array = new ArrayList();
			foreach (TreeNode node in nodes)
			{
				array.Add(node);
			}
			array.Sort(new TreeNodeSortClass());
			nodes.Clear();
			foreach (TreeNode node in array)
			{
				nodes.Add(node);
			}
		}

		private class TreeNodeSortClass : IComparer
		{
			public int Compare(object left, object right)
			{
				if (left == null || right == null)
				{
					return 0;
				}
				TreeNode leftNode = (TreeNode)left;
				TreeNode rightNode = (TreeNode)right;
				// The comparison ignores case, so "Box" and "box" compare equal and their order
				// between them is not fixed. The result is clamped to -1, 0 or 1.
				int compareValue = string.Compare(leftNode.Text, rightNode.Text, true);
				if (compareValue == 0)
				{
					return 0;
				}
				else if (compareValue < 0)
				{
					return -1;
				}
				else
				{
					return 1;
				}
			}
		}

		/// <summary>
		/// Walks down one tree level per name. It stops at the first null or empty name, and it
		/// returns the deepest match. If any level is missing, it returns null; if no names are
		/// given, it also returns null.
		/// </summary>
		public static TreeNode FindTreeNodeCascade(TreeNodeCollection nodes, params string[] names)
		{
			ArrayList namelist = new ArrayList();
			for (int i = 0; i < names.Length; ++i)
			{ 
				if (names[i] == null || names[i] == string.Empty)
					break;
				namelist.Add(names[i]);
			}
			TreeNodeCollection currentNodeCollection = nodes;
			TreeNode resultNode = null;
			for (int i = 0; i < namelist.Count; ++i)
			{
				resultNode = FindTreeNodeInSingleCollection(currentNodeCollection, (string)namelist[i]);
				if (resultNode == null)
					break;
				currentNodeCollection = resultNode.Nodes;
			}
			return resultNode;
		}

		private static TreeNode FindTreeNodeInSingleCollection(TreeNodeCollection nodes, string nodeText)
		{
			foreach (TreeNode node in nodes)
			{
				// Matching is exact and case-sensitive, unlike the sort, and the first match wins
				// when texts are duplicated.
				if (node.Text == nodeText)
					return node;
			}
			return null;
		}
	}
}
