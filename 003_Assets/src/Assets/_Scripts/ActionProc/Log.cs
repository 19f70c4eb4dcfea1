// Join: the actors' action procs and LevelActor name the namespace gartaVel.Engine.Log as Log (Log.LoggerLT).
global using Log = gartaVel.Engine.Log;
