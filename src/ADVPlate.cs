/*
 * Shows an episode title banner through the serialized AssetBundleSprite: Start loads one fixed
 * main-episode title, and SetSprite replaces it with a banner whose folder, name prefix and number
 * come from the digits of a mission id.
 */
using UnityEngine;

public class ADVPlate : MonoBehaviour
{
  [SerializeField]
  private AssetBundleSprite asset;

  private void Start()
  {
    asset.LoadTexture("AssetBundle/Banner/MissionBanners/EpisodeTitle/main/", "title_main_1310000", "title_main_1310000", true);
  }

  public void SetSprite(int mission_id)
  {
    if (mission_id > 1)
    {
      // The id is read as a decimal string, so it needs at least seven digits or Substring throws;
      // for 1010203 the slices are "1", "02" and "03", giving "1310203".
      var episodeNumber = mission_id.ToString().Substring(2, 1);
      var strChapterNumber = string.Format("{0:D2}", mission_id.ToString().Substring(3, 2));
      var strStageNumber = string.Format("{0:D2}", mission_id.ToString().Substring(5, 2));
      var strMissionnumber = "13" + episodeNumber + strChapterNumber + strStageNumber;

      // Episode digits other than 1, 2 and 4 load nothing and keep the current banner.
      switch (int.Parse(episodeNumber))
      {
        case 1:
          asset.LoadTexture("AssetBundle/Banner/MissionBanners/EpisodeTitle/main/", "title_main_" + strMissionnumber, "title_main_" + strMissionnumber, true);
          break;
        case 2:
          asset.LoadTexture("AssetBundle/Banner/MissionBanners/EpisodeTitle/event/", "title_event_" + strMissionnumber, "title_event_" + strMissionnumber, true);
          break;
        case 4:
          asset.LoadTexture("AssetBundle/Banner/MissionBanners/EpisodeTitle/advent/", "title_advent_" + strMissionnumber, "title_advent_" + strMissionnumber, true);
          break;
      }
    }
  }
}
