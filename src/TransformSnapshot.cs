/*
 * Plain holder for a node's name, position, rotation, scale and sibling index, each set once by
 * the constructor.
 */
using UnityEngine;

/// <summary>
/// 记录节点的变换信息
/// </summary>
public class TransformSnapshot
{
    public string Name;
    public Vector3 Position;
    public Quaternion Rotation;
    public Vector3 Scale;
    /// <summary>
    /// Records the node's order among its parent's children.
    /// </summary>
    public int SiblingIndex;

    public TransformSnapshot(string name, Vector3 position, Quaternion rotation, Vector3 scale, int siblingIndex)
    {
        this.Name = name;
        Position = position;
        Rotation = rotation;
        Scale = scale;
        SiblingIndex = siblingIndex;
    }
}
