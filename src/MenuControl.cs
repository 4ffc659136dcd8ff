/*
 * Slides the party area up to open a full menu panel and back down to close it, and toggles the
 * overlay panels that open in place. Start records the resting positions, and PressMenuButton sets
 * targetPos and shows or hides panels. Update then moves the party area, stage, damage label and
 * HP slider by fixed steps each frame until the party area reaches the target. At the top, skill
 * use is turned off and the damage out range widened. Back at the bottom, the used panel is hidden
 * and skill use, member selection and button sprites are reset.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuControl : MonoBehaviour
{
    public GameObject partyArea;
    public GameObject[] menuArea;
    public GameObject damageLabel;
    public LvUp levelUpObject;
    public GameObject dragPrefab;
    public Image[] menuButtons;
    public Sprite[] menuButtonEnable;
    public Sprite[] menuButtonDisable;
    public bool menuOpen = false;
    public int selectedMenu = -1;
    /// <summary>
    /// Party area y that the slide is heading to: defaultY when closed, Index.moveYto when open.
    /// </summary>
    private float targetPos;
    private float defaultY;
    private Vector3 anchoredPos;
    private Vector3 pos;
    private Vector3 stagePos;
    private Vector3 damagePos;
    private Vector3 hpPos;
    private float defaultDamageRange;
    /// <summary>
    /// Full panel to hide once the slide ends at the bottom. Buttons 0 and 2 set it before opening.
    /// </summary>
    private GameObject usingObject;

    void Start()
    {
        anchoredPos = partyArea.GetComponent<RectTransform>().anchoredPosition;
        defaultY = anchoredPos.y;
        targetPos = defaultY;
        stagePos = GameControl.stageControl.GetComponent<Transform>().position;
        damagePos = damageLabel.GetComponent<RectTransform>().anchoredPosition;
        hpPos = GameControl.hpControl.hpSlider.GetComponent<RectTransform>().anchoredPosition;
        defaultDamageRange = GameControl.damageControl.GetOutRange();
    }

    void Update()
    {
        // Stops only when the cached y equals the target exactly. The clamps below set y to the
        // target, so this test is met once the slide arrives.
        if (targetPos == anchoredPos.y)
        {
            return;
        }
        else if (targetPos >= anchoredPos.y)
        {
            movePos(true);
            if (pos.y >= targetPos)
            {
                pos.y = targetPos;
                // At the top, the damage out range grows by the menu height and skills can't be
                // used.
                GameControl.damageControl.SetOutRange(defaultDamageRange + Index.menuHeight);
                GameControl.skillControl.skillUseEnabled = false;
            }
        }
        else
        {
            movePos(false);
            if (pos.y <= defaultY)
            {
                pos.y = defaultY;
                GameControl.damageControl.SetOutRange(defaultDamageRange);
                usingObject.SetActive(false);
                GameControl.skillControl.skillUseEnabled = true;
                // Passing -1 turns off party member selection and restores the icon colours.
                ChangeSkillUseEnabled(-1);
                ChangeMenuImages(0, true);
            }
        }
        // Only the party area is clamped. The stage, damage label and HP slider move by their own
        // speeds for each frame the slide runs.
        partyArea.GetComponent<RectTransform>().anchoredPosition = pos;
        anchoredPos = pos;
        GameControl.stageControl.GetComponent<Transform>().position = stagePos;
        damageLabel.GetComponent<RectTransform>().anchoredPosition = damagePos;
        GameControl.hpControl.hpSlider.GetComponent<RectTransform>().anchoredPosition = hpPos;
    }

    public void PressMenuButton(int i)
    {
        // Buttons 0 and 2 switch full panels and start a slide, opening, or closing if the same
        // panel is open. Buttons 1 and 3 toggle overlay panels without sliding.
        switch (i)
        {
            case 0:
                menuArea[3].SetActive(false);
                menuArea[4].SetActive(false);
                menuArea[2].SetActive(false);
                menuArea[0].SetActive(true);
                usingObject = menuArea[0];
                levelUpObject.menuFlg = true;
                if (menuOpen && selectedMenu == i)
                {
                    targetPos = defaultY;
                }
                else
                {
                    targetPos = Index.moveYto;
                }
                break;
            case 1:
                if (menuOpen && selectedMenu == i)
                {
                    targetPos = defaultY;
                }
                // Switching from button 3 to 1 while the overlay menuArea[4] is open keeps it
                // open. Otherwise the overlay toggles.
                if (!(selectedMenu == 3 && menuArea[4].activeSelf))
                {
                    menuArea[4].SetActive(!menuArea[4].activeSelf);
                }
                menuArea[3].SetActive(false);
                break;
            case 2:
                menuArea[3].SetActive(false);
                menuArea[4].SetActive(false);
                menuArea[0].SetActive(false);
                menuArea[2].SetActive(true);
                usingObject = menuArea[2];
                if (menuOpen && selectedMenu == i)
                {
                    targetPos = defaultY;
                }
                else
                {
                    targetPos = Index.moveYto;
                }
                break;
            case 3:
                if (menuOpen && selectedMenu == i)
                {
                    targetPos = defaultY;
                }
                if (!(selectedMenu == 1 && menuArea[4].activeSelf))
                {
                    menuArea[4].SetActive(!menuArea[4].activeSelf);
                }
                // gouseiControl is reset only when its panel is about to open.
                if (!menuArea[3].activeSelf)
                {
                    GameControl.gouseiControl.ReverseDefault(false);
                }
                menuArea[3].SetActive(!menuArea[3].activeSelf);
                break;
        }
        // Damage is off while the overlay menuArea[4] is shown.
        GameControl.damageControl.SetDamageEnabled(!menuArea[4].activeSelf);
        ChangeSkillUseEnabled(i);
        // Must follow the switch because it reads the new targetPos.
        CheckDiamondAppear(i);
        ChangeMenuImages(i, false);
        if (i == 0 || i == 2)
        {
            // menuOpen flips when the menu was closed or the same full panel is pressed again.
            // Pressing the other full panel while open keeps it true and hides the area at the
            // previous selection's index.
            if (!menuOpen || selectedMenu == i)
            {
                menuOpen = !menuOpen;
            }else if (menuOpen)
            {
                menuArea[selectedMenu].SetActive(false);
            }
        }
        selectedMenu = i;
        // An interstitial ad is shown on any menu press when payHistory is false and an ad is
        // ready.
        if (!GameControl.adControl.payHistory && GameControl.adControl.adInterReady) GameControl.adControl.ShowInter();
    }

    private void movePos(bool open)
    {
        pos = anchoredPos;
        // The direction sign turns each speed into an upward or downward step for this frame.
        int flag = open ? 1 : -1;
        pos.y += flag * Index.menuSpeed;
        stagePos.y += flag * Index.stageSpeed;
        damagePos.y += flag * Index.damageSpeed;
        hpPos.y += flag * Index.hpSpeed;
    }

    private void ChangeMenuImages(int selectNo, bool enableFlg)
    {
        // All buttons light up at the end of a close, or when button 1 or 3 has just hidden the
        // overlay. Otherwise only the pressed button is lit.
        if (enableFlg || ((selectNo == 1 || selectNo == 3) && !menuArea[4].activeSelf))
        {
            for(int i=0; i < menuButtons.Length; i++)
            {
                menuButtons[i].sprite = menuButtonEnable[i];
            }
        }
        else
        {
            for (int i = 0; i < menuButtons.Length; i++)
            {
                if (i != selectNo)
                {
                    menuButtons[i].sprite = menuButtonDisable[i];
                }
                else
                {
                    menuButtons[i].sprite = menuButtonEnable[i];
                }
            }
        }
    }

    private void ChangeSkillUseEnabled(int index)
    {
        bool tf = false;
        // Only button 0 turns on party member selection and dimming.
        if (index == 0)
        {
            tf = true;
        }
        GameControl.memberSoukoControl.SetMemberColor(tf);
        GameControl.memberSoukoControl.memberSelectEnabled = tf;
    }

    private void CheckDiamondAppear(int i)
    {
        // The diamond panel appears only when button 2 is opening the menu and disappears for any
        // other press.
        if(i==2 && targetPos == Index.moveYto)
        {
            GameControl.diamondControl.panelOpen = true;
            GameControl.diamondControl.diamondAnim.SetBool("Appear", true);
        }
        else
        {
            GameControl.diamondControl.panelOpen = false;
            GameControl.diamondControl.diamondAnim.SetBool("Appear", false);
        }
    }

}
