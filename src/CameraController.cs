/*
 * Scrolls the scene camera and the main camera to the right each frame at a set speed, and can
 * mirror three cameras for left-handed play. Start points Vectrosity's 3D line drawing at the
 * scene camera and the laser layer, and caches the starting position whose y and z the scroll
 * keeps.
 */
using UnityEngine;
using Vectrosity;

public class CameraController : MonoBehaviour {

    public static readonly float DEFAULT_SPEED = 1f;

    private Transform sceneCameraTransform;
    private Vector3 newPosition;
    [SerializeField]
    private Camera sceneCamera;
    [SerializeField]
    private Camera staticMirrorCamera;
    [SerializeField]
    private Camera starFieldCamera;
    [SerializeField]
    private float speed = 0.3f;
    [SerializeField]
    private bool scroll = true;

    private void Start () {
        this.sceneCameraTransform = sceneCamera.transform;
        VectorLine.SetCamera3D(this.sceneCamera);
        VectorLine.vectorLayer3D = LaserTrajectory.VECTOR_LINE_LAYER;
        newPosition = sceneCameraTransform.position;
    }

    private void Update () {
        if (scroll)
        {
            // Only x changes: with speed 0.3 and a 1/60 s frame, x grows by 0.005 per frame, while
            // y and z keep the values read in Start.
            newPosition.x = sceneCameraTransform.position.x + (Time.deltaTime * speed);
            sceneCameraTransform.position = newPosition;
            Camera.main.transform.position = newPosition;
        }
    }

    public float Speed
    {
        get { return speed; }
        set { this.speed = value; }
    }

    public void leftHandedMode()
    {
        // Mirror the cameras horizontally so that the player can play with their left hand.

        Matrix4x4 matrix = Matrix4x4.Scale(new Vector3(-1, 1, 1));
        // Multiplying by a scale of -1 on x flips each projection; a second call multiplies again
        // and so undoes the flip.
        this.sceneCamera.projectionMatrix = this.sceneCamera.projectionMatrix * matrix;
        this.staticMirrorCamera.projectionMatrix = this.staticMirrorCamera.projectionMatrix * matrix;
        this.starFieldCamera.projectionMatrix = this.starFieldCamera.projectionMatrix * matrix;
    }

    public Camera SceneCamera
    {
        get { return sceneCamera; }
    }

    public bool Scroll
    {
        set { scroll = value; }
    }
}
