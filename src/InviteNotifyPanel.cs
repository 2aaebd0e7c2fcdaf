/*
 * Panel on the NGUIBasePanel show/hide cycle that waits until the first Show to set itself up.
 * _Init binds the click handler to NotifyButton when that reference is set and raises _bInit, so
 * later shows skip the binding.
 */
using UnityEngine;

public class InviteNotifyPanel : NGUIBasePanel
{
	private GameObject NotifyButton;
	private Transform NotifyListRoot;
	private GameObject NotifyItemPrefab;
	
	private bool _bInit;
	
	protected override void Awake()
	{
		base.Awake();
	}
	
	public override void Show()
	{
		base.Show();

		if ( !_bInit )
		{
			_Init();
		}
	}
	
	public override bool Hide()
	{
		return base.Hide();
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
	
	private void _Init()
	{
        if (NotifyButton != null)
        {
            UIEventListener.Get(NotifyButton).onClick = _OnClickNotifyButton;
        }
		
		_bInit = true;
	}
	
	private void _OnClickNotifyButton(GameObject go)
	{
	}
	
	private void _UpdateNotifyList()
	{
        if (NotifyListRoot == null || NotifyItemPrefab == null)
            return;
	}    
}
