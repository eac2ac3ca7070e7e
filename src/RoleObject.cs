/*
 * Reference type grouping two byte ids, a float and two positions, all set by its constructor.
 */
using UnityEngine;

public class RoleObject
{

    public byte roleId;
    public byte phizId;
    public float ratio;
    /// <summary>
    /// Vector3 is a struct, so each position is stored as its own copy.
    /// </summary>
    public Vector3 rolePos;
    public Vector3 movePos;
    
    public RoleObject(byte roleId, byte phizId, float ratio, Vector3 rolePos, Vector3 movePos)
    {
        this.roleId = roleId;
        this.phizId = phizId;
        this.ratio = ratio;
        this.rolePos = rolePos;
        this.movePos = movePos;
    }
    
}
