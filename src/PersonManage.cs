/*
 * Applies face-shape weights from a JSON string to the skinned meshes of an avatar's head, eyes,
 * tongue, teeth and hair. A lazily created singleton component builds fixed tables in Awake. Each
 * table maps a JSON key to a pair of blendshape names: one is driven by positive values and one by
 * negative values. Each public entry point first zeroes the shapes it may touch, then parses the
 * JSON. It writes weights from the "faceshape_blendshapes" object through these tables, and from
 * the "faceshape_blendshapes_extra" object through names looked up in SWFaceAvatarConfigMgr. Every
 * weight write goes through setBlendShapeValue, which finds the shape index on the shared mesh and
 * logs, rather than throws, when a name is absent.
 */
using System;
using UnityEngine;
using AssemblyCSharp;
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// The name tables are only filled in Awake, so an instance must have woken before any of its
/// methods run. GetInstance ensures this for the instance it creates.
/// </summary>
public class PersonManage : SWBaseMononBehaviour
{
	/// <summary>
	/// Shared instance returned by GetInstance; stays null until the first call creates it.
	/// </summary>
	private static PersonManage instance = null;

	//facaIDict mapping
	private IDictionary<string, MapBlendshapeNamePair> mFaceShapeBlendshapeNameDic;
	/// <summary>
	/// The eye, hair, tongue and teeth tables hold smaller sets of the same kind of pairs and are
	/// applied to their own meshes from the same JSON object. One key such as head_scale_vert_decr
	/// can therefore move the head, eye and hair meshes together.
	/// </summary>
	private IDictionary<string, MapBlendshapeNamePair> mEyeShapeBlendshapeNameDic;
	private IDictionary<string, MapBlendshapeNamePair> mHairShapeBlendshapeNameDic;
	private IDictionary<string, MapBlendshapeNamePair> mTongueBlendshapeNameDic;
	private IDictionary<string, MapBlendshapeNamePair> mTeethBlendshapeNameDic;

	/// <summary>
	/// Creates the singleton on the first call by adding this component to a new GameObject.
	/// AddComponent on an active object runs Awake at once, so the tables are built before the
	/// instance is returned. DontDestroyOnLoad keeps the object and its tables across scene loads.
	/// </summary>
	public static PersonManage GetInstance ()
	{
		if(instance == null)
		{
			var o = new GameObject ();
			o.name = "PersonManage";
			instance = o.AddComponent<PersonManage> ();
			DontDestroyOnLoad (o);
		}
		return instance;
	}

	/// <summary>
	/// Every reset, set and lookup method iterates these tables, so they must exist before any
	/// public method is called.
	/// </summary>
	void Awake ()
	{
		initFaceShapeBlendShapeNameDic();
	}

	/// <summary>
	/// Full update: resets both regular and extra shapes, then applies both JSON sections.
	/// </summary>
	public void setPersonFacialContour(GameObject gameobject, string modelId, string jsonStr)
	{
		setPersonFacialContourInternal (gameobject, modelId, jsonStr, false);
	}

	/// <summary>
	/// Extra-only update. The regular tables are neither reset nor applied, so their current
	/// weights survive. All config-recognised extra shapes are zeroed and rewritten from
	/// faceshape_blendshapes_extra.
	/// </summary>
	public void setPersonFacialContourExtraNode(GameObject gameobject, string modelId, string jsonStr)
	{
		setPersonFacialContourInternal (gameobject, modelId, jsonStr, true);
	}

