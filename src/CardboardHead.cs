/*
 * Turns the Cardboard head pose into this transform's local rotation, measured from a stored
 * reference heading. That reference is re-centred by the trigger, a joystick button, a strong
 * sideways head tilt, or on its own while the head stays still. Update reads the input and sets
 * flags. UpdateHead runs at most once per frame, from LateUpdate, from Gaze, or early from Update,
 * and writes the rotation. Two coroutines started in OnEnable watch yaw for stillness and turn
 * stillness or a locked camera into reset requests that the next UpdateHead applies.
 */
using UnityEngine;
using System.Collections;

/// This script controls head tracking.
public class CardboardHead : MonoBehaviour
{
    public Transform target;
    public bool trackRotation = true;
    public bool trackPosition = true;
    public bool updateEarly = false;
    public GUIStyle angularVelocityStyle;

    /// <summary>
    /// Cleared in Update and set by UpdateHead, so the pose is applied at most once per frame.
    /// </summary>
    bool updated = false;
    /// <summary>
    /// Inverse of the reference orientation, placed before the raw pose so that the reference pose
    /// maps to identity.
    /// </summary>
    Quaternion invertQuaternion = Quaternion.identity;
    Quaternion orginalRotation = Quaternion.identity;
    float fAngularVelocity = 0f;
    float fDriftCorrectionStrength = 0f;
    bool bResetCam = false;
    bool bCameraLocked = false;
    bool bResetFull = false;

    bool bRemoveDrift = false;
    bool bDriftRemoveEnabled = true;
    /// <summary>
    /// Rotation put in front of the relative pose; ResetCamera sets it back to identity.
    /// </summary>
    Quaternion lookAtFreez = Quaternion.identity;

    public Ray Gaze
    {
        get
        {
            // Updating here lets callers read the current frame's gaze before LateUpdate runs.
            UpdateHead();
            return new Ray(transform.position, transform.forward);
        }
    }

    void Awake()
    {
        orginalRotation = transform.rotation;
    }

    void OnEnable()
    {
        bResetCam = true;
        StartCoroutine(AngularSpeedCoroutine());
        StartCoroutine(DriftRemoval());
    }

    public void EnableDriftRemoval(bool bEnable)
    {
        bDriftRemoveEnabled = bEnable;
    }

    public void SetDriftCorrectionStrength(float fStrength)
    {
        fDriftCorrectionStrength = fStrength;
    }

    public float GetDriftCorrectionStrength()
    {
        return fDriftCorrectionStrength;
    }

    void OnGUI()
    {
    }

    void Update()
    {
        bool bPressed = Input.GetKeyDown(KeyCode.Joystick1Button2);
        if (Cardboard.SDK.Triggered || bPressed)
        {
            ResetCamera();
        }

        // Euler angles are in 0..360, so a z from 61 to 299 means the head is rolled more than 60
        // degrees either way; with x below 45 this recentres.
        if(Cardboard.SDK.HeadPose.Orientation.eulerAngles.z > 60f)
            if(Cardboard.SDK.HeadPose.Orientation.eulerAngles.z < 300f)
                if(Cardboard.SDK.HeadPose.Orientation.eulerAngles.x < 45f)
                    ResetCamera();

        // Any roll beyond 30 degrees unlocks the camera and turns drift removal back on.
        if(Cardboard.SDK.HeadPose.Orientation.eulerAngles.z < 30f || Cardboard.SDK.HeadPose.Orientation.eulerAngles.z > 330f)
        {

        }
        else
        {
        bCameraLocked = false;
        bResetFull = false;
        EnableDriftRemoval(true);
        }
        updated = false;

        if (updateEarly)
        {
            UpdateHead();
        }
    }

    void LateUpdate()
    {
        UpdateHead();
    }

    public void ResetCamera()
    {
        bResetCam = true;
        lookAtFreez = Quaternion.identity;
        bResetFull = false;
    }

    public void LockCamera(bool bRecenter)
    {
        bCameraLocked = true;
        bResetFull = true;

        if(bRecenter)
        {
            // Recentring cancels the full pose, pitch and roll included, not only yaw.
            invertQuaternion = Quaternion.Inverse(Cardboard.SDK.HeadPose.Orientation);
            lookAtFreez = Quaternion.identity;
        }
        else
        {
            // While locked, a full reset runs every frame and cancels the live pose, so the view
            // stays frozen at this rotation.
            lookAtFreez = transform.localRotation;
        }
    }



    IEnumerator DriftRemoval()
    {
        while(true)
        {
            yield return new WaitForEndOfFrame();

            if(bRemoveDrift && bDriftRemoveEnabled)
            {
                bResetCam = true;
            }

            if (bCameraLocked)
            {
                bResetCam = true;
            }
        }
    }

    IEnumerator AngularSpeedCoroutine()
    {
        int iCounterDriftRemove = 0;
        while (true)
        {
            if (bDriftRemoveEnabled && fDriftCorrectionStrength > 0f && !bCameraLocked)
            {
                Quaternion before = Quaternion.Euler(new Vector3(0, Cardboard.SDK.HeadPose.Orientation.eulerAngles.y, 0));

                yield return new WaitForEndOfFrame();
                yield return new WaitForEndOfFrame();
                yield return new WaitForEndOfFrame();
                yield return new WaitForEndOfFrame();

                Quaternion after = Quaternion.Euler(new Vector3(0, Cardboard.SDK.HeadPose.Orientation.eulerAngles.y, 0));

                // For a yaw change θ the dot product is cos(θ/2); a 1° turn gives about 3.8e-5, or
                // 0.38 after scaling.
                fAngularVelocity = 1f - Mathf.Abs(Quaternion.Dot(before, after));

                // Changes under about half a degree count as no motion.
                if (fAngularVelocity < 0.00001f)
                    fAngularVelocity = 0f;

                fAngularVelocity *= 10000;

                if (fAngularVelocity < fDriftCorrectionStrength)
                {
                    iCounterDriftRemove += 1;

                    // After ten still samples in a row, every further still sample refreshes the
                    // heading. A value equal to the strength neither counts nor clears.
                    if (iCounterDriftRemove >= 10)
                    {
                        bRemoveDrift = true;
                        // Keeps the current yaw so that the yaw-only reset that follows leaves the
                        // heading where it was.
                        lookAtFreez = Quaternion.Euler(new Vector3(0, transform.localRotation.eulerAngles.y, 0));
                    }
                }
                else if(fAngularVelocity > fDriftCorrectionStrength)
                {
                    iCounterDriftRemove = 0;
                    bRemoveDrift = false;
                }
            }
            else
            {
                iCounterDriftRemove = 0;
                bRemoveDrift = false;
            }

            yield return new WaitForEndOfFrame();
        }
    }

    void UpdateHead()
    {
        if (updated)
        {
            return;
        }

        updated = true;
        // Refreshes HeadPose before it is read below.
        Cardboard.SDK.UpdateState();

        if (trackRotation)
        {
            Quaternion lookAt = Cardboard.SDK.HeadPose.Orientation;

            if(bResetCam)
            {
                bResetCam = false;

                if(bResetFull)
                {
                    invertQuaternion = Quaternion.Inverse(lookAt);
                }
                else
                {
                    // Cancels only yaw, so pitch and roll still follow the head.
                    invertQuaternion = Quaternion.Inverse(Quaternion.Euler(new Vector3(0f, lookAt.eulerAngles.y, 0f)));
                }
            }

            transform.localRotation = lookAtFreez * invertQuaternion * lookAt;
        }

        if (trackPosition)
        {
            if(target == null)
                return;
        }
    }
}
