/*
 * Turns presses and drags on a UI image into a 2D direction of at most unit length. It moves the
 * child knob image to show that direction and can slide the background after a finger that goes
 * past its rim. Start caches both images and moves the pivot that OnDrag's maths depends on.
 * Pointer up clears the direction and stops the player's movement.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LeftJoystick : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler
{

    [Tooltip("When checked, this joystick will stay in a fixed position.")]
    public bool joystickStaysInFixedPosition;
    private Vector3[] fourCornersArray = new Vector3[4];
    [Tooltip("Sets the maximum distance the handle (knob) stays away from the center of this joystick. If the joystick handle doesn't look or feel right you can change this value. Must be a whole number. Default value is 4.")]
    public int joystickHandleDistance = 4;

    private Image bgImage;
    private Image joystickKnobImage;
    private Vector3 inputVector;
    Vector3 unNormalizedInput;
    private Vector2 bgImageStartPosition;
    public bool pointdown;
    public playerscript pscript;
    // Start is called before the first frame update
    void Start()
    {
        if (this.GetComponent<Image>() == null)
        {
            Debug.LogError("There is no joystick image attached to this script.");
        }
        if (this.transform.GetChild(0).GetComponent<Image>() == null)
        {
            Debug.LogError("There is no joystick handle image attached to this script.");
        }
        if (this.GetComponent<Image>() != null && this.transform.GetChild(0).GetComponent<Image>() != null)
        {
            bgImage = GetComponent<Image>();
            joystickKnobImage = transform.GetChild(0).GetComponent<Image>();

            bgImage.rectTransform.GetWorldCorners(fourCornersArray);
            // Corner 3 of GetWorldCorners is bottom-right; re-pivoting there and then restoring
            // the position keeps the image where it was on screen.
            bgImageStartPosition = fourCornersArray[3];

            bgImage.rectTransform.pivot = new Vector2(1, 0);
            bgImage.rectTransform.anchorMin = new Vector2(0, 0);
            bgImage.rectTransform.anchorMax = new Vector2(0, 0);
            bgImage.rectTransform.position = bgImageStartPosition;
        }
    }



    public virtual void OnDrag(PointerEventData ped)
    {

        Vector2 pos = Vector2.zero;
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(bgImage.rectTransform,
            ped.position,
            ped.pressEventCamera,
            out pos))
        {
            pos.x = (pos.x / bgImage.rectTransform.sizeDelta.x);
            pos.y = (pos.y / bgImage.rectTransform.sizeDelta.y);

            // With the pivot at bottom-right, a point inside the rect gives pos.x from -1 to 0 and
            // pos.y from 0 to 1, shifted here to -1..1 each; the right-edge middle (0, 0.5)
            // becomes (1, 0).
            inputVector = new Vector3(pos.x * 2 + 1, pos.y * 2 - 1, 0);
            unNormalizedInput = inputVector;
            inputVector = (inputVector.magnitude > 1.0f) ? inputVector.normalized : inputVector;

            // A 200-wide background with the default handle distance of 4 lets the knob travel at
            // most 50 units from centre.
            joystickKnobImage.rectTransform.anchoredPosition = new Vector3(inputVector.x * (bgImage.rectTransform.sizeDelta.x / joystickHandleDistance), inputVector.y * (bgImage.rectTransform.sizeDelta.y / joystickHandleDistance));


            //Move joystick to new touch position
            if (joystickStaysInFixedPosition == false && unNormalizedInput.magnitude > inputVector.magnitude)
            {
                // The background moves by the pointer's screen delta only while the finger is
                // beyond the rim. With the pivot at bottom-right, the clamps keep it between the
                // screen's left edge and middle and within the height, where canvas units match
                // pixels.
                Vector3 newPosition = bgImage.rectTransform.position;
                newPosition.x += (ped.delta.x);
                newPosition.y += (ped.delta.y);

                //Prevent joystick from leaving the screen
                newPosition.x = Mathf.Clamp(newPosition.x, bgImage.rectTransform.sizeDelta.x, Screen.width / 2);
                newPosition.y = Mathf.Clamp(newPosition.y, 0, Screen.height - bgImage.rectTransform.sizeDelta.y);

                bgImage.rectTransform.position = newPosition;
            }
        }

    }
    public virtual void OnPointerDown(PointerEventData ped)
    {
        pointdown = true;
        // Running the drag handling here lets a press alone set a direction.
        OnDrag(ped);
    }
    public virtual void OnPointerUp(PointerEventData ped)
    {
        pointdown = false;
        pscript.MoveBool(false);
        inputVector = Vector3.zero;
        joystickKnobImage.rectTransform.anchoredPosition = Vector3.zero;
    }

    public Vector3 GetInputDirection()
    {

        return new Vector3(inputVector.x, inputVector.y, 0);
    }

}
