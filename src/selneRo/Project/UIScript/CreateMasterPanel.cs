/*
 * Runs the character-creation panel, and its reuse for changing an existing character's head icon;
 * whether the user already has a character id picks the mode. On start it wires the buttons, fills
 * the icon list from the char manager's icon data and preselects the user's current head. The
 * chosen icon is kept in CreateManager.iconIndex, which the create and modify clicks read before
 * raising UI logic events. A photo picked on the device arrives through _SelectPhotoResult, is cut
 * to a circle and shown as the custom icon. Results come back through listeners added in _init and
 * removed in OnDestroy, and a custom photo is uploaded only after creation succeeds or on modify.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AbMgr;
using xGameUtility;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Generic.Assets.Scripts.RemoteScript.Struct.NearFriend.Send;
using selneRo.Project.Assets.Scripts.DataManager.Char;
using selneRo.Project.Assets.Scripts.GameStates;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.GameLogic.Others.Precache;
using selneRo.RemoteScript;

namespace selneRo.Project.UIScript
{
    public class CreateMasterPanel : NGUIBasePanel
    {
        /// <summary>
        /// Head icon id that stands for the player's own photo; InitSelectedItem maps any stored
        /// head above 10000 to this id.
        /// </summary>
        private const int _customIconId = 10001;
        /// <summary>
        /// Icon index sent in the create request when the custom icon is chosen; the photo itself
        /// is sent separately once the create result reports success.
        /// </summary>
        private const int UpdateIconPositon = 2;

        /// <summary>
        /// Compared with UIHelper.GetStringByteCount, so the limit is in bytes, not characters.
        /// </summary>
        private const int MaxPlayerNameByteCount = 14;            //游戏角色名字最大字节数

        /// <summary>
        /// Preload task taken from the asset bundle manager in Awake and stopped in both Hide and
        /// OnDestroy.
        /// </summary>
        private AbResLoadTask m_pTask;

        public Transform itemRoot;
        public UIInput nameInput;
        public GameObject warnObj;
       
        /// <summary>
        /// Set when a create request goes out with the custom icon, so _OnNotifyCreatPlayerResult
        /// uploads the photo once the character exists.
        /// </summary>
        private bool _bNeedUploadIcon = false;
        /// <summary>
        /// True when the user has no character id yet. It decides which panel's type name is handed
        /// to SysServer for the photo callback, and whether a success message is shown after an
        /// icon update.
        /// </summary>
        private bool _isRegister = false;

        //按键
        private GameObject _objBtnEnsure;
        private GameObject _objBtnModify;
        private GameObject _objItemUploadLit;
        private GameObject _objItemUploadBig;
        private GameObject _objItemCustom; 
        /// <summary>
        /// Id of the highlighted icon; -1 means none. OnClickItem ignores clicks on the id already
        /// stored here.
        /// </summary>
        private int curSelectedHeadIconID = -1;
        /// <summary>
        /// Set by _SelectPhotoResult and consumed by Update, which then selects the custom item on
        /// the next frame.
        /// </summary>
        private bool _needSelCustom;
        /// <summary>
        /// True while a custom icon upload is outstanding; OnClickModify is ignored until
        /// _OnUpdateSummonerIconResult clears it.
        /// </summary>
        private bool _isUploadHeadIconIng = false;
        /// <summary>
        /// Photo path used in place of the device picker's path when not running on iOS or Android.
        /// </summary>
        private string _imgPathEditor = string.Empty;

        protected override void Awake()
        {
            // References from an XData component, when present, override the inspector fields;
            // this must happen before base.Awake and _init use itemRoot, nameInput and warnObj.
            XDataCreateMasterPanel pXData = base.GetComponent<XDataCreateMasterPanel>();
            if (pXData != null)
            {
                this.enabled = pXData.enabled;
                this.itemRoot = pXData.itemRoot;
                this.nameInput = pXData.nameInput;
                this.warnObj = pXData.warnObj;
            }
            base.Awake();
            _init();

            // The shared preload task is started only in asset-bundle builds; otherwise m_pTask is
            // not assigned here.
            if(FS.IS_AB)
            {
                this.m_pTask = AbResMgr.Instance().m_BattleHelperTask;
                PrecacheHelper.setPreLoadDataCommon(this.m_pTask);
                this.m_pTask.beginPreLoad();
            }
        }

        /// <summary>
        /// 初始化函数
        /// </summary>
        void _init()
        {                      
            //注册提示只是注册被创建的玩家，30级点击某个按钮可修头像名称，也是注册界面。
            _isRegister = TSingleton<UserData>.GetInstance().charId == 0;
            // The panel whose type name is passed to SysServer.SetRetMsg together with
            // "_SelectPhotoResult": this panel during registration, otherwise its parent's panel.
            NGUIBasePanel pBasePanel;
            if (_isRegister)
            {
                pBasePanel = base.GetComponent<NGUIBasePanel>();
            }
            else
            {
                pBasePanel = base.transform.parent.GetComponent<NGUIBasePanel>();
            }
            string funName = pBasePanel.GetType().ToString();
            Debug.Log("asdfasf: " + funName);
            if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
            {
               SysServer.SetRetMsg(funName, "_SelectPhotoResult");
            }

            UIHelper.CheckComponent<Transform>(itemRoot);

            //按键
            this._objBtnModify = base.transform.Find("Move/ChangeName").gameObject;
            this._objItemUploadBig = base.transform.Find("Move/CharIconList/UpdateHeadButton").gameObject;
            this._objItemUploadLit = base.transform.Find("Move/CharIconList/Root/CreateMasterIconItemUpload").gameObject;
            this._objItemCustom = base.transform.Find("Move/CharIconList/Root/CreateMasterIconItemCustom").gameObject;
            Transform transButton = base.transform.Find("Move/CreateButton");
            if (transButton != null)
            {
                // The create button's handler is assigned with =, replacing any earlier one; the
                // modify button below uses += and is removed with -= in OnDestroy.
                UIHelper.Register(transButton.gameObject).onClick = OnClickCreate;
            }
     
            transButton = base.transform.Find("Move/ChangeName");
            UIHelper.Register(transButton.gameObject).onClick += OnClickModify;

            // Both the large upload button and the small upload item open the photo picker.
            UIHelper.Register(this._objItemUploadBig.gameObject).onClick = this.OnClickUpload;
            UIHelper.Register(this._objItemUploadLit.gameObject).onClick = this.OnClickUpload;
    
            // InitMasterIcon must run first, because it names, fills and hides the items that
            // InitSelectedItem then searches by HeadIconID.
            InitMasterIcon();
            InitSelectedItem();

            // Results of the create and icon-update requests raised by this panel arrive through
            // these listeners until OnDestroy removes them.
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.CreatPlayerResult, _OnNotifyCreatPlayerResult);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UpdateSummonerIconResult, _OnUpdateSummonerIconResult);
        }

        /// <summary>
        /// 释放各种资源
        /// </summary>
        protected override void OnDestroy()
        {  
            // Stops the preload task, then unhooks the modify click and both logic event listeners
            // so the singleton manager no longer calls into this destroyed panel.
            AbResMgr.Instance().StopTask(m_pTask);
            Transform transButton = _cachedTransform.Find("Move/ChangeName");
            UIHelper.Register(transButton.gameObject).onClick -= OnClickModify;
            base.OnDestroy();
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.CreatPlayerResult, _OnNotifyCreatPlayerResult);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UpdateSummonerIconResult, _OnUpdateSummonerIconResult);
        }

        /// <summary>
        /// Update
        /// </summary>
        void Update()
        {
            // Selects the custom icon once for each photo handed over by _SelectPhotoResult.
            if (_needSelCustom)
            {
                _SelIcon(_customIconId);
                _needSelCustom = false;
            }
        }

        /// <summary>
        /// 初始化创角形象Item
        /// </summary>
        private void InitMasterIcon()
        {
            //遍历itembox，将展示的item重命名为序号，并注册OnClick事件
            int validId = 0;
            // Active children are renamed "0", "1", … in hierarchy order, so later code can find
            // the n-th visible slot by name; inactive children keep their names. The small upload
            // item gets no OnClickItem, having its own upload handler.
            foreach (Transform item in itemRoot)
            {
                if (item.gameObject.activeSelf)
                {
                    item.name = validId.ToString();
                    if (item != _objItemUploadLit.transform)
                    {
                        UIHelper.Register(item.gameObject).onClick += OnClickItem;
                    }
                    
                    validId++;
                }
                // The custom item is registered even while inactive, so it responds once
                // _OnCustomHeadIconUpdated shows it.
                if (item == _objItemCustom.transform)
                {
                    UIHelper.Register(item.gameObject).onClick += OnClickItem;
                }
            }

            Transform itemTransform = null;
            validId = 0;

            // Each icon data entry fills the slot with the same index, in the dictionary's
            // enumeration order, and the loop stops at the first missing slot, so extra entries
            // are ignored.
            Dictionary<int, CharData>.ValueCollection charIconCol = TSingleton<CharManager>.GetInstance().ChatIconDic.Values;
            foreach (CharData cData in charIconCol)
            {
                itemTransform = itemRoot.Find(validId.ToString());   
                if (null == itemTransform)
                {
                    break;
                }
                itemTransform.SendMessage("UpdateItemInfo", cData, SendMessageOptions.RequireReceiver);
                validId++;
            }

            // Hides the named slots after the last filled one. Example: three entries and five
            // named slots fill "0" to "2" and deactivate "3" and "4"; the loop stops at the first
            // index with no matching child.
            for (int i = validId; i < itemRoot.childCount; ++i)
            {
                itemTransform = itemRoot.Find(i.ToString());
                if (null == itemTransform)
                {
                    break;
                }
                itemTransform.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// item点击响应
        /// </summary>
        /// <param name="sender"></param>
        void OnClickItem(GameObject sender)
        {
            if (null != itemRoot)
            {
                // Turning itemRoot off and on again triggers OnDisable and OnEnable on its active
                // children before the selection changes.
                itemRoot.gameObject.SetActive(false);
                itemRoot.gameObject.SetActive(true);
            }

            CreateMasterItem item = sender.GetComponent<CreateMasterItem>();
            if (null == item)
            {
                return;
            }

            // A click on the icon that is already selected does nothing, so the broadcast and the
            // CreateManager update happen only when the selection changes.
            if (curSelectedHeadIconID == item.HeadIconID)
            {
                return;
            }

            curSelectedHeadIconID = item.HeadIconID;

            if(itemRoot != null)
            {
                 itemRoot.BroadcastMessage("OnItemSelected", sender, SendMessageOptions.RequireReceiver);
            }

            // CreateManager.iconIndex is the shared selection that OnClickCreate and OnClickModify
            // read.
            CreateManager.iconIndex = curSelectedHeadIconID;
        }

        private void InitSelectedItem()
        {
            int serverId = TSingleton<UserData>.GetInstance().serverId;
            int charHead = TSingleton<UserData>.GetInstance().charHead;
            // Stored heads above 10000 are custom photos. The selection is set to _customIconId at
            // once, and the image is requested from SummonerIconMgr; its callback fetches it again
            // by id and shows it on the custom item. Any other head id is selected directly, and
            // if no item has that id nothing is selected.
            if (charHead > 10000)
            {
				TSingleton<SummonerIconMgr>.GetInstance().GetCharIcon(serverId, TSingleton<UserData>.GetInstance().charHead, (obj) => 
				{
					_OnCustomHeadIconUpdated(charHead, TSingleton<SummonerIconMgr>.GetInstance().GetCharIcon(serverId, charHead));
				});
                CreateManager.iconIndex = _customIconId;
                _SelIcon(_customIconId);
            }
            else
            {
                _SelIcon(TSingleton<UserData>.GetInstance().charHead);
            }
        }

        /// <summary>
        /// 创建按钮点击响应
        /// </summary>
        /// <param name="go"></param>
        private void OnClickCreate(GameObject go)
        {
            // Collapses the warning before validation; ShowMessage treats a scale x above zero as
            // visible.
            warnObj.transform.localScale = new Vector3(0, 0, 1);
            if (null == nameInput)
            {
                return;
            }

            if (!CheckPlayerName(nameInput.value))
            {
                return;
            }
            var createParam = new stCreatePlayerParam();          
            createParam.name = nameInput.value;

            // With the custom icon chosen, the request carries UpdateIconPositon and
            // _bNeedUploadIcon defers the photo upload until the create result arrives.
            if (CreateManager.iconIndex != _customIconId)
            {
                createParam.iconIndex = CreateManager.iconIndex;
            }
            else
            {
                _bNeedUploadIcon = true;
                createParam.iconIndex = UpdateIconPositon;
            }
                                 
            createParam.networkType = (byte)Device.GetNetworkState();
            createParam.device = Device.GetDeviceType();
            // The answer comes back as EUILogicEvent.CreatPlayerResult, handled in
            // _OnNotifyCreatPlayerResult.
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.CreatPlayer, createParam);
        }

        private bool CheckPlayerName(string inputName)
        {
            // Only null, empty and over-long names are rejected, each with its own message; a
            // whitespace-only name of up to 14 bytes passes.
            if (string.IsNullOrEmpty(inputName))
            {
                ShowMessage(UIHelper.getString(380));
                return false;
            }

            if (UIHelper.GetStringByteCount(inputName) > MaxPlayerNameByteCount)
            {
                ShowMessage(UIHelper.getString(279));
                return false;
            }

            return true;
        }

        public void ShowMessage(string msg)
        {
            // The label text is always set. An empty message plays the warning clip backwards from
            // its end to hide it, but only when the warning is visible (scale x above zero); any
            // other message replays the clip forward from the start.
            if (warnObj != null)
            {
                warnObj.GetComponentInChildren<UILabel>().text = msg;
                Animation warnAnim = warnObj.animation;
                if (msg == string.Empty)
                {
                    if (warnObj.transform.localScale.x > 0f)
                    {
                        string clipName = warnAnim.clip.name;
                        warnAnim[clipName].speed = -1f;
                        warnAnim[clipName].time = warnAnim[clipName].length;
                        warnAnim.Play();
                    }
                }
                else
                {
                    string clipName = warnAnim.clip.name;
                    warnAnim[clipName].speed = 1f;
                    warnAnim[clipName].time = 0f;
                    warnAnim.Play();
                }
            }
        }

        public override void Show()
        {
            base.Show();
        }

        public override bool Hide()
        {
            // The real hide is deferred: the back animation plays, WaitQuitCreateMaster waits its
            // length and then calls base.Hide, while this method returns true at once. The
            // coroutine is started by name, so the string must match the method.
            AbResMgr.Instance().StopTask(m_pTask);
            animation.Play("CreateMasterBackAnimation");
            StartCoroutine("WaitQuitCreateMaster", this.animation["CreateMasterBackAnimation"].length);
            ShowMessage(string.Empty);
            return true;
        }

        IEnumerator WaitQuitCreateMaster(float fTime)
        {
            yield return new WaitForSeconds(fTime);
            base.Hide();
        }

        /// <summary>
        /// 上传头像
        /// </summary>
        private void OnClickUpload(GameObject go)
        {
            Debug.Log("OnClickUpload");
            int iRet = -1;
            // Opens the native picker with 1 on Android and 0 on iOS; other platforms leave iRet
            // at -1. A nonzero result is only logged, and a picked photo arrives later in
            // _SelectPhotoResult.
            if (Application.platform == RuntimePlatform.Android)
            {
                iRet = SysServer.OpenSelPhotoView(1);
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                iRet = SysServer.OpenSelPhotoView(0);
            }

            if (iRet != 0)
            {
                Debug.Log("photo error");
            }
        }

        /// <summary>
        /// 修改名字和头像
        /// </summary>
        private void OnClickModify(GameObject go)
        {
            // Ignored while a custom photo upload is pending.
            if(this.IsUpLoadHeadIconIng)
            {
                return;
            }

            Debug.Log("OnClickModify");
            warnObj.transform.localScale = new Vector3(0, 0, 1);
            // A request is sent only when the selection differs from the stored head: the custom
            // selection uploads the photo file, and any other sends its icon id with an empty
            // path. A stored custom head such as 10005 never equals _customIconId, so selecting
            // the custom item again still uploads.
            if (CreateManager.iconIndex != TSingleton<UserData>.GetInstance().charHead)
            {
                ReqUpdateSummonerSend.SummonerSendData data = new ReqUpdateSummonerSend.SummonerSendData();
                if (CreateManager.iconIndex == _customIconId)
                {
                    _RequestCustomUpdateSummonerIcon();
                }
                else
                {
                    Debug.Log("CreateManager.iconIndex:" + CreateManager.iconIndex);
                    data.strPath = string.Empty;
                    data.iconId = CreateManager.iconIndex;
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UpdateSummonerIcon, data);
                }
            }
        }

        void _SelIcon(int iconId)
        {
            Debug.Log("_SelIcon iconId:" + iconId);
            // The first child whose HeadIconID matches is broadcast as selected and recorded in
            // both CreateManager.iconIndex and curSelectedHeadIconID; with no match nothing
            // changes. Unlike OnClickItem, an id that is already selected is not skipped.
            for (int i = 0; i < itemRoot.childCount; ++i)
            {
                CreateMasterItem item = itemRoot.GetChild(i).GetComponent<CreateMasterItem>();
                if (null != item && item.HeadIconID == iconId)
                {
                    Debug.Log("OnItemSelected");
                    if (itemRoot != null)
                    {
                        itemRoot.BroadcastMessage("OnItemSelected", item.gameObject, SendMessageOptions.RequireReceiver);
                    }
                    CreateManager.iconIndex = item.HeadIconID;
                    curSelectedHeadIconID = item.HeadIconID;
                    break;
                }
            }
        }

        public void _SelectPhotoResult(string strData)
        {
            // Entry point named to SysServer.SetRetMsg in _init. The argument is not read; the
            // path comes from SysServer.GetPhotoImgPath.
            Debug.Log("_SelectPhotoResult");
            string imagePath = SysServer.GetPhotoImgPath();
            Debug.Log("imagePath:" + imagePath);
            // An empty path is ignored, and a path whose file is missing shows an error message.
            if (imagePath != string.Empty)
            {
                if (!System.IO.File.Exists(imagePath))
                {
                    PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage
                    (
                        UIHelper.getString(383), MessageTipType.Default
                    );
                    return;
                }

                byte[] imageBytes = System.IO.File.ReadAllBytes(imagePath);
                Debug.Log("imageBytes" + imageBytes.Length);
                CreateManager.iconIndex = _customIconId;

                // LoadImage resizes the 85x85 texture to the decoded image's size.
                Texture2D texTmp = new Texture2D(85, 85);
                texTmp.LoadImage(imageBytes);
                Color clearColor = new Color(0f, 0f, 0f, 0f);
                // Pixels outside the circle centred at iHalf with radius iHalf become transparent.
                // Example: width 100 gives iHalf 50, so pixel (0,0) scores 2500+2500=5000 > 2500
                // and is cleared, while (50,10) scores 0+1600 and stays.
                int iHalf = texTmp.width >> 1;
                for (int i = 0; i < texTmp.width; ++i)
                {
                    for (int j = 0; j < texTmp.width; ++j)
                    {
                        if ((i - iHalf) * (i - iHalf) + (j - iHalf) * (j - iHalf) > iHalf * iHalf)
                        {
                            texTmp.SetPixel(i, j, clearColor);
                        }
                    }
                }
                // Apply uploads the changed pixels, without which the transparent corners would
                // not appear.
                texTmp.Apply();

                if (null != texTmp)
                {
                    // The photo is shown at once, and the custom item is selected on the next
                    // Update through _needSelCustom.
                    _OnCustomHeadIconUpdated(_customIconId, texTmp);
                    _needSelCustom = true;
                }
            }
        }

        private void _OnCustomHeadIconUpdated(int headIconID, Texture2D headIcon)
        {
            // Switches to the custom-photo layout: the big upload button is hidden, and the small
            // upload item and the custom item are shown with the new texture. The broadcast passes
            // the head id as its argument.
            _objItemUploadBig.SetActive(false);
            _objItemUploadLit.SetActive(true);
            _objItemCustom.SetActive(true);

            CreateMasterItem item = _objItemCustom.GetComponent<CreateMasterItem>();
            if (null != item)
            {
                item.UpdateItemInfo(headIconID, headIcon);
            }

            itemRoot.BroadcastMessage("OnItemSelected", headIconID, SendMessageOptions.RequireReceiver);
        }

        private void _RequestCustomUpdateSummonerIcon()
        {
            string strPath = string.Empty;
            // Mobile builds use the picker's current path, and other platforms use _imgPathEditor.
            // The upload goes out only if the file exists, which sets the in-progress flag;
            // otherwise an error message is shown and nothing is sent.
            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
            {
                strPath = SysServer.GetPhotoImgPath();
            }
            else
            {           
                strPath = _imgPathEditor;
            }

            ReqUpdateSummonerSend.SummonerSendData data = new ReqUpdateSummonerSend.SummonerSendData();
            data.strPath = strPath;
            data.iconId = _customIconId;
            if (System.IO.File.Exists(strPath))
            {
                _isUploadHeadIconIng = true;
                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UpdateSummonerIcon, data);
            }
            else
            {
                PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage
                (
                    UIHelper.getString(383), MessageTipType.Default
                );
            }
        }

        private void _OnNotifyCreatPlayerResult(object param)
        {
            // A null parameter is taken as success, and any other value is ignored here. On
            // success a pending custom photo upload is sent and ThirdPtfMgr is flagged that a role
            // was created.
            if (object.Equals(null, param))
            {
                Debug.Log("CreatePlayer success!");
                if (_bNeedUploadIcon)
                {
                    _RequestCustomUpdateSummonerIcon();
                }
                ThirdPtfMgr.Instance.bCreateRole = true;
            }
        }

        private void _OnUpdateSummonerIconResult(object param)
        {
            // The parameter must be a boxed int or the cast throws. A result of 0 shows an error;
            // any other id becomes the character's head.
            int iconId = (int)param;
            Debug.Log("_OnUpdateSummonerIconResult iconId:" + iconId);
            _isUploadHeadIconIng = false;
            if (iconId != 0)
            {
                TSingleton<UserData>.GetInstance().setCharHead(iconId);
                // Ids above 10000 keep the custom layout. Any other id restores the default one:
                // for example, a result of 5 hides the custom and small upload items and shows the
                // big upload button again.
                if (iconId > 10000)
                {
                    Debug.Log("_OnUpdateSummonerIconResult charHead:" + TSingleton<UserData>.GetInstance().charHead);
                    string strIconName = iconId.ToString() + ".jpg";
                    Debug.Log("_OnUpdateSummonerIconResult:" + strIconName);
                    int iServerID = TSingleton<UserData>.GetInstance().serverId;
                }
                else
                {
                    _objItemUploadBig.SetActive(true);
                    _objItemUploadLit.SetActive(false);
                    _objItemCustom.SetActive(false);
                }

                //不是注册提示。
                if (_isRegister == false)
                {
                    PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage
                    (
                         UIHelper.getString(382), MessageTipType.Default
                    );
                }
            }
            else
            {
                PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage
                (
                    UIHelper.getString(383), MessageTipType.Default
                );
            }
        }

        /// <summary>
        /// True from sending a custom photo upload until its result event arrives.
        /// </summary>
        public bool IsUpLoadHeadIconIng
        {
            get
            {
                return _isUploadHeadIconIng;
            }
        }
    }
}
