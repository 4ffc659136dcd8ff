using UnityEngine;

//スキル「広告ラーナ」
public class TokuseiAdBonus : Tokusei{

	public override void EnableTokusei (int index){
		int tokuseiLevel = GameControl.memberSoukoControl.soukoList.Find (x => x.soukoIndex == index).tokuseiLevel;
		if (tokuseiLevel > 0) {
			// This is a shared flag, not a count. Disable keeps it on while another holder remains.
			GameControl.tokuseiControl.adBonus = true;
		}
	}

	public override void DisableTokusei (int index){
		int tokuseiLevel = GameControl.memberSoukoControl.soukoList.Find (x => x.soukoIndex == index).tokuseiLevel;
		// The flag stays on while another party or quick member still holds this trait.
		GameControl.tokuseiControl.adBonus = OtherHolderEnabled (index);
	}

	//Tooltip description
	public override string GetTokuseiDescription (int index){
		return "動画視聴時のダイヤモンド数が\n 1 増える";
	}
}
