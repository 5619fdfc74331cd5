/*
 * Applies a ProfileInfo to an avatar and dresses avatar objects from equipment type and detail
 * names. UpdateProfileInfo keeps the given profile and passes its head JSON, body colour, face
 * JSON and model to a ManTextureManager on the same object, at full size. The static equipment
 * methods route each type. Hair colour is applied directly, and cloud items not yet downloaded are
 * resolved on the IO thread. Suits are split into coat and pants items, and the rest go to
 * SetEquipmentWithTypeAndDetail, which swaps meshes through AvatarClothes and shows or hides body
 * part meshes by bit mask.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using SimpleJSON;
using DG.Tweening;

/// <summary>
/// 显示头像及装备
/// </summary>
public class ProfileManBehaviour : SWBaseMononBehaviour
{
	/// <summary>
	/// Stays null until UpdateProfileInfo gets a non-null profile. The name accessors then act on
	/// the caller's own object, so SetUserName also changes that ProfileInfo.
	/// </summary>
	private ProfileInfo profileInfo = null;
	
	public ProfileManBehaviour()
	{
	}

	public string GetUserName()
	{
		if( profileInfo != null )
		{
			return profileInfo.userName;
		}
		return string.Empty;
	}

	public void SetUserName( string nameStr )
	{
		if( profileInfo != null )
		{
			profileInfo.userName = nameStr;
		}
	}

	public void UpdateProfileInfo( ProfileInfo _profileInfo )
	{
		if( _profileInfo == null )
		{
			return;
		}

		if( profileInfo == null )
		{		
			profileInfo = new ProfileInfo();
		}

		// The field now refers to the caller's instance itself, so the setter calls below write
		// values back into that same object.
		profileInfo = _profileInfo;
		profileInfo.setHeadTextureURL( _profileInfo.getHeadTextureURL() );
		profileInfo.setBodyColorParamJson( _profileInfo.getBodyColorParamJson() );
		profileInfo.faceVertexJson = _profileInfo.faceVertexJson;

		ManTextureManager manTexMgr = this.transform.GetComponent<ManTextureManager>();
		if( manTexMgr != null )
		{
			// isSmallTex false requests 512 textures, which ManTextureManager does not cache.
			manTexMgr.refreshAvatarShowInfo( profileInfo.getHeadTextureURL(), profileInfo.getBodyColorParamJson(), profileInfo.faceVertexJson, profileInfo.modelName, false, false );
		}
	}

	/// <summary>
	/// With two materials the colour goes to _TintColor of the second one, with alpha forced to 1.
	/// With one material the colour, alpha included, goes to material.color.
	/// </summary>
	public static void ChangeHairColor(GameObject hairObj, Color color)
	{
		if ( hairObj != null )
		{
			SkinnedMeshRenderer smr = hairObj.GetComponent<SkinnedMeshRenderer>();
			if ( smr != null )
			{
				if (smr.materials.Length > 1) // 脸部带毛发会有两个材质
				{
					color.a = 1;
					smr.materials[1].SetColor("_TintColor", color);
				}
				else
				{
					smr.material.color = color;
				}
			}
		}
	}
	
	/// <summary>
	/// Reads from the same material ChangeHairColor writes, and returns white when there is no
	/// object or renderer.
	/// </summary>
	public static Color GetHairColor(GameObject hairObj)
	{
		if ( hairObj != null )
		{
			SkinnedMeshRenderer smr = hairObj.GetComponent<SkinnedMeshRenderer>();
			if ( smr != null )
			{
				if (smr.materials.Length > 1) // 脸部带毛发会有两个材质
				{
					return smr.materials[1].GetColor("_TintColor");
				}
				else
				{
					return smr.material.color;
				}
			}
		}
		return Color.white;
	}

	/// <summary>
	/// Child i of All_Meshes/Body_Meshes, for i from 0 to 14, matches bit i of a mask. Example:
	/// shoesMask 0x0040 is bit 6, so child 6 is the shoes' part.
	/// </summary>
	const int bodyCount = 15; //所有身体部位的个数

	const int coatsMask = (0x4000 | 0x0800 | 0x0200 | 0x0080 | 0x0020 | 0x0010 | 0x0008); //衣服遮挡住的部位
	const int pantsMask = (0x0001 | 0x0002 | 0x0004 | 0x1000 | 0x2000); //裤子遮挡住的部位
	const int shoesMask = (0x0040); //鞋子遮挡住的部位
	/// <summary>
	/// Bit 20 lies outside the 15 child bits, so it toggles no mesh and is only tested for shoes.
	/// </summary>
	const int highHeelMask = (0x100000); //高跟鞋遮挡住的部位

	//身体从0~14部位

	private static int GetFieldMaskByType(string typeName)
	{
		if (typeName == "coats")
			return coatsMask;
		else if (typeName == "pants")
			return pantsMask;
		else if (typeName == "shoes")
			return shoesMask;
		// Types other than coats, pants and shoes get 0, which skips the part toggling and
		// high-heel handling.
		return 0;
	}

	/// <summary>
	/// Names the child object hidden when a type is set to NA. Hairs map to hair here but have no
	/// field mask.
	/// </summary>
	private static string GetPartNameByType(string typeName)
	{
		if (typeName == "coats")
			return "coat";
		else if (typeName == "pants")
			return "pants";
		else if (typeName == "shoes")
			return "shoes";
		else if (typeName == "hairs")
			return "hair";
		return string.Empty;
	}

	//用typename and detailname为gameobject设置资源
	public static void SetEquipmentWithTypeAndDetail(GameObject obj, string typeName, string detailName)
	{

		if (string.IsNullOrEmpty(detailName))
		{
			return;
		}
		
		SWLogUtil.Debug("[SetEquipmentWithTypeAndDetail] " + typeName + " " + detailName);

		try
		{

			bool isResourceLoaded = false;

			// Detail names are parts joined by '_', and the second part picks the action. Example:
			// "girl_a-b" gives changename "a-b", which is split into "a" and "b" for ChangeMesh,
			// while "girl_NA" hides the type's part. A name with no '_' gives an empty changename,
			// so nothing changes.
			string[] strArray = detailName.Split('_');
			AvatarClothes ac = obj.GetComponent<AvatarClothes>();
			string changename = strArray.Length > 1 ? strArray [1] : string.Empty;

			if (strArray.Length > 0)
			{
				if (changename.IndexOf ("-") > -1)
				{
					string[] coatNames = changename.Split ('-');
					isResourceLoaded = ac.ChangeMesh (detailName, coatNames [0], coatNames [1]);

					// When the mesh is not available, each bundle that may hold it is loaded. Each
					// successful load retries ChangeMesh and applies the body mask inside the
					// callback, while the block after this one sees isResourceLoaded false and
					// skips the mask.
					if (!isResourceLoaded)
					{
						SWLogUtil.Info ("SetEquipmentWithTypeAndDetail changenotsuc " + typeName + " " + detailName);

						List<string> allMayExistBundleName = MITEVEX.Kernel.SWServiceManager.getInstance ().EquipService.getAllMayExistBundleName (detailName); //获取所有可能包含这个detailname的assetbundle

						if(allMayExistBundleName != null && allMayExistBundleName.Count > 0) 
						{
							foreach(string bundleName in allMayExistBundleName)
							{
								SWLoadAssetBundle.GetInstance().LoadAssetBundle (bundleName, (suc)=>
								{
									SWLogUtil.Info("SetEquipmentWithTypeAndDetail " + bundleName + " " + suc.ToString() );
									
									if (suc) // 加载包成功
									{
										ac.ChangeMesh (detailName, coatNames [0], coatNames [1]);
										
										if (SWDebugSettings.EquipUseCloud)
										{
											if(suc)
											{
												int bodyMask = 0;
												if (suc)
												{
													bodyMask = (int)(MITEVEX.Kernel.SWServiceManager.getInstance().EquipService.getBodyMaskByName(detailName));
												}
												
												#region body mask
												Transform body = obj.transform.FindChild("All_Meshes/Body_Meshes");
												int partMask = GetFieldMaskByType(typeName);
												if (partMask > 0)
												{
													//实现女装连体裤功能
													if (detailName.StartsWith("girl") && typeName == "coats" && obj.transform.FindChild("pants").gameObject.activeSelf)
													{
														//显示黑色打底裤，让下摆不消失
														bodyMask |= 0x800;
													}
													
													for (int i = 0; i < bodyCount; ++i)
													{
														if ((bodyMask & (1 << i)) > 0)
														{
															body.GetChild(i).gameObject.SetActive(false);
														}
														else if ((partMask & (1 << i)) > 0)
														{
															body.GetChild(i).gameObject.SetActive(true);
														}
													}
													
													//高跟鞋对应的脚改变角度
													if (typeName == "shoes")
													{
														if ((bodyMask & highHeelMask) > 0)
														{
															SWAnimationConfig.SetHighHeelAvatar(obj);
														}
														else
														{
															SWAnimationConfig.SetNormalAvatar(obj);
														}
													}
												}
												#endregion
											}
										}
									}
								});
							}
						}
					}
				}
				else if (changename == "NA")
				{
					string partName = GetPartNameByType (typeName);
					if (!string.IsNullOrEmpty (partName))
					{
						Transform pa = ac.transform.FindChild (partName);
						if (pa != null)
						{
							pa.gameObject.SetActive (false);
							isResourceLoaded = true;
						}
					}
				}
			}

			if (SWDebugSettings.EquipUseCloud)
			{
				if(isResourceLoaded)
				{
					int bodyMask = 0;
					if (isResourceLoaded)
					{
						bodyMask = (int)(MITEVEX.Kernel.SWServiceManager.getInstance().EquipService.getBodyMaskByName(detailName));
					}
					
					#region body mask
					// Needs an All_Meshes/Body_Meshes child with at least bodyCount children;
					// GetChild throws otherwise and the catch below logs it.
					Transform body = obj.transform.FindChild("All_Meshes/Body_Meshes");
					int partMask = GetFieldMaskByType(typeName);
					if (partMask > 0)
					{
						//实现女装连体裤功能
						if (detailName.StartsWith("girl") && typeName == "coats" && obj.transform.FindChild("pants").gameObject.activeSelf)
						{
							//显示黑色打底裤，让下摆不消失
							bodyMask |= 0x800;
						}
						
						// A bit in the item's bodyMask hides that child. Otherwise a bit in the
						// type's own mask shows it, so parts uncovered by a swap come back while
						// other types' parts stay as they are. Example: shoes with bodyMask 0
						// re-activate child 6 and set the normal foot pose.
						for (int i = 0; i < bodyCount; ++i)
						{
							if ((bodyMask & (1 << i)) > 0)
							{
								body.GetChild(i).gameObject.SetActive(false);
							}
							else if ((partMask & (1 << i)) > 0)
							{
								body.GetChild(i).gameObject.SetActive(true);
							}
						}
						
						//高跟鞋对应的脚改变角度
						if (typeName == "shoes")
						{
							if ((bodyMask & highHeelMask) > 0)
							{
								SWAnimationConfig.SetHighHeelAvatar(obj);
							}
							else
							{
								SWAnimationConfig.SetNormalAvatar(obj);
							}
						}
					}
					#endregion
				}
			}
		}
		catch( Exception e )
		{
			SWLogUtil.Error("SetEquipmentWithTypeAndDetail exception " + e.ToString());
		}
	}
	
	//检测是否需要修改颜色 或者走云端流程
	public static void SetEquipmentWithTypeAndDetailCheckType(GameObject obj, string typeName, string detailName)
	{
		SWLogUtil.Debug("SetEquipment to detailName:" + detailName + " " + typeName + " " + obj.GetHashCode().ToString());
		
		// The hair tint is read before the hair is replaced and written back afterwards. This
		// happens only for two-material hair and only on the local path, since the cloud branch
		// below returns first.
		Color savedTint = Color.clear;
		bool hasSavedTint = false;
		if (typeName == "hairs")
		{
			Transform oriHairTransform = obj.transform.FindChild("hair");
			if (oriHairTransform != null)
			{
				SkinnedMeshRenderer hairSkinMeshRender = oriHairTransform.GetComponent<SkinnedMeshRenderer>();
				if (hairSkinMeshRender.materials.Length > 1) // 脸部带毛发会有两个材质
				{
					savedTint = GetHairColor(oriHairTransform.gameObject);
					hasSavedTint = true;
				}
			}
		}


		// Hair colour is applied at once and the method returns. The alpha passed is 0, which
		// ChangeHairColor raises to 1 for two-material hair.
		if (typeName == "haircolor" && !string.IsNullOrEmpty(detailName))
		{
			Transform hairTransform = obj.transform.FindChild("hair");
			Color hairColor = SWColorHelper.ReturnColorFromString(detailName);
			if (hairTransform != null)
			{
				ChangeHairColor(hairTransform.gameObject, new Color(hairColor.r, hairColor.g, hairColor.b, 0.0f));
			}
			return;
		}


		// Cloud items not yet downloaded are resolved on the IO thread; this method returns right
		// away and the item is applied later. initDressUpList runs as part of the condition,
		// before the download check.
		if (SWDebugSettings.EquipUseCloud && MITEVEX.Kernel.SWServiceManager.getInstance().EquipService.initDressUpList() && MITEVEX.Kernel.SWServiceManager.getInstance().EquipService.hasDownloadByCache (detailName) == false)
		{
			MITEVEX.Kernel.SWServiceManager.getInstance().ThreadMgr.IOThread.Post(() => {
				//getUrlByName做了文件检查,因为这个函数是在工作线程执行的，相应的文件io在工作线程做避免卡住主线程
				string equipUrl = MITEVEX.Kernel.SWServiceManager.getInstance ().EquipService.getUrlByName (detailName);

				// Without a URL, the item falls back to the local path, posted to the main thread
				// where the Unity objects are changed; suits get no such fallback.
				if(string.IsNullOrEmpty(equipUrl) && typeName != "suit")
				{
					MITEVEX.Kernel.SWServiceManager.getInstance().ThreadMgr.MainThread.Post(() =>
					{
						SetEquipmentWithTypeAndDetail(obj, typeName, detailName);
					});
					
					return;
				}

				if(SWDressDownMgr.GetInstance().TryDownloadWithGameobj(equipUrl, detailName, typeName, obj ))
				{

				}
			});
			return;
		}

		// A suit name is a prefix followed by item parts, and each later part becomes its own
		// item. Example: "x_coat1_p2" applies ("coats", "x_coat1") then ("pants", "x_p2"), since
		// any part without "coat" counts as pants.
		if(typeName == "suit")
		{			
			string newtypename = string.Empty;
			string[] strArray = detailName.Split('_');
			ArrayList array = new ArrayList(strArray);
			for (int t= 0; t < array.Count; t++)
			{
				if (t >0)
				{
					if (array[t].ToString().IndexOf("coat")>-1)
					{
						newtypename = "coats";
					}
					else
					{
						newtypename = "pants";	
					}
					SetEquipmentWithTypeAndDetail(obj, newtypename, array[0].ToString() + "_" + array[t].ToString());
				}
			}
		}
		else
		{
			SetEquipmentWithTypeAndDetail(obj, typeName, detailName);
		}//有typename,可以用普通方法
		
		if (typeName == "hairs")
		{
			if (hasSavedTint)
			{
				Transform newHairTransform = obj.transform.FindChild("hair");
				if (newHairTransform != null)
				{
					ChangeHairColor(newHairTransform.gameObject, savedTint);
				}
			}
		}
	}
	
	//json数据中有对应的typename and detailname为gameobject设置资源
	public static void SetEquipmentWithJsonNode(GameObject obj, JSONNode json)
	{
		if (json == null)
		{
			return;
		}
		
		// Every key from SWKeyManager is visited. A key missing from the JSON is passed on with an
		// empty detail name.
		int count = SWKeyManager.GetEquipmentTypeKeys().Length;
		for (int i = 0; i < count; ++i)
		{
			string type = SWKeyManager.GetEquipmentTypeKeys()[i];
			if (!string.IsNullOrEmpty(type))
			{
				string detailName = string.Empty;
				if (json[type] != null)
				{
					detailName = json[type].Value;
				}
				SetEquipmentWithTypeAndDetailCheckType(obj, type, detailName);
			}
		}
	}
}
