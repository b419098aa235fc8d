/*
 * A button that opens a detail window for one equip. SetOpenMemoria stores the equip and optional
 * open and end callbacks. Push does nothing for MemoriaKind.Other. Otherwise it saves the global
 * button state, switches input off, spawns the detail window from the pool under parent_, hands it
 * the equip and calls the open callback. EndWindow despawns the window, then a coroutine waits one
 * frame and then until the fade ends before restoring the saved button state.
 */
using UnityEngine;

        public class OpenInfoButton : MonoBehaviour
        {
            private UserEquipParam param_;
            private Transform detail_window_;
            [SerializeField]
            private Transform detail_window_prefab_;

            public Transform parent_;

            [SerializeField]
            private Vector3 button_pos_;

            public System.Action open_call_back_;
            public System.Action end_call_back_;
            
            private ButtonState original_button_state_ = ButtonState.Normal;

            private void OnSpawned()
            {
                // Puts the button at its configured position each time it comes out of the pool.
                transform.localPosition = button_pos_;
                transform.localScale = Vector3.one;
            }

            public void SetOpenMemoria(UserEquipParam param, System.Action open_ = null, System.Action end_ = null)
            {
                param_ = param;
                open_call_back_ = open_;
                end_call_back_ = end_;
            }

            private void Push()
            {
                if (param_.kind_ == MemoriaKind.Other) { return; }

                // Saved so WaitFadeIn can restore the state that was active before the window
                // opened.
                original_button_state_ = GameSystem.instance.button_system.state;
                GameSystem.instance.button_system.state = ButtonState.Off;

                detail_window_ = GameSystem.instance.pool_system.Spawn("Menu", detail_window_prefab_, Vector3.zero, Quaternion.identity, parent_);

                detail_window_.localPosition = Vector3.zero;
                detail_window_.localScale = Vector3.one;
                WeaponWindowManager manager = detail_window_.GetComponent<WeaponWindowManager>();
                manager.SetCallBack(end_call_back_);
                manager.Start();
                manager.SetCallBack(EndWindow);
                if (param_ != null)
                {
                    manager.SetWindowData(param_);
                }

                if (open_call_back_ != null)
                {
                    open_call_back_();
                }
            }

            public virtual void EndWindow()
            {
                // Returns early when no window is open, so a second call does nothing.
                if (detail_window_ == null) { return; }
                detail_window_.GetComponent<WeaponWindowManager>().DeSpawnWindow();
                GameSystem.instance.pool_system.Despawn("Menu", detail_window_);
                detail_window_ = null;

                StartCoroutine(WaitFadeIn());
            }

            private System.Collections.IEnumerator WaitFadeIn()
            {
                // Skips one frame before polling, then yields every frame until the fade reports
                // is_end.
                yield return null;
                while (!GameSystem.instance.fade.is_end)
                {
                    yield return true;
                }

                GameSystem.instance.button_system.state = original_button_state_;
            }

        }
