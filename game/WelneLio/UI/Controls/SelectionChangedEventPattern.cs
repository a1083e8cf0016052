/*
 * Payload types for the view event streams. Each pattern pairs an object sender with a specific
 * EventArgs through ViewEventPattern<T>, an Rx EventPattern. Each pattern also has a constructor
 * that builds its args from raw values. The non-generic ViewEventPattern carries only a sender.
 */
using System;
using System.Collections;
using System.Reactive;
using UnityEngine;

namespace WelneLio.UI.Controls
{
    public class ItemEventPattern : ViewEventPattern<ItemEventArgs>
    {
        public ItemEventPattern(object sender, ItemEventArgs args) : base(sender, args)
        {
        }

        /// <summary>
        /// Wraps the item in a new ItemEventArgs so callers can pass the raw item.
        /// </summary>
        public ItemEventPattern(object sender, object item) : this(sender, new ItemEventArgs(item))
        {
            
        }
    }
    
    public class ItemEventArgs : EventArgs
    {
        /// <summary>
        /// Untyped; subscribers cast it, as the typed Subscribe helper does.
        /// </summary>
        public object Item { get; }
        public ItemEventArgs(object item)
        {
            Item = item;
        }
    }
    
    public class PressEventPattern : ViewEventPattern<PressEventArgs>
    {
        public PressEventPattern(object sender, PressEventArgs args) : base(sender, args)
        {
        }
        
        /// <summary>
        /// Builds PressEventArgs from the flag; true is a press and false a release.
        /// </summary>
        public PressEventPattern(object sender, bool isPressed) : this(sender, new PressEventArgs(isPressed))
        {
            
        }
    }
    
    public class PressEventArgs : EventArgs
    {
        public bool IsPressed { get; }
        public PressEventArgs(bool isPressed) => IsPressed = isPressed;
    }
    
    public class SelectionChangedEventPattern : ViewEventPattern<SelectionChangedEventArgs>
    {
        public SelectionChangedEventPattern(object sender, SelectionChangedEventArgs args) : base(sender, args)
        {
            
        }
        public SelectionChangedEventPattern(object sender, IEnumerable addedItems, IEnumerable removedItems)
            : this(sender, new SelectionChangedEventArgs(addedItems, removedItems))
        {
        }
    }
    
    public class ViewCreatedEventPattern : ViewEventPattern<ViewCreatedEventArgs> {
        public ViewCreatedEventPattern(object source, ViewCreatedEventArgs args) : base(source, args)
        { }
        public ViewCreatedEventPattern(object source, GameObject view) : this(source, new ViewCreatedEventArgs(view))
        { }
        
    }
    
    public class ViewCreatedEventArgs : EventArgs {
        public GameObject View { get; }
        public ViewCreatedEventArgs(GameObject view)
        {
            View = view;
        }
    }
    
    /// <summary>
    /// Fixes the sender type to object, so every view event shares one base type.
    /// </summary>
    public class ViewEventPattern<TEventArgs> : EventPattern<object, TEventArgs>
    {
        public ViewEventPattern(object sender, TEventArgs e) : base(sender, e)
        {
        }
    }
    
    /// <summary>
    /// Null args mark events that carry only a sender; the OnNext(sender) helper publishes these.
    /// </summary>
    public class ViewEventPattern : ViewEventPattern<Null>
    {
        public ViewEventPattern(object sender) : base(sender, null)
        {
            
        }
    }
}
