/*
 * Maps list-item key strings to prefab resource paths for DragPanelItemCreator. Each constant is a
 * key, and GetPrefabAddress switches on the key's string value and returns the matching path, or
 * an empty string for any key it does not list.
 */
using UnityEngine;

public class DragPanelItemDefine 
{
    /// <summary>
    /// Keys are compared by string value, and for pooled reuse they must also equal the item
    /// component's GetItemType result, which by default is its class name.
    /// </summary>
    public const string SelectHeroItem = "SelectHeroItem";
    public const string StoreHeroItem = "StoreHeroItem";
    public const string StoreSkinItem = "StoreSkinItem";
    public const string StoreWeaponItem = "StoreWeaponItem";
    /// <summary>
    /// The key string here is StoreHeroSkinItem, not the constant's name, so callers must pass this
    /// value; it maps to the HeroSkinItem prefab path in the Store folder.
    /// </summary>
    public const string HeroSkinItem = "StoreHeroSkinItem";
    public const string HeroWeaponItem = "HeroWeaponItem";
    public const string StoreInscriptionItem = "StoreInscriptionItem";
    public const string StoreDecorationItem = "StoreDecorationItem";

    public const string ActivationGiftItem = "ActivationGiftItem";
    public const string ActivityItem = "ActivityItem";
    public const string AccumulateAwardItem = "AccumulateAwardItem";
    public const string QuestionRecordItem = "QuestionRecordItem";
    public const string ShapeFrameItem = "ShapeFrameItem";
    public const string ChargeItem = "ChargeItem";

    public const string WeaponShowAttrItem = "WeaponShowAttrItem";  //武器戒指属性剪头显示相关
    public const string MonthCardItem = "MonthCardItem";  // 月卡相关

    public const string WeChatShareItem = "WeChatShareItem";    //微信分享相关
    public const string RoomItem = "RoomItem";  // 好友房间列表相关
    public const string InviteFriendItem = "InviteFriendItem";  // 邀请好友列表相关
    public const string HeroWeaponManageItem = "HeroWeaponManageItem";  // 英雄 武器管理相关
    public const string HeroSkinManageItem = "HeroSkinManageItem";  // 英雄 皮肤管理工相关

    public const string ChatFriendItem = "ChatFriendItem";  // 聊天->好友列表
    public const string ChatMessageItem = "ChatMessageItem";  // 聊天->消息列表



    /// <summary>
    /// Pure lookup with no caching; an empty result is the signal DragPanelItemCreator checks to
    /// return null without loading anything.
    /// </summary>
    public static string GetPrefabAddress(string itemType)
    {
        string address = string.Empty;
        // Any key not matched by a case, including null, leaves address as string.Empty.
        switch (itemType)
        {
            case SelectHeroItem:
                // Paths have no file extension and are passed unchanged to the UI loader.
                address = "UIPrefab/MainInterface/SelectHeroPanel/SelectHeroItem";
                break;
            case StoreHeroItem:
                address = "UIPrefab/MainInterface/Store/StoreHeroItem";
                break;
            case StoreSkinItem:
                address = "UIPrefab/MainInterface/Store/StoreSkinItem";
                break;
            case StoreWeaponItem:
                address = "UIPrefab/MainInterface/Store/StoreWeaponItem";
                break;
            case HeroSkinItem:
                address = "UIPrefab/MainInterface/Store/HeroSkinItem";
                break;
            case HeroWeaponItem:
                address = "UIPrefab/MainInterface/Store/HeroWeaponItem";
                break;
            case StoreInscriptionItem:
                address = "UIPrefab/MainInterface/Store/StoreInscriptionItem";
                break;
            case StoreDecorationItem:
                address = "UIPrefab/MainInterface/Store/StoreDecorationItem";
                break;
            case ActivationGiftItem:
                // The three PackageAward keys resolve to sibling prefabs in one folder.
                address = "UIPrefab/MainInterface/PackageAward/ActivationGiftItem";
                break;
            case ActivityItem:
                address = "UIPrefab/MainInterface/PackageAward/ActivityItem";
                break;
            case AccumulateAwardItem:
                address = "UIPrefab/MainInterface/PackageAward/AccumulateAwardItem";
                break;
            case QuestionRecordItem:
                address = "UIPrefab/MainInterface/UserSuggestion/QuestionRecordItem";
                break;
            case ShapeFrameItem:
                address = "UIPrefab/MainInterface/CharInfo/Decoration/ShapeFrameItem";
                break;
            case ChargeItem:
                address = "UIPrefab/MainInterface/ChargePanel/ChargeItem";
                break;
            case WeaponShowAttrItem:
                // WeaponShowAttrItem and MonthCardItem share the Store folder with the shop
                // entries.
                address = "UIPrefab/MainInterface/Store/WeaponShowAttrItem";
                break;
            case MonthCardItem:
                address = "UIPrefab/MainInterface/Store/MonthCardItem";
                break;
            case WeChatShareItem:
                address = "UIPrefab/MainInterface/WeChatShare/WeChatShareItem";
                break;
            case RoomItem:
                address = "UIPrefab/MainInterface/CustomRoom/RoomItem";
                break;
            case InviteFriendItem:
                address = "UIPrefab/MainInterface/CustomRoom/InviteFriendItem";
                break;
            case HeroWeaponManageItem:
                address = "UIPrefab/MainInterface/HeroManage/HeroWeaponManageItem";
                break;
            case HeroSkinManageItem:
                address = "UIPrefab/MainInterface/HeroManage/HeroSkinManageItem";
                break;
            case ChatFriendItem:
                // Chat entries live under UIPrefab/ChatSystem rather than the MainInterface folder
                // used by every other key.
                address = "UIPrefab/ChatSystem/ChatFriendItem";
                break;
            case ChatMessageItem:
                address = "UIPrefab/ChatSystem/ChatMessageItem";
                break;
        }
        // Returning the empty string instead of null lets callers compare with string.Empty, as
        // DragPanelItemCreator does.
        return address;
    }
}
