/*
 * Marks one control point of a road line and, in the editor, places roadside decorations, lane
 * hazards and enemy cars at that point. Moving, inserting and deleting the point are forwarded to
 * the owning BezierLineRender under this point's id. Almost every Add method follows the same
 * path. It clears the slot it will occupy, instantiates a prefab held by lineParent.roadCreator,
 * and hangs it under a new empty wrapper child of this point. It then offsets the prefab sideways
 * by a fraction of roadWidth. Four private slots decide what replaces what, while public per-type
 * fields let each Delete method find the wrapper to remove.
 */
using UnityEngine;

/// <summary>
/// Runs in edit mode so the editor can call these methods on scene objects; removal uses
/// DestroyImmediate because deferred Destroy cannot be called outside play mode.
/// </summary>
[ExecuteInEditMode]
public class BezierPoint : MonoBehaviour {
    /// <summary>
    /// Owning line: point edits are forwarded to it, and every Add method reads prefabs and
    /// roadWidth through lineParent.roadCreator, so it must be assigned before any of them runs.
    /// </summary>
    [HideInInspector]
    public BezierLineRender lineParent;
    /// <summary>
    /// Index of this point on lineParent, passed to UpdatePoint, AddPointAt and DeletePointAt, and
    /// also handed to each spawned enemy car through SetEnemyCar.
    /// </summary>
    public int id;

    [HideInInspector]
    public bool moveIndependent;


    /// <summary>
    /// Wrapper objects for the two tree sides, each set by its Add method and removed by the
    /// matching Delete; they hold the empty parent rather than the prefab copy, so deleting one
    /// removes both.
    /// </summary>
    [HideInInspector]
    public GameObject tree1Left, tree1Right;

    [HideInInspector]
    public GameObject tree2Left, tree2Right;

    /// <summary>
    /// Pillar wrappers, one per side, kept the same way as the tree fields.
    /// </summary>
    [HideInInspector]
    public GameObject pillar1Left, pillar1Right;

    /// <summary>
    /// Written by both road-block sides, so it holds whichever side was added last.
    /// </summary>
    [HideInInspector]
    public GameObject roadBlock;

    /// <summary>
    /// cow and stickman are likewise written by both their left and right Add methods; policeman
    /// has only a right-side Add.
    /// </summary>
    [HideInInspector]
    public GameObject cow, stickman, policeman;

    /// <summary>
    /// Wrapper for each enemy type, written by the per-side Add methods and by AddEnemyCar; a later
    /// Add of the same type overwrites the reference even while the earlier wrapper still exists on
    /// the other side.
    /// </summary>
    [HideInInspector]
    public GameObject ambulanceEnemy, busEnemy, carEnemy, containerEnemy, suvEnemy, truckEnemy;

    /// <summary>
    /// Prefab copy made by AddEnemyCar, not its wrapper; the per-side enemy Add methods leave it
    /// unchanged, and every enemy Delete method only sets it to null.
    /// </summary>
    public GameObject enemyCar;

    /// <summary>
    /// Occupancy slots: leftObstacle and rightObstacle hold trees and pillars at the road edge, the
    /// two RoadObstacle slots hold coins, blocks, people, cows and cars. Each Add destroys the
    /// current wrapper in its slot before filling it. Being private without SerializeField, these
    /// are not saved with the scene.
    /// </summary>
    private GameObject leftObstacle, rightObstacle, leftRoadObstacle, rightRoadObstacle;
    /// <summary>
    /// The attribute applies to coin, which holds the wrapper of whichever coin side was added
    /// last.
    /// </summary>
    [HideInInspector]

    public GameObject coin;
    private bool updatingPosition;

    private bool hasLateUpdate;
    private Vector3 lastPos;

    void Start() {
        lastPos = transform.position;
    }

    /// <summary>
    /// Called after the point is moved: forces y to 0 so the point lies on the ground plane, writes
    /// that back to the transform, then passes the flattened position to the line. Flattening must
    /// come first or the line would receive the old height.
    /// </summary>
    public void UpdatePointOnMove() {

        Vector3 pos = transform.position;
        pos.y = 0.0f;
        transform.position = pos;
        lineParent.UpdatePoint(id, transform.position);
    }

    /// <summary>
    /// Asks the line to add a point at this point's index; where the new point lands is decided by
    /// AddPointAt.
    /// </summary>
    public void InsertPointAfter() {
        lineParent.AddPointAt(id);
    }

    /// <summary>
    /// Removes this point through the line using its id; what happens to this GameObject is up to
    /// DeletePointAt.
    /// </summary>
    public void DeletePoint() {
        lineParent.DeletePointAt(id);
    }

    /// <summary>
    /// Draws the icon named BezierPoint so the point can be picked in the Scene view; Unity looks
    /// the icon up in the Assets/Gizmos folder, and the last argument lets it scale with distance.
    /// </summary>
    void OnDrawGizmos() {
        Gizmos.DrawIcon(transform.position, "BezierPoint", true);
    }

    void Update() {
    }

    private Vector3 GetLeftVector() {
        Vector3 retV = transform.right;
        retV.x *= -1;
        return retV;
    }

    private Vector3 GetRightVector() {
        return transform.right;
    }

