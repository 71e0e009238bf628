using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;

/// <summary>
/// Recolors a menu button's label while the pointer is over it. It needs an EventSystem and a
/// raycast target on this object to receive pointer events.
/// </summary>
public class TextHoverScript : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField] private TMP_Text buttonText;
    [SerializeField] private Color normalColor = Color.white;
    [SerializeField] private Color hoverColor = Color.yellow;

    void Awake()
    {
        // Find the text component among the children if none was assigned
        if (buttonText == null)
        {
            // Takes the first TMP_Text found among the children, so a button with several labels
            // only recolors one of them.
            buttonText = GetComponentInChildren<TMP_Text>();
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Change text color to hover color when mouse enters
        if (buttonText != null)
        {
            buttonText.color = hoverColor;
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Change text color back to normal color when mouse exits
        if (buttonText != null)
        {
            buttonText.color = normalColor;
        }
    }
}
