/*
 * Wraps an input field with a clear button that grows in when there is text and shrinks away when
 * the field is empty. Other code can read the text or react when editing ends.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class FindLocation_InputField : MonoBehaviour {
    public InputField InputField;
    public Button ClearTextButton;

    public void Start () {
        ClearTextButton.onClick.AddListener(() =>
        {
            ClearText();
        });

        InputField.onValueChanged.AddListener((string a) =>
        {
            OnValueChanged();
        });

        // The button starts hidden at zero scale; OnValueChanged scales it up once text is typed.
        ClearTextButton.transform.localScale = new Vector3(0, 0, 0);
    }

    public void OnValueChanged()
    {
        // Any non-empty text gives full scale and empty text gives zero, tweened over 0.5 seconds.
        Vector3 newScale = InputField.text.Length > 0 ?
            new Vector3(1, 1, 1) : new Vector3(0, 0, 0);
        iTween.ScaleTo(ClearTextButton.gameObject, newScale, 0.5f);
    }

    public void ClearText()
    {
        // Assigning the text raises onValueChanged, so the clear button shrinks back through
        // OnValueChanged.
        InputField.text = string.Empty;
    }

    public string GetInputText()
    {
        return InputField.text;
    }

    public void AddListenedOnDoneEdit(UnityAction action)
    {
        // Each call adds another listener; the edited string is discarded and the action runs with
        // no arguments.
        InputField.onEndEdit.AddListener((string a) => {
            action();
        });
    }
}
