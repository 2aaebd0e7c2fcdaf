/*
 * Debug GM panel drawn with immediate-mode GUI. Tab opens it and Escape closes it. Three rows
 * parse an integer amount and raise a GMCommonMessage UI event such as "$addgold 100". A free-text
 * row either toggles the help text or forwards the typed command unchanged. The help text is built
 * once in Start by joining the Helps entries.
 */
using UnityEngine;
using selneRo.GameLogic.UILogic;
using xGameUtility;


public class GMTest : MonoBehaviour 
{
    const string GMHELP = "gm help";
    const string GMCLEAR = "gm clear";

    /// <summary>
    /// Set by the keys in Update; gates the whole panel in OnGUI.
    /// </summary>
    bool bOpenGm = false;
    /// <summary>
    /// Turned on by the "gm help" command and off by "gm clear".
    /// </summary>
    bool bShowInfo = false;

    /// <summary>
    /// TryParse writes these even on failure (as 0), but a value is only sent after a successful
    /// parse.
    /// </summary>
    int iAddHonor;
    int iAddGold;
    int iAddDiamond;
    string strAddHonor = string.Empty;
    string strAddGold = string.Empty;
    string strAddDiamond = string.Empty;

    string strGmCMD = string.Empty;
    string strHelps = string.Empty;

    /// <summary>
    /// One line per command; GetHelpString joins them into strHelps for the "gm help" display.
    /// </summary>
    string[] Helps = new string[]{
          "$addgold        -增加金币",
          "$addcredit      -增加钻石",
          "$addhonor        -增加荣誉值",
          "$AddGeniusStone        -增加天赋石"

    }; 

    void Update()
    {
        // Both keys are checked every frame; if both go down in the same frame, Escape runs second
        // and leaves the panel closed.
        if (Input.GetKeyDown(KeyCode.Tab))
            bOpenGm = true;

        if(Input.GetKeyDown(KeyCode.Escape))
            bOpenGm = false;
    }


    void OnGUI()
    {
        if (bOpenGm)
        {

            GUILayout.BeginHorizontal();
            strAddHonor = GUILayout.TextField(strAddHonor, GUILayout.Width(100));
            GUILayout.Space(5);
            if (GUILayout.Button("增加荣誉值", GUILayout.Width(100)))
            {
                // Empty or non-numeric text fails TryParse, so the click sends nothing; "500"
                // sends "$addhonor 500".
                if (int.TryParse(strAddHonor, out iAddHonor))
                {
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.GMCommonMessage, string.Format("$addhonor {0}", iAddHonor));
                }
            }
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            strAddGold = GUILayout.TextField(strAddGold, GUILayout.Width(100));
            GUILayout.Space(5);
            if (GUILayout.Button("增加金币", GUILayout.Width(100)))
            {
                if (int.TryParse(strAddGold, out iAddGold))
                {
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.GMCommonMessage, string.Format("$addgold {0}", iAddGold));
                }
            }
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            strAddDiamond = GUILayout.TextField(strAddDiamond, GUILayout.Width(100));
            GUILayout.Space(5);
            if (GUILayout.Button("增加钻石", GUILayout.Width(100)))
            {
                if (int.TryParse(strAddDiamond, out iAddDiamond))
                {
                    // The diamond button sends the $addcredit command, matching its entry in
                    // Helps.
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.GMCommonMessage, string.Format("$addcredit {0}", iAddDiamond));
                }
            }
            GUILayout.EndHorizontal();

            GUILayout.Space(10);
            GUILayout.BeginHorizontal();
            GUILayout.Label("高级",GUILayout.Width(40));
            GUILayout.Space(2);
            strGmCMD = GUILayout.TextField(strGmCMD, GUILayout.Width(140));
            GUILayout.Space(5);
            if (GUILayout.Button(UIHelper.getString(42), GUILayout.Width(100)))
            {
                // Matches are exact and case-sensitive: only "gm help" and "gm clear" are handled
                // locally. Any other text, including an empty field, is raised as a GM message
                // unchanged.
                if (strGmCMD.Equals(GMHELP))
                {
                    bShowInfo = true;
                }
                else if (strGmCMD.Equals(GMCLEAR))
                {
                    bShowInfo = false;
                }
                else 
                {
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.GMCommonMessage, strGmCMD);
                }  
            }
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            // The horizontal group is opened and closed outside the check, so layout begin/end
            // calls stay paired whether or not the label is drawn.
            if (bShowInfo)
            {
                GUILayout.Label(strHelps, GUILayout.Width(500));
            }
            GUILayout.EndHorizontal();
        }
    }

    void Start()
    {
        _Init();
    }

    void _Init()
    {
        strHelps = GetHelpString();
    }

    string GetHelpString()
    {
        string strAllHelp = string.Empty;

        // Every entry gets a trailing newline, so two entries "a" and "b" give "a\nb\n".
        for (int i = 0, cnt = Helps.Length; i < cnt; i++)
        {
            strAllHelp = strAllHelp + Helps[i] + "\n";
        }
        return strAllHelp;
    }
}