    /// <summary>
    /// Puts a coin in the left lane. Example: roadWidth 8 gives the coin local x = -2 and y = 1
    /// inside its wrapper.
    /// </summary>
    public void AddCoinLeft() {
        // After DestroyImmediate, Unity's overloaded null check makes every other reference to
        // that wrapper compare equal to null.
        if (leftRoadObstacle != null) {
            DestroyImmediate(leftRoadObstacle);
        }
        // Instantiate without a parent places the copy at the prefab's own pose; the localPosition
        // set below overrides its position.
        GameObject newCoin = Instantiate(lineParent.roadCreator.coin);
        Vector3 coinV = new Vector3(0, 0.0f, 0);

        coinV.x -= lineParent.roadCreator.roadWidth / 4;
        coinV.y = 1.0f;

        GameObject coinGameObj = new GameObject();
        coinGameObj.gameObject.name = "Coin_Left";
        // Parenting first and then zeroing localPosition puts the wrapper exactly on the point,
        // and copying the world rotation gives it the point's orientation, so a child's local x
        // runs across the road here.
        coinGameObj.transform.parent = transform;
        coinGameObj.transform.localPosition = new Vector3(0, 0, 0);
        coinGameObj.transform.rotation = transform.rotation;

        newCoin.transform.parent = coinGameObj.transform;
        newCoin.transform.localPosition = coinV;
        // Zeroing local angles aligns the coin with the wrapper whatever rotation the prefab had.
        newCoin.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
        // Both the coin field and the slot refer to the wrapper, so destroying through either
        // removes the coin with it.
        coin = coinGameObj;
        leftRoadObstacle = coinGameObj;
    }

    /// <summary>
    /// Mirror of AddCoinLeft in the right lane at +roadWidth/4; it also overwrites coin, so
    /// DeleteCoin afterwards removes only this right coin.
    /// </summary>
    public void AddCoinRight() {
        if (rightRoadObstacle != null) {
            DestroyImmediate(rightRoadObstacle);
        }
        GameObject newCoin = Instantiate(lineParent.roadCreator.coin);
        Vector3 coinV = new Vector3(0, 0.0f, 0);

        coinV.x += lineParent.roadCreator.roadWidth / 4;
        coinV.y = 1.0f;

        GameObject coinGameObj = new GameObject();
        coinGameObj.gameObject.name = "Coin_Right";
        coinGameObj.transform.parent = transform;
        coinGameObj.transform.localPosition = new Vector3(0, 0, 0);
        coinGameObj.transform.rotation = transform.rotation;

        newCoin.transform.parent = coinGameObj.transform;
        newCoin.transform.localPosition = coinV;
        newCoin.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
        coin = coinGameObj;
        rightRoadObstacle = coinGameObj;
    }

    /// <summary>
    /// Destroys the wrapper last recorded in coin; the slot that held it then compares equal to
    /// null, so a later Add there skips its destroy step.
    /// </summary>
    public void DeleteCoin() {
        if (coin != null) {
            DestroyImmediate(coin);
        }
    }

    /// <summary>
    /// Puts a tree on the left road edge, replacing any tree or pillar in leftObstacle.
    /// </summary>
    public void AddTree1Left() {
        if (leftObstacle != null) {
            DestroyImmediate(leftObstacle);
        }
        GameObject tree = Instantiate(lineParent.roadCreator.treeObstacle1);
        Vector3 treeV = new Vector3(0, 0.0f, 0);
        // Edge offset is half the road plus the prefab's roadMargin from its SideObstacle
        // component, which the prefab must carry; roadWidth 8 and roadMargin 1.5 give x = -(4 +
        // 1.5) = -5.5.
        treeV.x -= lineParent.roadCreator.roadWidth / 2 + tree.GetComponent<SideObstacle>().roadMargin;

        GameObject treeGameObj = new GameObject();
        treeGameObj.gameObject.name = "Tree1_Left";
        treeGameObj.transform.parent = transform;
        treeGameObj.transform.localPosition = new Vector3(0, 0, 0);
        treeGameObj.transform.rotation = transform.rotation;

        // No local rotation is set, and assigning transform.parent keeps world orientation, so the
        // tree keeps the rotation it was instantiated with instead of turning with the point.
        tree.transform.parent = treeGameObj.transform;
        tree.transform.localPosition = treeV;

        tree1Left = treeGameObj;
        leftObstacle = treeGameObj;
    }

    /// <summary>
    /// If a pillar has since replaced this tree in leftObstacle, tree1Left already compares equal
    /// to null and nothing is destroyed.
    /// </summary>
    public void DeleteTree1Left() {
        if (tree1Left != null) {
            DestroyImmediate(tree1Left);
        }
    }


    /// <summary>
    /// Right-edge counterpart of AddTree1Left, sharing rightObstacle with AddPillar1Right.
    /// </summary>
    public void AddTree1Right() {
        if (rightObstacle != null) {
            DestroyImmediate(rightObstacle);
        }
        GameObject tree = Instantiate(lineParent.roadCreator.treeObstacle1);
        Vector3 treeV = new Vector3(0, 0.0f, 0);

        // Same edge offset as the left side but positive, e.g. +5.5 for roadWidth 8 and roadMargin
        // 1.5.
        treeV.x += lineParent.roadCreator.roadWidth / 2 + tree.GetComponent<SideObstacle>().roadMargin;

        GameObject treeGameObj = new GameObject();
        treeGameObj.gameObject.name = "Tree1_Right";
        treeGameObj.transform.parent = transform;
        treeGameObj.transform.localPosition = new Vector3(0, 0, 0);
        treeGameObj.transform.rotation = transform.rotation;

        tree.transform.parent = treeGameObj.transform;
        tree.transform.localPosition = treeV;

        tree1Right = treeGameObj;
        rightObstacle = treeGameObj;
    }

    public void DeleteTree1Right() {
        if (tree1Right != null) {
            DestroyImmediate(tree1Right);
        }
    }

