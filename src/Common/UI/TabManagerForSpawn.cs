/*
 * Builds a tab bar from serialized tab elements and switches the visible page when a tab is
 * tapped. Initialize spawns one button per element through the pool system, using this instance's
 * own tag. Unless the option is bySpawn, it also spawns every page up front, then shows
 * first_page_on_spawned_. Taps reach OnTabChanged, which either runs a disabled tab's action or
 * hides the old page and shows the new one through ChangePageState. Spawning uses the tag name
 * that OnSpawned creates, so OnSpawned has to run before Initialize. OnDespawned returns every
 * spawned object to the pool.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Common.UI
{  
  public class TabManagerForSpawn : MonoBehaviour 
  { 
    /// <summary>
    /// Per-tab settings: label keys for the unselected and selected states, the button prefab and
    /// its parent, and the page prefab and its parent. SpawnHelper uses this manager's transform
    /// when a parent is null.
    /// </summary>
    [Serializable] 
    public class TabElement 
    {
      [SerializeField]
      private string tab_localize_key_unselected_;
      [SerializeField]
      private string tab_localize_key_selected_;
      [SerializeField]
      private Transform tab_parent_;
      [SerializeField]
      private TabButtonObj tab_button_prefab_;
      [SerializeField]
      private Transform page_parent_;
      [SerializeField]
      private GameObject original_page_prefab_;

      public string tab_localize_key_unselected
      {
        get { return tab_localize_key_unselected_; }
      }
      public string tab_localize_key_selected
      {
        get { return tab_localize_key_selected_; }
      }   
      public Transform tab_parent
      {
        get { return tab_parent_; }
      }   
      public TabButtonObj tab_button_prefab
      {
        get { return tab_button_prefab_; }
      }   
      public Transform page_parent
      {
        get { return page_parent_; }
      }   
      public GameObject original_page_prefab
      {
        get { return original_page_prefab_; }
      }
    }
    /// <summary>
    /// bySpawn creates a page only while it is shown and despawns it when hidden. byActive spawns
    /// all pages once and toggles their active state. byInterface spawns all pages and only calls
    /// ITabPage methods on them.
    /// </summary>
    public enum SwitchPageOption
    {
      bySpawn = 0,
      byActive,
      byInterface
    }
    /// <summary>
    /// Optional component on a page root, found with GetComponent. OnShown and OnHidden are called
    /// only in byInterface mode, but OnKeeping is called in every mode when the current tab is
    /// tapped again.
    /// </summary>
    public interface ITabPage
    {
      void OnShown();
      void OnKeeping();
      void OnHidden();
    }

    [SerializeField]
    private SwitchPageOption switch_option_;
    [SerializeField]
    private List<TabElement> tab_elements_;
    /// <summary>
    /// Index of the tab selected by Initialize; it also becomes current_tab_id_.
    /// </summary>
    public int first_page_on_spawned_;
    
    /// <summary>
    /// Maps disabled tab indices to the action run when that tab is tapped. Initialize either
    /// replaces this map with the caller's dictionary or clears it.
    /// </summary>
    private Dictionary<int, Action> disabled_tab_index_ = new Dictionary<int, Action>();

    private List<TabButtonObj> spawned_tab_buttons_ = new List<TabButtonObj>();
    /// <summary>
    /// Pages keyed by tab index; in bySpawn mode only the shown page is present.
    /// </summary>
    private Dictionary<int, GameObject> spawned_page_objects_ = new Dictionary<int, GameObject>();
    private Action<int, GameObject> on_page_spawned_;
    private Action<int, GameObject> on_page_shown_;
    private Action<int, GameObject> on_page_keeping_;
    private string tag_name_;
    /// <summary>
    /// Created once in the first OnSpawned and kept when the object is reused; OnDestroy despawns
    /// everything under this tag.
    /// </summary>
    private PoolSystem.TagData my_tag_;

    private int current_tab_id_;

    /// <summary>
    /// All callbacks are optional. on_page_spawned fires for each page as it is spawned,
    /// on_page_shown each time a page is shown, and on_page_keeping when the current tab is tapped
    /// again.
    /// </summary>
    public void Initialize( 
      Action<int, GameObject> on_page_spawned = null,
      Action<int, GameObject> on_page_shown = null,
      Action<int, GameObject> on_page_keeping = null,
      Dictionary<int, Action> disabled_tab_index = null
      )
    {
      if(disabled_tab_index != null)
        disabled_tab_index_ = disabled_tab_index;
      else
        disabled_tab_index_.Clear();

      on_page_spawned_ = on_page_spawned;
      on_page_shown_ = on_page_shown;
      on_page_keeping_ = on_page_keeping;

      for(int next = 0; next < tab_elements_.Count; next++)
      {
        var spawned_tab_obj = SpawnHelper(tab_elements_[next].tab_button_prefab.transform, tab_elements_[next].tab_parent);
        var obj = spawned_tab_obj.GetComponent<TabButtonObj>();
        obj.SetLocalizeTextKeys(tab_elements_[next].tab_localize_key_unselected, tab_elements_[next].tab_localize_key_selected);
        obj.SetCallback(next, OnTabChanged);
        // A button is functional unless its index is a key in the disabled map.
        obj.function_state = !disabled_tab_index_.ContainsKey(next);
        spawned_tab_buttons_.Add(obj);
        // Outside bySpawn every page exists from here on, so ChangePageState only toggles existing
        // pages.
        if(switch_option_ != SwitchPageOption.bySpawn)
        {
          var spawned_page_obj = SpawnHelper(tab_elements_[next].original_page_prefab.transform, tab_elements_[next].page_parent);
          spawned_page_objects_.Add(next, spawned_page_obj.gameObject);
          if(on_page_spawned_ != null)
            on_page_spawned_(next, spawned_page_obj.gameObject);
        }

        
      }
      
      // Sets the initial state. In bySpawn only the first page is touched, since the others were
      // never spawned. Other modes hide every page except the first: with 3 tabs and first page 1,
      // byActive deactivates pages 0 and 2 and activates page 1.
      for(int next = 0; next < tab_elements_.Count; next++)
      {
        var next_state = next == first_page_on_spawned_;
        if(next_state || switch_option_ != SwitchPageOption.bySpawn)
          ChangePageState(next, next_state);
        spawned_tab_buttons_[next].isSelected = next_state;
      }

      current_tab_id_ = first_page_on_spawned_;
    }

    /// <summary>
    /// Re-taps the current tab, which takes the keeping path and fires on_page_keeping and
    /// ITabPage.OnKeeping without switching pages.
    /// </summary>
    public void UpdatePage()
    {
      OnTabChanged(current_tab_id_, true);
    }

    public int current_tab_id{ get { return current_tab_id_; } }

    private PoolSystem pool_system
    {
      get { return GameSystem.instance.pool_system; }
    }

    private Transform SpawnHelper(Transform original, Transform parent)
    {
      // A null parent places the object under this manager; local position and scale are reset
      // after parenting.
      var spawned_tab_obj = pool_system.Spawn(tag_name_, original, Vector3.zero, Quaternion.identity, parent ?? this.transform);
      spawned_tab_obj.localPosition = Vector3.zero;
      spawned_tab_obj.localScale = Vector3.one;
      return spawned_tab_obj;
    }
    /// <summary>
    /// Clears button callbacks before returning buttons and pages to the pool, and resets the
    /// current tab to 0.
    /// </summary>
    private void OnDespawned()
    {
      foreach(var spawned_tab_button in spawned_tab_buttons_)
      { 
        spawned_tab_button.SetCallback(-1, null);
        pool_system.Despawn(tag_name_, spawned_tab_button.transform);
      }
      spawned_tab_buttons_.Clear();
      foreach(var spawned_page in spawned_page_objects_)
      {
        pool_system.Despawn(tag_name_, spawned_page.Value.transform);
      }
      spawned_page_objects_.Clear();
      current_tab_id_ = 0;
    }
    private void OnTabChanged(int tab_id, bool is_enabled_tab)
    {
      // A disabled tab runs its registered action and leaves the selection and pages as they are.
      if(!is_enabled_tab)
      {
        disabled_tab_index_[tab_id]();
        return;
      }
      
      // The current id is updated before the pages change, so callbacks fired from ChangePageState
      // already see the new tab as current.
      if(tab_id != current_tab_id_)
      {
        var old_tab_id = current_tab_id_;
        current_tab_id_ = tab_id;
        ChangePageState(old_tab_id, false);
        ChangePageState(tab_id, true);
      }
      else
      {
        if(on_page_keeping_ != null)
          on_page_keeping_(current_tab_id_, spawned_page_objects_[current_tab_id_]);

        var i_page = spawned_page_objects_[current_tab_id_].GetComponent<ITabPage>();
        if(i_page != null)
        {
          i_page.OnKeeping();
        }
      }

      // Selection visuals follow tab_id on every button, including when the same tab was tapped
      // again.
      for(int next = 0; next < spawned_tab_buttons_.Count; next++)
      {
        spawned_tab_buttons_[next].isSelected = next == tab_id;
      }
    }
    /// <summary>
    /// Shows or hides one page according to switch_option_. When showing, it then fires
    /// on_page_shown; in bySpawn that is the freshly spawned object.
    /// </summary>
    private void ChangePageState(int page_index, bool next_state)
    {
      switch (switch_option_)
      {
        case SwitchPageOption.bySpawn:
          if(next_state)
          {
            var spawned_page_obj = SpawnHelper(tab_elements_[page_index].original_page_prefab.transform, tab_elements_[page_index].page_parent);
            
            spawned_page_objects_.Add(page_index, spawned_page_obj.gameObject);
            if(on_page_spawned_ != null)
              on_page_spawned_(page_index, spawned_page_obj.gameObject);
          }
          else
          {
            // The hidden page is returned to the pool and removed, leaving the dictionary with
            // only the shown page.
            pool_system.Despawn(tag_name_, spawned_page_objects_[page_index].transform);
            spawned_page_objects_.Remove(page_index);
          }
          break;
        case SwitchPageOption.byActive:
          spawned_page_objects_[page_index].SetActive(next_state);
          break;
        
        case SwitchPageOption.byInterface:
          var un_active_page = spawned_page_objects_[page_index].GetComponent<ITabPage>();
          
          if(un_active_page != null)
          {
          
            if(next_state)
            {
              un_active_page.OnShown();
            }
            else
            {
              un_active_page.OnHidden();
            }
          }
          break;
      }
      if(next_state && on_page_shown_ != null)
        on_page_shown_(page_index, spawned_page_objects_[page_index]);

    }
    /// <summary>
    /// Resets the spawn and show callbacks on every spawn. The tag is made only once, from ToString
    /// plus the instance id, so each manager has its own.
    /// </summary>
    private void OnSpawned()
    {
      on_page_spawned_ = null;
      on_page_shown_ = null;
      if(my_tag_ == null)
      {
        tag_name_ = this.ToString() + this.GetInstanceID();
        my_tag_ = pool_system.CreateTag(tag_name_);
      }
    }
    private void OnDestroy()
    {
      // Despawns everything under the tag only while the tag and its pool still exist.
      if(my_tag_ != null && 
        my_tag_.spawn_pool_ != null 
        &&  my_tag_.spawn_pool_.gameObject != null)
      {
        GameSystem.instance.pool_system.DespawnAll(my_tag_.tag_name_);
        my_tag_ = null;
      }
    }
  } 
}
