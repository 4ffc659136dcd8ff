using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Takes a dragged icon. On a party or quick slot the dragged monster goes into the slot: from
/// storage, the slot's old monster's trait is disabled and the new one's enabled; from another
/// slot, the two slots swap. On a fusion slot (GouseiControl's index1Image or index2Image) the
/// monster becomes that fusion parent.
/// </summary>
public class DropObject : MonoBehaviour, IDropHandler {

	public void OnDrop (PointerEventData eventData) {
		// ドラッグできないアイコンからは受け取らない
		SoukoIconControl from = eventData.pointerDrag.GetComponent<SoukoIconControl> ();
		if (!eventData.pointerDrag.GetComponent<DragObject> ().enabled || from.index < 0) {
			return;
		}
		if (!GameControl.memberSoukoControl.soukoList.Exists (x => x.soukoIndex == from.index)) {
			return;
		}

		bool dropped = false;
		GouseiControl gc = GameControl.gouseiControl;
		if (gameObject == gc.index1Image.gameObject) {
			dropped = DropGousei (from, 1);
		} else if (gameObject == gc.index2Image.gameObject) {
			dropped = DropGousei (from, 2);
		} else {
			SoukoIconControl to = GetComponent<SoukoIconControl> ();
			if (to != null && to != from && (to.memberFlg || to.quickFlg)) {
				dropped = DropMember (from, to);
			}
		}
		if (dropped) {
			GameControl.soundControl.PlayDropSE ();
		}
	}

	/// <summary>
	/// Both party and quick slots apply their traits, so only a monster coming from storage
	/// changes which traits are on.
	/// </summary>
	private bool DropMember (SoukoIconControl from, SoukoIconControl to) {
		MemberSoukoControl msc = GameControl.memberSoukoControl;
		int newIndex = from.index;
		int oldIndex = to.index;
		if (newIndex == oldIndex) {
			return false;
		}
		if (from.memberFlg || from.quickFlg) {
			// 枠どうしの入れ替え
			SetSlot (from, oldIndex);
			SetSlot (to, newIndex);
		} else {
			// 倉庫から：前のモンスターの特性を外し、新しいモンスターの特性を付ける
			if (oldIndex >= 0 && msc.soukoList.Exists (x => x.soukoIndex == oldIndex)) {
				msc.soukoList.Find (x => x.soukoIndex == oldIndex).GetParameterManagement ().DisableTokusei (oldIndex);
			}
			SetSlot (to, newIndex);
			msc.soukoList.Find (x => x.soukoIndex == newIndex).GetParameterManagement ().EnableTokusei (newIndex);
			// 合成枠に選ばれていたモンスターなら合成枠を空にする（使用中のモンスターは合成できない）
			GouseiControl gc = GameControl.gouseiControl;
			if (newIndex == gc.soukoIndex1 || newIndex == gc.soukoIndex2) {
				gc.ReverseDefault (false);
			}
		}
		msc.SetMemberInfo ();
		msc.ReloadQuick ();
		// 倉庫の「使用中」表示を更新
		msc.ButtonBoxChange (0);
		GameControl.menuControl.levelUpObject.menuFlg = true;
		return true;
	}

	// アイコンと共有の配列（membersIndex / quickIndex）の両方に入れる
	private void SetSlot (SoukoIconControl icon, int index) {
		MemberSoukoControl msc = GameControl.memberSoukoControl;
		icon.index = index;
		if (icon.memberFlg) {
			msc.membersIndex[icon.iconIndex] = index;
			if (icon.iconIndex < GameControl.membersIconObject.Length) {
				SoukoIconControl party = GameControl.membersIconObject[icon.iconIndex].GetComponent<SoukoIconControl> ();
				if (party != null) {
					party.index = index;
					party.changeFlg = true;
					party.changedFlg = true;
				}
			}
		} else if (icon.quickFlg) {
			msc.quickIndex[icon.iconIndex] = index;
		}
		icon.changeFlg = true;
		icon.changedFlg = true;
	}

	// 合成の枠に入れる（パーティ・クイックのモンスターは使えない）
	private bool DropGousei (SoukoIconControl from, int slot) {
		MemberSoukoControl msc = GameControl.memberSoukoControl;
		if (msc.CheckMember (from.index) || msc.CheckQuick (from.index)) {
			return false;
		}
		GouseiControl gc = GameControl.gouseiControl;
		Sprite sprite = from.GetComponent<Image> ().sprite;
		if (slot == 1) {
			gc.soukoIndex1 = from.index;
			gc.index1Image.sprite = sprite;
		} else {
			gc.soukoIndex2 = from.index;
			gc.index2Image.sprite = sprite;
		}
		gc.ChangeResult ();
		return true;
	}
}
