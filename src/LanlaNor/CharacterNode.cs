using System;
using System.Collections;

namespace LanlaNor
{
    /// <summary>
    /// A tree node tied to one character; TopNode is only a field here and nothing shown sets it.
    /// </summary>
    public class CharacterNode : BasicNode
    {
        public Character character;
        public CharacterNode TopNode;

        public CharacterNode(Character character)
        {
            this.character = character;
        }
    }

    /// <summary>
    /// A node of a tree where siblings form a doubly linked list through PrevNode and NextNode, and
    /// each parent points only at its first child.
    /// </summary>
    public class BasicNode
    {
        public BasicNode ParentNode;
        public BasicNode FirstChildNode;
        public BasicNode PrevNode;
        public BasicNode NextNode;

        /// <param name="reordered">There is an actual change made to the previous hierarchy. Normally when this happens, we need to re-evaluate the dependency.</param>
        public static bool Sort(BasicNode leftNode, BasicNode rightNode, ref bool reordered)
        {
            // If the selected node is the same as the clicked one, then there is not conflict at all.
            if (leftNode != rightNode)
            {
                // find bottom up route
                ArrayList leftRoute = new ArrayList();
                // The route starts at the node itself, so its length is depth plus one, and a root
                // gives a route of one entry.
                leftRoute.Add(leftNode);
                BasicNode basicNode = leftNode;
                while (basicNode.ParentNode != null)
                {
                    leftRoute.Add(basicNode.ParentNode);
                    basicNode = basicNode.ParentNode;
                }
                ArrayList leftRouteUp = new ArrayList();
                // Reversed so index 0 is the root; a node at depth 2 gives root, parent, node.
                for (int i = leftRoute.Count - 1; i >= 0; i--)
                {
                    leftRouteUp.Add(leftRoute[i]);
                }
                leftRoute = leftRouteUp;

                // find bottom up route
                ArrayList rightRoute = new ArrayList();
                rightRoute.Add(rightNode);
                basicNode = rightNode;
                while (basicNode.ParentNode != null)
                {
                    rightRoute.Add(basicNode.ParentNode);
                    basicNode = basicNode.ParentNode;
                }
                ArrayList rightRouteUp = new ArrayList();
                for (int i = rightRoute.Count - 1; i >= 0; i--)
                {
                    rightRouteUp.Add(rightRoute[i]);
                }
                rightRoute = rightRouteUp;

                // When it conflict, find where. They might co-exist under the same parent node.
                int checkIndex = Math.Min(leftRoute.Count - 1, rightRoute.Count - 1);

                BasicNode leftNodeCheck = (BasicNode)leftRoute[checkIndex];
                BasicNode rightNodeCheck = (BasicNode)rightRoute[checkIndex];

                // Walks both ancestors upward together until they share a parent or the left one
                // reaches a root.
                while (leftNodeCheck != null)
                {
                    // When the left side is a root, the right side is compared as it stands even
                    // if its parent differs.
                    if (leftNodeCheck.ParentNode == null || (leftNodeCheck.ParentNode == rightNodeCheck.ParentNode))
                    {
                        BasicNode tempLeft = leftNodeCheck;
                        BasicNode tempRight = rightNodeCheck;

                        // Equal ancestors mean one node lies under the other, so no sibling order
                        // is changed here.
                        if (leftNodeCheck != rightNodeCheck)
                        {
                            bool swap = false;

                            BasicNode tempBasicNode = leftNodeCheck;
                            // Searches forward from the left ancestor; finding the right one after
                            // it means the order already holds and nothing moves.
                            while (tempBasicNode.NextNode != null)
                            {
                                if (tempBasicNode.NextNode == rightNodeCheck)
                                {
                                    // already in order.
                                    return true;
                                }
                                tempBasicNode = tempBasicNode.NextNode;
                            }

                            // The following to be process only when there is a switch before actual moving.
                            if (!swap)
                            {
                                // Set before the links change so the caller knows it must evaluate
                                // dependencies again.
                                reordered = true;

                                // All four neighbours are saved first because the relinking below
                                // overwrites the fields they come from.
                                BasicNode leftPrev = leftNodeCheck.PrevNode;
                                BasicNode leftNext = leftNodeCheck.NextNode;

                                BasicNode rightPrev = rightNodeCheck.PrevNode;
                                BasicNode rightNext = rightNodeCheck.NextNode;

                                // Adjacent case, right directly before left: the two simply point
                                // at each other.
                                if (rightNext == leftNodeCheck)
                                {
                                    leftNodeCheck.NextNode = rightNodeCheck;
                                    rightNodeCheck.PrevNode = leftNodeCheck;

                                    rightNodeCheck.PrevNode = leftNodeCheck;
                                    leftNodeCheck.NextNode = rightNodeCheck;
                                }
                                else
                                {
                                    // Non-adjacent case; left must have a previous node here,
                                    // since right was not found after it.
                                    leftNodeCheck.NextNode = rightNext;
                                    rightNext.PrevNode = leftNodeCheck;

                                    rightNodeCheck.PrevNode = leftPrev;
                                    leftPrev.NextNode = rightNodeCheck;
                                }

                                // Left takes right's old place; with no previous node it becomes
                                // the parent's first child.
                                leftNodeCheck.PrevNode = rightPrev;

                                if (rightPrev == null)
                                {
                                    // Assumes left has a parent; a root sibling list with no
                                    // parent would not get here safely.
                                    leftNodeCheck.ParentNode.FirstChildNode = leftNodeCheck;
                                }
                                else
                                {
                                    rightPrev.NextNode = leftNodeCheck;
                                }

                                // Right takes left's old place; a null leftNext leaves right as
                                // the last sibling.
                                rightNodeCheck.NextNode = leftNext;

                                if (leftNext != null)
                                {
                                    leftNext.PrevNode = rightNodeCheck;
                                }
                            }

                            return true;
                        }

                        // The right node sits deeper under the left one, so the parent is not
                        // moved among its own children.
                        if (leftRoute.Count < rightRoute.Count)
                        {
                            // This is trying to insert the parent into its children
                            // This happens when each sibling node tries to detect the dependency which are the children of their own.
                            // It is possible to check, but since its done by many nodes, it will unnecessarily check it over and over.
                            return true;
                        }
                    }

                    leftNodeCheck = leftNodeCheck.ParentNode;
                    rightNodeCheck = rightNodeCheck.ParentNode;
                }
            }
            // False means the nodes were the same or no shared level was found; true means the
            // order is now set.
            return false;
        }
    }
}
