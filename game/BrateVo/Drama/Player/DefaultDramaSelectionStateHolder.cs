/*
 * Records, for each branch section id, the set of branch ids chosen so far and the most recent
 * choice, which may be null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrateVo.Drama.ViewModels;

namespace BrateVo.Drama.Player
{
    public class DefaultDramaSelectionStateHolder : IDramaSelectionStateHolder
    {
        private Dictionary<int, HashSet<int>> _selected;

        public IReadOnlyDictionary<int, HashSet<int>> Selected => _selected;

        private Dictionary<int, int?> _lastSelected;

        public DefaultDramaSelectionStateHolder(Dictionary<int, HashSet<int>> selected = null)
        {
            // A supplied map is stored by reference, not copied, so later selections also appear
            // in the caller's dictionary.
            _selected = selected ?? new Dictionary<int, HashSet<int>>();
            _lastSelected = new Dictionary<int, int?>();
        }

        /// <summary>
        /// Returns null both for a section that was never selected and for one whose last Select
        /// passed null.
        /// </summary>
        public int? GetLastSelectedId(int branchSectionId) => _lastSelected.GetValueOrDefault(branchSectionId);

        public bool IsSelected(int branchSectionId, int? branchId)
        {
            if (!branchId.HasValue) return false;
            if (!_selected.TryGetValue(branchSectionId, out var current)) return false;
            return current.Contains(branchId.Value);
        }

        public void Select(int branchSectionId, int? branchId)
        {
            // The last choice is recorded even when it is null. If the section already has a set,
            // a null id is added as 0; if it has none, a null id creates no set.
            _lastSelected[branchSectionId] = branchId;
            if (_selected.TryGetValue(branchSectionId, out var current))
            {
                current.Add(branchId.GetValueOrDefault());
            } else if(branchId.HasValue) {
                var hash = new HashSet<int>() { branchId.Value };
                _selected[branchSectionId] = hash;
            }
        }
    }
}
