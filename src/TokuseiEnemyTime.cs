/*
 * A trait that shortens the shared enemy delete time by 0.01 s per trait level, capped at 0.15 s.
 * Enable subtracts that amount from stageControl.deleteSeconds and Disable adds it back.
 */
using UnityEngine;

public class TokuseiEnemyTime : Tokusei {

	float CalcSeconds(int tokuseiLevel){
		// Levels above 15 stay at the cap. For example, level 7 gives 0.07 s, and level 20 gives
		// 0.15 s.
		return tokuseiLevel > 15? 0.15f	: 0.01f * tokuseiLevel;
	}

	public override void EnableTokusei (int index){
		int tokuseiLevel = GameControl.memberSoukoControl.soukoList.Find (x => x.soukoIndex == index).tokuseiLevel;
		// Enable subtracts and Disable adds the same value, so both calls must see the same level
		// for deleteSeconds to return to its start.
		GameControl.stageControl.deleteSeconds -= CalcSeconds (tokuseiLevel);
	}

	public override void DisableTokusei (int index){
		int tokuseiLevel = GameControl.memberSoukoControl.soukoList.Find (x => x.soukoIndex == index).tokuseiLevel;
		GameControl.stageControl.deleteSeconds += CalcSeconds(tokuseiLevel);
	}

	//Tooltip description
	public override string GetTokuseiDescription (int index){
		int tokuseiLevel = 1;
		if (index >= 0){//get skilllevel normally
			tokuseiLevel = GameControl.memberSoukoControl.soukoList.Find(x => x.soukoIndex == index).tokuseiLevel;
		}
		// An index below 0 shows level 1, written with two decimals as "0.01".
		return 
			"敵消滅までの時間を " + 
			CalcSeconds(tokuseiLevel).ToString("#0.00") + " 秒短縮\n" + 
			"※最大0.15秒";
	}
}
