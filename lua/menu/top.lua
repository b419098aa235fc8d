-- A menu's state at its start (every menu scene but the Home: start_state_ "menu/top"): the methods that
-- MenuStateController stores and calls. On entering, it makes the menu's name board (top left), home button and status
-- bars (top right) under the names that the screens' code finds them by, and turns the back key on (the menu UI library's
-- SetBackKeyEnabled). Where a screen's back key sends it "BackButton" (MenuMainBase's back key, MemberMain.OnBackKey
-- and the like), the state leaves for the scene on the scene stack (the state library's BackScene).
local state_machine = require("MenuStateMachine.cs")
local ui = require("MenuPrefabManager.cs")
local state = {}

function state.Init()
	print("Menu state: Init")
end

function state.OnEnter()
	print("Menu state: OnEnter")
	ui.CreatePrefab("Prefabs/Menu/Common/MenuNameBoard", "NameBoard", 0, "")
	ui.CreatePrefab("Prefabs/Menu/Common/MenuHomeButton", "HomeButton", 2, "")
	ui.CreatePrefab("Prefabs/Menu/Common/MenuStatusBar", "Stamina", 2, "")
	ui.CreatePrefab("Prefabs/Menu/Common/MenuStatusBar", "BattlePoint", 2, "")
	ui.CreatePrefab("Prefabs/Menu/Common/MenuStatusBar", "Jem", 2, "")
	ui.SetBackKeyEnabled(true)
end

function state.Wait()
end

function state.OnExit()
end

function state.NextCallback(argument)
	if argument == "BackButton" then
		state_machine.BackScene()
	end
end

function state.CancelCallback(argument)
end

return state
