-- The state of the party at its start (Menu_Party's start_state_ "party/top"): the methods that
-- MenuStateController stores and calls. The screen runs on its own PartyStateCtrl, and sends this state nothing.
local state = {}

function state.Init()
	print("Party state: Init")
end

function state.OnEnter()
	print("Party state: OnEnter")
end

function state.Wait()
end

function state.OnExit()
end

function state.NextCallback(argument)
end

function state.CancelCallback(argument)
end

return state
