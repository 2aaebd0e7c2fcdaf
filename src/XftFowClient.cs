/*
 * Registers an actor with the XftFogOfWar singleton and copies the resulting fog visibility into
 * the actor's visibility mask. Init chooses the role. Player-side actors become sight sources:
 * lords, soldiers, dumb soldiers and towers are added as static clients with their bright cells
 * fetched once, other player actors are added as dynamic clients, and all of them follow the
 * actor's Alive value. Every other actor is an enemy that checks CheckVisible about every 0.3 s in
 * LateUpdate. An enemy is also added as a dynamic client while its ExposeTime countdown runs.
 * OnEnable and OnDisable repeat the registration and listener setup so that a disabled client
 * drops out of the fog system.
 */
using UnityEngine;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using xGameData.Charactor;

public class XftFowClient : MonoBehaviour 
{
    /// <summary>
    /// Defaults to Enemy. In code, only Init with param.Player switches it to Player, and
    /// LateUpdate, OnEnable and OnDisable all branch on this value.
    /// </summary>
    public EFowClientType ClientType = EFowClientType.Enemy;
    public int Radius = 3;

    /// <summary>
    /// Filled in Init from GetBrightCell for static player clients and left empty for all others.
    /// </summary>
    public List<int> staticCell = new List<int>();

    //单个
    protected bool m_isVisible = true;
    public bool IsVisible { get { return m_isVisible; } }



    DynamicCharactor m_actor = null;
    /// <summary>
    /// True for player actors whose role is Lord, Soldier, DumbSoldier or Tower. It decides whether
    /// the static or the dynamic add and remove calls are used everywhere in this class.
    /// </summary>
    bool StaticClient = false;
	// Use this for initialization
	void Start () 
    {
        m_elapsedTime = 0;
	}
    public int LastValidX = 0;
    public int LastValidY = 0;
    protected float m_elapsedTime = 0;

    protected bool bExpose = false;
    protected float m_lastExposTime = 0;

    void LateUpdate()
    {
        // Player clients are sight sources, so they never test their own visibility.
        if (EFowClientType.Player == ClientType)
            return;
        // The exposure countdown runs every frame, before the throttle below, so an enemy is
        // removed from the client set within a frame of its time running out.
        if (bExpose)
        {
            m_lastExposTime -= Time.deltaTime;
            if (m_lastExposTime < 0)
            {
                bExpose = false;
                XftFogOfWar.GetInstance().RemoveClient(this);
            }
        }
        m_elapsedTime += Time.deltaTime;
        // Visibility is recomputed at most once every 0.3 s, and m_isVisible keeps its last value
        // between checks.
        if (m_elapsedTime < 0.3f)
            return;
        m_elapsedTime = 0;

        m_isVisible = XftFogOfWar.GetInstance().CheckVisible(this);

        if (null != m_actor)
        {
            if (!m_isVisible)
            {
                // Bit value 4 marks the actor as hidden by fog. OR sets that bit, and AND with 251
                // clears it along with every bit above the low byte. For example, a mask of 5
                // stays 5 when hidden and becomes 1 when visible.
                m_actor.SetActorVisible(m_actor.mVisibleMask.Value | 4);
            }
            else
            {
                m_actor.SetActorVisible((m_actor.mVisibleMask.Value & 251));
            }
        }
    }

    void Init(selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.EffectController.FogClientParam param)
    {
        m_actor = param.Actor;
        Radius = param.Radius;

        if (param.Player)
        {
            ClientType = EFowClientType.Player;
            if (null != m_actor)
            {
                if (m_actor.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.Lord ||
               m_actor.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.Soldier ||
               m_actor.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.DumbSoldier ||
               m_actor.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.Tower)
                {
                    StaticClient = true;
                }
                else
                {
                    StaticClient = false;				
                }
           
                if (StaticClient)
                {
                    XftFogOfWar.GetInstance().AddStaticClient(this);
                    // The lit cells are fetched only once here, and this class never reads the
                    // client's position again.
                    staticCell = XftFogOfWar.GetInstance().GetBrightCell(this);
                } 
                else
                {
                    XftFogOfWar.GetInstance().AddClient(this);
                }

                m_actor.Alive.AddListener(updateAlive);
            }       
        }
        else
        { 
            ClientType = EFowClientType.Enemy;
            if (null != m_actor)
            {
                m_actor.ExposeTime.AddListener(UpdateExposeTime);
            }
        }
    }

    /// <summary>
    /// Only player clients react. Death removes the sight source, and revival adds it back to the
    /// same static or dynamic set.
    /// </summary>
    void updateAlive(bool cur, bool last)
    {
        if (EFowClientType.Player == ClientType)
        {
            if (!cur)
            {

                if (StaticClient)
                {
                    XftFogOfWar.GetInstance().RemoveStaticClient(this);
                }
                else
                {
                    XftFogOfWar.GetInstance().RemoveClient(this);
                }
            }
            else
            {
                if (StaticClient)
                {
                    XftFogOfWar.GetInstance().AddStaticClient(this);
                }
                else
                {
                    XftFogOfWar.GetInstance().AddClient(this);
                }
            }
        }
    }


    void UpdateExposeTime(int cur, int last)
    {        
        if (cur > 0)
        {
            Debug.Log("UpdateExposeTime" + cur);
            // ExposeTime is in milliseconds, so cur = 2500 keeps the enemy exposed for 2.5 s. A
            // new value while the enemy is already exposed only resets the timer and does not add
            // the client a second time.
            m_lastExposTime = cur / 1000.0f;
            if (!bExpose)
            {
                bExpose = true;
                XftFogOfWar.GetInstance().AddClient(this);
            }
            // An exposed enemy always uses radius 3, replacing the radius set in Init.
            Radius = 3;
            // Writing -1 marks the value as used. If that write calls this listener again, the cur
            // > 0 test makes the second call do nothing.
            m_actor.ExposeTime.Value = -1;
        } 
    }

    void OnEnable()
    {
        if (EFowClientType.Player == ClientType)
        {
            if (StaticClient)
            {
                XftFogOfWar.GetInstance().AddStaticClient(this);
            }
            else
            {
                XftFogOfWar.GetInstance().AddClient(this);
            }
            if (null != m_actor)
            {
                m_actor.Alive.AddListener(updateAlive);
            }
        }
        else
        {
            if (null != m_actor)
            {
                m_actor.ExposeTime.AddListener(UpdateExposeTime);
            }
        }
    }

    void OnDisable()
    {
        if (EFowClientType.Player == ClientType)
        {
            if (StaticClient)
            {
                XftFogOfWar.GetInstance().RemoveStaticClient(this);
            }
            else
            {
                XftFogOfWar.GetInstance().RemoveClient(this);
            }
            if (null != m_actor)
            {
                // The Alive listener is removed on disable and added back in OnEnable.
                m_actor.Alive.RemoveListener(updateAlive);
            }          
        }
        else
        {
            if (null != m_actor)
            {
                m_actor.ExposeTime.RemoveListener(UpdateExposeTime);

                // An enemy is in the client set only while exposed, so it is removed only in that
                // case.
                if (bExpose)
                {
                    XftFogOfWar.GetInstance().RemoveClient(this);
                }
            }
        }
    }
}
