/*
 * Routes scene changes through a tutorial transition object while a session exists; without a
 * session it acts like the base controller. With a session, a newbie or guidance transitter
 * decides which scene is actually loaded and hands that name back through a callback.
 */
using UnityEngine;
using System;

namespace Tutorial
{
    [Serializable]
    public class TutorialSceneCtrl : SceneCtrl
    {
        private TutorialSystem tutorial_system {
            get {
                return GameSystem.instance.tutorial_system;
            }
        }        

        public override bool setScene(string in_name, bool is_fade = false)
        {
            if (!isScene()) {
                return false;
            }

            if (!GameSystem.instance.has_session)
            {
                return base.setScene(in_name, is_fade);
            }

            ITutorialTransitter transitter;
            if (!GameSystem.instance.tutorial_system.is_newbie_tutorial)
            {
                transitter = new GuidanceTransition();
            }
            else
            {
                transitter = new NewbieTutorialTransition();
            }

            // The transitter may load a different scene than the one requested; the callback gets
            // that forced name and keeps the caller's fade choice.
            var fade = is_fade;

            transitter.Transit(in_name, forced_scene => { DelayedChangeScene(forced_scene, fade); });

            // Returns true once the transit has started, not once the scene has loaded.
            return true;
        }

        private void DelayedChangeScene(string forced_scene, bool is_fade = false)
        {
            base.setScene(forced_scene, is_fade);
        }
    }
}
