/// <summary>
/// Routes an emotion click to the talk or profile scene controller by the shared static
/// clickEmotionType, ignoring other values.
/// </summary>
public class CommonEmotionPanelScript : SWBaseMononBehaviour {

	public static string clickEmotionType = "talk";
	
	public void OnClickEmotionCheckType(int eType){
		switch (clickEmotionType) {
		case "talk":
			TalkSceneController.GetInstance().OnClickEmotion(eType);
			break;
		case "profile":
			ProfileSceneController.GetInstance().OnClickEmotion(eType);
			break;
		}
	}
	
}
