using UnityEngine;
using SmoothMoves;

public class SMEffect : MonoBehaviour
{
    BoneAnimation boneAnimation
    {
        get
        {
            if (this._boneAnimation == null)
            {
                this._boneAnimation = this.GetComponent<BoneAnimation>();
            }

            return this._boneAnimation;
        }
    }
    private BoneAnimation _boneAnimation;
    private Quaternion? _baseRotation;

    /// <summary>
    /// Starts hidden and hides itself again when the animation fires the user trigger tagged
    /// "Complete".
    /// </summary>
    void Start()
    {
        this.gameObject.SetActive(false);

        this.boneAnimation.RegisterUserTriggerDelegate(this.Complete);
    }

    public void Play(string type)
    {
        this.gameObject.SetActive(true);

        this.boneAnimation.Play(type);

        // The 90 degrees are applied to the rotation from before the first Play, so the turn stays the same from call to call.
        if (_baseRotation == null) _baseRotation = this.boneAnimation.transform.localRotation;
        this.boneAnimation.transform.localRotation = _baseRotation.Value * Quaternion.Euler(0.0f, 0.0f, 90.0f); // 原点を左下にしているため調整
    }

    public void Stop()
    {
        this.boneAnimation.Stop();
    }

    void Complete(UserTriggerEvent ev)
    {
        if (ev.tag == "Complete")
        {
            this.gameObject.SetActive(false);
        }
    }
}
