-- The state of the character view at its start (Menu_ViewCharacter's start_state_ "viewcharacter/top"): the
-- methods that MenuStateController stores and calls. The back key sends it "BackButton" (CharacterViewMain.Start,
-- MenuMainBase.InitializeBackKey), and the state leaves for the scene on the scene stack (the state library's
-- BackScene).
local state_machine = require("MenuStateMachine.cs")
local state = {}

function state.Init()
	print("View character state: Init")
end

function state.OnEnter()
	print("View character state: OnEnter")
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
