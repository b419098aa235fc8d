-- The Home's state at its start (the Home scene's start_state_ "home/top"): the methods that MenuStateController
-- stores and calls. On entering, it makes the prefab that fetches the player's data (MenuGetUserDataAPI, in the
-- centre) on this state controller, which hands on its "Success" or "Failure" to NextCallback; then the one that
-- fetches the player's inventory (MenuGetAllInventoryAPI), which the login asked for. The Home's other prefabs that a
-- state makes come from asset bundles (engine content, not written).
local ui = require("MenuPrefabManager.cs")
local state = {}
local fetch = "user data"

function state.Init()
	print("Home state: Init")
end

function state.OnEnter()
	print("Home state: OnEnter")
	fetch = "user data"
	ui.CreatePrefab("Prefabs/Menu/Common/API/MenuGetUserDataAPI", "MenuGetUserDataAPI", 4, "")
end

function state.Wait()
end

function state.OnExit()
end

function state.NextCallback(argument)
	print("Home state: " .. fetch .. " " .. argument)
	if fetch == "user data" then
		fetch = "inventory"
		ui.CreatePrefab("Prefabs/Menu/Common/API/MenuGetAllInventoryAPI", "MenuGetAllInventoryAPI", 4, "")
	end
end

function state.CancelCallback(argument)
end

return state