    /// <summary>
    /// Left-edge pillar; it shares leftObstacle with the left tree, so adding one removes the
    /// other.
    /// </summary>
    public void AddPillar1Left() {
        if (leftObstacle != null) {
            DestroyImmediate(leftObstacle);
        }
        GameObject pillar = Instantiate(lineParent.roadCreator.pillarObstacle1);
        Vector3 pillarV = new Vector3(0, 0.0f, 0);
        // Same edge formula as the trees, using the pillar prefab's own roadMargin.
        pillarV.x -= lineParent.roadCreator.roadWidth / 2 + pillar.GetComponent<SideObstacle>().roadMargin;

        GameObject pillarGameObj = new GameObject();
        pillarGameObj.gameObject.name = "Pillar1_Left";
        pillarGameObj.transform.parent = transform;
        pillarGameObj.transform.localPosition = new Vector3(0, 0, 0);
        pillarGameObj.transform.rotation = transform.rotation;

        pillar.transform.parent = pillarGameObj.transform;
        pillar.transform.localPosition = pillarV;

        pillar1Left = pillarGameObj;
        leftObstacle = pillarGameObj;
    }

    public void DeletePillar1Left() {
        if (pillar1Left != null) {
            DestroyImmediate(pillar1Left);
        }
    }

    /// <summary>
    /// Right-edge pillar placed like the right tree.
    /// </summary>
    public void AddPillar1Right() {
        if (rightObstacle != null) {
            DestroyImmediate(rightObstacle);
        }
        GameObject pillar = Instantiate(lineParent.roadCreator.pillarObstacle1);
        Vector3 pillarV = new Vector3(0, 0.0f, 0);

        pillarV.x += lineParent.roadCreator.roadWidth / 2 + pillar.GetComponent<SideObstacle>().roadMargin;

        GameObject pillarGameObj = new GameObject();
        pillarGameObj.gameObject.name = "Pillar1_Right";
        pillarGameObj.transform.parent = transform;
        pillarGameObj.transform.localPosition = new Vector3(0, 0, 0);
        pillarGameObj.transform.rotation = transform.rotation;

        pillar.transform.parent = pillarGameObj.transform;
        pillar.transform.localPosition = pillarV;
        // Only the right pillar gets a local rotation, 180 degrees about Y; the left one keeps its
        // instantiated orientation.
        pillar.transform.localEulerAngles = new Vector3(0, 180, 0);
        pillar1Right = pillarGameObj;
        rightObstacle = pillarGameObj;
    }

    public void DeletePillar1Right() {
        if (pillar1Right != null) {
            DestroyImmediate(pillar1Right);
        }
    }


    /// <summary>
    /// Puts a road block in the left lane, replacing any coin, person, cow or car held in
    /// leftRoadObstacle.
    /// </summary>
    public void AddRoadBlockLeft() {
        if (leftRoadObstacle != null) {
            DestroyImmediate(leftRoadObstacle);
        }

        GameObject roadBlockObj = Instantiate(lineParent.roadCreator.roadBlockObstacle1);
        Vector3 roadBlockV = new Vector3(0, 0.0f, 0);
        // A quarter road width from the centre plus the prefab's margin: roadWidth 8 and
        // roadMargin 0.5 give x = -(2 + 0.5) = -2.5.
        roadBlockV.x -= lineParent.roadCreator.roadWidth / 4 + roadBlockObj.GetComponent<SideObstacle>().roadMargin;

        GameObject roadBlockGameObj = new GameObject();
        roadBlockGameObj.gameObject.name = "RoadBlock_Left";
        roadBlockGameObj.transform.parent = transform;
        roadBlockGameObj.transform.localPosition = new Vector3(0, 0, 0);
        roadBlockGameObj.transform.rotation = transform.rotation;

        roadBlockObj.transform.parent = roadBlockGameObj.transform;
        roadBlockObj.transform.localPosition = roadBlockV;
        // The same fixed local rotation is applied to the road block on both sides.
        roadBlockObj.transform.localEulerAngles = new Vector3(90, -90, -90);
        roadBlock = roadBlockGameObj;
        leftRoadObstacle = roadBlockGameObj;
    }

    /// <summary>
    /// Removes only the most recently added road block, since both sides write roadBlock.
    /// </summary>
    public void DeleteRoadBlock() {
        if (roadBlock != null) {
            DestroyImmediate(roadBlock);
        }
    }

    /// <summary>
    /// Right-lane mirror of AddRoadBlockLeft at +(roadWidth/4 + roadMargin).
    /// </summary>
    public void AddRoadBlockRight() {
        if (rightRoadObstacle != null) {
            DestroyImmediate(rightRoadObstacle);
        }

        GameObject roadBlockObj = Instantiate(lineParent.roadCreator.roadBlockObstacle1);
        Vector3 roadBlockV = new Vector3(0, 0.0f, 0);
        roadBlockV.x += lineParent.roadCreator.roadWidth / 4 + roadBlockObj.GetComponent<SideObstacle>().roadMargin;

        GameObject roadBlockGameObj = new GameObject();
        roadBlockGameObj.gameObject.name = "RoadBlock_Right";
        roadBlockGameObj.transform.parent = transform;
        roadBlockGameObj.transform.localPosition = new Vector3(0, 0, 0);
        roadBlockGameObj.transform.rotation = transform.rotation;

        roadBlockObj.transform.parent = roadBlockGameObj.transform;
        roadBlockObj.transform.localPosition = roadBlockV;
        roadBlockObj.transform.localEulerAngles = new Vector3(90, -90, -90);
        roadBlock = roadBlockGameObj;
        rightRoadObstacle = roadBlockGameObj;
    }

