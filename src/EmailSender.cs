using System;
using UnityEngine;

/// <summary>
/// Hands an e-mail with the picture file to the device's mail application.
/// </summary>
public static class EmailSender
{
    public static void SharedEmail(string subject, string message, string attachmentPath)
    {
        Application.OpenURL("mailto:?subject=" + Uri.EscapeDataString(subject)
                            + "&body=" + Uri.EscapeDataString(message)
                            + "&attachment=" + Uri.EscapeDataString("file://" + attachmentPath));
    }
}
