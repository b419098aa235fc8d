using UnityEngine;

#pragma warning disable 0618

/// <summary>
/// Plays the shared menu sound effects for the arena screens.
/// </summary>
public class ArenaSoundManager
{
    public ArenaSoundManager(){}

	/// <summary>
	/// SE フォーカス移動時
	/// </summary>
    public void PlaySESelect()
    {
        GameSystem.instance.sound_ctrl.PlaySE("se_co_0001", false);
    }

	/// <summary>
	/// SE 1つ前に戻る時。（例えば子画面から親画面の時）
	/// </summary>
	public void PlaySECancel()
    {
        GameSystem.instance.sound_ctrl.PlaySE("se_co_0003", false);
    }

	/// <summary>
	/// SE ボタン確定時
	/// </summary>
	public void PlaySEDecide()
	{
        GameSystem.instance.sound_ctrl.PlaySE("se_co_0002", false);
    }
}
