/*
 * One hero cell in a store list. Awake pulls references from an optional XDataCharHeroItem and
 * caches the "Icon" child's scale and position tweens. UpdateHeroItem stores the store item, looks
 * up its character data, refreshes b_own and loads the head texture. b_own then drives every
 * visual reaction: unowned heroes only toggle gray, while owned ones change color and play the
 * tweens forward or in reverse.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using xGameData;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;
using xGameData.Charactor.ConcreteCharactor.DynamicCharactor;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using selneRo.Project.Assets.Scripts.UIDataManager;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager.Char;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic;

namespace selneRo.Project.UIScript {

	public class CharHeroItem : MonoBehaviour 
	{
		
		public UITexture		HeroIcon;
		public GameObject		HightLight;

		private StoreItem		_storeHeroItem;
		
		private bool			b_own;
		private TweenScale		_tweenScale;
		private TweenPosition	_tweenPosition;
		
		private Transform		mTransIcon;

		/// <summary>
		/// Multiplying by half grey is what dims owned heroes that are not selected; the select
		/// color white restores them.
		/// </summary>
		private Color			_clrNoSelect = new Color( 0.5f, 0.5f, 0.5f );
		private Color			_clrSelect = Color.white;

		public StoreItem StoreHeroItem { get { return _storeHeroItem; } }
		
		/// <summary>
		/// Setting this also re-greys the icon right away, unlike assigning b_own directly.
		/// </summary>
		public bool	IsOwn { get { return b_own; } set { b_own = value; _SetGray(); } }
		
		void Awake()
		{
			XDataCharHeroItem datacomp = this.GetComponent<XDataCharHeroItem>();    
			if( datacomp != null )
			{
				this.enabled			= datacomp.enabled;
				this.HeroIcon			= datacomp.HeroIcon;
				this.HightLight			= datacomp.HightLight;
			}

			mTransIcon = this.transform.Find( "Icon" );
			// The "Icon" child must exist, or Find returns null and this GetComponent call throws.
			// The tween fields may still be null, which is why each Play call checks them.
			_tweenScale = mTransIcon.GetComponent< TweenScale >();					
			_tweenPosition = mTransIcon.GetComponent< TweenPosition >();
		}
		
		void UpdateHeroItem( StoreItem storeItem ) 
		{
			if( storeItem == null ) return;

			// The item is stored before the data lookup, so StoreHeroItem changes even when the
			// lookup below returns early and skips the ownership and icon refresh.
			_storeHeroItem = storeItem;
			
			int itemid				= _storeHeroItem.ItemID;
			DynamicCharactorData dc	= DynamicCharactorDataMgr.GetInstance().GetData( itemid );
			if( dc == null ) return;

			// 是否拥有
			UpdateOwn();
						
			HeroPictureManager.Instance.GetHeroHeadTexture2( dc.RoleID , delegate(Texture2D tex) 
			{
				// The texture is applied only inside this callback, and only while HeroIcon is
				// assigned.
				if( HeroIcon!=null ) HeroIcon.mainTexture = tex;
			});
		}
		
		/// <summary>
		/// 是否拥有
		/// </summary>
		public void UpdateOwn()
		{
			IEnumerator itr = UserData.GetInstance().FinderHeroByFun( delegate( CharHeroData hero )
			{ 
				return hero.hero_id == _storeHeroItem.ItemID; 
			});			
			// A single successful MoveNext is enough: any user hero whose hero_id equals the store
			// item id marks the cell as owned.
			if( itr.MoveNext() ) //已有
			{
				HeroIcon.Gary = false;
				b_own = true;
			}
			else
			{
				if( HeroIcon != null )
				{
					HeroIcon.Gary = true;
					b_own = false;
				}
			}
		}
		
		public void OnSelectFrist()
		{
			// An unowned hero does not animate when selected; it only drops the grey so it stands
			// out, matching the selected branch of OnItemSelected.
			if( !b_own ) 
			{
				HeroIcon.Gary = false;
				return;
			}
			
			HeroIcon.color = _clrSelect;
			if( _tweenScale != null ) _tweenScale.PlayForward();
			if( _tweenPosition != null ) _tweenPosition.PlayForward();
		}
		
		private void _SetGray()
		{
			HeroIcon.Gary = !b_own;
		}
		
		void OnItemSelected( GameObject selectedItem )
		{
			if( HeroIcon == null ) return;
			
			// Every cell receives the selected object. Only the matching one plays its tweens
			// forward; the others play them in reverse, or go grey if not owned.
			if( selectedItem == this.gameObject )
			{
				if( !b_own ) 
				{
					HeroIcon.Gary = false;
					return;
				}
				
				HeroIcon.color = _clrSelect;
				if( _tweenScale != null ) _tweenScale.PlayForward();
				if( _tweenPosition != null ) _tweenPosition.PlayForward();
			}
			else
			{
				if( !b_own ) 
				{
					HeroIcon.Gary = true;
					return;
				}

				HeroIcon.color = _clrNoSelect;
				if( _tweenScale != null ) _tweenScale.PlayReverse();
				if( _tweenPosition != null ) _tweenPosition.PlayReverse();
			}
		}
		
		void ResetHeroItem()
		{
			if( mTransIcon != null ) 
			{
				// This sets the icon's local scale and position directly and dims it, without
				// touching the tweens.
				mTransIcon.localScale		= Vector3.one;
				mTransIcon.localPosition	= Vector3.zero;
				HeroIcon.color				= _clrNoSelect;
			}
		}
	}
}
