/*
 * Picks which sprite a box-shaped object shows and turns the sprite toward the camera. It runs
 * each frame in play mode against Camera.main, and on render in the editor against Camera.current.
 * It compares the camera direction with the object's six face normals, and the face with the
 * lowest dot product wins. That choice sets the sprite, mirrors it horizontally for left versus
 * right, and in AngleSnappy mode sets the up vector used for the final rotation.
 */
using System;
using UnityEngine;

public class CubeyDude : MonoBehaviour {
    public Sprite[] sprites;
    public Sprite topSprite;
    public Sprite bottomSprite;
    public Transform spriteTransform;
    public SpriteRenderer spriteRenderer;

    public int sides;

    public bool angleLimit;
    /// <summary>
    /// Added to the top and bottom dots so the camera must be further over or under the object
    /// before those sprites win. For example, a top dot of -0.95 becomes -0.85 and loses to a side
    /// at -0.9.
    /// </summary>
    public float sideBias = 0.1f;

    public enum AngleBehavior {Billboard, AngleSnappy}
    public AngleBehavior angleBehavior;

    private void Update() {
        if (Application.isPlaying) {
            this.UpdateSprite();
        }
    }

    /// <summary>
    /// In the editor, Update does not drive this, so the sprite is refreshed whenever a scene
    /// camera renders.
    /// </summary>
    private void OnRenderObject() {
        if (!Application.isPlaying) {
            this.UpdateSprite();
        }
    }

    private void UpdateSprite() {
        var fromCamera = new Vector3();

        var activeCamera = Application.isPlaying ? Camera.main : Camera.current;
        // A null camera or one with this name leaves the sprite and rotation as they were.
        if (activeCamera != null && activeCamera.gameObject.name != "PreRenderCamera") {
            fromCamera = transform.position - activeCamera.transform.position;

            // fromCamera runs from camera to object, so the face pointing at the camera has the
            // smallest dot, near -1.
            var forwardDot = Vector3.Dot(transform.forward, fromCamera.normalized);
            var backDot = Vector3.Dot(transform.forward * -1f, fromCamera.normalized);

            var rightDot = Vector3.Dot(transform.right, fromCamera.normalized);
            var leftDot = Vector3.Dot(transform.right * -1f, fromCamera.normalized);

            // Top and bottom are offset by sideBias.
            var topDot = topSprite != null ? Vector3.Dot(transform.up, fromCamera.normalized) + sideBias : Mathf.Infinity;
            var bottomDot = bottomSprite != null ? Vector3.Dot(transform.up * -1f, fromCamera.normalized) + sideBias : Mathf.Infinity;

            // A missing top or bottom sprite yields Infinity, so that face can never be the
            // minimum. If the camera sits at position minus forward, fromCamera equals forward,
            // backDot is -1 and sprites[2] is chosen.
            var minDot = Mathf.Min(forwardDot, backDot, rightDot, leftDot, topDot, bottomDot);

            Sprite turnSprite = null;
            // Ties resolve in the order forward, left, back, right, top, bottom.
            if (minDot == forwardDot) {
                turnSprite = sprites[0];
            } else if (minDot == leftDot) {
                // Left and right share index 1 and differ only in the sign of scale.x. With a
                // single sprite, Math.Min gives index 0 for every side.
                turnSprite = sprites[Math.Min(1, sprites.Length - 1)];
                var scale = spriteTransform.localScale;
                scale.x = Mathf.Abs(scale.x) * -1f;
                spriteTransform.localScale = scale;
            } else if (minDot == backDot) {
                turnSprite = sprites[Math.Min(2, sprites.Length - 1)];
            } else if (minDot == rightDot) {
                turnSprite = sprites[Math.Min(1, sprites.Length - 1)];
                var scale = spriteTransform.localScale;
                scale.x = Mathf.Abs(scale.x);
                spriteTransform.localScale = scale;
            } else if (topSprite && minDot == topDot) {
                turnSprite = topSprite;
            } else if (bottomSprite && minDot == bottomDot) {
                turnSprite = bottomSprite;
            }


            // Only assigns when the sprite changes, so the renderer is untouched while the same
            // face stays chosen.
            if (turnSprite != null && spriteRenderer.sprite != turnSprite) {
                spriteRenderer.sprite = turnSprite;
            }
           
            switch (angleBehavior) {
                case AngleBehavior.Billboard:
                    this.spriteTransform.LookAt(activeCamera.transform.position, transform.up);
                    if (angleLimit) {
                        // With angleLimit, the pitch and roll from LookAt are dropped and only the
                        // yaw is kept.
                        this.spriteTransform.localEulerAngles = new Vector3(0f, spriteTransform.localEulerAngles.y, 0);
                    }
                    break;

                case AngleBehavior.AngleSnappy:
                    var facing = transform.forward;
                    var upbro = transform.up;
                    // These branches also pick a facing, but it is replaced below. Only the top
                    // and bottom cases matter, because they swap the up vector to forward.
                    if (minDot == forwardDot) {
                        facing = transform.forward * -1f;
                    } else if (minDot == backDot) {
                        facing = transform.forward;
                    } else if (minDot == leftDot) {
                        facing = transform.right;
                    } else if (minDot == rightDot) {
                        facing = transform.right * -1f;
                    } else if (minDot == topDot) {
                        facing = transform.up * -1f;
                        upbro = transform.forward;
                    } else if (minDot == bottomDot) {
                        facing = transform.up;
                        upbro = transform.forward;
                    }
                    // The facing direction is always object-to-camera here. The face branches
                    // above only change upbro.
                    facing = fromCamera * -1f;
                    facing = facing.normalized;
                    // Points the sprite from the object toward the camera, using the
                    // face-dependent up vector.
                    this.spriteTransform.rotation = Quaternion.LookRotation(facing, upbro); 
                    break;
            }

        }
    }

}
