// Stand-in for the NGUI plug-in: widgets, labels (their height follows their wrapped text), sprites,
// textures, panels, buttons (a tap runs OnClick as NGUI's UICamera sends it), progress bars,
// inputs, event delegates, the typewriter, AddChild, the debug log and NGUIJson (handed on to
// System.Text.Json).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int width = 400;
    public virtual int height { get; set; } = 20;

    /// <summary>
    /// Sizes the widget to its art's native size; the placeholder art has none, so the size stays.
    /// </summary>
    public void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
    public string text = "";
    public int fontSize = 20;

    /// <summary>
    /// The text's height: each line break and each wrap at the label's width starts a line one
    /// font size high. A wide (CJK) character takes the font size, any other half of it.
    /// </summary>
    public override int height
    {
        get
        {
            int lines = 0;
            foreach (string paragraph in text.Split('\n'))
            {
                lines++;
                int x = 0;
                foreach (char c in paragraph)
                {
                    int w = c > 0xFF ? fontSize : fontSize / 2;
                    if (x > 0 && x + w > width)
                    {
                        lines++;
                        x = 0;
                    }
                    x += w;
                }
            }
            return lines * fontSize;
        }
    }
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UIPanel : MonoBehaviour
{
    public Vector2 clipOffset;
}

public class UIProgressBar : MonoBehaviour
{
    public float value;
}

public class UISlider : UIProgressBar { }

public class UIInput : MonoBehaviour
{
    public string value = "";
}

public class UIButton : MonoBehaviour
{
    /// <summary>
    /// The button whose click handlers are running.
    /// </summary>
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();
    public bool isEnabled = true;

    void OnClick()
    {
        if (!isEnabled)
            return;
        current = this;
        try
        {
            EventDelegate.Execute(onClick);
        }
        finally
        {
            current = null;
        }
    }

    internal override Component Copy()
    {
        UIButton copy = (UIButton)base.Copy();
        copy.onClick = new List<EventDelegate>(onClick);
        return copy;
    }
}

public class EventDelegate
{
    public delegate void Callback();

    readonly Callback callback;

    public EventDelegate(Callback callback)
    {
        this.callback = callback;
    }

    /// <summary>
    /// The list holds only this callback afterwards.
    /// </summary>
    public static void Set(List<EventDelegate> list, Callback callback)
    {
        list.Clear();
        list.Add(new EventDelegate(callback));
    }

    public static void Add(List<EventDelegate> list, Callback callback)
    {
        list.Add(new EventDelegate(callback));
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate d in list.ToArray())
            d.callback();
    }
}

public class TypewriterEffect : MonoBehaviour
{
    /// <summary>
    /// Starts the label's text over; with no frames of typing to show, the whole text stands.
    /// </summary>
    public void ResetToBeginning(string text)
    {
        GetComponent<UILabel>().text = text;
    }
}

public static class NGUITools
{
    /// <summary>
    /// A copy of the prefab, made a child of parent at its origin.
    /// </summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab, Vector3.zero, Quaternion.identity);
        go.transform.parent = parent.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        return go;
    }
}

public static class NGUIDebug
{
    public static void Log(string text)
    {
        UnityEngine.Debug.Log(text);
    }
}

/// <summary>
/// JSON as NGUI hands it over: objects are Hashtables, arrays ArrayLists, numbers doubles. Broken
/// text throws.
/// </summary>
public static class NGUIJson
{
    public static object jsonDecode(string json)
    {
        using (JsonDocument doc = JsonDocument.Parse(json))
            return Decode(doc.RootElement);
    }

    static object Decode(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                Hashtable table = new Hashtable();
                foreach (JsonProperty p in e.EnumerateObject())
                    table[p.Name] = Decode(p.Value);
                return table;
            case JsonValueKind.Array:
                ArrayList list = new ArrayList();
                foreach (JsonElement item in e.EnumerateArray())
                    list.Add(Decode(item));
                return list;
            case JsonValueKind.String: return e.GetString();
            case JsonValueKind.Number: return e.GetDouble();
            case JsonValueKind.True: return true;
            case JsonValueKind.False: return false;
            default: return null;
        }
    }

    public static string jsonEncode(object json)
    {
        MemoryStream stream = new MemoryStream();
        using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
            Encode(writer, json);
        return System.Text.Encoding.UTF8.GetString(stream.ToArray());
    }

    static void Encode(Utf8JsonWriter writer, object value)
    {
        if (value == null)
            writer.WriteNullValue();
        else if (value is string)
            writer.WriteStringValue((string)value);
        else if (value is bool)
            writer.WriteBooleanValue((bool)value);
        else if (value is IDictionary)
        {
            writer.WriteStartObject();
            foreach (DictionaryEntry entry in (IDictionary)value)
            {
                writer.WritePropertyName(entry.Key.ToString());
                Encode(writer, entry.Value);
            }
            writer.WriteEndObject();
        }
        else if (value is IEnumerable)
        {
            writer.WriteStartArray();
            foreach (object item in (IEnumerable)value)
                Encode(writer, item);
            writer.WriteEndArray();
        }
        else
            writer.WriteNumberValue(Convert.ToDouble(value, CultureInfo.InvariantCulture));
    }
}
