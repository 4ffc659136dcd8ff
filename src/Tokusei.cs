using UnityEngine;

//all Tokusei(skill) must inherit this class
public abstract class Tokusei : MonoBehaviour {
	/// <summary>
	/// Enable and Disable must undo each other so that shared totals return to their base when a
	/// member leaves.
	/// </summary>
	public abstract void EnableTokusei(int memberIndex);
	public abstract void DisableTokusei(int memberIndex);
	public abstract string GetTokuseiDescription (int memberIndex);        

	/// <summary>
	/// Whether a party or quick member other than memberIndex still holds this trait above level 0,
	/// so that a shared flag stays on when one of its holders leaves.
	/// </summary>
	protected bool OtherHolderEnabled (int memberIndex){
		MemberSoukoControl msc = GameControl.memberSoukoControl;
		return msc.soukoList.Exists (x => x.soukoIndex != memberIndex && x.tokuseiLevel > 0 && (msc.CheckMember (x.soukoIndex) || msc.CheckQuick (x.soukoIndex)) && x.GetParameterManagement ().GetComponent (GetType ()) != null);
	}


}
