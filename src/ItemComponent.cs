/*
 * Exposes the optional child widgets of an item slot as properties. Awake finds them by name under
 * this transform: Icon, LightBg, Name, Level, Fight, Equip, Equiped and Hero. Any child that is
 * not found leaves its field null. The Icon, QulityIcon, QulityIconEnable, Num, Fight and Name
 * setters ignore a missing child. Every getter, and the Level, IconEnable, NameColor and HeroName
 * setters, need their child to be present.
 */
using UnityEngine;

public class ItemComponent : MonoBehaviour
{

    private UISprite _icon;
    // 道具icon  
    private UISprite _qulityIcon;
    // 品质icon
    private UILabel _num;
    // 道具数量
    private UILabel _name;
    // 道具名称
    private UILabel _level;
    private UILabel _fight;

    // 道具强化等级
    private GameObject _equip;
    //添加按钮
    private GameObject _unEquip;
    //添加按钮
    public XDataItemComponent.ItemType type;
    /// <summary>
    /// 道具icon
    /// </summary>
    public string Icon
    {
        set
        {
            if (_icon != null)
            {
                _icon.spriteName = value;
            }
        }
        get { return _icon.spriteName; }
    }

    /// <summary>
    /// 强化等级
    /// </summary>
    public string Level
    {
        set { _level.text = value; }
        get { return _level.text; }
    }

    /// <summary>
    /// 图片enable
    /// </summary>
    public bool IconEnable
    {
        set { _icon.enabled = value; }
        get { return _icon.enabled; }
    }
    /// <summary>
    /// 品质图片
    /// </summary>
    public string QulityIcon
    {
        set
        {
            if (_qulityIcon != null)
            {
                _qulityIcon.spriteName = value;
            }

        }
        get { return _qulityIcon.spriteName; }
    }
    /// <summary>
    /// 品质图片enable
    /// </summary>
    public bool QulityIconEnable
    {
        set
        {
            if (_qulityIcon != null)
            {
                _qulityIcon.enabled = value;
            }
        }
        get { return _qulityIcon.enabled; }
    }

    /// <summary>
    /// 道具数量
    /// </summary>
    public string Num
    {
        set
        {
            if (_num != null)
            {
                _num.text = value;
            }
        }
        get { return _num.text; }
    }

    public string Fight
    {
        set
        {
            if (_fight != null)
            {
                _fight.text = value;
            }
        }
        get { return _fight.text; }
    }
    /// <summary>
    /// 道具名称
    /// </summary>
    public string Name
    {
        set
        {
            if (_name != null)
            {
                _name.text = value;
            }
        }
        get { return _name.text; }
    }

    public Color NameColor
    {
        set { _name.color = value; }
        get { return _name.color; }
    }

    /// <summary>
    /// The "Equip" child object, or null if there is none.
    /// </summary>
    public GameObject Equip
    {
        get { return _equip; }
    }

    /// <summary>
    /// The "Equiped" child object, stored in _unEquip, or null if there is none.
    /// </summary>
    public GameObject Equiped
    {
        get { return _unEquip; }
    }

    public string HeroName
    {
        get { return _heroName.text; }
        set { _heroName.text = value; }
    }

    /// <summary>
    /// Reset to 0 in Awake. Callers set it afterwards.
    /// </summary>
    public int InstanceID { get; set; }

    private UILabel _heroName;

    void Awake()
    {
        // The enabled state and item type are copied first, before any children are looked up.
        XDataItemComponent self = GetComponent<XDataItemComponent>();
        if (self != null)
        {
            enabled = self.enabled;
            this.type = self.type;
        }
        InstanceID = 0;
        // Each lookup calls Find twice. A field is assigned only when its child exists and
        // otherwise stays null.
        if (transform.Find("Icon"))
            _icon = transform.Find("Icon").GetComponent<UISprite>();
        if (transform.Find("LightBg"))
            _qulityIcon = transform.Find("LightBg").GetComponent<UISprite>();
        if (transform.Find("Name"))
            _name = transform.Find("Name").GetComponent<UILabel>();
        if (transform.Find("Level"))
            _level = transform.Find("Level").GetComponent<UILabel>();
        if (transform.Find("Fight"))
            _fight = transform.Find("Fight").GetComponent<UILabel>();
        if (transform.Find("Equip"))
            _equip = transform.Find("Equip").gameObject;
        if (transform.Find("Equiped"))
            _unEquip = transform.Find("Equiped").gameObject;
        if (transform.Find("Hero"))
            _heroName = transform.Find("Hero").GetComponent<UILabel>();
    }
}