    /// <summary>
    /// Puts a cow at the road-edge distance -(roadWidth/2 + roadMargin), yet it fills
    /// leftRoadObstacle rather than leftObstacle, so it can stand alongside a tree or pillar on the
    /// same side.
    /// </summary>
    public void AddCowObstacleLeft() {
        if (leftRoadObstacle != null) {
            DestroyImmediate(leftRoadObstacle);
        }

        GameObject cowObj = Instantiate(lineParent.roadCreator.cowObstacle);
        Vector3 cowV = new Vector3(0, 0.0f, 0);
        cowV.x -= lineParent.roadCreator.roadWidth / 2 + cowObj.GetComponent<SideObstacle>().roadMargin;

        // This local cow hides the field of the same name, which is why the field is written as
        // this.cow below.
        GameObject cow = new GameObject();
        cow.gameObject.name = "Cow";
        cow.transform.parent = transform;
        cow.transform.localPosition = new Vector3(0, 0, 0);
        cow.transform.rotation = transform.rotation;

        cowObj.transform.parent = cow.transform;
        // Height comes from the prefab only when its SideObstacle sets useObstacleY; otherwise the
        // cow sits at y = 0 relative to the point.
        if (cowObj.GetComponent<SideObstacle>().useObstacleY) {
            cowV.y = cowObj.GetComponent<SideObstacle>().obstacleY;
        }
        cowObj.transform.localPosition = cowV;
        // The left cow is turned 180 degrees about Y and the right one is not, so the two sides
        // face opposite ways.
        cowObj.transform.localEulerAngles = new Vector3(0, 180, 0);
        this.cow = cow;
        leftRoadObstacle = cow;
    }

    /// <summary>
    /// Right-side cow at +(roadWidth/2 + roadMargin); its wrapper carries the same name, Cow, as
    /// the left one.
    /// </summary>
    public void AddCowObstacleRight() {
        if (rightRoadObstacle != null) {
            DestroyImmediate(rightRoadObstacle);
        }

        GameObject cowObj = Instantiate(lineParent.roadCreator.cowObstacle);
        Vector3 cowV = new Vector3(0, 0.0f, 0);
        cowV.x += lineParent.roadCreator.roadWidth / 2 + cowObj.GetComponent<SideObstacle>().roadMargin;

        GameObject cow = new GameObject();
        cow.gameObject.name = "Cow";
        cow.transform.parent = transform;
        cow.transform.localPosition = new Vector3(0, 0, 0);
        cow.transform.rotation = transform.rotation;

        cowObj.transform.parent = cow.transform;
        if (cowObj.GetComponent<SideObstacle>().useObstacleY) {
            cowV.y = cowObj.GetComponent<SideObstacle>().obstacleY;
        }
        cowObj.transform.localPosition = cowV;
        cowObj.transform.localEulerAngles = new Vector3(0, 0, 0);
        this.cow = cow;
        rightRoadObstacle = cow;
    }

    /// <summary>
    /// Removes the cow last added on either side.
    /// </summary>
    public void DeleteCowObstacle() {
        if (cow != null) {
            DestroyImmediate(cow);
        }
    }

    /// <summary>
    /// Puts a policeman in the right lane at +roadWidth/4 without adding roadMargin, replacing
    /// whatever rightRoadObstacle held; there is no left version.
    /// </summary>
    public void AddPoliceman() {
        if (rightRoadObstacle != null) {
            DestroyImmediate(rightRoadObstacle);
        }

        GameObject policeObj = Instantiate(lineParent.roadCreator.policeObstacle);
        Vector3 policeV = new Vector3(0, 0.0f, 0);
        policeV.x += lineParent.roadCreator.roadWidth / 4;

        GameObject police = new GameObject();
        police.gameObject.name = "Policeman";
        police.transform.parent = transform;
        police.transform.localPosition = new Vector3(0, 0, 0);
        police.transform.rotation = transform.rotation;

        policeObj.transform.parent = police.transform;
        // Optional height from SideObstacle as for the cow, so the police prefab must carry that
        // component too.
        if (policeObj.GetComponent<SideObstacle>().useObstacleY) {
            policeV.y = policeObj.GetComponent<SideObstacle>().obstacleY;
        }
        policeObj.transform.localPosition = policeV;
        policeObj.transform.localEulerAngles = new Vector3(0, 0, 0);
        policeman = police;
        rightRoadObstacle = police;
    }

    public void DeletePoliceman() {
        if (policeman != null) {
            DestroyImmediate(policeman);
        }
    }

    /// <summary>
    /// Stickman at the left road-edge distance in the left lane slot; opposite to the cow, the left
    /// one keeps 0 rotation and the right one gets 180.
    /// </summary>
    public void AddStickmanLeft() {
        if (leftRoadObstacle != null) {
            DestroyImmediate(leftRoadObstacle);
        }

        GameObject stickMan = Instantiate(lineParent.roadCreator.stickmanObstacle);
        Vector3 stickmanV = new Vector3(0, 0.0f, 0);
        stickmanV.x -= lineParent.roadCreator.roadWidth / 2 + stickMan.GetComponent<SideObstacle>().roadMargin;

        GameObject stickmanGameObj = new GameObject();
        stickmanGameObj.gameObject.name = "Stickman";
        stickmanGameObj.transform.parent = transform;
        stickmanGameObj.transform.localPosition = new Vector3(0, 0, 0);
        stickmanGameObj.transform.rotation = transform.rotation;

        stickMan.transform.parent = stickmanGameObj.transform;
        if (stickMan.GetComponent<SideObstacle>().useObstacleY) {
            stickmanV.y = stickMan.GetComponent<SideObstacle>().obstacleY;
        }
        stickMan.transform.localPosition = stickmanV;
        stickMan.transform.localEulerAngles = new Vector3(0, 0, 0);
        this.stickman = stickmanGameObj;
        leftRoadObstacle = stickmanGameObj;
    }

