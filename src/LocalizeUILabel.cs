[System.Serializable]
public class LocalizeUILabel
{
}
