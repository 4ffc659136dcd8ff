using UnityEngine;

/// <summary>
/// An achievement's claim button inside a ScrollRectEx; index is its milestone number, which
/// ScrollRectEx passes to JissekiControl.GetReward.
/// </summary>
public class ScrollRectButton : MonoBehaviour {
    // 実績番号
    public int index;
}
