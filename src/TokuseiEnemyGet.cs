/*
 * A trait that adds level × times to the shared capture multiplier on Enable and removes it on
 * Disable. The tooltip gives both the bonus for this level and the current overall capture rate.
 */
using UnityEngine;
using System;


public class TokuseiEnemyGet : Tokusei {
	public double times = 0.1;        //The rate at which this skill makes increment

	double CalcTimes(int tokuseiLevel){
		return tokuseiLevel * times;	//times * level
	}

	public override void EnableTokusei (int index){
		int tokuseiLevel = GameControl.memberSoukoControl.soukoList.Find (x => x.soukoIndex == index).tokuseiLevel;
		// Repeated Enable calls stack, and each must be undone by a Disable at the same level.
		GameControl.tokuseiControl.enemyGetMulti += CalcTimes (tokuseiLevel);
	}

	public override void DisableTokusei (int index){
		int tokuseiLevel = GameControl.memberSoukoControl.soukoList.Find (x => x.soukoIndex == index).tokuseiLevel;
		GameControl.tokuseiControl.enemyGetMulti -= CalcTimes (tokuseiLevel);
	}

	//Tooltip description
	public override string GetTokuseiDescription (int index){
		int tokuseiLevel = 1;
		if (index >= 0){//get skilllevel normally
			tokuseiLevel = GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == index).tokuseiLevel;
		}
		// The bonus line for level 2 reads "20.0 %". The current line is chanceValue ×
		// enemyGetMulti × 100, so 0.05 × 1.2 would read "6.0 %".
		string str = String.Empty;
		str += 
			"敵の捕獲率が " + 
			(CalcTimes(tokuseiLevel) * 100 ).ToString("#0.0") + " %アップ\n" +
			"(現在： " +
			(GameControl.monsterGetControl.chanceValue * GameControl.tokuseiControl.enemyGetMulti * 100 ).ToString("#0.0") + " %)";
		return str;
	}
}
