// Join: ActionProc* name TacticsActionProcessor.Return as Return.
global using Return = TacticsActionProcessor.Return;
