/*
 * Fills four labels with one battle record's type name, win rate, win count and loss count. Awake
 * may first take the labels and enabled flag from an XDataInitFightCapacityScript on the same
 * GameObject, so initValue should run after Awake.
 */
using System;
using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager.Char;
using UnityEngine.SocialPlatforms;

namespace selneRo.Project.Assets.Scripts.GameHallScript.CharInfo
{
	public class InitFightCapacityScript : MonoBehaviour {
	    public UILabel TypeName ;
	    public UILabel WinRate ;
	    public UILabel WinTimes ;
	    public UILabel LoseTimes ;
		// Use this for initialization
		void Start () {
			
		}
		
		public void initValue(FightingCapacityData _data){
			int typeId = _data.typeID;
			// A typeID outside 1 to 4 leaves TypeName's text unchanged.
			switch(typeId){
			case 1:
				TypeName.text = "PVP";
				break;
			case 2:
				TypeName.text = "PVE";
				break;
			case 3:
				TypeName.text = UIHelper.getString(174);
				break;
			case 4:
				TypeName.text = UIHelper.getString(110);
				break;
			}
			
			float winRate;
			// Zero battles would divide by zero, so the rate is set to 0 instead.
			if(_data.battleTimes == 0){
				winRate = 0.0f;
			}else{
				winRate = (float)_data.winTimes/_data.battleTimes;
			}
			
			// The rate is a fraction, not a percentage: 7 wins in 10 battles shows 0.7, and 2 in 3
			// shows 0.7 after rounding.
			WinRate.text = System.Math.Round(winRate,1).ToString();
			WinTimes.text = _data.winTimes.ToString();
			// Any battle not won counts as a loss here.
			LoseTimes.text = (_data.battleTimes - _data.winTimes).ToString();
		}
		
	    void Awake() {
	        XDataInitFightCapacityScript t_component = GetComponent<XDataInitFightCapacityScript>();
	        if( null != t_component) {
	            this.enabled = t_component.enabled;
	            this.TypeName = t_component.TypeName;
		        this.WinRate = t_component.WinRate;
		        this.WinTimes = t_component.WinTimes;
		        this.LoseTimes = t_component.LoseTimes;
	        }
	    }
	}
}
