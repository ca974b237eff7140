/*
 * Holds a stage's par and its width in screens, and on Start randomly mirrors the stage and
 * corrects its children. Each allowed axis is flipped with about even chance by a half-turn. If
 * either flip happened or GameParams marks left-handed play, children tagged nonRotating are set
 * back to world-upright, or half-turned about y when left-handed. When exactly one axis flipped,
 * children tagged staticMirror are moved in depth along with their masks.
 */
using UnityEngine;

public class StageParams : MonoBehaviour
{
    [SerializeField]
    private int par;
 
    [SerializeField]
    private int size = 1;

    [SerializeField]
    private bool canFlipInX = true;
    [SerializeField]
    private bool canFlipInY = true;

    private bool flippedInX;
    private bool flippedInY;

    private GameParams gameParams;

    public int Par
    {
        get
        {
            return par;
        }
    }

    public int Size
    {
        get
        {
            return size;
        }
    }

    // Use this for initialization
    void Start()
    {
        // Needs an object named GameController with a GameParams component in the scene. Without
        // one, Find returns null and this line throws.
        gameParams = GameObject.Find("GameController").GetComponent<GameParams>();
        if (canFlipInX || canFlipInY)
        {
            flipStage();
        }
        if (flippedInX || flippedInY || gameParams.leftHanded)
        {
            adjustChildrenOrientation();
        }
    }

    private void flipStage()
    {
        if (canFlipInX && Random.value > .5f)
        {
            this.transform.Rotate(Vector3.right, 180);
            flippedInX = true;
        }
        if (canFlipInY && Random.value > .5f)
        {
            this.transform.Rotate(Vector3.up, 180);
            flippedInY = true;
        }
    }

    private void adjustChildrenOrientation()
    {
        foreach (Transform childTransform in this.transform)
        {
            GameObject child = childTransform.gameObject;
            if (child.tag.Equals("nonRotating"))
            {
                // Clears the orientation inherited from the flipped parent so these children stay
                // upright in world space.
                childTransform.rotation = Quaternion.identity;
                if (gameParams.leftHanded)
                {
                    childTransform.Rotate(Vector3.up, 180);
                }
            } else if (child.tag.Equals("staticMirror") &&
                       flippedInX ^ flippedInY) {
                //We need to adjust the mask positions since they are clipped by the wall.
                Vector3 childPos = child.transform.position;
                // Runs only when exactly one axis flipped: a single half-turn about x or y negates
                // depth, while both together equal a half-turn about z, which leaves depth
                // unchanged. The mirror is set to world z 5 and each direct child mask to z 0.
                childTransform.position = new Vector3(childPos.x, childPos.y, 5);
                foreach(Transform mask in childTransform) {
                    Vector3 maskpos = mask.position;
                    mask.position = new Vector3(maskpos.x, maskpos.y, 0);
                }
            }
        }

    }

    public string displayName() {
		// Strips the suffix that instantiation appends. For example, Corridor(Clone) returns
		// Corridor, and a name without the suffix is returned unchanged.
		int clonePos = this.name.IndexOf("(Clone)");
		if (clonePos > -1) {
			return this.name.Substring(0, clonePos);
		}
		return this.name;
    }
}
