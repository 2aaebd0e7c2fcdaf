/*
 * Makes an object flash when hit. Adding the component tints every material of every child
 * renderer with EffectColor. After EffectTime seconds, Finished paints them BaseColor and removes
 * the component. Attach is the entry point; on an object that is already flashing it only restarts
 * the timer.
 */
using UnityEngine;

public class OnHitEffect : MonoBehaviour
{
    public Color EffectColor = new Color(1.0f, 1.0f, 1.0f);
    public Color BaseColor = new Color(0.59f, 0.59f, 0.59f);
    public float EffectTime = 0.2f;

    void Start()
    {
        var renders = gameObject.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < renders.Length; i++)
        {
            for (int j = 0; j < renders[i].materials.Length; j++)
            {
                renders[i].materials[j].color = EffectColor;
            }
        }
        Invoke("Finished", EffectTime);
    }

    void Finished()
    {
        var renders = gameObject.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < renders.Length; i++)
        {
            for (int j = 0; j < renders[i].materials.Length; j++)
            {
                // This writes the fixed BaseColor, not whatever colour each material had before
                // the flash.
                renders[i].materials[j].color = BaseColor;
            }
        }
        Object.Destroy(this);
    }

    public void Reset()
    {
        // Drops the pending Finished so the restarted flash ends once, EffectTime seconds from
        // now.
        CancelInvoke();
        Invoke("Finished", EffectTime);
    }

    public static void Attach(GameObject obj)
    {
        if (!obj)
        {
            return;
        }
        OnHitEffect effect = obj.GetComponent<OnHitEffect>();
        if (effect)
        {
            effect.Reset();
        }
        else
        {
            obj.AddComponent<OnHitEffect>();
        }
    }
}
