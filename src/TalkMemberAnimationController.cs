/*
 * Drives one chat-room member's Animator: it picks an idle stand-pose index, starts named clips
 * for walking, running, touch reactions, emotions and interactions, and runs a mask tween for
 * appearing and disappearing. The constructor or InitWithTalkMember caches the member's Animator
 * and a StandAnimationController, adding one if absent, and then chooses a stand index. Touches
 * flow from doTouchAnimation, which pairs the genders of toucher and touched, to
 * doTouchAnimationWithType, which steps through a three-call cycle. Emotions move emoji effect
 * objects under the head or this transform, hide them all and show one. Clips started through
 * doAnimationWithName also request a sound with the same name, and controllers compare equal when
 * bound to the same member.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 聊天室成员动画控制器
/// </summary>
public class TalkMemberAnimationController : SWBaseMononBehaviour 
{
    /// <summary>
    /// The member whose Animator, transforms and head this controller drives; it is also the key
    /// the equality operators compare.
    /// </summary>
    private TalkMember mMember;

    private Animator animator;
    /// <summary>
    /// Stand controller found on the member or added to it during initialization; isStandIdle and
    /// PlayRandomStandAnimation delegate to it.
    /// </summary>
    private StandAnimationController sac;
    
    /// <summary>
    /// Created lazily from maskPrefab on the first DoAppearanceAnimation call, parented to the
    /// member, and reused by later calls.
    /// </summary>
    private GameObject cylinderMask;
    private GameObject maskPrefab;
    /// <summary>
    /// Position in the three-step touch cycle (0, 1, 2). doTouchAnimationWithType advances it and
    /// InitTalkAnimationTime resets it to 0.
    /// </summary>
    private int tomTouchCount   = 0;
    
    /// <summary>
    /// Names read toucher-to-touched; doTouchAnimation picks the value from the two members' IsBoy
    /// flags.
    /// </summary>
    enum SWTomTouchType
    {
        boy2boy     = 0,
        boy2girl    = 1,
        girl2boy    = 2,
        girl2girl   = 3,
    }
    
    /// <summary>
    /// Does the same setup as InitWithTalkMember. A null member leaves animator, sac and the stand
    /// index unset.
    /// </summary>
    public TalkMemberAnimationController(TalkMember member)
    {
        mMember = member;
        if (mMember != null)
        {
            animator = mMember.GetComponent<Animator>();
            if (sac == null)
            {
                sac = mMember.GetComponent<StandAnimationController>();
            }
            // A StandAnimationController is added only when the member has none, so repeated setup
            // does not stack several on one object.
            if (sac == null && mMember.gameObject != null)
            {
                sac = mMember.gameObject.AddComponent<StandAnimationController>();
            }
            SetRandomStandAnimation();
        }
    }
    /// <summary>
    /// Initial timing value; InitTalkAnimationTime later overwrites both this and
    /// lastBodyActionTime relative to Time.time.
    /// </summary>
    float lastTalkActionTime = -4;
    float lastBodyActionTime = -4;
    /// <summary>
    /// Static, so it is shared by every controller: each member that picks a new pose advances the
    /// same counter, and consecutive members tend to get different poses.
    /// </summary>
    static int mRandomStandAnimationIndex = 0;

    /// <summary>
    /// Stand index of the previously placed member, written through the public setter;
    /// SetRandomStandAnimation avoids picking the same value.
    /// </summary>
    int mPreMembberRandomIndex = -1;
    public int PreMemberRandomIndex
    {
        get
        {
            return mPreMembberRandomIndex;
        }
        set
        {
            mPreMembberRandomIndex = value;
        }
    }

    /// <summary>
    /// -1 until a pose is chosen; after that it holds 1 to 5, and sub members hold 1.
    /// </summary>
    int mRandomIndex = -1;
    public int RandomStandIndex
    {
        get
        {
            return mRandomIndex;
        }
    }
    /// <summary>
    /// Rebinds to a member. The animator is fetched again, but sac is looked up only while it is
    /// still null, so a stand controller cached earlier is kept.
    /// </summary>
    public void InitWithTalkMember(TalkMember member)
    {
        mMember = member;
        if (mMember != null)
        {
            animator = mMember.GetComponent<Animator>();
            if (sac == null)
            {
                sac = mMember.GetComponent<StandAnimationController>();
            }

            if (sac == null && mMember.gameObject != null)
            {
                sac = mMember.gameObject.AddComponent<StandAnimationController>();
            }
            SetRandomStandAnimation();
        }
    }

    /// <summary>
    /// Feeds the chosen pose to the Animator's integer parameter "Index".
    /// </summary>
    void DoRandomStandUpdate()
    {
        if (null != animator)
        {
            animator.SetInteger("Index", mRandomIndex);
        }
    }
    
    /// <summary>
    /// Chooses and applies the stand pose. For a counter at 0, Random.Range(1, 6) yields 1 to 5;
    /// say 3, so the index is 1 + 3 % 5 = 4. The next member raises the counter to 4 and gets 5. If
    /// the previous member already holds 5, the counter bumps again: 1 + 5 % 5 = 1.
    /// </summary>
    public void SetRandomStandAnimation()
    {
        if (mMember == null)
        {
            SWLogUtil.Debug("SetRandomStandAnimation igonred");
            return;
        }

        if (animator != null)
        {
            int standIndex = -1;
            // Sub members always take pose 1 and skip the shared counter.
            if (mMember.IsSubMember)
            {
                standIndex = 1;
                mRandomIndex = 1;
            }
            else
            {
                // A new pose is drawn only when none is set yet or when it matches the previous
                // member's pose; otherwise the stored index is applied again.
                if (mRandomIndex == -1 || mRandomIndex == PreMemberRandomIndex)
                {
                    if (mRandomStandAnimationIndex == 0)
                    {
                        mRandomStandAnimationIndex = Random.Range(1, 6);
                    }
                    else
                    {
                        mRandomStandAnimationIndex++;
                    }

                    // Restarts the counter at 58 to 99 before incrementing could overflow int;
                    // only its value mod 5 matters.
                    if (mRandomStandAnimationIndex >= int.MaxValue - 1)
                    {
                        mRandomStandAnimationIndex = Random.Range(58, 100);
                    }
                    standIndex = 1 + mRandomStandAnimationIndex % 5;
                    
                    // One extra increment is enough, because adding one always changes the value
                    // mod 5 and so gives a different pose.
                    if (standIndex == PreMemberRandomIndex)
                    {
                        mRandomStandAnimationIndex++;
                        standIndex = 1 + mRandomStandAnimationIndex % 5;
                    }

                    mRandomIndex = standIndex;
                }
                else if (mRandomIndex != -1)
                {
                    standIndex = mRandomIndex;
                }
            }

            if (standIndex != -1)
            {
                DoRandomStandUpdate();
            }
        }
    }

    /// <summary>
    /// Schedules the next talk action 1 or 2 whole seconds ahead (the int overload of Random.Range
    /// excludes 3), backdates the body action time by 6 seconds, and restarts the touch cycle.
    /// </summary>
    public void InitTalkAnimationTime()
    {
        lastTalkActionTime = Time.time + Random.Range(1, 3);
        lastBodyActionTime = Time.time - 6;
        tomTouchCount      = 0;
    }
    
    /// <summary>
    /// False when no stand controller is cached; otherwise the controller's own idle report.
    /// </summary>
    public bool isStandIdle()
    {
        return sac != null && sac.isIdle();
    }
    
    public void PlayRandomStandAnimation()
    {
        if (null != sac)
        {
            sac.PlayRandomStandAnimation();
        }
    }
    
    public void doWalkAnimation(bool walk)
    {
    }
    
    /// <summary>
    /// A crossfade time of 0 switches to the state at once, with no blending.
    /// </summary>
    public void doWalkWaveAnimation()
    {
        if (animator != null)
        {
            animator.CrossFade("walk_wave_stand", 0);
        }
    }
    
    public void doWalkForwardAnimation()
    {
        if (animator != null)
        {
            animator.CrossFade("walk_smile", 0);
        }
    }
    
    //跑步
    public void startRun(bool run)
    {
        // Starting a run jumps straight to "walk" and raises isWalking. Stopping lowers the flag
        // first and then jumps to "Default".
        if (animator != null)
        {
            if (run)
            {
                animator.CrossFade("walk", 0);
                animator.SetBool("isWalking", true);
            }
            else
            {
                animator.SetBool("isWalking", false);
                animator.CrossFade("Default", 0);
            }
        }
    }

    /// <summary>
    /// Plays a 0.8 s Y-scale tween on a cylinder mask placed above the member: appearing runs from
    /// -1 to 0 and then hides the mask, and disappearing runs from 0 to -1 and leaves the mask
    /// showing. After a further 0.1 s the caller's callback runs.
    /// </summary>
    public void DoAppearanceAnimation(bool apprearance, TweenCallback callBack)
    {
		if (maskPrefab == null) {
			maskPrefab = Resources.Load<GameObject>("CylinderMask");
		}
		if (maskPrefab) {
			if (cylinderMask == null) {
				cylinderMask = Object.Instantiate(maskPrefab);
				cylinderMask.transform.SetParent(mMember.transform);
				cylinderMask.transform.localPosition = new Vector3(0, 3.8f * mMember.transform.localScale.y, 0);
				cylinderMask.transform.localRotation = Quaternion.identity;
			}
			// Scale Y is reset on every call, to -1 to appear and to 0 to disappear, so each tween
			// starts from the other end.
			cylinderMask.transform.localScale = new Vector3(1, apprearance ? -1 : 0, 1);
			cylinderMask.SetActive(true);
		}
        // The sequence starts on its own when created, so the caller learns of completion only
        // through callBack.
        Sequence s = DOTween.Sequence();
        s.Append(cylinderMask.transform.DOScaleY(apprearance ? 0 : -1, 0.8f));
        s.AppendCallback(()=>
        {
            if (apprearance)
            { 
                // The mask is hidden only after an appearance; after a disappearance it stays
                // active at scale -1 and covers the member.
                cylinderMask.SetActive(false);
            }
        });
        s.AppendInterval(0.1f);
        s.AppendCallback(callBack);
    }

    //角色被点击执行动画
    public void doTouchAnimation()
    {
        // Reacts only while the base layer is in a state that SWAnimationConfig counts as Default.
        // The member is passed as its own toucher, so the pairing resolves to boy2boy or
        // girl2girl.
        if (IsPlayingDefaultAnimation()) 
        {
            doTouchAnimation(mMember);   
        }
    }
    
    public void doTouchAnimation(TalkMember toucher) 
    {
        SWLogUtil.Debug("doTouchAnimation,Toucher Isboy:" + toucher.IsBoy + " Member Isboy:" + this.mMember.IsBoy);
        // If either member is null, the pairing stays at boy2boy.
        SWTomTouchType type = SWTomTouchType.boy2boy;
        if (mMember != null && toucher != null)
        {
            if (toucher.IsBoy)
            {
                if (mMember.IsBoy)
                {
                    type = SWTomTouchType.boy2boy;
                }
                else 
                {
                    type = SWTomTouchType.boy2girl;
                }
            }
            else 
            {
                if (mMember.IsBoy)
                {
                    type = SWTomTouchType.girl2boy;
                }
                else
                {
                    type = SWTomTouchType.girl2girl;
                }
            }
        }
        doTouchAnimationWithType(type);
    }
    
    //  角色被点击动作类型 三个一轮回
    private void doTouchAnimationWithType(SWTomTouchType type)
    {
        switch (type) 
        {
            case SWTomTouchType.boy2boy:
            doBoy2BoyAnimation();
            break;
            case SWTomTouchType.boy2girl:
            doBoy2GirlAnimation();
            break;
            case SWTomTouchType.girl2boy:
            doGirl2BoyAnimation();
            break;
            case SWTomTouchType.girl2girl:
            doGirl2GirlAnimation();
            break;
            default:
            break;
        }
        // The cycle advances after each touch whatever the pairing was, so touches run 0, 1, 2, 0
        // per controller and switching partners does not restart it.
        tomTouchCount = (tomTouchCount + 1) % 3;
    }
    
    /// <summary>
    /// Boy touching boy: two hit clips, then the WowAngry emotion on the third touch.
    /// </summary>
    private void doBoy2BoyAnimation()
    {
        if(tomTouchCount == 0)
        {
            doAnimationWithName("Profile_man_hit1b",0);
        }
        else if (tomTouchCount == 1)
        {
            doAnimationWithName("Profile_man_hit2",0);
        }
        else
        {
            doMemberEmotionAnimation((int)ESWMemberEmotionType.E_WowAngry, 0);
        }
    }
    
    /// <summary>
    /// Step 0 waves hello, step 1 plays a boy-to-girl clip, and step 2 plays the Kiss emotion.
    /// </summary>
    private void doBoy2GirlAnimation()
    {
        if(tomTouchCount == 0)
        {
            doAnimationWithName("Profile_boy_hello",0);
        }
        else if (tomTouchCount == 1)
        {
            doAnimationWithName("Profile_boy_to_girl",0);
        }
        else
        {
            doMemberEmotionAnimation((int)ESWMemberEmotionType.E_Kiss, 0);
        }
    }
    
    /// <summary>
    /// Same first and third steps as boy2girl; only the middle clip differs.
    /// </summary>
    private void doGirl2BoyAnimation()
    {
        if(tomTouchCount == 0)
        {
            doAnimationWithName("Profile_boy_hello",0);
        }
        else if (tomTouchCount == 1)
        {
            doAnimationWithName("Profile_girl_to_boy",0);
        }
        else
        {
            doMemberEmotionAnimation((int)ESWMemberEmotionType.E_Kiss, 0);
        }
    }
    
    private void doGirl2GirlAnimation()
    {
        doBoy2GirlAnimation();
    }
    
    /// <summary>
    /// On the first call the ParticleSystems container is moved from the member root to the head,
    /// and later calls find it there. Each emoji found in the container is moved under this
    /// transform, except the cry effect, which stays on the head; on later calls the emoji are
    /// looked up under this transform instead. All are then hidden, the chosen emoji is shown, and
    /// its clip plays.
    /// </summary>
    public void doMemberEmotionAnimation(int emotionType, float crossFadeTime = 0.1f)
    {
        Transform headParticle = mMember.transform.Find("ParticleSystems");
        if (headParticle != null) 
        {
            headParticle.SetParent(mMember.GetHeadTransform());
        }
        else 
        {
            headParticle = mMember.GetHeadTransform().Find("ParticleSystems");
        }
        Transform cry    = headParticle.Find("Emoji_cry");
        Transform despise   = headParticle.Find("Emoji_Despise");
        Transform knife     = headParticle.Find("Emoji_Knife");
        Transform pupu      = headParticle.Find("Emoji_Pupu");
        Transform loseMe    = headParticle.Find("Emoji_LoseMe");
        Transform joke      = headParticle.Find("Emoji_Joke");
        Transform wowAngry  = headParticle.Find("Emoji_WowAngry");
        Transform kiss      = headParticle.Find("Emoji_Kiss");
        // The same pattern repeats for each emoji: move it out of the head container the first
        // time, and find it under this transform afterwards.
        if(kiss == null )
        {
            kiss = this.transform.FindChild("Emoji_Kiss");
        }else {
            kiss.SetParent(this.transform);
        }

        if( despise ==null)
        {
            despise = this.transform.FindChild("Emoji_Despise");
        }else{
            despise.SetParent(this.transform);
        }
        if (knife == null)
        {
            knife = this.transform.FindChild("Emoji_Knife");
        }
        else
        {
            knife.SetParent(this.transform);
        }

        if (pupu == null)
        {
            pupu = this.transform.FindChild("Emoji_Pupu");
        }
        else
        {
            pupu.SetParent(this.transform);
        }

        if (loseMe == null)
        {
            loseMe = this.transform.FindChild("Emoji_LoseMe");
        }
        else
        {
            loseMe.SetParent(this.transform);
        }

        if (joke == null)
        {
            joke = this.transform.FindChild("Emoji_Joke");
        }
        else
        {
            joke.SetParent(this.transform);
        }

        if (wowAngry == null)
        {
            wowAngry = this.transform.FindChild("Emoji_WowAngry");
        }
        else
        {
            wowAngry.SetParent(this.transform);
        }
        // Every emoji is hidden first, so at most one effect stays visible after the switch below.
        if (cry != null)
        {
            cry.gameObject.SetActive(false);
        }

        if (despise != null)
        {
            despise.gameObject.SetActive(false);
        }

        if (knife != null)
        {
            knife.gameObject.SetActive(false);
        }

        if (pupu != null)
        {
            pupu.gameObject.SetActive(false);
        }

        if (loseMe != null)
        {
            loseMe.gameObject.SetActive(false);
        }

        if (joke != null)
        {
            joke.gameObject.SetActive(false);
        }

        if (wowAngry != null)
        {
            wowAngry.gameObject.SetActive(false);
        }

        if (kiss != null)
        {
            kiss.gameObject.SetActive(false);
        }
        
        SWLogUtil.Debug("doMemberEmotionAnimation:" + emotionType  + ",selfTransform:" + this.mMember.transform.localPosition + " rot:" + mMember.transform.localRotation.eulerAngles);
        
        switch ((ESWMemberEmotionType)emotionType)
        {
            case ESWMemberEmotionType.E_Cry:
            if (cry != null)
            {
                cry.gameObject.SetActive(true);
            }
            // When the scene reports that this member is playing the emotion in front of the
            // screen, both tear particle systems start at size 0.06.
            if (TalkSceneController.GetInstance().IsSelfPlayingEmotionInfrontOfScreen())
            {
                var l = cry.transform.Find("Emoji_cry_l").GetComponent<ParticleSystem>();
                var r = cry.transform.Find("Emoji_cry_r").GetComponent<ParticleSystem>();
                l.startSize = 0.06f;
                r.startSize = 0.06f;
            }
            if (mMember.IsBoy)
            {
                doAnimationWithName("emoji_cry_boy", crossFadeTime);
            }
            else
            {
                doAnimationWithName("emoji_cry_girl", crossFadeTime);
            }
            break;
            case ESWMemberEmotionType.E_WowAngry:
            if (wowAngry != null)
            {
                wowAngry.gameObject.SetActive(true);
            }
            doAnimationWithName("emoji_wowangry", crossFadeTime);
            // Binds the emoji's canvas to the current camera so it draws in screen space.
            AdjustEmotionUI2Camera(wowAngry);
            break;
            case ESWMemberEmotionType.E_Laughing:
            if (mMember.IsBoy)
            {
                doAnimationWithName("emoji_langhing_boy", crossFadeTime);
            }
            else
            {
                doAnimationWithName("emoji_langhing_girl", crossFadeTime);
            }
            break;
            case ESWMemberEmotionType.E_Despise:
            if (despise != null)
            {
                despise.gameObject.SetActive(true);
            }
            doAnimationWithName("emoji_despise", crossFadeTime);
            break;
            case ESWMemberEmotionType.E_Knife:
            if (knife != null)
            {
                knife.gameObject.SetActive(true);
            }
            doAnimationWithName("emoji_knife", crossFadeTime);
            break;
            case ESWMemberEmotionType.E_Pupu:
            if (pupu != null)
            {
                pupu.gameObject.SetActive(true);
            }
            doAnimationWithName("emoji_pupu", crossFadeTime);
            break;
            case ESWMemberEmotionType.E_LoseMe:
            if (loseMe != null)
            {
                loseMe.gameObject.SetActive(true);
                // The first use moves the flower hat from the emoji onto the head with a fixed
                // local pose; later uses find it already on the head.
                var hat = loseMe.FindChild("flower_hat");
                if (hat == null)
                {
                    hat = mMember.GetHeadTransform().FindChild("flower_hat");
                }
                else
                {
                        hat.SetParent(mMember.GetHeadTransform());
                        hat.localPosition = new Vector3(-0.133f, 0.163f, 0.003f);
                        hat.localRotation = Quaternion.Euler(274.6f, 299.3f, 151f);
                        hat.localScale = Vector3.one;
                }
                hat.gameObject.SetActive(true);
                
                // The gun is handled the same way, moving into the right-hand bone of the Bip001
                // skeleton with a fixed local pose.
                var gun = loseMe.FindChild("gun");
                if (gun == null)
                {
                    gun = mMember.transform.
                            FindChild("Bip001/Bip001_Pelvis/Bip001_Spine/Bip001_Spine1/"
                            + "Bip001_Spine2/Bip001_R_Clavicle/Bip001_R_UpperArm/Bip001_R_Forearm/Bip001_R_Hand/gun");
                }
                else
                {
                        gun.SetParent(mMember.transform.
                            FindChild("Bip001/Bip001_Pelvis/Bip001_Spine/Bip001_Spine1/"
                            + "Bip001_Spine2/Bip001_R_Clavicle/Bip001_R_UpperArm/Bip001_R_Forearm/Bip001_R_Hand"));
                        gun.localPosition = new Vector3(-0.1213f, 0.0165f, 0.051f);
                        gun.localRotation = Quaternion.Euler(-56f,37.5f,-136.2f);
                        gun.localScale = Vector3.one;
                }
                gun.gameObject.SetActive(true);
                
            }
            doAnimationWithName("emoji_loseme", crossFadeTime);
            // For this emotion only the CanvasP child is bound to the camera.
            AdjustEmotionUI2Camera(loseMe.FindChild("CanvasP"));
            break;
            case ESWMemberEmotionType.E_Joke:
            if (joke != null)
            {
                joke.gameObject.SetActive(true);
                AdjustEmotionUI2Camera(joke);
            }
            doAnimationWithName("emoji_joke", crossFadeTime);
            break;
            case ESWMemberEmotionType.E_Kiss:
            if (kiss != null)
            {
                kiss.gameObject.SetActive(true);
            }
            doAnimationWithName("emoji_kiss", crossFadeTime);
            break;
            
            case ESWMemberEmotionType.E_Nose:
            doAnimationWithName("emoji_nose",crossFadeTime);
            break;
            default:
            break;
        }
    }
    
    /// <summary>
    /// Sets the emoji's first child Canvas to ScreenSpaceCamera on the current camera at plane
    /// distance 1. In the ProfileEdit scene it also clones the emoji under the profile capture
    /// camera with its canvas bound there, so that camera shows the effect as well.
    /// </summary>
    private void AdjustEmotionUI2Camera(Transform emojiTrans)
    {
        var camera = WXCCameraManager.getCurrentCamera();
        if (camera != null)
        {
            var canvas = emojiTrans.GetComponentInChildren<Canvas>();
            if (canvas != null)
            {
                canvas.renderMode = RenderMode.ScreenSpaceCamera;
                canvas.worldCamera = camera;
                canvas.planeDistance = 1;
            }
        }
        if (WXCCameraManager.currentType==SWAppSceneType.ProfileEdit)
        {
            // The clone stays inactive while it is renamed, placed, reparented and stripped, and
            // is shown only at the end.
            var copyEmoji = Object.Instantiate(emojiTrans.gameObject);
            copyEmoji.SetActive(false);
            copyEmoji.name = emojiTrans.name;
            copyEmoji.transform.position = emojiTrans.position;
            copyEmoji.transform.rotation = emojiTrans.rotation;
            copyEmoji.transform.SetParent(ProfileSceneController.GetInstance().captureCamera.transform);
            var copyCanvas = copyEmoji.GetComponentInChildren<Canvas>();
            copyCanvas.renderMode = RenderMode.ScreenSpaceCamera;
            copyCanvas.worldCamera = ProfileSceneController.GetInstance().captureCamera;
            copyCanvas.planeDistance = 1;
            // For the Joke emoji the copy drops its Canvas/Image background.
            if (copyEmoji.name == "Emoji_Joke")
            {
                var bg = copyEmoji.transform.FindChild("Canvas/Image");
                if (bg != null)
                {
                    Object.Destroy(bg.gameObject);
                }
            }
            copyEmoji.SetActive(true);
        }
    }
    
    /// <summary>
    /// Only HighFive, Embrace and EmbraceOther play clips, each with a 0.1 s crossfade; the other
    /// interaction types leave the animator unchanged.
    /// </summary>
    public void doMemberInteractionAnimation(int interactionType)
    {
        switch ((ESWMemberInteractionType)interactionType)
        {
            case ESWMemberInteractionType.E_SayHello:
            break;
            case ESWMemberInteractionType.E_HighFive:
            doAnimationWithName("emoji_high5",0.1f);
            break;
            case ESWMemberInteractionType.E_LittleKiss:
            break;
            case ESWMemberInteractionType.E_Embrace:
            doAnimationWithName("embrace",0.1f);
            break;
            case ESWMemberInteractionType.E_Flirt:
            break;
            case ESWMemberInteractionType.E_PatHead:
            break;
            case ESWMemberInteractionType.E_EmbraceOther:
            doAnimationWithName("embrace other",0.1f);
            break;
            default:
            break;
        }
    }
    
    /// <summary>
    /// Switches whether the Animator's root motion moves the member's transform.
    /// </summary>
    public void SetApplyRoot(bool on)
    {
        if (animator != null)
        {
            animator.applyRootMotion = on;
        }   
    }

    /// <summary>
    /// Checks the base layer's current state against SWAnimationConfig's Default group. The Talk,
    /// HeadAdapt and Listen checks below read layer 0 in the same way.
    /// </summary>
    public bool IsPlayingDefaultAnimation()
    {
        if (animator == null)
            return false;

        return SWAnimationConfig.IsLayer(animator.GetCurrentAnimatorStateInfo(0).shortNameHash, ESWAnimationLayer.Default);
    }

    public bool IsPlayingTalkingAnimation()
    {
        if (animator == null)
            return false;

        return SWAnimationConfig.IsLayer(animator.GetCurrentAnimatorStateInfo(0).shortNameHash, ESWAnimationLayer.Talk);
    }

    public bool IsPlayingHeadAdaptAnimation()
    {
        if (animator == null)
            return false;

        return SWAnimationConfig.IsLayer(animator.GetCurrentAnimatorStateInfo(0).shortNameHash, ESWAnimationLayer.HeadAdapt);
    }

    public bool IsPlayingListenAnimation()
    {
        if (animator == null)
            return false;

        return SWAnimationConfig.IsLayer(animator.GetCurrentAnimatorStateInfo(0).shortNameHash, ESWAnimationLayer.Listen);
    }
    
    /// <summary>
    /// Unlike the other checks, this one reads layer 1.
    /// </summary>
    public bool IsPlayingSayAnimation()
    {
        if (animator == null)
            return false;

        return SWAnimationConfig.IsLayer(animator.GetCurrentAnimatorStateInfo(1).shortNameHash, ESWAnimationLayer.Say);
    }

    public bool IsPlayingAnimationWithName(string name)
    {
        if (animator == null)
            return false;
        
        // Compares short name hashes, so the name must match the state's name, not a full path.
        return animator.GetCurrentAnimatorStateInfo(0).shortNameHash == Animator.StringToHash(name);
    }

    /// <summary>
    /// Plays the clip and then asks for a sound with the same name, so clip names also serve as
    /// audio keys. On Android the name goes to native code as a PlayAudio RPC; other platforms call
    /// SWAudioManager with 1.0f.
    /// </summary>
    private void doAnimationWithName(string animationName, float corssFadeTime = 0.1f)
    {
        p_doAnimationWithName(animationName, corssFadeTime);
        if (Application.platform == RuntimePlatform.Android)
        {
            EldeBex.RPCMessageString rpc = new EldeBex.RPCMessageString();
            rpc.paraStr = animationName;
            MITEVEX.Common.SWNativeCaller.SendMsg(EldeBex.EmRpcCmd.Cmd_Common_U2N_PlayAudio, rpc);
        }
        else
        {
            SWAudioManager.PlayAudio(animationName, 1.0f);
        }
    }

    private void p_doAnimationWithName(string animationName, float crossFadeTime)
    {
        SWLogUtil.Debug("doAnimationWithName:" + animationName + " name:" + mMember.memberName);
        if (animator != null)
        {
            // If the state is already current, Play with normalized time 0 restarts it from the
            // beginning on layer 0; otherwise it is blended in over crossFadeTime.
            if (IsPlayingAnimationWithName(animationName))
            {
                animator.Play(animationName,0,0);
            }
            else
            {
                animator.CrossFade(animationName, crossFadeTime, 0);    
            }
        }
    }
    
    #region 比较两个动画控制器是否相同
    /// <summary>
    /// Returns true for the same reference or two nulls, and false when just one side is null;
    /// otherwise two controllers are equal when they drive the same member. The casts to object
    /// keep the null checks from calling this operator again.
    /// </summary>
    public static bool operator ==(TalkMemberAnimationController a , TalkMemberAnimationController b)
    {
        if (System.Object.ReferenceEquals(a,b))
        {
            return true;
        }
        if ( ((object)a == null ) || ((object)b == null))
        {
            return false;
        }

        return a.mMember==b.mMember;
    }
    
    /// <summary>
    /// Defined as the exact negation of ==.
    /// </summary>
    public static bool operator !=(TalkMemberAnimationController a , TalkMemberAnimationController b)
    {
        return !(a==b);
    }

    #endregion
}
