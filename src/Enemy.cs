/*
 * Patrols an enemy back and forth forever using iTween at speed 100. Two completion callbacks each
 * start the move in the other direction. Pac enemies move in world space between x -190 and 190.
 * Wizard enemies move locally across the tiled floor sprite they sit on and flip their x scale to
 * face their direction of travel. Any other type never starts moving.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {

    public EnemyTypes EnemyType;

    public tk2dBaseSprite Picture;
    public tk2dTiledSprite Sprite;

	// Use this for initialization
	void Start ()
    {
        if (EnemyType == EnemyTypes.Pac)
        {
            // Pac is lifted 50 above its parent before its first leftward move.
            transform.localPosition = Vector3.up * 50;
            iTween.MoveTo(this.gameObject, iTween.Hash("islocal", false, "x", -190, "speed", 100, "oncomplete", "OnMoveCompleted", "easetype", iTween.EaseType.linear));
        }
        else if (EnemyType == EnemyTypes.Wizard)
        {
            // Stops 32 inside the left edge: a sprite 256 wide gives a target x of -96.
            float x = -(Sprite.dimensions.x / 2) + 32;
            transform.localScale = new Vector3(-1, 1, 1);
            iTween.MoveTo(this.gameObject, iTween.Hash("islocal", true, "x", x, "speed", 100, "oncomplete", "OnMoveCompleted", "easetype", iTween.EaseType.linear));
        }
	}

    /// <summary>
    /// Any non-Pac type takes the Wizard branch here, which reads Sprite.dimensions.
    /// </summary>
    private void OnMoveCompleted()
    {
        if (EnemyType == EnemyTypes.Pac)
        {
            iTween.MoveTo(this.gameObject, iTween.Hash("islocal", false, "x", 190, "speed", 100, "oncomplete", "OnMoveCompleted2", "easetype", iTween.EaseType.linear));
        }
        else
        {
            float x = Sprite.dimensions.x / 2 - 32;
            transform.localScale = new Vector3(1, 1, 1);
            iTween.MoveTo(this.gameObject, iTween.Hash("islocal", true, "x", x, "speed", 100, "oncomplete", "OnMoveCompleted2", "easetype", iTween.EaseType.linear));
        }
    }

    private void OnMoveCompleted2()
    {
        if (EnemyType == EnemyTypes.Pac)
        {
            iTween.MoveTo(this.gameObject, iTween.Hash("islocal", false, "x", -190, "speed", 100, "oncomplete", "OnMoveCompleted", "easetype", iTween.EaseType.linear));
        }
        else
        {
            float x = -(Sprite.dimensions.x / 2) + 32;
            transform.localScale = new Vector3(-1, 1, 1);
            iTween.MoveTo(this.gameObject, iTween.Hash("islocal", true, "x", x, "speed", 100, "oncomplete", "OnMoveCompleted", "easetype", iTween.EaseType.linear));
        }
    }
}
