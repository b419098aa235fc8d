/*
 * Plays a timed splash: it fades in, holds for three seconds, fades to black, then raises is_end
 * so a caller polling it can move on. Start it with play.
 */
using UnityEngine;
using System.Collections;

public class PublisherCtrl : MonoBehaviour
{
    private bool is_end_ = false;
    public bool is_end
    {
        get { return is_end_; }
    }

    IEnumerator playCoroutine()
    {
        // Resetting the flag makes a repeated play report itself unfinished until the new run
        // completes.
        is_end_ = false;

        Fade.instance.fade_in(0);
        // Polls the shared Fade once per frame until it reports that it has finished.
        while (true) { if (Fade.instance.is_end) { break; } yield return null; }

        yield return new WaitForSeconds(3f);

        Fade.instance.fade_out(Color.black, 0);
        while (true) { if (Fade.instance.is_end) { break; } yield return null; }

        is_end_ = true;
    }

    public void play()
    {
        StartCoroutine(playCoroutine());
    }
}
