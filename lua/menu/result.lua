-- The quest result's state at its start (the QuestResult scene's start_state_ "menu/result"): the methods that
-- MenuStateController stores and calls. The result shows no name board or status bars: its own prefabs are the
-- screen (QuestResultStateCtrl), and it leaves by the scene that its code names.
local state = {}

function state.Init()
	print("Menu state: Init")
end

function state.OnEnter()
	print("Menu state: OnEnter")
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
