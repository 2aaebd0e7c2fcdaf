/*
 * Shows the gold and credit values from UserData in two optional labels. They are refreshed each
 * time UserData raises "USER_DATA_UPDATECHARINFO", so the labels keep their old text until the
 * first such event after Awake.
 */
using UnityEngine;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager;
using System;

public class PlayerInfo : MonoBehaviour {

	public UILabel goldLabel;
	public UILabel diamondLabel;
	// Use this for initialization
	void Awake () {
		TSingleton<UserData>.GetInstance().AddEventListener("USER_DATA_UPDATECHARINFO", UpdateUserInfo);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void UpdateUserInfo(object sender, EventArgs param)
	{
		if (goldLabel != null) 
		{
            goldLabel.text = TSingleton<UserData>.GetInstance().charGold.ToString();
		}
		if (diamondLabel != null) 
		{
            diamondLabel.text = TSingleton<UserData>.GetInstance().charCredit.ToString();
		}
	}
}
