/*
 * A text-entry dialog. Show fills the titles, stores a submit callback, opens the panel, focuses
 * the input and sets its character budget. Initialize wires the click, submit and change handlers.
 * On submit, the visible label text is copied into the static InputContent before the callback
 * runs. Typing widens the NGUI character limit by how many single-byte characters are present.
 * Hide drops the callback and resets the input settings.
 */
using UnityEngine;

using selneRo.GameLogic.UILogic;

public class InputPanel : NGUIBasePanel
{
	public UILabel		Title;
	public UILabel		SubTitle;
	public UIInput		Input;
	
	/// <summary>
	/// Static, so it is shared by all instances: each panel that initializes overwrites it with its
	/// own input, and the last one wins.
	/// </summary>
	public static UIInput 	CurrentInput;	
	public static string InputContent{ get; set; }
	
	private int 	CharLimit;
	
	public string roomPw ;
	public string into_roomPw;

	private UILabel		lbInput;
	
	private UIWidget	bg;
	
	public delegate void SubmitHandler();
	
	/// <summary>
	/// Only set by Show and cleared by Hide, so a submit reaches only the caller of the most recent
	/// Show.
	/// </summary>
	public event SubmitHandler  mCallBack;
	
	public void Show( string strTitle, string strSubTitle, int charLimit, SubmitHandler callback,float alpha )
	{
		if( Title != null )
		{
			Title.text = strTitle;
		}
		
		if( SubTitle != null )
		{
			SubTitle.text = strSubTitle;
		}
		
		mCallBack = callback;
		this.Show();
		
		if( Input != null )
		{
			Input.isSelected = true;
			CharLimit = charLimit;
			// This is only the starting value; _OnChangedValue recomputes the limit on every edit
			// from the stored CharLimit.
			Input.characterLimit =  CharLimit;
		}
		
		if( bg )
		{
			bg.alpha = alpha;
		}
	}
	
	private void _OnClickInput( GameObject go )
	{
		if( lbInput != null )
		{
			
			lbInput.text = string.Empty;
			Input.value = string.Empty;
			
			Input.isSelected = true;
		}
	}
	
	private void _OnSubmitInput()
	{
		if( lbInput != null )
		{
			// Reads the "Content" label rather than Input.value. If that label was never found,
			// InputContent keeps whatever an earlier submit stored.
			InputContent = lbInput.text;
		}

		if( mCallBack!=null )
		{
			mCallBack();
		}
	}
	
	private void _OnChangedValue()
	{
		if( Input != null )
		{
			string scontent = Input.value;
			int charcount = GetChineseCount(scontent);
			// The limit is doubled, then reduced by one for each character with a non-zero high
			// byte. With CharLimit 8 and "ab中文", two characters count, giving a limit of 16 - 2 =
			// 14.
			Input.characterLimit =   2 * CharLimit -  charcount;
		}
	}
	
	protected override void Initialize()
	{
		_InitComponent();		
	}
	
	private void _InitComponent()
	{		
		Transform opts = transform;
		
		UIHelper.CheckComponent( Title );
		UIHelper.CheckComponent( SubTitle );
		UIHelper.CheckComponent( Input );
		CurrentInput = Input;
		
		roomPw=UIStringHelper.GetUIStringInfo(537);
		into_roomPw=UIStringHelper.GetUIStringInfo(536);
		
		bg = opts.Find("Bg").GetComponent<UIWidget>();
		
		GameObject inputobj = Input.gameObject;
		if( inputobj != null )
		{	
			lbInput = inputobj.transform.Find( "Content" ).GetComponent<UILabel>();
			if( lbInput != null )
			{
				lbInput.text = string.Empty;				
			}
						
			UIEventListener.Get( inputobj ).onClick = _OnClickInput;
			
			//输入框设置
			Input.keyboardType = UIInput.KeyboardType.Default;
			
			EventDelegate onsubmit = new EventDelegate();
			// The handler is bound by its method name as a string, so renaming _OnSubmitInput
			// breaks submission without a compile error.
			onsubmit.Set( this, "_OnSubmitInput" );
			Input.onSubmit.Add( onsubmit );
		}
		
		GameObject returnobj = opts.Find( "Button_Return" ).gameObject;
		if( returnobj != null )
		{
			UIEventListener.Get( returnobj ).onClick = _OnClickReturn;
		}
		
		EventDelegate.Add( Input.onChange, _OnChangedValue );
	}
	
	private void _OnClickReturn( GameObject go )
	{	
		this.Hide();
	}
	
	public override bool Hide ()
	{
		// Clearing the callback and resetting validation, keyboard type and limit keeps one
		// caller's settings from carrying into the next Show.
		mCallBack = null;
		if( Input != null )
		{
			Input.value = string.Empty;
			
			Input.validation = UIInput.Validation.None;
			Input.keyboardType = UIInput.KeyboardType.Default;
			Input.characterLimit = 0;
		}
		return base.Hide ();
	}
	
	/// <summary>
	/// Counts the characters of the specified str whose high byte is not zero.
	/// </summary>
	/// <returns>The count.</returns>
	/// <param name="str">String.</param>
	private int GetChineseCount(string str)
	{
		int count = 0;
				
		byte[] sarr =   System.Text.Encoding.Unicode.GetBytes(str);
		for (int i = 0; i < sarr.Length; i++)
		{
			// Unicode here is UTF-16 little-endian, so odd indices hold each code unit's high
			// byte. For "a中", the bytes are 61 00 2D 4E; only 4E is non-zero, so the count is 1.
			if (i % 2 == 1)
			{
				if(sarr[i] > 0)
				{
					count++;
				}
			}
		}
		
		return count;
	}
	
	protected override void Awake ()
	{
		// When the XDataInputPanel component is present, its enabled flag and widget references
		// replace this panel's own before base initialization runs.
		XDataInputPanel datacomp = this.GetComponent<XDataInputPanel>();  		
		if( datacomp != null )
		{
			this.enabled	= datacomp.enabled;
			this.Title		= datacomp.Title;
			this.SubTitle	= datacomp.SubTitle;
			this.Input		= datacomp.Input;
		}
		
		base.Awake();
	}
}
