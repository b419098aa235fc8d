-- The state of the arena at its start (Menu_Arena's start_state_ "arena/top"): the methods that
-- MenuStateController stores and calls. The back key sends it "BackButton" (ArenaMain.Start,
-- MenuMainBase.InitializeBackKey), and the state leaves for the scene on the scene stack (the state library's
-- BackScene).
local state_machine = require("MenuStateMachine.cs")
local state = {}

function state.Init()
	print("Arena state: Init")
end

function state.OnEnter()
	print("Arena state: OnEnter")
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
