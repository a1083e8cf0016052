/*
 * Event data for a selection change, holding the added and removed items as untyped sequences,
 * stored as given.
 */
using System;
using System.Collections;
using UnityEngine;

namespace WelneLio.UI.Controls
{
    public class SelectionChangedEventArgs : EventArgs
    {
        
        public IEnumerable AddedItems { get; }
        public IEnumerable RemovedItems { get; }

        public SelectionChangedEventArgs(IEnumerable addedItems, IEnumerable removedItems)
        {
            AddedItems = addedItems;
            RemovedItems = removedItems;
        }
    }
}
