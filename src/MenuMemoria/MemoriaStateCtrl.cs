/*
 * Owns the memoria menu state machine and the cameras its states adjust. It exposes the main menu,
 * model initializer and effect controller set in the inspector, and starts with MemoriaInitState.
 * Its helpers switch the model camera between effect and default depth, hide or show the Effect
 * layer on it, set the effect camera depth for a detail window, and move the model camera. While
 * the camera is not marked centred, LateUpdate recomputes its x from the screen aspect ratio every
 * frame before the base update runs. MemoriaStateBase gives states shortcuts to shared systems and
 * builds error and yes/no popups.
 */
using UnityEngine;

using State = ArgumentalStateContextBase<MenuMemoria.MemoriaStateCtrl>.StateBase;

namespace MenuMemoria
{
    public class MemoriaStateCtrl : ArgumentalStateContextBase<MemoriaStateCtrl>
    {
        [SerializeField]
        MemoriaMain main_;
        public MemoriaMain memoria_main
        {
            get { return main_; }
        }

        [SerializeField]
        MemoriaModelInitializer model_initializer_;
        public MemoriaModelInitializer model_initializer
        {
            get { return model_initializer_; }
        }

        [SerializeField]
        MemoriaEffectController effect_controller_;
        public MemoriaEffectController effect_controller
        {
            get { return effect_controller_; }
        }

        public Camera model_camera_;

        [SerializeField]
        Camera effect_camera_;

        [SerializeField]
        Transform model_pos_; // カメラ指定位置

        [SerializeField]
        UIViewport view_port_; // ViewPort

        /// <summary>
        /// A higher camera depth draws later; with these defaults, 20 during effects puts the model
        /// camera above its default 10 and below the effect camera's default 30.
        /// </summary>
        [SerializeField]
        float model_depth_on_effect_ = 20;
        [SerializeField]
        float model_depth_on_default_ = 10;
        [SerializeField]
        float effect_depth_on_default_ = 30;

        /// <summary>
        /// Used instead of the effect default while a detail window is open; with the defaults, 9
        /// places the effect camera below the model camera at either model depth.
        /// </summary>
        [SerializeField]
        float effect_depth_on_detail_window = 9;        

        /// <summary>
        /// Starts false, so LateUpdate repositions the camera until SetCameraPositionOriginal sets
        /// it.
        /// </summary>
        bool is_model_pos_center_;

        protected override State CreateFirstState()
        {
            return new MemoriaInitState();
        }

        public void SettingEffectPlayCameraLayer(bool flag)
        {
            int effect_layer = LayerMask.NameToLayer("Effect");
            if (flag)
            {
                // Clearing the layer's bit stops the model camera rendering objects on the Effect
                // layer; the else branch sets the bit again.
                model_camera_.cullingMask &= ~(1 << effect_layer);
            }
            else
            {
                model_camera_.cullingMask = model_camera_.cullingMask | (1 << effect_layer);
            }
        }

        public void SetCameraPositionNatural()
        {
            // The x set here lasts only until the next LateUpdate, which recomputes it from the
            // aspect ratio because the flag is cleared.
            model_camera_.transform.localPosition = new UnityEngine.Vector3(-1.12f, 0.75f, 7.4f);
            is_model_pos_center_ = false;
        }

        public void SetCameraPositionOriginal()
        {
            // Setting the flag stops LateUpdate from moving the camera, so x stays 0.
            model_camera_.transform.localPosition= new UnityEngine.Vector3(0.0f, 0.75f, 7.4f);
            is_model_pos_center_ = true;
        }

        public void ChangeEffectDepthForDetailWindow(bool flag)
        {
            this.effect_camera_.depth = flag ? effect_depth_on_detail_window : effect_depth_on_default_;
        }

        public void ChangeModelDepthForEffectState(bool flag)
        {
            if (flag)
            {
                this.model_camera_.depth = model_depth_on_effect_;
            }
            else
            {
                this.model_camera_.depth = model_depth_on_default_;
            }
        }

