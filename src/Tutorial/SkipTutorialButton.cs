/*
 * Mirrors the shared TutorialSystem's SkipRequested flag on a label. Awake shows the current
 * state, and Toggle inverts the flag on GameSystem.instance.tutorial_system and then rewrites the
 * label, so the choice is held by the flag rather than by this component.
 */
using UnityEngine;

using tm.Extensions;

using static AssetsDataLoad;
using static GameDefine;
using static SceneCtrl;
using WebClient;
using WebClient.Struct;
using static Seven;

namespace Tutorial
{
    public class SkipTutorialButton
        : MonoBehaviour
    {
        #region -* MEMBERS *-
        [SerializeField]
        private UILabel label_;

        private TutorialSystem tutorial_system
        {
            get
            {
                return GameSystem.instance.tutorial_system;
            }
        }
        #endregion


        #region -* UNITY *-
        private void Awake()
        {
            // The bracketed hex code and [-] are NGUI colour markup around Play; these two strings
            // are repeated in Toggle and must stay in step with it.
            this.label_.text = this.tutorial_system.SkipRequested ? "Tutorial\r\nSkip" : "Tutorial\r\n[E03030]Play[-]";
        }
        #endregion


        #region -* UTILITY *-
        private void Toggle()
        {
            this.tutorial_system.SkipRequested = !this.tutorial_system.SkipRequested;
            this.label_.text = this.tutorial_system.SkipRequested ? "Tutorial\r\nSkip" : "Tutorial\r\n[E03030]Play[-]";
        }
        #endregion
    }
}
