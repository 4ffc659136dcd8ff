/*
 * A trait that adds level × times to the shared boss-time multiplier on Enable and subtracts the
 * same amount on Disable. The tooltip shows that amount as a percentage.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class TokuseiBossTime : Tokusei{
	
	public double times = 0.1;    //The rate at which this skill makes increment.

	double CalcTimes(int tokuseiLevel){
		return tokuseiLevel * times;	//times * level
	}

	public override void EnableTokusei (int index){
		int tokuseiLevel = GameControl.memberSoukoControl.soukoList.Find (x => x.soukoIndex == index).tokuseiLevel;
		// There is no level check, so level 0 adds 0. Disable must see the same level as Enable,
		// or the shared value is left shifted.
		GameControl.tokuseiControl.bossTimeMulti += CalcTimes (tokuseiLevel);
	}

	public override void DisableTokusei (int index){
		int tokuseiLevel = GameControl.memberSoukoControl.soukoList.Find (x => x.soukoIndex == index).tokuseiLevel;
		GameControl.tokuseiControl.bossTimeMulti -= CalcTimes (tokuseiLevel);
	}

	//Tooltip description
	public override string GetTokuseiDescription (int index){
		// An index below 0 shows the level-1 text. For example, level 3 gives 3 × 0.1 × 100, shown
		// as "30.0 %".
		int tokuseiLevel = 1;
		if (index >= 0){//get skilllevel normally
			tokuseiLevel = GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == index).tokuseiLevel;
		}

		string str = String.Empty;

		str += 
			"ボス戦の残り時間が\n" + 
			(CalcTimes(tokuseiLevel) * 100).ToString("#0.0") + " %アップ";
		return str;
	}
}
