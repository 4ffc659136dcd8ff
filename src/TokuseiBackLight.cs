/*
 * A trait that raises or lowers the shared back-light count by one, but only when its member's
 * trait level is above 0. After each change it asks tokuseiControl to reload effects.
 */
using UnityEngine;

//スキル「後光差す」
public class TokuseiBackLight : Tokusei{

	public override void EnableTokusei (int index){
		int tokuseiLevel = GameControl.memberSoukoControl.soukoList.Find (x => x.soukoIndex == index).tokuseiLevel;
		if (tokuseiLevel > 0) {
			// This is a count, not a flag, so each Enable needs a matching Disable at the same
			// level above 0 for the count to return to where it started.
			GameControl.tokuseiControl.effectBackLight++;
			GameControl.tokuseiControl.ReloadEffect ();
		}			
	}

	public override void DisableTokusei (int index){
		int tokuseiLevel = GameControl.memberSoukoControl.soukoList.Find (x => x.soukoIndex == index).tokuseiLevel;
		// Like Enable, this counts only at level above 0.
		if (tokuseiLevel > 0) {
			GameControl.tokuseiControl.effectBackLight--;
			GameControl.tokuseiControl.ReloadEffect ();
		}
	}

	//Tooltip description
	public override string GetTokuseiDescription (int index){
		return "後光が差します";
	}
}
