/*
 * Fades a sprite mask in and out through a MenuAlphaAnimation and forwards presses from its button
 * to subscribers of on_touched. TurnOn marks the mask as appearing at once. TurnOff reverses the
 * animation and clears is_appearing only after a coroutine sees the animation end, so is_appearing
 * stays true for the whole fade-out. Subscribers are dropped on spawn and on despawn, so each
 * reuse starts with none.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using tm.Extensions;

using static AssetsDataLoad;
using static GameDefine;
using static SceneCtrl;
using WebClient;
using WebClient.Struct;
using static Seven;

using Common.UI;

namespace Tutorial
{
    public class TouchableMask
        : MonoBehaviour
    {
        #region -* MEMBERS *-
        public event Action on_touched
        {
            add
            {
                this.on_touched_ += value;
            }
            remove
            {
                this.on_touched_ -= value;
            }
        }
        private Action on_touched_;


        public Color mask_color
        {
            get
            {
                return this.mask_sprite_.color;
            }
            set
            {
                this.mask_sprite_.color = value;
            }
        }
        public bool is_appearing
        {
            get;
            private set;
        }

        public bool is_animating
        {
            get
            {
                return !this.mask_animation_.isEnd();
            }
        }


        [SerializeField]
        private UISprite mask_sprite_;
        [SerializeField]
        private MenuAlphaAnimation mask_animation_;
        [SerializeField]
        private Common.UI.Button button_;
        #endregion




        #region -* UTILITY *-
        public void TurnOn()
        {
            this.is_appearing = true;
            // Passes 0 and the sprite's present alpha to the animation, so the alpha set through
            // mask_color before TurnOn is the value handed over.
            this.mask_animation_.SetParam( 0.0f, this.mask_color.a, 0 );
            this.mask_animation_.play();
        }

        public void TurnOff()
        {
            this.mask_animation_.reverse();
            this.StartCoroutine( this.CheckState() );
        }

        private IEnumerator CheckState()
        {
            while( !this.mask_animation_.isEnd() )
            {
                yield return null;
            }

            this.is_appearing = false;
        }
        #endregion




        #region -* SPAWN/DESPAWN *-
        private void OnSpawned()
        {
            this.button_.name = "TUTORIAL_MASK";

            // Clearing here stops handlers added during an earlier spawn from firing on a reused
            // instance.
            this.on_touched_ = null;
        }

        private void OnDespawned()
        {
            this.on_touched_ = null;
        }
        #endregion


        #region -* FROM BUTTON *-
        private void OnPush()
        {
            // With no subscriber, a press does nothing.
            if( this.on_touched_ != null )
            {
                this.on_touched_();
            }
        }
        #endregion
    }
}
