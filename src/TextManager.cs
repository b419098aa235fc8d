[System.Serializable]
public class TextManager
{
}
