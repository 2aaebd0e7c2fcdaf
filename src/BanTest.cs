/*
 * Forwards each call unchanged to the BanSelHeroSystem singleton, so the ban-and-pick handlers can
 * be driven directly. It keeps no state of its own and fetches the singleton on every call. The
 * handlers' own TestStop and state checks still apply.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using xGameUtility;
using selneRo.GameLogic.GameHallLogic.SelectHero;
// 测试......
public class BanTest : TSingleton<BanTest>, IDisposable
{

    /// <summary>
    /// Same effect as a server ban-turn notice, including the state change into Ban.
    /// </summary>
    public void NotifyBanOperationPlayer(int playerId, int limitTime)
    {
        TSingleton<BanSelHeroSystem>.GetInstance().NotifyBanOperationPlayer(playerId, limitTime);
    }

    public void NotifySelOperationPlayerList(List<int> playerList, int limitTime)
    {
        // The caller's list is copied element by element into the operator list, so changing it
        // afterwards has no effect there.
        TSingleton<BanSelHeroSystem>.GetInstance().NotifySelOperationPlayerList(playerList, limitTime);
    }

    public void NotifySelectBanHero(int playerId, int selectHeroId)
    {
        TSingleton<BanSelHeroSystem>.GetInstance().NotifySelectBanHero(playerId, selectHeroId);
    }

    public void NotifyConfirmBanHero(int playerId)
    {
        TSingleton<BanSelHeroSystem>.GetInstance().NotifyConfirmBanHero(playerId);
    }

    public void NotifySelectHero(int playerId, int selectHeroId)
    {
        TSingleton<BanSelHeroSystem>.GetInstance().NotifySelectHero(playerId, selectHeroId);
    }

    public void NotifyConfirmHero(int playerId)
    {
        TSingleton<BanSelHeroSystem>.GetInstance().NotifyConfirmHero(playerId);
    }

    /// <summary>
    /// Team ban lists and NotifyRefresh have no pass-through here.
    /// </summary>
    public void NotifyAllBanList(List<int> banList)
    {
        // Unlike the other pass-throughs, this one still runs while TestStop is set.
        TSingleton<BanSelHeroSystem>.GetInstance().NotifyAllBanList(banList);
    }

    public void Dispose()
    {
    }
}
