/*
 * Single access point for the config files the server sends down. Each per-feature manager is
 * built on first access of its property and, except for chat, loaded at once with InitData.
 * Managers report finished loads through OnNotifyLoadFileFinished, which forwards the FileType to
 * onLoadFileFinished subscribers. ClearConfigFile deletes the stored files of four feature types
 * by name pattern, and Dispose drops listeners and releases the managers created so far.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using xGameUtility;

namespace selneRo.GameLogic.ConfigFile
{
	/// <summary>
	/// 服务器下发的配置文件通用管理器
	/// 1.管理器更新配置内容
	/// 2.本地写入配置文件
	/// 3.需自行重新加载配置数据
	/// </summary>
    public class ServerConfigFileManager : TSingleton<ServerConfigFileManager>, IDisposable
    {
		public enum FileType
		{
            ActivityConfig,//活动配置
            EverydayTaskConfig,//每日任务配置
		}

		/// <summary>
		/// Removal is skipped when nothing is subscribed. Adding the same handler twice makes it
		/// run twice per notification.
		/// </summary>
		public event UnityAction<FileType> onLoadFileFinished
		{
			add { mOnLoadFileFinishedCallback += value; }
			remove
			{
				if (mOnLoadFileFinishedCallback != null)
				{
					mOnLoadFileFinishedCallback -= value;
				}
			}
		}

        /// <summary>
        /// 活动配置文件
        /// </summary>
        public ActivityConfigFileMgr activityConfigMgr
        {
            get
            {
                if (mActivityMgr == null)
                {
                    mActivityMgr = new ActivityConfigFileMgr();
                    mActivityMgr.InitData();
                }
                return mActivityMgr;
            }
        }

        /// <summary>
        /// 每日任务配置文件
        /// </summary>
        public EverdayTaskConfigFileMgr everydayTaskConfigMgr
        {
            get
            {
                if (mEverydayTaskMgr == null)
                {
                    // The manager is stored before InitData runs. When InitData parses an existing
                    // file it raises onLoadFileFinished, so a subscriber that reads
                    // everydayTaskConfigMgr from that callback gets this same instance rather than
                    // building another.
                    mEverydayTaskMgr = new EverdayTaskConfigFileMgr();
                    mEverydayTaskMgr.InitData();
                }
                return mEverydayTaskMgr;
            }
        }

        public ChatFileMgr chatFileMgr
        {
            get
            {
                if (mChatFileMgr == null)
                {
                    // Unlike the other managers, chat gets no InitData call here.
                    mChatFileMgr = new ChatFileMgr();
                }
                return mChatFileMgr;
            }
        }

        /// <summary>
        /// 碎片商店管理
        /// </summary>
        public ChipStoreConfigFileMgr chipStoreFileMgr
        {
            get
            {
                if (mChipStoreMgr == null)
                {
                    mChipStoreMgr = new ChipStoreConfigFileMgr();
                    mChipStoreMgr.InitData();
                }
                return mChipStoreMgr;
            }
        }

		/// <summary>
		/// 雇佣商品缓存信息
		/// </summary>
		public EmployerStoreConfigFileMgr employerStoreFileMgr
		{
			get
			{
				if(mEmployerStoreMgr == null)
				{
					mEmployerStoreMgr = new EmployerStoreConfigFileMgr();
					// This loaded manager supplies the maxVersion and dataList that
					// EmployerStoreMgr reads when requesting and seeding the store.
					mEmployerStoreMgr.InitData();
				}
				return mEmployerStoreMgr;
			}
		}

        /// <summary>
        /// 清除配置文件
        /// </summary>
        public void ClearConfigFile()
        {
            //clear activity config file
            string directoryPath = ActivityConfigFileMgr.ACTIVITY_DIRECTORY;
            // Matches on a substring of the file name, so any file containing the tag is removed,
            // whoever it belongs to; a null result is skipped. Only files on disk go: managers
            // already loaded keep their in-memory data.
            string[] fileNameList = ConfigFileHelper.GetFileNames(directoryPath,
                name =>
                {
                    return name.Contains("ActivityConfig_");
                });
            if (fileNameList != null)
            {

                for (int i = 0, length = fileNameList.Length; i < length; i++)
                {
                    ConfigFileHelper.DeleteFile(fileNameList[i]);
                }
            }

            //clear everyday task config file
            string dirPath = EverdayTaskConfigFileMgr.EVERY_TASK_DIRECTORY;
            // EverdayTaskConfig_ is the prefix EverdayTaskConfigFileMgr puts before the charId, so
            // this catches every character's daily-task file in that directory.
            string[] everyFileNameList = ConfigFileHelper.GetFileNames(dirPath,
                name =>
                {
                    return name.Contains("EverdayTaskConfig_");
                });
            if (everyFileNameList != null)
            {
                for (int i = 0, length = everyFileNameList.Length; i < length; i++)
                {
                    ConfigFileHelper.DeleteFile(everyFileNameList[i]);
                }
            }

            //clear chip store
            string chipStoreDir = ChipStoreConfigFileMgr.DIRECTORY;
            string[] fileNames = ConfigFileHelper.GetFileNames(chipStoreDir,
                name =>
                {
                    return name.Contains("ChipStore_");
                });
            if (fileNames != null)
            {
                for (int i = 0, length = fileNames.Length; i < length; i++)
                {
                    ConfigFileHelper.DeleteFile(fileNames[i]);
                }
            }

			//clear employer store
			#region
			string employerStoreDir = EmployerStoreConfigFileMgr.DIRECTORY;
			string[] employerStoreFileNames = ConfigFileHelper.GetFileNames(employerStoreDir,name =>
			                                                                {
				return name.Contains("EmployerStore_");
			});
			if (employerStoreFileNames != null) {
				for(int i=0,length=employerStoreFileNames.Length;i<length;++i) 
				{
					ConfigFileHelper.DeleteFile(employerStoreFileNames[i]);
				}
			}
			#endregion
        }
		
		/// <summary>
		/// Called by the managers after a load or update; does nothing while no one is subscribed.
		/// </summary>
		internal void OnNotifyLoadFileFinished(FileType type)
		{
			if(mOnLoadFileFinishedCallback != null)
			{
				mOnLoadFileFinishedCallback.Invoke(type);
			}
		}
		
		/// <summary>
		/// 释放内存
		/// </summary>
		public void Dispose ()
		{
			// Subscribers are dropped, so anything that still needs load notifications must
			// subscribe again after a dispose.
			mOnLoadFileFinishedCallback = null;
            // Only the managers created so far are disposed. The daily-task manager is dropped so it
            // is rebuilt and reloaded on next access; the employer-store manager is not disposed here.
            mEverydayTaskMgr = null;
            if (mActivityMgr != null)
            {
                mActivityMgr.Dispose();
            }
            if (mChatFileMgr != null)
            {
                mChatFileMgr.Dispose();
            }
            if (mChipStoreMgr != null)
            {
                mChipStoreMgr.Dispose();
            }
		}

        /// <summary>
        /// Each manager field stays null until its property is first read.
        /// </summary>
        private ActivityConfigFileMgr mActivityMgr;
        private EverdayTaskConfigFileMgr mEverydayTaskMgr;
		/// <summary>
		/// Backing delegate for onLoadFileFinished.
		/// </summary>
		private UnityAction<FileType> mOnLoadFileFinishedCallback;
        private ChatFileMgr mChatFileMgr;
        private ChipStoreConfigFileMgr mChipStoreMgr;
		private EmployerStoreConfigFileMgr mEmployerStoreMgr;
    }
}
