/*
 * Keeps a back/forward history of selected tree nodes as a list with a cursor index, where -1
 * means empty. Add appends a node and drops any entries ahead of the cursor. BackSelect and
 * ForwardSelect move the cursor and return the node under it. The Enable and Previous/Next
 * properties check the same bounds, or look at the neighbouring entry, without moving the cursor.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace PDXplorer
{
    class Breadcrumb
    {
        private List<TreeNode> nodes;
        private int nodeIndex;

        public Breadcrumb()
        {
            nodes = new List<TreeNode>();
            nodeIndex = -1;
        }

        /// <summary>
        /// Records the node through Add and returns the entry the cursor then points to.
        /// </summary>
        internal TreeNode AddSelect(TreeNode treeNode)
        {
            this.Add(treeNode);
            if (treeNode != nodes[nodeIndex])
            {
                return nodes[nodeIndex];
            }
            else
            {
                return treeNode;
            }
        }

        internal void Add(TreeNode treeNode)
        {
            if (nodes.Count == 0)
            {
                nodes.Add(treeNode);
            }
            else
            {
                // Adding the node already under the cursor changes nothing, so selecting the same
                // node again adds no duplicate entry.
                if (treeNode == nodes[nodeIndex])
                    return;
                if (nodeIndex != (nodes.Count - 1))
                {
                    // Going back and then adding a node forgets the forward entries. With [A,B,C]
                    // and the cursor on B, adding D leaves [A,B,D] with the cursor on D.
                    nodes.RemoveRange((nodeIndex + 1), (nodes.Count - nodeIndex - 1));
                }
                nodes.Add(treeNode);
            }
            nodeIndex = nodes.Count - 1;
        }

        internal TreeNode BackSelect()
        {
            if (nodeIndex > 0)
            {
                this.nodeIndex--;
                return nodes[nodeIndex];
            }
            else
                return null;    
        }

        internal TreeNode ForwardSelect()
        {
            if (nodeIndex < nodes.Count-1)
            {
                this.nodeIndex++;
                return nodes[nodeIndex];
            }
            else
                return null;
        }


        internal bool EnableBack
        {
            get { return nodeIndex > 0; }
        }

        internal bool EnableForward
        {
            get { return nodeIndex < nodes.Count - 1; }
        }

        internal TreeNode PreviousNode
        {
            get
            {
                if(nodeIndex > 0)
                {
                    return nodes[nodeIndex - 1];
                }
                else
                    return null;
            }
        }

        internal TreeNode NextNode
        {
            get
            {
                if (nodeIndex < nodes.Count - 1)
                {
                    return nodes[nodeIndex + 1];
                }
                else
                    return null;
            }
        }

        internal void Clear()
        {
            nodes.Clear();
            nodeIndex = -1;
        }
    }
}
