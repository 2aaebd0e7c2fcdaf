/*
 * Builds the server selection list: each ServerItem row shows one server's name, coloured state
 * text and icon, and ServerListPanel creates and fills those rows. At Initialize the panel reads
 * RemoteDataMgr.ServerList, sets the table padding from the row count and prepares enough children
 * from the prefab. It attaches click handlers only to servers whose state is above zero and pushes
 * each entry to its row through SendMessage("UpdateItemInfo"). A click resolves the server's index
 * by name, then its id, raises the select-server UI event and hides the panel. The clear button
 * asks for confirmation, then clears the asset bundle cache, with bClearing blocking selection
 * until the completion callback fires.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using selneRo.RemoteScript.DataMgr;
using xGameUtility;

/// <summary>
/// One server row: name, coloured status text by state code, and an icon picked by server id.
/// </summary>
public class ServerItem : MonoBehaviour
{
    /// <summary>
    /// 暂时开启查sprite文件状态了，使用id来查找serverIcon
    /// </summary>
    public static int[] serverIconIDArray = { 211, 212, 413, 214, 215 };

    private UILabel ServerName;
    private UITexture ServerIcon;
    private UILabel ServerState;

    /// <summary>
    /// Set only by UpdateItemInfo. ServerListPanel.OnClickOK reads its serverName to find the
    /// selected server.
    /// </summary>
    public RemoteDataMgr.ServerListInfo CurrentServerData
    {
        get;
        private set;
    }

    /// <summary>
    /// State 0 uses the maintenance grey, states 1 and 2 both use this green, state 3 uses red, and
    /// state 4 uses the recommend green.
    /// </summary>
    Color32 clrGood = new Color32(39, 191, 0, 255);
    Color32 clrMaintenance = new Color32(109, 109, 109, 255);
    Color32 clrExplosive = new Color32(225, 0, 0, 255);
    Color32 clrRecommend = new Color32(0, 255, 0, 255);

    /// <summary>
    /// Row widgets come only from XDataServerItem. Without that component the labels stay null, and
    /// the null checks in UpdateItemInfo skip them.
    /// </summary>
    private void Awake()
    {            
        XDataServerItem dd = GetComponent<XDataServerItem>();
        if (dd != null)
        {
            enabled = dd.enabled;
            ServerName = dd.ServerName;
            ServerIcon = dd.ServerIcon;
            ServerState = dd.ServerState;
        }


    }
    public void UpdateItemInfo(RemoteDataMgr.ServerListInfo data)
    {
        // Rows with an empty name are skipped and keep their previous data.
        if (data.serverName == string.Empty)
            return;

        // Stored before any widget update, so a click on this row resolves the new server even
        // when its labels are missing.
        CurrentServerData = data;


        if (this.ServerName)
        {
            this.ServerName.text = data.serverName;
        }
        // Declared once and filled by whichever case runs. If the string lookup fails it stays
        // null: the colour still changes but the text keeps its old value.
        selneRo.DataManager.UIString.UIStringData outStr = null;
        if (this.ServerState)
        {
            // States 0 to 4 map to status strings; other values leave the label's text and colour
            // unchanged.
            switch (data.state)
            {
                case 0:
                    ServerState.color = clrMaintenance;
                    xGameUtility.TSingleton<selneRo.DataManager.UIString.UIStringDataManager>.GetInstance().GetData(36, ref outStr);
                    if (outStr != null)
                    {
                        this.ServerState.text = outStr.Content;
                    }
                    break;
                case 1:
                    ServerState.color = clrGood;
                    xGameUtility.TSingleton<selneRo.DataManager.UIString.UIStringDataManager>.GetInstance().GetData(326, ref outStr);
                    if (outStr != null)
                    {
                        this.ServerState.text = outStr.Content;
                    }
                    break;
                case 2:
                    ServerState.color = clrGood;
                    xGameUtility.TSingleton<selneRo.DataManager.UIString.UIStringDataManager>.GetInstance().GetData(34, ref outStr);
                    if (outStr != null)
                    {
                        this.ServerState.text = outStr.Content;
                    }
                    break;
                case 3:
                    ServerState.color = clrExplosive;
                    xGameUtility.TSingleton<selneRo.DataManager.UIString.UIStringDataManager>.GetInstance().GetData(33, ref outStr);
                    if (outStr != null)
                    {
                        this.ServerState.text = outStr.Content;
                    }
                    break;
                case 4:
                    ServerState.color = clrRecommend;
                    xGameUtility.TSingleton<selneRo.DataManager.UIString.UIStringDataManager>.GetInstance().GetData(35, ref outStr);
                    if (outStr != null)
                    {
                        this.ServerState.text = outStr.Content;
                    }
                    break;
            }
        }

        // The loop amounts to taking serverIconIDArray[data.serverID] when the id lies within the
        // array's bounds.
        for (int i = 0; i < serverIconIDArray.Length; i++)
        {
            if (i == data.serverID)
            {
                //加载serverIcon的Texture
                selneRo.Project.Assets.Scripts.UIDataManager.HeroPictureManager.Instance.GetHeroHeadTexture2(serverIconIDArray[i], (Texture2D tex) =>
                {
                    ServerIcon.mainTexture = tex;
                });
                break;
            }

        }

    }
    void OnServerIconLoaded(Texture2D tex)
    {
        ServerIcon.mainTexture = tex;
    }
}

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Lists servers, lets the player pick one with state above zero, and offers cache clearing
    /// when FS.IS_AB is set.
    /// </summary>
    public class ServerListPanel : NGUIBasePanel
    {
        /// <summary>
        /// Padding values indexed by row count minus one, copied from XDataServerListPanel's
        /// SeverItemSpace field.
        /// </summary>
        private int[] ServerItemSpace;

        // 显示选择服务器的ItemsRoot
        private Transform transRoot;

        // 显示选择服务器的具体条目
        private GameObject ServerItemPrefab;

        private bool bClearing = false;

        public ServerListPanel()
            : base()
        {	
        }

        /// <summary>
        /// Copies the prefab and spacing before base.Awake, because Initialize needs both of them.
        /// </summary>
        protected override void Awake()
        {
            XDataServerListPanel xData = GetComponent<XDataServerListPanel>();
            if (xData != null)
            {
                enabled = xData.enabled;
                ServerItemPrefab = xData.ServerItemPrefab;
                ServerItemSpace = xData.SeverItemSpace;
            }

            base.Awake();
        }

        protected override void Initialize()
        {
            base.Initialize();
            _InitComponent();
            // The list is read once here, and the rows reflect RemoteDataMgr's list as of this
            // call.
            UpdateServerList(RemoteDataMgr.GetInstance().ServerList);
        }

        private void _InitComponent()
        {
            // 关联roor transform
            Transform transMyRoot = transform;
            // If "ServerItemRoot" is absent, transRoot stays null and UpdateServerList returns
            // without building rows.
            transRoot = transMyRoot.Find("ServerItemRoot");

            Transform transClean = transMyRoot.Find("CleanButton");
            if(transClean != null)
            {
                // The clear button only works under asset bundles; otherwise it is hidden.
                if (FS.IS_AB)
                {
                UIEventListener.Get(transClean.gameObject).onClick = _OnClickClear;
                }
                else
                {
                    transClean.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// 更新服务器列表
        /// </summary>
        /// <param name="list"></param>
        private void UpdateServerList(List<RemoteDataMgr.ServerListInfo> list)
        {
            // A null list, root or prefab leaves the panel with no rows. An empty list still sets
            // no padding but goes on to prepare zero items and reposition.
            if (list == null || transRoot == null || ServerItemPrefab == null)
                return;

            // 根据条目数目，填充空白区域
            _SetServerItemSpace(transRoot.GetComponent<UITable>(), list.Count);


            // 根据需要预准备滚动列表条目。
            UIHelper.PreparePrefab(transRoot, list.Count, ServerItemPrefab);

            for (int i = 0, icount = list.Count; i < icount; i++)
            {
                RemoteDataMgr.ServerListInfo info = list[i];

                // Since the index check is strict, GetChild would still throw when i equals
                // childCount; PreparePrefab is relied on to create enough children.
                if (i > transRoot.childCount)
                {
                    break;
                }

                Transform child = transRoot.GetChild(i);

                // 给每一个列表条目添加消息响应回调
                if (info.state > 0)
                {
                    // Rows with state 0 or below get no click handler, so those servers cannot be
                    // chosen.
                    UIEventListener.Get(child.gameObject).onClick = OnClickOK;
                }

                // DontRequireReceiver means a child without a ServerItem receives no data and no
                // error is raised.
                child.SendMessage("UpdateItemInfo", info, SendMessageOptions.DontRequireReceiver);
            }

            // Sent after every row is filled, so the UITable lays out the final contents with the
            // padding set above.
            transRoot.SendMessage("Reposition", SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>
        /// 根据条目数目，填充空白区域
        /// </summary>
        private void _SetServerItemSpace(UITable table, int count)
        {
            // The padding table holds one entry per row count, e.g. 3 servers use
            // ServerItemSpace[2].
            if (table == null || count <= 0 || ServerItemSpace.Length < count)
            {
                return;
            }

            // For example, 5 servers and 4 padding entries fail the length check, so the table
            // keeps its existing padding.
            table.padding.y = ServerItemSpace[count - 1];
        }

        /// <summary>
        /// Selection is ignored while a cache clear is running; the index is looked up by server
        /// name.
        /// </summary>
        private void OnClickOK(GameObject go)
        {
            if (bClearing)
            {
                return;
            }

            // The index comes from the row's stored server name rather than its position in the
            // table.
            RemoteDataMgr.GetInstance().CurrentSelectServerIndex.Value = RemoteDataMgr.GetInstance().GetServerIndexByName(go.GetComponent<ServerItem>().CurrentServerData.serverName);
            int sid = RemoteDataMgr.GetInstance().GetServerIDByIndex(RemoteDataMgr.GetInstance().CurrentSelectServerIndex.Value);

            // 广播选择codeindex
            GameLogic.UILogic.stSelectServerParam rqstParam = new GameLogic.UILogic.stSelectServerParam();
            rqstParam.serverId = sid;

            // The event carries only the server id resolved from that index.
            GameLogic.UILogic.UILogicManager.GetInstance().RaiseUIEvent(GameLogic.UILogic.UILogicEventDefine.EUILogicEvent.EVENT_UI_USER_SELECT_SERVER, rqstParam);

            this.Hide();
        }

        private void _OnClickClear(GameObject go)
        {
            string msg = selneRo.GameLogic.UILogic.UIStringHelper.GetUIStringInfo(1010);

            // _ClearCached is passed as the message panel's callback and null as the second one,
            // so the cache is cleared only through that callback.
            PlayerUIManager.UIManager.Instance.GetPanel<MessageCheckPanel>(UIDefine.MessageCheckPrefab).ShowMessage(msg, _ClearCached, null, MessageTipType.Long);
        }

        /// <summary>
        /// bClearing stays true until the clear callback fires, blocking server selection
        /// meanwhile.
        /// </summary>
        private void _ClearCached()
        {
            bClearing = true;

            // bClearing is set before the clear starts, so clicks on rows are ignored from this
            // point on.
            AbMgr.AbResMgr.Instance().ClearCache(OnLoadDataResComplete);
        }

        private void OnLoadDataResComplete(string str)
        {
            // The string passed to the callback is ignored; completion only lifts the selection
            // block.
            bClearing = false;
        }
    }
}
