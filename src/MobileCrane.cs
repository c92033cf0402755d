using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Drives a crane from four CrossPlatformInputManager axes each frame. Horizontal slides middleArm
/// and Vertical slides lowerArm along local X; Horizontal1 swings body about Y, and Vertical1 tilts
/// arm about Z, and each part is optional. Slides are clamped to the start position plus the Extend
/// values, and turns to angle limits. A looping fork sound plays while any axis is non-zero.
/// </summary>
public class MobileCrane : MonoBehaviour
{
    public Transform lowerArm;
    public Transform middleArm;
    public Transform body;
    public Transform arm;

    public float lowerArmExtend = 5f;
    public float middleArmExtend = 5f;
    public float angle_body = 360f;
    public float arm_MinAngle = 0;
    public float arm_MaxAngle = 90;

    public AudioClip forkClip;

    private float _lowerArmInitialLength;
    private float _middleArmInitialLength;
    private bool playClip;

    // Use this for initialization
    void Start()
    {
        // Starting X positions become the lower clamp, so each arm extends by its Extend amount
        // and never retracts past its start.
        // Either arm may be unassigned, as in Update.
        if (lowerArm) _lowerArmInitialLength = lowerArm.localPosition.x;
        if (middleArm) _middleArmInitialLength = middleArm.localPosition.x;

    }
    /// <summary>
    /// These hold the last axis readings so PlaySound can check them; an axis whose part is
    /// unassigned is never read and stays 0.
    /// </summary>
    float h, v;
    float h1, v1;
    // Update is called once per frame
    void Update()
    {
        if (middleArm)
        {
            h = CrossPlatformInputManager.GetAxis("Horizontal");
            ExtendX(middleArm, h, _middleArmInitialLength, _middleArmInitialLength + middleArmExtend);
        }

        if (lowerArm)
        {
            v = CrossPlatformInputManager.GetAxis("Vertical");
            ExtendX(lowerArm, v, _lowerArmInitialLength, _lowerArmInitialLength + lowerArmExtend);
        }

        if (body)
        {
            h1 = CrossPlatformInputManager.GetAxis("Horizontal1");
            RotateY(body, h1, angle_body);
        }

        if (arm)
        {
            v1 = CrossPlatformInputManager.GetAxis("Vertical1");
            RotateZ(arm, v1, arm_MinAngle, arm_MaxAngle);
        }

        PlaySound();
    }

    void ExtendX(Transform arm, float length, float minLength, float maxLength)
    {
        // Moves 5 units per second at full input: with input 1 and deltaTime 0.02, x grows by 0.1
        // before being clamped to [minLength, maxLength].
        arm.localPosition = new Vector3(Mathf.Clamp(arm.localPosition.x + length * Time.deltaTime * 5f, minLength, maxLength), arm.localPosition.y, arm.localPosition.z);
    }

    /// <summary>
    /// Scales the hook along Y at 4 units per second of input, clamped to [minLength, maxLength].
    /// </summary>
    void ExtendHook(Transform hook, float length, float minLength, float maxLength)
    {
        float y = hook.localScale.y;

        hook.localScale = new Vector3(hook.localScale.x, Mathf.Clamp(y + length * Time.deltaTime * 4f, minLength, maxLength), hook.localScale.z);

    }

    void RotateY(Transform arm, float rot, float maxAngle)
    {
        float y = arm.localEulerAngles.y;

        // localEulerAngles reports 0 to 360, so values above 180 are shifted negative before
        // clamping; 350 becomes -10, which lets a ±maxAngle limit work across zero.
        y = y > 180 ? y - 360 : y;

        // The input is added per frame without deltaTime, so full input turns one degree per
        // frame; X and Z are set to 0.
        arm.localEulerAngles = new Vector3(0, Mathf.Clamp(y + rot, -maxAngle, maxAngle), 0);
    }

    void RotateZ(Transform arm, float rot, float minAngle, float maxAngle)
    {
        float z = arm.localEulerAngles.z;
        z = z > 180 ? z - 360 : z;
        // Uses the same wrapping as RotateY but keeps X and Y and clamps Z to [minAngle,
        // maxAngle], for example 0 to 90.
        arm.localEulerAngles = new Vector3(arm.localEulerAngles.x, arm.localEulerAngles.y, Mathf.Clamp(z + rot, minAngle, maxAngle));
    }

    void PlaySound()
    {
        // playClip makes the loop start and stop only when input changes between idle and active,
        // not on every frame.
        if (!playClip && (Mathf.Abs(h) > 0 || Mathf.Abs(v) > 0 || Mathf.Abs(h1) > 0 || Mathf.Abs(v1) > 0) )
        {
            playClip = true;
            SoundManager.Instance.PlayLoop(forkClip);
        }

        if ((Mathf.Abs(h) <= 0 && Mathf.Abs(v) <= 0 && Mathf.Abs(h1) <= 0 && Mathf.Abs(v1) <= 0) && playClip)
        {
            playClip = false;
            SoundManager.Instance.StopLoop();
        }
    }
    
}
