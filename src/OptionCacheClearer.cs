/*
 * Menu step that deletes local cached files while showing a progress popup, then advances the
 * menu. Start and each later OnEnable begin the routine, and routine_already_running_ stops a
 * second one from starting while one is active. ClearProgress opens the popup at 0, deletes the
 * files, counts the shown progress up to 100, waits for the close animation, despawns the popup
 * and calls NextState.
 */
using UnityEngine;
using System.Collections;

public class OptionCacheClearer : MenuPrefabBase
{
    private bool routine_already_running_ = false;
    private bool is_start_ = false;

    [SerializeField]
    private GameObject clear_progress_popup;

    [SerializeField]
    private string popup_header_text_key_ = "clear_cache";

    [SerializeField]
    private string popup_body_text_key_ = "clear_cache_progress";

    public void Start()
    {
        is_start_ = true;
        StartProgress();
    }

    void OnEnable()
    {
        if (!is_start_)
        {
            return;
        }

        StartProgress();
    }

    private void StartProgress()
    {
        if (!routine_already_running_)
        {
            routine_already_running_ = true;
            // Runs on GameSystem's instance, so the coroutine does not stop if this object is
            // deactivated.
            GameSystem.instance.StartCoroutine(ClearProgress());
        }
    }

    private IEnumerator ClearProgress()
    {
        Transform popup_inst = GameSystem.instance.pool_system.Spawn(
            "Menu",
            clear_progress_popup.transform,
            Vector3.zero,
            Quaternion.identity,
            transform
            );

        popup_inst.localScale = new Vector3(1, 0, 1);
        popup_inst.localPosition = Vector3.zero;

        MenuCommonPopup popup = popup_inst.GetComponent<MenuCommonPopup>();
        popup.SetHeader(popup_header_text_key_);

        int progress = 0;
        popup.SetMessage(
            popup_body_text_key_,
            progress);

        popup.Open();

        yield return GameSystem.instance.StartCoroutine(ClearCoroutine());

        // Shows 0, 3, ..., 96; at i = 99 the value is raised to 100 so the last frame reads
        // exactly 100, then i becomes 103 and the loop ends.
        for (int i = 0; i < 101; i += 3)
        {
            if (i >= 97)
            {
                i = 100;
            }

            popup.SetMessage(
                popup_body_text_key_,
                i);

            yield return null;
        }

        yield return null;

        bool popup_closed_completely = false;

        popup.Close(() => popup_closed_completely = true);

        while (!popup_closed_completely)
        {
            yield return null;
        }

        GameSystem.instance.pool_system.Despawn("Menu", popup.transform, 0.0f);
        routine_already_running_ = false;

        NextState();
    }

    private IEnumerator ClearCoroutine()
    {
        // The platform subfolder is deleted first, then the whole local path.
        UtilityIO.Delete.Directory(UtilityIO.getLocalPath() + UtilityIO.getLocalPlatform(), true);
        UtilityIO.Delete.Directory(UtilityIO.getLocalPath(), true);

        yield return null;
    }
}
