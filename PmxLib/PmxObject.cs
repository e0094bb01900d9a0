namespace PmxLib
{
    /// <summary>
    /// The kind of model element an item belongs to (IPmxObjectKey).
    /// </summary>
    internal enum PmxObject
    {
        None,
        Basic,
        VertexList,
        MaterialList,
        BoneList,
        MorphList,
        NodeList,
        RigidList,
        JointList,
        SoftList,
        AnchorItem,
    }
}
