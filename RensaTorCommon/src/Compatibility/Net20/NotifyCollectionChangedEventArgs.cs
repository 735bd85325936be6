using System;
using System.Collections;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace RensaTor.Common.Compatibility.Net20
{
    public class NotifyCollectionChangedEventArgs : EventArgs
    {
        // This class is a simplified version of NotifyCollectionChangedEventArgs
        // other implementation from RensaTor will reference to this class since System.Collections.Specialized.NotifyCollectionChangedEventArgs doesn't exist in .net2.0 environment

        /// <summary>
        /// Gets the action that caused the event.  No defaults.
        /// </summary>
        public NotifyCollectionChangedAction Action { get; private set; }

        /// <summary>
        /// Initialize to an empty list.
        /// </summary>
        static IList EmptyList = new System.Collections.ObjectModel.ReadOnlyCollection<object>(new object[] { });

        /// <summary>
        /// Every constructor chains here, so the side an action does not use holds the shared
        /// read-only empty list and index -1 rather than null.
        /// </summary>
        private NotifyCollectionChangedEventArgs()
        {
            // EmptyList is one static instance shared by all events. It is read-only, so writing
            // to it throws NotSupportedException.
            this.NewItems = EmptyList;
            this.NewStartingIndex = -1;
            this.OldItems = EmptyList;
            this.OldStartingIndex = -1;
        }

        /// <summary>
        /// Construct a NotifyCollectionChangedEventArgs that describes a reset change.
        /// </summary>
        /// <param name="action">The action that caused the event.  This must be set to Reset.</param>
        public NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action)
            : this()
        {
            // Only Reset is valid here. No list is supplied, so both item lists stay empty.
            if (action != NotifyCollectionChangedAction.Reset)
            {
                throw new ArgumentException("Action must be Reset", "action");
            }

            Action = action;
        }

        /// <summary>
        /// Construct a NotifyCollectionChangedEventArgs that describes a
        /// one-item change.
        /// </summary>
        /// <param name="action">The action that caused the event.</param>
        /// <param name="changedItems">The items affected by the change.</param>
        public NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action,
            IList changedItems)
            : this(action, changedItems, -1)
        {
        }

        /// <summary>
        /// Construct a NotifyCollectionChangedEventArgs that describes a one-item change.
        /// </summary>
        /// <param name="action">The action that caused the event.</param>
        /// <param name="changedItem">The item affected by the change.</param>
        public NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action,
            object changedItem)
            : this(action, new object[] { changedItem })
        {
        }

        /// <summary>
        /// Construct a NotifyCollectionChangedEventArgs that describes a replacement change.
        /// </summary>
        /// <param name="action">The action that caused the event.</param>
        /// <param name="newItems">The new items that are replacing the original items.</param>
        /// <param name="oldItems">The original items that are replaced.</param>
        public NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action,
            IList newItems, IList oldItems)
            : this(action, newItems, oldItems, -1)
        {
        }

        /// <summary>
        /// Construct a NotifyCollectionChangedEventArgs that describes a multi-item change.
        /// </summary>
        /// <param name="action">The action that caused the event.</param>
        /// <param name="changedItems">The items affected by the change.</param>
        /// <param name="startingIndex">The index where the change occurred.</param>
        public NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action,
            IList changedItems, int startingIndex)
            : this()
        {
            // Reset is accepted here along with Add and Remove. When the overload without an index
            // is used, startingIndex arrives as -1.
            if (action != NotifyCollectionChangedAction.Add && action != NotifyCollectionChangedAction.Remove && action != NotifyCollectionChangedAction.Reset)
            {
                throw new ArgumentException("Action must be Add, Remove, or Reset", "action");
            }

            Action = action;
            if (action == NotifyCollectionChangedAction.Add)
            {
                // Add fills only the New side, and OldItems keeps the empty list.
                NewItems = changedItems;
                NewStartingIndex = startingIndex;
            }
            else
            {
                // This branch handles both Remove and Reset, so a Reset built here carries its
                // items in OldItems.
                OldItems = changedItems;
                OldStartingIndex = startingIndex;
            }
        }

        /// <summary>
        /// Construct a NotifyCollectionChangedEventArgs that describes a one-item change.
        /// </summary>
        /// <param name="action">The action that caused the event.</param>
        /// <param name="changedItem">The item affected by the change.</param>
        /// <param name="startingIndex">The index where the change occurred.</param>
        public NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action,
            object changedItem, int startingIndex)
            : this(action, new object[] { changedItem }, startingIndex)
        {
        }

        /// <summary>
        /// Construct a NotifyCollectionChangedEventArgs that describes a multi-item replacement.
        /// </summary>
        /// <param name="action">The action that caused the event.</param>
        /// <param name="newItems">The new items that are replacing the original items.</param>
        /// <param name="oldItems">The original items that are replaced.</param>
        /// <param name="startingIndex">The starting index where the replacement occurred.</param>
        public NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action,
            IList newItems, IList oldItems, int startingIndex)
            : this()
        {
            // Replace records a single index for both sides. The old and new lists may differ in
            // length, and that is not checked.
            if (action != NotifyCollectionChangedAction.Replace)
            {
                throw new ArgumentException("Action must be Replace", "action");
            }

            // The lists are stored by reference as given, so later changes to them show through
            // the event. A null list replaces the empty default.
            OldItems = oldItems;
            OldStartingIndex = startingIndex;

            NewItems = newItems;
            NewStartingIndex = startingIndex;

            Action = action;
        }

        /// <summary>
        /// Construct a NotifyCollectionChangedEventArgs that describes a move.
        /// </summary>
        /// <param name="action">The action that caused the event.</param>
        /// <param name="changedItems">The items affected by the change.</param>
        /// <param name="index">The new index for the changed items.</param>
        /// <param name="oldIndex">The old index for the changed items.</param>
        public NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action,
            IList changedItems, int index, int oldIndex)
            : this()
        {
            // Only Move is accepted. The one-item overload wraps its item in a one-element array
            // before reaching here.
            if (action != NotifyCollectionChangedAction.Move)
            {
                throw new ArgumentException("Action must be Move", "action");
            }

            // Moved items are reported through both OldItems and NewItems.
            // Readers take the items from OldItems and the target position from NewStartingIndex.
            OldItems = changedItems;
            OldStartingIndex = oldIndex;
            NewItems = changedItems;
            NewStartingIndex = index;

            Action = action;
        }

        /// <summary>
        /// Construct a NotifyCollectionChangedEventArgs that describes a one-item move.
        /// </summary>
        /// <param name="action">The action that caused the event.</param>
        /// <param name="changedItem">The item affected by the change.</param>
        /// <param name="index">The new index for the changed item.</param>
        /// <param name="oldIndex">The old index for the changed item.</param>
        public NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action, object changedItem, int index, int oldIndex)
            : this(action, new object[] { changedItem }, index, oldIndex)
        {
        }

        /// <summary>
        /// Gets the list of new items involved in the change.
        /// </summary>
        public IList NewItems { get; private set; }

        /// <summary>
        /// Gets the index at which the new items were added or replace; -1 means Not supported.
        /// </summary>
        public int NewStartingIndex { get; private set; }

        /// <summary>
        /// Gets the list of items affected by a Replace, Remove, or Move action.
        /// </summary>
        public IList OldItems { get; private set; }

        /// <summary>
        /// Gets the index at which occurred a Replace, Remove, or Move action; -1 means Not supported.
        /// </summary>
        public int OldStartingIndex { get; private set; }
    }
}