	/// <summary>
	/// Shared body of both public setters; onlyExtraNode skips the regular reset and apply steps. A
	/// null gameobject, or a null or empty jsonStr, returns before any weight changes.
	/// </summary>
	private void setPersonFacialContourInternal(GameObject gameobject, string modelId, string jsonStr, bool onlyExtraNode)
	{
		SWLogUtil.Debug("setPersonFacialContour:" + this.gameObject.name + " " + modelId + " " + jsonStr);
		if (null == gameobject) {
			SWLogUtil.Debug("setPersonFacialContour gameobject null");
			return;
		}

		if (jsonStr == null || jsonStr.Length == 0) {
			return;
		}

		// Each lookup may yield null, and later steps test each mesh for null, so a missing part
		// is skipped without stopping the others. Hair is found only as a direct child named hair.
		Transform headMeshTrans = SWAvatarNodeUtil.findAvatarHeadTrans(gameobject);
		Transform eyeMeshTrans = SWAvatarNodeUtil.findAvatarEyeTrans(gameobject);
		Transform tongueMeshTrans = SWAvatarNodeUtil.findAvatarTongueTrans (gameobject);
		Transform teethMeshTrans = SWAvatarNodeUtil.findAvatarTeethTrans (gameobject);
		Transform hairMeshTrans = gameobject.transform.Find("hair");

		// some model has no eye and tongue bs(fat boy), igore them until specified
		if (modelId.CompareTo("girl0") == 0 || 
			modelId.CompareTo("boy0") == 0)
		{
		} else {
			// Any model id other than girl0 or boy0 leaves every weight untouched, even though the
			// mesh lookups above have already run.
			return;
		}

		// Resets happen before parsing. A string that fails to parse, or that lacks both sections,
		// therefore still leaves every reset shape at zero instead of keeping the old weights.
		if (!onlyExtraNode) {
			resetFaceShapeBlendShape(headMeshTrans, eyeMeshTrans, tongueMeshTrans, teethMeshTrans);
			resetHairShapeBlendShape (hairMeshTrans);
		}
		resetFaceShapeBlendShapeExtra (headMeshTrans, eyeMeshTrans, tongueMeshTrans, teethMeshTrans);
		
		JSONNode faceShapeJsonNode  = null;
        JSONNode faceShapeBlendshapeJsonNode = null;
        JSONNode faceShapeBlendshapeExtraJsonNode = null;
		
		// A parse failure is swallowed and leaves the nodes null, which the checks below treat as
		// absent sections.
		try {
			faceShapeJsonNode = JSON.Parse(jsonStr);
			faceShapeBlendshapeJsonNode = faceShapeJsonNode["faceshape_blendshapes"];
			faceShapeBlendshapeExtraJsonNode = faceShapeJsonNode["faceshape_blendshapes_extra"];
		} catch {
			//do thing
		}

		// Regular section first, then extra. Where a config-recognised extra name equals a regular
		// shape name on the same mesh, the extra write comes last and its value remains.
		if (faceShapeBlendshapeJsonNode != null && !onlyExtraNode) {
			setFaceShapeBlendShape (headMeshTrans, eyeMeshTrans, tongueMeshTrans, teethMeshTrans, faceShapeBlendshapeJsonNode);
			setHairShapeBlendShape (hairMeshTrans, faceShapeBlendshapeJsonNode);
		}

		if (faceShapeBlendshapeExtraJsonNode != null) {
			setFaceShapeBlendShapeExtra (headMeshTrans, eyeMeshTrans, tongueMeshTrans, teethMeshTrans, faceShapeBlendshapeExtraJsonNode);
		}
	}

    /// <summary>
    /// Updates a standalone hair object: its own transform is the hair mesh, no model id check
    /// applies, and only faceshape_blendshapes is read, through the hair table.
    /// </summary>
    public void setHairFacialContourOnly(GameObject hairGameobject, string jsonStr) {
		SWLogUtil.Debug("setHairFacialContourOnly:" + (hairGameobject != null ? hairGameobject.name : "null") + " " + jsonStr);
		if (null == hairGameobject) {
			SWLogUtil.Debug("setHairFacialContourOnly gameobject null");
			return;
		}

		if (jsonStr == null || jsonStr.Length == 0) {
			return;
		}

		Transform hairMeshTrans = hairGameobject.transform;
		// Hair shapes are zeroed before parsing, so unparsable JSON still resets them.
		resetHairShapeBlendShape (hairMeshTrans);

		JSONNode faceShapeJsonNode  = null;
        JSONNode faceShapeBlendshapeJsonNode = null;
		
		try {
			faceShapeJsonNode = JSON.Parse(jsonStr);
			faceShapeBlendshapeJsonNode = faceShapeJsonNode["faceshape_blendshapes"];
		} catch {
			//do thing
		}

		if (faceShapeBlendshapeJsonNode != null) {
			setHairShapeBlendShape (hairMeshTrans, faceShapeBlendshapeJsonNode);
		}
	}

