/*
 * Records the main character's position, rotation and input actions on every physics step, saves
 * them with BinaryFormatter, and replays such a list to drive MainCharacter during a timed intro.
 * An integer State controls the mode: 0 is idle, 101 is recording, 111 is replaying, 112 means
 * replay has ended, and EndRecord sets 102 during replay. FixedUpdate adds one frame while
 * recording or applies one frame while replaying. Alongside the replay, a coroutine fades a fixed
 * sequence of intro texts in and out. ListAutoPlayPosition must hold frames before StartPlayRecord
 * is called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System;
using Debug = UnityEngine.Debug;

public class AutoPlayAction : MonoBehaviour
{
    public static AutoPlayAction _this;
    public enum enumDesignMode
    {
        ModeNormal = 0,
        ModeRecord,
        ModeForcePlayRecord,
    }
    public enumDesignMode DesignMode = enumDesignMode.ModeNormal;
    /// <summary>
    /// Keeps a vector as three plain floats so a recording can go through BinaryFormatter;
    /// GetVector3 rebuilds the Unity vector.
    /// </summary>
    [Serializable]
    public class Vector3Store
    {
        public float x;
        public float y;
        public float z;
        public Vector3Store(float _x, float _y, float _z)
        {
            x = _x;
            y = _y;
            z = _z;
        }
        public Vector3 GetVector3()
        {
            return new Vector3(x, y, z);
        }
    }
    /// <summary>
    /// Begin and end values come in pairs that map to MainCharacter's press and release calls
    /// during replay.
    /// </summary>
    public enum enumAutoPlayAction
    {
        none = 0, jump, jumpEnd, left, leftEnd, right, rightEnd,
    }
    /// <summary>
    /// One physics step of a recording, holding at most one action.
    /// </summary>
    [Serializable]
    public class AutoPlayPositionStore
    {
        public Vector3Store Position;
        public Vector3Store Eul;
        public enumAutoPlayAction Action;
    }
    public List<AutoPlayPositionStore> ListAutoPlayPosition;
    /// <summary>
    /// Mode code as listed for the class; the idle value is 0.
    /// </summary>
    int State;
    public CanvasGroup[] ListIntroText;
    public int IndexModelIntro = 1;
    void Awake()
    {
        _this = this;
    }
    /// <summary>
    /// Gives a fresh empty list and returns to idle; call it before StartRecord so frames go into a
    /// new recording.
    /// </summary>
    public void Init()
    {
        ListAutoPlayPosition = new List<AutoPlayPositionStore>();
        State = 0;
    }
    /// <summary>
    /// Ignored unless recording. The action starts as none and AddAction may fill it in later in
    /// the same step.
    /// </summary>
    public void AddPosition(Vector3 position, Vector3 Eul)
    {
        if (State == 101)
        {
            AutoPlayPositionStore store = new AutoPlayPositionStore();
            store.Position = new Vector3Store(position.x, position.y, position.z);
            store.Eul = new Vector3Store(Eul.x, Eul.y, Eul.z);
            store.Action = enumAutoPlayAction.none;
            ListAutoPlayPosition.Add(store);
        }
    }
    /// <summary>
    /// Attaches the action to the most recent frame, so at least one frame must already be
    /// recorded. A second action in the same physics step is refused, and Debug.Break pauses the
    /// editor so the take can be recorded again.
    /// </summary>
    public void AddAction(enumAutoPlayAction action)
    {
        if (State == 101)
        {
            AutoPlayPositionStore store = ListAutoPlayPosition[ListAutoPlayPosition.Count - 1];
            if (store.Action == enumAutoPlayAction.none)
            {
                store.Action = action;
            }
            else
            {
                Debug.Log("Slow hand pls, Record again -.-' !!!!");
                Debug.Break();
            }
        }
    }
    public void StartRecord()
    {
        State = 101;
    }
    /// <summary>
    /// While recording, this writes the list to disk and goes idle. During replay it sets 102,
    /// which stops FixedUpdate from applying frames and keeps the intro coroutine from switching to
    /// 112.
    /// </summary>
    public void EndRecord()
    {
        if (State == 101)
        {
            State = 0;
            BinaryFormatter bf = new BinaryFormatter();
            // The path is relative, so it is resolved against the process's current working
            // directory.
            Stream stream = File.Create("Assets/GamePlay/Resources/Design/recordPlay.txt");
            bf.Serialize(stream, ListAutoPlayPosition);
            stream.Close();
        }
        else if(State == 111)
        {
            State = 102;
        }
    }
    int currentIndex = 0;

    /// <summary>
    /// Restarts from the first frame. Gravity is switched off so physics does not pull the
    /// character between positions set from the recording. The intro text coroutine runs alongside
    /// the replay.
    /// </summary>
    public void StartPlayRecord()
    {
        State = 11;
        currentIndex = 0;
        State = 111;
        MainCharacter._this._rigidbody.useGravity = false;
        StartCoroutine(PlayAnimIntroText());
    }
    public bool IsPlayingRecord()
    {
        return State == 111;
    }
    /// <summary>
    /// Applies one recorded frame and replays its action. When the last frame has been used, it
    /// switches to 112 so FixedUpdate stops. An empty list would fail on the first step.
    /// </summary>
    void UpdatePlayRecordPosition()
    {
        AutoPlayPositionStore store = ListAutoPlayPosition[currentIndex];
        MainCharacter._this._transform.position = store.Position.GetVector3();
        MainCharacter._this._transform.eulerAngles = store.Eul.GetVector3();
        switch (store.Action)
        {
            case enumAutoPlayAction.jump:
                {
                    MainCharacter._this.Jump();
                }
                break;
            case enumAutoPlayAction.jumpEnd:
                {
                    MainCharacter._this.JumpEnd();
                }
                break;
            case enumAutoPlayAction.left:
                {
                    MainCharacter._this.TouchLeftBegin();
                }
                break;
            case enumAutoPlayAction.leftEnd:
                {
                    MainCharacter._this.TouchLeftEnd();
                }
                break;
            case enumAutoPlayAction.right:
                {
                    MainCharacter._this.TouchRightBegin();
                }
                break;
            case enumAutoPlayAction.rightEnd:
                {
                    MainCharacter._this.TouchRightEnd();
                }
                break;
        }
        currentIndex++;
        if (currentIndex >= ListAutoPlayPosition.Count)
        {
            State = 112;
        }
    }
    /// <summary>
    /// Recording and replay both run on the physics step, one frame per call. Replay speed
    /// therefore follows the fixed timestep and Time.timeScale.
    /// </summary>
    private void FixedUpdate()
    {
        if (State == 101)
        {
            AddPosition(MainCharacter._this._transform.position, MainCharacter._this._transform.eulerAngles);
        }
        else if (State == 111)
        {
            UpdatePlayRecordPosition();
        }
    }
    /// <summary>
    /// Needs ListIntroText to have at least nine entries, because indices 1 to 8 are used. Each
    /// text is faded in from alpha 0, held, faded out and deactivated, and the waits cover the fade
    /// times.
    /// </summary>
    IEnumerator PlayAnimIntroText()
    {
        // Half time scale also stretches the following 2-second wait to 4 real seconds and halves
        // how often FixedUpdate replays frames.
        Time.timeScale = 0.5f;
        int introIndex = 1;
        ListIntroText[introIndex].alpha = 0;
        ListIntroText[introIndex].gameObject.SetActive(true);
        LeanTween.alphaCanvas(ListIntroText[introIndex], 1, 0.25f);
        yield return new WaitForSeconds(2f);
        Time.timeScale = 1f;
        LeanTween.alphaCanvas(ListIntroText[introIndex], 0, 0.5f);
        yield return new WaitForSeconds(0.5f);
        ListIntroText[introIndex].gameObject.SetActive(false);

        introIndex = 2;
        ListIntroText[introIndex].alpha = 0;
        ListIntroText[introIndex].gameObject.SetActive(true);
        LeanTween.alphaCanvas(ListIntroText[introIndex], 1, 0.5f);
        yield return new WaitForSeconds(0.5f);

        yield return new WaitForSeconds(4);
        
        LeanTween.alphaCanvas(ListIntroText[introIndex], 0, 0.5f);
        yield return new WaitForSeconds(0.5f);
        ListIntroText[introIndex].gameObject.SetActive(false);

        introIndex = 3;
        ListIntroText[introIndex].alpha = 0;
        ListIntroText[introIndex].gameObject.SetActive(true);
        LeanTween.alphaCanvas(ListIntroText[introIndex], 1, 0.5f);
        yield return new WaitForSeconds(0.5f);

        yield return new WaitForSeconds(3f);

        LeanTween.alphaCanvas(ListIntroText[introIndex], 0, 0.5f);
        // The 1.25-second wait exceeds the 0.5-second fade, leaving a 0.75-second gap before the
        // next text.
        yield return new WaitForSeconds(1.25f);
        ListIntroText[introIndex].gameObject.SetActive(false);

        introIndex = 4;
        ListIntroText[introIndex].alpha = 0;
        ListIntroText[introIndex].gameObject.SetActive(true);
        LeanTween.alphaCanvas(ListIntroText[introIndex], 1, 0.5f);
        yield return new WaitForSeconds(0.5f);

        yield return new WaitForSeconds(2.5f);

        LeanTween.alphaCanvas(ListIntroText[introIndex], 0, 0.5f);
        yield return new WaitForSeconds(0.5f);
        ListIntroText[introIndex].gameObject.SetActive(false);
        // A 2-second pause with no text before the fifth one.
        yield return new WaitForSeconds(2f);

        introIndex = 5;
        ListIntroText[introIndex].alpha = 0;
        ListIntroText[introIndex].gameObject.SetActive(true);
        LeanTween.alphaCanvas(ListIntroText[introIndex], 1, 0.5f);
        yield return new WaitForSeconds(0.5f);

        yield return new WaitForSeconds(3.5f);

        LeanTween.alphaCanvas(ListIntroText[introIndex], 0, 0.5f);
        yield return new WaitForSeconds(0.5f);
        ListIntroText[introIndex].gameObject.SetActive(false);

        introIndex = 6;
        ListIntroText[introIndex].alpha = 0;
        ListIntroText[introIndex].gameObject.SetActive(true);
        LeanTween.alphaCanvas(ListIntroText[introIndex], 1, 0.5f);
        yield return new WaitForSeconds(0.5f);

        yield return new WaitForSeconds(1.5f);

        LeanTween.alphaCanvas(ListIntroText[introIndex], 0, 0.5f);
        yield return new WaitForSeconds(0.5f);
        ListIntroText[introIndex].gameObject.SetActive(false);

        introIndex = 7;
        ListIntroText[introIndex].alpha = 0;
        ListIntroText[introIndex].gameObject.SetActive(true);
        LeanTween.alphaCanvas(ListIntroText[introIndex], 1, 0.5f);
        yield return new WaitForSeconds(0.5f);

        yield return new WaitForSeconds(2f);

        LeanTween.alphaCanvas(ListIntroText[introIndex], 0, 0.5f);
        yield return new WaitForSeconds(0.5f);
        ListIntroText[introIndex].gameObject.SetActive(false);
        yield return new WaitForSeconds(2f);

        // The final text rises from local y -100 to 0 over 2 seconds with easing while it fades
        // in, accompanied by the logo sound.
        CharacterSoundPlay._this.PlaySoundFlyingLogo();
        introIndex = 8;
        ListIntroText[introIndex].alpha = 0;
        ListIntroText[introIndex].gameObject.SetActive(true);
        Vector3 currentPosition = ListIntroText[introIndex].transform.localPosition;
        currentPosition.y = -100;
        ListIntroText[introIndex].transform.localPosition = currentPosition;
        LeanTween.moveLocalY(ListIntroText[introIndex].gameObject, 0, 2).setEase(LeanTweenType.easeInOutQuad);
        LeanTween.alphaCanvas(ListIntroText[introIndex], 1, 2f);

        yield return new WaitForSeconds(2f);

        yield return new WaitForSeconds(4f);

        // Music stops and the camera leaves intro mode before the last text fades out.
        SoundBackGroundManager._this.StopBackGroundMusic();

        CameraControl._this.EndIntroMode();
        LeanTween.alphaCanvas(ListIntroText[introIndex], 0, 0.5f);
        yield return new WaitForSeconds(1f);
        ListIntroText[introIndex].gameObject.SetActive(false);

        // Only moves an active replay to ended. A replay that already finished (112) or was
        // stopped by EndRecord (102) is left as it is.
        if(State == 111)
        {
            State = 112;
        }
    }
}
