using UnityEngine;

//all Skill must inherit this class
public abstract class Skill : MonoBehaviour {
	/// <summary>
	/// i is the party slot of the member that uses the skill; the return value is the cooldown in
	/// seconds that SkillControl waits before the slot can use a skill again.
	/// </summary>
	public abstract int GetCoolDownTime();
	public abstract int UseSkill(int i);
	/// <summary>
	/// index is a soukoIndex; a negative index asks for a level 1 preview.
	/// </summary>
	public abstract string GetSkillDescription(int index);


}
