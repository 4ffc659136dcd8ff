/*
 * Shows a dice-like roulette. When enabled, it blocks taps and damage and swaps in random sprites
 * every changeSpan seconds for rouletteTime seconds. It then lands on the face for rewardNum,
 * plays that reward's sound, and after resultTime restores input and hides itself. The two
 * coroutines share the rouletting flag, which SetNumCoroutine clears to end the loop in
 * RouletteCoroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class RouletteAnimation : MonoBehaviour
{

	public Sprite[] numbers;
	public Image numImage;
	private int nowNum = 0;

	public float changeSpan = 0.2f;
	public float rouletteTime = 3f;
	public float resultTime = 3f;

	public bool rouletting = true;
	public int rewardNum = 1;

	void OnEnable()
	{
		GameControl.damageControl.SetDamageEnabled(false);
		GameControl.sceneControl.tapGuard.SetActive(true);
        rouletting = true;
        StartCoroutine(RouletteCoroutine());
        StartCoroutine(SetNumCoroutine());
	}

	IEnumerator SetNumCoroutine()
	{
        yield return new WaitForSeconds(rouletteTime);
        
        rouletting = false;
		GameControl.soundControl.PlayRewardSE(rewardNum);

		yield return new WaitForSeconds(resultTime);
        GameControl.sceneControl.tapGuard.SetActive(false);
		GameControl.damageControl.SetDamageEnabled(true);
		gameObject.SetActive(false);
    }

	IEnumerator RouletteCoroutine()
	{
		while (rouletting) 
		{
			// The integer Range(0, 6) excludes 6, so numbers must hold at least six sprites. A
			// draw equal to nowNum is retried at once without waiting, so every shown change is a
			// different face.
			var randomNum = Random.Range(0, 6);
			if (nowNum == randomNum)
			{

			}
			else 
			{
				yield return new WaitForSeconds(changeSpan);
				numImage.sprite = numbers[randomNum];
				nowNum = randomNum;
			}
		}
		// rewardNum is 1-based, so rewardNum 1 shows numbers[0]; this runs after the loop's last
		// wait and replaces the final random face.
		numImage.sprite = numbers[rewardNum -1];
	}
	
}
