using UnityEngine;

/// <summary>
/// Aligns with the camera's rotation rather than its position, so every bubble stays parallel to
/// the screen.
/// </summary>
public class CS_CameraFacingBillboard : MonoBehaviour
{
    private Camera m_Camera;

    private void Start()
    {
        m_Camera = Camera.main;
    }

    private void Update()
    {
        transform.LookAt(transform.position + m_Camera.transform.rotation * Vector3.forward, m_Camera.transform.rotation * Vector3.up); // Points the Speech Bubble in the direction in which the camera is facing
    }
}
