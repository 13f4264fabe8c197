/*
 * Turns touches on a d-pad image into player walking and squatting. A press at local y of -80 or
 * lower squats. Any other press, and any drag while not squatting, walks left or right depending
 * on the sign of local x, with a matching arrow sprite. Releasing restores the normal sprite and
 * stops walking.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;  //event trigger

public class DPadTouchController : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler {

	public Sprite normalSprite;
	public Sprite leftArrow;
	public Sprite rightArrow;
	public Sprite downArrow;
	
	Image image;
	bool playerSquat;

	// Use this for initialization
	void Start () {
		image = GetComponent<Image> ();
		image.color = new Color(1,1,1,StaticStrings.UI_Alpha);
	}

	// Update is called once per frame
	void Update () {
		
	}

	void resetSprites()
	{
		playerSquat = false;
		image.sprite = normalSprite;
	}

	public void OnPointerUp (PointerEventData eventData)
	{
		resetSprites ();
		GameManager.Instance.playerController.CancelWalk ();
	}

	void IDragHandler.OnDrag (PointerEventData eventData)
	{
		// Once a press has started a squat, dragging cannot switch to walking until the pointer is
		// released.
		if (!playerSquat) {
			Vector2 position = GetLocalPoint (eventData);
			StartPlayerMove (position.x);
		}
	}

	void IPointerDownHandler.OnPointerDown (PointerEventData eventData)
	{
		Vector2 position = GetLocalPoint (eventData);

		// Example: a press at local (20, -90) squats, and a press at (20, -50) walks right.
		if (position.y <= -80) {
			StartPlayerSquat ();
		} else {
			StartPlayerMove(position.x);
		}
	}

	Vector2 GetLocalPoint(PointerEventData ped)
	{
		Vector2 localPointerPosition;
		if (RectTransformUtility.ScreenPointToLocalPointInRectangle (GetComponent<RectTransform>(), ped.position, ped.pressEventCamera, out localPointerPosition))
		{
			return localPointerPosition;
		}
		// If the point cannot be mapped into the rectangle, zero is returned, and StartPlayerMove
		// treats that as a move right.
		return Vector2.zero;
	}

	void StartPlayerMove(float pos)
	{
		resetSprites ();
		// An x of exactly 0 counts as right. StartWalk gets true for left and false for right.
		if (pos >= 0) {
			image.sprite = rightArrow;
			GameManager.Instance.playerController.StartWalk (false);
		} else {
			image.sprite = leftArrow;
			GameManager.Instance.playerController.StartWalk (true);
		}
	}

	void StartPlayerSquat()
	{
		playerSquat = true;
		image.sprite = downArrow;
		GameManager.Instance.playerController.Squat ();
	}
}
