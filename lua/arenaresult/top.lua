-- The state of the arena result at its start (ArenaResult's start_state_ "arenaresult/top"): the methods that
-- MenuStateController stores and calls. The screen runs on its own ArenaResultStateCtrl, and sends this state
-- nothing.
local state = {}

function state.Init()
	print("Arena result state: Init")
end

function state.OnEnter()
	print("Arena result state: OnEnter")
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
