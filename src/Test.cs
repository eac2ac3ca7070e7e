/*
 * Holds development experiments around NGUI and DOTween. Update replays a fade-and-slide of the
 * Fade sprite on each C key press. InsetItem stacks copies of Item upward under Parent while
 * scrolling a clipped panel. ReadFile exports event ids from a JSON resource to a text file.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.IO;

public class Test : MonoBehaviour
{

    int offest;
    public GameObject Item;
    public GameObject Parent;
    public UIPanel panel;
    MainControl ss;
    public UISprite Fade;
    int startPosY = 35;
    int curPosY = 35;

    void Start()
    {

    }


    void Update()
    {
        if (Input.GetKeyDown(KeyCode.C))
        {
            // Alpha is reset to 1 and x to -250 first, so every press restarts the 1.5 s fade to
            // transparent and the 0.5 s slide to x = 700 from the same state.
            Fade.color = new Color(Fade.color.r, Fade.color.g, Fade.color.b, 1);
            Fade.transform.localPosition = new Vector3(-250, 0);
            DOTween.To(() => Fade.color, x => Fade.color = x, new Color(Fade.color.r, Fade.color.g, Fade.color.b, 0), 1.5f).Restart();
            Fade.transform.DOLocalMoveX(700, 0.5f).Restart();
        }
    }

    void Result(Hashtable table)
    {
        Debug.Log("haha");
    }

    void InsetItem()
    {
        GameObject go = NGUITools.AddChild(Parent, Item);
        int height = Item.GetComponent<UISprite>().height;
        // Each copy sits one sprite height above the last: from 35 with height 40, the first lands
        // at y = 75, the next at 115.
        go.transform.localPosition = new Vector3(0, curPosY + height);
        go.SetActive(true);
        // These use offest from before this item's height is added.
        panel.transform.localPosition = new Vector3(0, -240 - offest);
        panel.clipOffset = new Vector2(0, offest);
        offest += height;
        curPosY = curPosY + height;
    }

    void ReadFile()
    {
        TextAsset file = Resources.Load<TextAsset>("ButtonList");
        // The text must decode to an array of objects that each have an eventId key; otherwise the
        // cast or the ToString call throws.
        ArrayList rows = (ArrayList)NGUIJson.jsonDecode(file.text);
        string[] eventIds = new string[rows.Count];
        for (int i = 0; i < rows.Count; i++)
        {
            Hashtable row = (Hashtable)rows[i];
            eventIds[i] = row["eventId"].ToString();
        }
        // One id per line, replacing any existing tmp.txt.
        File.WriteAllLines(DataBase.dynamicPath + "tmp.txt", eventIds);
        Debug.Log("exprot ok");
    }
}
