/*
 * Each frame, shows exactly one of up to six child transforms, the side whose normal points most
 * toward Camera.main, and deactivates the rest. An unassigned side gets Infinity as its dot, so it
 * is never chosen unless all are unassigned.
 */
using UnityEngine;

public class CubeyV2 : MonoBehaviour {

    public Transform front;
    public Transform back;
    public Transform left;
    public Transform right;
    public Transform up;
    public Transform down;

    private void Update() {
        var fromCamera = transform.position - Camera.main.transform.position;

        var forwardDot = front != null ? Vector3.Dot(transform.forward, fromCamera.normalized) : Mathf.Infinity;
        var backDot = back != null ? Vector3.Dot(transform.forward * -1f, fromCamera.normalized) : Mathf.Infinity;
        var rightDot = right != null ? Vector3.Dot(transform.right, fromCamera.normalized) : Mathf.Infinity;
        var leftDot = left != null ? Vector3.Dot(transform.right * -1f, fromCamera.normalized) : Mathf.Infinity;
        var topDot = up != null ? Vector3.Dot(transform.up, fromCamera.normalized) : Mathf.Infinity;
        var bottomDot = down != null ? Vector3.Dot(transform.up * -1f, fromCamera.normalized) : Mathf.Infinity;

        // If all six are null, every dot is Infinity, the forward branch matches, and target is
        // the null front, so nothing is activated.
        var minDot = Mathf.Min(forwardDot, backDot, rightDot, leftDot, topDot, bottomDot);

        Transform target = null;
        if (minDot == forwardDot) {
            target = front;
        } else if (minDot == leftDot) {
            target = left;
        } else if (minDot == backDot) {
            target = back;
        } else if (minDot == rightDot) {
            target = right;
        } else if (minDot == topDot) {
            target = up;
        } else if (minDot == bottomDot) {
            target = down;
        }

        // Non-target sides are deactivated first and the target is activated afterward. A side
        // that stays chosen is therefore never turned off.
        foreach(var side in new[] {this.front, this.back, this.left, this.right, this.up, this.down}) {
            if (side != null && (side != target)) {
                side.gameObject.SetActive(false);
            }
        }

        if (target) {
            target.gameObject.SetActive(true);
        }

    }

}
