/// <summary>
/// Fills a drop list row with an enemy's name and icon and, optionally, an icon for its first drop
/// item, using either dictionary data or a web response. Both SetData overloads build the name text
/// key from the enemy parameters. They spawn the enemy and item icons from the "Menu" pool the
/// first time each is needed and reuse them afterwards. They also record the enemy and item, which
/// the two Open methods hand to push_enemy_icon and push_item_icon when those are set.
/// </summary>
public class DropItemData : UnityEngine.MonoBehaviour
{
	[UnityEngine.SerializeField]
	private UnityEngine.Transform common_icon_;
	[UnityEngine.SerializeField]
	private UILabel enemy_name_;
	[UnityEngine.SerializeField]
	private UnityEngine.GameObject item_back_;
	[UnityEngine.SerializeField]
	private UnityEngine.Transform drop_parent;
	[UnityEngine.SerializeField]
	private UnityEngine.GameObject symbol_obj_;
	[UnityEngine.SerializeField]
	private AssetBundleSprite symbol_sprite_;

	/// <summary>
	/// Last drop item shown by SetData. It keeps its previous value, or 0 if never set, when no
	/// item icon is shown.
	/// </summary>
	private int item_master_id_;

	public System.Action<DictionaryEnemyInfo, int> push_enemy_icon;
	public System.Action<int> push_item_icon;

	private UnityEngine.Transform enemy_icon_trans_;
	private MenuCommonIcon enemy_icon_;
	private UnityEngine.Transform item_icon_trans_;
	private MenuCommonIcon item_icon_;

	private DictionaryEnemyInfo enemy_data_;

	public void SetData(DictionaryEnemyInfo info, bool need_item = true)
	{
		DictionaryDataSystem dictionary_system = GameSystem.instance.data_system.dictionary_data_system;

		string name_tag = string.Empty;
		int original_character_id = 0;
		string shape_type = "0";

		// shape_type is the first digit of the first drop item id, e.g. 4001 gives "4"; it stays
		// "0" when there are no drops.
		if (info.drop_item_list.Count != 0)
		{
			int low_id = info.drop_item_list[0];

			shape_type = low_id.ToString().Substring(0, 1);
		}

		this.enemy_data_ = info;

		var enemy_param = dictionary_system.GetEnemyParam(info.enemy_id);

        if (enemy_param.CheckHumanModel)
		{
			var avater_param = dictionary_system.GetEnemyAvatar(enemy_param.OriginalCharacterID);

			// Uses the last two digits of the avatar character id, e.g. 1023 gives
			// character_name_23.
			name_tag = "character_name_" + (avater_param.character_id % 100).ToString("D2");
		}
        else
		{
			original_character_id = enemy_param.OriginalCharacterID;

            // Takes characters 4 to 6 of the id, e.g. 1000123 gives enemy_name_123. The D3 format
            // has no effect on a string argument, and the id needs at least seven digits.
            name_tag = string.Format("enemy_name_{0:D3}", original_character_id.ToString().Substring(4,3));
		}

        this.enemy_name_.text = GameSystem.instance.text_manager.GetTextData(name_tag).text;

		// Spawned once and reused; later calls only change the icon that is shown.
		if (this.enemy_icon_trans_ == null)
		{
            this.enemy_icon_trans_ = GameSystem.instance.pool_system.Spawn(
				"Menu",
                this.common_icon_, 
				UnityEngine.Vector3.zero,
				UnityEngine.Quaternion.identity,
                null
			);

            this.enemy_icon_trans_.parent = this.transform;

			// Placed 165 units to the left of the row's origin, with its box collider turned off
			// below.
			this.enemy_icon_trans_.localPosition = new UnityEngine.Vector3(-165, 0, 0);

			this.enemy_icon_trans_.localScale = UnityEngine.Vector3.one;

            this.enemy_icon_ = this.enemy_icon_trans_.GetComponent<MenuCommonIcon>();

			this.enemy_icon_.SetBoxCollider(false);
		}
		
        this.enemy_icon_.SetIcon(info.enemy_id, false);

		// When need_item is false or there are no drops, only item_back_ is switched off.
		if (need_item)
		{
			if (info.drop_item_list.Count > 0)
			{
				// A first drop item starting with 4 shows the emblem symbol instead of an item
				// icon, and item_back_ and item_master_id_ are left as they were.
				if (System.Int32.Parse(shape_type) != 4)
				{
					this.symbol_obj_.SetActive(false);

					if (this.item_icon_trans_ == null)
					{
						this.item_icon_trans_ = GameSystem.instance.pool_system.Spawn(
							"Menu",
							this.common_icon_, 
							UnityEngine.Vector3.zero,
							UnityEngine.Quaternion.identity,
							null
						);

						this.item_icon_trans_.parent = this.drop_parent;

						this.item_icon_trans_.localPosition = UnityEngine.Vector3.zero;

						this.item_icon_trans_.localScale = UnityEngine.Vector3.one;

						this.item_icon_ = this.item_icon_trans_.GetComponent<MenuCommonIcon>();

						this.item_icon_.SetBoxCollider(false);
					}

					this.item_icon_.SetIcon(info.drop_item_list[0], false);

					this.item_master_id_ = info.drop_item_list[0];

					this.item_back_.SetActive(true);
				}
				else
				{
					this.symbol_obj_.SetActive(true);

					this.symbol_sprite_.LoadTexture(
						"AssetBundle/Icon/",
						"symbolicon",
						"emblem_icon_0000",
						false,
						null
					);
				}
			}
			else
			{
                 this.item_back_.SetActive(false);
			}
		}
		else
		{
			this.item_back_.SetActive(false);
		}
	}

