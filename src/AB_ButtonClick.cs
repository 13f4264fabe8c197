/*
 * Forwards pointer events on one of the two buttons to the ABButtonsController on AB_ButtonMain.
 * AButton chooses whether this object acts as the A button or the B button.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class AB_ButtonClick : MonoBehaviour, IPointerDownHandler, IPointerEnterHandler,IPointerUpHandler {
	public GameObject AB_ButtonMain;
	ABButtonsController ABController;
	public bool AButton = true;

	void IPointerDownHandler.OnPointerDown (PointerEventData eventData)
	{
		// setClicked runs first so that Clicked is already true when setAClicked or setBClicked
		// checks it, which makes the press trigger the action and the pressed sprite.
		ABController.setClicked ();
		if (AButton)
			ABController.setAClicked ();
		else
			ABController.setBClicked ();
	}
		
	void IPointerEnterHandler.OnPointerEnter (PointerEventData eventData)
	{
		if (AButton) {
			ABController.setAClicked ();
		} else {
			// Sliding onto B schedules the delayed fast-run cancel for A.
			ABController.A_ButtonCancel ();
			ABController.setBClicked ();
		}
	}
		
	void IPointerUpHandler.OnPointerUp (PointerEventData eventData)
	{
		ABController.cancelClicked ();
		if (AButton) {
			ABController.A_ButtonCancel ();
		}
	}

	// Use this for initialization
	void Start () {
		ABController = AB_ButtonMain.GetComponent<ABButtonsController> ();
	}
	
	// Update is called once per frame
	void Update () {
				
	}

}
