/// <summary>
/// The quest result screen's panel (QuestResultMain's prefab and instance): the results panel
/// controller, ResultCtrl, under the name that the screen gives it.
/// </summary>
public class QuestResultCtrl : ResultCtrl
{
}
