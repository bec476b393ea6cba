using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main menu's objects (its children): faded in when the menu shows, faded out and hidden when
/// the game starts or the options open.
/// </summary>
public class MainMenu : MonoBehaviour
{
    [SerializeField] private float fadeTime = 0.5f;

    /// <summary>
    /// Shows the menu's objects and fades them in; the menu's own object must be active.
    /// </summary>
    public void AlphaObjects()
    {
        CancelInvoke("HideObjects");
        SetObjectsActive(true);
        foreach (Graphic graphic in GetComponentsInChildren<Graphic>())
        {
            graphic.canvasRenderer.SetAlpha(0);
            graphic.CrossFadeAlpha(1, fadeTime, true);
        }
    }

    /// <summary>
    /// Fades the menu's objects out, then hides them.
    /// </summary>
    public void HideMenuM()
    {
        foreach (Graphic graphic in GetComponentsInChildren<Graphic>())
        {
            graphic.CrossFadeAlpha(0, fadeTime, true);
        }
        Invoke("HideObjects", fadeTime);
    }

    private void HideObjects()
    {
        SetObjectsActive(false);
    }

    private void SetObjectsActive(bool active)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(active);
        }
    }
}
