/*
 * Value type holding one record made of a byte id and eleven string fields, all filled by its
 * single constructor, which copies each argument as given with no checks.
 */
using UnityEngine;

public struct ConstellationObject
{

    /// <summary>
    /// As a byte, id can take only 256 distinct values, 0 to 255.
    /// </summary>
    public byte id;
    public string name;
    public string birth;
    public string desc;
    public string keyword;
    public string summary;
    public string feature;
    public string color;
    public string jewelry;
    public string property;
    /// <summary>
    /// luckyNum is kept as a string, so nothing here parses or checks it as a number.
    /// </summary>
    public string luckyNum;
    public string country;

    public ConstellationObject(byte id, string name, string birth, string desc, string keyword, string summary, string feature, string color, string jewelry, string property, string luckyNum, string country)
    {
        this.id = id;
        this.name = name;
        this.birth = birth;
        this.desc = desc;
        this.keyword = keyword;
        this.summary = summary;
        this.feature = feature;
        this.color = color;
        this.jewelry = jewelry;
        this.property = property;
        this.luckyNum = luckyNum;
        this.country = country;
    }
}
