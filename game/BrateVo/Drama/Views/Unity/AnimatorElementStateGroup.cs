/*
 * Passes each state an element view enters to a Unity Animator as a trigger.
 */
using UnityEngine;

namespace BrateVo.Drama.Views.Unity
{
    public class AnimatorElementStateGroup : ElementStateGroup
    {
        [SerializeField] private Animator _animator = null;

        protected override void OnStateChanged(string state)
        {
            base.OnStateChanged(state);

            if (_animator == null) return;
            // The state string becomes the trigger name. State "Show" fires the Animator's "Show"
            // trigger.
            _animator.SetTrigger(state);
        }
    }
}
