// The settings screen (Settings): drawer and doubles toggles, the addition and subtraction range sliders,
// the return button.
using Selbenix.Framework;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// Builds the settings screen: two toggles, a return button and two range choosers, whose
    /// sliders are also handed to the manager one by one.
    /// </summary>
    public static class SettingsPanel
    {
        public static GameObject Build(Transform parent)
        {
            GameObject panel = SceneKit.Panel(parent, "Settings");
            SettingMenuManager manager = panel.AddComponent<SettingMenuManager>();
            manager.m_buttonSound = "click";
            manager.m_toggleOnKey = "toggleOn";
            manager.m_toggleOffKey = "toggleOff";
            // Both toggles are state buttons. Their on and off looks are named by toggleOn and
            // toggleOff.
            manager.m_iSeeVirtualDrawer = SceneKit.StateButton(panel.transform, "DrawerButton");
            manager.m_iPlayWithDouble = SceneKit.StateButton(panel.transform, "DoublesButton");
            manager.m_returnButton = SceneKit.Button(panel.transform, "ReturnButton");
            // The addition range runs from 1 to 19 and the subtraction range from 1 to 10.
            manager.m_boardAdditionSliderManager = Range(panel.transform, "AdditionRange", 19);
            // The manager's min and max slider fields take the very sliders inside the range
            // chooser, not new ones.
            manager.m_minSliderAddition = manager.m_boardAdditionSliderManager.m_minSlider;
            manager.m_maxSliderAddition = manager.m_boardAdditionSliderManager.m_maxSlider;
            manager.m_boardSubtractionSliderManager = Range(panel.transform, "SubtractionRange", 10);
            manager.m_minSliderSubtraction = manager.m_boardSubtractionSliderManager.m_minSlider;
            manager.m_maxSliderSubtraction = manager.m_boardSubtractionSliderManager.m_maxSlider;
            return panel;
        }

        /// <summary>A range chooser from 1 to max: its MinSlider and MaxSlider.</summary>
        private static SliderManager Range(Transform parent, string name, int max)
        {
            // Each chooser holds a MinSlider and a MaxSlider, both UISliders, with fixed bounds of
            // 1 and max.
            SliderManager range = SceneKit.Obj(parent, name).AddComponent<SliderManager>();
            range.m_minSlider = SceneKit.Obj(range.transform, "MinSlider", typeof(UISlider)).GetComponent<UISlider>();
            range.m_maxSlider = SceneKit.Obj(range.transform, "MaxSlider", typeof(UISlider)).GetComponent<UISlider>();
            range.m_minValue = 1;
            range.m_maxValue = max;
            return range;
        }
    }
}
