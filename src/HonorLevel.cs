/*
 * Shows an honor title sprite chosen by an icon ID. ShowHonorLevel parses and stores the ID, and
 * then the ZoneLevel setter redraws the sprite through HonorDataImageManager, so the ID must be
 * stored before that setter runs.
 */
using UnityEngine;
using selneRo.DataManager.HonorData;
using xGameUtility;

public class HonorLevel : MonoBehaviour
{
	public void ShowHonorLevel(int level, int zoneLevel, string IconId)
	{
		// A string that fails to parse sets iIconID to 0, and that 0 is then used for the lookup.
		int.TryParse(IconId, out this.iIconID);
		this.ZoneLevel = zoneLevel;
		this.Level = level;
	}

	private void Awake()
	{
		if (!this._bInit)
		{
			this._Init();
		}
	}

	private void _Init()
	{
		this._InitComponent();
		this._bInit = true;
	}

	private void _InitComponent()
	{
		Transform transform = base.transform;
		this._spHonorTitle = transform.Find("HonorTitle").GetComponent<UISprite>();
	}

	public int ZoneLevel
	{
		set
		{
			this.iZoneLevel = value;
			// Every assignment redraws the title, even when the value is unchanged.
			this._SetHonorInfo(this.iIconID);
		}
	}

	public int Level
	{
		set
		{
			// Level is only stored and never changes the sprite.
			if (this.iLevel != value)
			{
				this.iLevel = value;
			}
		}
	}

	private void _SetHonorInfo(int IconId)
	{
		if (this._spHonorTitle != null)
		{
			HonorImageData honorImageData = null;
			if (TSingleton<HonorDataImageManager>.GetInstance().GetImageDateByID(IconId, ref honorImageData))
			{
				this._spHonorTitle.spriteName = honorImageData.RankDesc;
			}
			this._spHonorTitle.MarkAsChanged();
		}
	}

	private bool _bInit;

	private UISprite _spHonorTitle;

	private int iZoneLevel = -1;

	private int iIconID = -1;

	private int iLevel = -1;
}
