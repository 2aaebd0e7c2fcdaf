/*
 * Loads the list of language types from configs/LanguageType into a dictionary keyed by ID and
 * tracks which language is current. The constructor reads the table first, then takes the current
 * ID from the LanguageType system setting. Changing language takes two separate steps. First,
 * setCurLanguageType stores the new ID. Then ReLoadConfig, or its coroutine form SynReLoadConfig,
 * calls ReInit on a fixed list of data manager singletons in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using selneRo.DataManager.BattleNotice;
using selneRo.DataManager.Others;
using selneRo.DataManager.Talent;
using selneRo.DataManager.UIString;
using selneRo.DataManager.WeaponData;
using selneRo.GameLogic.Others;
using selneRo.Generic.Assets.Scripts.Utility;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.Project.Assets.Scripts.DataManager.Item;
using selneRo.Project.Assets.Scripts.Prop.GameProp.AttributeShow;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;
using selneRo.Project.UIScript;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.DataManager
{
public class LanguageManager : TSingleton<LanguageManager>, IDisposable
{
    bool bLoadLanUISuc;
    private int channelId;
    /// <summary>
    /// Starts at 1, but the constructor overwrites it with the system setting.
    /// </summary>
    private int m_curlanId = 1;
    private Dictionary<int, LanData> m_DicLanguageTypeData = new Dictionary<int, LanData>();
	public LanguageManager()
	{
        _initXml();
        int curLanId = (int)xGameUtility.TSingleton<SystemSettingManager>.GetInstance().GetSettingValue(SettingDefine.LanguageType);
        m_curlanId = curLanId;
	}
    void _initXml()
    {
        //语言种类配置
        XmlReader xmlr = CUpdateHelper.LoadConfigXmlReader("configs/LanguageType", "xml");
        // If the file is missing, the method logs and returns, leaving the table empty.
        if (null == xmlr)
        {
            DevDebug.LogError("LanguageManager:: configs/LanguageType load fail.");
            return;
        }
        _LoadFromXML(xmlr);
    }
    public void ReInit()
    {
        // Clearing first matters because Dictionary.Add throws on a key that is already present,
        // which would make every reloaded record fail.
        m_DicLanguageTypeData.Clear();
        _initXml();
    }

    /// <summary>
    /// Reads the whole stream and turns each RECORD element into a LanData. A missing attribute
    /// makes Convert.ToInt32 return 0. Non-numeric text or a duplicate ID throws; the exception is
    /// caught and logged, and only that record is skipped. The method always returns true.
    /// </summary>
    bool _LoadFromXML(XmlReader xmlr)
    {
        while (xmlr.Read())
        {
            if (xmlr.NodeType == XmlNodeType.Element && xmlr.Name == "RECORD")
            {
                try
                {
                    int Id = Convert.ToInt32(xmlr["ID"]);
                    string sName = xmlr["Name"];
                    int nLanIdUp = Convert.ToInt32(xmlr["LanIdUp"]);
                    int nLanIdDown = Convert.ToInt32(xmlr["LanIdDown"]);

                    LanData data = new LanData();
                    data.name = sName;
                    data.nLanIdUp = nLanIdUp;
                    data.nLanIdDown = nLanIdDown;
                    this.m_DicLanguageTypeData.Add(Id, data);
                }
                catch (Exception)
                {
                    DevDebug.LogError("LanguageManager _LoadFromXML error!");
                }
            }
        }
        return true;
    }

    public void Dispose()
    {
        m_DicLanguageTypeData.Clear();
    }
    void onReLoadLanUIComplete(string str)
    {
        bLoadLanUISuc = true;
    }


    /// <summary>
    /// Makes the same ReInit calls, in the same order, as ReLoadConfig, but yields after every one
    /// or two of them. When driven as a Unity coroutine, the work is spread over several frames.
    /// </summary>
    public System.Collections.IEnumerator SynReLoadConfig()
    {
		TSingleton<UIStringDataManager>.GetInstance().ReInit();
		TSingleton<BattlePropManager>.GetInstance().ReInit();
        yield return 0;

        TSingleton<WeaponeDataManager>.GetInstance().ReInit();
        TSingleton<NoticeDataManager>.GetInstance().ReInit();
        yield return 0;
		TSingleton<selneRo.DataManager.HeroSkins.HeroSkinsDataManager>.GetInstance().ReInit();
		TSingleton<selneRo.DataManager.HonorData.PlayerHonorDataManager>.GetInstance().ReInit();
        yield return 0;

        TSingleton<ErrorManager>.GetInstance().ReInit();
        TSingleton<SkillDataManager>.GetInstance().ReInit();
        yield return 0;

        TSingleton<DynamicCharactorDataMgr>.GetInstance().ReInit();
        TSingleton<selneRo.DataManager.Tips.TipsDataManager>.GetInstance().ReInit();
        yield return 0;

        TSingleton<AttributeShowManager>.GetInstance().ReInit();
        TSingleton<BattleShopItemDataMgr>.GetInstance().ReInit();
        yield return 0;


        TSingleton<XmlDataManager>.GetInstance().ReInit();
		TSingleton<TalentDataManager>.GetInstance().ReInit();
        yield return 0;

        TSingleton<NationalityManager>.GetInstance().ReInit();
        yield return 0;
    }


	/// <summary>
	/// 切换 语言ID时 调用
	/// </summary>
	public void ReLoadConfig()
	{
		// The order matches SynReLoadConfig; keep the two lists in step when adding a manager.
		TSingleton<UIStringDataManager>.GetInstance().ReInit();
		TSingleton<BattlePropManager>.GetInstance().ReInit();
		TSingleton<WeaponeDataManager>.GetInstance().ReInit();
		TSingleton<NoticeDataManager>.GetInstance().ReInit();
		TSingleton<selneRo.DataManager.HeroSkins.HeroSkinsDataManager>.GetInstance().ReInit();
		TSingleton<selneRo.DataManager.HonorData.PlayerHonorDataManager>.GetInstance().ReInit();

		TSingleton<ErrorManager>.GetInstance().ReInit();
		TSingleton<SkillDataManager>.GetInstance().ReInit();

		TSingleton<DynamicCharactorDataMgr>.GetInstance().ReInit();
		TSingleton<selneRo.DataManager.Tips.TipsDataManager>.GetInstance().ReInit();

		TSingleton<AttributeShowManager>.GetInstance().ReInit();
		TSingleton<BattleShopItemDataMgr>.GetInstance().ReInit();

		TSingleton<XmlDataManager>.GetInstance().ReInit();
		TSingleton<TalentDataManager>.GetInstance().ReInit();
		TSingleton<NationalityManager>.GetInstance().ReInit();
	}

    /// <summary>
    /// Only stores the ID; nothing is reloaded here.
    /// </summary>
    public void setCurLanguageType(int value)
    {
        m_curlanId = value;
    }

    /// <summary>
    /// Looks up the current ID in the table. For an ID not in the file, it logs an error and
    /// returns an empty string.
    /// </summary>
    public string GetCurLanguageName()
    {
        if (m_DicLanguageTypeData.ContainsKey(m_curlanId))
        {
            return m_DicLanguageTypeData[m_curlanId].name;
        }
        else
        {
            DevDebug.LogError("not found cur language type!");
        }
        return string.Empty;
    }
    /// <summary>
    /// 获取当前语言种类ID
    /// </summary>
    /// <returns></returns>
    public int GetCurLanguageId()
    {
        return m_curlanId;
    }
    public Dictionary<int, LanData> DicLanguageTypeData
    {
        get { return m_DicLanguageTypeData; }
    }

    public int ChannelId
    {
        get
        {
            return channelId;
        }

        // Assigns only when the value differs; there is no other side effect either way.
        set
        {
            if (channelId != value)
            {
                channelId = value;
            }
        }
    }
    /// <summary>
    /// One row of LanguageType: the display name plus the two values read from LanIdUp and
    /// LanIdDown.
    /// </summary>
    public class LanData
    {
        public string name;
        public int nLanIdUp;
        public int nLanIdDown;
    }
}
}
