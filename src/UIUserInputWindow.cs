/*
 * Popup that asks the player for a line of text. OpenPopup sets the prompt, placeholder, character
 * limit and starting text. Typed characters are filtered so the text never starts with a space or
 * holds two spaces in a row. Submitting, by button or Enter, passes non-empty text to the callback
 * as CustomData and closes. The submit button is grey while the field is empty.
 */
using Coffee.UIEffects;
using System;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIUserInputWindow : UIPopupWindow
{
    public TMP_Text textElement;
    public TMP_InputField inputField;
    public TMP_Text placeHolderElement;
    public Image buttonImage;

    private const string VALID_SYMBOLS =
        "a-zA-ZА-Яа-яЁёЄєЇїÄäÖöÜüẞßÀàÂâÆæÇçÉéÈèÊêËëÎîÏïÔôŒœÙùÛûÜüŸÿàèéìíòóùúÁáÉéÍíÑñÓóÚúÜü" +
        "¿¿ÇçĞğÖöŞşÜüÆæØøÅåÃÁÀÂÇÉÊÍÕÓÔÚÜãáàâçéêíõóôúü0-9_ ";
    private Regex _symbolsRegex = new Regex($"^[{VALID_SYMBOLS}]*$");
    private Regex _firstNoSpaceRegex = new Regex("^[^ ]");
    private Regex _multipleSpaces = new Regex("[ ]{2,}");
    private string initialValue = string.Empty;

    protected override void CreateWindow()
    {
        base.CreateWindow();
        // Sets the grey state before any typing, and then recolours on each change of the field.
        UpdateSubmitButtonSprite(string.Empty);
        inputField.onValueChanged.AddListener(UpdateSubmitButtonSprite);
        inputField.onValidateInput = OnValidateInput;
    }

    public void OnStartInputs()
    {
        inputField.text = string.Empty;
    }

    /// <summary>
    /// Escape restores the starting value and submits it. If that value is empty, submit does
    /// nothing and the popup stays open.
    /// </summary>
    public override void TryCloseWindowByEscapeButton()
    {
        inputField.text = initialValue;
        OnSubmitButtonClick();
    }

    public void OpenPopup(Action<PopupCallbackParameters> callback, UserInputPopupParameters parameters)
    {
        UpdateSubmitButtonSprite(string.Empty);
        placeHolderElement.text = Language.Get("EnterText", "Dialogues");
        textElement.text = parameters.Text;
        OpenPopup(callback, false);
        // The limit and the text are set after the base OpenPopup call.
        inputField.characterLimit = parameters.CharacterLimit;
        if (!string.IsNullOrEmpty(parameters.InitialValue))
        {
            inputField.text = parameters.InitialValue;
            initialValue = parameters.InitialValue;
        }
        else
        {
            inputField.text = string.Empty;
            initialValue = string.Empty;
        }
    }

    public void OnSubmitButtonClick()
    {
        // Empty text or a missing callback leaves the popup open with nothing reported.
        if (!IsInputValid()) return;
        if (_callback == null) return;
        _callback.Invoke(new PopupCallbackParameters 
        { 
            CallbackType = PopupCallbackType.Accepted,
            CustomData = inputField.text 
        });
        CloseWindow();
    }

    /// <summary>
    /// The argument is ignored; validity is read from the field itself.
    /// </summary>
    private void UpdateSubmitButtonSprite(string arg0)
    {
        buttonImage.color = IsInputValid() ? Color.white : Color.grey;
    }

    private bool IsInputValid()
    {
        return !string.IsNullOrEmpty(inputField.text);
    }

    /// <summary>
    /// Tests the text as it would be with ch inserted, and returns '\0' to reject ch. For example,
    /// "ab" plus a space gives "ab " and is accepted. A second space gives "ab  " and is rejected,
    /// and a leading space is rejected as well.
    /// </summary>
    private char OnValidateInput(string text, int charIndex, char ch)
    {
        string rezult = text.Insert(charIndex, ch.ToString());
        if (_firstNoSpaceRegex.IsMatch(rezult))
        {
            if (_multipleSpaces.IsMatch(rezult))
                return '\0';

            return ch;
        }
        else
        {
            return '\0';
        }
    }

    void Update()
    {
        // Checked every frame while the component is active, so either Enter key submits.
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            OnSubmitButtonClick();
        }
    }
}
/// <summary>
/// Text becomes the prompt and CharacterLimit is applied to the input field. InitialValue is
/// prefilled and restored on Escape.
/// </summary>
public class UserInputPopupParameters
{
    public string Text { get; set; }
    public int CharacterLimit { get; set; }
    public string InitialValue { get; set; }
}
