using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An object shown only through some cameras (the main isometric camera or the first person ones).
/// Registers itself with the Manager on Awake; the camera controller tells it which camera is active.
/// </summary>
public class Obj_CameraDisplay : MonoBehaviour
{
    public bool showInMainCamera = true;
    public bool showInFirstPersonCamera = true;
    public List<Renderer> objectRenderers = new List<Renderer>();
    public Camera_Controller.CameraType currentCameraType = Camera_Controller.CameraType.None;

    void Awake()
    {
        if (objectRenderers.Count == 0)
            objectRenderers.AddRange(GetComponentsInChildren<Renderer>());

        GameObject managerObject = GameObject.FindWithTag("PlayerInputReader");
        if (managerObject != null)
            managerObject.GetComponent<Manager>().onAwakeCameraDisplayDependentObjectList.Add(this);
    }

    public void SetObjectDisplay(Camera_Controller.CameraType selectedCameraType)
    {
        currentCameraType = selectedCameraType;

        bool isVisible = true;
        if (selectedCameraType == Camera_Controller.CameraType.Main)
            isVisible = showInMainCamera;
        else if (selectedCameraType == Camera_Controller.CameraType.FirstPerson)
            isVisible = showInFirstPersonCamera;

        foreach (Renderer objectRenderer in objectRenderers)
        {
            if (objectRenderer != null)
                objectRenderer.enabled = isVisible;
        }
    }
}
