using UnityEngine;
using System;


public class TokuseiDiamondTap : Tokusei{
	public double times = 100;        //The rate at which this skill makes increment

	double CalcTimes(int tokuseiLevel){
		// Level 1 adds nothing. Level 3 lowers the taps needed per diamond by 200.
		return (tokuseiLevel - 1) * times;	//times * (level - 1)
	}

	public override void EnableTokusei (int index){
		int tokuseiLevel = GameControl.memberSoukoControl.soukoList.Find (x => x.soukoIndex == index).tokuseiLevel;
		if (tokuseiLevel > 0) {
			GameControl.tokuseiControl.tapDiamondFlg = true;
			// Fewer taps are needed per diamond. Disable adds the same amount back.
			GameControl.tokuseiControl.tapDiamond -= CalcTimes (tokuseiLevel);
		}
	}

	public override void DisableTokusei (int index){
		int tokuseiLevel = GameControl.memberSoukoControl.soukoList.Find (x => x.soukoIndex == index).tokuseiLevel;
		// The flag stays on while another party or quick member still holds this trait.
		GameControl.tokuseiControl.tapDiamondFlg = OtherHolderEnabled (index);
		if(tokuseiLevel > 0){
			GameControl.tokuseiControl.tapDiamond += CalcTimes (tokuseiLevel);
		}
	}

	//Tooltip description
	public override string GetTokuseiDescription (int index){
		int tokuseiLevel = 1;
		if (index >= 0){//get skilllevel normally
			tokuseiLevel = GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == index).tokuseiLevel;
		}

		string str = String.Empty;
		str +=
			(GameControl.tokuseiControl.tapDiamond) + " タップごとに\nダイヤモンドを 1 つ獲得";
		return str;
	}
}
