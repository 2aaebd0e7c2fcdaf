/*
 * A buff whose overrides only forward to the base class. Start succeeds whenever the base start
 * does, and Stop, Update and _Restart add nothing beyond their base calls. Clone returns a fresh
 * instance, because there are no fields to copy.
 */
using System;

using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using UnityEngine;
using xGameUtility;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    //驱散BUFF
    public class BuffBaseAction25 : DynamicActorBuff
    {

        public override bool Start(BaseBuffParam param)
        {
            if (!base.Start(param))
                return false;

            // Succeeds whenever the base start does, since no parameters are read here.
            return true;
        }

        public override void Stop()
        {

            base.Stop();
        }

        /// <summary>
        /// No duration counter is kept here, and this override never sets the stop state itself.
        /// </summary>
        public override void Update(float fElpaseTime)
        {

            base.Update(fElpaseTime);
        }

        public override DynamicActorBuff Clone()
        {
            return new BuffBaseAction25();
        }

        /// <summary>
        /// There are no fields of its own to rewind on restart.
        /// </summary>
        protected override void _Restart()
        {


            base._Restart();
        }
    }
}
