/*
 * Reference type holding a name, a model number, a byte age, one more string and seven further
 * byte fields, all set by its constructor. Being a class, every holder of one instance shares it,
 * so changing a field is seen everywhere it is referenced.
 */
using UnityEngine;

public class Girl
{

    public string name;
    public int modelId;
    /// <summary>
    /// Each byte field here, age included, holds only 0 to 255.
    /// </summary>
    public byte age;
    public string original;
    public byte looks;
    public byte stature;
    public byte temperament;
    public byte coquettish;
    public byte consideration;
    public byte sexTips;
    public byte fungusColor;

    public Girl(string name, int modelId, byte age, string original, byte looks, byte stature, byte temperament, byte coquettish, byte consideration, byte sexTips, byte fungusColor)
    {
        this.name = name;
        this.modelId = modelId;
        this.age = age;
        this.original = original;
        this.looks = looks;
        this.stature = stature;
        this.temperament = temperament;
        this.coquettish = coquettish;
        this.consideration = consideration;
        this.sexTips = sexTips;
        this.fungusColor = fungusColor;
    }

}
