-- The state of the member list at its start (Menu_Member's start_state_ "member/top"): the methods that
-- MenuStateController stores and calls. The back key sends it "BackButton" (MemberMain.OnBackKey), and the state
-- leaves for the scene on the scene stack (the state library's BackScene).
local state_machine = require("MenuStateMachine.cs")
local state = {}

function state.Init()
	print("Member state: Init")
end

function state.OnEnter()
	print("Member state: OnEnter")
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
