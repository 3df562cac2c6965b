/*
 * Registers this object's Camera with CameraManager while the component is enabled and removes it
 * when the component is disabled.
 */
using UnityEngine;

/// <summary>
/// カメラをカメラマネージャに登録する、解除するスクリプト
/// </summary>
public class AddCameraManagerComponent : MonoBehaviour
{
    private Camera _camera;

    void Awake()
    {
        _camera = GetComponent<Camera>();
    }

    void OnEnable()
    {
        CameraManager.AddCamera(_camera);
    }

    void OnDisable()
    {
        CameraManager.RemoveCamera(_camera);
    }
}
