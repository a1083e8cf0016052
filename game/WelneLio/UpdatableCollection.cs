/*
 * Runs a group of IUpdatable items once per Update call, buffering additions and removals so the
 * main list is never changed while it is being enumerated. New items join at the start of the next
 * Update. An item that reports disposal after its own Update is dropped at the end of that pass.
 * The collection itself never reports disposal, and its Dispose does nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WelneLio
{
    public class UpdatableCollection : IUpdatable
    {
        void IDisposable.Dispose() { }
        bool IUpdatable.IsDisposed => false;

        /// <summary>
        /// Counts only live items; items added since the last Update are not included.
        /// </summary>
        public int Count => _list.Count;
        List<IUpdatable> _addTemp = new List<IUpdatable>();
        List<IUpdatable> _removeTemp = new List<IUpdatable>();
        List<IUpdatable> _list = new List<IUpdatable>();


        public void Add(IUpdatable updatable)
        {
            _addTemp.Add(updatable);
        }

        public void Update()
        {
            if (_addTemp.Count > 0)
            {
                _list.AddRange(_addTemp);
                _addTemp.Clear();
            }

            foreach (var updatable in _list)
            {
                updatable.Update();
                if (updatable.IsDisposed)
                    _removeTemp.Add(updatable);
            }

            foreach (var removeUpdatable in _removeTemp)
            {
                _list.Remove(removeUpdatable);
            }
            _removeTemp.Clear();
        }

        /// <summary>
        /// Updates until empty, items added since the last Update included, or until loopHandler
        /// returns true. On timeout it returns the items still live; otherwise it returns null. It
        /// sleeps 1 ms between passes.
        /// </summary>
        public IUpdatable[] Stop(Func<bool> loopHandler, TimeSpan timeout)
        {
            var t = DateTime.Now;
            while (_list.Count > 0 || _addTemp.Count > 0)
            {
                Update();
                if (loopHandler())
                {
                    break;
                }
                if (DateTime.Now - t > timeout)
                    return _list.ToArray();

                System.Threading.Thread.Sleep(1);
            }
            return null;
        }

    }
}