    /// <summary>
    /// Zeroes both the positive and negative shape of every pair in each mesh's table. A null
    /// transform skips that mesh. A transform without a SkinnedMeshRenderer passes null to
    /// setBlendShapeValue, which only logs.
    /// </summary>
    private void resetFaceShapeBlendShape(Transform headMeshTrans, Transform eyeMeshTrans, Transform tongueMeshTrans, Transform teethMeshTrans)
    {
        if (null != headMeshTrans)
		{
			SkinnedMeshRenderer meshRender = headMeshTrans.GetComponent<SkinnedMeshRenderer>();
			foreach (MapBlendshapeNamePair bspair in mFaceShapeBlendshapeNameDic.Values)
			{
				setBlendShapeValue(
					meshRender,
					bspair.bsName,
					0);
				setBlendShapeValue(
					meshRender,
					bspair.bsNameMinus,
					0);
			}
        }

		if (eyeMeshTrans != null)
		{
			SkinnedMeshRenderer meshRender = eyeMeshTrans.GetComponent<SkinnedMeshRenderer>();
			foreach (MapBlendshapeNamePair bspair in mEyeShapeBlendshapeNameDic.Values)
			{
				setBlendShapeValue(
					meshRender,
					bspair.bsName,
					0);
				setBlendShapeValue(
					meshRender,
					bspair.bsNameMinus,
					0);
			}
        }

		if (tongueMeshTrans != null)
		{
			SkinnedMeshRenderer meshRender = tongueMeshTrans.GetComponent<SkinnedMeshRenderer>();
			foreach (MapBlendshapeNamePair bspair in mTongueBlendshapeNameDic.Values)
			{
				setBlendShapeValue(
					meshRender,
					bspair.bsName,
					0);
				setBlendShapeValue(
					meshRender,
					bspair.bsNameMinus,
					0);
			}
		}

		if (teethMeshTrans != null)
		{
			SkinnedMeshRenderer meshRender = teethMeshTrans.GetComponent<SkinnedMeshRenderer>();
			foreach (MapBlendshapeNamePair bspair in mTeethBlendshapeNameDic.Values)
			{
				setBlendShapeValue(
					meshRender,
					bspair.bsName,
					0);
				setBlendShapeValue(
					meshRender,
					bspair.bsNameMinus,
					0);
			}
		}
	}

	/// <summary>
	/// Resets config-recognised shapes on the four meshes one by one. A failure on one mesh is
	/// caught inside the per-mesh call, so the rest are still reset.
	/// </summary>
	private void resetFaceShapeBlendShapeExtra( 
		Transform headMeshTrans, 
		Transform eyeMeshTrans, 
		Transform tongueMeshTrans, 
		Transform teethMeshTrans) 
	{
		resetFaceShapeBlendshapeExtra (headMeshTrans);
		resetFaceShapeBlendshapeExtra (eyeMeshTrans);
		resetFaceShapeBlendshapeExtra (tongueMeshTrans);
		resetFaceShapeBlendshapeExtra (teethMeshTrans);
	}

	/// <summary>
	/// Scans every blendshape on the mesh rather than a fixed table, and zeroes each one
	/// SWFaceAvatarConfigMgr recognises. A null transform, renderer or mesh throws inside the try.
	/// That is logged as a warning and abandons only this mesh.
	/// </summary>
	private void resetFaceShapeBlendshapeExtra(Transform trans)
	{
		try {
			SkinnedMeshRenderer meshRender = trans.GetComponent<SkinnedMeshRenderer> ();
			for (int idx = 0; idx < meshRender.sharedMesh.blendShapeCount; idx++) {
				string bsName = meshRender.sharedMesh.GetBlendShapeName (idx);
				if (SWFaceAvatarConfigMgr.isFaceBlendshapeName (bsName)) {
					setBlendShapeValue (
						meshRender,
						bsName,
						0);
				}
			}
		} catch (Exception e) {
			SWLogUtil.Warn("resetFaceShapeBlendshapeExtra exception:" + e.Message);
		}
	}

	/// <summary>
	/// Zeroes both halves of each hair pair; a null transform does nothing.
	/// </summary>
	private void resetHairShapeBlendShape(Transform hairMeshTrans) 
	{
		if (hairMeshTrans != null)
		{
			SkinnedMeshRenderer meshRender = hairMeshTrans.GetComponent<SkinnedMeshRenderer>();
			foreach (MapBlendshapeNamePair bspair in mHairShapeBlendshapeNameDic.Values)
			{
				setBlendShapeValue(
					meshRender,
					bspair.bsName,
					0);
				setBlendShapeValue(
					meshRender,
					bspair.bsNameMinus,
					0);
			}
		}
	}
    
	/// <summary>
	/// Single point for all weight writes. GetBlendShapeIndex returns -1 for a name the mesh lacks,
	/// so such names are logged and ignored. Callers pass JSON values times 100, and nothing here
	/// clamps them. Exceptions from the write itself are caught and logged at debug level.
	/// </summary>
	private void setBlendShapeValue(SkinnedMeshRenderer meshRender, string blendshapeName, float weight)
	{
        if (null != meshRender)
        {
	        int index = 0;
	        index = meshRender.sharedMesh.GetBlendShapeIndex(blendshapeName);
	        if (index >= 0) {
	        	try {
		        	meshRender.SetBlendShapeWeight(index, weight);
	        	} catch(Exception e) {
					SWLogUtil.Debug("setBlendShapeValue exception:" + e.Message);
	        	}
	        } else {
	            SWLogUtil.Debug("setBlendShapeValue FAIL:" + "blendshapeName=" + blendshapeName + 
					",index=" + index + ",weight=" + weight);
	        }
        }
        else
        {
            SWLogUtil.Debug("setBlendShapeValue fail: headMeshRender null");
        }
    }

