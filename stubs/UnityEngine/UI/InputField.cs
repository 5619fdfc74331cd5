// Stand-in for Unity's UnityEngine.UI.InputField: the edited text and whether it has been focused for typing.
namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        public string text { get; set; } = "";
        public bool isFocused { get; private set; }

        public void ActivateInputField() { isFocused = true; }
    }
}
