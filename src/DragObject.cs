using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Lets a storage or slot icon be dragged; SoukoIconControl turns it on and off. While dragging,
/// a copy of MenuControl's dragPrefab with the icon's sprite follows the pointer.
/// </summary>
public class DragObject : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {

	private GameObject dragIcon;

	public void OnBeginDrag (PointerEventData eventData) {
		if (GetComponent<SoukoIconControl> ().index < 0) {
			return;
		}
		dragIcon = (GameObject)Instantiate (GameControl.menuControl.dragPrefab);
		// パネルの子にすると倉庫アイコンの一覧に混ざるので、キャンバスの直下に置く
		dragIcon.transform.SetParent (GameControl.menuControl.transform.root, false);
		dragIcon.GetComponent<Image> ().sprite = GetComponent<Image> ().sprite;
		dragIcon.transform.position = eventData.position;
		dragIcon.SetActive (true);
		GameControl.soundControl.PlayDragSE ();
	}

	public void OnDrag (PointerEventData eventData) {
		if (dragIcon != null) {
			dragIcon.transform.position = eventData.position;
		}
	}

	public void OnEndDrag (PointerEventData eventData) {
		if (dragIcon != null) {
			Destroy (dragIcon);
			dragIcon = null;
		}
	}
}
