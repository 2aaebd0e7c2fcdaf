/*
 * In Awake, copies label and text-ID arrays from an XDataUILabelContent and fills each label whose
 * ID is positive with the matching UI string. It then sets the horizontal spacing of every child
 * UILabel to 0.
 */
using UnityEngine;
using selneRo.GameLogic.UILogic;
using xGameData;

public class UILabelContent : MonoBehaviour {

    UILabel[] UILabels;
    int[] ContentIDs;

	void Awake () {

        XDataUILabelContent component = GetComponent<XDataUILabelContent>();

        if (component != null)
        {
            enabled = component.enabled;
			UILabels = component.UILabels;
			ContentIDs = component.ContentIDs;
        }
			
		SetUILabelsContent();
		
		SetSpace(0);
    }
	
	//设置所有子UILabel的横向间距
	public  void SetSpace(int v)
	{
		UILabel[]  UILabels = transform.GetComponentsInChildren<UILabel>(true);
		for ( int i = 0 , cnt = UILabels.Length ; i < cnt ; i ++ )
		{
			if ( UILabels[i] )
			{
				UILabels[i].spacingX = v;
			}
		}
	}

	void SetUILabelsContent()
	{
		string info = string.Empty;

		// Labels and IDs are paired by index up to the shorter array's length. An empty looked-up
		// string leaves that label's text unchanged.
		for (int i = 0, cnt = UILabels.Length, idCnt = ContentIDs.Length; i < cnt && i < idCnt; i++)
		{
		
			// 有配置文字ID
			if (ContentIDs[i] > 0)
			{
				info = UIStringHelper.GetUIStringInfo(ContentIDs[i]);
				
				if (info != string.Empty && UILabels[i] != null)
				{
					UILabels[i].text = info;
				}
			}
		}
	}



}
