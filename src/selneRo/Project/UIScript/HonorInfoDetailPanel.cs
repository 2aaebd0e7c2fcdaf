/*
 * Declares an empty panel type that derives from NGUIBasePanel and adds no behavior.
 */
using UnityEngine;
using selneRo.DataManager.HonorData;
using selneRo.Project.Assets.Scripts.UIDataManager;

namespace selneRo.Project.UIScript
{
    public class HonorInfoDetailPanel : NGUIBasePanel
    {

    }
}
