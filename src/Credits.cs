/*
 * Shows the credits panel. Awake fills the role and back labels from LanguageStrings and hides
 * every child Text by zeroing its alpha. Activate fades them in over one second, and Deactivate
 * fades them out and switches the object off half a second later.
 */
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class Credits : MonoBehaviour
{

    public Text role_1;
    public Text role_2;
    public Text role_3;
    public Text role_4;
    public Text role_5;
    public Text role_6;
    public Text role_7;
    public Text role_8;

    public Text backText;

    private Text[] uiElements;

    private void Awake()
    {
        role_1.text = LanguageStrings.Instance.Role_1;
        role_2.text = LanguageStrings.Instance.Role_2;
        role_3.text = LanguageStrings.Instance.Role_3;
        role_4.text = LanguageStrings.Instance.Role_4;
        role_5.text = LanguageStrings.Instance.Role_5;
        role_6.text = LanguageStrings.Instance.Role_6;
        role_7.text = LanguageStrings.Instance.Role_7;
        role_8.text = LanguageStrings.Instance.Role_8;

        backText.text = LanguageStrings.Instance.BackOptions;

        // Only Text components active at Awake time are gathered, and only these are faded by
        // Activate and Deactivate.
        uiElements = GetComponentsInChildren<Text>();
        foreach (Text element in uiElements)
            element.canvasRenderer.SetAlpha(0);
    }

    public void Activate()
    {
        Analytics.CustomEvent("ShowCredits");
        // Cancels a pending switch-off, so reopening the panel during the fade-out is not undone
        // half a second later.
        CancelInvoke("DeactivateGameObject");
        gameObject.SetActive(true);
        foreach (Text element in uiElements)
            element.CrossFadeAlpha(1, 1, true);
    }

    public void Deactivate()
    {
        foreach (Text element in uiElements)
            element.CrossFadeAlpha(0, 0.1f, true);
        Invoke("DeactivateGameObject", 0.5f);
    }

    private void DeactivateGameObject()
    {
        gameObject.SetActive(false);
        // Alpha goes back to 0 so the next Activate fades in from fully transparent.
        foreach (Text element in uiElements)
            element.canvasRenderer.SetAlpha(0);
    }
}
