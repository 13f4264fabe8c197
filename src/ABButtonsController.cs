/*
 * Tracks which of two on-screen buttons, A or B, is being pressed and drives the player through
 * GameManager's playerController. Pressing A shoots and runs fast, and pressing B makes Update
 * fire one jump. setClicked marks a touch as down, setAClicked and setBClicked record which button
 * it is over, and cancelClicked ends the touch and restores the unpressed sprites. Sprite index 0
 * is the unpressed look and index 1 the pressed look. A_ButtonCancel stops fast running 0.4
 * seconds later unless A is still held.
 */
using UnityEngine;
using UnityEngine.UI;

public class ABButtonsController : MonoBehaviour
{
	public GameObject A_Button;
	public GameObject B_Button;
	public Sprite[] A_Sprites;
	public Sprite[] B_Sprites;
	Image A_Image;
	Image B_Image;

	[HideInInspector]
	public bool A_Clicked, B_Clicked, Clicked;
	bool B_FirstClick, A_FirstClick;

	// Use this for initialization
	void Start ()
	{
		A_Image = A_Button.GetComponent<Image> ();
		B_Image = B_Button.GetComponent<Image> ();

		A_Image.color = new Color(1,1,1,StaticStrings.UI_Alpha);
		B_Image.color = new Color(1,1,1,StaticStrings.UI_Alpha);
	}

	public void setAClicked()
	{
		A_FirstClick = true;

		A_Clicked = true;
		B_Clicked = false;

		GameManager.Instance.playerController.cancelCanIncreaseJump();

		// The shot, the fast run and the sprite swap happen only while a touch is down. A pointer
		// that only enters A with no touch down records A_Clicked and nothing else.
		if (Clicked) {
			GameManager.Instance.playerController.Shot();
			GameManager.Instance.playerController.RunFast();

			B_Image.sprite = B_Sprites [0];
			A_Image.sprite = A_Sprites [1];
		}
	}

	public void setBClicked()
	{
		B_FirstClick = true;

		B_Clicked = true;
		A_Clicked = false;

		if (Clicked) {
			A_Image.sprite = A_Sprites [0];
			B_Image.sprite = B_Sprites [1];
		}
	}

	public void setClicked()
	{
		Clicked = true;
		if (A_Clicked) {
			A_Image.sprite = A_Sprites [1];
		} else if (B_Clicked) {
			B_Image.sprite = B_Sprites [1];
		}
	}
		
	public void cancelClicked()
	{
		Clicked = false;
		A_Image.sprite = A_Sprites [0];
		B_Image.sprite = B_Sprites [0];
		GameManager.Instance.playerController.cancelCanIncreaseJump();

		GameManager.Instance.playerController.canShotNow = true;

	}
		
	public void A_ButtonCancel()
	{
		Invoke ("A_ButtonCancelInvoke", 0.4f);
	}

	void A_ButtonCancelInvoke()
	{
		// Fast running stops if no touch is down, or if the touch has moved off A onto B.
		if (!Clicked) {
			GameManager.Instance.playerController.CancelRunFast();
		} else if (!A_Clicked) {
			GameManager.Instance.playerController.CancelRunFast();
		}
	}

	void Update()
	{
		// B_FirstClick limits each B press to one Jump instead of one per frame. setBClicked sets
		// it again on the next press.
		if (Clicked && B_Clicked && B_FirstClick) {
			GameManager.Instance.playerController.Jump();
			B_FirstClick = false;
		}
	}
}
