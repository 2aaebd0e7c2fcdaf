/*
 * Moves characters sideways relative to the raiser's facing, but only for tow type 2; any other
 * tow type moves nobody and returns true. It first collects characters in a range ahead of the
 * raiser and filters them by team and role type. Each remaining character is then shifted along a
 * horizontal vector from GetAngleV that is perpendicular to the raiser's forward. The shift
 * distance depends on the character's sideways offset from that forward line.
 */
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using xGameData.SkillEffect;
using xGameData.Skill;
using xGameUtility;
using UnityEngine;

namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{

    internal class TowSkillEffectCmd : AutoSkillEffectInvokerCmd<TowSkillEffectCmd>
    {
        public TowSkillEffectCmd () {}
        
        /// <summary>
        /// Overrides the base gate, so the PVP BuffType check does not apply here.
        /// </summary>
        protected override bool _ShouldInvoker(SkillEffectData data, DataManager.SkillParam param)
        {
            return true;
        }

        protected override bool _CmplEffect(SkillEffectData data, DataManager.SkillParam param)
        {
            if (!param.raiser.IsValid())
            {
                throw new ArgumentNullException("Need raise DynamicActor got null");
            }
            
            // Parameters used below: 0 is the tow type, 2 is the team filter, 3 is the role-type
            // filter, 4 is the search length, and 5 is fValue. fValue is passed to the range
            // search and is also the base of the move distance.
            var iTowType = data.GetParam(0);
            
            int TowTarget = data.GetParam(1);

            int NoTowTarget = data.GetParam(2);

            var iAffectType = data.GetParam(3);

            float dis = data.GetParam(4);

            float fValue = data.GetParam(5);

            if (iTowType == 2)
            {
                Vector3 rayPosition = param.raiser.transform.position;

                Vector3 OwnerForward = param.raiser.transform.forward;

                Vector3 dirToTargetPosition = new Vector3(param.Targetloc.x, param.Targetloc.y, param.Targetloc.z);

                List<DynamicCharactor> listInRange = new System.Collections.Generic.List<DynamicCharactor>();

                if (iTowType == 2)
                {

                    // The search segment runs from the raiser's position dis units along its
                    // forward, so this replaces the Targetloc value assigned above.
                    dirToTargetPosition = param.raiser.transform.position + OwnerForward * dis;

                    UseHeroSkillHelper.FindActorInRange(rayPosition, dirToTargetPosition, (SkillModelDefine.ESkillShowType)(iTowType), dis, fValue, listInRange);

                    for (int i = 0; i < listInRange.Count; ++i)
                    {
                        DynamicCharactor windCharactor = listInRange[i];

                        if (!windCharactor.IsValid())

                            continue;

                        if (windCharactor.TeamID == param.raiser.TeamID)
                        {

                            // NoTowTarget 2 leaves teammates alone and 1 leaves enemies alone; any
                            // other value lets both sides through to the role check.
                            if (NoTowTarget == 2)
                            {
                                continue;
                            }

                            if (UseHeroSkillHelper.CheckAffectRoleType(windCharactor.staticData.RoleType, iAffectType))
                            {

                                // Teammates that pass the role filter are still skipped if they
                                // are the raiser itself.
                                if (windCharactor.InstanceID == param.raiser.InstanceID)
                                {
                                    continue;
                                }

                            }
                            else
                            {
                                continue;
                            }


                        }
                        else
                        {

                            if (NoTowTarget == 1)
                            {
                                continue;
                            }

                            if (!UseHeroSkillHelper.CheckAffectRoleType(windCharactor.staticData.RoleType, iAffectType))
                            {
                                continue;
                            }
                        }

                        // rotation turns the raiser's forward onto the direction toward this
                        // character. Its yaw sets how far the character moves, and its y component
                        // sets which way.
                        Quaternion rotation = Quaternion.FromToRotation(OwnerForward, (windCharactor.transform.position - rayPosition).normalized);

                        Quaternion fanwei = Quaternion.AngleAxis(90.0f, OwnerForward);

                        // The x/z ratio has no meaning when forward.z is near zero. The check
                        // below replaces the result with (0,0,-1) in that case, which is
                        // perpendicular to a forward lying along x.
                        Vector3 AngleV = GetAngleV(new Vector3(1, 0, Mathf.Abs(OwnerForward.x / OwnerForward.z)), OwnerForward);

                        // The distance is measured on the x/z plane, ignoring height.
                        float xjl = Vector2.Distance(new Vector2(rayPosition.x, rayPosition.z), new Vector2(windCharactor.transform.position.x, windCharactor.transform.position.z));

                        // Sine of the yaw times the planar distance gives the character's sideways
                        // offset from the forward line. For example, fValue 5, distance 4 and yaw
                        // 30 degrees give 5 - 0.5*4 = 3 units of movement. An offset larger than
                        // fValue makes xjl negative.
                        xjl = fValue - Mathf.Abs(Mathf.Sin(rotation.eulerAngles.y / 180.0f * (float)System.Math.PI) * xjl);

                        if (Mathf.Abs(OwnerForward.z) < float.Epsilon)
                        {

                            Vector3 tip = new Vector3(0, 0, -1);

                            AngleV = tip.normalized;
                        }

                        // A positive quaternion y moves the character along AngleV, otherwise
                        // against it. A negative xjl reverses either direction.
                        if (rotation.y > 0.0f)
                        {
                            windCharactor.transform.position += AngleV.normalized * xjl;
                        }
                        else
                        {
                            windCharactor.transform.position -= AngleV.normalized * xjl;
                        }
                    }
                }
            }

            // The base _CmplEffect returns true, so success is reported whether or not anyone
            // moved.
            return base._CmplEffect(data, param);
        }

        protected void _ChangePostion()
        {
        }


        /// <summary>
        /// Chooses signs by the quadrant of forward's x and z so that the result is perpendicular
        /// to it. For example, forward (1,0,1) gives v = (1,0,1), and the method returns (1,0,-1),
        /// whose dot product with the forward is 0.
        /// </summary>
        Vector3 GetAngleV(Vector3 v,Vector3 vp )
        {

            if (vp.x >= 0 && vp.z >= 0)
                return new Vector3(v.x, 0, -v.z);
            else if (vp.x >= 0 && vp.z <= 0)
                return new Vector3(-v.x, 0, -v.z);
            else if (vp.x <= 0 && vp.z <= 0)
                return new Vector3(-v.x, 0, v.z);
            return new Vector3 (v.x, 0, v.z);
        }


    }
}
