// Scene 2, "BigSpin": the prize wheel, shown on start, and the reward dialog its spin opens.
using QuadeRex;
using UnityEngine;

namespace Scenes
{
    public static class BigSpinScene
    {
        public static void Build()
        {
            // The background, the wheel and the reward dialog are all built under this one UI
            // root.
            var root = Kit.Ui("BigSpin");
            Kit.Image("Background", root, "Big Spin background");
            // The wheel's BigSpinController shows it on Start, since this scene is the Big Spin
            // build index.
            Wheel("BigSpinWheel", root);

            // BigSpinController looks up DailyReturnUI with FindObjectOfType when a spin ends, so
            // this dialog must exist in the scene.
            var element = Kit.Element("DailyReturnUI", root, PreloadScene.UI, nameof(DailyReturnUI));
            Kit.Label("Title", element.transform, "You won!");
            var amount = Kit.Label("WinAmount", element.transform);
            var collect = Kit.UIButton("CollectReward", element.transform, GameConstants.COLLECT);
            var twice = Kit.UIButton("DoubleReward", element.transform, "Double it");
            // The dialog's win amount label and its two buttons are handed to DailyReturnUI by
            // field name.
            var reward = element.gameObject.AddComponent<DailyReturnUI>()
                .Set("TextWinAmount", amount).Set("ButtonCollect", collect).Set("ButtonDouble", twice);
            collect.OnClick.AddListener(reward.CollectReward);
            twice.OnClick.AddListener(reward.DoubleReward);
            // The same more-games screen that MainMenuScene builds is added here too.
            MainMenuScene.MoreGames(root);
        }

        // The prize wheel screen: the turning disc with its wedges, a pointer and the spin button.
        public static BigSpinController Wheel(string name, Transform parent)
        {
            var element = Kit.Element(name, parent, PreloadScene.UI, name);
            var disc = Kit.Image("Wheel", element.transform, "Prize wheel");
            Kit.Image("Pointer", element.transform, "Wheel pointer");
            // The spinner reads the WheelConfig text and turns the Wheel image's transform, while
            // the pointer image stays still above it.
            var spinner = element.gameObject.AddComponent<WheelSpinner>()
                .Set("wheelConfig", Kit.Text("WheelConfig")).Set("wheel", disc.transform);
            var spin = Kit.UIButton("Spin", element.transform, "SPIN");
            // The controller is added last, once the spinner and the spin button it refers to
            // exist.
            return element.gameObject.AddComponent<BigSpinController>().Set("Spinner", spinner).Set("ButtonSpin", spin);
        }
    }
}