    /// <summary>
    /// Right-side stickman at the mirrored offset, turned 180 degrees about Y.
    /// </summary>
    public void AddStickmanRight() {
        if (rightRoadObstacle != null) {
            DestroyImmediate(rightRoadObstacle);
        }

        GameObject stickMan = Instantiate(lineParent.roadCreator.stickmanObstacle);
        Vector3 stickmanV = new Vector3(0, 0.0f, 0);
        stickmanV.x += lineParent.roadCreator.roadWidth / 2 + stickMan.GetComponent<SideObstacle>().roadMargin;

        GameObject stickmanGameObj = new GameObject();
        stickmanGameObj.gameObject.name = "Stickman";
        stickmanGameObj.transform.parent = transform;
        stickmanGameObj.transform.localPosition = new Vector3(0, 0, 0);
        stickmanGameObj.transform.rotation = transform.rotation;

        stickMan.transform.parent = stickmanGameObj.transform;
        if (stickMan.GetComponent<SideObstacle>().useObstacleY) {
            stickmanV.y = stickMan.GetComponent<SideObstacle>().obstacleY;
        }
        stickMan.transform.localPosition = stickmanV;
        stickMan.transform.localEulerAngles = new Vector3(0, 180, 0);
        this.stickman = stickmanGameObj;
        rightRoadObstacle = stickmanGameObj;
    }

    /// <summary>
    /// Removes whichever stickman was added last, since both sides store into stickman.
    /// </summary>
    public void DeleteStickman() {
        if (stickman != null) {
            DestroyImmediate(stickman);
        }
    }

    /// <summary>
    /// Generic enemy spawner: carId 1 to 6 picks ambulance, bus, car, container, SUV or truck, and
    /// roadSide 1 means the left lane while any other value means the right. Example: carId 2,
    /// roadSide 1, roadWidth 8 places a copy named Bus at local x = -2 inside a wrapper named Car.
    /// </summary>
    public void AddEnemyCar(int carId, int roadSide) {
        // Only the slot for the chosen side is cleared, matching the slot filled at the end.
        if (roadSide == 1) {
            if (leftRoadObstacle != null) {
                DestroyImmediate(leftRoadObstacle);
            }
        } else {
            if (rightRoadObstacle != null) {
                DestroyImmediate(rightRoadObstacle);
            }
        }
        // enemyGameObj starts as an empty placeholder so the variable is definitely assigned after
        // a switch with no default; each case destroys it before instantiating the real prefab.
        // With carId outside 1 to 6 the placeholder stays, and it has no EnemyCar component for
        // the lookups below.
        GameObject enemyGameObj = new GameObject();
        // This wrapper is named Car for every carId, while the prefab copy inside it gets the type
        // name.
        GameObject carEnemyObj = new GameObject();
        carEnemyObj.gameObject.name = "Car";
        carEnemyObj.transform.parent = transform;
        carEnemyObj.transform.localPosition = new Vector3(0, 0, 0);
        carEnemyObj.transform.rotation = transform.rotation;

        switch (carId) {
            case 1:
                DestroyImmediate(enemyGameObj);
                enemyGameObj = Instantiate(lineParent.roadCreator.ambulanceEnemy);
                enemyGameObj.gameObject.name = "Ambulance";
                // The type field gets the wrapper and enemyCar gets the copy, so DeleteAmbulance
                // can remove the wrapper and then clear enemyCar.
                ambulanceEnemy = carEnemyObj;

                enemyCar = enemyGameObj;
                break;
            case 2:
                DestroyImmediate(enemyGameObj);
                enemyGameObj = Instantiate(lineParent.roadCreator.busEnemy);
                enemyGameObj.gameObject.name = "Bus";
                busEnemy = carEnemyObj;

                enemyCar = enemyGameObj;
                break;
            case 3:
                DestroyImmediate(enemyGameObj);
                enemyGameObj = Instantiate(lineParent.roadCreator.carEnemy);
                enemyGameObj.gameObject.name = "Car";
                carEnemy = carEnemyObj;

                enemyCar = enemyGameObj;
                break;
            case 4:
                DestroyImmediate(enemyGameObj);
                enemyGameObj = Instantiate(lineParent.roadCreator.containerEnemy);
                enemyGameObj.gameObject.name = "Container";
                containerEnemy = carEnemyObj;

                enemyCar = enemyGameObj;
                break;
            case 5:
                DestroyImmediate(enemyGameObj);
                enemyGameObj = Instantiate(lineParent.roadCreator.suvEnemy);
                enemyGameObj.gameObject.name = "Suv";
                suvEnemy = carEnemyObj;

                enemyCar = enemyGameObj;
                break;
            case 6:
                DestroyImmediate(enemyGameObj);
                enemyGameObj = Instantiate(lineParent.roadCreator.truckEnemy);
                enemyGameObj.gameObject.name = "Truck";
                truckEnemy = carEnemyObj;

                enemyCar = enemyGameObj;
                break;
        }

        Vector3 enemyV = new Vector3(0, 0.0f, 0);
        // Height comes from the prefab's EnemyCar.carY, so each enemy prefab must carry that
        // component.
        enemyV.y = enemyGameObj.GetComponent<EnemyCar>().carY;
        if (roadSide == 1) {
            enemyV.x -= lineParent.roadCreator.roadWidth / 4;
        } else {
            enemyV.x += lineParent.roadCreator.roadWidth / 4;
        }
        enemyGameObj.transform.parent = carEnemyObj.transform;
        enemyGameObj.transform.localPosition = enemyV;
        // Every enemy is turned 180 degrees about Y relative to its wrapper.
        enemyGameObj.transform.localEulerAngles = new Vector3(0, 180, 0);

        // Passes this point's id to the car.
        enemyGameObj.GetComponent<EnemyCar>().SetEnemyCar(id);

        // The wrapper rather than the copy goes into the slot, so a later Add on that side
        // destroys both together.
        if (roadSide == 1) {
            leftRoadObstacle = carEnemyObj;
        } else {
            rightRoadObstacle = carEnemyObj;
        }
    }