	public void SetData(WebClient.Struct.EnemyInfo info, bool need_item = true)
	{
		DictionaryDataSystem dictionary_system = GameSystem.instance.data_system.dictionary_data_system;

		string name_tag = string.Empty;
		int original_character_id = 0;

		// Writes the response fields onto the current enemy_data_ instead of assigning a new
		// object.
		this.enemy_data_.enemy_id = info.enemy_id;
		this.enemy_data_.is_boss = info.is_boss;
		this.enemy_data_.drop_item_list = info.drop_item_list;


        var enemy_param = dictionary_system.GetEnemyParam(info.enemy_id);

        if (enemy_param.CheckHumanModel)
		{
			var avater_param = dictionary_system.GetEnemyAvatar(enemy_param.OriginalCharacterID);

			name_tag = "character_name_" + (avater_param.character_id % 100).ToString("D2");
		}
        else
		{
			original_character_id = enemy_param.OriginalCharacterID;

            name_tag = string.Format("enemy_name_{0:D3}", original_character_id.ToString().Substring(4,3));
		}

        this.enemy_name_.text = GameSystem.instance.text_manager.GetTextData(name_tag).text;

		if (this.enemy_icon_trans_ == null)
		{
            this.enemy_icon_trans_ = GameSystem.instance.pool_system.Spawn(
				"Menu",
                this.common_icon_, 
				UnityEngine.Vector3.zero,
				UnityEngine.Quaternion.identity,
                null
			);

            this.enemy_icon_trans_.parent = this.transform;

			this.enemy_icon_trans_.localPosition = new UnityEngine.Vector3(-165, 0, 0);

			this.enemy_icon_trans_.localScale = UnityEngine.Vector3.one;

            this.enemy_icon_ = this.enemy_icon_trans_.GetComponent<MenuCommonIcon>();

		}

        this.enemy_icon_.SetIcon(info.enemy_id, false);

    

		if (need_item)
		{
            

            // Unlike the dictionary overload there is no emblem branch, so any first drop item
            // gets an item icon.
            if (info.drop_item_list.Count > 0)
			{

                if (this.item_icon_trans_ == null)
				{
					this.item_icon_trans_ = GameSystem.instance.pool_system.Spawn(
						"Menu",
                    	this.common_icon_, 
						UnityEngine.Vector3.zero,
						UnityEngine.Quaternion.identity,
                    	null
					);

					this.item_icon_trans_.parent = this.drop_parent;

					this.item_icon_trans_.localPosition = UnityEngine.Vector3.zero;

					this.item_icon_trans_.localScale = UnityEngine.Vector3.one;

					this.item_icon_ = this.item_icon_trans_.GetComponent<MenuCommonIcon>();
				}

				this.item_icon_.SetIcon(info.drop_item_list[0], false);

				this.item_master_id_ = info.drop_item_list[0];

				this.item_back_.SetActive(true);
			}
			else
			{
                 this.item_back_.SetActive(false);
			}
		}
		else
		{
			this.item_back_.SetActive(false);
		}
	}

	public void OpenItemInformation()
	{
		if (push_item_icon != null)
		{
			push_item_icon.Invoke(this.item_master_id_);
		}
	}

	public void OpenEnemyInformation()
	{
		if (push_enemy_icon != null)
		{
			push_enemy_icon.Invoke(this.enemy_data_, 1);
		}
	}
}
