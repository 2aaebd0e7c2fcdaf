/*
 * Drives a stack of at most two recommendation slots that slide in and out using legacy Animation
 * clips. Slots move between a pool (animList) and the shown list (_animList, where index 0 is the
 * newest). Add and Remove start coroutines that wait until running clips finish; Add then moves a
 * pool slot to the front, and Remove returns the front slot to the pool. Clicking a shown slot
 * reports its index through _onBuy, and BuyEquip then plays the matching purchase clip on that
 * slot and on ModelBuy. Start must run before Add, Remove or a click, because it creates
 * _animList.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RecommendAniamtion : MonoBehaviour
{
    /// <summary>
    /// Pool of idle slots. Start gives every slot in it a click handler, and slots come back here
    /// when they leave the shown list.
    /// </summary>
    public List<Animation> animList;
    public delegate void BuyHandler(int i);
    /// <summary>
    /// Slots currently shown, newest first. AddItem keeps this list at two entries or fewer.
    /// </summary>
    private List<Animation> _animList;
    public BuyHandler _onBuy = null;
    public GameObject ModelBuy = null;
    void Awake()
    {
        // Optional data component. When present, it overrides the enabled state, the pool and
        // ModelBuy set in the inspector.
        var data = GetComponent<XDataRecommendAniamtion>();
        if (data != null)
        {
            this.enabled = data.enabled;
            animList = data.animList;
            ModelBuy = data.ModelBuy;
        }
    }
    // Use this for initialization
    void Start()
    {
        _animList = new List<Animation>();
        for (int i = 0; i < animList.Count; i++)
        {
            // Handlers are bound only once, so only slots in the pool at Start can be clicked.
            // Each handler stays bound while its slot moves between the lists.
            UIEventListener.Get(animList[i].gameObject).onClick = OnClickBuy;
        }
    }
    void OnClickBuy(GameObject go)
    {
        if (_onBuy != null)
        {
           for (int i = 0; i < _animList.Count; i++ )
           {
               // The matched position is the index passed to _onBuy. For example, clicking the
               // older of two shown slots gives 1.
               if (_animList[i] == go.animation)
               {
                   _onBuy(i);
                   return;
               }
           }
        }
    }
    public void Add(string iconStr)
    {
        if (gameObject.active)
            StartCoroutine(AddEquip(iconStr));
    }
    delegate void Fun();
    IEnumerator AddEquip(string iconStr)
    {
        // Waits one slot at a time until no clip on any shown or pooled slot is playing, so a new
        // slot never starts while another is still moving. The count is checked again after each
        // frame because other coroutines can change the lists in the meantime.
        for(int i =0;i<_animList.Count;i++)
        {
            while (i < _animList.Count && _animList[i].isPlaying)
            {
                yield return null;
            }
        }
        for (int i = 0; i < animList.Count; i++)
        {
            while (i < animList.Count && animList[i].isPlaying)
            {
                yield return null;
            }
        }
        GameObject go = AddItem();
        // The slot object must have a child named Icon that holds a UISprite.
        UISprite icon = go.transform.FindChild("Icon").GetComponent<UISprite>();
        UIHelper.SetSprite(icon, iconStr);
    }
    private GameObject AddItem()
    {
        // Each branch takes animList[0] to the front of the shown list. Speed is set back to 1
        // because UpEquip leaves it at -1.
        if (_animList.Count == 0)
        {
            if (animList.Count > 0)
            {
                _animList.Add(animList[0]);
                _animList[0]["EquipShow1"].speed = 1;
                _PlayAnim(_animList[0], "EquipShow1");
                animList.Remove(animList[0]);
                return _animList[0].gameObject;
            }
            return null;
        }
        else if (_animList.Count == 1)
        {
            if (animList.Count > 0)
            {
                _animList.Insert(0, animList[0]);
                _animList[0]["EquipShow1"].speed = 1;
                _PlayAnim(_animList[0], "EquipShow1");
                // The older slot only plays EquipShow2 while its local y is above -180.
                if (_animList[1].gameObject.transform.localPosition.y>-180)
                {
                    _animList[1]["EquipShow2"].speed = 1;
                    _PlayAnim(_animList[1], "EquipShow2");
                }
               
                animList.Remove(animList[0]);
                return _animList[0].gameObject;
            }
            return null;
        }
        else if(_animList.Count == 2)
        {
            if (animList.Count > 0)
            {
                // With two slots already shown, the new slot enters and the old front plays
                // EquipShow2. The old second slot plays EquipShow3 and goes back to the pool, so
                // two slots stay shown.
                _animList.Insert(0, animList[0]);
                _animList[0]["EquipShow1"].speed = 1;
                _PlayAnim(_animList[0], "EquipShow1");
                _animList[1]["EquipShow2"].speed = 1;
                _PlayAnim(_animList[1], "EquipShow2");
                _animList[2]["EquipShow3"].speed = 1;
                _PlayAnim(_animList[2], "EquipShow3");
                // The slot is added to the pool before the Remove below, which drops the first
                // match, that is, the slot just moved to the front.
                animList.Add(_animList[2]);
                animList.Remove(animList[0]);
                _animList.Remove(_animList[2]);
                return _animList[0].gameObject;
            }
                
            return null;
        }
        return null;
    }
    public void Remove()
    {
        if (gameObject.activeInHierarchy)
            StartCoroutine(RemoveEquip());
    }
    IEnumerator RemoveEquip()
    {
        for (int i = 0; i < animList.Count; i++)
        {
            while (i < animList.Count && animList[i].isPlaying)
            {
                yield return null;
            }
        }
        // Reverses EquipShow1 on the front slot and returns it to the pool, then reverses
        // EquipShow2 on the slot that moved up to index 0.
        UpEquip(0, 1);
        RemoveItem(0);
        UpEquip(0, 2);
    }
    void RemoveItem(int i)
    {
        if (i < _animList.Count)
        {
            animList.Add(_animList[i]);
            _animList.Remove(_animList[i]);
        }
    }
    public void BuyEquip(int i, string icon, int type)
    {
        if (i < _animList.Count)
        {
            animList.Add(_animList[i]);
            // Clip names count from one, so buying index 0 plays EquipBuy1 here and on ModelBuy.
            _animList[i].Play("EquipBuy" + (i + 1));
            _animList.Remove(_animList[i]);
            // When the front slot is bought, the remaining slot, now at index 0, reverses
            // EquipShow2 to take its place.
            if (i == 0)
            {
                UpEquip(0, 2);
            }
            if (ModelBuy != null)
            {
                
                UISprite sprite = ModelBuy.transform.FindChild("Icon").GetComponent<UISprite>();
                UIHelper.SetSprite(sprite, icon);
                ModelBuy.animation.Play("EquipBuy" + (i + 1));
               

            }
        }
    }
    void UpEquip(int i, int j)
    {
        if (i < _animList.Count)
        {
            // Starting at the clip's end with speed -1 plays it backwards. DownEquip plays the
            // same clip forwards from 0.
            _animList[i]["EquipShow" + j].time = _animList[i]["EquipShow" + j].length;
            _animList[i]["EquipShow" + j].speed = -1;
            _animList[i].Play("EquipShow" + j);
        }
    }
    void DownEquip(int i, int j)
    {
        if (i < _animList.Count)
        {
            _animList[i]["EquipShow" + j].time = 0;
            _animList[i]["EquipShow" + j].speed = 1;
            _animList[i].Play("EquipShow" + j);
        }
    }
    void Swap()
    {
        if (_animList.Count >= 2)
        {
            // Swaps the two shown entries so their indices still match what is on screen after the
            // swap clips play.
            _animList[0].Play("EquipSwap1");
            _animList[1].Play("EquipSwap2");
            Animation temp = _animList[0];
            _animList[0] = _animList[1];
            _animList[1] = temp;
        }
    }
    void up()
    {
        
    }
   
    IEnumerator DelayEffect(float time,int i)
    {
        yield return new WaitForSeconds(time);
        if (ModelBuy != null)
        {
            ModelBuy.animation.Play("EquipBuy" + (i + 1));
        }
    }
    IEnumerator DelayFun(Fun fun,float time)
    {
        yield return new WaitForSeconds(time);
        fun();
    }
    private static void _PlayAnim(Animation anim, string clipName)
    {
        if (anim != null)
        {
            // A pooled slot may be inactive, so it is activated before its clip plays.
            if (!anim.gameObject.activeSelf)
            {
                anim.gameObject.SetActive(true);
            }
            anim.Play(clipName);
        }
    }
}
