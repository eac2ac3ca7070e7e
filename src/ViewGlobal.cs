/*
 * Holds shared UI references and the design size. Init finds the tagged UIRoot and Logic objects
 * and the UI camera, then initialises the message box.
 */
using UnityEngine;

public class ViewGlobal
{
    public static int ViewWidth = 480;

    public static int ViewHeight = 320;

    public static Camera UICamera;

    public static GameObject UIRoot;

    public  static GameObject Logic;

    public static void Init()
    {
        UIRoot = GameObject.FindWithTag("UIRoot");
        Logic = GameObject.FindWithTag("Logic");
        UICamera = UIRoot.transform.Find("Camera").GetComponent<Camera>();
        ViewMsg.Init();
    }
}
