using UnityEngine;

//スキル「広告短縮」
public class TokuseiAdShort : Tokusei{

	public override void EnableTokusei (int index){
		int tokuseiLevel = GameControl.memberSoukoControl.soukoList.Find (x => x.soukoIndex == index).tokuseiLevel;
		if (tokuseiLevel > 0) {
			// This is a shared flag, not a count. Disable keeps it on while another holder remains.
			GameControl.skillControl.adShortFlg = true;
		}
	}

	public override void DisableTokusei (int index){
		int tokuseiLevel = GameControl.memberSoukoControl.soukoList.Find (x => x.soukoIndex == index).tokuseiLevel;
		// The flag stays on while another party or quick member still holds this trait.
		GameControl.skillControl.adShortFlg = OtherHolderEnabled (index);
	}

	//Tooltip description
	public override string GetTokuseiDescription (int index){
		return "広告再生可能までの時間が短くなる";
	}
}
