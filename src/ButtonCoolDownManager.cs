/*
 * Runs a cooldown timer that sets the fill of every listed button image and reports completion.
 * SetStartTime starts it, and Update advances it by frame time until IsComplete. Holding the mouse
 * button for 0.15 s or more makes the timer run three times as fast. A press released sooner marks
 * a tap that CanTouch reports.
 */
using UnityEngine;

using UnityEngine.UI;
public class ButtonCoolDownManager : MonoBehaviour
{
    public ButtonCoolDown[] _listButtonCoolDown;
    private float _timer = 0f;
    private float _timeFill = 0f;
    private float _timeHold = 0f;
    private int _stateHold = 0;
    private bool _isStart = false;
    private int _fillMode = 0;

    private bool canTouch = false;
    public void Reset()
    {
        _isStart = false;
        _stateHold = 0;
    }
    /// <summary>
    /// The initial fill is set to fillMode itself, so mode 0 starts empty and fills up while mode 1
    /// starts full and drains. A time of 0 completes on the first update.
    /// </summary>
    public void SetStartTime(float time,int fillMode)
    {
        _stateHold = 0;
        _isStart = true;
        _timeHold = 0;
        _timer = 0f;
        _timeFill = time;
        _fillMode = fillMode;
        canTouch = false;
        for (int i = 0; i < _listButtonCoolDown.Length; i++)
        {
            _listButtonCoolDown[i]._coolDown.fillAmount = _fillMode;
        }
    }
    /// <summary>
    /// Fill is elapsed over total, clamped to 0..1. For example, with _timeFill 2 and _timer 0.5
    /// the fill is 0.25 in mode 0 and 0.75 in other modes. Completion stops Update from advancing
    /// further.
    /// </summary>
    public void SetTimer(float time)
    {
        _timer += time;
        float fillAmout = _timer / _timeFill;
        if (fillAmout < 0)
            fillAmout = 0f;
        if (fillAmout > 1f)
            fillAmout = 1f;
        for (int i = 0; i < _listButtonCoolDown.Length; i++)
        {
            if(_fillMode == 0)
            {
                _listButtonCoolDown[i]._coolDown.fillAmount = fillAmout;
            }
            else
            {
                _listButtonCoolDown[i]._coolDown.fillAmount = 1f - fillAmout;
            }
        }
        if (IsComplete())
        {
            _isStart = false;
        }
    }
    public bool IsComplete()
    {
        if (_timer >= _timeFill)
        {
            return true;
        }
        return false;
    }
    public bool CanTouch()
    {
        return canTouch;
    }
    public void SetTouch(bool val)
    {
        canTouch = val;
    }
    public void Stop()
    {
        _isStart = false;
    }
    private void Update()
    {
        if (_isStart)
        {
            // A new press starts measuring the hold and clears any earlier tap.
            if (Input.GetMouseButtonDown(0))
            {
                _timeHold = 0;
                _stateHold = 1;
                canTouch = false;
            }
            else if (Input.GetMouseButton(0))
            {
                if(_stateHold == 1)
                {
                    _timeHold += Time.deltaTime;
                    // After 0.15 s the press counts as a hold and switches to fast mode.
                    if(_timeHold >= 0.15)
                    {
                        _stateHold = 2;
                    }
                }
            }
            else if (Input.GetMouseButtonUp(0))
            {
                // A release before 0.15 s counts as a tap; releasing after a hold does not.
                if(_stateHold == 1)
                {
                    canTouch = true;
                }
                _stateHold = 0;
            }
            SetTimer(Time.deltaTime);
            // The extra call adds two more frame times, so a hold advances the timer at three
            // times normal speed.
            if (_stateHold == 2)
            {
                SetTimer(Time.deltaTime * 2);
            }
        }
    }
}
