// Bare `Utility.` in the scripts names Game.Utility (the static class in src/Game/Utility.cs).
global using Utility = Game.Utility;
