/*
 * Holds the shared state for a dialog box that is shown elsewhere: three callbacks, a decision
 * flag, a message and two display flags, each stored and read through plain getters and setters. A
 * caller fills this state in before the dialog opens, as SearchResultLevel does before loading the
 * "DialogBox" scene additively. UpdateDialogUI and HideChoices only forward to the UIDialogBox
 * registered through SetDialogBoxUI, so that registration must happen before either is called.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DialogManager : ManagerBehaviour<DialogManager>
{
    Action confirmAction;
    Action denyAction;
    Action acknowledgementAction;

    bool needsDecision;
    string notification;

    // Determines if the affirmative / negative options display
    bool showChoicesImmediately = true;

    // Determines if clicking on an option closes the window
    bool closeAfterChoosing = true;

    // UI reference
    UIDialogBox dialogBoxUI;

    /// <summary>
    /// Returns a new list in the fixed order confirm, deny, acknowledgement, and any entry may be
    /// null; replacing entries in the list does not change the stored callbacks.
    /// </summary>
    public List<Action> GetDialogActions()
    {
        List<Action> actions = new List<Action>
        {
            confirmAction, denyAction, acknowledgementAction
        };

        return actions;
    }

    /// <summary>
    /// Unused callbacks are null, passed or left out. The values stay until the next call.
    /// </summary>
    public void SetDialogActions(Action confirmation, Action denial = null, Action acknowledgement = null)
    {
        confirmAction = confirmation;
        denyAction = denial;
        acknowledgementAction = acknowledgement;
    }

    public bool GetDecisionFlag()
    {
        return needsDecision;
    }

    public void SetDecisionFlag(bool flag)
    {
        needsDecision = flag;
    }

    public bool GetImmediateDisplayFlag()
    {
        return showChoicesImmediately;
    }

    public void SetImmediateDisplayFlag(bool flag)
    {
        showChoicesImmediately = flag;
    }

    public bool GetClosingFlag()
    {
        return closeAfterChoosing;
    }

    public void SetClosingFlag(bool flag)
    {
        closeAfterChoosing = flag;
    }

    public string GetNotification()
    {
        return notification;
    }

    public void SetNotification(string message)
    {
        notification = message;
    }

    /// <summary>
    /// Needs SetDialogBoxUI to have been called first, because dialogBoxUI starts out unset.
    /// </summary>
    public void UpdateDialogUI()
    {
        dialogBoxUI.UpdateDialogUI();
    }

    public void HideChoices()
    {
        dialogBoxUI.HideChoices();
    }

    public void SetDialogBoxUI(UIDialogBox dialogBoxUI)
    {
        this.dialogBoxUI = dialogBoxUI;
    }
}
