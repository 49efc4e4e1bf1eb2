// Scene "DialogBox" (not in the build list), loaded on top of a scene by the dialog's callers: the message
// and the confirm, deny and acknowledgement buttons of UIDialogBox.
using UnityEngine;
using UnityEngine.UI;

public static partial class GameHost
{
    static void RegisterDialogBox()
    {
        Engine.RegisterScene("DialogBox", -1, () =>
        {
            Transform canvas = Add<Canvas>("DialogCanvas").transform;
            UIDialogBox box = Add<UIDialogBox>("DialogBox", canvas);
            Set(box, "notificationText", Label("Notification", box.transform));
            Set(box, "confirmButton", DialogButton("ConfirmButton", box.transform, box.Confirm, "Yes"));
            Set(box, "denyButton", DialogButton("DenyButton", box.transform, box.Deny, "No"));
            Set(box, "acknowledgeButton", DialogButton("AcknowledgeButton", box.transform, box.Acknowledge, "OK"));
        });
    }

    static GameObject DialogButton(string name, Transform parent, UnityEngine.Events.UnityAction onClick, string caption)
    {
        Button button = Button(name, parent, onClick);
        Label("Text", button.transform, caption);
        return button.gameObject;
    }
}
