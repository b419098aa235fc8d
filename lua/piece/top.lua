-- The state of the pieces at its start (Menu_Piece's start_state_ "piece/top"): the methods that
-- MenuStateController stores and calls. The back key sends it "BackButton" (PieceMain.Start,
-- MenuMainBase.InitializeBackKey), and the state leaves for the scene on the scene stack (the state library's
-- BackScene).
local state_machine = require("MenuStateMachine.cs")
local state = {}

function state.Init()
	print("Piece state: Init")
end

function state.OnEnter()
	print("Piece state: OnEnter")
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
