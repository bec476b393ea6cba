/*
 * Plays the intro scene around a tree. Reset puts the tree, moon, camera and kid at fixed start
 * poses. StartAnimation then runs a chain of Grab, Bring, the kid's jump, Bring Back and Release,
 * scheduling each step with Invoke after the length of the animator state it triggered. StartPlay
 * then slides the tree away while the camera and moon lerp back to their Awake positions; after
 * three seconds the tree hides, the kid gets back its parent and constraints, and GameManager is
 * told the intro finished.
 */
using System.Collections;
using UnityEngine;

public class Tree : MonoBehaviour
{
    [SerializeField]
    private GameObject hand;
    [SerializeField]
    private GameObject meshBlink;
    [SerializeField]
    private GameObject ExplosionBranch;

    Vector3 startPositionTree;
    Vector3 startRotationTree;
    float timeMoveEnd = 0;
    Vector3 positionEndTree;

    Quaternion rotationTreeGood;
    Quaternion rotationStartTree;
    Quaternion rotationEndTree;

    Animator animator;
    GameObject mainCamera;
    GameObject moon;
    Transform moonParent;


    GameObject kid;
    Transform kidParent;
    RigidbodyConstraints kidConstraints;


    Vector3 positionStartKid;
    Vector3 positionEndKid;
    float timeMoveKid = 0;


    Vector3 positionStartCamara;
    Vector3 positionEndCamara;
    Vector3 positionStartMoon;
    Vector3 positionEndMoon;


    bool moveObjectsToPlay;

    private void Awake()
    {
        startPositionTree = gameObject.transform.position;
        startRotationTree = gameObject.transform.eulerAngles;

        kid = GameObject.FindGameObjectWithTag("Player");
        // Saved so the kid can get back its original parent and constraints when the intro ends.
        kidParent = kid.transform.parent;
        kidConstraints = kid.GetComponent<Rigidbody>().constraints;

        moon = GameObject.FindGameObjectWithTag("Moon");
        moonParent = moon.transform.parent;
        // The moon and camera positions at Awake are the gameplay poses the slide returns them to.
        positionEndMoon = moon.transform.position;

        mainCamera = Camera.main.gameObject;
        positionEndCamara = mainCamera.transform.position;

        animator = GetComponent<Animator>();
    }

    void Update()
    {
        if (moveObjectsToPlay)
        {
            MoveObjectsToPlayEvent();
        }
    }

    public void Reset()
    {
        gameObject.SetActive(true);
        transform.position = startPositionTree;
        rotationTreeGood.eulerAngles = startRotationTree;
        transform.rotation = rotationTreeGood;
        meshBlink.GetComponent<CloseEyesTree>().StartBlinking();
        ExplosionBranch.GetComponent<WindSimulate>().NextExplosionM(2f);
        ExplosionBranch.SetActive(true);
        moon.transform.position = new Vector3(-3.04f, 3.77f, 0f);
        mainCamera.transform.position = new Vector3(-3.31f, 2.87f, -4.86f);
        kid.transform.position = new Vector3(-5.449f, 3.06f, -1.729f);
        kid.GetComponent<Rigidbody>().isKinematic = true;
        kid.GetComponent<FauxGravityBody>().enabled = false;
        // The kid stays kinematic with frozen rotation until BringMoonBack releases it.
        kid.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
        timeMoveEnd = 0;
    }

    public void StartAnimation()
    {
        animator.SetTrigger("Grab");
        StartCoroutine(TakeMoonEvent());
    }

    IEnumerator TakeMoonEvent()
    {
        // Waiting one frame lets the Grab trigger start its transition, so the length read is that
        // of the state being entered.
        yield return null;
        Invoke("BringMoonEvent", animator.GetNextAnimatorStateInfo(0).length);
    }

    private void BringMoonEvent()
    {
        // While parented to the hand, the moon follows it through the Bring animation until
        // TakeMoonNegativeEvent restores moonParent.
        moon.transform.parent = hand.transform;
        animator.SetTrigger("Bring");
        StartCoroutine(BringMoonTime());
    }

    IEnumerator BringMoonTime()
    {
        yield return null;
        // Here the current state is read, so Bring must already be playing after the one-frame
        // wait.
        Invoke("JumpMoonEvent", animator.GetCurrentAnimatorStateInfo(0).length);
    }

    private void JumpMoonEvent()
    {
        kid.GetComponent<Player>().SitUp();
        StartCoroutine(BringMoonBack());
    }

    IEnumerator BringMoonBack()
    {
        yield return new WaitForSeconds(0.7f);
        kid.GetComponent<Rigidbody>().isKinematic = false;
        kid.GetComponent<FauxGravityBody>().enabled = true;
        kid.GetComponent<Player>().Jump(new Vector3(1, 4, 2));
        yield return new WaitForSeconds(2);
        // Parenting the kid to the moon carries it along while the moon is brought back.
        kid.transform.parent = moon.transform;
        animator.SetTrigger("Bring Back");
        yield return null;
        Invoke("TakeMoonNegativeEvent", animator.GetNextAnimatorStateInfo(0).length);
    }

    private void TakeMoonNegativeEvent()
    {
        moon.transform.parent = moonParent;
        animator.SetTrigger("Release");
        StartCoroutine(IdleNegative());
    }

    IEnumerator IdleNegative()
    {
        yield return null;
        Invoke("StartPlay", animator.GetCurrentAnimatorStateInfo(0).length);
    }

    private void StartPlay()
    {
        // Overwrites the Awake position, so a later Reset returns the tree to where this slide
        // began.
        startPositionTree = transform.position;
        positionEndTree = new Vector3(transform.position.x - 10, transform.position.y, transform.position.z);
        rotationStartTree = transform.rotation;
        rotationEndTree.eulerAngles = new Vector3(0, 60, 0);
        meshBlink.GetComponent<CloseEyesTree>().StopBlinking();
        ExplosionBranch.GetComponent<WindSimulate>().CancelEplosion();
        ExplosionBranch.SetActive(false);
        positionStartCamara = mainCamera.transform.position;
        positionStartMoon = moon.transform.position;
        moveObjectsToPlay = true;
    }

    private void MoveObjectsToPlayEvent()
    {
        timeMoveEnd = timeMoveEnd + Time.deltaTime;
        // The slide lasts 3 seconds; the rotation finishes in a quarter of that time because Lerp
        // clamps progress * 4 at 1.
        float slideTime = 3f;
        float progress = (timeMoveEnd / slideTime);

        // For example, after 0.75 s progress is 0.25: the rotation is finished and the tree,
        // camera and moon are a quarter of the way; at 1.5 s they are halfway.
        transform.position = Vector3.Lerp(startPositionTree, positionEndTree, progress);
        transform.rotation = Quaternion.Lerp(rotationStartTree, rotationEndTree, progress * 4);
        mainCamera.transform.position = Vector3.Lerp(positionStartCamara, positionEndCamara, (progress));
        moon.transform.position = Vector3.Lerp(positionStartMoon, positionEndMoon, (progress));
        if (timeMoveEnd > slideTime)
        {
            // Lerp clamps the progress above 1, so every object ends exactly on its end pose.
            gameObject.SetActive(false);
            moveObjectsToPlay = false;
            kid.transform.parent = kidParent;
            kid.GetComponent<Rigidbody>().isKinematic = false;
            kid.GetComponent<Rigidbody>().constraints = kidConstraints;
            GameManager.Instance.IntroductionFinished();
        }
    }
}
