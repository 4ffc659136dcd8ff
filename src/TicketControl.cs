/*
 * Keeps the ticket count and shows its panel while menu 0 is open and menuArea[3] is inactive. The
 * panel hides 3 seconds after those conditions stop holding.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TicketControl : MonoBehaviour {

	public Text ticketNum;
	private int ticket;
	public Animator ticketAnim;
	public GameObject notEnoughDialog;

	void Update () {
		if(ticketAnim.GetBool("Appear")){
			if(!GameControl.menuControl.menuOpen || GameControl.menuControl.selectedMenu != 0 || GameControl.menuControl.menuArea[3].activeSelf
			   )Hide();
		}else{
			if( GameControl.menuControl.menuOpen && GameControl.menuControl.selectedMenu == 0 && !GameControl.menuControl.menuArea[3].activeSelf){
				Appear();
			}
		}
	}

	public bool AddTicket(int t){
		// A negative t spends tickets. For example, 5 tickets with t = -10 would leave -5, so the
		// dialog opens and the count is unchanged.
		if(ticket + t < 0){
			notEnoughDialog.SetActive(true);
			return false;
		}
		SetTicket(ticket + t);
		return true;
	}
	public void Appear(){
		ticketAnim.SetBool("Appear",true);
	}
	public void Hide(){
		StartCoroutine(HideTicket());
	}
	private IEnumerator HideTicket(){
		yield return new WaitForSeconds(3f);
		// Rechecks after the delay, so the panel stays if the menu was reopened in the meantime.
		if(!GameControl.menuControl.menuOpen || GameControl.menuControl.selectedMenu != 0 || GameControl.menuControl.menuArea[3].activeSelf
		   )ticketAnim.SetBool("Appear",false);
	}

	public int GetTicket(){
		return ticket;
	}
	public void SetTicket(int t){
		ticket = t;
		ticketNum.text = ticket.ToString();
		// Every change flashes the panel, then schedules the hide.
		ticketAnim.SetBool("Appear",true);
		StartCoroutine(HideTicket());
	}
}
