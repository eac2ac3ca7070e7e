using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 资源管理: the CG picture of each story, shown once the story is passed.
/// </summary>
public class ResManage
{
    private static ResManage instance;

    private ResManage()
    {

    }

    public static ResManage Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ResManage();
            }
            return instance;
        }
    }

    private Dictionary<byte, Texture> cgList = new Dictionary<byte, Texture>();

    /// <summary>
    /// Loads the twelve pictures, CG/CG_1 to CG/CG_12.
    /// </summary>
    public void ResInit()
    {
        for (byte i = 1; i < 13; i++)
        {
            cgList[i] = Resources.Load<Texture>("CG/CG_" + i);
        }
    }

    public Texture GetCG(byte id)
    {
        return cgList[id];
    }
}
