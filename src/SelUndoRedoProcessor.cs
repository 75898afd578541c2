/*
 * Keeps a bounded, linear history of selection lists for undo and redo. Push discards any entries
 * after the current position, appends, and drops the oldest once more than ten are held. Undo and
 * Redo move a one-based cursor and return the entry it lands on.
 */
using System;
using System.Collections;
using System.Linq;

namespace DraftAngleAnalysisPlugin
{
    public class SelUndoRedoProcessor
    {
        /// <summary>
        /// One-based cursor: the current entry is selHistoryArray[posHistoryIndex - 1], and 0 means
        /// the history is empty.
        /// </summary>
        protected int posHistoryIndex;
        protected ArrayList selHistoryArray;
        private int maxUndoValue = 10; // default 10

        public SelUndoRedoProcessor()
        {
            posHistoryIndex = 0;
            selHistoryArray = new ArrayList();
        }

        public bool canUndo()
        {
            return ((posHistoryIndex <= 1 || posHistoryIndex > selHistoryArray.Count) ? false : true);
        }

        public bool canRedo()
        {
            return ((posHistoryIndex <= 0 || posHistoryIndex >= selHistoryArray.Count) ? false : true);
        }

        public ArrayList Undo()
        {
            // The cursor is decremented first. For example, with three entries and the cursor at
            // 3, Undo moves it to 2 and returns element 1.
            return (canUndo()) ? (selHistoryArray[--posHistoryIndex - 1] as ArrayList) : null;
        }

        public ArrayList Redo()
        {
            return (canRedo()) ? (selHistoryArray[++posHistoryIndex - 1] as ArrayList) : null;
        }

        public bool Push( ArrayList cell )
        {
            if ( posHistoryIndex < System.UInt16.MaxValue )
            {
                // When the cursor sits behind the end after an undo, the redo entries past it are
                // removed before the new one is added.
                if (selHistoryArray.Count != posHistoryIndex)
                    selHistoryArray.RemoveRange(posHistoryIndex, selHistoryArray.Count - posHistoryIndex);
                selHistoryArray.Add(cell);
                if (selHistoryArray.Count > maxUndoValue) selHistoryArray.RemoveAt(0);
                posHistoryIndex = selHistoryArray.Count;
                return true;
            }
            return false;
        }

        public void Flush()
        {
            posHistoryIndex = 0;
            selHistoryArray.Clear();
        }
    }
}
