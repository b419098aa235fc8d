/*
 * Shows the loading display and sets the global button state to Off. It then sends a come-back
 * request, polls until it ends and waits one more frame. Finally it ends the loading display and
 * moves to Success or Failure, leaving the button state unchanged.
 */
using UnityEngine;
using System.Collections;
using WebClient;

public class MenuQuestSpeedrunComeBackAPI : MenuPrefabBase
{

    private dungeonComeBackAPI dungeonComeBackAPI_ = new dungeonComeBackAPI();

    // Use this for initialization
    void Start()
    {
        GameSystem.instance.loading.play();
        GameSystem.instance.button_system.state = ButtonState.Off;
        StartCoroutine(SpeedrunComeBackAPICoroutine());
    }

    private void Request()
    {
        dungeonComeBackAPI_.Request();
    }

    private IEnumerator SpeedrunComeBackAPICoroutine()
    {
        Request();

        while (true)
        {
            if (dungeonComeBackAPI_.is_end)
                break;
            yield return null;
        }

        yield return null;

        // The loading display ends before either state change.
        GameSystem.instance.loading.end();

        if (!dungeonComeBackAPI_.is_error)
        {
            NextState("Success");
        }
        else
        {
            NextState("Failure");
        }
    }
}
