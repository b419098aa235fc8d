/// <summary>
/// Shows a count out of 10, updating the label on every assignment.
/// </summary>
public class SellCount : UnityEngine.MonoBehaviour
{
  [UnityEngine.SerializeField]
  private ExternalizedUILabel label_;

  private int count_;

  public int count
  {
    get { return count_; }
    set
    {
      count_ = value;
      UpdateLabel(count_);
    }
  }

  private void UpdateLabel(int count)
  {
    // Counts of 10 and above are wrapped in a color tag, so 12 gives "[FF1F1FFF]12[-]/10".
    string color = (count < 10) ? "{0}/10" : "[FF1F1FFF]{0}[-]/10";
    label_.text = string.Format(color, count);
  }
}
