/*
 * Drives up to four excavator parts from four input axes every frame, skipping any part left
 * unassigned. Each part is clamped to a symmetric range of plus or minus its configured angle. It
 * also turns the TextureOffsetChagne component on every tyre on or off when the
 * RCC_CarControllerV3 speed crosses 1. isRotating makes sure the components are switched only when
 * that state changes, not every frame.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class Excavator : MonoBehaviour
{
    public Transform lowerArm;
    public Transform middelArm;
    public Transform body;
    public Transform upperArm;
    public float angle_lowerArm;
    public float angle_middelArm;
    public float angle_body;
    public float angle_upperArm;
    public GameObject[] Tyres;
    private RCC_CarControllerV3 carController;
    private bool isRotating = false;

    void Awake()
    {
        carController = GetComponent<RCC_CarControllerV3>();
    }
    void Update()
    {
        if (lowerArm)
        {
            float rotate = CrossPlatformInputManager.GetAxis("Horizontal");
            RotateX(lowerArm, rotate, angle_lowerArm);
        }

        if (middelArm)
        {
            float rot = CrossPlatformInputManager.GetAxis("Vertical");
            RotateX(middelArm, rot, angle_middelArm);
        }

        if (body)
        {
            float rotateBody = CrossPlatformInputManager.GetAxis("Horizontal1");
            RotateY(body, rotateBody, angle_body);
        }

        if (upperArm)
        {
            float rotateUpperArm = CrossPlatformInputManager.GetAxis("Vertical1");
            RotateX(upperArm, rotateUpperArm, angle_upperArm);
        }

        // A missing controller is treated as stopped, so the tyres are switched off and stay off.
        if (carController != null && carController.speed > 1.0f)
        {
            if (!isRotating)
            {
                RotateTyres(true);
            }
        }
        else
        {
            if (isRotating)
            {
                RotateTyres(false);
            }
        }
    }


    void RotateX(Transform arm, float rot, float maxAngle)
    {
        float angle = arm.localEulerAngles.x;
        // Maps Euler output from 0..360 to -180..180. With angle_lowerArm 30 and a reading of 340,
        // the angle is -20, and an input of 1 gives -19, which is within -30..30.
        angle = (angle > 180) ? angle - 360 : angle;
        arm.localEulerAngles = new Vector3(Mathf.Clamp(angle + rot, -maxAngle, maxAngle), 0, 0);
    }

    void RotateY(Transform arm, float rot, float maxAngle)
    {
        float angle = arm.localEulerAngles.y;
        // Same mapping on the y axis, so the body turns left or right within plus or minus
        // angle_body.
        angle = (angle > 180) ? angle - 360 : angle;
        arm.localEulerAngles = new Vector3(0, Mathf.Clamp(angle + rot, -maxAngle, maxAngle), 0);

    }
    void RotateTyres(bool rotate)
    {
        isRotating = rotate;
        foreach (GameObject t in Tyres)
        {
            // Every entry in Tyres must carry a TextureOffsetChagne component.
            t.GetComponent<TextureOffsetChagne>().enabled = isRotating;
        }
    }
}
