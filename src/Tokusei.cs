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


}
