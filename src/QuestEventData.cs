/*
 * Loads quest event and category tables from comma-separated text files and answers lookups on
 * them. loadEvent and loadCategory each start a text request whose callback parses the text, and
 * both raise the shared is_load flag when their request ends. An event load replaces the event
 * list, while each category load appends one Category keyed by its file name. GetEventData finds
 * an event by mission, and GetCategoryData returns the first row of a named category that passes
 * its filters.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


[System.Serializable]
public class QuestEventData : MonoBehaviour
{

    [System.Serializable]
    public class Event {
        public int index;
        public int mission;
        public string info;
        public int depth;

        //category_id  共通/このフロアM/このフロアMパーティー/ボスM/Mシャドウ
        public int[] category_id = new int[5];
        /// <summary>
        /// Five map names filled by SetEvent; they start as empty strings rather than null.
        /// </summary>
        public string[] map_name = new string[]{ string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };


    }

    [System.Serializable]
    public class CategoryParam
    {
        public int index;
        public string path;
        public string name;
        public int type;
        public int depth;
        public int party;
        public int personal;
        public int chara_id;
    }

    [System.Serializable]
    public class Category
    {
        public string category_id;
        public List<CategoryParam> param_list = new List<CategoryParam>();
    }

    //------------------------------
    private GameSystem game_system_ = null;

    /// <summary>
    /// One flag serves both loaders: each start clears it and each finish sets it.
    /// </summary>
    private bool is_load_ = false;
    //-----------------------------


    private List<Category> category_list_ = new List<Category>();

    private List<Event> event_list_ = new List<Event>();

    public bool is_load
    {
        get { return is_load_; }
    }

    // Use this for initialization
    void Start()
    {
        game_system_ = GameSystem.instance;
    }

    private void SetEvent(string text)
    {
        // Replaces any previously loaded events.
        event_list_.Clear();

        string[] buf = text.Split(',');

        // The first 14 fields are skipped as a header; each event then takes 14 fields: index,
        // mission, info, depth, five category ids and five map names.
        int i = 14;
        // The last field is never read as the start of a record, e.g. 29 fields give i = 14, one
        // record, then i = 28 stops. Fields must come in full groups of 14, or buf[i++] throws.
        while(i < (buf.Length - 1)) {
            Event setobj = new Event();

            setobj.index = Utility.intParse(buf[i++]);
            setobj.mission = Utility.intParse(buf[i++]);
            setobj.info = buf[i++];
            setobj.depth = Utility.intParse(buf[i++]);
            setobj.category_id[0] = Utility.intParse(buf[i++]);
            setobj.category_id[1] = Utility.intParse(buf[i++]);
            setobj.category_id[2] = Utility.intParse(buf[i++]);
            setobj.category_id[3] = Utility.intParse(buf[i++]);
            setobj.category_id[4] = Utility.intParse(buf[i++]);

            setobj.map_name[0] = buf[i++];
            setobj.map_name[1] = buf[i++];
            setobj.map_name[2] = buf[i++];
            setobj.map_name[3] = buf[i++];
            setobj.map_name[4] = buf[i++];


            event_list_.Add(setobj);

        }
    }

    private void SetCategory(string name, string text)
    {

        Category setobj = new Category();
        // Keyed by the asset name; GetCategoryData compares it with names like category_0007.txt,
        // so only files named that way can be found.
        setobj.category_id = name;

        string[] buf= text.Split(',');

        // Same layout as SetEvent: an 8-field header, then 8 fields per row.
        int i = 8;
        while (i < (buf.Length - 1))
        {
            CategoryParam catobj = new CategoryParam();

            catobj.index = Utility.intParse(buf[i++]);
            catobj.path = buf[i++];
            catobj.name = buf[i++];
            catobj.type = Utility.intParse(buf[i++]);
            catobj.depth = Utility.intParse(buf[i++]);
            catobj.party = Utility.intParse(buf[i++]);
            catobj.personal = Utility.intParse(buf[i++]);
            catobj.chara_id = Utility.intParse(buf[i++]);
            setobj.param_list.Add(catobj);

        }

        // Appended, never replaced, so loading the same file twice leaves two entries and lookups
        // use the first.
        category_list_.Add(setobj);

    }

    public void AssetsDataEvent(AssetsDataLoad.AssetsData in_data)
    {
        SetEvent(in_data.text);
    }

    public void AssetsDataCategory(AssetsDataLoad.AssetsData in_data)
    {
        SetCategory(in_data.name, in_data.text);
    }

    IEnumerator loadEventCoroutine (string in_file_path, string in_file_name ) {

        is_load_ = false;

         AssetsDataLoad.AssetsData data = 
        new AssetsDataLoad.AssetsData
        {
            path = in_file_path,
            name = in_file_name + ".txt",
            is_platform = false,
            callback = AssetsDataEvent
        };

        StartCoroutine (game_system_.assets_data_load.loadText (data));
        // Polls is_end once per frame before raising is_load.
        while(true) {
            if (data.is_end) {
                break;
            }

            yield return null;

        }

        this.is_load_ = true;

        yield return null;

    }

    IEnumerator loadCategoryCoroutine(string in_file_path, string in_file_name) {

        is_load_ = false;

         // The .txt added to the name here is part of the key that GetCategoryData matches.
         AssetsDataLoad.AssetsData data = 
        new AssetsDataLoad.AssetsData
        {
            path = in_file_path,
            name = in_file_name + ".txt",
            is_platform = false,
            callback = AssetsDataCategory
        };

        StartCoroutine (game_system_.assets_data_load.loadText (data));
        while(true) {
            if (data.is_end) {
                break;
            }

            yield return null;

        }

        this.is_load_ = true;

        yield return null;

    }

    public void loadEvent(string in_file_path,  string in_file_name) {
        StartCoroutine(loadEventCoroutine(in_file_path, in_file_name));
    }

    public void loadCategory(string in_file_path, string in_file_name)
    {
        StartCoroutine(loadCategoryCoroutine(in_file_path, in_file_name));
    }

    public Event GetEventData(int in_mission_id)
    {
        foreach (Event evobj in event_list_)
        {
            if (evobj.mission == in_mission_id)
            {
                // The first match wins; null when no event has this mission.
                return evobj;
            }

        }

        return null;
    }

    public CategoryParam GetCategoryData(int in_category_id, int in_type, int in_depth, int in_party, int in_personal, int in_charaid) {
        // Builds the key with four-digit padding, e.g. 7 gives category_0007.txt.
        string id = string.Format("category_{0:D04}.txt", in_category_id);


        foreach (Category cate in category_list_)
        {
            if (cate.category_id == id)
            {
                foreach(CategoryParam param in cate.param_list)
                {
                    bool hit = true;

                    // type and party must equal the arguments, while depth, personal and chara_id
                    // match anything when 0. E.g. a row with type 1, depth 0, party 2, personal 0
                    // and chara_id 0 matches any call with type 1 and party 2.
                    if(param.type != in_type)
                    {
                        hit = false;
                    }

                    if(param.depth != 0 && param.depth != in_depth)
                    {
                        hit = false;
                    }

                    if(param.party != in_party)
                    {
                        hit = false;
                    }

                    if(param.personal != 0 && param.personal != in_personal)
                    {
                        hit = false;
                    }

                    if(param.chara_id != 0 && param.chara_id != in_charaid)
                    {
                        hit = false;
                    }

                    if(hit)
                    {
                        return param;
                    }
                }
            }

        }

        // Null when the category is not loaded or none of its rows fit.
        return null;
    }
}
