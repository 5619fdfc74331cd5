/*
 * Holds one conversation member's identity, chat state and display data on a character model, plus
 * cached references into the model's bone and facial-mesh hierarchy. Lifecycle callbacks switch
 * the shadow projector, reset facial blend shapes and show or hide a screen-space name bubble.
 * That bubble is built under a shared canvas and follows the model's Top anchor. Bone getters
 * search a fixed child path once and cache the result, and the center, eye and head helpers build
 * on those caches. Equals and the == operator key on memberUuid plus memberType, so a member
 * filled by setInfo compares equal to its source.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UI3DText;
using SimpleJSON;
using DG.Tweening;

public class TalkMember : SWBaseMononBehaviour
{
	/// <summary>
	/// Recommendation payload carried per member. CopyInfo copies it field by field into a new
	/// instance, so a copy never shares this object with its source.
	/// </summary>
	public class Recommond
	{
		public ESWRecommondDataType mDataType;
		public string mTips;
		public bool mHasRead;
		public int mDbId;
	};

	private bool speaker;
	private bool mute;
    private bool mIs3DNewRead;
    public bool Is3DNewRead
    {
        get { return mIs3DNewRead; }
        set { mIs3DNewRead = value; }
    }
    /// <summary>
    /// Identity key: GetHashCode returns it directly, and both Equals and == compare it together
    /// with memberType.
    /// </summary>
    public int memberUuid;
	public string memberName;
	public string textureUrl;
	public string bigTextureUrl;

	public string bodyColorParamJson;
	public string modelName;
	public string faceJsonString;

	public GameObject projectorObj;

	/// <summary>
	/// CopyInfo assigns this node by reference, so a copy and its source point at the same parsed
	/// JSON.
	/// </summary>
	public JSONNode equipJsonInfo;
	public string equipJsonString;

	public ESWMemberStatus memberStatus;

	public int lastTalkTimeSince1970;
	public SWAppCallRecordType2Unity recordType;
	public int unreadCount;

	public ESWMemberType memberType;
	public string convId;
	public string convName;
	public string firstLetter;
	public string fullLetter;

	public string mapTalkGroupID;

    public int avatarVoiceState;


    /// <summary>
    /// Checks the model name first, so modelName must be non-null here even when the GameObject
    /// name already starts with "boy".
    /// </summary>
    public bool IsBoy
    {
        get
        {
            return (modelName.StartsWith("boy") || gameObject.name.StartsWith("boy"));

        }
    }

	/// <summary>
	/// Gaze blend shape indices on the eye mesh. GetBlendShapeIndex yields -1 for a missing shape,
	/// and every setter checks for a value of 0 or more before writing.
	/// </summary>
	private int seeLeftIndex = -1;
	private int seeRightIndex = -1;
	/// <summary>
	/// Blink and boy-head blend shape indices on the head mesh. While they are negative, LateUpdate
	/// and the blink routine skip writing them.
	/// </summary>
	private int blinkIndexL = -1;
	private int blinkIndexR = -1;
    private int boyHeadIndex = -1;

	/// <summary>
	/// Gates the blink write in LateUpdate. doMemberEmotionAnimation clears it through
	/// StartControlEyeBlink(false), so LateUpdate stops overwriting the eyelid shapes.
	/// </summary>
	private bool controlEyeBlink = true;

	Animator animator;
	private GameObject staticShadow;

	/// <summary>
	/// The name bubble is parented to the shared name canvas rather than to this model. Destroying
	/// the model therefore does not remove it, which is why OnDestroy destroys it explicitly.
	/// </summary>
	private RectTransform headItems;
    UIBubble headBubble;

	Transform topTrans;
	Transform middleTrans;

    SWSelector selector;
    RectTransform selectorItem;

	Transform bottomTrans;

	Transform headTrans;

	Transform lEyeTrans;
	Transform rEyeTrans;

	Transform hairTrans;

	SkinnedMeshRenderer eyeMesh;
	SkinnedMeshRenderer headMesh;
	SkinnedMeshRenderer teethMesh;
	SkinnedMeshRenderer tongueMesh;
    private bool isBoy;

    private bool reuseAble;
    public bool ReuseAble
    {
        get { return reuseAble; }
        set { reuseAble = value; }
    }

    private bool mIsOnLine;
    public bool IsOnline
    {
        get { return mIsOnLine; }
        set { mIsOnLine = value; }
    }


    private bool mIsSubMember;
    public bool IsSubMember
    {
        get { return mIsSubMember; }
        set { mIsSubMember = value; }
    }

    public Recommond mRecommond;

	/// <summary>
	/// Last mouth-open level stored by GetAndUpdateMouseOpenValue. ClearAllBlendShapes resets it to
	/// 0.
	/// </summary>
	int lastMouseOpenValue = 0;

	TalkMemberAnimationController animCtroller;
	/// <summary>
	/// Adds and binds the animation controller on first access, so any caller, Awake included, gets
	/// a ready instance. The gameObject check uses Unity's null comparison, which reports a
	/// destroyed object as null.
	/// </summary>
	public TalkMemberAnimationController AnimCtroller {
		get {
			if (null == animCtroller && null != gameObject) {
				animCtroller = gameObject.AddComponent<TalkMemberAnimationController> ();
				animCtroller.InitWithTalkMember (this);
			}
			return animCtroller;
		}
	}
    private IList<TalkMember> subMembers;
    public IList<TalkMember> SubMembers
    {
        set
        {
            subMembers = value;
        }
        get
        {
            return subMembers;
        }
    }

    private string[] talkSequence;
    private string[] listenSequence;


	/// <summary>
	/// Hashes only memberUuid. This stays consistent with Equals, because members that are equal
	/// always share the uuid.
	/// </summary>
	public override int GetHashCode ()
	{
		return memberUuid;
	}

	/// <summary>
	/// Requires the exact same runtime type, then matches uuid and memberType. For example, two
	/// instances with uuid 7 but different memberType values are unequal.
	/// </summary>
	public override bool Equals (object obj)
	{
		if ( null == obj ) {
			return false;
		}

		if (this.GetType () != obj.GetType ()) {
			return false;
		}

		TalkMember tm = (TalkMember)obj;

		return ( tm.memberUuid == memberUuid && tm.memberType == this.memberType);
	}

	/// <summary>
	/// Resolves the facial mesh renderers under All_Meshes and the two gaze indices once, then
	/// picks a random idle pose. Later blend-shape code relies on these cached references and
	/// tolerates any that stay null.
	/// </summary>
	void Awake ()
	{
		Transform eyeTrans = transform.Find ("All_Meshes/Eyes_Meshes");
		if (null != eyeTrans) {
			eyeMesh = eyeTrans.GetComponent<SkinnedMeshRenderer> ();
			if (null != eyeMesh) {
				seeLeftIndex = eyeMesh.sharedMesh.GetBlendShapeIndex ("see_L");
				seeRightIndex = eyeMesh.sharedMesh.GetBlendShapeIndex ("see_R");
			}
		}
		// This local variable shadows the headTrans field, so the bone cache used by
		// GetHeadTransform is not filled by this lookup.
		Transform headTrans = transform.Find ("All_Meshes/Head_Meshes");
		if (null != headTrans) {
			headMesh = headTrans.GetComponent<SkinnedMeshRenderer> ();
			if (null != headMesh) {
			}
		}
		Transform teethTrans = transform.Find ("All_Meshes/Teeth_Meshes");
		if (null != teethTrans) {
			teethMesh = teethTrans.GetComponent<SkinnedMeshRenderer> ();
			if (null != teethMesh) {
			}
		}
		Transform tongueTrans = transform.Find ("All_Meshes/Tongue_Meshes");
		if (null != tongueTrans) {
			tongueMesh = tongueTrans.GetComponent<SkinnedMeshRenderer> ();
		}

		this.AnimCtroller.SetRandomStandAnimation ();
	}

	/// <summary>
	/// Reactivates the projector, resets talk timing, recomputes isBoy and shows the name bubble
	/// again. The GameObject name is tested before modelName, so modelName is only read when the
	/// name lacks the prefix.
	/// </summary>
	void OnEnable ()
	{
		if (projectorObj) {
			projectorObj.SetActive (true);
		}
		if (null != AnimCtroller) {
			AnimCtroller.InitTalkAnimationTime ();
		}
        if (gameObject.name.StartsWith("boy") || modelName.StartsWith("boy"))
        {
            isBoy = true;
        }
        else 
        {
            isBoy = false;
        }

        ShowHeadItems(true);
        

    }

    /// <summary>
    /// Mirrors OnEnable. It hides the projector and flags its DrawTargetObject command buffer
    /// dirty, zeroes the expression blend shapes and hides the bubble.
    /// </summary>
    void OnDisable()
    {
        if (projectorObj)
        {
            projectorObj.SetActive(false);
            projectorObj.GetComponent<DynamicShadowProjector.DrawTargetObject>().SetCommandBufferDirty();

        }
        ClearAllBlendShapes();
        ShowHeadItems(false);

    }

    /// <summary>
    /// LateUpdate runs after the Animator has written the frame's pose, so these weights override
    /// animation output. The boy head shape is pinned at 100, and both blink shapes take
    /// eyeBlinkWeight.
    /// </summary>
    void LateUpdate()
    {
        if (isBoy && boyHeadIndex >= 0)
        {
            headMesh.SetBlendShapeWeight(boyHeadIndex, 100);
        }

        if (controlEyeBlink && blinkIndexL >= 0 && blinkIndexR >= 0)
        {
            headMesh.SetBlendShapeWeight(blinkIndexL, eyeBlinkWeight);
            headMesh.SetBlendShapeWeight(blinkIndexR, eyeBlinkWeight);
        }


    }

    /// <summary>
    /// Destroys the objects that live outside this hierarchy or are held separately: the name
    /// bubble and the selector under the shared canvas, the static shadow and the projector.
    /// </summary>
    void OnDestroy()
    {
        if (null != headItems)
        {
            headItems.gameObject.SetActive(false);
            Destroy(headItems.gameObject);
            headItems = null;
        }
        if (null != staticShadow)
        {
            staticShadow.SetActive(false);
            Destroy(staticShadow);
            staticShadow = null;
        }


        if (null != selectorItem)
        {
            selectorItem.gameObject.SetActive(false);
            Destroy(selectorItem.gameObject);
            selectorItem = null;
        }

        if (null != projectorObj)
        {
            projectorObj.SetActive(false);
            Destroy(projectorObj);
            projectorObj = null;
        }
    }

	/// <summary>
	/// Layer the model is moved to while a Camera-tagged trigger overlaps it. layerBeforeHide
	/// stores the layer to restore on exit.
	/// </summary>
	private int layerToHide = 16;
	private int layerBeforeHide;
	void OnTriggerEnter(Collider collider)
	{
		if (collider.gameObject.CompareTag("Camera"))
		{
			// The layer is saved only when the model is not already hidden, so a second enter
			// cannot overwrite the saved layer with 16.
			if (gameObject.layer != layerToHide)
			{
				layerBeforeHide = gameObject.layer;
				SWUtility.ChangeLayer(gameObject, layerToHide);
				ShowHeadItems(false);
			}

		}
	}

	void OnTriggerExit(Collider collider)
	{

		if (collider.gameObject.CompareTag("Camera"))
		{
			// Restores unconditionally. An exit without a prior hiding enter writes back whatever
			// layerBeforeHide holds, which is 0 by default.
			SWUtility.ChangeLayer(gameObject, layerBeforeHide);
			ShowHeadItems(true);

		}
	}

	public void StartControlEyeBlink(bool control)
	{
		this.controlEyeBlink = control;
	}

	/// <summary>
	/// Resets facial state. It returns Animator layer 1 to its Default state, zeroes the blink
	/// weight and the mouth value, then clears the expression blend shapes on all four facial
	/// meshes.
	/// </summary>
	public void ClearAllBlendShapes()
	{
		if (null == animator)
		{
			animator = GetComponent<Animator>();
		}
		if (null != animator)
		{
			animator.Play("Default", 1);
		}
		this.eyeBlinkWeight = 0;

		this.lastMouseOpenValue = 0;

		ClearBlendShape(headMesh);
		ClearBlendShape(teethMesh);
		ClearBlendShape(eyeMesh);
		ClearBlendShape(tongueMesh);

	}

	private void ClearBlendShape(SkinnedMeshRenderer smr)
	{
		if (null != smr)
		{
			for (int i = 0; i < smr.sharedMesh.blendShapeCount; i++)
			{
				string name = smr.sharedMesh.GetBlendShapeName(i);

				//脸型表情 不要清除
				if (PersonManage.GetInstance().isFaceShapeBlendshapeName(name)) {
					continue;
				}

				smr.SetBlendShapeWeight(i, 0);
			}
		}
	}

	/// <summary>
	/// Only zero versus non-zero matters. A value of 0 cross-fades layer 1 to Default, and any
	/// other value cross-fades it to say, both over 0.1. The magnitude from
	/// GetAndUpdateMouseOpenValue does not scale the mouth here.
	/// </summary>
	public void SetMouseOpenValue(int value)
	{
		if (null == animator)
		{
			animator = GetComponent<Animator>();
		}
		if (null != animator)
		{
			if (0 == value)
			{
				animator.CrossFade("Default", 0.1f, 1);
			}
			else
			{
                animator.CrossFade("say", 0.1f, 1);
			}
		}
	}

	private float GetRandTime()
	{
		// The float overload of Random.Range includes both ends, so the result lies in [3, 6].
		return Random.Range(3f, 6f);
	}

	/// <summary>
	/// Starts one blink, then schedules itself again through Invoke after 6 to 9 seconds. It keeps
	/// repeating while the head mesh and both blink indices are valid.
	/// </summary>
	private void DoAndRepeatBlink()
	{
		if (null != headMesh && blinkIndexL >= 0 && blinkIndexR >= 0)
		{
			StartCoroutine(DoBlinkAnimation());
            Invoke("DoAndRepeatBlink", GetRandTime() + 3);
		}
	}

	/// <summary>
	/// Current blink weight, written by DoBlinkAnimation and applied in LateUpdate.
	/// </summary>
	float eyeBlinkWeight;
	/// <summary>
	/// Stretches a 25 fps blink curve to the app's target frame rate and yields once per frame. At
	/// a target of 50 the ratio is 2, giving 30 frames. Frames 0 to 19 close with i cubed, frames
	/// 20 to 25 open with (30 - i) * 30 (300 at i = 20), and frames 26 to 29 hold 0. A negative
	/// target rate makes totalFrame 0, so no frames run.
	/// </summary>
	IEnumerator DoBlinkAnimation()
	{
		//帧动画设定的fps=25
		float frameRatio = Application.targetFrameRate / 25.0f;
		int totalFrame = (int)(15 * frameRatio);
		int closeEyeCount = (int)(10 * frameRatio);
		int openEyeCount = (int)(13 * frameRatio);

		if (null != headMesh && blinkIndexL >= 0 && blinkIndexR >= 0)
		{

			for(int i = 0; i < totalFrame; i++)
			{
				if (this.gameObject.activeSelf)
				{
					if (i < closeEyeCount)
					{
						eyeBlinkWeight = (i*i*i);
						// When the ratio is below 1, closeEyeCount drops under 10, and the cube is
						// multiplied by i once more.
						if (closeEyeCount < 10)
						{
							eyeBlinkWeight *= i;
						}
					}
					else if (i < openEyeCount)
					{
						eyeBlinkWeight = ((totalFrame -i)) * 30;
					}
					else
					{
						eyeBlinkWeight = 0;
					}
				}
				else 
				{
					// While the object is inactive, the weight is forced to 0, so LateUpdate does
					// not apply a partial blink.
					eyeBlinkWeight = 0;
				}
				yield return 0;
			}

		}
		yield return 0;
	}

	public void setInfo(TalkMember _tm)
	{
		// Convenience overload that always re-randomizes the idle pose.
		setInfo(_tm, true);
	}

	/// <summary>
	/// Copies the member data and hides all selection sprites. Passing -1 to SetSelected matches
	/// none of 0, 1 or 2, so mIsSelected ends up false. It can optionally restart a random idle
	/// pose after clearing the controller's previous index, and it always marks the instance as not
	/// reusable.
	/// </summary>
	public void setInfo(TalkMember _tm, bool resetStandAnim)
	{
		this.CopyInfo(_tm);

		if(null != transform)
		{
			this.SetSelected(-1);
		}
		if(null != AnimCtroller)
		{
			if (resetStandAnim)
			{
			AnimCtroller.PreMemberRandomIndex = -1;
			AnimCtroller.SetRandomStandAnimation();

			}
		}

        this.ReuseAble = false;
			
	}

	/// <summary>
	/// Shallow copy of data fields from another member; null input leaves this member unchanged.
	/// Scene-object references such as the projector, bubble and bones are not touched. JSON and
	/// the subMembers list are shared by reference. Recommond always gets a new instance, which
	/// keeps its defaults when the source has none.
	/// </summary>
	public void CopyInfo(TalkMember _tm)
	{
		if (null == _tm)
		{
			return;
		}
		this.memberName = _tm.memberName;
		this.memberUuid = _tm.memberUuid;
		this.modelName = _tm.modelName;
		this.equipJsonInfo = _tm.equipJsonInfo;
		this.equipJsonString = _tm.equipJsonString;
		this.memberStatus = _tm.memberStatus;
		this.lastTalkTimeSince1970 = _tm.lastTalkTimeSince1970;
        this.faceJsonString = _tm.faceJsonString;
		this.recordType = _tm.recordType;
		this.unreadCount = _tm.unreadCount;
		this.memberType = _tm.memberType;
		this.convId = _tm.convId;
		this.convName = _tm.convName;
		this.firstLetter = _tm.firstLetter;
        this.mIs3DNewRead = _tm.Is3DNewRead;
        this.fullLetter = _tm.fullLetter;

        this.mRecommond = new Recommond();
        if (_tm.mRecommond != null)
        {
            this.mRecommond.mDataType = _tm.mRecommond.mDataType;
            this.mRecommond.mTips = _tm.mRecommond.mTips;
            this.mRecommond.mHasRead = _tm.mRecommond.mHasRead;
            this.mRecommond.mDbId = _tm.mRecommond.mDbId;
        }

        this.textureUrl = _tm.textureUrl;
        this.bigTextureUrl = _tm.bigTextureUrl;
        this.bodyColorParamJson = _tm.bodyColorParamJson;
        this.faceJsonString = _tm.faceJsonString;
        this.subMembers = _tm.SubMembers;

        this.mIsOnLine = _tm.IsOnline;
        this.mIsSubMember = _tm.IsSubMember;
    }

    public bool isSelected
    {
        get { return mIsSelected; }
    }

    bool mIsSelected;
    /// <summary>
    /// Type 2 also counts as selected, so FlipSelect on a greyed member moves it to 0. Any type
    /// outside 0 to 2 hides all three sprites.
    /// </summary>
    public void SetSelected(int type)
    {
        // type 0:未选中  1:选中 2:选中置灰
        mIsSelected = (type == 1 || type == 2);
        this.SetSpriteSelectedShow(type == 1 );
        this.SetSpriteUnSelectedShow(type == 0);
        this.SetSpriteSelectedDisableShow(type == 2);
    }

    public void FlipSelect()
    {
        if (mIsSelected)
        {
            SetSelected(0);
        }
        else 
        {
            SetSelected(1);
        }
    }

    private Transform spriteSelected;
    private Transform spriteUnselected;
    private Transform spriteSelectedDisable;

    /// <summary>
    /// The child lookup is cached after the first success. A missing child is searched for again on
    /// every call.
    /// </summary>
    private void SetSpriteSelectedShow(bool show)
    {
        if (null == spriteSelected)
        {
            spriteSelected = this.transform.FindChild("selected");

        }
        if (null != spriteSelected)
        {
            spriteSelected.gameObject.SetActive(show);

        }
    }
    private void SetSpriteUnSelectedShow(bool show)
    {
        if (null == spriteUnselected)
        {
            spriteUnselected = this.transform.FindChild("unselected");

        }
        if (null != spriteUnselected)
        {
            spriteUnselected.gameObject.SetActive(show);

        }

    }

    private void SetSpriteSelectedDisableShow(bool show)
    {
        if (null == spriteSelectedDisable)
        {
            spriteSelectedDisable = this.transform.FindChild("selected_disable");
        }
        if (null != spriteSelectedDisable)
        {
            spriteSelectedDisable.gameObject.SetActive(show);
        }
    }

    /// <summary>
    /// Finds the Top anchor at the root or under Bip001. On the first lookup it reparents the
    /// anchor under the head bone, so the name bubble follows head motion. After the reparent, Find
    /// at those paths no longer matches, so later calls depend on the cached reference.
    /// </summary>
    public Transform GetModelTopTransform()
	{
		if (null == topTrans)
		{
			topTrans = transform.Find("Top");
            if (null == topTrans)
            {
                topTrans = transform.Find("Bip001/Top");
            }

			if (null != topTrans)
			{
				Transform head = GetHeadTransform();
				if (null != head)
				{
					topTrans.SetParent(head);
				}
			}
		}

		return topTrans;
	}

	/// <summary>
	/// Spine1 bone, used as the follow target for the selection indicator.
	/// </summary>
	public Transform GetModelMiddleTransform()
	{
		if (null == middleTrans)
		{
			middleTrans = transform.Find("Bip001/Bip001_Pelvis/Bip001_Spine/Bip001_Spine1");
		}

		return middleTrans;
	}

	public Transform GetModelBottomTransform()
	{
		if (null == bottomTrans)
		{
			bottomTrans = transform.Find("Bottom");
            if (null == bottomTrans)
            {
                bottomTrans = transform.Find("Bip001/Bottom");
            }

		}
		return bottomTrans;
	}

	/// <summary>
	/// Midpoint of Top and Bottom. For example, Top at y 1.8 and Bottom at y 0 give y 0.9. The root
	/// position is returned if either anchor is missing.
	/// </summary>
	public Vector3 GetModelCenter()
	{
		Transform model_t = GetModelTopTransform();
		Transform model_b = GetModelBottomTransform();
		if (null != model_t && null != model_b )
		{
			return (model_t.position + model_b.position) * 0.5f;
		}
		else
		{
			return this.transform.position;
		
		}
	}

	public bool CanRotateHead()
	{
		return null != GetHeadTransform();
	}

	/// <summary>
	/// Both eye getters resolve to the same Bip001_Head bone, so the eye-based helpers below work
	/// from the head bone's axes and position.
	/// </summary>
	public Transform GetLeftEyeTransform()
	{
		if (null == lEyeTrans)
		{
            lEyeTrans = transform.Find("Bip001/Bip001_Pelvis/Bip001_Spine/Bip001_Spine1/Bip001_Spine2/Bip001_Neck/Bip001_Head");
		}
		return lEyeTrans;
	}

	public Transform GetRightEyeTransform()
	{

		if (null == rEyeTrans)
		{
            rEyeTrans = transform.Find("Bip001/Bip001_Pelvis/Bip001_Spine/Bip001_Spine1/Bip001_Spine2/Bip001_Neck/Bip001_Head");

		}
		return rEyeTrans;
	}
	
	/// <summary>
	/// With both eye transforms being the head bone, the average reduces to -head.right. The
	/// GetHeadForward fallback uses head.up instead, so the two branches use different axes.
	/// </summary>
	public Vector3 GetEyeForward()
	{
		if (null != GetLeftEyeTransform() && null != GetRightEyeTransform())
		{
			return (-GetLeftEyeTransform().right - GetRightEyeTransform().right) / 2;
		}
		else 
		{
			return GetHeadForward();
		}
		
	}

	public Transform GetHeadTransform()
	{
		if (null == headTrans)
		{
            headTrans = transform.Find("Bip001/Bip001_Pelvis/Bip001_Spine/Bip001_Spine1/Bip001_Spine2/Bip001_Neck/Bip001_Head");
		}
		return headTrans;
	}

	/// <summary>
	/// Vector3.zero is what marks a missing head bone here.
	/// </summary>
	public Vector3 GetHeadPosition()
	{
		headTrans = GetHeadTransform();
		if (null != headTrans)
		{
			return headTrans.position;
		}
		else 
		{
			return Vector3.zero;
		}
	}

	/// <summary>
	/// The head bone's up axis stands in for forward in this rig. Without the bone, the root's
	/// forward is used.
	/// </summary>
	public Vector3 GetHeadForward()
	{
		Transform head = GetHeadTransform();
		if (null != head)
		{
			return  head.up;
		}
		else 
		{
			return transform.forward;
		}
	}
	
	/// <summary>
	/// Falls back from the eye midpoint to the head position, then to the model center.
	/// </summary>
	public Vector3 GetModelEyeCenter()
	{
		Transform l_eye_t = GetLeftEyeTransform();
		Transform r_eye_t = GetRightEyeTransform();
		if ( null != l_eye_t && null != r_eye_t )
		{
			return ( l_eye_t.position + r_eye_t.position ) / 2;
		}
		else
		{
			Transform head = GetHeadTransform();
			if (null != head) {
				return head.position;
			}
			return GetModelCenter();
		}
	}

	public Vector3 GetModelEyeForward()
	{
		Transform le = GetLeftEyeTransform();
		Transform re = GetRightEyeTransform();
		if ( null != le && null != re )
		{
			return ( -le.right - re.right ) / 2;
		}
		else
		{
			Transform head = GetHeadTransform();
			if (null != head) {
				return head.up;
			}
			return transform.forward;
		}
	}


	/// <summary>
	/// Uses a path rooted at Root/Spine, unlike the Bip001 paths used elsewhere. It returns null on
	/// models without that path.
	/// </summary>
	public Transform GetHairTransform()
	{
		if (null == hairTrans)
		{
			hairTrans = transform.Find("Root/Spine/Spine1/Spine2/Neck/Head/hair_bone00/hair_bone01");
		}
		return hairTrans;
	}

  /// <summary>
  /// Yaw currently applied by AdjustAngle, kept so the next call or ClearAdjustAngle can undo it.
  /// </summary>
  private float adjustAngle = 0;

	/// <summary>
	/// Rotates relative to the previous adjustment. Going from E_WowAngry (30) to E_Nose (180)
	/// rotates by -30 + 180 = 150 degrees. Any other emotion returns to 0 by rotating -adjustAngle.
	/// </summary>
	public void AdjustAngle(int emotionType)
   {
			float willRate = 0;
       if (emotionType == (int)ESWMemberEmotionType.E_Nose) {
				willRate = 180;
       }
       else if (emotionType == (int)ESWMemberEmotionType.E_WowAngry) {
					willRate = 30;
       }
				transform.Rotate(0, -adjustAngle + willRate, 0);
				adjustAngle = willRate;
   }

	   public void ClearAdjustAngle(){
				transform.Rotate(0, - adjustAngle, 0);
				adjustAngle = 0;
		 }

		/// <summary>
		/// Stops the blink override before delegating, and passes 0.1f to the controller.
		/// </summary>
		public void doMemberEmotionAnimation(int emotionType)
		{
			SWLogUtil.Debug("doMemberEmotionAnimation:" + emotionType +",selfTransform:"
				+ this.transform.localPosition + " rot:" + this.transform.localRotation.eulerAngles);
			this.StartControlEyeBlink(false);
			AnimCtroller.doMemberEmotionAnimation(emotionType, 0.1f);
		}
			
		public void doMemberInteractionAnimation(int interactionType)
		{
			AnimCtroller.doMemberInteractionAnimation(interactionType);
		}

	/// <summary>
	/// Rotates the head on top of its current local rotation rather than setting it absolutely.
	/// Each Euler component first goes through SWUtility.ClampAngleToNearZero and is then scaled to
	/// 80%. A missing head bone throws here, so check CanRotateHead first.
	/// </summary>
	public void SetHeadRotation(Vector3 e)
	{
		Transform headTrans = GetHeadTransform();

		e = new Vector3(SWUtility.ClampAngleToNearZero(e.x), 
			              SWUtility.ClampAngleToNearZero(e.y), SWUtility.ClampAngleToNearZero(e.z));
		headTrans.Rotate (e * 0.8f, Space.Self);
	}

	/// <summary>
	/// Signed gaze: a negative weight drives see_L with its magnitude, and zero or a positive
	/// weight drives see_R. For example, -40 sets see_L to 40 and see_R to 0.
	/// </summary>
	public void SetEyeSee(float weight)
	{
		if (weight < 0) {
			SetEyeSeeLeft (-weight);
		} else {
			SetEyeSeeRight (weight);
			
		}
	}

	/// <summary>
	/// Zeroes the opposite gaze shape first, so these setters never leave both directions weighted.
	/// </summary>
	public void SetEyeSeeLeft(float weight)
	{
		if (null != eyeMesh && seeLeftIndex >= 0)
		{
			if (seeRightIndex >= 0)
			{
				eyeMesh.SetBlendShapeWeight(seeRightIndex, 0);
			}
			
			eyeMesh.SetBlendShapeWeight(seeLeftIndex, weight);
		}
	}

	public void SetEyeSeeRight(float weight)
	{
		if (null != eyeMesh && seeRightIndex >= 0)
		{
			if (seeLeftIndex >= 0)
			{
				eyeMesh.SetBlendShapeWeight(seeLeftIndex, 0);
			}
			
			eyeMesh.SetBlendShapeWeight(seeRightIndex, weight);
		}
	}

	private void PlayLaughAudio()
    {
		// The audio key is built from the model name, and nothing plays for a null or empty name.
		if (!string.IsNullOrEmpty (modelName)) {


			SWAudioManager.PlayAudio ("laugh_" + modelName, 1);
		}
    }

	/// <summary>
	/// Deactivates, rather than destroys, the first TextMesh found under the Top anchor.
	/// </summary>
	public void ClearText()
	{
		ClearTextAtTransform(GetModelTopTransform());
	}

	private void ClearTextAtTransform(Transform trans)
	{
		if (null != trans)
		{
			TextMesh textMesh = trans.GetComponentInChildren<TextMesh>();
			if (null != textMesh)
			{
				textMesh.gameObject.SetActive(false);
			}
		}
	}

	#region 光圈
	/// <summary>
	/// Toggles an existing indicator. On the first show it builds one: it loads the SingleSel
	/// prefab, parents it to the shared name canvas, and adds SWSelector plus a UIFollowTransform
	/// tracking the spine bone through the current camera. Nothing is created when hiding, or when
	/// the spine bone or the prefab is missing.
	/// </summary>
	public void ShowSelIndicator(bool show)
	{

        if (null != selectorItem)
        {
            selectorItem.gameObject.SetActive(show);
        }
        if (null != selector)
        {
            selector.ShowSingleIndicator(show);
        }


       

        if (show)
        {
            if (null == selectorItem)
            {
               
                Transform middle = GetModelMiddleTransform();
                if (null != middle)
                {
                    GameObject selPrefab = Resources.Load<GameObject>("UIPrefab/SelIndicator/SingleSel");
                    if (null != selPrefab)
                    {

                        GameObject go = Instantiate(selPrefab);
                        go.name = "SingleSel";

                        selectorItem = go.GetComponent<RectTransform>();
                        selectorItem.SetParent(WXCCameraManager.GetNameRootCanvas());
                        selectorItem.localScale = Vector3.one;
                        selectorItem.localRotation = Quaternion.identity;
                        selector = go.AddComponent<SWSelector>();

                        UIFollowTransform selUIFw = selector.GetComponent<UIFollowTransform>();

                        if (null == selUIFw)
                        {
                            selUIFw = selector.gameObject.AddComponent<UIFollowTransform>();
                        }

                        selUIFw.FollowTransform(middle, WXCCameraManager.getCurrentCamera());


                    }
                    else
                    {
                        SWLogUtil.Debug("can find prefeb");
                    }


                }
                else
                {
                    SWLogUtil.Debug("can not find followTarget");
                }

                // The toggle at the top ran before creation, so a freshly built selector is shown
                // here.
                if (null != selector)
                {
                    selector.ShowSingleIndicator(show);
                }
            }
        }
        	}
	#endregion

    #region 在线状态
    /// <summary>
    /// This and the other bubble status setters do nothing until SetHeadItems has created
    /// headBubble.
    /// </summary>
    public void ShowOnLine(bool onLine)
    {
        if (null == headBubble)
        {
            return;
        }
        headBubble.ShowOnLine(onLine);
    }
    #endregion

	/// <summary>
	/// Unlike the other status setters, this one logs an error when the bubble is absent.
	/// </summary>
	public void ShowSpeaker(bool speak)
	{
        if (null == headBubble)
        {
            SWLogUtil.Error("can not find bubble for speak");
            return;
        }
        headBubble.ShowSpeaking(speak);
	}

    public void ShowTalkingStatus(bool show)
    {
        if (null == headBubble)
        {
            return;
        }
        headBubble.ShowTalkingStatus(show);
    }

    public void ShowAvatarTalking(bool show)
    {
        if (null == headBubble)
        {
            return;
        }
        headBubble.ShowAvatarTalking(show);
    }

    public void ShowStatusWaiting(bool show)
    {
        if (null == headBubble)
        {
            return;
        }
        headBubble.ShowStatusWaiting(show);
    }

	#region 头上信息1:名字/时间/红信号
   

    //红字 名字 时间 未读消息的条数
    public void SetHeadItems(string redString, string nameString, string timeString, int unreadCount, bool showRedPoint = false)
    {
        // Passes an empty status and distance, so the status prefab is never chosen and the
        // distance field is hidden.
        SetHeadItems(redString, nameString, timeString, unreadCount, string.Empty, string.Empty, showRedPoint);
    }

    /// <summary>
    /// Prefab priority is status text, then unread count above 0, then red text, otherwise normal.
    /// For example, unreadCount 3 with a red string picks PersonNamePopWhite. A bubble built from
    /// another prefab is replaced. Labels are refreshed on each call, and the bubble is re-attached
    /// to follow the Top anchor.
    /// </summary>
    public void SetHeadItems(string redString, string nameString, string timeString, int unreadCount, string statusString, string distance, bool showRedPoint = false)
    {
        Transform topT = this.GetModelTopTransform();
        if (null != topT)
        {
            UIBubble bubble = null;
            string insPrefabName;
            if (!string.IsNullOrEmpty(statusString))
            {
                insPrefabName = "PersonNamePopStatus";
            }
            else if (unreadCount > 0)
            {
                insPrefabName = "PersonNamePopWhite";
            }
            else if (!string.IsNullOrEmpty(redString))
            {
                insPrefabName = "PersonNamePopRed";
            }
            else
            {
                insPrefabName = "PersonNamePopNormal";
            }

            // Matches on the instance name, which is set to the prefab name at creation. Renaming
            // the instance would force a rebuild on every call.
            if (null != headItems && headItems.gameObject.name != insPrefabName)
            {
                Destroy(headItems.gameObject);
                headItems = null;
            }

            if (null == headItems)
            {
                GameObject resTemplate = Resources.Load<GameObject>("UIPrefab/NamePopBg/" + insPrefabName);
                if (null != resTemplate)
                {
                    GameObject go = Instantiate(resTemplate);
                    go.name = insPrefabName;
                    headItems = go.GetComponent<RectTransform>();
                    headItems.SetParent(WXCCameraManager.GetNameRootCanvas());
                    headItems.localScale = Vector3.one;
                    headItems.localRotation = Quaternion.identity;
                    bubble = go.AddComponent<UIBubble>();
                }
            }

            if (null != this.headItems)
            {
                if (null == bubble)
                {
                    bubble = headItems.GetComponent<UIBubble>();
                }
                if (null == bubble)
                {
                    bubble = headItems.gameObject.AddComponent<UIBubble>();
                }
                this.headBubble = bubble;
                bubble.SetName(nameString);
                bubble.SetTime(timeString);
                if (distance != null && distance.Length > 0)
                {
                    bubble.SetDistance(distance);
                }
                else
                {
                    bubble.ShowDistance(false);
                }
                string unreadStr = unreadCount.ToString();
                // Counts of 100 or more display as 99. For example, 150 shows "99", and 99 itself
                // already shows "99".
                if (unreadCount >= 100)
                {
                    unreadStr = "99";
                }
                bubble.ShowRedPoint(showRedPoint);
                bubble.SetRedNumber(unreadStr);
                bubble.SetStatus(statusString);
                UIFollowTransform uiFw = bubble.GetComponent<UIFollowTransform>();
                if (null == uiFw)
                {
                    uiFw = bubble.gameObject.AddComponent<UIFollowTransform>();
                }
                uiFw.FollowTransform(this.GetModelTopTransform(), WXCCameraManager.getCurrentCamera());
            }
        }

    }

    public void ShowHeadItems(bool show)
    {
        if (null != this.headItems)
        {
            this.headItems.gameObject.SetActive(show);
        }
    }
	#endregion
	#region 静态阴影
	/// <summary>
	/// Creates the blob shadow once, with fixed offsets relative to this root, and copies the
	/// model's layer. It is then moved under Bip001 when that bone exists; SetParent keeps its
	/// world placement.
	/// </summary>
	public void SetStaticShadow(bool show)
	{
        if (show)
        {
            if (null == this.staticShadow)
            {
                GameObject shadowRes = Resources.Load<GameObject>("Shadows/StaticShadow");
                if (null != shadowRes)
                {
                    staticShadow = Instantiate(shadowRes);
                    staticShadow.transform.SetParent(this.transform);
                    staticShadow.transform.localPosition = new Vector3(0, -0.047f, 0.121f);
                    staticShadow.transform.localRotation = Quaternion.Euler(0, 90, 0);
                    staticShadow.transform.localScale = new Vector3(0.17f, 0.1f, 0.17f);

                    SWUtility.ChangeLayer(staticShadow, gameObject.layer);
                    if (transform.FindChild("Bip001") != null)
                    {
                        staticShadow.transform.SetParent(transform.FindChild("Bip001"));
                    }

                }

            }
        }
        else
        {
            if (null != this.staticShadow)
            {
                Destroy(this.staticShadow);
            }
        }

	}
	#endregion
	#region 背景轮廓向上选择
	/// <summary>
	/// The child is located by the name BlurMember. Showing again keeps the existing sprite, and
	/// hiding destroys it.
	/// </summary>
	public void ShowBlurManBehindMember(bool show)
	{

		Transform blurTrans = this.transform.FindChild("BlurMember");

		if (show)
		{
			if (null == blurTrans)
			{
				GameObject blurObj = new GameObject();
				blurTrans = blurObj.transform;
				SpriteRenderer spRd = blurObj.AddComponent<SpriteRenderer>();
				blurObj.transform.SetParent(this.transform);
				blurObj.name = "BlurMember";
				blurObj.transform.localPosition = new Vector3(0.35f, 1.7f, -0.1f);
				blurObj.transform.localRotation = Quaternion.identity;
				blurObj.transform.localScale = Vector3.one*0.35f;

				SWUtility.ChangeLayer(blurObj, this.gameObject.layer, false);

				// The integer Range excludes its maximum, so one of blur_0 to blur_3 is picked.
				int indexRan = Random.Range(0, 4);
				string blurPath = "Images/Blur/blur_" + indexRan;
				Sprite blurSp = Resources.Load<Sprite>(blurPath);
				if (null != blurSp)
				{
					spRd.sprite = blurSp;
				}
			}
		}
		else
		{

			if (null != blurTrans)
			{
				Destroy(blurTrans.gameObject);
				blurTrans = null;
			}
		}
	}
	#endregion

    /// <summary>
    /// Delegates to ScaleSettings when that component is present, and otherwise does nothing.
    /// </summary>
    public void InitPosition(bool isSelf) {
        ScaleSettings scaleSettingsCompnent = this.GetComponent<ScaleSettings>();
        if (scaleSettingsCompnent != null)
        {
            scaleSettingsCompnent.MTInitTransform(isSelf);
        }
    }

	/// <summary>
	/// Random walk of the mouth level, with rd from 1 to 49. Talking from closed jumps to 21..69.
	/// Talking at 50 or below grows by rd % value, and above 50 it shrinks by rd % 50. Silent above
	/// 50 shrinks by rd % value; otherwise it drops by 20, floored at 0, and silent at 0 stays 0.
	/// For example, value 30, talking, rd 45 gives 30 + 45 % 30 = 45.
	/// </summary>
	public int GetAndUpdateMouseOpenValue(bool isTalking)
	{
		int curValue = lastMouseOpenValue;
		int newValue = curValue;
		int rd = Random.Range(1, 50);
		if (newValue > 0)
		{
			if (isTalking)
			{
				if (newValue > 50)
				{
					newValue = newValue - (rd%50);
				}
				else
				{
					newValue = newValue + (rd%newValue);
				}
			}
			else
			{
				if (newValue > 50)
				{
					newValue = newValue - (rd%newValue);
				}
				else
				{
					newValue -= 20;
					if (newValue <= 0)
					{
						newValue = 0;
					}
				}
			}
		}
		else 
		{
			if (isTalking)
			{
				newValue = newValue + 20 + (rd%50);
			}
		}

		if (newValue != curValue)
		{
			lastMouseOpenValue = newValue;
		}

		return newValue;
	}

	#region Compare
	/// <summary>
	/// Casting to object avoids recursing into this operator. Unlike Equals, it does not compare
	/// runtime types. For TalkMember-typed operands this overload replaces Unity's, so a destroyed
	/// member compares equal to null only when the reference itself is null.
	/// </summary>
	public static bool operator == (TalkMember a, TalkMember b)
	{

		// If both are null, or both are same instance, return true.
		if ( System.Object.ReferenceEquals ( a, b) )
		{
			return true;
		}

		// If one is null, but not both, return false.
		if ( (object)a == null || (object)b == null)
		{
			return false;
		}

		// Return true if the fields match:
		return ( a.memberUuid == b.memberUuid && a.memberType == b.memberType);


	}

	public static bool operator != (TalkMember a, TalkMember b)
	{
		return ! ( a == b);
	}
	#endregion


	/// <summary>
	/// Plain latitude/longitude pair; CopyInfo does not copy it.
	/// </summary>
	public class LocationCoordinate
	{
		public double latitude;
		public double longitude;
	}

	private LocationCoordinate mlocationCoorDinate;

	public LocationCoordinate locationCoorDinate
	{
		get {
			return mlocationCoorDinate;
		}
		set {
			mlocationCoorDinate = value;

		}
	}
}
