/*
 * Gives global access to one lazily built RecruitTaskMgr: the first read of recruitTaskMgr
 * constructs it and runs InitData, and later reads return that same instance.
 */
using UnityEngine.Events;
using UnityEngine;
using selneRo.DataManager.Others;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.UILogic;
using selneRo.GameLogic.Others.PackageSystem;
using xGameUtility;

namespace selneRo.GameLogic.Others.RecruitTaskSystem
{
    public class RecruitTaskSystem : TSingleton<RecruitTaskSystem> , System.IDisposable
    {
        private RecruitTaskMgr mRecruitTaskMgr;
        public RecruitTaskMgr recruitTaskMgr
        {
            get
            {
                if (mRecruitTaskMgr == null)
                {
                    mRecruitTaskMgr = new RecruitTaskMgr();
                    mRecruitTaskMgr.InitData();
                }
                return mRecruitTaskMgr;
            }
        }
        
        /// <summary>
        /// If no manager exists yet, reading the property here creates and initializes one, and
        /// that manager is then disposed.
        /// </summary>
        public void Dispose()
        {
            if (recruitTaskMgr != null)
            {
                recruitTaskMgr.Dispose();
            }
        }
    }
}
