/*
 * A feedback popup with a star rating, a message field and a send button that mails the rating,
 * the text and the collected log. It starts at zero scale. It grows to full size when shown and
 * shrinks back when hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class Feedback_UIPopUp : BaseUIPopUp
{
    public Image[] RatingStars;
    public InputField MessageBodyInput;
    public int Rating;

    public Button SendButton;
    public Sprite EnabledStar;
    public Sprite DisabledStar;

    protected void Start()
    {
        transform.localScale = Vector3.zero;
        // Checked on every edit, so the send button follows the text as the user types.
        MessageBodyInput.onValueChanged.AddListener((a) => OnInputChanged());
    }

    void OnInputChanged()
    {
        // The send button needs at least two characters; "a" leaves it disabled and "ab" enables
        // it.
        SendButton.interactable = (MessageBodyInput.text.Length > 1);
    }

    public void OnChangeRating(int newRating)
    {
        Rating = newRating;
        // Stars whose index is below the rating use EnabledStar, so rating 3 lights indices 0, 1
        // and 2 and dims the rest.
        for (int i = 0; i < RatingStars.Length; i++)
        {
            RatingStars[i].sprite = (i < Rating) ? EnabledStar : DisabledStar;
        }
    }

    public void OnSendPressed()
    {
        // The punch effects play on every press, even when the empty-text check below stops the
        // send.
        iTween.PunchScale(SendButton.gameObject, new Vector3(-0.2f,-0.2f,-0.2f), 0.3f);
        iTween.PunchPosition(SendButton.gameObject, new Vector3(0.1f, 0.1f, 0.1f), 0.3f);

        if (string.Empty.Equals(MessageBodyInput.text))
        {
            return;
        }
        MailSender.SendFeedBackMail("User Feedback", WriteMessage());
    }

    public string WriteMessage()
    {
        string message = string.Format("\nRating: {0}\n\n{1}\n\n________________________\n{2}",Rating, MessageBodyInput.text, LogCollector.GetLog());
        return message;
    }
    public override void OnShowPopup()
    {
        base.OnShowPopup();
        iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f),
            "time", 0.3f));
    }
    /// <summary>
    /// Only shrinks to zero over 0.1 s; the GameObject stays active.
    /// </summary>
    public override void OnHidePopup()
    {
        iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(0f, 0f, 0f),
            "time", 0.1f));
    }
}
