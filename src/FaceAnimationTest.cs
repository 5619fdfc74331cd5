/*
 * Each frame after animation, this test behaviour turns the character's head and eyes toward a
 * point derived from where the model's eye center falls on screen, using TalkMember accessors.
 * Pressing C toggles a mode that skips the gaze and only pins the hair's z rotation to 180
 * degrees.
 */
using UnityEngine;

public class FaceAnimationTest : SWBaseMononBehaviour
{
    public Camera cam;

    private Animator animator;

    public string[] names;

    private int index = 0;

    public SkinnedMeshRenderer smr;

    private TalkMember tm;

    public Transform rightHandObj;

    public Vector3 a;

    public Vector3 b;
    bool close = false;

    public float zzz = 0.1f;

    void Awake()
    {
        tm = GetComponent<TalkMember>();
        animator = GetComponent<Animator>();
        // On iPhone the test camera and this object are deactivated, so LateUpdate never runs
        // there.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            cam.gameObject.SetActive(false);
            gameObject.SetActive(false);
        }
    }

    void Test()
    {
        smr.SetBlendShapeWeight(3, 50f);
    }

    // Update is called once per frame
    void LateUpdate()
    {
        TalkMember tm = GetComponent<TalkMember>();
        if (Input.GetKeyDown(KeyCode.C))
        {
            close = !close;
        }

        if (close)
        {
            var h = tm.GetHairTransform();
            if (h != null)
                h.rotation = Quaternion.Euler(h.rotation.eulerAngles.x, h.rotation.eulerAngles.y, 180);
            return;
        }


        Vector3 p = cam.WorldToScreenPoint(tm.GetModelEyeCenter());
        // Maps the eye's horizontal screen position to about -25..25; at three quarters of the
        // width, (0.75 - 0.5) * 50 = 12.5, passed on tripled as 37.5.
        float eyeOffset = (p.x / Screen.width - 0.5f) * 50;
        tm.SetEyeSee(eyeOffset * 3);
        // Reprojects that screen point at depth zzz from the camera; the head turns by the
        // rotation from the eye forward toward it.
        var worldP = cam.ScreenToWorldPoint(new Vector3(p.x, p.y, zzz));
        Vector3 r = worldP - tm.GetModelEyeCenter();
        Quaternion tr = Quaternion.FromToRotation(tm.GetEyeForward(), r);
        var hairT = tm.GetHairTransform();
        var head = tm.GetHeadTransform();
        if (hairT != null)
        {
            head.Rotate(tr.eulerAngles, Space.World);
            hairT.rotation = Quaternion.Euler(hairT.rotation.eulerAngles.x, hairT.rotation.eulerAngles.y, 180);
        }
        else
            tm.GetHeadTransform().Rotate(new Vector3(tr.eulerAngles.x, 0f, tr.eulerAngles.z), Space.World);

        Debug.DrawLine(tm.GetModelEyeCenter(), worldP, Color.red);

        Debug.DrawLine(tm.GetModelEyeCenter(), tm.GetModelEyeCenter() + tm.GetEyeForward() * 5f, Color.blue);
    }
}
