-- global game parameters (LevelInfoManager.GetGloableParam reads them by name; a name missing here reads as 0)
-- friends a player may have before the list must be expanded (the game server's limit)
FRIENDS_DEFAULT_MAXFRIENDSCOUNT = 50
-- seconds between two hero kills that still count as a multi-kill (the listeners' own default)
DOUBLE_KILL_INTERVAL_TIMS = 30
