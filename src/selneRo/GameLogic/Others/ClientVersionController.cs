/*
 * Clears the server config files once when the server reports a newer client version than the one
 * last stored in PlayerPrefs.
 */
using System;
using UnityEngine;
using selneRo.GameLogic.ConfigFile;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager;

namespace selneRo.GameLogic.Others
{
public class ClientVersionController : TSingleton<ClientVersionController>, IDisposable {

	public const string CLIENT_VERSION = "clientVersion";
	private int mPrefsClientVersion;

	public int prefsClientVersion{
		get{
			// Zero means not loaded yet, so a stored value of 0 is re-read from PlayerPrefs on
			// each get.
			if(mPrefsClientVersion == 0)
			{
				mPrefsClientVersion = PlayerPrefs.GetInt(CLIENT_VERSION,0);
			}	
			return mPrefsClientVersion;
		}
		set{
			if(value != mPrefsClientVersion)
			{
				mPrefsClientVersion = value;
				PlayerPrefs.SetInt(CLIENT_VERSION, mPrefsClientVersion);
			}
		}
	}

	public void CheckConfigFile()
	{
		int clientVersion = ServerInfoManager.GetInstance().ClientVersion;
        // Example: stored 2030, server 2031 clears the files and stores 2031, so the next check
        // does nothing; server versions of 2020 or less never trigger it.
        if (clientVersion > 2020)
        {
            if (prefsClientVersion < clientVersion)
            {
                ServerConfigFileManager.GetInstance().ClearConfigFile();
                prefsClientVersion = clientVersion;
            }
        }
	}

	#region IDisposable implementation

	public void Dispose ()
	{

	}

	#endregion
}
}
