/*
 * Turns pointer presses and drags on a UI element into a two-axis input value and moves a handle
 * graphic to match. A press is handled as a drag. Each drag scales the pointer's offset from the
 * background by half the background size, so the rim maps to 1. Vectors longer than 1 are cut back
 * to unit length before the handle is placed. Release zeroes both.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public enum AxisOptions {Both, Horizontal, Vertical}
public enum JoystickType {Fixed, Floating, Dynamic}

public class Joystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    public RectTransform background;
    public RectTransform handle;

    private RectTransform baseRect;
    private Vector2 input;

    public float Horizontal { get { return input.x; } }
    public float Vertical { get { return input.y; } }

    protected virtual void Start()
    {
        baseRect = GetComponent<RectTransform>();
    }

    public virtual void OnPointerDown(PointerEventData eventData)
    {
        OnDrag(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector2 radius = background.sizeDelta / 2;
        // With a 200x100 background the radius is (100,50), so an offset of (150,25) gives
        // (1.5,0.5); its length of about 1.58 makes HandleInput reduce it to roughly (0.95,0.32).
        input = (ScreenPointToAnchoredPosition(eventData.position) - background.anchoredPosition) / radius;
        HandleInput(input.magnitude, input.normalized, radius, null);
        handle.anchoredPosition = input * radius;
    }

    protected virtual void HandleInput(float magnitude, Vector2 normalised, Vector2 radius, Camera cam)
    {
        if (magnitude > 1)
        {
            input = normalised;
        }
    }

    public virtual void OnPointerUp(PointerEventData eventData)
    {
        input = Vector2.zero;
        handle.anchoredPosition = Vector2.zero;
    }

    protected Vector2 ScreenPointToAnchoredPosition(Vector2 screenPosition)
    {
        // Needs baseRect from Start.
        return screenPosition - baseRect.anchoredPosition;
    }
}
