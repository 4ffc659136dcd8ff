/*
 * Controls one character icon in the party, quick or storage grid. The icon resolves its slot to a
 * storage index and writes that index back to the shared member and quick arrays. On a later frame
 * it redraws the sprite and colour and turns drag and drop on or off. It marks storage icons
 * already in use with a dimmed colour and the 使用中 text. Hovering over an icon loads that
 * character's details.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SoukoIconControl : MonoBehaviour, IPointerEnterHandler{
	private	Image			myIcon;				//icon image
	public  int				index;				//souko/member index
	public	bool			changeFlg;			//icon deteriorated flg
	public	bool			memberFlg;			//is this member?
	public	bool			quickFlg;			//is this quick?
	public	int				iconIndex;			//souko/member/quick iconIndex
	public	bool			changedFlg;			//icon change flg
	public	bool 			grayColor;			//icon color:gray
	private	bool			memberQuickFlg;		//using in member/quick
	public  bool			partyFlg;			//check party group
	public	GameObject		usingText;			//[使用中] text
	public	GameObject		sortText;			//[並び順] text

	/// <summary>
	/// Party icons reload only once, at Start. All other icons reload each time they are enabled,
	/// so they follow box changes.
	/// </summary>
	void Start () {
		myIcon = GetComponent<Image>();
		if (partyFlg) {
			ReloadIndex ();
		}
	}

	void OnEnable () {
		if (!partyFlg) {
			ReloadIndex ();
		}
	}
	public void ReloadIndex () {
		// Import of quick/main member index
		if (memberFlg) {
			index = GameControl.memberSoukoControl.membersIndex [iconIndex];
		} else if (quickFlg) {
			index = GameControl.memberSoukoControl.quickIndex [iconIndex];
		} else if ((iconIndex + GameControl.memberSoukoControl.selectBoxNo * Index.monsterPerBox) < GameControl.memberSoukoControl.soukoList.Count && GameControl.memberSoukoControl.soukoList [iconIndex + GameControl.memberSoukoControl.selectBoxNo * Index.monsterPerBox] != null) {
			index = GameControl.memberSoukoControl.soukoList [iconIndex + GameControl.memberSoukoControl.selectBoxNo * Index.monsterPerBox].soukoIndex;
		} else {
			// -1 marks an empty slot. Update then turns off dragging for it.
			index = -1;
		}
		// Setting both flags makes the next Update run both the redraw pass and the write-back
		// pass.
		changeFlg = true;
		changedFlg = true;
	}

	public void SetDrag(bool tf){
		// When dragging is turned off, storage icons are hidden with alpha 0, but member icons
		// stay visible.
		if (partyFlg) {	//if partyFlg alpha is always high and cannot drag
			return;
		}
		GetComponent<DragObject> ().enabled = tf;
		GetComponent<DropObject> ().enabled = tf;
		if (tf == true) {
			GetComponent<CanvasRenderer> ().SetAlpha (255);
		} else {
			if (!memberFlg) {
				GetComponent<CanvasRenderer> ().SetAlpha (0);
			}
		}
	}

	// Update is called once per frame
	void Update () {
		// Update member and index each frame.
		if (memberFlg) {//メンバーのインスペクター
			// control original and inspector's order
			if (index != GameControl.memberSoukoControl.membersIndex [iconIndex]) {
				GameControl.memberSoukoControl.membersIndex [iconIndex] = index;
			}
		} else if (quickFlg) {
			if (index != GameControl.memberSoukoControl.quickIndex [iconIndex]) {
				GameControl.memberSoukoControl.quickIndex [iconIndex] = index;
			}
		}

		// The first pass runs when either flag is set. changedFlg is cleared only by the second
		// pass, so that pass also runs in the same frame.
		if (changeFlg || changedFlg) {
			// 一度目のチェック
			if (!grayColor) {
				// A member icon keeps its colour while menu 0 is open.
				if (!(GameControl.menuControl.menuOpen && GameControl.menuControl.selectedMenu == 0 && memberFlg)) {
					myIcon.color = Color.HSVToRGB (0, 0, 1.0f);
				}
			}

			if (index < 0) {
				SetDrag (false);
			}
			else if (memberFlg || quickFlg) {
				myIcon.sprite = Resources.Load<Sprite> ("Character/Images/Icon/" + Resources.Load<GameObject> ("Character/" + GameControl.memberSoukoControl.soukoList.Find (x => x.soukoIndex == index).paramManIndex).GetComponent<Parameter> ().image.name);
				// Quick icons are always draggable. Member icons are draggable only while skill
				// use is disabled.
				if (!memberFlg || !GameControl.skillControl.skillUseEnabled){
					SetDrag (true);
				}
			} else {
				myIcon.sprite = Resources.Load<Sprite> ("Character/Images/Icon/" + Resources.Load<GameObject> ("Character/" + GameControl.memberSoukoControl.soukoList.Find (x => x.soukoIndex == index).paramManIndex).GetComponent<Parameter> ().image.name);
				memberQuickFlg = false;
				// if index is in members/quicks, set false to drag/drop group and alpha to half. if not true and active group.
				if (GameControl.memberSoukoControl.CheckMember (index) == true) {
					memberQuickFlg = true;
				}else if (GameControl.memberSoukoControl.CheckQuick(index)) {
					memberQuickFlg = true;
				}
				// Dragging is enabled here even for icons that are in use. The second pass then
				// turns it off for those icons.
				SetDrag (true);
			}
			if (grayColor) {
				gameObject.GetComponent<Image>().color = Vector4.one * 0.6f;
			}
			changeFlg = false;
		}
		// 2回目のチェック
		if (changedFlg) {
			if (memberFlg) {
				// Writing the member index and calling SetMemberInfo only in this pass refreshes
				// member info once per change, not once per frame.
				GameControl.memberSoukoControl.membersIndex [iconIndex] = index;
				GameControl.memberSoukoControl.SetMemberInfo ();
			} else if (quickFlg) {
				GameControl.memberSoukoControl.quickIndex [iconIndex] = index;
			}
			if (memberQuickFlg) {
				// Dimming and turning off drag and drop after SetDrag(true) leaves in-use storage
				// icons visible but fixed in place.
				myIcon.color = Color.HSVToRGB (0, 0, Index.brightness / 255f);
				GetComponent<DragObject>().enabled = false;
				GetComponent<DropObject>().enabled = false;
				if(index != -1){
					usingText.GetComponent<Text> ().text = "使用中";
				} else {
					usingText.GetComponent<Text> ().text = string.Empty;
					sortText.GetComponent<Text> ().text = string.Empty;
				}
			} else {
				usingText.GetComponent<Text> ().text = string.Empty;
			}
			changedFlg = false;
		}
	}

	/// <summary>
	/// Only non-party icons with a valid index that is still in soukoList update the shown
	/// character info and detailDialogControl.soukoIndex.
	/// </summary>
	public void OnPointerEnter (PointerEventData pointerEventData){
		//カーソルが乗ったときにキャラクターのパラメータをみるためにメンバーソウコーコントロールの情報を変えている
		if (index >= 0 && !partyFlg && GameControl.memberSoukoControl.soukoList.Exists (x => x.soukoIndex == index)) {
			GameControl.memberSoukoControl.ReloadCharacterInfo (GameControl.memberSoukoControl.soukoList.Find (x => x.soukoIndex == index));
			GameControl.detailDialogControl.soukoIndex = index;
		}
	}
}
