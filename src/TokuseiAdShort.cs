using UnityEngine;

//スキル「広告短縮」
public class TokuseiAdShort : Tokusei{

	public override void EnableTokusei (int index){
		int tokuseiLevel = GameControl.memberSoukoControl.soukoList.Find (x => x.soukoIndex == index).tokuseiLevel;
		if (tokuseiLevel > 0) {
			// This is a shared flag, not a count. One Disable clears it even if another holder
			// remains.
			GameControl.skillControl.adShortFlg = true;
		}
	}

	public override void DisableTokusei (int index){
		int tokuseiLevel = GameControl.memberSoukoControl.soukoList.Find (x => x.soukoIndex == index).tokuseiLevel;
		// The flag is cleared whatever the level is.
		GameControl.skillControl.adShortFlg = false;
	}

	//Tooltip description
	public override string GetTokuseiDescription (int index){
		return "広告再生可能までの時間が短くなる";
	}
}