	/// <summary>
	/// Applies the hair table from the faceshape_blendshapes object, using the same signed split as
	/// the face meshes.
	/// </summary>
	private void setHairShapeBlendShape(Transform hairMeshTrans, JSONNode faceShapeBlendshapeNode)
	{
        if (null == faceShapeBlendshapeNode)
        {
			return;
        }

		if (hairMeshTrans != null)
		{
			SkinnedMeshRenderer meshRender = hairMeshTrans.GetComponent<SkinnedMeshRenderer>();
			foreach (KeyValuePair<string, MapBlendshapeNamePair> kvp in mHairShapeBlendshapeNameDic)
			{
				float value = 0;
                try
                {
                    // A key whose read throws skips its pair, which then keeps the zero written by
                    // the earlier reset.
                    value = faceShapeBlendshapeNode[kvp.Key].AsFloat * 100;
                }
				catch
				{
					continue;
                }

				// The sign picks which shape of the pair moves, and the other is forced to 0, so
				// at most one of the two is nonzero.
				if (value >= 0) {
					setBlendShapeValue(
						meshRender, 
						kvp.Value.bsName, 
						value);
					setBlendShapeValue(
						meshRender, 
						kvp.Value.bsNameMinus, 
						0);
				}
				else {
					setBlendShapeValue(
						meshRender, 
						kvp.Value.bsName, 
						0);
					setBlendShapeValue(
						meshRender, 
						kvp.Value.bsNameMinus, 
						-value);
				}
			}
        }
	}

    /// <summary>
    /// Applies the four regular tables to their meshes from one JSON object. A null head returns
    /// before the eye, tongue and teeth loops as well, so those meshes keep the zeros from the
    /// reset.
    /// </summary>
    private void setFaceShapeBlendShape(
		Transform headMeshTrans, 
		Transform eyeMeshTrans, 
		Transform tongueMeshTrans, 
		Transform teethMeshTrans, 
		JSONNode faceShapeBlendshapeNode)
    {
        if (null == faceShapeBlendshapeNode || null == headMeshTrans)
        {
			return;
        }

		SkinnedMeshRenderer headMeshRender = headMeshTrans.GetComponent<SkinnedMeshRenderer>();
		foreach (KeyValuePair<string, MapBlendshapeNamePair> kvp in mFaceShapeBlendshapeNameDic)
		{
			float value = 0;
			try
			{
				// JSON values are scaled by 100 into blendshape weight units; a read that throws
				// skips only this key.
				value = faceShapeBlendshapeNode[kvp.Key].AsFloat * 100;
			}
			catch
			{
				continue;
			}
            
			// Example: 0.4 becomes 40 on bsName with the _R shape at 0. An input of -0.25 becomes
			// -25, so bsName goes to 0 and the _R shape gets 25.
			if (value >= 0) {   
				setBlendShapeValue(
					headMeshRender, 
					kvp.Value.bsName, 
					value);
				setBlendShapeValue(
					headMeshRender, 
					kvp.Value.bsNameMinus, 
					0);
			}
			else {
				setBlendShapeValue(
					headMeshRender, 
					kvp.Value.bsName, 
					0);
				setBlendShapeValue(
					headMeshRender, 
					kvp.Value.bsNameMinus, 
					-value);
			}
		}

		// The eye, tongue and teeth blocks repeat the head loop with their own tables. Each of
		// these blocks runs only when its transform was found.
		if (eyeMeshTrans != null)
		{
			SkinnedMeshRenderer meshRender = eyeMeshTrans.GetComponent<SkinnedMeshRenderer>();
			foreach (KeyValuePair<string, MapBlendshapeNamePair> kvp in mEyeShapeBlendshapeNameDic)
			{
				float value = 0;
	            try
	            {
	                value = faceShapeBlendshapeNode[kvp.Key].AsFloat * 100;
	            }
				catch
				{
					continue;
	            }

				if (value >= 0) {   
					setBlendShapeValue(
						meshRender, 
						kvp.Value.bsName, 
						value);
					setBlendShapeValue(
						meshRender, 
						kvp.Value.bsNameMinus, 
						0);
				}
				else {
					setBlendShapeValue(
						meshRender, 
						kvp.Value.bsName, 
						0);
					setBlendShapeValue(
						meshRender, 
						kvp.Value.bsNameMinus, 
						-value);
				}
			}
		}

		if (tongueMeshTrans != null)
		{
			SkinnedMeshRenderer meshRender = tongueMeshTrans.GetComponent<SkinnedMeshRenderer>();
			foreach (KeyValuePair<string, MapBlendshapeNamePair> kvp in mTongueBlendshapeNameDic)
			{
				float value = 0;
				try
				{
					value = faceShapeBlendshapeNode[kvp.Key].AsFloat * 100;
				}
				catch
				{
					continue;
                }

				if (value >= 0) {   
					setBlendShapeValue(
						meshRender, 
						kvp.Value.bsName, 
						value);
					setBlendShapeValue(
						meshRender, 
						kvp.Value.bsNameMinus, 
						0);
				}
				else {
					setBlendShapeValue(
						meshRender, 
						kvp.Value.bsName, 
						0);
					setBlendShapeValue(
						meshRender, 
						kvp.Value.bsNameMinus, 
						-value);
				}
			}
		}

		if (teethMeshTrans != null)
		{
			SkinnedMeshRenderer meshRender = teethMeshTrans.GetComponent<SkinnedMeshRenderer>();
			foreach (KeyValuePair<string, MapBlendshapeNamePair> kvp in mTeethBlendshapeNameDic)
			{
				float value = 0;
				try
				{
					value = faceShapeBlendshapeNode[kvp.Key].AsFloat * 100;
				}
				catch
				{
					continue;
				}

				if (value >= 0) {   
					setBlendShapeValue(
						meshRender, 
						kvp.Value.bsName, 
						value);
					setBlendShapeValue(
						meshRender, 
						kvp.Value.bsNameMinus, 
						0);
				}
				else {
					setBlendShapeValue(
						meshRender, 
						kvp.Value.bsName, 
						0);
					setBlendShapeValue(
						meshRender, 
						kvp.Value.bsNameMinus, 
						-value);
				}
			}
		}
	}

