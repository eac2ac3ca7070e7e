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
            // Alpha is reset to 1 and the sprite moved left before each run, so repeated presses
            // replay the fade from the same start.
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
        int heigth = Item.GetComponent<UISprite>().height;
        go.transform.localPosition = new Vector3(0, curPosY + heigth);
        go.SetActive(true);
        // The panel moves down while its clip offset moves up by the same amount, so the visible
        // area stays fixed as items are added.
        panel.transform.localPosition = new Vector3(0, -240 - offest);
        panel.clipOffset = new Vector2(0, offest);
        offest += heigth;
        curPosY = curPosY + heigth;
    }

    void ReadFile()
    {
        TextAsset tt = Resources.Load<TextAsset>("ButtonList");
        ArrayList ss = (ArrayList)NGUIJson.jsonDecode(tt.text);
        string[] stt = new string[ss.Count];
        for (int i = 0; i < ss.Count; i++)
        {
            Hashtable hh = (Hashtable)ss[i];
            stt[i] = hh["eventId"].ToString();
        }
        File.WriteAllLines(DataBase.dynamicPath + "tmp.txt", stt);
        Debug.Log("exprot ok");
    }
}
