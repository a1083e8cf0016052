/*
 * Holds the current state name of a view and lets subclasses react when it is set.
 */
using WelneLio.UI.Controls;

namespace BrateVo.Drama.Views.Unity
{
    public abstract class ElementStateGroup : TypedMonoBehaviour
    {
        private string _currentState;

        public string CurrentState
        {
            get { return _currentState; }
            // Every assignment calls OnStateChanged, even when the value is unchanged, so setting
            // the same state twice reacts twice.
            set
            {
                _currentState = value;
                OnStateChanged(value);
            }
        }

        protected virtual void OnStateChanged(string state)
        {
        }
    }
}
