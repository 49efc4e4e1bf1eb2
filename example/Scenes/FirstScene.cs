// Scene 0: first-run options, the loading screen, the language labels and the quit prompt.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class GameHost
{
    /// <summary>
    /// Each type here becomes a component on its own label, and the label's object is named after
    /// the type with its first nine characters dropped, so TranslateBack gives "Back". A type name
    /// shorter than "Translate" would make Substring throw.
    /// </summary>
    static readonly Type[] LabelScripts =
    {
        typeof(TranslateAlwaysActive), typeof(TranslateAreYouSure), typeof(TranslateAutoStart), typeof(TranslateBack),
        typeof(TranslateBackground), typeof(TranslateBackgroundAnimation), typeof(TranslateBackgroundColor),
        typeof(TranslateBeat1stAttempt), typeof(TranslateBeatLevel), typeof(TranslateBeatPractice), typeof(TranslateBossBattle),
        typeof(TranslateBottomSpikesAnimation), typeof(TranslateCameraAnimation), typeof(TranslateCenterGroup),
        typeof(TranslateClockwise), typeof(TranslateColorAnimation),
    };

    static void RegisterFirstScene()
    {
        Engine.RegisterScene("Loading", 0, () =>
        {
            MainCamera();
            Obj("InitOptions", null, typeof(InitOptions));
            Transform canvas = Add<Canvas>("Canvas").transform;
            Label("LoadingTip", canvas).gameObject.AddComponent<LoadingScript>();
            Text loading = Label("LoadingText", canvas, "Loading");
            // The LoadingTextWait component is handed the same Text it is attached to.
            loading.gameObject.AddComponent<LoadingTextWait>().txt = loading;
            Transform labels = Obj("Labels", canvas).transform;
            foreach (Type script in LabelScripts)
            {
                Text label = Label(script.Name.Substring("Translate".Length), labels, "-");
                // AddComponent(Type) returns a plain Component, so the script's txt field is
                // pointed at its own label by name rather than through a typed reference.
                Set(label.gameObject.AddComponent(script), "txt", label);
            }
            ExitGameScript prompt = Add<ExitGameScript>("ExitPrompt", canvas);
            // Both answers are children of the prompt and call that prompt's own YesButton and
            // NoButton handlers.
            Button("YesButton", prompt.transform, prompt.YesButton);
            Button("NoButton", prompt.transform, prompt.NoButton);
        });
    }
}
