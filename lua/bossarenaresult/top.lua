-- The state of the boss arena result at its start (BossArenaResult's start_state_ "bossarenaresult/top"): the
-- methods that MenuStateController stores and calls. The screen runs on its own BossArenaResultStateCtrl, and
-- sends this state nothing.
local state = {}

function state.Init()
	print("Boss arena result state: Init")
end

function state.OnEnter()
	print("Boss arena result state: OnEnter")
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
