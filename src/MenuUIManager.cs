/*
 * Exposes menu UI operations to Lua scripts and forwards each one to the managers held by the
 * serialized main_ object (prefab, resource, animation and state managers). Start caches the
 * game's button system and registers OpenLib with main_'s Lua controller under LIB_NAME; Lua
 * scripts can reach these functions after that. Each Lua-facing method reads its arguments by
 * stack position with L_Check* calls and returns 1. Created elements are bound to a state
 * controller by name, and parent links made through SetParent are recorded so DeletePrefab can
 * delete children recursively once each element's animation has ended. Popups store their target
 * state controller in popup_state_, so the button callbacks can send "OK", "Back" or "Close" to
 * it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniLua;

public class MenuUIManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start from GameSystem's button system. SetButtonState and SetBackKeyEnabled
    /// dereference it, so Start must have run before Lua calls them.
    /// </summary>
    ButtonSystem button_system_;
    /// <summary>
    /// Holds the state controller chosen by the latest CreatePopup. All three button callbacks read
    /// it when they fire, so each new popup replaces the target for any popup still open.
    /// </summary>
    MenuStateController popup_state_;
    readonly string LIB_NAME = "MenuPrefabManager.cs";
    /// <summary>
    /// Maps each child element name to its parent element name. A repeated SetParent for the same
    /// child replaces the entry, and Delete searches the values to find an element's children.
    /// </summary>
    Dictionary<string, string> hierarchy_relations_ = new Dictionary<string, string>();
    /// <summary>
    /// Holds deletion coroutines that are still waiting for an animation, keyed by element name.
    /// WaitAnimation removes its own entry when the wait ends, and Delete stops and removes a
    /// child's entry before it deletes that child directly.
    /// </summary>
    Dictionary<string, Coroutine> stay_of_delete_ = new Dictionary<string, Coroutine>();
    [SerializeField]
    private MenuMainBase main_;

    /// <summary>
    /// Called by WaitAnimation with the element name once that element's animation has ended.
    /// </summary>
    delegate void AnimEndCallback(string prefab_name);

    /// <summary>
    /// Builds the Lua function table. L_NewLib creates the table and leaves it on the Lua stack,
    /// which is why the method returns 1.
    /// </summary>
    public int OpenLib(ILuaState lua)
    {
        var func = new NameFuncPair[] {
            new NameFuncPair("LoadAssetBundle", LoadAssetBundle),
            new NameFuncPair("CreatePrefab", CreatePrefab),
            new NameFuncPair("CreateAsset", CreateAsset),
            new NameFuncPair("CreateFont", CreateFont),
            new NameFuncPair("DeletePrefab", DeletePrefab),
            new NameFuncPair("SetMoveAnimation", SetMoveAnimation),
            new NameFuncPair("SetAlphaAnimation", SetAlphaAnimation),
            new NameFuncPair("SetScaleAnimation", SetScaleAnimation),
            new NameFuncPair("SetButtonState", SetButtonState),
            new NameFuncPair("SetBackKeyEnabled", SetBackKeyEnabled),
            new NameFuncPair("SetAlphaAnimationLabel", SetAlphaAnimationLabel),
            new NameFuncPair("SetParent", SetParent),
            new NameFuncPair("SetFont", SetFont),
            new NameFuncPair("SetFontSize", SetFontSize),
            new NameFuncPair("SetFontText", SetFontText),
            new NameFuncPair("SetPosition", SetPosition),
            new NameFuncPair("SetScale", SetScale),
            new NameFuncPair("SetAnimationSpeed", SetAnimationSpeed),
            new NameFuncPair("AnimationPlay", AnimationPlay),
            new NameFuncPair("AnimationReverse", AnimationReverse),
            new NameFuncPair("CreateSprite", CreateSprite),
            new NameFuncPair("ResizeSprite", ResizeSprite),
            new NameFuncPair("CreateButton", CreateButton),
            new NameFuncPair("CreatePopup", CreatePopup),
            new NameFuncPair("SetPopupButtonText", SetPopupButtonText),
            new NameFuncPair("SetPopupBackButtonText", SetPopupBackButtonText),
            new NameFuncPair("SetPopupWindowSize", SetPopupWindowSize),
            new NameFuncPair("SetFontColor", SetFontColor),
            new NameFuncPair("SetNameBoard", SetNameBoard),
            new NameFuncPair("SendMessage", SendMessage),
            new NameFuncPair("SetShop", SetShop),
            new NameFuncPair("SetBackKeyActive", SetBackKeyActive),
            new NameFuncPair("SetNameBoardGuidanceId", SetNameBoardGuidanceId),
            new NameFuncPair("GetMissionType", GetMissionType)
        };

        lua.L_NewLib(func);
        return 1;
    }

    /// <summary>
    /// Lua args: bundle name, load path, message. When the resource manager invokes the callback,
    /// the message is passed to the main state controller's NextCallback.
    /// </summary>
    public int LoadAssetBundle(ILuaState lua)
    {
        string asset_bundle_name = lua.L_CheckString(1);
        string load_path = lua.L_CheckString(2);
        string back_message = lua.L_CheckString(3);
        // main_.state_manager_ is read when the callback runs, not when the lambda is created.
        System.Action call_back = () => main_.state_manager_.main_state_controller.NextCallback(back_message);

        main_.resource_manager_.LoadAssetBundle(
            asset_bundle_name,
            load_path,
            call_back
        );
        return 1;
    }

    /// <summary>
    /// Lua args: path, name, anchor, state. The element is created first, then bound by name to the
    /// state controller that SetStateController selects. An empty state string selects the main
    /// controller.
    /// </summary>
    public int CreatePrefab(ILuaState lua)
    {
        string path = lua.L_CheckString(1);
        string name = lua.L_CheckString(2);
        int anchor = lua.L_CheckInteger(3);
        string state = lua.L_CheckString(4);

        CreatePrefab(
            path,
            name,
            anchor
        );

        SetStateController(
            name,
            state
        );

        return 1;
    }

    public void CreatePrefab(string path, string name, int anchor)
    {
        main_.prefab_manager_.CreatePrefab(
            path,
            name,
            anchor
        );
    }

    /// <summary>
    /// Lua args: path, bundle, asset name, anchor, state. The GameObject must already be loaded in
    /// the named bundle. If it is not found, nothing is created, no state is bound and no error is
    /// raised.
    /// </summary>
    public int CreateAsset(ILuaState lua)
    {
        string path = lua.L_CheckString(1);
        string asset_bundle = lua.L_CheckString(2);
        string asset_name = lua.L_CheckString(3);
        int anchor = lua.L_CheckInteger(4);
        string state = lua.L_CheckString(5);

        GameObject loaded_asset = main_.resource_manager_.GetAssetData<GameObject>(asset_bundle, asset_name);
        if (loaded_asset != null)
        {
            main_.prefab_manager_.CreateAsset(loaded_asset, path, anchor);

            // The element is named after path, as the prefab manager's CreateAsset names it.
            SetStateController(
                path,
                state
            );
        }
        return 1;
    }

    public int SetPosition(ILuaState lua)
    {
        string name = lua.L_CheckString(1);
        int x = lua.L_CheckInteger(2);
        int y = lua.L_CheckInteger(3);
        int z = lua.L_CheckInteger(4);

        main_.prefab_manager_.SetPosition(
            name,
            x,
            y,
            z
        );
        return 1;
    }

    public int SetScale(ILuaState lua)
    {
        string name = lua.L_CheckString(1);
        int width = lua.L_CheckInteger(2);
        int height = lua.L_CheckInteger(3);
        int depth = lua.L_CheckInteger(4);

        main_.prefab_manager_.SetScale(
            name,
            width,
            height,
            depth
        );
        return 1;
    }

    /// <summary>
    /// Lua args: child name, parent name.
    /// </summary>
    public int SetParent(ILuaState lua)
    {
        string child_name = lua.L_CheckString(1);
        string parent_name = lua.L_CheckString(2);

        SetParent(child_name, parent_name);
        return 1;
    }

    /// <summary>
    /// The relation is recorded before the prefab manager reparents the child. This lets Delete
    /// find the child later even though it only looks in hierarchy_relations_.
    /// </summary>
    public void SetParent(string child_name, string parent_name)
    {
        if (hierarchy_relations_.ContainsKey(child_name))
        {
            hierarchy_relations_[child_name] = parent_name;
        }
        else
        {
            hierarchy_relations_.Add(child_name, parent_name);
        }

        main_.prefab_manager_.SetParent(
            child_name,
            parent_name
        );
    }

    /// <summary>
    /// Lua args: name, x, y, mode. GetPrefab's result is used without a null check, so the element
    /// must already exist. The numbers are passed to the animation manager unchanged.
    /// </summary>
    public int SetMoveAnimation(ILuaState lua)
    {
        string prefab_name = lua.L_CheckString(1);
        float x = (float)lua.L_CheckNumber(2);
        float y = (float)lua.L_CheckNumber(3);
        int mode = lua.L_CheckInteger(4);

        GameObject prefab = main_.prefab_manager_.GetPrefab(prefab_name).gameObject;
        main_.animation_manager_.CreateAnimation<MenuMoveAnimation>(
            prefab,
            x,
            y,
            mode
        );
        return 1;
    }

    /// <summary>
    /// Same argument layout and existence requirement as SetMoveAnimation, but creates a
    /// MenuScaleAnimation.
    /// </summary>
    public int SetScaleAnimation(ILuaState lua)
    {
        string prefab_name = lua.L_CheckString(1);
        float x = (float)lua.L_CheckNumber(2);
        float y = (float)lua.L_CheckNumber(3);
        int mode = lua.L_CheckInteger(4);

        GameObject prefab = main_.prefab_manager_.GetPrefab(prefab_name).gameObject;
        main_.animation_manager_.CreateAnimation<MenuScaleAnimation>(
            prefab,
            x,
            y,
            mode
        );
        return 1;
    }

    /// <summary>
    /// Lua args: name, from, to, mode. Builds a MenuAlphaAnimation on an element that must already
    /// exist.
    /// </summary>
    public int SetAlphaAnimation(ILuaState lua)
    {
        string prefab_name = lua.L_CheckString(1);
        float from = (float)lua.L_CheckNumber(2);
        float to = (float)lua.L_CheckNumber(3);
        int mode = lua.L_CheckInteger(4);

        GameObject prefab = main_.prefab_manager_.GetPrefab(prefab_name).gameObject;
        main_.animation_manager_.CreateAnimation<MenuAlphaAnimation>(
            prefab,
            from,
            to,
            mode
        );
        return 1;
    }

    /// <summary>
    /// Same as SetAlphaAnimation but creates a MenuAlphaAnimationLabel.
    /// </summary>
    public int SetAlphaAnimationLabel(ILuaState lua)
    {
        string prefab_name = lua.L_CheckString(1);
        float from = (float)lua.L_CheckNumber(2);
        float to = (float)lua.L_CheckNumber(3);
        int mode = lua.L_CheckInteger(4);

        GameObject prefab = main_.prefab_manager_.GetPrefab(prefab_name).gameObject;
        main_.animation_manager_.CreateAnimation<MenuAlphaAnimationLabel>(
            prefab,
            from,
            to,
            mode
        );
        return 1;
    }

    /// <summary>
    /// Lua args: name and speed, both passed straight to the animation manager.
    /// </summary>
    public int SetAnimationSpeed(ILuaState lua)
    {
        string name = lua.L_CheckString(1);
        float speed = (float)lua.L_CheckNumber(2);

        main_.animation_manager_.SetSpeed(name, speed);
        return 1;
    }

    /// <summary>
    /// Lua args: name and wait. The wait is stored before Play is called, so the value is already
    /// set when playback starts.
    /// </summary>
    public int AnimationPlay(ILuaState lua)
    {
        string name = lua.L_CheckString(1);
        float wait = (float)lua.L_CheckNumber(2);

        main_.animation_manager_.SetWait(name, wait);
        main_.animation_manager_.Play(name);
        return 1;
    }

    /// <summary>
    /// Same order as AnimationPlay: the wait is stored first, then playback is reversed.
    /// </summary>
    public int AnimationReverse(ILuaState lua)
    {
        string name = lua.L_CheckString(1);
        float wait = (float)lua.L_CheckNumber(2);

        main_.animation_manager_.SetWait(name, wait);
        main_.animation_manager_.Reverse(name);
        return 1;
    }

    /// <summary>
    /// Lua args: name, anchor, text, depth, state. The label is built first and then bound to its
    /// state controller.
    /// </summary>
    public int CreateFont(ILuaState lua)
    {
        string name = lua.L_CheckString(1);
        int anchor = lua.L_CheckInteger(2);
        string text = lua.L_CheckString(3);
        int depth = lua.L_CheckInteger(4);
        string state = lua.L_CheckString(5);

        CreateFont(name, anchor, text, depth);
        SetStateController(name, state);
        return 1;
    }

    /// <summary>
    /// Instantiates the shared font prefab under the given name. SetFontText and SetFontDepth look
    /// the element up by that name, so they must follow CreatePrefab.
    /// </summary>
    public void CreateFont(string name, int anchor, string text, int depth)
    {
        string path = "Prefabs/Menu/Common/MenuFontPrefab";

        main_.prefab_manager_.CreatePrefab(
            path,
            name,
            anchor);
        main_.prefab_manager_.SetFontText(name, text);
        main_.prefab_manager_.SetFontDepth(name, depth);
    }

    public int SetFont(ILuaState lua)
    {
        string name = lua.L_CheckString(1);
        int type = lua.L_CheckInteger(2);
        string font = lua.L_CheckString(3);
        int font_size = lua.L_CheckInteger(4);
        int font_style = lua.L_CheckInteger(5);

        main_.prefab_manager_.SetFont(
            name,
            type,
            font,
            font_size,
            font_style
        );
        return 1;
    }

    public int SetFontText(ILuaState lua)
    {
        string name = lua.L_CheckString(1);
        string text = lua.L_CheckString(2);

        main_.prefab_manager_.SetFontText(name, text);
        return 1;
    }

    /// <summary>
    /// Lua args: name, r, g, b. The three components are passed on as floats.
    /// </summary>
    public int SetFontColor(ILuaState lua)
    {
        string name = lua.L_CheckString(1);
        float r = (float)lua.L_CheckNumber(2);
        float g = (float)lua.L_CheckNumber(3);
        float b = (float)lua.L_CheckNumber(4);

        main_.prefab_manager_.SetFontColor(name, r, g, b);
        return 1;
    }

    public int SetFontSize(ILuaState lua)
    {
        string name = lua.L_CheckString(1);
        int font_size = lua.L_CheckInteger(2);
        main_.prefab_manager_.SetFontSize(name, font_size);
        return 1;
    }

    public int SetNameBoard(ILuaState lua)
    {
        string name = lua.L_CheckString(1);
        string text = lua.L_CheckString(2);
        int type = lua.L_CheckInteger(3);

        main_.prefab_manager_.SetNameBoard(name, text, type);
        return 1;
    }

    /// <summary>
    /// The arguments are read by CreateSpritePrefab. If the atlas cannot be found, nothing is
    /// created.
    /// </summary>
    public int CreateSprite(ILuaState lua)
    {
        CreateSpritePrefab(lua, "Prefabs/Menu/Common/MenuSpritePrefab");
        return 1;
    }

    /// <summary>
    /// Lua args: name, optional width, optional height, optional type name. A missing element or
    /// missing UIBasicSprite returns early. A nil or absent argument leaves that property
    /// unchanged, and a type string that does not parse is ignored. Example: ("icon", nil, 64) sets
    /// only the height to 64.
    /// </summary>
    public int ResizeSprite(ILuaState lua)
    {
        var sprite_prefab = main_.prefab_manager_.GetPrefab(lua.L_CheckString(1));
        if (sprite_prefab == null)
        {
            return 1;
        }

        var sprite = sprite_prefab.GetComponent<UIBasicSprite>();
        if (sprite == null)
        {
            return 1;
        }

        UIBasicSprite.Type type;
        if (!lua.IsNoneOrNil(4) &&
            Utility.EnumTryParse(lua.L_CheckString(4), out type))
            sprite.type = type;
        if (!lua.IsNoneOrNil(2))
            sprite.width = lua.L_CheckInteger(2);
        if (!lua.IsNoneOrNil(3))
            sprite.height = lua.L_CheckInteger(3);

        return 1;
    }

    /// <summary>
    /// Builds a sprite from the button prefab, then sizes its BoxCollider to the sprite's
    /// dimensions after MakePixelPerfect. For example, a 120×40 sprite gets a 120×40×1 collider.
    /// The prefab must carry a BoxCollider.
    /// </summary>
    public int CreateButton(ILuaState lua)
    {
        Debug.LogWarning("LUA: CreateButton function is obsolete.");
        var sprite = CreateSpritePrefab(lua, "Prefabs/Menu/Common/MenuButtonPrefab");
        if (sprite == null) { return 1; };

        var collider = sprite.gameObject.GetComponent<BoxCollider>();
        collider.size = new Vector3(sprite.width, sprite.height, 1);

        return 1;
    }

    /// <summary>
    /// Lua args 1–7: name, bundle, atlas, sprite, depth, anchor, state. The atlas name "COMMON"
    /// finds the atlas by sprite name and ignores the bundle. Any other name loads that atlas from
    /// the bundle. A null atlas logs an error and returns null before any prefab is created.
    /// </summary>
    UISprite CreateSpritePrefab(ILuaState lua, string prefab_path)
    {
        string name = lua.L_CheckString(1);
        string bundle = lua.L_CheckString(2);
        string atlas = lua.L_CheckString(3);
        string sprite = lua.L_CheckString(4);
        int depth = lua.L_CheckInteger(5);
        int anchor = lua.L_CheckInteger(6);
        string state = lua.L_CheckString(7);

        UIAtlas result_atlas;
        if (atlas == "COMMON")
        {
            result_atlas = main_.resource_manager_.GetAtlasOfSprite(sprite);
        }
        else
        {
            result_atlas = main_.resource_manager_.GetAssetData<UIAtlas>(bundle, atlas);
        }
        
        if (result_atlas == null)
        {
            Debug.LogError("Getting atlas was failed.");
            return null;
        }

        //prefab 作成
        main_.prefab_manager_.CreatePrefab(
            prefab_path,
            name,
            anchor
        );
        {
            //仮
            SetStateController(name, state);
        }

        //Spriteの作成
        var prefab = main_.prefab_manager_.GetPrefab(name).GetComponent<UISprite>();
        //画像セット
        prefab.atlas = result_atlas;
        // The atlas, sprite name, depth and Simple type are set before MakePixelPerfect, which
        // then resizes the sprite to the native size of the selected sprite.
        prefab.spriteName = sprite;
        //デプス値を決める
        prefab.depth = depth;
        //画像のタイプ
        prefab.type = UIBasicSprite.Type.Simple;
        //元解像度
        prefab.MakePixelPerfect();

        return prefab;
    }

    /// <summary>
    /// Lua args: name, mode, heading text key, message text key, state.
    /// </summary>
    public int CreatePopup(ILuaState lua)
    {
        string name = lua.L_CheckString(1);
        string popup_mode = lua.L_CheckString(2);
        string heading_text = lua.L_CheckString(3);
        string message_text = lua.L_CheckString(4);
        string state = lua.L_CheckString(5);

        CreatePopup(name, popup_mode, heading_text, message_text, state);

        return 1;
    }

    /// <summary>
    /// Mode strings map "Select", "Close" and "NoButton" to their PopupModes; any other string,
    /// including an empty one, gives Normal. The name argument is not read.
    /// </summary>
    public void CreatePopup(string name, string popup_mode, string heading_text, string message_text, string state)
    {
        PopupSystem popup = GameSystem.instance.popup_system;

        var param = new PopupParam();
        switch (popup_mode)
        {
            case "Select":
                param.popup_mode_ = PopupMode.Select;
                break;
            case "Close":
                param.popup_mode_ = PopupMode.CloseButton;
                break;
            case "NoButton":
                param.popup_mode_ = PopupMode.NoButton;
                break;
            default:
                param.popup_mode_ = PopupMode.Normal;
                break;
        }

        //state
        if (state == string.Empty)
        {
            // An empty state string targets the main state controller, as in SetStateController.
            popup_state_ = main_.state_manager_.main_state_controller;
        }
        else
        {
            // The result of GetStateController is used without a null check, so the named state
            // must exist.
            popup_state_ = main_.state_manager_.GetStateController(state).state_controller_;
        }

        //define the call backs of buttons
        param.ok_call_back_ = () => popup.Close(OKButtonCallBack);
        param.no_call_back_ = () => popup.Close(BackButtonCallBack);
        param.close_call_back_ = () => popup.Close(CloseButtonCallBack);

        //other params
        param.header_text_key_ = heading_text;
        param.popup_text_key_ = message_text;

        // OpenWindow is called after param_ is assigned, so the window opens with these settings.
        popup.param_ = param;
        popup.OpenWindow();
    }

    /// <summary>
    /// The three handlers do nothing when popup_state_ is null. Otherwise each sends its own fixed
    /// string to NextCallback.
    /// </summary>
    void OKButtonCallBack()
    {
        if (popup_state_ != null)
        {
            popup_state_.NextCallback("OK");
        }
    }

    void BackButtonCallBack()
    {
        if (popup_state_ != null)
        {
            popup_state_.NextCallback("Back");
        }
    }

    void CloseButtonCallBack()
    {
        if (popup_state_ != null)
        {
            popup_state_.NextCallback("Close");
        }
    }

    /// <summary>
    /// Reopens the popup system's window with whatever param_ it currently holds.
    /// </summary>
    public int OpenPopup(ILuaState lua)
    {
        GameSystem.instance.popup_system.OpenWindow();
        return 1;
    }

    public int SetPopupButtonText(ILuaState lua)
    {
        return 1;
    }

    public int SetPopupBackButtonText(ILuaState lua)
    {
        return 1;
    }

    public int SetPopupWindowSize(ILuaState lua)
    {
        return 1;
    }

    /// <summary>
    /// StartCoroutine runs WaitAnimation up to its first yield. If the animation has already ended,
    /// Delete runs at once and Current stays null, so nothing is stored. Otherwise Current holds
    /// the yielded false and the coroutine is stored. Deleting the same name again while it is
    /// still waiting makes Dictionary.Add throw.
    /// </summary>
    public int DeletePrefab(ILuaState lua)
    {
        string prefab_name = lua.L_CheckString(1);

        IEnumerator stay_of_delete = WaitAnimation(prefab_name, Delete);
        Coroutine stay_of_delete_coroutine = StartCoroutine(stay_of_delete);

        if (stay_of_delete.Current != null)
        {
            stay_of_delete_.Add(prefab_name, stay_of_delete_coroutine);
        }

        return 1;
    }

    /// <summary>
    /// Deletes children depth-first before the element itself. Each child's pending delayed delete
    /// is stopped and replaced by an immediate recursive Delete.
    /// </summary>
    void Delete(string prefab_name)
    {
        // The children are copied with ToList because the recursive calls remove entries from
        // hierarchy_relations_ while this loop runs.
        var child_list = hierarchy_relations_.Where(relation => relation.Value == prefab_name).Select(relation => relation.Key).ToList();
        foreach (string child_name in child_list)
        {
            GameObject child = main_.prefab_manager_.GetPrefab(child_name);

            // A child that no longer exists is skipped, and its relation entry is left in place.
            if (child == null)
            {
                Debug.LogWarning(string.Format("Try to delete {0} gameObject. but already deleted.", child_name));
                continue;
            }

            if (stay_of_delete_.ContainsKey(child_name))
            {
                string message = "While child object {0} was animating before being deleted, its parent {1} had been deleted.";
                Debug.LogWarning(string.Format(message, child_name, prefab_name));

                StopCoroutine(stay_of_delete_[child_name]);
                stay_of_delete_.Remove(child_name);
            }

            Delete(child_name);
        }

        // If the element is itself a child, its relation entry is dropped and it is moved under
        // the Centor anchor before deletion.
        if (hierarchy_relations_.ContainsKey(prefab_name))
        {
            hierarchy_relations_.Remove(prefab_name);

            Transform centor = main_.prefab_manager_.GetAnchor(Anchor.Centor);
            main_.prefab_manager_.GetPrefab(prefab_name).transform.parent = centor;
        }

        // The animation is removed first, then the prefab is deleted.
        main_.animation_manager_.RemoveAnimation(prefab_name);
        main_.prefab_manager_.DeletePrefab(prefab_name);
    }

    /// <summary>
    /// Checks once per frame whether the element's animation has ended. The stay_of_delete_ entry
    /// is removed before the callback, so the callback does not see a pending entry for this
    /// element.
    /// </summary>
    IEnumerator WaitAnimation(string prefab_name, AnimEndCallback call_back)
    {
        while (!main_.animation_manager_.IsEndAnimation(prefab_name))
        {
            yield return false;
        }

        stay_of_delete_.Remove(prefab_name);

        if (call_back != null)
        {
            call_back(prefab_name);
        }
    }

    /// <summary>
    /// An empty state string selects the main state controller. Any other string looks up a named
    /// controller, which must exist because there is no null check. The result is then attached to
    /// the element by name.
    /// </summary>
    public void SetStateController(string name, string state)
    {
        MenuStateController in_state = null;

        if (state == string.Empty)
        {
            in_state = main_.state_manager_.main_state_controller;
        }
        else
        {
            in_state = main_.state_manager_.GetStateController(state).state_controller_;
        }

        main_.prefab_manager_.SetStateController(
            name,
            in_state
        );
    }

    /// <summary>
    /// The integer is cast straight to ButtonState with no range check.
    /// </summary>
    public int SetButtonState(ILuaState lua)
    {
        int state = lua.L_CheckInteger(1);
        ButtonState button_state = (ButtonState)state;

        button_system_.state = button_state;

        return 1;
    }

    /// <summary>
    /// ToBoolean follows Lua truthiness: nil, false or a missing argument gives false (disabled),
    /// and any other value gives true. The value is written to enabled as is.
    /// </summary>
    public int SetBackKeyEnabled(ILuaState lua)
    {
        bool invert = lua.ToBoolean(1);

        button_system_.back_key.enabled = invert;

        return 1;
    }

    /// <summary>
    /// Lua args: element name and message string. A missing element or a missing
    /// ILuaMessageReciever component logs an error and returns without sending.
    /// </summary>
    public int SendMessage(ILuaState lua)
    {
        string prefab_name = lua.L_CheckString(1);
        string message = lua.L_CheckString(2);

        string error_message = string.Format("Sending message has failed. Target prefab \"{0}\" ", prefab_name);

        GameObject target_prefab = main_.prefab_manager_.GetPrefab(prefab_name);
        if (target_prefab == null)
        {
            Debug.LogError(error_message + "was not found");
            return 1;
        }

        ILuaMessageReciever reciever = target_prefab.GetComponent<ILuaMessageReciever>();
        if (reciever == null)
        {
            Debug.LogError(error_message + "has no Component implements ILuaReciever.");
            return 1;
        }

        reciever.OnRecieveLuaMessage(message);

        return 1;
    }

    /// <summary>
    /// Lua args: parent name and shop id. Ids 2–5 map to their shop kinds, and 1 or any other value
    /// gives GemToItem. For example, id 3 gives Arena. The parent element must exist and carry a
    /// ShopInitializer.
    /// </summary>
    public int SetShop(ILuaState lua)
    {
        string parent_name = lua.L_CheckString(1);
        int id = lua.L_CheckInteger(2);

        ManageShopIDs target_id = ManageShopIDs.GemToItem;
        switch (id)
        {
            case 3:
                target_id = ManageShopIDs.Arena;
                break;
            case 2:
                target_id = ManageShopIDs.Payment_Gem;
                break;
            case 5:
                target_id = ManageShopIDs.Payment_Package;
                break;
            case 4:
                target_id = ManageShopIDs.SpeedrunReminiscence;
                break;
            case 1:
            default:
                target_id = ManageShopIDs.GemToItem;
                break;
        }

        main_.prefab_manager_.GetPrefab(parent_name).GetComponent<ShopInitializer>().OpenShop(
            ShopKind.Lua,
            target_id.Value
        );
        Debug.Log(target_id.ToString());

        return 1;
    }

    /// <summary>
    /// Same effect as SetBackKeyEnabled, but it reads GameSystem's button system directly instead
    /// of the cached field, so it does not depend on Start having run.
    /// </summary>
    public int SetBackKeyActive(ILuaState lua)
    {
        bool is_invert = lua.ToBoolean(1);

        GameSystem.instance.button_system.back_key.enabled = is_invert;

        return 1;
    }

    public int SetNameBoardGuidanceId(ILuaState lua)
    {
        string target_name = lua.L_CheckString(1);
        int id = lua.L_CheckInteger(2);

        main_.prefab_manager_.SetNameBoardGuidanceId(
            target_name,
            id
        );

        return 1;
    }

    /// <summary>
    /// Pushes the mission type as an integer when the current scene's main object is a MissionMain.
    /// Otherwise nothing is pushed.
    /// </summary>
    public int GetMissionType(ILuaState lua)
    {
        var mission_main = MenuMainBase.current_scene_main as MissionMain;
        if (mission_main != null)
        {
            lua.PushInteger((int)mission_main.mission_type);
        }

        return 1;
    }

    // Use this for initialization
    void Start()
    {
        button_system_ = GameSystem.instance.button_system;

        // Without a serialized main_, the Lua library is never registered.
        if (main_ != null)
        {
            SetLib(main_.lua_controller_);
        }
    }

    /// <summary>
    /// Registers OpenLib under LIB_NAME, so the controller can open this library by that name.
    /// </summary>
    public void SetLib(LuaCallScriptController in_controller)
    {
        in_controller.AddLib(LIB_NAME, OpenLib);
    }
}
