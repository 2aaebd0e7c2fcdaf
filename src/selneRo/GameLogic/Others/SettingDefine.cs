namespace selneRo.GameLogic.Others
{
    /// <summary>
    /// Each value here is used unchanged as the PlayerPrefs key, so renaming a string orphans
    /// values players already stored. Some strings differ from their field names ("EffectQuality1",
    /// "BackHomeSwitch", "shareTime"), and those strings are what is stored. The fields are static
    /// but not readonly, so assigning one at runtime changes where that setting is read and
    /// written. Lookups compare string contents, so any string equal to one of these values selects
    /// the same setting.
    /// </summary>
    public class SettingDefine
    {
        /// <summary>
        /// 检查lua状态机开关
        /// </summary>
        public static string CHECKLUASTATE = "CHECKLUASTATE";

        /// <summary>
        /// 音乐开关
        /// </summary>
        public static string MusicVolume = "MusicVolume";

        /// <summary>
        /// 音效开关
        /// </summary>
        public static string SoundVolume = "SoundVolume";

        /// <summary>
        /// 效果质量图键
        /// </summary>
        public static string EffectQuality = "EffectQuality1";

        /// <summary>
        /// 场景质量键
        /// </summary>
        public static string SceneQuality = "SceneQuality";

        /// <summary>
        /// 模型质量键
        /// </summary>
        public static string ModelQuality = "ModelQuality";

        /// <summary>
        /// 震动开关
        /// </summary>
        public static string VibrancySwitch = "VibrancySwitch";

        /// <summary>
        /// 边走边打
        /// </summary>
        public static string HitAndRunSwitch = "HitAndRunSwitch";

        /// <summary>
        /// 选择铭文页
        /// </summary>
        public static string ChooseInscriptionPage = "ChooseInscriptionPage";        

        /// <summary>
        /// 上帝指引计数
        /// </summary>
        public static string GodGuideCount = "GodGuideCount";

        /// <summary>
        /// 开启上帝指引
        /// </summary>
        public static string IsGodGuide = "IsGodGuide";

        /// <summary>
        /// 自动学习技能按钮
        /// </summary>
        public static string AutoLearnSkill = "AutoLearnSkill";

        /// <summary>
        /// 自动学习技能次数
        /// </summary>
        public static string AutoLearnSkillTimes = "AutoLearnSkillTimes";

        /// <summary>
        /// 自动购买装备按钮
        /// </summary>
        public static string AutoBuyEquip = "AutoBuyEquip";

        /// <summary>
        /// 自动购买装备次数
        /// </summary>
        public static string AutoBuyEquipTimes = "AutoBuyEquipTimes";

        /// <summary>
        /// 网络加速开关
        /// </summary>
        public static string NetAcceleratorSwitch = "NetAcceleratorSwitch";

        /// <summary>
        /// 技能CANCEL EX
        /// </summary>
        public static string SkillCancelEx = "SkillCancelEx";

        /// <summary>
        /// 视角灵敏度选项
        /// </summary>
        public static string ViewSensValue = "ViewSensValue";

        /// <summary>
        /// 只有WIFI下才下载资源
        /// </summary>
        public static string OnlyWifiDownload = "OnlyWifiDownload";

        /// <summary>
        /// 静音模式的选项
        /// </summary>
        public static string MuteVoiceMode = "MuteVoiceMode";

        /// <summary>
        /// 接受组队的选项
        /// </summary>
        public static string ReceivePartner = "ReceivePartner";

        /// <summary>
        /// 语言选项
        /// </summary>
        public static string LanguageType = "LanguageType";

        /// <summary>
        /// 语音引擎录像选项
        /// </summary>
        public static string CanRecordVideo = "CanRecordVideo";

        /// <summary>
        /// 语音引擎自动录像选项
        /// </summary>
        public static string AutoRecordVideo = "AutoRecordVideo";

        /// <summary>
        /// 自动攻击选项
        /// </summary>
        public static string DirectionTouch = "DirectionTouch";


        /// <summary>
        /// 自动锁敌选项
        /// </summary>
        public static string AutoLockHero = "AutoLockHero";

        /// <summary>
        /// 智能施法
        /// </summary>
        public static string IntelligentUseSkill = "IntelligentUseSkill";  


        /// <summary>
        /// 智能施法优先英雄
        /// </summary>
        public static string IntelligentUseSkillPriorHero = "IntelligentUseSkillPriorHero";

        /// <summary>
        /// 低血量优先选怪
        /// </summary>
        public static string LessHpSelectMode = "LessHpSelectMode";      

        /// <summary>
        /// 摇杆精准模式
        /// </summary>
        public static string ExactJoystick = "ExactJoystick"; 

        /// <summary>
        /// 开火展示血条
        /// </summary>
        public static string FireHP = "FireHP";

        /// <summary>
        /// 显示FPS
        /// </summary>
        public static string ShowFPS = "ShowFPS";


        /// <summary>
        /// 始终显示血条
        /// </summary>
        public static string AlwaysHP = "AlwaysHP";

        /// <summary>
        /// 下载超清
        /// </summary>
        public static string DownHDCheckBox = "DownHDCheckBox";

        /// <summary>
        /// 下载3V3的确认框
        /// </summary>
        public static string DownloadWarn_3v3 = "DownloadWarn_3v3";

        /// <summary>
        /// 下载3V3Pro的确认框
        /// </summary>
        public static string DownloadWarn_3v3Pro = "DownloadWarn_3v3Pro";

        /// <summary>
        /// 下载5V5的确认框
        /// </summary>
        public static string DownloadWarn_5v5 = "DownloadWarn_5v5";

        /// <summary>
        /// 激活个性资料的确认框
        /// </summary>
        public static string ActiveProfileWarn = "ActiveProfileWarn";

        /// <summary>
        /// 技能取消作用范围设置
        /// </summary>
        public static string SkillCancelArea = "SkillCancelArea";

        /// <summary>
        /// 回城引导开关
        /// </summary>
        public static string BackHomeTeachSwtich = "BackHomeSwitch";

        /// <summary>
        /// 化仙乡分享时间key值
        /// </summary>
        public static string prefsShareTime = "shareTime";

        /// <summary>
        /// 5V5地图提示
        /// </summary>
        public static string prefs5V5MapTips = "5V5MapTips";

        /// <summary>
        /// 远古战场5V5地图提示
        /// </summary>
        public static string prefs5V5EstMapTips = "5V5EstMapTips";

        /// <summary>
        /// 锁定帧数
        /// </summary>
        public static string LockFrame = "LockFrame";

        /// <summary>
        /// 5V5战斗首次进入战斗提示
        /// </summary>
        public static string prefsBattleTips = "5V5BattleTips";

        /// <summary>
        /// 适配分辨率，启动前的分辨率比例
        /// </summary>
        public static string ScreenConsolutionScale = "ScreenConsolutionScale";
    }
}
