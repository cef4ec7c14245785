using UnityEngine;
using EnergyBarToolkit;

public class Obstacle : MonoBehaviour, IRecyle {

    public Sprite[] sprites;
    public Vector2 colliderOffset = Vector2.zero;

    /// <summary>
    /// This method recalculates the shape of the collider so that it covers the new sprite.  Yeah so expenwsive, but whatcha gonna
    /// do about it?
    /// </summary>
    public void Restart()
    {
        SpriteRenderer render = GetComponent<SpriteRenderer>();
        render.sprite = sprites[Random.Range(0, sprites.Length)];

        BoxCollider2D collider = GetComponent<BoxCollider2D>();
		Vector3 new_size = render.bounds.size;
        new_size.y += colliderOffset.y;
		collider.size = new_size;
        collider.offset = new Vector2(-colliderOffset.x, collider.size.y / 2 - colliderOffset.y);

    }

    public void Shutdown()
    {
    }
}
