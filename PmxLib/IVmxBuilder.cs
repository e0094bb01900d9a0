/*
 * Declares a factory for motion objects. It builds a key collection for a given description and
 * one description for each built-in key kind: bone, morph, IK, camera, light, material,
 * visibility, scene change, single value and struct. It also builds user-defined descriptions and
 * keys from caller-supplied serialization delegates. StructDescription takes its member types as a
 * params array, one entry per member. User descriptions convert to bytes against the header, and
 * user keys convert against their description.
 */
using System;

namespace PmxLib
{
    internal interface IVmxBuilder
    {
        /// <summary>
        /// VMDビルダー
        /// </summary>
        IVmxKeyCollection KeyCollection(IVmxKeyDescription desc);
        IVmxBoneDescription BoneDescription(string boneName);
        IVmxMorphDescription MorphDescription(string morphName);
        IVmxIKDescription IKDescription(string ikName);
        IVmxCameraDescription CameraDescription();
        IVmxLightDescription LightDescription();
        IVmxMaterialDescription MaterialDescription(string materialName);
        IVmxVisibleDescription VisibleDescription();
        IVmxSceneChangeDescription SceneChangeDescription();
        IVmxValueDescription ValueDescription(string valueName, VmxValueType valueType);
        IVmxStructDescription StructDescription(string structName, params VmxValueType[] valueTypes);
        IVmxKeyDescription UserDescription(
            string keyName,
            Func<IVmxHeader, byte[]> toBytes,
            Action<byte[], IVmxHeader> fromBytes);
        IVmxKey UserKey(
            Func<IVmxKeyDescription, byte[]> toBytes,
            Action<byte[], IVmxKeyDescription> fromBytes);
    }
}