    /// <summary>
    /// Fixed left-lane ambulance with the same placement as AddEnemyCar with carId 1 and roadSide
    /// 1, but the wrapper is named Ambulance_Left, the copy keeps its instantiated name, and
    /// enemyCar is left unchanged.
    /// </summary>
    public void AddAmbulanceLeft() {
        if (leftRoadObstacle != null) {
            DestroyImmediate(leftRoadObstacle);
        }
        GameObject ambulance = Instantiate(lineParent.roadCreator.ambulanceEnemy);
        Vector3 ambulanceV = new Vector3(0, 0.0f, 0);
        // The same lane offset and carY height as AddEnemyCar, e.g. x = -2 for roadWidth 8.
        ambulanceV.y = ambulance.GetComponent<EnemyCar>().carY;
        ambulanceV.x -= lineParent.roadCreator.roadWidth / 4;

        GameObject ambulanceGameObj = new GameObject();
        ambulanceGameObj.gameObject.name = "Ambulance_Left";
        ambulanceGameObj.transform.parent = transform;
        ambulanceGameObj.transform.localPosition = new Vector3(0, 0, 0);
        ambulanceGameObj.transform.rotation = transform.rotation;

        ambulance.transform.parent = ambulanceGameObj.transform;
        ambulance.transform.localPosition = ambulanceV;
        ambulance.transform.localEulerAngles = new Vector3(0, 180, 0);

        ambulance.GetComponent<EnemyCar>().SetEnemyCar(id);

        ambulanceEnemy = ambulanceGameObj;
        leftRoadObstacle = ambulanceGameObj;
    }

    /// <summary>
    /// Right-lane ambulance at +roadWidth/4; ambulanceEnemy now refers to this wrapper, so
    /// DeleteAmbulance removes this one even while a left ambulance exists.
    /// </summary>
    public void AddAmbulanceRight() {
        if (rightRoadObstacle != null) {
            DestroyImmediate(rightRoadObstacle);
        }
        GameObject ambulance = Instantiate(lineParent.roadCreator.ambulanceEnemy);
        Vector3 ambulanceV = new Vector3(0, 0.0f, 0);
        ambulanceV.y = ambulance.GetComponent<EnemyCar>().carY;
        ambulanceV.x += lineParent.roadCreator.roadWidth / 4;

        GameObject ambulanceGameObj = new GameObject();
        ambulanceGameObj.gameObject.name = "Ambulance_Right";
        ambulanceGameObj.transform.parent = transform;
        ambulanceGameObj.transform.localPosition = new Vector3(0, 0, 0);
        ambulanceGameObj.transform.rotation = transform.rotation;

        ambulance.transform.parent = ambulanceGameObj.transform;
        ambulance.transform.localPosition = ambulanceV;
        ambulance.transform.localEulerAngles = new Vector3(0, 180, 0);

        ambulance.GetComponent<EnemyCar>().SetEnemyCar(id);

        ambulanceEnemy = ambulanceGameObj;

        rightRoadObstacle = ambulanceGameObj;
    }

    /// <summary>
    /// Left-lane bus, built like AddAmbulanceLeft from the busEnemy prefab.
    /// </summary>
    public void AddBusLeft() {
        if (leftRoadObstacle != null) {
            DestroyImmediate(leftRoadObstacle);
        }
        GameObject bus = Instantiate(lineParent.roadCreator.busEnemy);
        Vector3 busV = new Vector3(0, 0.0f, 0);
        busV.y = bus.GetComponent<EnemyCar>().carY;
        busV.x -= lineParent.roadCreator.roadWidth / 4;

        GameObject busGameObj = new GameObject();
        busGameObj.gameObject.name = "Bus_Left";
        busGameObj.transform.parent = transform;
        busGameObj.transform.localPosition = new Vector3(0, 0, 0);
        busGameObj.transform.rotation = transform.rotation;

        bus.transform.parent = busGameObj.transform;
        bus.transform.localPosition = busV;
        bus.transform.localEulerAngles = new Vector3(0, 180, 0);

        bus.GetComponent<EnemyCar>().SetEnemyCar(id);

        busEnemy = busGameObj;

        leftRoadObstacle = busGameObj;
    }

    /// <summary>
    /// Destroys the last recorded ambulance wrapper, then clears enemyCar whatever enemy type
    /// enemyCar held.
    /// </summary>
    public void DeleteAmbulance() {
        if (ambulanceEnemy != null) {
            DestroyImmediate(ambulanceEnemy);
        }
        if (enemyCar != null) {
            enemyCar = null;
        }
    }

    /// <summary>
    /// Right-lane bus at +roadWidth/4, overwriting busEnemy.
    /// </summary>
    public void AddBusRight() {
        if (rightRoadObstacle != null) {
            DestroyImmediate(rightRoadObstacle);
        }
        GameObject bus = Instantiate(lineParent.roadCreator.busEnemy);
        Vector3 busV = new Vector3(0, 0.0f, 0);
        busV.y = bus.GetComponent<EnemyCar>().carY;
        busV.x += lineParent.roadCreator.roadWidth / 4;

        GameObject busGameObj = new GameObject();
        busGameObj.gameObject.name = "Bus_Right";
        busGameObj.transform.parent = transform;
        busGameObj.transform.localPosition = new Vector3(0, 0, 0);
        busGameObj.transform.rotation = transform.rotation;

        bus.transform.parent = busGameObj.transform;
        bus.transform.localPosition = busV;
        bus.transform.localEulerAngles = new Vector3(0, 180, 0);

        bus.GetComponent<EnemyCar>().SetEnemyCar(id);

        busEnemy = busGameObj;

        rightRoadObstacle = busGameObj;
    }

