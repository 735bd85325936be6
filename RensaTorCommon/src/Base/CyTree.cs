using System;
using System.Collections.Generic;
using System.Collections;

namespace RensaTor.Common.Base
{
    /// <summary>
    /// CyTree - A tree class that can enumerate itself and generically 
    /// visit each element of the tree.
    /// </summary>
    public class CyTree<T> : IEnumerable<CyTree<T>>
    {
        #region Properties

        /// <summary>
        /// The total number of children, non-recursively.
        /// </summary>
        public int ChildCount
        {
            get
            {
                // Counts direct children only; grandchildren are not included.
                return children.Count;
            }
        }

        /// <summary>
        /// The data at the node.  Type T.
        /// </summary>
        public T Data
        {
            get
            {
                return data;
            }
        }

        #endregion


        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="data">the data</param>
        public CyTree(T data)
        {
            this.data = data;
            // A LinkedList gives cheap appends, but indexing a child means walking the list.
            children = new LinkedList<CyTree<T>>();
        }

        #endregion


        #region Public Methods

        /// <summary>
        /// Split off and return a new subtree root node.
        /// </summary>
        /// <param name="data">the data</param>
        /// <returns>the new node</returns>
        public CyTree<T> addChild(T data)
        {
            // New children go at the end, so child indexes follow the order in which they were
            // added.
            CyTree<T> child = new CyTree<T>(data);
            children.AddLast(child);
            return child;
        }

        /// <summary>
        /// Retrieve the <C>i</C> child.  Return null if i is out of 
        /// bounds.
        /// </summary>
        /// <param name="i">the target child</param>
        /// <returns>the child or null</returns>
        public CyTree<T> getChild(int i)
        {
            // Walks the list counting i down. This is O(i), and a negative or too-large i returns
            // null.
            foreach (CyTree<T> n in children)
                if (i-- == 0)
                    return n;
            return null;
        }

        /// <summary>
        /// Traverses a particular <C>node</C> with a 
        /// <C>visitor</C>, including any additional 
        /// information in <C>additionalInfo</C>.
        /// </summary>
        /// <param name="node">node to visit</param>
        /// <param name="visitor">visitor for the node</param>
        /// <param name="additionalInfo">any additional information</param>
        public void traverse(CyTree<T> node, TreeVisitor<T> visitor, Object additionalInfo)
        {
            // Pre-order, depth first: a node is visited before its children, which are visited in
            // the order added. The node argument is walked, not this tree.
            visitor(node.data, additionalInfo);
            foreach (CyTree<T> kid in node.children)
                traverse(kid, visitor, additionalInfo);
        }

        /// <summary>
        /// Get the enumerator.
        /// </summary>
        /// <returns>the enumerator</returns>
        public IEnumerator<CyTree<T>> GetEnumerator()
        {
            // Yields only direct children, not the whole subtree; use traverse for a full walk.
            System.Collections.IEnumerator e = ((System.Collections.IEnumerable)children).GetEnumerator();

            while (e.MoveNext())
            {
                CyTree<T> t = (CyTree<T>)e.Current;
                // Enumeration stops at the first null entry.
                if (t == null)
                {
                    break;
                }
                yield return t;
            }
        }

        /// <summary>
        /// Get the enumerator (IEnumerable version).
        /// </summary>
        /// <returns>the enumerator</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion


        #region Private Members

        private T data;
        private LinkedList<CyTree<T>> children;

        #endregion
    }
}