        protected override void LateUpdate()
        {
            if(!is_model_pos_center_)
            {
                var local_position = model_camera_.transform.localPosition;
                // For example, at 1920x1080 the ratio is about 1.778, giving an x of about -1.228;
                // a wider screen moves the camera further left.
                float down_scale_rate = (float)Screen.width / Screen.height;
                var camera_x = (float)(down_scale_rate * -0.691);
                this.model_camera_.transform.localPosition = new Vector3(camera_x, local_position.y, local_position.z); 
            }

            base.LateUpdate();
        }
    }


	public class MemoriaStateBase : State
	{
		protected ButtonSystem button_system
		{
			get { return game_system.button_system; }
		}
		protected PopupSystem popup_system
		{
			get { return game_system.popup_system; }
		}
		protected Loading loading
		{
            get { return game_system.loading; } 
		}
        protected MenuFade menu_fade
        {
            // Unlike the other shortcuts, this one goes through the owning controller's
            // memoria_main rather than game_system.
            get { return owner.memoria_main.menu_fade; }
        }
        protected Fade fade
        {
            get { return game_system.fade; }
        }
		protected CoroutineManager coroutine_manager
		{
			get
            { return game_system.coroutine_manager; }
		}

        /// <summary>
        /// エラー時のポップアップ生成.
        /// </summary>
        protected void CreateErrorPopup_FixedText(string header_text, string popup_text)
        {
            // Shows the header and body text as given, whereas CreateErrorPopup below passes text
            // keys.
            PopupParam param = new PopupParam();
            param.popup_mode_ = PopupMode.Normal;
            param.header_fixed_text_ = header_text;
            param.popup_fixed_text_ = popup_text;
            // OK only closes the popup; no further action is run.
            param.ok_call_back_ = () => { PushOkButton(); };
            popup_system.param_ = param;
            popup_system.OpenWindow();
        }

        /// <summary>
        /// エラー時のポップアップ生成.
        /// </summary>
        protected void CreateErrorPopup(string header_key, string popup_key)
        {
            PopupParam param = new PopupParam();
            param.popup_mode_ = PopupMode.Normal;
            param.header_text_key_ = header_key;
            param.popup_text_key_ = popup_key;
            param.ok_call_back_ = () => { PushOkButton(); };
            popup_system.param_ = param;
            popup_system.OpenWindow();
        }

        private void PushOkButton()
        {
            popup_system.Close();
        }


        /// <summary>
        /// yesかnoを返す時のポップアップ生成.
        /// yesかno押下時に帰る場所も選択できます
        /// </summary>
        protected void CreateSelectPopup(string header_key, string popup_key, System.Action<bool> completely_closed)
        {
            PopupParam param = new PopupParam();
            param.popup_mode_ = PopupMode.Select;
            param.header_text_key_ = header_key;
            param.popup_text_key_ = popup_key;
            // The answer is passed inside the callback handed to Close: true for OK, false for no.
            param.ok_call_back_ = () => { popup_system.Close(() => { completely_closed(true); }); };
            param.no_call_back_ = () => { popup_system.Close(() => { completely_closed(false); }); };
            popup_system.param_ = param;
            popup_system.OpenWindow();
        }
        protected void CreateSelectPopup(string header_key, string popup_key, WindowCallBack yes_selected, WindowCallBack no_selected)
        {
            PopupParam param = new PopupParam();
            param.popup_mode_ = PopupMode.Select;
            param.header_text_key_ = header_key;
            param.popup_text_key_ = popup_key;
            // Works like the overload above but takes separate callbacks, each handed to Close for
            // its button.
            param.ok_call_back_ = () => { popup_system.Close(yes_selected); };
            param.no_call_back_ = () => { popup_system.Close(no_selected); };
            popup_system.param_ = param;
            popup_system.OpenWindow();
        }
    }
}
