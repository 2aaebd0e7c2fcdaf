/*
 * Singleton that reports a UI view to the server: RequestUICount sends the CLIENT_UI_COUNT
 * sub-protocol with the panel's UIType as a single byte. Dispose does nothing.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;
using System;
using xGameUtility;
using UnityEngine;

namespace selneRo.GameLogic.Others
{
public class ClientCountManager : xGameUtility.TSingleton <ClientCountManager>,System.IDisposable {

	#region UI定义

	public enum UIType{

		ChargePanel = 0,
	}



	#endregion

	#region 请求

	/// <summary>
	/// 请求UI浏览量
	/// </summary>
	/// <param name="ui">Ui.</param>
	public void RequestUICount(UIType ui)
	{
		NetManager.GetInstance().SendToSeverMainProtcol((short)EPlayerSubProtcol.CLIENT_UI_COUNT, new object[]{(byte)ui});
	}

	#endregion

	#region IDisposable implementation

	public void Dispose ()
	{
		
	}

	#endregion
}
}
