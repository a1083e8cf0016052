/*
 * A singly linked list with deferred changes. DeferredLinkedList keeps three chains behind
 * sentinel heads: live items, removed items (outgoings) and added items (incomings). Add only
 * queues to incomings, and removals move nodes to outgoings, so Items stays stable until Flush
 * drops outgoings and splices incomings into the live chain. Iterator remembers the previous node
 * so the current one can be unlinked without a second walk.
 */
using System;
using System.Collections.Generic;

namespace WelneLio.Collections
{
    public class DeferredLinkedList<T>
        where T : class
    {
        /// <summary>
        /// Sentinel heads with null items; the first real node is the head's Next.
        /// </summary>
        Node<T> _items = new Node<T>(null, null);
        Node<T> _outgoings = new Node<T>(null, null);
        Node<T> _incomings = new Node<T>(null, null);

        public IEnumerable<T> Items => _items.Items();
        public int Count { get; private set; }
        public Iterator<T> First => _items.First();

        public IEnumerable<T> Outgoings => _outgoings.Items();
        public int OutgoingCount { get; private set; }
        public IEnumerable<T> Incomings => _incomings.Items();
        public int IncomingCount { get; private set; }

        /// <summary>
        /// The node goes on the front of incomings, so queued nodes are held in the reverse order
        /// of adding.
        /// </summary>
        public void Add(INode<T> node)
        {
            _incomings.Add(node);
            IncomingCount++;
        }
        
        /// <summary>
        /// The returned iterator points at the node after the removed one, so a loop writes it =
        /// list.Remove(it) instead of calling Next.
        /// </summary>
        public Iterator<T> Remove(Iterator<T> it)
        {
            var node = it.Current;
            it = _items.Remove(it);
            _outgoings.Add(node);
            OutgoingCount++;
            Count--;
            return it;
        }
        /// <summary>
        /// Compares by reference. When nothing matches, the counters stay unchanged and null is
        /// returned.
        /// </summary>
        public T Remove(T item)
        {
            var node = _items.Remove(item);
            if(node != null)
            {
                _outgoings.Add(node);
                OutgoingCount++;
                Count--;
                return node.Item;
            }
            return default(T);
        }
        public T Remove(Func<T, bool> predicate)
        {
            var node = _items.Remove(predicate);
            if(node == null) return default(T);
            _outgoings.Add(node);
            OutgoingCount++;
            Count--;
            return node.Item;
        }

        /// <summary>
        /// The original node is linked into the target's incomings, and a node has only one Next,
        /// so outgoings gets a copy holding the same item.
        /// </summary>
        public Iterator<T> Move(Iterator<T> it, DeferredLinkedList<T> to)
        {
            var node = it.Current;
            it = _items.Remove(it);
            _outgoings.Add(node.Create());
            OutgoingCount++;
            Count--;
            to.Add(node);
            return it;
        }

        /// <summary>
        /// Splices the whole live chain in front of outgoings by walking to its last node, which
        /// keeps the nodes until Flush.
        /// </summary>
        public void Clear()
        {
            if(_items.Next != null)
            {
                var last = _items.Next;
                for(; last.Next != null; last = last.Next);
                last.Next = _outgoings.Next;
                _outgoings.Next = _items.Next;
                _items.Next = null;
            }
            OutgoingCount += Count;
            Count = 0;
        }

        /// <summary>
        /// Example: with items A, calling Add B and then Add C gives incomings C, B, and Flush then
        /// yields items C, B, A.
        /// </summary>
        public void Flush()
        {
            // ClearAll unlinks every node from the next one instead of only detaching the head.
            _outgoings.ClearAll();
            OutgoingCount = 0;

            if(_incomings.Next != null)
            {
                var last = _incomings.Next;
                for(; last.Next != null; last = last.Next);
                last.Next = _items.Next;
                _items.Next = _incomings.Next;
                _incomings.Next = null;
                
                Count += IncomingCount;
                IncomingCount = 0;
            }
        }

        public bool IsDirty => OutgoingCount > 0 || IncomingCount > 0;
    }

    public class Iterator<T>
        where T : class
    {
        internal readonly INode<T> Previous;
        public readonly INode<T> Current;
        public T CurrentItem => Current.Item;

        internal Iterator(INode<T> previous)
        {
            Previous = previous;
            Current = previous.Next;
        }

        public bool IsValid => Current != null;

        /// <summary>
        /// Use only while IsValid: on an ended iterator Current is null and this throws.
        /// </summary>
        public Iterator<T> Next() => new Iterator<T>(Current);
    }

    public static class LinkedList
    {
        public static IEnumerable<T> Items<T>(this INode<T> head)
            where T : class
        {
            for(INode<T> n = head.Next; n != null; n = n.Next)
                yield return n.Item;
        }
        public static bool Any<T>(this INode<T> head)
            where T : class => head.Next != null;

        public static Iterator<T> First<T>(this INode<T> head)
            where T : class => new Iterator<T>(head);

        public static void Add<T>(this INode<T> head, INode<T> node)
            where T : class
        {
            node.Next = head.Next;
            head.Next = node;
        }

        /// <summary>
        /// Returns an iterator at the same previous node, whose Current is now the node after the
        /// removed one. The removed node's Next is cleared so it can join another chain.
        /// </summary>
        public static Iterator<T> Remove<T>(this Iterator<T> it)
            where T : class
        {
            it.Previous.Next = it.Current.Next;
            it.Current.Next = null;
            return new Iterator<T>(it.Previous);
        }
        public static Iterator<T> Remove<T>(this INode<T> head, Iterator<T> it)
            where T : class => it.Remove();
        
        public static INode<T> Remove<T>(this INode<T> head, T item)
            where T : class => head.Remove(x => x == item);

        /// <summary>
        /// Removes only the first match, walking with a trailing previous pointer, and returns null
        /// when nothing matches.
        /// </summary>
        public static INode<T> Remove<T>(this INode<T> head, Func<T, bool> predicate)
            where T : class
        {
            var previous = head;
            var current = head.Next;
            for(;current != null && !predicate(current.Item); current = current.Next)
            {
                previous = current;
            }
            if(current != null)
            {
                previous.Next = current.Next;
                current.Next = null;
                return current;
            }
            return null;
        }

        public static void Clear<T>(this INode<T> head)
            where T : class
        {
            head.Next = null;
        }

        /// <summary>
        /// Walks the chain setting each Next to null, starting from the head itself.
        /// </summary>
        public static void ClearAll<T>(this INode<T> head)
            where T : class
        {
            INode<T> next;
            for(; head.Next != null; head = next)
            {
                next = head.Next;
                head.Next = null;
            }
        }
    }

    public class Node<T> : INode<T>
        where T : class
    {
        public T Item { get; }
        public INode<T> Next { get; set; }

        public Node(T item = null, INode<T> next = null)
        {
            Item = item;
            Next = next;
        }
    }

    public static class Node
    {
        public static INode<T> Create<T>(T item)
            where T : class => new Node<T>(item, null);

        /// <summary>
        /// Copies only the item; the new node has no Next.
        /// </summary>
        public static INode<T> Create<T>(this INode<T> node)
            where T : class => new Node<T>(node.Item);
    }
}
