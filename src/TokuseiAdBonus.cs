using UnityEngine;

//スキル「広告ラーナ」
public class TokuseiAdBonus : Tokusei{

	public override void EnableTokusei (int index){
		int tokuseiLevel = GameControl.memberSoukoControl.soukoList.Find (x => x.soukoIndex == index).tokuseiLevel;
		if (tokuseiLevel > 0) {
			// This is a flag, not a counter. If two members hold this trait, disabling one clears
			// it for both.
			GameControl.tokuseiControl.adBonus = true;
		}
	}

	public override void DisableTokusei (int index){
		int tokuseiLevel = GameControl.memberSoukoControl.soukoList.Find (x => x.soukoIndex == index).tokuseiLevel;
		// The flag is cleared whatever the level is.
		GameControl.tokuseiControl.adBonus = false;
	}

	//Tooltip description
	public override string GetTokuseiDescription (int index){
		return "動画視聴時のダイヤモンド数が\n 1 増える";
	}
}