	/// <summary>
	/// Applies every key of the extra object to each of the four meshes in turn. Names a mesh lacks
	/// are only logged by setBlendShapeValue.
	/// </summary>
	private void setFaceShapeBlendShapeExtra(
		Transform headMeshTrans, 
		Transform eyeMeshTrans, 
		Transform tongueMeshTrans, 
		Transform teethMeshTrans, 
		JSONNode faceShapeBlendshapeExtraNode) 
	{
		if (null == faceShapeBlendshapeExtraNode) {
			return;
		}

		setFaceShapeBlendShapeExtra (headMeshTrans, faceShapeBlendshapeExtraNode);
		setFaceShapeBlendShapeExtra (eyeMeshTrans, faceShapeBlendshapeExtraNode);
		setFaceShapeBlendShapeExtra (tongueMeshTrans, faceShapeBlendshapeExtraNode);
		setFaceShapeBlendShapeExtra (teethMeshTrans, faceShapeBlendshapeExtraNode);
	}

	/// <summary>
	/// Here the shape names come from SWFaceAvatarConfigMgr by key instead of a local table. The
	/// whole loop sits in one try. An exception on any key ends the remaining keys for this mesh,
	/// while the writes already made stay in place.
	/// </summary>
	private void setFaceShapeBlendShapeExtra(Transform trans, JSONNode faceShapeBlendshapeExtraNode) {
        if (trans == null || faceShapeBlendshapeExtraNode == null) {
            return;
        }

        SkinnedMeshRenderer meshRender = trans.GetComponent<SkinnedMeshRenderer>();
        if (null == meshRender) {
        	return;
        }

		try {
	        // Each key is treated as a type and looked up twice, once for the positive shape name
	        // and once for the minus shape name.
	        JSONClass jc = faceShapeBlendshapeExtraNode.AsObject;
	        foreach(KeyValuePair<string, JSONNode> pair in jc)
	        {
	            string key = pair.Key;
	            float weight = pair.Value.AsFloat * 100;
				string weightBs = SWFaceAvatarConfigMgr.getFaceBlendshapeNameByType(key);
				string weightMinusBs = SWFaceAvatarConfigMgr.getFaceBlendshapeMinusNameByType(key);
				// Same signed split as the regular tables: 0.6 gives 60 on the positive name and 0
				// on the minus name, and -0.6 gives 0 and 60.
				if (weight >= 0) {
					setBlendShapeValue(meshRender, weightBs, weight);
					setBlendShapeValue(meshRender, weightMinusBs, 0);
				} else {
					setBlendShapeValue(meshRender, weightBs, 0);
					setBlendShapeValue(meshRender, weightMinusBs, -weight);
				}
	        }
        } catch {
			//do thing
		}
    }

    /// <summary>
    /// True when the renderer's shared mesh contains the named shape; a null renderer counts as
    /// missing.
    /// </summary>
    private bool checkBlendShapeExist(SkinnedMeshRenderer meshRender, string blendshapeName)
    {
        if (null == meshRender)
        {
            return false;
        }

        int index = meshRender.sharedMesh.GetBlendShapeIndex(blendshapeName);
        return index >= 0;
    }

