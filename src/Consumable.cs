/*
 * Holds the sprite shown for a consumable and keeps its CubeyDude's sprite list in step with it.
 */
using UnityEngine;

public class Consumable : Interactable
{
    public Sprite sprite;
    public CubeyDude cubeyDude;
    public BoxCollider collider;
    
    public void Start() {
        if (this.sprite == null) {
            this.sprite = this.cubeyDude.sprites[0];
        }
    }

    public void SetSprite(Sprite sprite) {
        this.sprite = sprite;
        // Sides past index 0 fall back to the last sprite, so every side shows this one.
        this.cubeyDude.sprites = new Sprite[] {sprite};
    }

}
