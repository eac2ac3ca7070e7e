/*
 * Value type holding an id, two byte ids and an int array.
 */
using UnityEngine;

public struct SelectObject
{
    public int id;
    public byte bgId;
    public byte musicId;
    public int[] btns;
    
    public SelectObject(int id, byte bgId, byte musicId, int[] btns)
    {
        this.id = id;
        this.bgId = bgId;
        this.musicId = musicId;
        // Only the array reference is stored, so every copy shares its elements.
        this.btns = btns;
    }
}
