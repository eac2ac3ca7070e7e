/*
 * Value type bundling seven numeric fields, set in one step by its constructor, which stores each
 * argument without checks.
 */
using UnityEngine;

public struct BtnObject
{
    public int id;
    public int nextId;
    /// <summary>
    /// uiBoxId and soundId are bytes, so they only hold 0 to 255; the other numbers are int.
    /// </summary>
    public byte uiBoxId;
    public int textId;
    public byte soundId;
    public int eventId;
    public int score;

    public BtnObject(int id, int nextId, byte uiBoxId, int textId, byte soundId, int eventId, int score)
    {
        this.id = id;
        this.nextId = nextId;
        this.uiBoxId = uiBoxId;
        this.textId = textId;
        this.soundId = soundId;
        this.eventId = eventId;
        this.score = score;
    }

}
