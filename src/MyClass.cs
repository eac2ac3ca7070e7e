/*
 * Small value type pairing an integer id with a name string.
 */
using UnityEngine;

public struct MyClass
{
    public int id;
    public string name;
    
    public MyClass(int id, string name)
    {
        this.id = id;
        this.name = name;
    }
}
