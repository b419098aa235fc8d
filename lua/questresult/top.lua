-- The state of the quest result at its start (QuestResult's start_state_ "questresult/top"): the methods that
-- MenuStateController stores and calls. The screen runs on its own QuestResultStateCtrl, and sends this state
-- nothing.
local state = {}

function state.Init()
	print("Quest result state: Init")
end

function state.OnEnter()
	print("Quest result state: OnEnter")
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
