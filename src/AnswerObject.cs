/*
 * Plain value type holding four integers, all set together by its constructor, which copies each
 * argument as given.
 */
using UnityEngine;

public struct AnswerObject
{
    public int id;
    public int ans_a;
    public int ans_b;
    public int correctID;

    public AnswerObject(int id, int ans_a, int ans_b, int correctID)
    {
        this.id = id;
        this.ans_a = ans_a;
        this.ans_b = ans_b;
        this.correctID = correctID;
    }
}
