-- global game parameters (LevelInfoManager.GetGloableParam reads them by name; a name missing here reads as 0)
-- friends a player may have before the list must be expanded (the game server's limit)
FRIENDS_DEFAULT_MAXFRIENDSCOUNT = 50
-- seconds between two hero kills that still count as a multi-kill (the listeners' own default)
DOUBLE_KILL_INTERVAL_TIMS = 30
-- whether the award panel shows its gift-code tab (PackageAwardPanel tab 5; 1 shows it)
ACTIVATIONCODE = 1
-- the error that offers the top-up (ChargeSystem.QuickJumpChargeErrorID): the server's "not enough money" (Notice 1011)
JUMP_CHARGE = 1011
-- gem pages a player may hold (GemCheckPanel offers a new page below it)
MAX_INSCRIPTION_PAGE_NUM = 5
-- the first id of the Notice table that the battle notices load (NoticeDataManager)
NOTICE_START_ID = 0
-- honor from which a won battle against the computer gives none (BattleEndRewardPanel's "no honor" reason)
MAX_SCORE_PVE = 0
-- honor from which a won 1v1 gives none
MAX_SCORE_1V1 = 1000
-- honor from which a won 2v2 gives none
MAX_SCORE_2V2 = 2000
-- honor from which a won 3v3 gives none
MAX_SCORE_3V3 = 3000
-- honor from which a won normal battle gives none
MAX_SCORE_PRO = 5000
-- the first daily reminder's time (LoginProcessController; minutes after midnight)
PUSHMESSAGETIME1 = 720
-- the second daily reminder's time (minutes after midnight)
PUSHMESSAGETIME2 = 1200
-- the first reminder's UIString id (0 sends none: a desktop has no push service)
PUSHMESSAGEID1 = 0
-- the second reminder's UIString id (0 sends none)
PUSHMESSAGEID2 = 0
