/// <summary>
/// Holds a user's avatar profile: name, id, model name and face JSON as fields, with the head
/// texture paths and body colour JSON behind getters and setters. WXCCopy builds a separate
/// ProfileInfo carrying the same name, id, model, head texture URL, body colour and face values.
/// </summary>
public class ProfileInfo
{
	private string headTextureURL;
	private string headSmallTextureURL;
	private string bodyColorParamJson;

	public string userName;
	public int uuid;
	public string modelName;
	public string faceVertexJson;

	public void setHeadTextureURL(string url)
	{
		headTextureURL = url;
	}

	public string getHeadTextureURL()
	{
		return this.headTextureURL;
	}

	public void setHeadSmallTextureURL(string url)
	{
		headSmallTextureURL = url;
	}

	public string getHeadSmallTextureURL()
	{
		return this.headSmallTextureURL;
	}

	public void setBodyColorParamJson(string json)
	{
		bodyColorParamJson = json;
	}

	public string getBodyColorParamJson()
	{
		return this.bodyColorParamJson;
	}

	public ProfileInfo WXCCopy()
	{
		ProfileInfo info=new ProfileInfo();
		info.userName = this.userName;
		info.uuid = this.uuid;
		info.modelName = this.modelName;
		info.headTextureURL = this.headTextureURL;
		info.bodyColorParamJson = this.bodyColorParamJson;
		info.faceVertexJson = this.faceVertexJson;
		return info;
	}
}
