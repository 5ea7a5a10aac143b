/*
 * Debug panel that lists every graphics setting in a dropdown, applies the chosen one as the
 * platform quality override, and scales dynamic-resolution buffers by a slider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class GUI_DebugQuality : MonoBehaviour
{
  public Dropdown QualityDropDown;

  public Slider ResolutionSlider;

  public Text ScaleValue;

  private void OnEnable()
  {
    // Options follow Enum.GetNames order, so a dropdown index is cast straight to the setting.
    this.QualityDropDown.options = ((IEnumerable<string>) Enum.GetNames(typeof (PlatformGraphicsSetting))).Select<string, Dropdown.OptionData>((Func<string, Dropdown.OptionData>) (settingName => new Dropdown.OptionData(settingName))).ToList<Dropdown.OptionData>();
    this.ScaleValue.text = "1.0";
  }

  public void QualityDropDownChanged(int index)
  {
    PlatformInterface.QualityOverride = (PlatformGraphicsSetting) index;
  }

  public void SliderChanged()
  {
    // Both axes use the same factor, keeping the aspect ratio.
    ScalableBufferManager.ResizeBuffers(this.ResolutionSlider.value, this.ResolutionSlider.value);
    // "N" gives two decimals, e.g. 0.5 shows "0.50".
    this.ScaleValue.text = this.ResolutionSlider.value.ToString("N");
  }
}
