-- Combat parameters (LevelInfoManager.GetCombatGloableParam reads these globals as integers).
-- Where the client has a fallback for a parameter, the value here is that fallback.

-- kill notices and their counting
INDIRECT_KILL_INTERVAL_TIME = 5
KILL_SPREE_NUM = 3
DOMINATING_NUM = 4
WICKED_SICK_NUM = 5
GOD_LIKE_NUM = 6
HOLY_SHIT_NUM = 7

-- revive time growth: seconds added per minute, every LOOPTIME s, from STARTTIME s
DEADADDTIEN_PERMIN_TIME = 2
DEADADDTIEN_LOOPTIME_TIME = 60
DEADADDTIEN_STARTTIME_TIME = 300
REPAWNTIMEPER = 100

-- summoner skills (s)
FLASH_CD = 300
FLASH5V5_CD = 120
FLASH5V5DLD_CD = 120
FLASH5V5RELAX_CD = 120
TRANSMISSION_CD = 180
TRANSMISSIONDLD_CD = 180
TRANSMISSIONRELAX_CD = 180

-- exposure when attacking (ms, percent)
EXPOSETIME = 3000
EXPOSERATE = 50

-- speeds (per thousand)
MVOESPEEDLIMIT = 1000
ADDATTACKSPEED = 0
ADDBASEATTACKSPEED = 0

-- particle counts by quality level
FIRSTLEVELPARTICLE = 20
SECONDLEVELPARTICLE = 30
THIRDLEVELPARTICLE = 30
FOURTHLEVELPARTICLE = 30

-- target choice: health weight (percent), base distance, tower health rate (percent)
SELECTPURVIEW = 50
SELECTBASEDIS = 7
SELECTTOWERHPRATE = 30
BACKWARD_ANGLE = 75
MOVE_ATTACK_ANGLE = 90

-- shop reach from the base (thousandths of a unit)
SHOP_DISTANCE = 500000
SHOP_DISTANCE3V3 = 500000
SHOP_DISTANCE5V5 = 500000
PROSHOP_DISTANCE3V3 = 500000
PROSHOP_DISTANCE5V5 = 500000
DLDSHOP_DISTANCE5V5 = 500000
RELAXSHOP_DISTANCE5V5 = 500000

-- hits, sounds and voices (ms unless noted)
HIT_SHOW_TIME = 2000
HERO_ATTACK_SOUND_MAX_TIMES = 1
HERO_ATTACK_SOUND_RESET_TIME = 120
STANDVOICE_TIME = 5000
MOVEVOICE_TIME = 5000
ANIMLOOP_TIME = 5000
BATTLE_FIGHT_TIME = 3
EFFECT_SHOW_DIS = 3
BEAR_CONTROLLER_DIS = 10
AUTOLEARNSKILL_TIME = 5000

-- position sync (ms, degrees)
POSITION_SYN_TIME = 100
POSITION_SYN_ANGLE = 15

-- server-side visibility and data checks (0 off, 1 on)
SERVER_INVISIBLE = 0
SERVER_ROLEVISIBLE = 0
SERVER_LEVELVISIBLE = 0
CLIENT_DATASAFE = 0
AUTOSTART_SONITEM = 0

-- PVE rules: gold bonus (percent), gold stage, victory by hero kills or soldier kills
ADD_MONEY_PERCENT = 100
GOLD_STAGE = 15
VICTORY_KILLHERONUM = 6
VICTORY_KILLSOLIDERNUM = 50

-- Whether a map mode turns on a battle option (1 on): 1 auto-aimed direction skills, 2 normal attack
-- trigger change, 3 double flash, 4 speed change, 5 new skill operation, 6 transform. None is on.
function GetStateByMapModel(mapmodel, paramtype)
    return 0
end
