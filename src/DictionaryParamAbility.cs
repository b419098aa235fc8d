/// <summary>
/// Serializable holder of the ability table's entries, starting empty.
/// </summary>
[System.Serializable]
public class DictionaryParamAbility
{
	public System.Collections.Generic.List<DictionaryAbility> list_ = new System.Collections.Generic.List<DictionaryAbility>();
}
