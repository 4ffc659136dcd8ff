using UnityEngine;

/// <summary>
/// Sits on a dialog; CloseDialog hides the dialog's own object.
/// </summary>
public class DialogControl : MonoBehaviour {

    // ダイアログを閉じる
    public void CloseDialog() {
        gameObject.SetActive(false);
    }
}