    /// <summary>
    /// Same pattern as DeleteAmbulance for the bus wrapper, also setting enemyCar to null.
    /// </summary>
    public void DeleteBus() {
        if (busEnemy != null) {
            DestroyImmediate(busEnemy);
        }
        if (enemyCar != null) {
            enemyCar = null;
        }
    }

    /// <summary>
    /// Left-lane car from the carEnemy prefab at -roadWidth/4, wrapper named Car_Left.
    /// </summary>
    public void AddCarLeft() {
        if (leftRoadObstacle != null) {
            DestroyImmediate(leftRoadObstacle);
        }
        GameObject car = Instantiate(lineParent.roadCreator.carEnemy);
        Vector3 carV = new Vector3(0, 0.0f, 0);
        carV.y = car.GetComponent<EnemyCar>().carY;
        carV.x -= lineParent.roadCreator.roadWidth / 4;

        GameObject carGameObj = new GameObject();
        carGameObj.gameObject.name = "Car_Left";
        carGameObj.transform.parent = transform;
        carGameObj.transform.localPosition = new Vector3(0, 0, 0);
        carGameObj.transform.rotation = transform.rotation;

        car.transform.parent = carGameObj.transform;
        car.transform.localPosition = carV;
        car.transform.localEulerAngles = new Vector3(0, 180, 0);

        car.GetComponent<EnemyCar>().SetEnemyCar(id);

        carEnemy = carGameObj;

        leftRoadObstacle = carGameObj;
    }

    /// <summary>
    /// Right-lane car at +roadWidth/4, overwriting carEnemy.
    /// </summary>
    public void AddCarRight() {
        if (rightRoadObstacle != null) {
            DestroyImmediate(rightRoadObstacle);
        }
        GameObject car = Instantiate(lineParent.roadCreator.carEnemy);
        Vector3 carV = new Vector3(0, 0.0f, 0);
        carV.y = car.GetComponent<EnemyCar>().carY;
        carV.x += lineParent.roadCreator.roadWidth / 4;

        GameObject carGameObj = new GameObject();
        carGameObj.gameObject.name = "Car_Right";
        carGameObj.transform.parent = transform;
        carGameObj.transform.localPosition = new Vector3(0, 0, 0);
        carGameObj.transform.rotation = transform.rotation;

        car.transform.parent = carGameObj.transform;
        car.transform.localPosition = carV;
        car.transform.localEulerAngles = new Vector3(0, 180, 0);

        car.GetComponent<EnemyCar>().SetEnemyCar(id);

        carEnemy = carGameObj;

        rightRoadObstacle = carGameObj;
    }

    /// <summary>
    /// Destroys the last recorded car wrapper and clears enemyCar.
    /// </summary>
    public void DeleteCar() {
        if (carEnemy != null) {
            DestroyImmediate(carEnemy);
        }
        if (enemyCar != null) {
            enemyCar = null;
        }
    }

    /// <summary>
    /// Left-lane container at -roadWidth/4, height from its EnemyCar.carY.
    /// </summary>
    public void AddContainerLeft() {
        if (leftRoadObstacle != null) {
            DestroyImmediate(leftRoadObstacle);
        }
        GameObject container = Instantiate(lineParent.roadCreator.containerEnemy);
        Vector3 containerV = new Vector3(0, 0.0f, 0);
        containerV.y = container.GetComponent<EnemyCar>().carY;
        containerV.x -= lineParent.roadCreator.roadWidth / 4;

        GameObject containerGameObj = new GameObject();
        containerGameObj.gameObject.name = "Container_Left";
        containerGameObj.transform.parent = transform;
        containerGameObj.transform.localPosition = new Vector3(0, 0, 0);
        containerGameObj.transform.rotation = transform.rotation;

        container.transform.parent = containerGameObj.transform;
        container.transform.localPosition = containerV;
        container.transform.localEulerAngles = new Vector3(0, 180, 0);

        container.GetComponent<EnemyCar>().SetEnemyCar(id);

        containerEnemy = containerGameObj;

        leftRoadObstacle = containerGameObj;
    }

    /// <summary>
    /// Right-lane container at +roadWidth/4, overwriting containerEnemy.
    /// </summary>
    public void AddContainerRight() {
        if (rightRoadObstacle != null) {
            DestroyImmediate(rightRoadObstacle);
        }
        GameObject container = Instantiate(lineParent.roadCreator.containerEnemy);
        Vector3 containerV = new Vector3(0, 0.0f, 0);
        containerV.y = container.GetComponent<EnemyCar>().carY;
        containerV.x += lineParent.roadCreator.roadWidth / 4;

        GameObject containerGameObj = new GameObject();
        containerGameObj.gameObject.name = "Container_Right";
        containerGameObj.transform.parent = transform;
        containerGameObj.transform.localPosition = new Vector3(0, 0, 0);
        containerGameObj.transform.rotation = transform.rotation;

        container.transform.parent = containerGameObj.transform;
        container.transform.localPosition = containerV;
        container.transform.localEulerAngles = new Vector3(0, 180, 0);

        container.GetComponent<EnemyCar>().SetEnemyCar(id);

        containerEnemy = containerGameObj;

        rightRoadObstacle = containerGameObj;
    }

