/*
 * Holds the playback state of one drama run: a Root panel sized to the scene and installed as its
 * element, a map from names to the elements added through it, and a cursor over the drama's
 * procedures. NextProcedure hands out procedures in order until the list ends or an exit is
 * requested. PushProcedure moves the cursor to a named procedure and saves the old position on a
 * stack, so that PopProcedure can resume where the call was made.
 */
using WelneLio;
using BrateVo.Drama.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrateVo.Drama.Player
{
    internal partial class DramaContext
    {
        private Procedure[] _procedures;
        private int _nextProceduresIndex;

        public Drama Drama { get; }

        public Scene Scene { get; }

        public Panel Root { get; }

        private Dictionary<string, Element> _elements = new Dictionary<string, Element>();

        public bool IsExitRequested { get; set; }

        public string SelectedProcedureName { get; set; }

        public DramaContext(Drama drama, Scene scene)
        {
            Drama = drama;
            Scene = scene;
            Root = new Panel()
            {
                Size = Scene.Size
            };
            Scene.Element = Root;
            _procedures = Drama.Procedures.ToArray();
            _nextProceduresIndex = 0;
        }

        public T AddElement<T>(string name) where T : Element, new() => AddElement<T>(Root, name);
        public T AddElement<T>(Panel parent, string name) where T : Element, new()
        {
            var element = new T();
            // Dictionary.Add throws on a duplicate name, and it does so before the element is
            // attached to the parent.
            _elements.Add(name, element);
            parent.Children.Add(element);
            return element;
        }

        private Stack<int> _procedureStark = new Stack<int>();

        public bool RemoveElement(string name) => RemoveElement(Root, name);

        public bool RemoveElement(Panel parent, string name)
        {
            var element = GetElement<Element>(name);
            // Nothing changes if no element is found for the name or if it is not a direct child
            // of the given parent.
            if (element == null || !parent.Children.Contains(element)) return false;
            parent.Children.Remove(element);
            _elements.Remove(name);
            if (element is Panel panel)
            {
                // For a removed panel, every registered name whose element is one of its children
                // is removed recursively. The keys are copied with ToArray because the recursion
                // modifies _elements during the loop.
                foreach (var childName in _elements.Where(x => panel.Children.Contains(x.Value)).Select(x => x.Key).ToArray())
                {
                    RemoveElement(panel, childName);
                }
            }
            return true;
        }

        public void ClearElements()
        {
            // Only Root's direct children are detached, so nested panels keep their children, but
            // the whole name map is emptied.
            Root.Children.Clear();
            _elements.Clear();
        }

        public Procedure NextProcedure()
        {
            if (IsExitRequested || _nextProceduresIndex >= _procedures.Length) return null;
            return _procedures[_nextProceduresIndex++];
        }

        public void PushProcedure(string name)
        {
            // The first procedure with a matching name is chosen, and its position in
            // Drama.Procedures becomes the new cursor.
            var next = Drama.Procedures.Select((x, i) => new { Procedure = x, Index = i }).FirstOrDefault(x => x.Procedure.Name == name);
            if (next == null)
            {
                throw new ArgumentException($"Drama Procedure \"{name}\" is not found.", nameof(name));
            }
            // The saved index already points past the procedure now running, because NextProcedure
            // incremented it when handing that procedure out.
            _procedureStark.Push(_nextProceduresIndex);
            _nextProceduresIndex = next.Index;
        }

        public void PopProcedure()
        {
            // Stack.Pop throws InvalidOperationException when no push is outstanding.
            _nextProceduresIndex = _procedureStark.Pop();
        }
    }
}
