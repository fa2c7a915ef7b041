/*
 * Opens the device's mail app with a message to the feedback address.
 */
using System;
using UnityEngine;

public class MailSender
{
    private const string FeedbackAddress = "YOUR_FEEDBACK_EMAIL";

    public static void SendFeedBackMail(string subject, string body)
    {
        Application.OpenURL("mailto:" + FeedbackAddress + "?subject=" + Uri.EscapeDataString(subject)
            + "&body=" + Uri.EscapeDataString(body));
    }
}
