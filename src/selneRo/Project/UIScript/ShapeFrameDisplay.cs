/*
 * A static helper that fills a head-frame display from a frame ID: name, texture, effect and
 * description, each target optional. The ID is looked up in BattlePropManager only when it is
 * positive. Otherwise prop stays null, the texts become empty, the texture is requested for ID 0,
 * and the old effects are cleared with no replacement.
 */
using System;
using UnityEngine;
using selneRo.Project.Assets.Scripts;
using selneRo.Project.Assets.Scripts.Prop.GameProp;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;
using xGameUtility;

namespace selneRo.Project.UIScript
{
    public static class ShapeFrameDisplay
    {
        public struct Param
        {
            public UILabel lbDecorationName;
            public UITexture texHeadFrame;
            public GameObject objEffectRoot;
            public UILabel lbDecorationDesc;
        }

        public static ShapeFrameDisplay.Param CurrentParam;

        public static void ShowFrameInfo(Param param, int frameID)
        {
            BattleProp prop = null;
            // For example, a frameID of 0 or -1 skips the lookup, and prop remains null.
            if (frameID > 0)
                prop = TSingleton<BattlePropManager>.GetInstance().GetData(frameID);

            // The Unity object truth test is false both for null and for destroyed widgets.
            if (param.lbDecorationName)
            {
                param.lbDecorationName.text = prop == null ? string.Empty : prop.Name;
            }

            // A null prop requests the texture for ID 0.
            Texture2D texture = selneRo.Project.Assets.Scripts.UIDataManager.TextureResMgr.Instance.GetShapeFrameTex(prop == null ? 0 : prop.ID);

            if (param.texHeadFrame)
            {
                param.texHeadFrame.mainTexture = texture;
            }

            // 清除头像框光效
            if (param.objEffectRoot != null)
            {
                int i;
                // Destroy is deferred to the end of the frame, so childCount does not shrink
                // during the loop and each old effect is visited.
                for (i = 0; i < param.objEffectRoot.transform.childCount; i++)
                {
                    Transform child = param.objEffectRoot.transform.GetChild(i);
                    UnityEngine.Object.Destroy(child.gameObject);
                }

                // The prefab path is "UIPrefab/Prefab/" plus the prop's strMdl. If the load
                // returns null, no new effect is added, but the old ones are still cleared.
                GameObject effect = prop == null ? null : FS.Load<GameObject>(string.Format("UIPrefab/Prefab/{0}", prop.strMdl));
                if (effect != null)
                {
                    GameObject goEffect = UnityEngine.Object.Instantiate(effect) as GameObject;

                    if (goEffect != null)
                    {
                        Transform t_EffFootSteps = goEffect.transform;
                        t_EffFootSteps.parent = param.objEffectRoot.transform;
                        t_EffFootSteps.localPosition = Vector3.zero;
                        t_EffFootSteps.localRotation = Quaternion.identity;
                        // Keeps the prefab's own scale under the new parent.
                        t_EffFootSteps.localScale = effect.transform.localScale;

                        // A ParticleScaler on the root, if present, is reset after the new effect
                        // is attached.
                        ParticleScaler ps = param.objEffectRoot.GetComponent<ParticleScaler>();
                        if (ps != null)
                        {
                            ps.ReSet();
                        }

                        // Puts the root and all its descendants, including the new effect, on the
                        // root's layer.
                        AdjustLayer.SetLayerRecursively(param.objEffectRoot, param.objEffectRoot.layer);
                    }
                }

            }

            if (param.lbDecorationDesc != null)
            {
                // The description is cleared when there is no prop, in the same way as the name.
                param.lbDecorationDesc.text = prop == null ? string.Empty : prop.Description;
            }
        }
    }
}
