/*
 * Runs the guide splash scene. StartSplash builds a 3D body model under this object's parent,
 * positions it, shows the action button and turns off FPS control. The model gets the guide
 * animator and default position on its first build, and the talk animator and a second position
 * once a splash has played. StopSplash undoes this by cancelling invokes, restoring FPS control,
 * stopping audio and destroying the model; skip and back both call it before navigating away.
 * Audio is set up on demand on the current camera, with the clip loaded from Resources by name.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using EldeBex;
using MITEVEX.Common;
using MITEVEX.App.UIAdapter;

public class GuideSceneController : SWBaseSceneController
{
    private static GuideSceneController instance;

    public Camera guideCam;
	public Button mActionBtn;
    public RuntimeAnimatorController guideAnimatorController;

    public AudioSource mAudioSource;
    private PMController pmController;

    /// <summary>
    /// Set once StartSplash has run; it selects the animator and position on later model builds.
    /// </summary>
    private bool hasPMAnimationPlayed = false;

    /// <summary>
    /// Default and after-play positions; the after-play one has smaller y (0.22 versus 0.37) and z
    /// (9.5 versus 15).
    /// </summary>
    private Vector3 personDefaultPosition = new Vector3(0f, 0.37f, 15f);
    private Vector3 personHasPlayedPosition = new Vector3(0f, 0.22f, 9.5f);
    private Quaternion personDefaultRotation = Quaternion.Euler(new Vector3(0.6f, 180f, 0f));

    public static GuideSceneController GetInstance()
    {
        if (instance == null)
        {
            instance = SWBaseMononBehaviour.InitInstance<GuideSceneController>(null, null);
        }
        return instance;
    }

    void OnDestroy()
    {
        instance = null;
    }

    // Use this for initialization
    void Awake()
    {
        // The action button stays hidden until StartSplash shows it.
        if (mActionBtn != null)
        {
			mActionBtn.gameObject.SetActive(false);
        }
    }

    public void StartSplash()
    {
        SWLogUtil.Info("start pm splash");

        // On the first run the model is built while hasPMAnimationPlayed is still false, so it
        // gets the guide animator and default position.
        initPMController();
        ShowActionBtn(true);

        FPSHelper.closeFPSControl();

        hasPMAnimationPlayed = true;
    }

    /// <summary>
    /// With no source or no clip this only prepares the clip and does not play it; a later call
    /// plays it.
    /// </summary>
    private void playSplashSound(string soundName)
    {
        if (mAudioSource == null || mAudioSource.clip == null)
        {
            prepareAudioSound(soundName);
        }
        else
        {
            mAudioSource.Play();
        }
    }
    private void prepareAudioSound(string soundName)
    {
        // The source comes from the current camera, adding an AudioListener and AudioSource if
        // missing; with no camera mAudioSource stays null and nothing is loaded.
        if (null == mAudioSource)
        {
            SWLogUtil.Info("start prepare audio: " + soundName);
            Camera cam = WXCCameraManager.getCurrentCamera();
            if (cam != null)
            {
                AudioListener al = cam.GetComponent<AudioListener>();
                if (al == null)
                {
                    al = cam.gameObject.AddComponent<AudioListener>();
                }
                mAudioSource = cam.GetComponent<AudioSource>();

                if (mAudioSource == null)
                {
                    mAudioSource = cam.gameObject.AddComponent<AudioSource>();
                }

                mAudioSource.volume = 1;
                mAudioSource.playOnAwake = false;
            }
        }

        if (mAudioSource != null)
        {
            SWLogUtil.Info("add clip");
            // Loads the clip from Audios/ plus the name in Resources; a missing asset leaves the
            // clip null and logs an error.
            mAudioSource.clip = Resources.Load<AudioClip>("Audios/" + soundName);
            if (mAudioSource.clip == null)
            {
                SWLogUtil.Error("load sound clip:" + soundName + " failed");

            }
        }
    }

    /// <summary>
    /// 初始化PM3D模型
    /// </summary>
    private void initPMController()
    {
        // Builds the model only while pmController is null, so repeated calls reuse it until
        // StopSplash nulls it.
        if (null == pmController)
        {
            string prefabName = SWUtility.ModelNameToPrefabName("girl0");
            GameObject bodyGameObject = null;

            // The prefab name comes from a fixed model name; containing girl picks the girl body,
            // otherwise the boy body.
            if (prefabName.IndexOf("girl") > -1)
            {
                bodyGameObject = AvatarClothesInit.getGirlBody();
            }
            else
            {
                bodyGameObject = AvatarClothesInit.getBoyBody();
            }

            if (bodyGameObject != null)
            {
                GameObject modelObject = Instantiate(bodyGameObject);
                modelObject.SetActive(true);
                // The model is parented to this controller's parent, not to this object, then
                // moved to the GuideScene layer.
                modelObject.transform.SetParent(this.transform.parent);
                pmController = modelObject.AddComponent<PMController>();

                if (!hasPMAnimationPlayed)
                {
                    pmController.SetAnimatorController(guideAnimatorController);
                }
                else
                {
                    pmController.SetAnimatorController(SWUtility.GetTalkAnimationController());
                }

                SWUtility.ChangeLayer(modelObject, LayerMask.NameToLayer("GuideScene"), true);
                InitPMPosition();
                SetPMActive(true);

                var talkMember = modelObject.GetComponent<TalkMember>();
                // Turns on root application on the member's animation controller, read from the
                // TalkMember on the new model.
                talkMember.AnimCtroller.SetApplyRoot(true);
            }
        }
    }

    public void OnClickSkip()
    {
        // Skip stops the splash, sends the native instruction with value 0, switches to the main
        // scene, pops other scenes and then reports the click.
        StopSplash();
		EldeBex.RPCMessageInt rpcModelToNative = new EldeBex.RPCMessageInt();
		rpcModelToNative.paraInt = 0;
		SWNativeCaller.SendMsg(EldeBex.EmRpcCmd.Cmd_U2N_Instruction_2_Scan_Face, rpcModelToNative );

        WXCCameraManager.ChangeCamera(SWAppSceneType.MainScene, true);
        WXCCameraManager.PopOtherSceneToFirstLevel();

        SWDataAdapterUtil.AddClientClickReport(EldeBex.Em_RPC_WapID.SPECIAL_PAGE, EldeBex.Em_RPC_ActionID.ARIntropageCreateClick, 1);
    }

    public void onClickBack()
    {
        StopSplash();

        // Back returns to the friend profile scene when that was the previous scene; otherwise it
        // closes Unity.
        if (WXCCameraManager.GetPreSceneType() == SWAppSceneType.FriendProfile)
        {
            WXCCameraManager.PopScene();
        }
        else
        {
            SWDataAdapterUtil.CloseUnity(null);
        }
    }

    /// <summary>
    /// 播放完成 重置数据
    /// </summary>
    private void StopSplash()
    {
        // Cancels every pending Invoke on this component.
        this.CancelInvoke();

        FPSHelper.openFPSControl();

        if (mAudioSource != null && mAudioSource.isPlaying)
        {
            mAudioSource.Stop();
        }
        SWAudioManager.StopPlayAudio();
        if (pmController != null && pmController.gameObject != null)
        {
            UnityEngine.Object.DestroyObject(pmController.gameObject);
        }
        // Nulling the reference lets the next initPMController call build a new model.
        pmController = null;
    }

    private void InitPMPosition()
    {
        if (pmController == null)
            return;
        if (!hasPMAnimationPlayed)
        {
            pmController.transform.localPosition = personDefaultPosition;
        }
        else
        {
            pmController.transform.localPosition = personHasPlayedPosition;
        }
        pmController.transform.localRotation = personDefaultRotation;
    }

    private void SetPMActive(bool active)
    {
        if (pmController != null)
        {
            pmController.gameObject.SetActive(active);
        }
    }
	
    private void ShowActionBtn(bool show)
    {
		if(mActionBtn != null)
		{
			mActionBtn.gameObject.SetActive(show);
		}
    }

    public override void OnSceneResumed()
    {
        base.OnSceneResumed();
    }

    public override void WillExitScene()
    {
        base.WillExitScene();

        // Exiting only hides the model; StopSplash is what destroys it.
        SetPMActive(false);
    }
    
    public override void OnAndroidBackClick()
    {
        // After going back, Unity is also closed if the current scene is then the main scene.
        onClickBack();
        if (WXCCameraManager.currentType == SWAppSceneType.MainScene)
        {
            SWDataAdapterUtil.CloseUnity(null);
        }
    }
}
