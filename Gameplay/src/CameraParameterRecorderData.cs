/*
 * Stores a snapshot of camera settings: a local transform, follow distance, height and shift angle
 * with their damping, flags, a collider center and radius, view and clip values, a target pose,
 * and delay and keep times. Serialize is the only method. It passes every field by ref to
 * DataSerializer under a string key, so the serializer can either read or write each value.
 */
using UnityEngine;
public class CameraParameterRecorderData : IDataSerializable
{
    [DataSerializable]
    public string name;
    [DataSerializable]
    public Vector3 localPosition;
    /// <summary>
    /// Rotation is kept as a Quaternion here, whereas targetRot further down is a plain Vector3.
    /// </summary>
    [DataSerializable]
    public Quaternion localRotation;
    [DataSerializable]
    public Vector3 localScale;
    [DataSerializable]
    public float distance;
    [DataSerializable]
    public float height;
    [DataSerializable]
    public float shiftAngle;
    /// <summary>
    /// Each damping value sits next to the setting it is named after: distanceDamping with
    /// distance, heightDamping with height, shiftDamping with shiftAngle.
    /// </summary>
    [DataSerializable]
    public float distanceDamping;
    [DataSerializable]
    public float heightDamping;
    [DataSerializable]
    public float shiftDamping;
    [DataSerializable]
    public bool isFollowTarget;
    /// <summary>
    /// isLerpDamping is a flag paired with lerpDamping; Serialize stores both values whatever the
    /// flag holds.
    /// </summary>
    [DataSerializable]
    public bool isLerpDamping;
    [DataSerializable]
    public float lerpDamping;
    [DataSerializable]
    public bool isAutoReset;
    [DataSerializable]
    public float duration;
    [DataSerializable]
    public bool isAutoRotate;
    [DataSerializable]
    public bool restorePreParam;
    [DataSerializable]
    public Vector3 colliderCenter;
    [DataSerializable]
    public float colliderRadius;
    /// <summary>
    /// The key string used in Serialize matches this field's spelling, so stored data must carry
    /// the key fileOfView.
    /// </summary>
    [DataSerializable]
    public float fileOfView;
    [DataSerializable]
    public float farClipPlane;
    /// <summary>
    /// The target pose is two Vector3 values, each with its own damping field below.
    /// </summary>
    [DataSerializable]
    public Vector3 targetPos;
    [DataSerializable]
    public Vector3 targetRot;
    [DataSerializable]
    public float targetPosDamping;
    [DataSerializable]
    public float targetRotDamping;
    [DataSerializable]
    public float fieldOfViewDamping;
    [DataSerializable]
    public float farDamping;
    /// <summary>
    /// delay and keepTime are plain floats; this class fixes no unit for them.
    /// </summary>
    [DataSerializable]
    public float delay;
    [DataSerializable]
    public float keepTime;
    [DataSerializable]
    public bool isTrigger;

    /// <summary>
    /// Keys are string literals equal to the field names, written in declaration order. Renaming a
    /// field leaves its stored key unchanged unless the literal is edited too.
    /// </summary>
    public void Serialize(DataSerializer dataSerializer)
    {
        dataSerializer.Serialize("name", ref name);
        dataSerializer.Serialize("localPosition", ref localPosition);
        dataSerializer.Serialize("localRotation", ref localRotation);
        dataSerializer.Serialize("localScale", ref localScale);
        dataSerializer.Serialize("distance", ref distance);
        dataSerializer.Serialize("height", ref height);
        dataSerializer.Serialize("shiftAngle", ref shiftAngle);
        dataSerializer.Serialize("distanceDamping", ref distanceDamping);
        dataSerializer.Serialize("heightDamping", ref heightDamping);      
        dataSerializer.Serialize("shiftDamping", ref shiftDamping);
        dataSerializer.Serialize("isFollowTarget", ref isFollowTarget);
        dataSerializer.Serialize("isLerpDamping", ref isLerpDamping);
        dataSerializer.Serialize("lerpDamping", ref lerpDamping);
        dataSerializer.Serialize("isAutoReset", ref isAutoReset);
        dataSerializer.Serialize("duration", ref duration);
        dataSerializer.Serialize("isAutoRotate", ref isAutoRotate);
        dataSerializer.Serialize("restorePreParam", ref restorePreParam);
        dataSerializer.Serialize("colliderCenter", ref colliderCenter);
        dataSerializer.Serialize("colliderRadius", ref colliderRadius);
        dataSerializer.Serialize("fileOfView", ref fileOfView);
        dataSerializer.Serialize("farClipPlane", ref farClipPlane);
        dataSerializer.Serialize("targetPos", ref targetPos);
        dataSerializer.Serialize("targetRot", ref targetRot);
        dataSerializer.Serialize("targetPosDamping", ref targetPosDamping);
        dataSerializer.Serialize("targetRotDamping", ref targetRotDamping);
        dataSerializer.Serialize("fieldOfViewDamping", ref fieldOfViewDamping);
        dataSerializer.Serialize("farDamping", ref farDamping);
        dataSerializer.Serialize("delay", ref delay);
        dataSerializer.Serialize("keepTime", ref keepTime);
        dataSerializer.Serialize("isTrigger", ref isTrigger);
    }
}
