/*
 * Plain data pairing a name with a sprite. It is not a component.
 */
using UnityEngine;

public class Food
{
    public string name;
    public Sprite sprite;
}
