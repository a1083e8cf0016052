/*
 * Gives other code read-only access to a message's Unity text, two background graphics and waiting
 * icon, all set in the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.Drama.Views.Unity
{
    public class MessageComponent : MonoBehaviour
    {
        [SerializeField] private Text _text = null;
        [SerializeField] private Graphic _backgroundImage = null;
        [SerializeField] private Graphic _backgroundColor = null;
        [SerializeField] private GameObject _waitingIcon = null;

        public Text Text => _text;
        public Graphic BackgroundImage => _backgroundImage;
        public Graphic BackgroundColor => _backgroundColor;
        public GameObject WaitingIcon => _waitingIcon;
    }
}
