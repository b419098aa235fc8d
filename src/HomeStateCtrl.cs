/// <summary>
/// The home's state machine, run by the home menu's Lua like every menu state machine; a script may also move it
/// from outside (HomeNextState), which loads the named state.
/// </summary>
public class HomeStateCtrl : MenuStateController
{
	public void SetState(string state_name)
	{
		StartCoroutine(LoadState(state_name));
	}
}