    /// <summary>
    /// Destroys the last recorded container wrapper and clears enemyCar.
    /// </summary>
    public void DeleteContainer() {
        if (containerEnemy != null) {
            DestroyImmediate(containerEnemy);
        }
        if (enemyCar != null) {
            enemyCar = null;
        }
    }

    /// <summary>
    /// Left-lane SUV at -roadWidth/4, wrapper named Suv_Left.
    /// </summary>
    public void AddSuvLeft() {
        if (leftRoadObstacle != null) {
            DestroyImmediate(leftRoadObstacle);
        }
        GameObject suv = Instantiate(lineParent.roadCreator.suvEnemy);
        Vector3 suvV = new Vector3(0, 0.0f, 0);
        suvV.y = suv.GetComponent<EnemyCar>().carY;
        suvV.x -= lineParent.roadCreator.roadWidth / 4;

        GameObject suvGameObj = new GameObject();
        suvGameObj.gameObject.name = "Suv_Left";
        suvGameObj.transform.parent = transform;
        suvGameObj.transform.localPosition = new Vector3(0, 0, 0);
        suvGameObj.transform.rotation = transform.rotation;

        suv.transform.parent = suvGameObj.transform;
        suv.transform.localPosition = suvV;
        suv.transform.localEulerAngles = new Vector3(0, 180, 0);

        suv.GetComponent<EnemyCar>().SetEnemyCar(id);

        suvEnemy = suvGameObj;

        leftRoadObstacle = suvGameObj;
    }

    /// <summary>
    /// Right-lane SUV at +roadWidth/4, overwriting suvEnemy.
    /// </summary>
    public void AddSuvRight() {
        if (rightRoadObstacle != null) {
            DestroyImmediate(rightRoadObstacle);
        }
        GameObject suv = Instantiate(lineParent.roadCreator.suvEnemy);
        Vector3 suvV = new Vector3(0, 0.0f, 0);
        suvV.y = suv.GetComponent<EnemyCar>().carY;
        suvV.x += lineParent.roadCreator.roadWidth / 4;

        GameObject suvGameObj = new GameObject();
        suvGameObj.gameObject.name = "Suv_Right";
        suvGameObj.transform.parent = transform;
        suvGameObj.transform.localPosition = new Vector3(0, 0, 0);
        suvGameObj.transform.rotation = transform.rotation;

        suv.transform.parent = suvGameObj.transform;
        suv.transform.localPosition = suvV;
        suv.transform.localEulerAngles = new Vector3(0, 180, 0);

        suv.GetComponent<EnemyCar>().SetEnemyCar(id);

        suvEnemy = suvGameObj;

        rightRoadObstacle = suvGameObj;
    }

    /// <summary>
    /// Destroys the last recorded SUV wrapper and clears enemyCar.
    /// </summary>
    public void DeleteSuv() {
        if (suvEnemy != null) {
            DestroyImmediate(suvEnemy);
        }
        if (enemyCar != null) {
            enemyCar = null;
        }
    }

    /// <summary>
    /// Left-lane truck at -roadWidth/4, wrapper named Truck_Left.
    /// </summary>
    public void AddTruckLeft() {
        if (leftRoadObstacle != null) {
            DestroyImmediate(leftRoadObstacle);
        }
        GameObject truck = Instantiate(lineParent.roadCreator.truckEnemy);
        Vector3 truckV = new Vector3(0, 0.0f, 0);
        truckV.y = truck.GetComponent<EnemyCar>().carY;
        truckV.x -= lineParent.roadCreator.roadWidth / 4;

        GameObject truckGameObj = new GameObject();
        truckGameObj.gameObject.name = "Truck_Left";
        truckGameObj.transform.parent = transform;
        truckGameObj.transform.localPosition = new Vector3(0, 0, 0);
        truckGameObj.transform.rotation = transform.rotation;

        truck.transform.parent = truckGameObj.transform;
        truck.transform.localPosition = truckV;
        truck.transform.localEulerAngles = new Vector3(0, 180, 0);

        truck.GetComponent<EnemyCar>().SetEnemyCar(id);

        truckEnemy = truckGameObj;

        leftRoadObstacle = truckGameObj;
    }


    /// <summary>
    /// Right-lane truck at +roadWidth/4, overwriting truckEnemy.
    /// </summary>
    public void AddTruckRight() {
        if (rightRoadObstacle != null) {
            DestroyImmediate(rightRoadObstacle);
        }
        GameObject truck = Instantiate(lineParent.roadCreator.truckEnemy);
        Vector3 truckV = new Vector3(0, 0.0f, 0);
        truckV.y = truck.GetComponent<EnemyCar>().carY;
        truckV.x += lineParent.roadCreator.roadWidth / 4;

        GameObject truckGameObj = new GameObject();
        truckGameObj.gameObject.name = "Truck_Right";
        truckGameObj.transform.parent = transform;
        truckGameObj.transform.localPosition = new Vector3(0, 0, 0);
        truckGameObj.transform.rotation = transform.rotation;

        truck.transform.parent = truckGameObj.transform;
        truck.transform.localPosition = truckV;
        truck.transform.localEulerAngles = new Vector3(0, 180, 0);

        truck.GetComponent<EnemyCar>().SetEnemyCar(id);

        truckEnemy = truckGameObj;

        rightRoadObstacle = truckGameObj;
    }

    /// <summary>
    /// Destroys the last recorded truck wrapper and clears enemyCar, whichever enemy type it held.
    /// </summary>
    public void DeleteTruck() {
        if (truckEnemy != null) {
            DestroyImmediate(truckEnemy);
        }
        if (enemyCar != null) {
            enemyCar = null;
        }
    }
}
