using UnityEngine;

/// <summary>
/// The options screen: brings the main camera to its view, and hides while the credits show.
/// </summary>
public class Options : MonoBehaviour
{
    /// <summary>
    /// Where the camera stands to show the options.
    /// </summary>
    [SerializeField] private Transform cameraView;

    public void MoveCameraToOptions()
    {
        Camera.main.transform.position = cameraView.position;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }
}
