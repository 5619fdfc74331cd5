/*
 * Puts an avatar's head and body skin textures, body colour-transfer parameters and face contour
 * onto two mesh objects. refreshAvatarShowInfo parses a JSON string holding head and body paths.
 * It loads each image from a static cache or from disk and assigns it to the skinned mesh
 * renderers under meshHead or meshBody. It then writes six colour floats into body materials that
 * use the PersonSkinBodyShader and hands the face JSON to PersonManage. Each step keeps the last
 * value it applied in a now* field and skips its work when the same value comes again.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
public class ManTextureManager : SWBaseMononBehaviour
{
	/// <summary>
	/// Holds the two paths read from the "head" and "body" keys of the texture JSON.
	/// </summary>
	private struct TexInfo
	{
		public string headUrl;
		public string bodyUrl;
	}
	
	public GameObject meshHead;
	public GameObject meshBody;

	/// <summary>
	/// Shared by every instance and keyed by the path as given, with any file:// prefix; only
	/// textures loaded at 256 or smaller are stored, so full-size textures are reloaded from disk
	/// each time.
	/// </summary>
	static IDictionary<string,Texture2D> dicManTextureCache =  new Dictionary<string,Texture2D>();

	/// <summary>
	/// Last paths applied to the head and body meshes, compared in p_ChangeTextureWithURL to skip
	/// reloading. They are stored before the file is read, so a path whose load failed is not tried
	/// again when it comes back.
	/// </summary>
	private string nowUrl;
	private string nowBodyUrl;
	/// <summary>
	/// Last colour JSON and face string applied, used by their update methods to skip repeated
	/// values.
	/// </summary>
	private string nowBodyColorParamJson;
	private string nowFaceJsonStr;
	
	/// <summary>
	/// isSmallTex picks the requested size. Example: 128 is at most 256, so those textures are
	/// cached and reused, while 512 textures are read from disk every time. Colour and face updates
	/// run even when the texture JSON is empty or fails to parse.
	/// </summary>
	public void refreshAvatarShowInfo(string headUrl, string bodyColorParamJson, string faceJsonStr, string modelName, bool isSmallTex = true, bool bNeedAddToCache = true)
	{
		try
		{
			TexInfo texInfo = new TexInfo();
			if(parseTexInfo(headUrl, ref texInfo))
			{
				if(isSmallTex)
				{
					p_ChangeTextureWithURL (texInfo.headUrl, 128, this.meshHead, true);
					p_ChangeTextureWithURL (texInfo.bodyUrl, 128, this.meshBody, true);
				}
				else
				{
					p_ChangeTextureWithURL (texInfo.headUrl, 512, this.meshHead, true);
					p_ChangeTextureWithURL (texInfo.bodyUrl, 512, this.meshBody, true);
				}
			}
			p_changeBodyColorWithParamJson( bodyColorParamJson, this.meshBody );
			p_changeFaceVertexInfo( faceJsonStr, modelName );
		}
		catch ( Exception e )
		{
			// An exception while loading, such as FileStream failing on a missing file, ends the
			// whole refresh here, so the colour and face steps after it are skipped for that call.
			SWLogUtil.Error( "refreshAvatarShowInfo exception:"+ e.Message+", url:" + headUrl + ", bodyColor:" + bodyColorParamJson + ", faceJson:" + faceJsonStr + ", modelName:" + modelName + ", isSmallTex:" + isSmallTex );
		}
	}

	/// <summary>
	/// Only drops the dictionary entries; the Texture2D objects themselves are not destroyed here.
	/// </summary>
	public static void ClearAllCachedTexture()
	{
		dicManTextureCache.Clear ();
	}
	
	/// <summary>
	/// Returns false only for null or empty input or when parsing throws; otherwise true, whichever
	/// keys were present.
	/// </summary>
	private static bool parseTexInfo(string texInfoStr, ref TexInfo texInfo)
	{
		if(texInfoStr == null || texInfoStr.Length == 0)
		{
			return false;
		}
		try{
			SimpleJSON.JSONNode jsonNode = SimpleJSON.JSON.Parse(texInfoStr);
			texInfo.headUrl = jsonNode["head"];
			texInfo.bodyUrl = jsonNode["body"];
		}
		catch(Exception e)
		{
			SWLogUtil.Error( "parseTexInfo exception: json=" + texInfoStr + ", e=" + e.ToString() );
			return false;
		}

		return true;
	}
	
	/// <summary>
	/// Takes the same head/body JSON as refreshAvatarShowInfo, so the keys it removes match the url
	/// keys that method stored.
	/// </summary>
	public static void clearTextureCacheWithURL(string texUrl)
	{
		TexInfo texInfo = new TexInfo ();
		if (parseTexInfo (texUrl, ref texInfo)) {
			clearTextureCacheWithRealURL (texInfo.headUrl);
			clearTextureCacheWithRealURL (texInfo.bodyUrl);
		}	
	}
	
	private static void clearTextureCacheWithRealURL(string url)
	{
		if(url != null && dicManTextureCache.ContainsKey(url))
		{
			dicManTextureCache.Remove(url);
		}
	}



	public void SwitchHeadShader()
	{
	}
	
	/// <summary>
	/// Skips paths SWUtility rejects and paths equal to the one already on this mesh. A cached
	/// texture is applied directly; otherwise the file is read whole and decoded with LoadImage,
	/// which resizes the texture to the image's own dimensions, so size mostly decides whether the
	/// result is cached.
	/// </summary>
	private void p_ChangeTextureWithURL(string url, int size, GameObject obj, bool bNeedAddToCache = true)
	{
		if (SWUtility.IsLegalTexturePath(url))
		{
			// Any object other than meshHead is treated as the body slot.
			bool isHead = obj == this.meshHead;

			string matUrl = isHead?nowUrl:nowBodyUrl;

			if (matUrl == url)
			{
				return;
			}
			matUrl = url;
			if(isHead)
			{
				nowUrl = matUrl;
			}
			else
			{
				nowBodyUrl = matUrl;
			}
			Texture2D manTex = null;
			if(dicManTextureCache != null && dicManTextureCache.ContainsKey(matUrl))
			{
				manTex = dicManTextureCache[matUrl];
			}
			
			if(manTex != null)
			{
				p_ChangeMeshWithTexture(manTex, obj);
				return ;
			}


			bool bRes = false;
			if(matUrl.IndexOf ("file://") == 0) {
				matUrl = matUrl.Substring("file://".Length);
			}

			System.IO.FileStream stream = new System.IO.FileStream(matUrl, System.IO.FileMode.Open,  System.IO.FileAccess.Read);
			// Closes the file also when it is empty or the read throws.
			using (System.IO.FileStream opened = stream)
			if (stream != null && stream.Length > 0)
			{
				stream.Seek(0, System.IO.SeekOrigin.Begin);
				byte[] bFile = new byte[stream.Length];
				stream.Read(bFile, 0, (int)stream.Length);
				stream.Close();
				stream.Dispose();
				stream = null;
				
				manTex = new Texture2D(size, size);
				bRes = manTex.LoadImage(bFile);
				if (size <= 256)
				{
					if(bNeedAddToCache)
					{
						dicManTextureCache [url] = manTex;
					}
				}
				
				p_ChangeMeshWithTexture(manTex, obj);
			}

			// Also logged when the file is empty, since bRes stays false in that case.
			if(!bRes)
			{
				SWLogUtil.Error( "load head texture failed, url: " + matUrl );
			}
		}
	}

	/// <summary>
	/// Reading material gives a renderer its own material instance. The first child with a material
	/// gets that instance with the new texture, and every later child is pointed at the same
	/// material, so they all share it. Renderers on inactive children are included.
	/// </summary>
	private void p_ChangeMeshWithTexture(Texture texture, GameObject obj)
	{
		if (texture != null && obj != null)
		{
			SkinnedMeshRenderer smr = obj.GetComponent<SkinnedMeshRenderer>();
			if (smr == null)
			{
				SkinnedMeshRenderer[] smrList = obj.GetComponentsInChildren<SkinnedMeshRenderer>(true);
				int firstTextureSetChildIndex = -1;
				for (int i = 0; i < smrList.Length; ++i)
				{
					if (null != smrList[i] && smrList[i].sharedMaterial != null)
					{			// Avoid `Object Cloth` Error
						if (firstTextureSetChildIndex < 0)
						{
							smrList[i].material.mainTexture = texture;
							// _IsRealSkinTex is only ever set to 1 here, never reset.
							if (smrList[i].material.shader != null && smrList[i].material.shader.name == "Unlit/PersonSkinHeadShader")
							{
								smrList[i].material.SetFloat("_IsRealSkinTex", 1);
							}
							firstTextureSetChildIndex = i;
						}
						else
						{
							smrList[i].sharedMaterial = smrList[firstTextureSetChildIndex].sharedMaterial;
						}
					}
				}
			}
			else
			{
				smr.material.mainTexture = texture;
				
				if (smr.material.shader != null && smr.material.shader.name == "Unlit/PersonSkinHeadShader")
				{
					smr.material.SetFloat("_IsRealSkinTex", 1);
				}
			}
			// Runs after each swap so assets no longer referenced, such as the replaced texture,
			// can be freed.
			Resources.UnloadUnusedAssets();
		}
		else
		{
			GameObject.Destroy(texture);
		}
	}

	/// <summary>
	/// Replaces the shader on the material instance of a renderer placed directly on meshHead;
	/// child renderers are not looked at.
	/// </summary>
	private void ChangeHeadShader(Shader changeShader)
	{
		SkinnedMeshRenderer smr = meshHead.GetComponent<SkinnedMeshRenderer>();
		if (smr != null)
		{
			smr.material.shader = changeShader;
			Resources.UnloadUnusedAssets();
		}
	}

	private void p_changeBodyColorWithParamJson( string bodyColorParamJson, GameObject bodyRootObj )
	{
		// Null and empty count as the same value, so switching between them does nothing. The new
		// string is stored before parsing, so a string that failed to parse is skipped on the next
		// identical call.
		if( bodyColorParamJson == nowBodyColorParamJson || (string.IsNullOrEmpty(bodyColorParamJson) && string.IsNullOrEmpty(nowBodyColorParamJson)) )
		{
			return;
		}
		
		nowBodyColorParamJson = bodyColorParamJson;
		if( string.IsNullOrEmpty(bodyColorParamJson) )
		{
			// An empty colour JSON resets all six transfer parameters to 0.
			p_changeBodyColorWithParam( 0, 0, 0, 0, 0, 0, bodyRootObj );
		}
		else
		{
			float srcR, srcG, srcB, dstR, dstG, dstB;
			srcR = srcG = srcB = dstR = dstG = dstB = 0;
			
			try
			{
				SimpleJSON.JSONNode jsonNode = SimpleJSON.JSON.Parse( bodyColorParamJson );
				srcR = jsonNode["srcR"].AsFloat;
				srcG = jsonNode["srcG"].AsFloat;
				srcB = jsonNode["srcB"].AsFloat;
				dstR = jsonNode["dstR"].AsFloat;
				dstG = jsonNode["dstG"].AsFloat;
				dstB = jsonNode["dstB"].AsFloat;
			}
			catch( Exception e )
			{
				SWLogUtil.Error( "p_changeBodyColorWithParamJson exception: json=" + bodyColorParamJson + ", e=" + e.ToString() );
				return;
				
			}
			p_changeBodyColorWithParam( srcR, srcG, srcB, dstR, dstG, dstB, bodyRootObj );
		}
	}
	
	/// <summary>
	/// Only children using PersonSkinBodyShader are touched. The first gets the parameters and the
	/// rest share its material, as in p_ChangeMeshWithTexture.
	/// </summary>
	private void p_changeBodyColorWithParam(float srcR, float srcG, float srcB, float dstR, float dstG, float dstB, GameObject bodyRootObj)
	{
		if( bodyRootObj == null )
		{
			return;
		}
		SkinnedMeshRenderer smr = bodyRootObj.GetComponent<SkinnedMeshRenderer>();
		if (smr == null)
		{
			SkinnedMeshRenderer[] smrList = bodyRootObj.GetComponentsInChildren<SkinnedMeshRenderer>(true);
			int firstTextureSetChildIndex = -1;
			for (int i = 0; i < smrList.Length; ++i)
			{
				if (null != smrList[i] && smrList[i].sharedMaterial != null 
				    && smrList[i].sharedMaterial.shader != null && smrList[i].sharedMaterial.shader.name == "Unlit/PersonSkinBodyShader")
				{			// Avoid `Object Cloth` Error
					if (firstTextureSetChildIndex < 0)
					{
						p_changeRendererBodyColorParam( srcR, srcG, srcB, dstR, dstG, dstB, smrList[i] );
						firstTextureSetChildIndex = i;
					}
					else
					{
						smrList[i].sharedMaterial = smrList[firstTextureSetChildIndex].sharedMaterial;
					}
				}
			}
		}
		else
		{
			p_changeRendererBodyColorParam( srcR, srcG, srcB, dstR, dstG, dstB, smr );
			
		}
		
	}
	
	private void p_changeRendererBodyColorParam( float srcR, float srcG, float srcB, float dstR, float dstG, float dstB, SkinnedMeshRenderer smr )
	{
		// Checked again here because the direct-renderer path in p_changeBodyColorWithParam does
		// not filter by shader.
		if( null != smr && null != smr.material && null != smr.material.shader && smr.material.shader.name == "Unlit/PersonSkinBodyShader" )
		{			// Avoid `Object Cloth` Error
			smr.material.SetFloat("_ColorTransferParamSrcR", srcR);
			smr.material.SetFloat("_ColorTransferParamSrcG", srcG);
			smr.material.SetFloat("_ColorTransferParamSrcB", srcB);
			smr.material.SetFloat("_ColorTransferParamDstR", dstR);
			smr.material.SetFloat("_ColorTransferParamDstG", dstG);
			smr.material.SetFloat("_ColorTransferParamDstB", dstB);
		}
		
	}
	
	private void p_changeFaceVertexInfo( string faceJsonStr, string modelName )
	{
		// Null is turned into empty so that null and "" compare equal. PersonManage is called only
		// when the face string changes, and the string is stored after that call.
		string nowFaceInfoStr = nowFaceJsonStr != null ? nowFaceJsonStr : string.Empty;
		string faceInfoStr = faceJsonStr != null ? faceJsonStr : string.Empty;
		if( nowFaceInfoStr.CompareTo(faceInfoStr) == 0 )
		{
			return;
		}
		PersonManage.GetInstance().setPersonFacialContour(this.gameObject, modelName, faceInfoStr);
		nowFaceJsonStr = faceInfoStr;
	}
	
}