    /// <summary>
    /// Diagnostic that finds a scene object by path and logs an error for each expected shape name
    /// missing on the head, eye and hair meshes. The checks are nested: a missing head skips the
    /// eye and hair checks, and a missing eye skips the hair check.
    /// </summary>
    private void checkFaceShapeBlendShapeValid(string gameObjectPath)
    {
        SWLogUtil.Debug("BEGIN checkFaceShapeBlendShapeValid:");
        GameObject gameobject = GameObject.Find(gameObjectPath);
        if (gameobject == null)
        {
            SWLogUtil.Error("gameobject null: " + gameObjectPath);
        } else {
			Transform headMeshTrans = SWAvatarNodeUtil.findAvatarHeadTrans(gameobject);
			Transform eyeMeshTrans = SWAvatarNodeUtil.findAvatarEyeTrans(gameobject);
			Transform hairMeshTrans = gameobject.transform.Find("hair");

	        if (headMeshTrans == null)
	        {
	            SWLogUtil.Error("headMesh null: " + gameObjectPath);
	        } else {
				SkinnedMeshRenderer headMeshRender = headMeshTrans.GetComponent<SkinnedMeshRenderer>();
		        foreach (MapBlendshapeNamePair bspair in mFaceShapeBlendshapeNameDic.Values)
		        {
		            if (!checkBlendShapeExist(
		                headMeshRender,
							bspair.bsName))
		            {
						SWLogUtil.Error("headMesh blendShape not exist: " + bspair.bsName);
		            }
		            if (!checkBlendShapeExist(
		                headMeshRender,
							bspair.bsNameMinus))
		            {
						SWLogUtil.Error("headMesh blendShape not exist: " + bspair.bsNameMinus);
		            }
				}

				if (eyeMeshTrans == null)
				{
					SWLogUtil.Error("eyeMesh null: " + gameObjectPath);
		        } else {
					SkinnedMeshRenderer eyeMeshRender = eyeMeshTrans.GetComponent<SkinnedMeshRenderer>();
			        foreach (MapBlendshapeNamePair bspair in mFaceShapeBlendshapeNameDic.Values)
			        {
			            if (!checkBlendShapeExist(
			                eyeMeshRender,
								bspair.bsName))
			            {
							SWLogUtil.Error("eyeMesh blendShape not exist: " + bspair.bsName);
			            }
			            if (!checkBlendShapeExist(
			                eyeMeshRender,
								bspair.bsNameMinus))
			            {
							SWLogUtil.Error("eyeMesh blendShape not exist: " + bspair.bsNameMinus);
			            }
					}

					if (hairMeshTrans == null)
					{
						SWLogUtil.Error("hairMeshTrans null: " + gameObjectPath);
			        } else {
						SkinnedMeshRenderer hairMeshRender = hairMeshTrans.GetComponent<SkinnedMeshRenderer>();
						foreach (MapBlendshapeNamePair bspair in mHairShapeBlendshapeNameDic.Values)
						{
							if (!checkBlendShapeExist(
								hairMeshRender,
								bspair.bsName))
							{
								SWLogUtil.Error("hairMeshTrans blendShape not exist: " + bspair.bsName);
							}
							if (!checkBlendShapeExist(
								hairMeshRender,
								bspair.bsNameMinus))
							{
								SWLogUtil.Error("hairMeshTrans blendShape not exist: " + bspair.bsNameMinus);
							}
						}
					}
				}
			}
		}

        SWLogUtil.Debug("END checkFaceShapeBlendShapeValid");
	}

	/// <summary>
	/// Dictionary.Add throws on a duplicate key, so each JSON key may appear only once per table.
	/// </summary>
	private void addFaceShapeBlendshapeMapNames(IDictionary<string, MapBlendshapeNamePair> map, string jsonName, string bsName, string bsNameMinus) {
		map.Add(
			jsonName,
			new MapBlendshapeNamePair(){
				bsName = bsName, 
				bsNameMinus = bsNameMinus
			});
	}

