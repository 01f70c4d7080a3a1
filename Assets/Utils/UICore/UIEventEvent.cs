/*
 * Declares event kinds for buttons, sliders, timers, options and CButton touches, plus five
 * control types.
 */
using UnityEngine;

public enum UIEventEvent{
	ButtonTapped,
	SliderValueChanged,
	
	TimerTapBegin,
	TimerTapUpdate,
	TimerTapEnd,
	
	OptionSelected,
	OptionUnselected,
	
	CButton_Touched,
	CButton_Detouched,
	CButton_Canceled,
	CButton_Moved
}

public enum UIEventType{

	TapButton,
	SliderVertical,
	SliderHorizontal,
	TapTimerButton,
	OptionButton

}
