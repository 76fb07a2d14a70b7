/*
 * Unity UI Slider subclass that adds and overrides nothing.
 */
using UnityEngine.UI;


public class TkSlider : Slider
{ 
}
