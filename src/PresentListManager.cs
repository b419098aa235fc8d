/*
 * Filters and sorts the user's items, then builds a paged view in which each group object under
 * PresentRoot holds seven slots, filled through PresentController or hidden when past the end.
 * Group transforms are stored by page index so the left and right handlers can step a clamped page
 * index and center the scroll view on that group. InstantiatePresents reads Presents, so
 * SetPresentList must set it first.
 */
using UnityEngine;
using System.Collections.Generic;
using WebClient.Struct;

public class PresentListManager : MonoBehaviour
{
	[SerializeField] private Transform PresentRoot;
	[SerializeField] private GameObject PrefPresentGroup;
	[SerializeField] private GameObject PrefPresentObj;
    [SerializeField] private UICenterOnChild scrollCenterChild;
    [SerializeField] private UILabel NothingText;
	[SerializeField] private UILabel ItemNumText;

	public UIPanel panel;
	public UIGrid uiGrid;
    private int currentGroup = 0;

    private Dictionary<int, Transform> DicGroup = new Dictionary<int, Transform>();

    public List<UserItem> Presents { get; private set; }
    public void SetPresentList(List<UserItem> presents)
    {
        // 개수가 0개인 것은 제거하기
        for(int i = 0; i < presents.Count; i++)
        {
            if(presents[i].num <= 0)
            {
                // Stepping i back after removal makes the element that shifted into slot i get
                // checked too; the caller's list itself is changed.
                presents.Remove(presents[i]);
                i--;
            }
        }

        presents.Sort((a, b) =>
        {
            // Orders items ascending by master_id.
            return a.master_id - b.master_id;
        });

        Presents = presents;
        InstantiatePresents();
    }

	public void InstantiatePresents()
	{
        ClearPresents();

        NothingText.enabled = Presents.Count <= 0;

        // Pads the count to three digits, e.g. 5 items shows "005/999".
        ItemNumText.text = $"{Presents.Count:000}/999";

        // Ceiling division: 15 items gives 2 full groups plus 1 for the remainder, so 3 groups.
        int nGroupMax = Presents.Count / 7;

        if (Presents.Count % 7 > 0)
            nGroupMax++;

        for(int i=0; i< nGroupMax; i++)
        {
            //group
            GameObject goGroup = Instantiate(PrefPresentGroup);
            // The key is the page index that the scroll handlers look up.
            DicGroup.Add(i, goGroup.transform);

            goGroup.transform.SetParent(PresentRoot, false);
			goGroup.name = $"Group{i:0000}";

			for (int j=0; j<7; j++)
            {
                //obj
                GameObject go = Instantiate(PrefPresentObj);
                go.transform.SetParent(goGroup.transform, false);

                if (i * 7 + j < Presents.Count)
                {
                    PresentController controller = go.GetComponent<PresentController>();
                    controller.SetItem(Presents[i * 7 + j]);
                }
                else
                {
                    // Slots past the last item stay in the group but hidden, keeping every group
                    // seven slots wide.
                    go.SetActive(false);
                }
            }
        }

        uiGrid.enabled = true;
    }

    public void ClearPresents()
    {
        foreach (Transform tf in PresentRoot)
            Destroy(tf.gameObject);

        DicGroup.Clear();
	}

    public void OnScrollClick_Left()
    {
        if (DicGroup.Count <= 0)
            return;

        // On the first page this clamps back to 0 and re-centers on group 0.
        currentGroup--;

        if(currentGroup < 0)
        {
            currentGroup = 0;
        }

        scrollCenterChild.CenterOn(DicGroup[currentGroup]);
    }

    public void OnScrollClick_Right()
    {
        if (DicGroup.Count <= 0)
            return;

        currentGroup++;

        // Clamps to the last group, so pressing right on the final page re-centers on it.
        if(currentGroup >= DicGroup.Count)
        {
            currentGroup = DicGroup.Count - 1;
        }

        scrollCenterChild.CenterOn(DicGroup[currentGroup]);
    }
}
