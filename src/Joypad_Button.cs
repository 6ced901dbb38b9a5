/*
 * Puts an invisible UI hit area over a sprite-drawn on-screen button and tracks whether a pointer
 * is holding it. On start it clones the hidden "Button" template under "Canvas", sizes the clone
 * from this sprite's texture rect, and places it at the sprite's screen position. It then routes
 * the clone's pointer events back to this object by SendMessage. The four handlers set or clear
 * one pressed flag, which callers read through GetIsPressed.
 */
using UnityEngine;
using ES3Types;

using UnityEngine.UI;
using SimpleJSON;
using UnityEngine.EventSystems;

public class Joypad_Button : MonoBehaviour 
{
    /// <summary>
    /// Set by pointer down or enter and cleared by pointer up or exit, so sliding a finger onto the
    /// button also counts as pressed.
    /// </summary>
    private bool IsPressed;

    private void Start()
    {
        SetStart();
    }

    private void Update()
    {
        SetUpdate();
    }

    protected virtual void SetStart()
    {
        GameObject aCanvas = GameObject.Find ("Canvas");
        if(aCanvas != null)
        {
            // The template is switched on only long enough to be cloned, so the clone starts
            // active while the template stays hidden.
            aCanvas.transform.Find ("Button").gameObject.SetActive (true);
            GameObject aClone = Instantiate(aCanvas.transform.Find ("Button").gameObject) as GameObject;
            aCanvas.transform.Find("Button").gameObject.SetActive (false);

            Vector2 aSize = new Vector2 (gameObject.GetComponent<SpriteRenderer>().sprite.textureRect.width,
                gameObject.GetComponent<SpriteRenderer>().sprite.textureRect.height);
            // The hit area is three quarters of the sprite's texture size, e.g. a 128x64 rect
            // gives a 96x48 sizeDelta.
            aSize *= 0.75f;
            aClone.GetComponent<RectTransform>().sizeDelta = aSize;
            aClone.transform.SetParent(aCanvas.transform);

            Vector3 aPosition = Camera.main.WorldToScreenPoint(gameObject.transform.position);
            // The anchored position is the sprite's screen offset from where the world origin
            // lands, e.g. sprite at (600,300) and origin at (400,300) gives (200,0).
            aPosition -= Camera.main.WorldToScreenPoint(Vector3.zero);
            aClone.GetComponent<RectTransform>().anchoredPosition3D = aPosition;

            Color aColor = aClone.transform.Find("Text").GetComponent<Text>().color;
            // Only the label's alpha is zeroed; its colour channels are kept.
            aColor.a = 0.0f;
            aClone.transform.Find("Text").GetComponent<Text>().color = aColor;

            aClone.GetComponent<Image>().enabled = false;

            if(aClone.GetComponent <EventTrigger>() == null)
            { 
                aClone.AddComponent <EventTrigger>(); 
            }

            EventTrigger.Entry aEntry = new EventTrigger.Entry();
            aEntry.eventID = EventTriggerType.PointerDown;
            // SendMessage targets this component's GameObject, so the handler methods below
            // receive the event; the cast yields null if the data is not a PointerEventData.
            aEntry.callback.AddListener((arg0) => { SendMessage("OnPointerDownDelegate", arg0 as PointerEventData); });
            aClone.GetComponent<EventTrigger>().triggers.Add(aEntry);

            aEntry = new EventTrigger.Entry();
            aEntry.eventID = EventTriggerType.PointerUp;
            aEntry.callback.AddListener((arg0) => { SendMessage("OnPointerUpDelegate", arg0 as PointerEventData); });
            aClone.GetComponent<EventTrigger>().triggers.Add(aEntry);

            aEntry = new EventTrigger.Entry();
            aEntry.eventID = EventTriggerType.PointerEnter;
            aEntry.callback.AddListener((arg0) => { SendMessage("OnPointerEnterDelegate", arg0 as PointerEventData); });
            aClone.GetComponent<EventTrigger>().triggers.Add(aEntry);

            aEntry = new EventTrigger.Entry();
            aEntry.eventID = EventTriggerType.PointerExit;
            aEntry.callback.AddListener((arg0) => { SendMessage("OnPointerExitDelegate", arg0 as PointerEventData); });
            aClone.GetComponent<EventTrigger>().triggers.Add(aEntry);
        }
    }

    protected virtual void SetUpdate()
    {
    }

    public void OnPointerDownDelegate(PointerEventData data)
    {
        IsPressed = true;
    }

    public void OnPointerUpDelegate(PointerEventData data)
    {
        IsPressed = false;
    }

    public void OnPointerEnterDelegate(PointerEventData data)
    {
        IsPressed = true;
    }

    public void OnPointerExitDelegate(PointerEventData data)
    {
        IsPressed = false;
    }

    /// <summary>
    /// Reports the flag as last set by the handlers; it stays true until an up or exit event
    /// arrives.
    /// </summary>
    public bool GetIsPressed()
    {
        return (IsPressed);
    }
}
