using UnityEngine;

public class Faceyroo : MonoBehaviour
{
    // The transform that is turned to face the camera
    public Transform targetTransform;

    // Orient with a transform, with a direction specified
    public Transform upTransform;

    // Orient to transform you are child of
    public Transform upContext;

    // Axis preservation in the face result
    public bool onX;
    public bool onY;
    public bool onZ;

    // Orient to self gameobject transform.
    public bool localUp;

    void Update()
    {
        var activeCamera = Camera.main;
        // The angles are captured before LookAt so that axes not kept can be restored.
        var startAngle = this.targetTransform.localEulerAngles;

        // Needs a Camera.main. The up source is tried in order: upTransform, upContext, localUp,
        // then world up.
        if (activeCamera.gameObject.name != "PreRenderCamera") {
            // Actually do the face at the camera
            if (upTransform) {
                // Up points from upTransform toward targetTransform.
                Vector3 up = (this.targetTransform.position - this.upTransform.position).normalized;
                targetTransform.LookAt(activeCamera.transform.position, up);
            }
            
            else if (upContext != null) {
                targetTransform.LookAt(activeCamera.transform.position, upContext.up);   
            }

            else if (localUp) {
                targetTransform.LookAt(activeCamera.transform.position, this.transform.up);   
            }  

            else { 
                targetTransform.LookAt(activeCamera.transform.position);
            }
        }
        // Set the axes to preserve...
        var activeAngle = this.targetTransform.localEulerAngles;
        // Only flagged axes keep the look result. With all flags false the rotation is unchanged.
        this.targetTransform.localEulerAngles = new Vector3(
            onX ? activeAngle.x : startAngle.x,
            onY ? activeAngle.y : startAngle.y,
            onZ ? activeAngle.z : startAngle.z);
    }
}
