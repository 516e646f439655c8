/*
 * Opens and closes the tablet camera view and switches between security feeds. Opening plays a
 * sound and the tablet animation, then after waitForSeconds swaps the main view for the camera
 * objects and overlays. Closing swaps them back at once. Update shows either the camera button or
 * the flashlight button, based on the turn angle read from CameraMovement.
 */
using System.Collections;
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public GameObject cameras; 
    public GameObject mainCamera;
    public GameObject noise;
    public Transform mainCameraTransform;
    public GameObject movement;
    public GameObject tabletObject;

    public GameObject[] cameraObjects;
    public GameObject[] cameraFlashlightObjects;
    public GameObject[] cameraButtons;
    public Color selectedCamera;
    public Color defaultCamera;

    public GameObject camerasOverlay;
    public GameObject cameraUIOverlay;
    public GameObject cameraOpenButton;
    public GameObject flashlightOnButton;

    [Header("Audio Settings")]
    public AudioSource audioSource;
    public AudioClip open;
    public AudioClip close;
    public AudioClip changeCamera;

    public Animator animator;

    public int currentCamera;
    public float waitForSeconds;
    public float waitForSecondsSecond;

    public bool isEnabled;
    public CameraMovement cameraMovement;

    void Start()
    {
        isEnabled = false;
        animator = tabletObject.GetComponent<Animator>();
    }

    private void Update()
    {
        float yRotation = cameraMovement.yRotation;
        // At -60 both tests pass and the second wins. So the flashlight button shows above 45 or
        // at -45 and below, and the camera button shows strictly between -45 and 45. At exactly 45
        // neither branch runs and the last state stays.
        if (yRotation < 45 || yRotation <= -45)
        {
            cameraOpenButton.SetActive(true);
            flashlightOnButton.SetActive(false);
        }
        if (yRotation > 45 || yRotation <= -45)
        {
            cameraOpenButton.SetActive(false);
            flashlightOnButton.SetActive(true);
        }
    }

    public void OpenCameras()
    {
        // Refreshing the feed first keeps the button highlights and the active camera in step with
        // currentCamera on every toggle.
        ChangeCamera(currentCamera);
        if (!isEnabled)
        {
            isEnabled = true;
            StartCoroutine(Open());
        }
        else if (isEnabled)
        {
            // Cancels an Open still waiting on its delay, so it cannot switch the camera view on
            // after the tablet closes.
            StopAllCoroutines();
            StartCoroutine(Close());
            isEnabled = false;
            animator.Play("tabletClose");
        }
    }

    /// <summary>
    /// cameraNumber must be a valid index into cameraButtons, cameraObjects and
    /// cameraFlashlightObjects.
    /// </summary>
    public void ChangeCamera(int cameraNumber)
    {
        currentCamera = cameraNumber;

        foreach (GameObject button in cameraButtons)
        {
            {
                button.GetComponent<UnityEngine.UI.Image>().color = defaultCamera;
                // Resetting and then selecting inside the loop leaves only the chosen button in
                // selectedCamera once the loop ends.
                cameraButtons[currentCamera].GetComponent<UnityEngine.UI.Image>().color = selectedCamera;
            }
        }

        audioSource.PlayOneShot(changeCamera);
        foreach(GameObject camera in cameraObjects)
        {
            {
                camera.SetActive(false);
                cameraObjects[cameraNumber].SetActive(true);
            }
        }                
        
        foreach(GameObject flashlight in cameraFlashlightObjects)
        { 
            {
                // Every flashlight object, the selected camera's included, ends inactive after a
                // switch.
                flashlight.SetActive(false); 
                cameraFlashlightObjects[cameraNumber].SetActive(false);
            }
        }
    }

    IEnumerator Open()
    {
        audioSource.PlayOneShot(open);
        animator.Play("tabletOpen");

        yield return new WaitForSeconds(waitForSeconds);

        noise.SetActive(true);
        camerasOverlay.SetActive(true);
        cameraUIOverlay.SetActive(true);
        cameras.SetActive(true);
        mainCamera.SetActive(false);
        movement.SetActive(false);
    }

    /// <summary>
    /// Everything before the yield runs as soon as the coroutine starts.
    /// </summary>
    IEnumerator Close()
    {
        audioSource.PlayOneShot(close);
        ChangeCamera(currentCamera);

        noise.SetActive(false);
        camerasOverlay.SetActive(false);
        cameraUIOverlay.SetActive(false);
        cameras.SetActive(false);
        mainCamera.SetActive(true);
        movement.SetActive(true);

        yield return new WaitForSeconds(waitForSecondsSecond);
    }
}
