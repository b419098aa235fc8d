/*
 * Routes a press by the game object's name: "AlbumButton" and "CharacterEpisodeButton" each
 * advance to the state of that name, and every press, matched or not, plays the click sound.
 */
using UnityEngine;

public class SpeedrunTopCharacterButton : MenuPrefabBase
{
    public void PushButton()
    {
        switch (this.name)
        {
            case "AlbumButton":
                this.NextState(this.name);
                break;

            case "CharacterEpisodeButton":
                this.NextState(this.name);
                break;
        }
        GameSystem.instance.sound_ctrl.PlaySE("se_co_0001", false);
    }
}
