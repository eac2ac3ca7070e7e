using UnityEngine;

/// <summary>
/// 角色: the script on each role prefab. color tints the role's dialog bubble and its arrow; posX is
/// where the role stands, and -100 while it is off the stage.
/// </summary>
public class Role : MonoBehaviour
{
    public Color color = Color.white;

    public float posX;
}
