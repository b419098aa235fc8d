-- The Home's state at its start (the Home scene's start_state_ "home/top"): the methods that MenuStateController
-- stores and calls. The Home's prefabs that a state makes come from asset bundles (engine content, not written).
local state = {}

function state.Init()
	print("Home state: Init")
end

function state.OnEnter()
	print("Home state: OnEnter")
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
