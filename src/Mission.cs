/*
 * Holds a mission's title, its current progress value and the maximum it counts toward.
 */
using UnityEngine;

public class Mission
{
    public string title; 
    public int value;
    public int maxValue;
    public Mission(string title, int value, int maxValue) 
    {
        this.title = title; 
        this.value = value;
        this.maxValue = maxValue;
    }

}
