/*
 * Animates blend shape 0 of the attached skinned mesh as a repeating blink. The weight ramps up to
 * 100 and back down to 0, moving by blendSpeed each frame, and then waits a random 3 to 6 seconds
 * before the next blink. StartBlinking and StopBlinking own the single stored coroutine, so a
 * restart never leaves two blinks driving the same weight.
 */
using System.Collections;
using UnityEngine;

public class CloseEyesTree : MonoBehaviour
{

    private int blendShapeCount;
    private SkinnedMeshRenderer skinnedMeshRenderer;
    private Mesh skinnedMesh;
    float blendOne = 0f;
    bool blendOneFinished = false;
    float blendSpeed = 20f;
    private Coroutine blinkRoutine;

    // Use this for initialization
    void Awake()
    {
        skinnedMeshRenderer = GetComponent<SkinnedMeshRenderer>();
        skinnedMesh = GetComponent<SkinnedMeshRenderer>().sharedMesh;
    }
    void Start()
    {
        blendShapeCount = skinnedMesh.blendShapeCount;
    }

    public void StartBlinking()
    {
        if (blinkRoutine != null)
            StopCoroutine(blinkRoutine);
        blinkRoutine = StartCoroutine(Blink());
    }

    public void StopBlinking()
    {
        if (blinkRoutine != null)
            StopCoroutine(blinkRoutine);
        blinkRoutine = null;
    }

    /// <summary>
    /// blendOne is a field, so a blink stopped midway resumes from that weight on the next
    /// StartBlinking. The first blink starts at once because waitTime begins at 0.
    /// </summary>
    IEnumerator Blink()
    {
        float waitTime = 0;
        while (true)
        {
            yield return new WaitForSeconds(waitTime);

            while (blendOne <= 100)
            {
                skinnedMeshRenderer.SetBlendShapeWeight(0, Mathf.Clamp(blendOne, 0, 100));

                blendOne += blendSpeed;
                yield return null;
            }

            // blendOne overshoots 100 and 0 by one step; the weight set stays within 0 to 100.
            while (blendOne >= 0)
            {
                skinnedMeshRenderer.SetBlendShapeWeight(0, Mathf.Clamp(blendOne, 0, 100));

                blendOne -= blendSpeed;
                yield return null;
            }

            waitTime = Random.Range(3f, 6f);
        }
    }
}
