/// アセット用データ(中身を読むところはない)
[System.Serializable]
public class DictionaryPose
{
}
