using UnityEngine;

#if TOOL_BUILD

namespace selneRo.GameLogic.ConcreteCharactor.BattleEffect
{
    //战场特效类型
    public enum BATTLEEFFECTTYPE
    {
        Effect_None =0,
        Effect_Summoner,         //召唤师技能特效
        Effect_Item,             //装备特效
        Effect_Boss,             //特效类型 
    }

    //配置表信息 用于web服的battleecoinInfo和客户端本身的规则BattleEffectID
    //注意这里不是遍历数字，是比较之后的特效类型
    public enum BattleEffectType
    {
        //基础技能特效类型
        BEffect_Flash = 0,  //闪现

        //装备特效类型
        BEffect_EquipStart =1,
        BEffect_EquipMax =6,

        //Boss特效类型
        BEffect_BossStart = 7,
        BEffect_BossMax =12,

        BEffect_Max = 13,
    }
}
#endif