	/// <summary>
	/// True for a face-table key, for such a key with _R appended, or for any name
	/// SWFaceAvatarConfigMgr recognises; null gives false. Example: mouth_trans_down_R is stripped
	/// to mouth_trans_down, which is a key.
	/// </summary>
	public bool isFaceShapeBlendshapeName(string blendshapeName) {
		if (blendshapeName == null) {
			return false;
		}

		if (mFaceShapeBlendshapeNameDic.ContainsKey (blendshapeName)) {
			return true;
		}

		// The length check keeps the bare string _R from being stripped to an empty key.
		if (blendshapeName.EndsWith ("_R") && blendshapeName.Length > 2) {
			string blendshapeNameOrigin = blendshapeName.Substring(0, blendshapeName.Length - 2);
			if (mFaceShapeBlendshapeNameDic.ContainsKey (blendshapeNameOrigin)) {
				return true;
			}
		}

		if (SWFaceAvatarConfigMgr.isFaceBlendshapeName (blendshapeName)) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// Every entry maps a JSON key to a pair: the positive name equals the key and the negative
	/// name is the key plus _R. The face table lists 34 keys, and the other tables reuse keys from
	/// it, so their meshes move with the head.
	/// </summary>
	private void initFaceShapeBlendShapeNameDic()
	{
		mFaceShapeBlendshapeNameDic = new Dictionary<string, MapBlendshapeNamePair> ();
		addFaceShapeBlendshapeMapNames (mFaceShapeBlendshapeNameDic, "chin_bones_decr", "chin_bones_decr", "chin_bones_decr_R");
		addFaceShapeBlendshapeMapNames (mFaceShapeBlendshapeNameDic, "chin_height_decr", "chin_height_decr", "chin_height_decr_R");
		addFaceShapeBlendshapeMapNames (mFaceShapeBlendshapeNameDic, "chin_width_decr", "chin_width_decr", "chin_width_decr_R");
		addFaceShapeBlendshapeMapNames (mFaceShapeBlendshapeNameDic, "head_fat_decr", "head_fat_decr", "head_fat_decr_R");
		addFaceShapeBlendshapeMapNames (mFaceShapeBlendshapeNameDic, "head_invertedtriangular", "head_invertedtriangular", "head_invertedtriangular_R");
		addFaceShapeBlendshapeMapNames (mFaceShapeBlendshapeNameDic, "head_scale_horiz_decr", "head_scale_horiz_decr", "head_scale_horiz_decr_R");
		addFaceShapeBlendshapeMapNames (mFaceShapeBlendshapeNameDic, "head_scale_vert_decr", "head_scale_vert_decr", "head_scale_vert_decr_R");
		addFaceShapeBlendshapeMapNames (mFaceShapeBlendshapeNameDic, "l_eye_height1_decr", "l_eye_height1_decr", "l_eye_height1_decr_R");
		addFaceShapeBlendshapeMapNames (mFaceShapeBlendshapeNameDic, "l_eye_height2_decr", "l_eye_height2_decr", "l_eye_height2_decr_R");
		addFaceShapeBlendshapeMapNames (mFaceShapeBlendshapeNameDic, "l_eye_height3_decr", "l_eye_height3_decr", "l_eye_height3_decr_R");
		addFaceShapeBlendshapeMapNames (mFaceShapeBlendshapeNameDic, "l_eye_scale_decr", "l_eye_scale_decr", "l_eye_scale_decr_R");
		addFaceShapeBlendshapeMapNames (mFaceShapeBlendshapeNameDic, "l_eye_trans_down", "l_eye_trans_down", "l_eye_trans_down_R");
		addFaceShapeBlendshapeMapNames (mFaceShapeBlendshapeNameDic, "l_eye_trans_out", "l_eye_trans_out", "l_eye_trans_out_R");
		addFaceShapeBlendshapeMapNames (mFaceShapeBlendshapeNameDic, "mouth_angles_down", "mouth_angles_down", "mouth_angles_down_R");
		addFaceShapeBlendshapeMapNames (mFaceShapeBlendshapeNameDic, "mouth_lowerlip_height_decr", "mouth_lowerlip_height_decr", "mouth_lowerlip_height_decr_R");
		addFaceShapeBlendshapeMapNames (mFaceShapeBlendshapeNameDic, "mouth_scale_horiz_decr", "mouth_scale_horiz_decr", "mouth_scale_horiz_decr_R");
		addFaceShapeBlendshapeMapNames (mFaceShapeBlendshapeNameDic, "mouth_scale_vert_decr", "mouth_scale_vert_decr", "mouth_scale_vert_decr_R");
		addFaceShapeBlendshapeMapNames (mFaceShapeBlendshapeNameDic, "mouth_trans_down", "mouth_trans_down", "mouth_trans_down_R");
		addFaceShapeBlendshapeMapNames (mFaceShapeBlendshapeNameDic, "mouth_trans_out", "mouth_trans_out", "mouth_trans_out_R");
		addFaceShapeBlendshapeMapNames (mFaceShapeBlendshapeNameDic, "mouth_upperlip_height_decr", "mouth_upperlip_height_decr", "mouth_upperlip_height_decr_R");
		addFaceShapeBlendshapeMapNames (mFaceShapeBlendshapeNameDic, "mouth_upperlip_width_decr", "mouth_upperlip_width_decr", "mouth_upperlip_width_decr_R");
		addFaceShapeBlendshapeMapNames (mFaceShapeBlendshapeNameDic, "nose_nostrils_angle_down", "nose_nostrils_angle_down", "nose_nostrils_angle_down_R");
		addFaceShapeBlendshapeMapNames (mFaceShapeBlendshapeNameDic, "nose_scale_horiz_decr", "nose_scale_horiz_decr", "nose_scale_horiz_decr_R");
		addFaceShapeBlendshapeMapNames (mFaceShapeBlendshapeNameDic, "nose_scale_vert_decr", "nose_scale_vert_decr", "nose_scale_vert_decr_R");
		addFaceShapeBlendshapeMapNames (mFaceShapeBlendshapeNameDic, "nose_trans_down", "nose_trans_down", "nose_trans_down_R");
		addFaceShapeBlendshapeMapNames (mFaceShapeBlendshapeNameDic, "nose_trans_out", "nose_trans_out", "nose_trans_out_R");
		addFaceShapeBlendshapeMapNames (mFaceShapeBlendshapeNameDic, "r_eye_height1_decr", "r_eye_height1_decr", "r_eye_height1_decr_R");
		addFaceShapeBlendshapeMapNames (mFaceShapeBlendshapeNameDic, "r_eye_height2_decr", "r_eye_height2_decr", "r_eye_height2_decr_R");
		addFaceShapeBlendshapeMapNames (mFaceShapeBlendshapeNameDic, "r_eye_height3_decr", "r_eye_height3_decr", "r_eye_height3_decr_R");
		addFaceShapeBlendshapeMapNames (mFaceShapeBlendshapeNameDic, "r_eye_scale_decr", "r_eye_scale_decr", "r_eye_scale_decr_R");
		addFaceShapeBlendshapeMapNames (mFaceShapeBlendshapeNameDic, "r_eye_trans_down", "r_eye_trans_down", "r_eye_trans_down_R");
		addFaceShapeBlendshapeMapNames (mFaceShapeBlendshapeNameDic, "r_eye_trans_out", "r_eye_trans_out", "r_eye_trans_out_R");
		addFaceShapeBlendshapeMapNames (mFaceShapeBlendshapeNameDic, "head_chain_fat", "head_chain_fat", "head_chain_fat_R");
		addFaceShapeBlendshapeMapNames (mFaceShapeBlendshapeNameDic, "head_forehead_trans_down_abs", "head_forehead_trans_down_abs", "head_forehead_trans_down_abs_R");

		// Eye table: 8 keys, each also present in the face table.
		mEyeShapeBlendshapeNameDic = new Dictionary<string, MapBlendshapeNamePair> ();
		addFaceShapeBlendshapeMapNames (mEyeShapeBlendshapeNameDic, "head_scale_vert_decr", "head_scale_vert_decr", "head_scale_vert_decr_R");
		addFaceShapeBlendshapeMapNames (mEyeShapeBlendshapeNameDic, "head_scale_horiz_decr", "head_scale_horiz_decr", "head_scale_horiz_decr_R");
		addFaceShapeBlendshapeMapNames (mEyeShapeBlendshapeNameDic, "l_eye_trans_down", "l_eye_trans_down", "l_eye_trans_down_R");
		addFaceShapeBlendshapeMapNames (mEyeShapeBlendshapeNameDic, "l_eye_trans_out", "l_eye_trans_out", "l_eye_trans_out_R");
		addFaceShapeBlendshapeMapNames (mEyeShapeBlendshapeNameDic, "l_eye_scale_decr", "l_eye_scale_decr", "l_eye_scale_decr_R");
		addFaceShapeBlendshapeMapNames (mEyeShapeBlendshapeNameDic, "r_eye_trans_down", "r_eye_trans_down", "r_eye_trans_down_R");
		addFaceShapeBlendshapeMapNames (mEyeShapeBlendshapeNameDic, "r_eye_trans_out", "r_eye_trans_out", "r_eye_trans_out_R");
		addFaceShapeBlendshapeMapNames (mEyeShapeBlendshapeNameDic, "r_eye_scale_decr", "r_eye_scale_decr", "r_eye_scale_decr_R");

		// Hair follows only the two head scale keys.
		mHairShapeBlendshapeNameDic = new Dictionary<string, MapBlendshapeNamePair> ();
		addFaceShapeBlendshapeMapNames (mHairShapeBlendshapeNameDic, "head_scale_vert_decr", "head_scale_vert_decr", "head_scale_vert_decr_R");
		addFaceShapeBlendshapeMapNames (mHairShapeBlendshapeNameDic, "head_scale_horiz_decr", "head_scale_horiz_decr", "head_scale_horiz_decr_R");

		// Tongue and teeth each follow only mouth_trans_down.
		mTongueBlendshapeNameDic = new Dictionary<string, MapBlendshapeNamePair> ();
		addFaceShapeBlendshapeMapNames (mTongueBlendshapeNameDic, "mouth_trans_down", "mouth_trans_down", "mouth_trans_down_R");

		mTeethBlendshapeNameDic = new Dictionary<string, MapBlendshapeNamePair> ();
		addFaceShapeBlendshapeMapNames (mTeethBlendshapeNameDic, "mouth_trans_down", "mouth_trans_down", "mouth_trans_down_R");
	}
}
