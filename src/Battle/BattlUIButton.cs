/*
 * Toggles a sprite between two named sprites on each push and forwards the press as a SendMessage
 * call, gated by the global button system. Start caches that system, so a push before Start skips
 * the gate.
 */
using UnityEngine;
using Battle.UI;

namespace Battle
{
    namespace UI
    {
        public class BattlUIButton : MonoBehaviour
        {
            ButtonSystem button_system_;

            [SerializeField]
            GameObject target_;
            [SerializeField]
            UISprite sprite_;

            [SerializeField]
            string functionName_ = string.Empty;
            [SerializeField]
            ButtonState state_ = ButtonState.Normal;
            [SerializeField]
            string push_on_ = string.Empty;
            [SerializeField]
            string push_off_ = string.Empty;

            public ButtonState state
            {
                get
                {
                    return state_;
                }

                set
                {
                    state_ = value;
                }
            }

            void Awake()
            {
            }

            void Start()
            {
                button_system_ = GameSystem.instance.button_system;
            }

            void Update()
            {
            }

            public void push()
            {
                Debug.Log("BattlUIButton.push");

                if (button_system_ != null)
                {
                    // The press is ignored entirely, with no sprite swap, when the button system
                    // rejects this button's state.
                    if (button_system_.isButtonState(state_) == false)
                        return;
                }

                // Any sprite other than push_on_, including the starting one, switches to
                // push_on_; the message is sent in both branches.
                if (sprite_.spriteName == push_on_)
                {
                    sprite_.spriteName = push_off_;
                    Send();
                }
                else
                {
                    sprite_.spriteName = push_on_;
                    Send();
                }
            }

            private void Send()
            {
                if (string.IsNullOrEmpty(functionName_))
                    return;

                // The target defaults lazily to this object, and DontRequireReceiver makes a
                // missing method a silent no-op.
                if (target_ == null)
                    target_ = gameObject;

                target_.SendMessage(functionName_, gameObject, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
