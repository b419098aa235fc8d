/*
 * Builds and scrolls the paged member list. SetMemberInfo merges the server list with the
 * dictionary's character IDs, adding locked placeholders, and sorts by master id.
 * InstantiateMembers then creates pages of five cards, page pins and the page label. Left and
 * right buttons wrap around the pages and briefly lock input while scrolling. OnSpringEnd
 * refreshes the page text and the highlighted pin whenever centering finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using WebClient;
using WebClient.Struct;
using System.Linq;

public class MemberListManager : MonoBehaviour {
	[SerializeField]
	private Transform MemberRoot;
	[SerializeField]
	private GameObject PrefMemberGroup;
	[SerializeField]
	private GameObject PrefMemberObj;

	[SerializeField]
	UIGrid uiGrid;
	[SerializeField]
	UICenterOnChild centerChild;

	[SerializeField]
	private List<UILabel> page_num_text_;
	
	private int center_index_ = 0;

	private string PAGE_COUNT_MAX_STRING;

	/// <summary>
	/// Per-card collider flags, appended in dictionary ID order. SetMemberColliderActive(true)
	/// reads them by card index to keep locked cards unpressable.
	/// </summary>
	[SerializeField]
	private List<bool> member_collider_active_list_ = new List<bool>();
	/// <summary>Transformリスト</summary>
	private List<Transform> GroupTransformList;
	private List<MemberController> MemberControllList;
	/// <summary>キャラクター一覧</summary>
	public List<CharacterListData> Members{get; private set;}

	[SerializeField]
	private Transform scroll_pin_prefab_ = null;
	[SerializeField]
	private Transform name_back_area_prefab_ = null;

	[SerializeField]
	private Transform pin_parent_ = null;

	public List<ScrollPin> pin_list_ = null;

	[SerializeField]
	private BoxCollider scroll_area_ = null;

	const float SCROLL_PIN_LENGTH = 100f;

	private List<int> NotOpenID;
	
	public void SetMemberInfo(List<WebClient.Struct.CharacterListData> memberList)
	{
		Members = new List<WebClient.Struct.CharacterListData>(memberList);
		List<int> member_id_list_ = new List<int>();
		NotOpenID = new List<int>();

		foreach(var test in Members){
			member_id_list_.Add (test.master_id);
		}
		

		foreach(var id in GameSystem.instance.data_system.dictionary_data_system.GetCharacterDictionaryIDList()){
			// Dictionary IDs the server did not return become placeholder entries with status 0
			// and are recorded as not open. ID 10000000 is skipped in both branches.
			if(!member_id_list_.Contains( id ) && id != 10000000 ){
				Members.Add(new CharacterListData(){master_id = id , status = 0} );
				NotOpenID.Add(id);
				member_collider_active_list_.Add(false);
			}
			else{
				if( id != 10000000 )
					member_collider_active_list_.Add(true);
			}
		}

		// Sorts ascending by master id, so placeholders are mixed in with owned members by id
		// rather than appended at the end.
		Members.Sort((a, b) => (a.master_id - b.master_id)); 
	}
	
	public void InstantiateMembers()
	{
		GameSystem.instance.loading.play();

		// Rounds up to whole pages of five. For 12 members this gives 2 pages plus 1, so 3 pages,
		// with the last holding two cards.
		int groupCount = Members.Count / 5;
		if (Members.Count % 5 > 0) groupCount++;

		MemberControllList = new List<MemberController>();
		GroupTransformList = new List<Transform>();
		
		int load_num = 0;
        // キャラクターリストの制作
		for (int i = 0; i < groupCount; i++) {
			GameObject newMemberGroup = Instantiate(PrefMemberGroup) as GameObject;
			GroupTransformList.Add(newMemberGroup.transform);
			// 親に張り付け
			newMemberGroup.transform.SetParent(MemberRoot, false); 
			//名前変更
			newMemberGroup.name = "Group" + i.ToString("00");

			for (int j = 0; j < 5; j++)
			{
				if (i * 5 + j < Members.Count)
				{
					GameObject newMember = Instantiate(PrefMemberObj) as GameObject;
					newMember.transform.SetParent(newMemberGroup.transform, false);

					MemberController mc = newMember.GetComponent<MemberController>();
					MemberControllList.Add(mc);
					mc.SetCharacterData(Members[i*5+j], NotOpenID.Contains(Members[i*5+j].master_id), ()=> { load_num++; });
					// Cards at odd positions, 1 and 3, have their info moved down, so labels
					// alternate in height within a page.
					if (j % 2 != 0)
					{
						mc.SetInfoPosUnder();
					}
				}
				else break;
			}
			newMemberGroup.GetComponent<UIGrid>().enabled = true;
		}

		uiGrid.enabled = true;
		centerChild.Recenter();
		centerChild.onFinished = OnSpringEnd;

		// Holds the total page suffix, for example "/03" for three pages. OnSpringEnd prefixes it
		// with the current page.
		PAGE_COUNT_MAX_STRING = "/" + string.Format("{0:D2}" , GroupTransformList.Count);

		/// スクロールピン生成
		for (int i = 0; i < groupCount ; i++) {

			Transform pin_tr = GameSystem.instance.pool_system.Spawn( "Menu" , scroll_pin_prefab_ , Vector3.zero , Quaternion.identity , pin_parent_ );

			// Pins are spaced 50 units apart and centered on zero. With three pages the positions
			// are -50, 0 and 50.
			float poa = -1f * SCROLL_PIN_LENGTH / 4f * ( groupCount - 1 ) +  SCROLL_PIN_LENGTH / 2f * i;
			pin_tr.localPosition = new Vector3( poa , 0 ,0);
			pin_tr.localScale = Vector3.one;

			pin_list_.Add( pin_tr.GetComponent<ScrollPin>() );
		}

		/// 名前の後ろのエリアの生成
		Transform name_back_area_ = GameSystem.instance.pool_system.Spawn( "Menu" , name_back_area_prefab_ , Vector3.zero , Quaternion.identity , uiGrid.transform.parent );

		name_back_area_.localPosition = new Vector3( 3000 , -200 ,0);
		name_back_area_.localScale = Vector3.one;

		OnSpringEnd();
		int member_index = 0;
		foreach(var MemberObject in MemberControllList){

			// Placeholders have status 0 and get no silhouette. Other members get one, and whether
			// it loads depends on the not-open check.
			if(Members[member_index].status != 0)
				MemberObject.SetSilhouette(Members[member_index] , NotOpenID.Contains( Members[member_index].master_id ) );
			member_index++;
		}

		GameSystem.instance.loading.end();
	}
	public void JumpIndex(int index)
	{
		centerChild.CenterOn(GroupTransformList[index]);
	}

	public void ScrollRightButtonMove()
	{
		int centerIndex = GetCenterGroupIndex();
		centerIndex++;
		// Scrolling right from the last page wraps to the first, and scrolling left from the first
		// wraps to the last.
		if (centerIndex >= GroupTransformList.Count) centerIndex = 0;
		centerChild.CenterOn(GroupTransformList[centerIndex]);
		StartCoroutine(WaitScrollCoroutine());
	}
	public void ScrollLeftButtonMove()
	{
		int centerIndex = GetCenterGroupIndex();
		centerIndex--;
		if (centerIndex < 0) centerIndex = GroupTransformList.Count-1;
		centerChild.CenterOn(GroupTransformList[centerIndex]);
		StartCoroutine(WaitScrollCoroutine());
	}

	void OnSpringEnd() {
		
		center_index_ = GetCenterGroupIndex();

		// With page index 0 of three pages this shows "01/03" on every page label.
		string number_text_ = string.Format("{0:D2}" , (center_index_ + 1)) + PAGE_COUNT_MAX_STRING;

		foreach( var _l in page_num_text_ ){
			_l.text = number_text_;
		}

		foreach( var p in pin_list_ ){
			p.SetPinColor( false );
		}

		pin_list_[center_index_].SetPinColor( true );
	}

	IEnumerator WaitScrollCoroutine() {
		// For 0.4 s, card colliders, the scroll area, buttons and centering are turned off, so no
		// taps or drags interrupt the spring animation.
		SetMemberColliderActive(false);
		GameSystem.instance.button_system.state = Common.UI.ButtonState.Off;
		centerChild.enabled = false;
		yield return new WaitForSeconds(0.4f);
		GameSystem.instance.button_system.state = Common.UI.ButtonState.Normal;
		SetMemberColliderActive(true);
		centerChild.enabled = true;
	}

	public int GetCenterGroupIndex()
	{
		for (int i = 0; i<GroupTransformList.Count; i++)
		{
			if (GroupTransformList[i] == centerChild.centeredObject.transform)
			{
				return i;
			}
		}
		// Returns page 0 when the centered object is none of the page transforms.
		return 0;
	}

	public void SetMemberColliderActive( bool active ){
		int member_index = 0;

		if(active){
			foreach(var member in MemberControllList ){
				member.memberCollider.enabled = member_collider_active_list_[member_index];
				member_index++;
			}
			scroll_area_.enabled = active;
		}
		else{
			foreach(var member in MemberControllList ){
				member.memberCollider.enabled = active;
			}
			scroll_area_.enabled = active;
		}
	}
}
