/*
 * Keeps its own multi-node selection on a TreeView and shows it by recolouring nodes, since
 * OnBeforeSelect cancels every native selection. _selectedNodes holds the chosen nodes, _firstNode
 * is the anchor and _lastNode is the far end of a Shift range. Mouse clicks and arrow keys update
 * these fields, then RefreshSelection recolours the whole tree and raises selectchangesEvent.
 * Range selection reads ItemInfo.multiSelectIndex from each node's Tag, so every node in the tree
 * must carry an ItemInfo.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Drawing;
using System.Collections;
using Actify.XView3D;

namespace DraftAngleAnalysisPlugin
{
    public class MultiSelectTreeView : TreeView
    {
        public delegate void EngineMSTSelectChangesEventHandler();
        /// <summary>
        /// Raised after every selection refresh, including clicks, keys, the SelectedNodes setter
        /// and ClearSelection. It carries no arguments, so handlers read SelectedNodes.
        /// </summary>
        public event EngineMSTSelectChangesEventHandler selectchangesEvent;

        /// <summary>
        /// Raise the event
        /// </summary>
        protected void GenerateSelectChangesEvent()
        {
            if (this.selectchangesEvent != null)
                this.selectchangesEvent();
        }

        #region "Properties"
        /// <summary>
        /// Holds TreeNode objects in the order they were added, not in tree order.
        /// </summary>
        protected ArrayList _selectedNodes;

        /// <summary>
        /// Anchor of the selection, set by a plain click or by the first Ctrl-added node. It is the
        /// fixed end of Shift ranges and the starting point of plain arrow moves.
        /// </summary>
        protected TreeNode _firstNode;
        /// <summary>
        /// Moving end of a Shift range; Shift+arrow steps it from its own position, not from the
        /// anchor.
        /// </summary>
        protected TreeNode _lastNode;

        /// <summary>
        /// List of selected nodes
        /// </summary>
        public ArrayList SelectedNodes
        {
            get { return _selectedNodes; }
            set
            {
                // This empties the previous list object, which callers may still hold from the
                // getter, unless the same list is assigned back. The new list is kept by reference,
                // not copied.
                if (value != _selectedNodes)
                    _selectedNodes.Clear();
                _selectedNodes = value;
                RefreshSelection(this.Nodes);
            }
        }
        #endregion

        #region "Constructor"
        public MultiSelectTreeView()
        {
            _selectedNodes = new ArrayList();
        }
        #endregion

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            // With no anchor, none of the keys change the selection or expand state.
            if (_firstNode == null)
                return;

            // Right and Left expand or collapse the anchor node only, even when several nodes are
            // selected.
            if (e.KeyCode == Keys.Right)
            {
                if (!_firstNode.IsExpanded)
                    _firstNode.Expand();

                return;
            }

            if (e.KeyCode == Keys.Left)
            {
                if (_firstNode.IsExpanded)
                    _firstNode.Collapse();

                return;
            }

            // An exact comparison, so Shift held together with Ctrl or Alt counts as unshifted.
            bool isShifted = ModifierKeys == Keys.Shift;
            TreeNode retNode = null;

            if (e.KeyCode == Keys.Down)
            {
                if (!isShifted)
                {
                    // A plain arrow moves a single selection to the next visible node after the
                    // anchor. At the last visible node nothing changes.
                    retNode = _firstNode.NextVisibleNode;
                    if (retNode != null)
                    {
                        SingleClickProcess(retNode);
                        _firstNode.EnsureVisible();
                        return;
                    }
                }
                else
                {
                    // Shift+Down rebuilds the whole range from the anchor to the node after
                    // _lastNode, so stepping back toward the anchor shrinks the range.
                    retNode = _lastNode.NextVisibleNode;
                    if (retNode != null)
                    {
                        _selectedNodes.Clear();
                        _lastNode = retNode;
                        AddRangeNodes(_firstNode, _lastNode);
                        RefreshSelection(this.Nodes);
                        _lastNode.EnsureVisible();
                        return;
                    }
                }
                return;
            }

            if (e.KeyCode == Keys.Up)
            {
                if (!isShifted)
                {
                    retNode = _firstNode.PrevVisibleNode;
                    if (retNode != null)
                    {
                        SingleClickProcess(retNode);
                        _firstNode.EnsureVisible();
                        return;
                    }
                }
                else
                {
                    retNode = _lastNode.PrevVisibleNode;
                    if (retNode != null)
                    {
                        _selectedNodes.Clear();
                        _lastNode = retNode;
                        AddRangeNodes(_firstNode, _lastNode);
                        RefreshSelection(this.Nodes);
                        _lastNode.EnsureVisible();
                        return;
                    }
                }
                return;
            }
        }

        /// <summary>
        /// After a click event
        /// </summary>
        /// <param name="e">Mouse event arguments</param>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                base.OnMouseClick(e);
                return;
            }

            // Both flags use exact comparisons, so Ctrl+Shift, or either key held with Alt, is
            // handled as a plain click.
            bool isCtrled = ModifierKeys == Keys.Control;
            bool isShifted = ModifierKeys == Keys.Shift;

            if (isCtrled && isShifted)
                return;

            TreeViewHitTestInfo info = this.HitTest(e.X, e.Y);
            // A click beside or below the nodes hits none and leaves the selection as it is.
            if (info.Node == null)
                return;
            if (!isCtrled && !isShifted)
            {
                // A plain click selects only this node and, through the final else, also passes
                // the click to the base TreeView handler.
                SingleClickProcess(info.Node);
            }
            if (isCtrled)
            {
                // Ctrl toggles one node. Removing the anchor clears it, so the next Ctrl-added
                // node becomes the anchor and the end of a Shift range.
                if (_selectedNodes.Contains(info.Node))
                {
                    _selectedNodes.Remove(info.Node);
                    if (_firstNode == info.Node)
                        _firstNode = null;
                }
                else
                {
                    _selectedNodes.Add(info.Node);
                    if (_firstNode == null)
                    {
                        _firstNode = info.Node;
                        _lastNode = info.Node;
                    }
                }
                RefreshSelection(this.Nodes);
            }
            else if (isShifted)
            {
                // Shift with an anchor replaces the selection with the index range between the
                // anchor and the clicked node. With no anchor, the clicked node is added to
                // whatever is already selected and becomes both ends.
                if (_firstNode != null)
                {
                    _selectedNodes.Clear();
                    _lastNode = info.Node;
                    AddRangeNodes(_firstNode, _lastNode);
                }
                else
                {
                    _selectedNodes.Add(info.Node);
                    _firstNode = info.Node;
                    _lastNode = info.Node;
                }
                RefreshSelection(this.Nodes);
            }
            else
                base.OnMouseClick(e);
        }

        /// <summary>
        /// Resets the selection to one node and makes it both anchor and range end.
        /// </summary>
        protected void SingleClickProcess(TreeNode clickedNode)
        {
            _selectedNodes.Clear();
            _selectedNodes.Add(clickedNode);
            _firstNode = clickedNode;
            _lastNode = clickedNode;
            RefreshSelection(this.Nodes);
        }

        #region "General methods"
        /// <summary>
        /// Check if nodes are in the selection
        /// </summary>
        protected void RefreshSelection(TreeNodeCollection nodesCollection)
        {
            RefreshSelection(nodesCollection, 0);
            GenerateSelectChangesEvent();
        }
        /// <summary>
        /// The int argument only picks this overload. It recolours nodes recursively, including
        /// collapsed children, without raising the event, so the other overload raises the event
        /// once per refresh.
        /// </summary>
        protected void RefreshSelection(TreeNodeCollection nodesCollection, int unused)
        {
            foreach (TreeNode node in nodesCollection)
            {
                if (_selectedNodes.Contains(node))
                {
                    node.BackColor = SystemColors.Highlight;
                    node.ForeColor = SystemColors.HighlightText;
                }
                else
                {
                    node.BackColor = this.BackColor;
                    node.ForeColor = this.ForeColor;
                }
                RefreshSelection(node.Nodes, 0);
            }
        }

        /// <summary>
        /// Add a range of items
        /// </summary>
        /// <param name="firstNode">First node</param>
        /// <param name="currNode">Last node</param>
        protected void AddRangeNodes(TreeNode firstNode, TreeNode currNode)
        {
            if ((firstNode == null) || (currNode == null))
                return;

            // The range ends are compared by multiSelectIndex rather than by tree position, and
            // ordered so that either end may come first. A Tag that is not an ItemInfo fails the
            // cast.
            ulong firstMultiSelectIndex = ((ItemInfo)firstNode.Tag).multiSelectIndex;
            ulong currMultiSelectIndex  = ((ItemInfo)currNode.Tag).multiSelectIndex;

            SelectRange(this.Nodes, firstMultiSelectIndex < currMultiSelectIndex ? firstMultiSelectIndex : currMultiSelectIndex,
                        firstMultiSelectIndex < currMultiSelectIndex ? currMultiSelectIndex : firstMultiSelectIndex);
        }

        /// <summary>
        /// Walks every node at every depth, adding those with an index in [smallestIndex,
        /// biggestIndex] and removing the rest, so afterwards the selection is exactly that range.
        /// For example, anchor index 7 and clicked index 3 select indexes 3 to 7.
        /// </summary>
        protected void SelectRange(TreeNodeCollection nodesCollection, ulong smallestIndex, ulong biggestIndex)
        {
            foreach (TreeNode node in nodesCollection)
            {
                ItemInfo nodeInfo = (ItemInfo)node.Tag;
                if (nodeInfo.multiSelectIndex >= smallestIndex &&
                   nodeInfo.multiSelectIndex <= biggestIndex)
                {
                    if (!_selectedNodes.Contains(node))
                        _selectedNodes.Add(node);
                }
                else
                {
                    if (_selectedNodes.Contains(node))
                        _selectedNodes.Remove(node);
                }
                SelectRange(node.Nodes, smallestIndex, biggestIndex);
            }
        }

        /// <summary>
        /// Clear all selection
        /// </summary>
        public void ClearSelection()
        {
            // Leaves _firstNode and _lastNode set, so arrow keys still move from the previous
            // anchor.
            this._selectedNodes.Clear();
            RefreshSelection(this.Nodes);
        }
        #endregion

        protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
        {
            // Don't let the treeview take over the selection
            base.OnBeforeSelect(e);
            // Cancelling keeps the native SelectedNode from changing, so the only highlight is the
            // one RefreshSelection paints.
            e.Cancel = true;
        }
   }

    /// <summary>
    /// Payload kept in each node's Tag, pairing an ISF_Node with the index that Shift ranges
    /// compare.
    /// </summary>
    class ItemInfo : Object, ICloneable
    {
        public ISF_Node originalNode;
        public ulong multiSelectIndex;

        public object Clone()
        {
            // Copies both fields into a new ItemInfo.
            ItemInfo result = new ItemInfo();
            result.originalNode = originalNode;
            result.multiSelectIndex = multiSelectIndex;
            return result;
        }
    }
}
