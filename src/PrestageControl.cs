/*
 * Runs the prestage reset. PrestageDialog previews and stores the award, and Prestage applies it
 * and clears the stage, experience and member levels. A coroutine then whites out the screen
 * before saving and reloading the main scene. PrestageCheck only enables or disables the stage
 * button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;

public class PrestageControl : MonoBehaviour
{
    public GameObject stageButton;
    public GameObject prestageDialog;
    public GameObject prestageMark;
    public Text ticketNumBefore;
    public Text ticketNumAfter;
    public Text stageNumBefore;
    public Text playerLevelBefore;
    public Text playerLevelAfter;
    public bool skillBonusFlg = false;
    private int incNum;

    public void PrestageDialog(bool tf)
    {
        if (tf)
        {
            incNum = Calc.CalcTicket();
            // The skill bonus adds one only when the base award is nonzero. For example, 3 becomes
            // 4, so 10 tickets preview as 14 and level 50 as 54.
            if (skillBonusFlg && incNum != 0) incNum++;
            ticketNumBefore.text = GameControl.ticketControl.GetTicket().ToString();
            ticketNumAfter.text = (GameControl.ticketControl.GetTicket() + incNum).ToString();
            // Turns full-width digits into ASCII by shifting each character from the full-width
            // zero to the ASCII zero.
            stageNumBefore.text = Regex.Replace(GameControl.stageControl.stageIndexText.text, "[０-９]", p => ((char)(p.Value[0] - '０' + '0')).ToString());
            playerLevelBefore.text = GameControl.playerLevelControl.plv.ToString();
            playerLevelAfter.text = (GameControl.playerLevelControl.plv + incNum).ToString();
        }
        prestageDialog.SetActive(tf);
    }

    public void Prestage()
    {
        // incNum comes from the last PrestageDialog(true) call, so the dialog has to be opened
        // first.
        GameControl.ticketControl.AddTicket(incNum);
        GameControl.playerLevelControl.plv += incNum;
        GameControl.stageControl.SetStageIndex(0);
        GameControl.stageControl.destroyEnemyNum = 0;
        GameControl.timeControl.GetRewardExp();
        GameControl.expControl.SetExp(0);
        foreach (Transform child in GameControl.expControl.transform)
        {
            Destroy(child.gameObject);
        }
        // Base and skill levels are reset, while tensei level and favourite flags are kept.
        foreach (SoukoLevelManagement soukou in GameControl.memberSoukoControl.soukoList)
        {
            soukou.baseLevel = 1;
            soukou.skillLevel = 0;
        }
        GameControl.jissekiControl.tenseiNum++;
        StartCoroutine(PrestageCoroutine());
    }

    public void PrestageCheck(int index)
    {
        // The stage button works only from stage Index.prestageStageNum onward.
        if (index >= Index.prestageStageNum)
        {
            stageButton.GetComponent<Button>().enabled = true;
            prestageMark.SetActive(true);
        }
        else
        {
            stageButton.GetComponent<Button>().enabled = false;
            prestageMark.SetActive(false);
        }
    }

    private IEnumerator PrestageCoroutine()
    {
        StageControl sc = GameControl.stageControl;
        Color changedColor = sc.whiteOutImage.color;
        // Raises alpha by 0.01 every 0.01 seconds, about 100 steps. The wait comes before the
        // colour update.
        while (changedColor.a < 1)
        {
            changedColor.a += 0.01f;
            yield return new WaitForSeconds(0.01f);
            sc.whiteOutImage.color = changedColor;
        }
        sc.stageNameObject.GetComponent<Text>().text = "カヤス大草原";
        sc.stageNameObject.SetActive(true);

        yield return new WaitForSeconds(2f);
        // Experience reward is collected and cleared again after the fade, before saving and
        // reloading.
        GameControl.timeControl.GetRewardExp();
        GameControl.expControl.SetExp(0);
        GameControl.saveControl.Save();
        GameControl.sceneControl.ReloadMainScene();
    }

}
