/*
 * Drives an avatar's face and upper body from per-frame float vectors that SWFacePlus supplies for
 * one member. InitFacePlus finds four skinned meshes and the head and spine bones under the member
 * object by fixed child paths, then builds a dictionary from channel names to blend-shape and
 * joint targets. Each LateUpdate waits until SWFacePlus reports the member's real-time stream is
 * ready. It then chooses a recording state for the local member or a playing state for others.
 * From then on UpdateChannels copies the frame's vector into the targets. Nothing moves until
 * InitFacePlus has run to its end, because memberUuid stays 0 until then.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Per-avatar component, fed by SWFacePlus, that holds the mesh and bone references, the channel
/// map and a small state machine tied to one member uuid.
/// </summary>
public class SWFacePlusController : SWBaseMononBehaviour
{
    public Transform headTrans;
    public Transform bodyTrans;
    public SkinnedMeshRenderer faceMesh;
    public SkinnedMeshRenderer teethMesh;
    public SkinnedMeshRenderer tongueMesh;
    public SkinnedMeshRenderer eyesMesh;
    /// <summary>
    /// Maps each tracking channel name to the object whose Amount is written per frame. Several
    /// keys point at the same kind of deformation on different meshes, such as jaw open on face,
    /// teeth and tongue.
    /// </summary>
    private Dictionary<string, SWAnimationTarget> channelMapping;

    // 是否是本人的成员能力
    private int memberUuid = 0;
    /// <summary>
    /// When true, readiness moves the state to recording rather than playing. Each real-time frame
    /// is then also reported to TalkMemberManager.
    /// </summary>
    private bool isSelfMember = false;
    /// <summary>
    /// E_Default means "not streaming yet". LateUpdate polls readiness only in this state and
    /// UpdateChannels runs only outside it.
    /// </summary>
    private ESWFacePlusState facePlusState = ESWFacePlusState.E_Default;

    /// <summary>
    /// Binds the controller to a member. A uuid of 0 or below, a null object or any missing mesh or
    /// bone logs an error and returns. The uuid and isSelf flag are stored only after every lookup
    /// succeeds, so a failed call leaves LateUpdate inert. Mesh fields already found stay assigned.
    /// </summary>
    public void InitFacePlus(GameObject memberObj, int uuid, bool isSelf = false)
    {
        if (uuid <= 0)
        {
            SWLogUtil.Error("SWFacePlusController EnableFacePlus illegal...");
            return;
        }
        if (memberObj == null)
        {
            SWLogUtil.Error("SWFacePlusController memberObj null:uuid=" + uuid);
            return;
        }
        // The four mesh lookups rely on these exact child paths under "All_Meshes". The result of
        // FindChild is used without a null check, unlike the bone lookups below.
        Transform trans = memberObj.transform.FindChild("All_Meshes/Head_Meshes");
        faceMesh = trans.GetComponent<SkinnedMeshRenderer>();
        if (faceMesh == null)
        {
            SWLogUtil.Error("SWFacePlusController faceMesh null:uuid=" + uuid + ",isSelf=" + isSelf);
            return;
        }
        //teeth
        Transform tempTrans = memberObj.transform.FindChild("All_Meshes/Teeth_Meshes");
        teethMesh = tempTrans.GetComponent<SkinnedMeshRenderer>();
        if (teethMesh == null)
        {
            SWLogUtil.Error("SWFacePlusController teethMesh null:uuid=" + uuid + ",isSelf=" + isSelf);
            return;
        }
        //tongue
        tempTrans = memberObj.transform.FindChild("All_Meshes/Tongue_Meshes");
        tongueMesh = tempTrans.GetComponent<SkinnedMeshRenderer>();
        if (tongueMesh == null)
        {
            SWLogUtil.Error("SWFacePlusController tongueMesh null:uuid=" + uuid + ",isSelf=" + isSelf);
            return;
        }
        //eyes
        tempTrans = memberObj.transform.FindChild("All_Meshes/Eyes_Meshes");
        eyesMesh = tempTrans.GetComponent<SkinnedMeshRenderer>();
        if (eyesMesh == null)
        {
            SWLogUtil.Error("SWFacePlusController eyesMesh null:uuid=" + uuid + ",isSelf=" + isSelf);
            return;
        }

        // Head and spine bones are found by a full path down the Bip001 hierarchy, so a rig with
        // different bone names fails here and logs the uuid.
        headTrans = memberObj.transform.FindChild("Bip001/Bip001_Pelvis/Bip001_Spine/Bip001_Spine1/Bip001_Spine2/Bip001_Neck/Bip001_Head");
        if (headTrans == null)
        {
            SWLogUtil.Error("SWFacePlusController headTrans null:uuid=" + uuid + ",isSelf=" + isSelf);
            return;
        }

        bodyTrans = memberObj.transform.FindChild("Bip001/Bip001_Pelvis/Bip001_Spine/Bip001_Spine1");
        if (bodyTrans == null)
        {
            SWLogUtil.Error("SWFacePlusController bodyTrans null:uuid=" + uuid + ",isSelf=" + isSelf);
            return;
        }
        // These assignments come last on purpose: memberUuid > 0 is the signal LateUpdate uses to
        // start, so it must not be set before all references are valid.
        isSelfMember = isSelf;
        memberUuid = uuid;
        SWLogUtil.Info("SWFacePlusController EnableFacePlus uuid=" + uuid + ",isSelf=" + isSelf + ", memberUuid=" + memberUuid);
        // The map is built only once. A later InitFacePlus with another member object keeps the
        // targets built from the first object's meshes and bones.
        if (channelMapping == null)
        {
            channelMapping = CreateChannelMap();    
        }
    }

    /// <summary>
    /// Only resets the state. If SWFacePlus still reports the stream ready, the next LateUpdate
    /// moves straight back into a real-time state.
    /// </summary>
    public void StopRealTimePlaying()
    {
        SWLogUtil.Info("SWFacePlusController StopRealTimePlaying, uuid=" + memberUuid);
        facePlusState = ESWFacePlusState.E_Default;
    }

    /// <summary>
    /// Runs each frame after Update. It gates on initialization, then either polls readiness or
    /// applies channels.
    /// </summary>
    void LateUpdate()
    {
        if (memberUuid <= 0)
        {
            return;
        }
        if (channelMapping == null)
        {
            return;
        }
        // While waiting, nothing is applied, so the avatar keeps whatever pose it had.
        if (facePlusState == ESWFacePlusState.E_Default)
        {
            if (SWFacePlus.GetRealtimeIsReady(memberUuid))
            {
                if (isSelfMember)
                {
                    facePlusState = ESWFacePlusState.E_RealtimeRecording;
                }
                else
                {
                    facePlusState = ESWFacePlusState.E_RealtimePlaying;
                }
            }
            // The frame on which readiness is first seen only changes state. Channels start being
            // applied on the next frame.
            return;
        }
        UpdateChannels();
    }

    /// <summary>
    /// Reads one vector of SWFacePlus.ChannelCount floats and writes it into the mapped targets.
    /// Live states read the live vector and always continue. Real-time states drop back to
    /// E_Default and return on a failed read. Mouth-open and tongue-out values fan out to several
    /// meshes, and the left eye's rotation is split into directional blend shapes.
    /// </summary>
    private void UpdateChannels()
    {
        // Allocated fresh each frame and filled by index. Index i here matches
        // SWFacePlus.GetChannelName(i) in the loop below.
        float[] amounts = new float[SWFacePlus.ChannelCount];
        bool got = false;
        if (facePlusState == ESWFacePlusState.E_LiveRecording || facePlusState == ESWFacePlusState.E_LivePlaying)
        {
            got = SWFacePlus.GetLiveCurrentVector(memberUuid, amounts);
            // The live path reports "no face" as the inverse of the read result and applies the
            // vector even when the read fails.
            RecordController.GetInstance().UpdateFaceDetectResult(memberUuid, !got);
        }
        else
        {
            got = SWFacePlus.GetRealtimeCurrentVector(memberUuid, amounts);
            // A failed real-time read drops back to E_Default, so the next frame polls readiness
            // again. This frame applies nothing, so the avatar keeps its last pose.
            if (!got)
            {
                facePlusState = ESWFacePlusState.E_Default;
            }
            // For the local member, the report is sent even on a failed read, before the early
            // return below. It passes true when no face is currently detected.
            if (isSelfMember)
            {
                TalkMemberManager.GetInstance().CheckRealTimeFaceDetectResult(!SWFacePlus.GetLocalHasDetectFace());
            }
            if (!got)
            {
                return;
            }
        }

        if (facePlusState == ESWFacePlusState.E_LiveRecording || facePlusState == ESWFacePlusState.E_RealtimeRecording)
        {
        }
        else
        {
            // Outside the two recording states, index 35 of the vector is forced to 0 before it is
            // applied.
            amounts[35] = 0;
        }

        for (int i = 0; i < amounts.Length; i++)
        {
            string name = SWFacePlus.GetChannelName(i);
            // Only names present in the map are applied. The left eye rotation channels are
            // checked after this gate, so they drive the eye targets whether or not their own
            // names are map keys.
            if (channelMapping.ContainsKey(name))
            {
                float channelValue = amounts[i];
                // Any mapped name containing "MouthOpen" sets face, teeth and tongue jaw targets
                // to the same value. All three keys must exist in the map, or the indexer throws
                // KeyNotFoundException.
                if (name.Contains("MouthOpen"))
                {
                    channelMapping["Mix::MouthOpen"].Amount = channelValue;
                    channelMapping["Mix::JawOpen"].Amount = channelValue;
                    channelMapping["Mix::TongueJawOpen"].Amount = channelValue;
                }
                else if (name.Contains("TongueOut"))
                {
                    // Negative values are clamped to 0 on all three tongue targets: -0.2 gives 0,
                    // while 0.6 gives 0.6.
                    channelMapping["Mix::TongueOut"].Amount = (channelValue > 0) ? channelValue : 0;
                    channelMapping["Mix::TongueOut_teeth"].Amount = (channelValue > 0) ? channelValue : 0;
                    channelMapping["Mix::TongueOut_Head"].Amount = (channelValue > 0) ? channelValue : 0;
                }
                else
                {
                    // Every other mapped channel, including the head and body joint channels, is
                    // written straight through unchanged.
                    channelMapping[name].Amount = channelValue;
                }
            }
            //眼睛上下左右
            if (name.Contains("Left_Eye_Joint::Rotation_X"))
            {
                // One side of each pair is driven and the opposite pair is set to 0. Going from
                // -0.4 to 0.3 sets EyeOut_R and EyeIn_L to 0.3 and EyeOut_L and EyeIn_R to 0.
                if (amounts[i] < 0)
                {
                    channelMapping["Mix::EyeOut_L"].Amount = -amounts[i];
                    channelMapping["Mix::EyeIn_R"].Amount = -amounts[i];
                    channelMapping["Mix::EyeOut_R"].Amount = 0;
                    channelMapping["Mix::EyeIn_L"].Amount = 0;
                }
                else
                {
                    channelMapping["Mix::EyeOut_R"].Amount = amounts[i];
                    channelMapping["Mix::EyeIn_L"].Amount = amounts[i];
                    channelMapping["Mix::EyeOut_L"].Amount = 0;
                    channelMapping["Mix::EyeIn_R"].Amount = 0;
                }
            }
            else if (name.Contains("Left_Eye_Joint::Rotation_Y"))
            {
                // The vertical axis follows the same sign split. A negative value drives both
                // EyeDown targets, a positive value drives both EyeUp targets, and the opposite
                // pair is set to 0.
                if (amounts[i] < 0)
                {
                    channelMapping["Mix::EyeDown_L"].Amount = -amounts[i];
                    channelMapping["Mix::EyeDown_R"].Amount = -amounts[i];
                    channelMapping["Mix::EyeUp_L"].Amount = 0;
                    channelMapping["Mix::EyeUp_R"].Amount = 0;
                }
                else
                {
                    channelMapping["Mix::EyeUp_L"].Amount = amounts[i];
                    channelMapping["Mix::EyeUp_R"].Amount = amounts[i];
                    channelMapping["Mix::EyeDown_L"].Amount = 0;
                    channelMapping["Mix::EyeDown_R"].Amount = 0;
                }
            }
        }
    }

    /// <summary>
    /// Scans the blend-shape names of the face, teeth, tongue and eye meshes and adds a target for
    /// each one whose name contains a known pattern, then adds joint targets for head and body.
    /// Dictionary.Add throws on a repeated key, so each pattern must match at most one blend shape
    /// across the meshes that share its key.
    /// </summary>
    private Dictionary<string, SWAnimationTarget> CreateChannelMap()
    {
        Dictionary<string, SWAnimationTarget> channelMapping = new Dictionary<string, SWAnimationTarget>();
        // Each blend shape matches at most one branch, the first whose pattern it contains, and
        // shapes matching none are ignored.
        for (int i = 0; i < faceMesh.sharedMesh.blendShapeCount; i++)
        {
            string blendName = faceMesh.sharedMesh.GetBlendShapeName(i);
            if (blendName.Contains("JawOpen"))
            {
                // The key and the blend-shape name differ: the channel "Mix::MouthOpen" drives the
                // face shape whose name contains "JawOpen". Later branches map the same way, for
                // example "BrowsD_L" to "Mix::OuterBrowsDown_Left".
                channelMapping.Add("Mix::MouthOpen", new SWBlendShapeTarget(blendName, i, faceMesh));
            }
            else if (blendName.Contains("MouthUp"))
            {
                channelMapping.Add("Mix::MouthUp", new SWBlendShapeTarget(blendName, i, faceMesh));
            }
            else if (blendName.Contains("MouthDown"))
            {
                channelMapping.Add("Mix::MouthDown", new SWBlendShapeTarget(blendName, i, faceMesh));
            }
            else if (blendName.Contains("MouthSmile_L"))
            {
                channelMapping.Add("Mix::Smile_Left", new SWBlendShapeTarget(blendName, i, faceMesh));
            }
            else if (blendName.Contains("MouthSmile_R"))
            {
                channelMapping.Add("Mix::Smile_Right", new SWBlendShapeTarget(blendName, i, faceMesh));
            }
            else if (blendName.Contains("BrowsD_L"))
            {
                channelMapping.Add("Mix::OuterBrowsDown_Left", new SWBlendShapeTarget(blendName, i, faceMesh));
            }
            else if (blendName.Contains("BrowsD_R"))
            {
                channelMapping.Add("Mix::OuterBrowsDown_Right", new SWBlendShapeTarget(blendName, i, faceMesh));
            }
            else if (blendName.Contains("LipsUpperUp_L"))
            {
                channelMapping.Add("Mix::UpperLipUp_Left", new SWBlendShapeTarget(blendName, i, faceMesh));
            }
            else if (blendName.Contains("LipsUpperUp_R"))
            {
                channelMapping.Add("Mix::UpperLipUp_Right", new SWBlendShapeTarget(blendName, i, faceMesh));
            }
            else if (blendName.Contains("LipsPucker_L"))
            {
                channelMapping.Add("Mix::MouthNarrow_Left", new SWBlendShapeTarget(blendName, i, faceMesh));
            }
            else if (blendName.Contains("LipsPucker_R"))
            {
                channelMapping.Add("Mix::MouthNarrow_Right", new SWBlendShapeTarget(blendName, i, faceMesh));
            }
            else if (blendName.Contains("MouthFrown_L"))
            {
                channelMapping.Add("Mix::Frown_Left", new SWBlendShapeTarget(blendName, i, faceMesh));
            }
            else if (blendName.Contains("MouthFrown_R"))
            {
                channelMapping.Add("Mix::Frown_Right", new SWBlendShapeTarget(blendName, i, faceMesh));
            }
            else if (blendName.Contains("BrowsU_L"))
            {
                channelMapping.Add("Mix::OuterBrowsUp_Left", new SWBlendShapeTarget(blendName, i, faceMesh));
            }
            else if (blendName.Contains("BrowsU_R"))
            {
                channelMapping.Add("Mix::OuterBrowsUp_Right", new SWBlendShapeTarget(blendName, i, faceMesh));
            }
            else if (blendName.Contains("BrowsU_C_L"))
            {
                channelMapping.Add("Mix::InnerBrowsUp_Left", new SWBlendShapeTarget(blendName, i, faceMesh));
            }
            else if (blendName.Contains("BrowsU_C_R"))
            {
                channelMapping.Add("Mix::InnerBrowsUp_Right", new SWBlendShapeTarget(blendName, i, faceMesh));
            }
            else if (blendName.Contains("LipsLowerClose"))
            {
                channelMapping.Add("Mix::LowerLipIn", new SWBlendShapeTarget(blendName, i, faceMesh));
            }
            else if (blendName.Contains("LipsLowerOpen"))
            {
                channelMapping.Add("Mix::LowerLipOut", new SWBlendShapeTarget(blendName, i, faceMesh));
            }
            else if (blendName.Contains("MouthLeft"))
            {
                channelMapping.Add("Mix::Midmouth_Left", new SWBlendShapeTarget(blendName, i, faceMesh));
            }
            else if (blendName.Contains("MouthRight"))
            {
                channelMapping.Add("Mix::Midmouth_Right", new SWBlendShapeTarget(blendName, i, faceMesh));
            }
            else if (blendName.Contains("LipsUpperClose"))
            {
                channelMapping.Add("Mix::UpperLipIn", new SWBlendShapeTarget(blendName, i, faceMesh));
            }
            else if (blendName.Contains("LipsUpperOpen"))
            {
                channelMapping.Add("Mix::UpperLipOut", new SWBlendShapeTarget(blendName, i, faceMesh));
            }
            else if (blendName.Contains("JawLeft"))
            {
                channelMapping.Add("Mix::Jaw_Left", new SWBlendShapeTarget(blendName, i, faceMesh));
            }
            else if (blendName.Contains("JawRight"))
            {
                channelMapping.Add("Mix::Jaw_Right", new SWBlendShapeTarget(blendName, i, faceMesh));
            }
            else if (blendName.Contains("EyeOpen_L"))
            {
                channelMapping.Add("Mix::LeftEyeOpen", new SWBlendShapeTarget(blendName, i, faceMesh));
            }
            else if (blendName.Contains("EyeOpen_R"))
            {
                channelMapping.Add("Mix::RightEyeOpen", new SWBlendShapeTarget(blendName, i, faceMesh));
            }
            else if (blendName.Contains("EyeBlink_L"))
            {
                channelMapping.Add("Mix::LeftEyeSquint", new SWBlendShapeTarget(blendName, i, faceMesh));
            }
            else if (blendName.Contains("EyeBlink_R"))
            {
                channelMapping.Add("Mix::RightEyeSquint", new SWBlendShapeTarget(blendName, i, faceMesh));
            }
            else if (blendName.Contains("MouthDimple_L"))
            {
                channelMapping.Add("Mix::MouthWide_Left", new SWBlendShapeTarget(blendName, i, faceMesh));
            }
            else if (blendName.Contains("MouthDimple_R"))
            {
                channelMapping.Add("Mix::MouthWide_Right", new SWBlendShapeTarget(blendName, i, faceMesh));
            }
            else if (blendName.Contains("tu_shetou"))
            {
                // The face mesh supplies the head part of tongue-out. The teeth and tongue loops
                // below add the other two keys that UpdateChannels writes together.
                channelMapping.Add("Mix::TongueOut_Head", new SWBlendShapeTarget(blendName, i, faceMesh));
            }

        }
        //teeth
        for (int i = 0; i < teethMesh.sharedMesh.blendShapeCount; i++)
        {
            // From the teeth mesh, "JawOpen" is stored under its own key "Mix::JawOpen" rather
            // than "Mix::MouthOpen", so both can exist in one map.
            string blendName = teethMesh.sharedMesh.GetBlendShapeName(i);
            if (blendName.Contains("JawOpen"))
            {
                channelMapping.Add("Mix::JawOpen", new SWBlendShapeTarget(blendName, i, teethMesh));
            }
            else if (blendName.Contains("tu_shetou"))
            {
                channelMapping.Add("Mix::TongueOut_teeth", new SWBlendShapeTarget(blendName, i, teethMesh));
            }
        }

        //tongue
        for (int i = 0; i < tongueMesh.sharedMesh.blendShapeCount; i++)
        {
            // The tongue mesh uses a third key for its jaw shape, "Mix::TongueJawOpen", for the
            // same reason.
            string blendName = tongueMesh.sharedMesh.GetBlendShapeName(i);
            if (blendName.Contains("JawOpen"))
            {
                channelMapping.Add("Mix::TongueJawOpen", new SWBlendShapeTarget(blendName, i, tongueMesh));
            }
            else if (blendName.Contains("tu_shetou"))
            {
                channelMapping.Add("Mix::TongueOut", new SWBlendShapeTarget(blendName, i, tongueMesh));
            }
        }
        //eyes
        for (int i = 0; i < eyesMesh.sharedMesh.blendShapeCount; i++)
        {
            // These eight keys are the ones the eye-rotation code in UpdateChannels writes by
            // name, so each must be found here for that code to run.
            string blendName = eyesMesh.sharedMesh.GetBlendShapeName(i);
            if (blendName.Contains("EyeIn_L"))
            {
                channelMapping.Add("Mix::EyeIn_L", new SWBlendShapeTarget(blendName, i, eyesMesh));
            }
            else if (blendName.Contains("EyeOut_L"))
            {
                channelMapping.Add("Mix::EyeOut_L", new SWBlendShapeTarget(blendName, i, eyesMesh));
            }
            else if (blendName.Contains("EyeIn_R"))
            {
                channelMapping.Add("Mix::EyeIn_R", new SWBlendShapeTarget(blendName, i, eyesMesh));
            }
            else if (blendName.Contains("EyeOut_R"))
            {
                channelMapping.Add("Mix::EyeOut_R", new SWBlendShapeTarget(blendName, i, eyesMesh));
            }
            else if (blendName.Contains("EyeUp_L"))
            {
                channelMapping.Add("Mix::EyeUp_L", new SWBlendShapeTarget(blendName, i, eyesMesh));
            }
            else if (blendName.Contains("EyeDown_L"))
            {
                channelMapping.Add("Mix::EyeDown_L", new SWBlendShapeTarget(blendName, i, eyesMesh));
            }
            else if (blendName.Contains("EyeUp_R"))
            {
                channelMapping.Add("Mix::EyeUp_R", new SWBlendShapeTarget(blendName, i, eyesMesh));
            }
            else if (blendName.Contains("EyeDown_R"))
            {
                channelMapping.Add("Mix::EyeDown_R", new SWBlendShapeTarget(blendName, i, eyesMesh));
            }
        }

        // When called from InitFacePlus the bones are already non-null, since that method returns
        // early otherwise.
        if (headTrans != null)
        {
            // The head channel's axis and the driven local rotation component differ: X drives Z,
            // Y drives X and Z drives Y. The body entries below keep each axis on its own
            // component.
            channelMapping.Add("Head_Joint::Rotation_X", new SWJointTarget("Head_Joint::Rotation_X", SWTransformComponent.LocalRotationZ, headTrans, 1.0F));
            channelMapping.Add("Head_Joint::Rotation_Y", new SWJointTarget("Head_Joint::Rotation_Y", SWTransformComponent.LocalRotationX, headTrans, -1.0F));
            channelMapping.Add("Head_Joint::Rotation_Z", new SWJointTarget("Head_Joint::Rotation_Z", SWTransformComponent.LocalRotationY, headTrans, -1.0F));
            channelMapping.Add("Head Joint W", new SWJointTarget("Head Joint W", SWTransformComponent.LocalRotationW, headTrans));
        }

        if (bodyTrans != null)
        {
            // The W entries use space-separated names, so they are applied only if SWFacePlus
            // reports a channel with exactly that name.
            channelMapping.Add("Body_Joint::Rotation_X", new SWJointTarget("Body_Joint::Rotation_X", SWTransformComponent.LocalRotationX, bodyTrans));
            channelMapping.Add("Body_Joint::Rotation_Y", new SWJointTarget("Body_Joint::Rotation_Y", SWTransformComponent.LocalRotationY, bodyTrans, -1.0F));
            channelMapping.Add("Body_Joint::Rotation_Z", new SWJointTarget("Body_Joint::Rotation_Z", SWTransformComponent.LocalRotationZ, bodyTrans, -1.0F));
            channelMapping.Add("Body Joint W", new SWJointTarget("Body Joint W", SWTransformComponent.LocalRotationW, bodyTrans));
        }

        // The map is returned without checks. A key that UpdateChannels uses by name but that is
        // missing here fails only when that channel is first written.
        return channelMapping;
    }
}
