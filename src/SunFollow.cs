/*
 * Moves a sun and a moon around a followed character and runs a day-night cycle that blends
 * ambient light, fog, skybox, main light and sun/moon tints between keyframes in listSetting. Init
 * must run first: it loads the keyframes, records base alphas, seeds the glow pools and assigns
 * MainChar; until then LateUpdate does nothing. Each frame UpdateSun positions this transform,
 * UpdateMoon builds on that position, and UpdateEnviormentSetting advances CurrentTime. StartTurn,
 * called by path code, starts a sideways slide of the sun that follows the character's turn. At
 * night on harder difficulties, one random roll per night may show the northern light.
 */
using UnityEngine;
using System.Collections.Generic;


public class SunFollow : MonoBehaviour {
	public static SunFollow _this = null;
    public Material SunMaterial;
    public Material MoonMaterial;

    public GameObject Sun;
    public GameObject Moon;

    public GameObject SunGlow;
    public GameObject MoonGlow;

	/// <summary>
	/// Shown at night on Hard or Insane difficulty after one random roll per night; hidden whenever
	/// it is not night or the moon is disabled.
	/// </summary>
	public FollowCharacter _northernLight = null;

	/// <summary>
	/// Glow pulse: each pooled glow gains addAlpha per frame up to maxAlpha, then loses addAlpha
	/// per frame back to zero, roughly four frames each way with these defaults; a new pulse starts
	/// every timeAddDelay seconds while the body is visible.
	/// </summary>
	public float maxAlpha = 0.2f;
	public float addAlpha = 0.05f;
	public float timeAddDelay = 0.8f;

    public SpriteRenderer glSun;

	private List<EffectGL> _listSunGL;

    public SpriteRenderer glMoon;
	private List<EffectGL> _listMoonGL;

	/// <summary>
	/// One pooled glow sprite and its pulse: _state 0 is fading in, 1 fading out, 10 finished and
	/// deactivated; _size is the uniform scale, and cloned pulses start at 500 and grow 0.5 per
	/// frame.
	/// </summary>
	public class EffectGL
	{
		public SpriteRenderer _glow;
		public int _state = 0;
		public float _alpha = 0f;
		public float _size = 0f;
	}

    /// <summary>
    /// DayNightCycleTime is the real seconds for a full 24-hour day; hour h maps to h / 24 *
    /// DayNightCycleTime, so with 30 seconds hour 6 is 7.5 s.
    /// </summary>
    [Header("Sun Shadow effect")]
    public SpriteRenderer SunShadow;
    public SpriteRenderer MoonShadow;
    public float DayNightCycleTime = 30;

    /// <summary>
    /// Range of listSetting indices the cycle walks through; after EndSettingIndex it wraps to
    /// index 0, not to BeginSettingIndex.
    /// </summary>
    public int BeginSettingIndex;
    public int EndSettingIndex = 3;

    /// <summary>
    /// Hour of day from 0 to 24, recomputed each frame from the cycle's real time; all heights,
    /// alphas and IsNight/IsDay checks read it.
    /// </summary>
    public float CurrentTime;

	[Header("Sun Setting")]
	public float SunHightGL = 200f;
	public float SunMaxHeight = 250f;
	public float SunMinHeight = -100f;

	[Header("Moon Setting")]
	public float MoonHightGL = 200f;
    public float MonMaxHeight = 250f;
    public float MonMinHeight = -150f;

    /// <summary>
    /// Current keyframe pair and the time window between them: beginTime and endTime are the two
    /// keyframes' hours scaled to seconds, and realTime advances by frame time inside that window.
    /// </summary>
    private struct varDayNightCycle
    {
        public int currentIndexSetting;
        public int nextIndexSetting;
        public float beginTime;
        public float endTime;
        public float realTime;
    }
    private varDayNightCycle _varDayNightCycle;
    /// <summary>
    /// One keyframe of the cycle: TimeTarget is its hour, and every colour and value is blended
    /// toward the next keyframe as time passes, except fog density, which is taken from the current
    /// keyframe unblended.
    /// </summary>
    [System.Serializable]
    public class EnvironmentLighting
    {
        public Color SkyColor;
        public Color EquatorColor;
        public Color GroundColor;
        public Color MainLight;
        public Color FogColor;
        public Color SkyboxTintColor;
        public Color SunColor;
        public Color MoonColor;
        public float MainLightIntensity;
        [Range(0, 8)]
        public float SkyBoxExposure;
        public float TimeTarget;
        public float FogDensity;
    }
    private bool _isRandom = false;
    [Header("NorthernLight")]
    public int _perHard = 50; //hard
    public int _perInsane = 80;//insane
    /// <summary>
    /// Half-width of the sideways wrap, 1.5 turns: 1200 with the 800 default, set in Init.
    /// </summary>
    private float DeltaXEndScreen;
    private float _offsetForward;
    private float _offsetRight;

    /// <summary>
    /// Character yaw in degrees at the start of the current turn; _targetAngle is this plus or
    /// minus 90, shifted into 0..360.
    /// </summary>
    private float _baseAngle = 0;
    private float _targetAngle = 0;

    private PathModelCurve.enumTypeTurn _currentTypeTurn;

	/// <summary>
	/// Sideways distance the sun moves for one full 90-degree turn of the followed character.
	/// </summary>
	private float DeltaXFor1Turn = 800f;

    private int _state = 0; //0. idle 1.wait trun end

    /// <summary>
    /// Alphas read from the sprites in Init; per-frame alphas scale these values rather than
    /// replace them.
    /// </summary>
    private float SunShadowBaseAlpha = 0f;
    private float MoonShadowBaseAlpha = 0f;
	private float SunGLBaseAlpha = 0f;
	private float MoonGLBaseAlpha = 0f;

    private bool IsFollow = false;

    private MainCharacter MainChar;
    private Camera _mainCamera;
    private Vector3 _startPoss;

	private float timeAdd = 0f;

    private void Awake()
    {
        _this = this;
        _isRandom = false;
    }

    private void Start()
    {
        // Fixed start position; its z sets the forward distance that Init measures.
        _startPoss = new Vector3(0, 1, 828);
    }

    private Transform _followTransform;
    public List<EnvironmentLighting> listSetting;

    public float detalAlpha = 1f;
    public float LimitHightAlpha = 0f;  //tren trở lên thì alah sẽ giảm dần

    private bool _isEnableSun = false;
    private bool _isEnableMoon = false;

    /// <summary>
    /// Setting either property also toggles its shadow sprite and the shared block object; Init
    /// writes the backing fields directly, so these side effects do not run there.
    /// </summary>
    public bool enableSun
    {
        get { return _isEnableSun; }
        set
        {
            _isEnableSun = value;
            EnableSun(_isEnableSun);
        }
    }

    public bool enableMoon
    {
        get { return _isEnableMoon; }
        set
        {
            _isEnableMoon = value;
            EnableMoon(_isEnableMoon);
        }
    }

    /// <summary>
    /// Prepares everything LateUpdate relies on; indexing below requires listSetting to hold at
    /// least EndSettingIndex + 1 entries once GetSkyBoxSetting fills it.
    /// </summary>
    public void Init(TextureManager.WorldMap map)
    {
        transform.position = _startPoss;
        _isEnableSun = true;
        _isEnableMoon = true;
        // Jungle shows neither body, Ice shows only the moon, and every other map shows both.
        if (map == TextureManager.WorldMap.Jungle_Map)
        {
            _isEnableSun = false;
            _isEnableMoon = false;
        }
        else if (map == TextureManager.WorldMap.Ice_Map)
        {
            _isEnableSun = false;
        }
        RenderSettings.skybox = TextureManager.Instance.GetMaterialSkybox();
        TextureManager.Instance.GetSkyBoxSetting(TextureManager.Instance._useMap, ref listSetting);

        MainChar = MainCharacter._this;
        RenderSettings.fog = true;
        _followTransform = MainChar._transform;

        // Measured once along world z from the start position, then applied each frame along the
        // character's own forward.
        _offsetForward = transform.position.z - _followTransform.position.z;

        DeltaXEndScreen = DeltaXFor1Turn + DeltaXFor1Turn * 0.5f;

        _varDayNightCycle.currentIndexSetting = BeginSettingIndex;
        _varDayNightCycle.nextIndexSetting = _varDayNightCycle.currentIndexSetting + 1;
        // With EndSettingIndex 3, starting at index 3 makes the next keyframe 0.
        if (_varDayNightCycle.nextIndexSetting > EndSettingIndex) _varDayNightCycle.nextIndexSetting = 0;

        CurrentTime = listSetting[_varDayNightCycle.currentIndexSetting].TimeTarget;
        // Puts real time at the current keyframe: TimeTarget 6 with a 30-second cycle gives 7.5,
        // the same value beginTime gets below.
        _varDayNightCycle.realTime = Mathf.Lerp(0f, DayNightCycleTime, Mathf.InverseLerp(0f, 24f, CurrentTime));
        _varDayNightCycle.beginTime = listSetting[_varDayNightCycle.currentIndexSetting].TimeTarget / 24f * DayNightCycleTime;
        _varDayNightCycle.endTime = listSetting[_varDayNightCycle.nextIndexSetting].TimeTarget / 24f * DayNightCycleTime;

		SunShadowBaseAlpha = SunShadow.color.a;
        MoonShadowBaseAlpha = MoonShadow.color.a;
		SunGLBaseAlpha = glSun.color.a;
		// The moon glow uses the sun glow sprite's alpha as its base.
		MoonGLBaseAlpha = SunGLBaseAlpha;

		// Each pool starts with the scene sprite itself, already fading out from its own alpha,
		// and then one cloned pulse is added.
		_listSunGL = new List<EffectGL>();
		EffectGL _sunGL = new EffectGL();
		_sunGL._glow = glSun;
		_sunGL._state = 1;
		_sunGL._alpha = SunGLBaseAlpha;
		_listSunGL.Add(_sunGL);

		AddEffectSunGL();

		_listMoonGL = new List<EffectGL>();
		EffectGL _moonGL = new EffectGL();
		_moonGL._glow = glMoon;
		_moonGL._state = 1;
		_moonGL._alpha = MoonGLBaseAlpha;
		_listMoonGL.Add(_moonGL);

		AddEffectMoonGL();

        IsFollow = true;

        Respawn();
    }

	/// <summary>
	/// Restarts the first inactive glow as a fresh fade-in at scale 500; if none is inactive,
	/// clones glSun under SunGlow while the pool holds fewer than four entries, and otherwise
	/// starts nothing.
	/// </summary>
	private void AddEffectSunGL()
	{
		int _index = -1;
		for(int i = 0; i < _listSunGL.Count; i++)
		{
			if(!_listSunGL[i]._glow.gameObject.activeSelf)
			{
				_index = i;
				break;
			}
		}
		if(_index == -1)
		{
			if(_listSunGL.Count < 4)
			{
				SpriteRenderer _glow = Instantiate<SpriteRenderer>(glSun);
				EffectGL _effect = new EffectGL();
				_effect._glow = _glow;
				_effect._state = 0;
				_effect._alpha = 0f;
				_effect._size = 500f;
				_listSunGL.Add(_effect);
				_listSunGL[_listSunGL.Count - 1]._glow.transform.parent = SunGlow.transform;
				_listSunGL[_listSunGL.Count - 1]._glow.transform.localPosition = Vector3.zero;
				_listSunGL[_listSunGL.Count - 1]._glow.transform.localRotation = Quaternion.identity;
			}
		}
		else
		{
			_listSunGL[_index]._glow.gameObject.SetActive(true);
			_listSunGL[_index]._alpha = 0f;
			_listSunGL[_index]._state = 0;
			_listSunGL[_index]._size = 500;
		}
	}

	/// <summary>
	/// Steps every sun glow one frame through its pulse and sets its alpha to pulse alpha times the
	/// given alpha, so when the sun is hidden (alpha 0) pulses keep running but stay invisible;
	/// finished glows only get their colour and scale rewritten.
	/// </summary>
	private void UpdateEffectSunGL(float alpha)
	{
		for(int i = 0, max = _listSunGL.Count; i < max; i++)
		{
			switch(_listSunGL[i]._state)
			{
			case 1: //decrese alpha
				_listSunGL[i]._alpha -= addAlpha;
				if(_listSunGL[i]._alpha <= 0)
				{
					_listSunGL[i]._alpha = 0;
					_listSunGL[i]._state = 10;
					_listSunGL[i]._glow.gameObject.SetActive(false);
				}
				_listSunGL[i]._size += 0.5f;
				break;
			case 0: //increace alpha
				_listSunGL[i]._alpha += addAlpha;
				if(_listSunGL[i]._alpha >= maxAlpha)
				{
					_listSunGL[i]._state = 1;
				}
				_listSunGL[i]._size += 0.5f;
				break;
			}

			Color co = _listSunGL[i]._glow.color;
			co.a = _listSunGL[i]._alpha * alpha;
			_listSunGL[i]._glow.color = co;
			float s = _listSunGL[i]._size;
			_listSunGL[i]._glow.transform.localScale = new Vector3(s, s, s);
		}
	}


	/// <summary>
	/// Moon counterpart of AddEffectSunGL, cloning glMoon under MoonGlow with the same four-entry
	/// cap.
	/// </summary>
	private void AddEffectMoonGL()
	{
		int _index = -1;
		for(int i = 0; i < _listMoonGL.Count; i++)
		{
			if(!_listMoonGL[i]._glow.gameObject.activeSelf)
			{
				_index = i;
				break;
			}
		}
		if(_index == -1)
		{
			if(_listMoonGL.Count < 4)
			{
				SpriteRenderer _glow = Instantiate<SpriteRenderer>(glMoon);
				EffectGL _effect = new EffectGL();
				_effect._glow = _glow;
				_effect._state = 0;
				_effect._alpha = 0f;
				_effect._size = 500f;
				_listMoonGL.Add(_effect);
				_listMoonGL[_listMoonGL.Count - 1]._glow.transform.parent = MoonGlow.transform;
				_listMoonGL[_listMoonGL.Count - 1]._glow.transform.localPosition = Vector3.zero;
				_listMoonGL[_listMoonGL.Count - 1]._glow.transform.localRotation = Quaternion.identity;
			}
		}
		else
		{
			_listMoonGL[_index]._glow.gameObject.SetActive(true);
			_listMoonGL[_index]._alpha = 0f;
			_listMoonGL[_index]._state = 0;
			_listMoonGL[_index]._size = 500;
		}
	}

	/// <summary>
	/// Moon counterpart of UpdateEffectSunGL, with the same per-frame pulse steps.
	/// </summary>
	private void UpdateEffectMoonGL(float alpha)
	{
		for(int i = 0, max = _listMoonGL.Count; i < max; i++)
		{
			switch(_listMoonGL[i]._state)
			{
			case 1: //decrese alpha
				_listMoonGL[i]._alpha -= addAlpha;
				if(_listMoonGL[i]._alpha <= 0)
				{
					_listMoonGL[i]._alpha = 0;
					_listMoonGL[i]._state = 10;
					_listMoonGL[i]._glow.gameObject.SetActive(false);
				}
				_listMoonGL[i]._size += 0.5f;
				break;
			case 0: //increace alpha
				_listMoonGL[i]._alpha += addAlpha;
				if(_listMoonGL[i]._alpha >= maxAlpha)
				{
					_listMoonGL[i]._state = 1;
				}
				_listMoonGL[i]._size += 0.5f;
				break;
			}

			Color co = _listMoonGL[i]._glow.color;
			co.a = _listMoonGL[i]._alpha * alpha;
			_listMoonGL[i]._glow.color = co;
			float s = _listMoonGL[i]._size;
			_listMoonGL[i]._glow.transform.localScale = new Vector3(s, s, s);
		}
	}

    /// <summary>
    /// Returns to idle with the sun centred and a base yaw of zero; Init calls this last.
    /// </summary>
    public void Respawn()
    {
        _state = 0;
        _offsetRight = 0;
        _baseAngle = 0;
    }

    /// <summary>
    /// Blends every keyframe value by where realTime sits between beginTime and endTime, then
    /// advances time. Example: begin 7.5, end 15 and real 11.25 give 0.5, an even mix of the two
    /// keyframes.
    /// </summary>
    private void UpdateEnviormentSetting()
    {
        var cur = listSetting[_varDayNightCycle.currentIndexSetting];
        var next = listSetting[_varDayNightCycle.nextIndexSetting];

        float delta = Mathf.InverseLerp(_varDayNightCycle.beginTime, _varDayNightCycle.endTime, _varDayNightCycle.realTime);

        var newColor = Color.Lerp(cur.SkyColor, next.SkyColor, delta);
        RenderSettings.ambientSkyColor = newColor;

        newColor = Color.Lerp(cur.EquatorColor, next.EquatorColor, delta);
        RenderSettings.ambientEquatorColor = newColor;

        newColor = Color.Lerp(cur.GroundColor, next.GroundColor, delta);
        RenderSettings.ambientGroundColor = newColor;

        var newValue = Mathf.Lerp(cur.MainLightIntensity, next.MainLightIntensity, delta);
        newColor = Color.Lerp(cur.MainLight, next.MainLight, delta);
        MainChar.MainLight.color = newColor;
        MainChar.MainLight.intensity = newValue;

        newColor = Color.Lerp(cur.FogColor, next.FogColor, delta);
        RenderSettings.fogColor = newColor;

        RenderSettings.fogDensity = cur.FogDensity;

        newColor = Color.Lerp(cur.SkyboxTintColor, next.SkyboxTintColor, delta);
        RenderSettings.skybox.SetColor("_Tint", newColor);

        newValue = Mathf.Lerp(cur.SkyBoxExposure, next.SkyBoxExposure, delta);
        RenderSettings.skybox.SetFloat("_Exposure", newValue);

        newColor = Color.Lerp(cur.SunColor, next.SunColor, delta);
        SunMaterial.SetColor("_TintColor", newColor);

        newColor = Color.Lerp(cur.MoonColor, next.MoonColor, delta);
        MoonMaterial.SetColor("_TintColor", newColor);

        _varDayNightCycle.realTime += Time.deltaTime;
        // Moves on to the next keyframe pair; realTime restarts at the new beginTime, so any time
        // past endTime in this frame is dropped.
        if (_varDayNightCycle.realTime >= _varDayNightCycle.endTime)
        {
             _varDayNightCycle.currentIndexSetting = _varDayNightCycle.nextIndexSetting;
             _varDayNightCycle.nextIndexSetting = _varDayNightCycle.currentIndexSetting + 1;
             if (_varDayNightCycle.nextIndexSetting > EndSettingIndex) _varDayNightCycle.nextIndexSetting = 0;
            
            var lastTime = listSetting[_varDayNightCycle.currentIndexSetting].TimeTarget;
            // A keyframe at hour 24 starts the new window from 0: with keyframes 24 then 6 and a
            // 30-second cycle, the window runs from 0 to 7.5 instead of from 30 to 7.5.
            if (lastTime == 24)
                lastTime = 0;

            _varDayNightCycle.beginTime = lastTime / 24f * DayNightCycleTime;
            _varDayNightCycle.endTime = listSetting[_varDayNightCycle.nextIndexSetting].TimeTarget / 24f * DayNightCycleTime;
            _varDayNightCycle.realTime = _varDayNightCycle.beginTime;
        }
        // Converts seconds back to hours: realTime 22.5 in a 30-second cycle gives hour 18.
        CurrentTime = Mathf.Lerp(0f, 24f, Mathf.InverseLerp(0f, DayNightCycleTime, _varDayNightCycle.realTime));
    }

    /// <summary>
    /// Unwraps the character's yaw near 0/360 so it stays continuous with the turn's base angle.
    /// Example: turning right from 270 toward 360, a reading of 2 becomes 362; turning left toward
    /// 270 from a base of 360, a reading of 0.5 becomes 360.5.
    /// </summary>
    private float ConvertAngleLogic(float angle)
    {
        float logicAngle = angle;
        if (_currentTypeTurn == PathModelCurve.enumTypeTurn.TurnRight)
        {
            if (_targetAngle == 360)
            {
                if (angle < 90)
                    logicAngle = angle + 360;
            }
            else if (_targetAngle == 90)
            {
                if (angle > 270)
                    logicAngle = angle - 360;
            }
        }
        else if (_currentTypeTurn == PathModelCurve.enumTypeTurn.TurnLeft)
        {
            if (_targetAngle == 0)
            {
                if (angle > 270)
                    logicAngle = angle - 360;
            }
            else if (_targetAngle == 270)
            {
                if (angle < 90)
                    logicAngle = angle + 360;
            }
        }
        return logicAngle;
    }

    /// <summary>
    /// Shifts the target into 0..360 and moves the base by the same 360, so their difference stays
    /// 90. Left from base 0 gives target 270 and base 360; right from base 360 gives target 90 and
    /// base 0; a target of exactly 360 is kept.
    /// </summary>
    public void StartTurn(PathModelCurve.enumTypeTurn typeTurn)
    {
        _currentTypeTurn = typeTurn;

        if (_currentTypeTurn == PathModelCurve.enumTypeTurn.TurnLeft)
        {
            _targetAngle = _baseAngle - 90f;
        }
        else if (_currentTypeTurn == PathModelCurve.enumTypeTurn.TurnRight)
        {
            _targetAngle = _baseAngle + 90f;
        }

        if (_targetAngle < 0)
        {
            _targetAngle += 360f;
            _baseAngle += 360;
        }

        if (_targetAngle > 360)
        {
            _targetAngle -= 360f;
            _baseAngle -= 360;
        }

        _state = 1;
    }

    /// <summary>
    /// Places this transform ahead of and beside the followed character, then sets the sun's
    /// height, visibility, shadow alpha and glows from CurrentTime; UpdateMoon reads the position
    /// written here, so it must run after this.
    /// </summary>
    private void UpdateSun(bool isEnableSunMoon)
    {
        float newOffsetRight = _offsetRight;
        if (_state == 1)
        {
            float cur_angle = ConvertAngleLogic(_followTransform.eulerAngles.y);

            // Fraction of the turn completed, 0 to 1: halfway through a left turn gives 0.5 and an
            // offset of +400 with the 800 default.
            float delta = Mathf.Abs(cur_angle - _baseAngle) / 90f;
            
            float right = DeltaXFor1Turn;

            bool turnEnded = false;
            // Within 0.1 degree of the target the turn counts as finished, and the full 800 is
            // committed to _offsetRight.
            if (Mathf.Abs(_targetAngle - cur_angle) <= 0.1f)
            {
                delta = 1;
                _baseAngle = _targetAngle;
                _state = 0; //idle
                turnEnded = true;
            }

            if (_currentTypeTurn == PathModelCurve.enumTypeTurn.TurnLeft)
            {
                right = right * delta;
            }
            else if (_currentTypeTurn == PathModelCurve.enumTypeTurn.TurnRight)
            {
                right = -right * delta;
            }
            newOffsetRight = newOffsetRight + right;
            if (turnEnded)
            {
                _offsetRight += right;
                // The committed offset wraps within 1200 on each side: two left turns reach 1600,
                // which becomes -800.
                if (_offsetRight >= DeltaXEndScreen)
                {
                    _offsetRight -= DeltaXEndScreen * 2;
                } 
                else if (_offsetRight <= -DeltaXEndScreen)
                {
                    _offsetRight += DeltaXEndScreen * 2;
                }
            }
        }

        // The in-turn offset wraps the same way, so the sun reappears on the far side instead of
        // sliding out of view.
        if (newOffsetRight >= DeltaXEndScreen)
        {
            newOffsetRight -= DeltaXEndScreen * 2;
        }
        else if (newOffsetRight <= -DeltaXEndScreen)
        {
            newOffsetRight += DeltaXEndScreen * 2;
        }

        if (IsFollow)
        {
            var newPoss = _followTransform.position;
            newPoss += _followTransform.forward * _offsetForward;
            newPoss += _followTransform.right * newOffsetRight;
            transform.position = newPoss;
        }

        var newPos = transform.position;

        var deltaHight = SunMinHeight;

        float deltaAlph = 0f;
        float deltaAlphEffect = 0;

        // The sun rises from minimum to maximum height over hours 6 to 12 and sets over 12 to 18;
        // hour 9 gives 75 with the defaults. At any other hour it stays at the minimum, which
        // hides it below.
        if (CurrentTime >= 6 && CurrentTime <= 12)
        {
            deltaHight = Mathf.Lerp(SunMinHeight, SunMaxHeight, Mathf.InverseLerp(6, 12, CurrentTime));
        }
        else if (CurrentTime >= 12 && CurrentTime <= 18)
        {
            deltaHight = Mathf.Lerp(SunMaxHeight, SunMinHeight, Mathf.InverseLerp(12, 18, CurrentTime));
        }

        if (!isEnableSunMoon)
        {
            if (Sun.activeSelf)
            {
                Sun.SetActive(false);
				SunGlow.gameObject.SetActive(false);
            }
        } 
        else
        {
            // Visible only while above its minimum height.
            if ( deltaHight > SunMinHeight)
            {
                if (!Sun.activeSelf)
                {
                    Sun.SetActive(true);
					SunGlow.gameObject.SetActive(true);
                }
            }
            else
            {
                if (Sun.activeSelf)
                {
                    Sun.SetActive(false);
					SunGlow.gameObject.SetActive(false);
                }
            }
        }
        newPos += _followTransform.up * deltaHight;
        Sun.transform.position = newPos;
		SunGlow.transform.position = newPos;
        // Shadow alpha with LimitHightAlpha 0: heights above 0 fade from 1 at 0 to 0 at 200 (80%
        // of the maximum), and heights below fade from 1 at 0 to 0 at -80; the last branch is
        // reachable only for heights between LimitHightAlpha and its negative.
        if (deltaHight > -LimitHightAlpha)
        {
            deltaAlph = Mathf.InverseLerp(SunMaxHeight * 0.8f, 0f, deltaHight) * detalAlpha;
        }
        else if (deltaHight < LimitHightAlpha)
        {
            deltaAlph = Mathf.InverseLerp(SunMinHeight * 0.8f, 0, deltaHight) * detalAlpha;
        }
        else
        {
            deltaAlph = 1;
        }
        // Glow strength rises linearly from 0 at the minimum height to 1 at SunHightGL: a height
        // of 50 gives 0.5 with the defaults.
        deltaAlphEffect = Mathf.InverseLerp(SunMinHeight, SunHightGL, deltaHight);

		// timeAdd is shared with UpdateMoon, and whichever body spawns a glow resets it.
		timeAdd += Time.deltaTime;

        var currentColor = SunShadow.color;
		float alphaEffect = 0f;
		if(Sun.activeSelf)
		{
			if(timeAdd >= timeAddDelay)
			{
				timeAdd = 0f;
				AddEffectSunGL();
			}
			currentColor.a = deltaAlph * SunShadowBaseAlpha;
			alphaEffect = deltaAlphEffect * SunGLBaseAlpha;
		}
        else
        {
            currentColor.a = 0;
        }
        SunShadow.color = currentColor;
		UpdateEffectSunGL(alphaEffect);

        // Billboards the shadow and glow: each faces away from the camera along its view axis,
        // using the camera's up, so both stay parallel to the screen.
        SunShadow.transform.LookAt(SunShadow.transform.position + Camera.main.transform.rotation * Vector3.back, Camera.main.transform.rotation * Vector3.up);
		SunGlow.transform.LookAt(SunGlow.transform.position + Camera.main.transform.rotation * Vector3.back, Camera.main.transform.rotation * Vector3.up);
    }

    /// <summary>
    /// Moon counterpart of UpdateSun's height, alpha and glow steps; it does not move this
    /// transform and builds on the position UpdateSun left.
    /// </summary>
    private void UpdateMoon(bool isEnableSunMoon)
    {
        var currentColor = MoonShadow.color;
        var newPos = transform.position;

        var deltaHight = MonMinHeight;

        float deltaAlph = 0f;
        float deltaAlphEffect = 0;

        // The moon rises over hours 18.5 to 24 and sets over 0 to 5.5: hour 21.25 gives 50 with
        // the defaults.
        if (CurrentTime >= 18f + 0.5f && CurrentTime <= 24)
        {
            deltaHight = Mathf.Lerp(MonMinHeight, MonMaxHeight, Mathf.InverseLerp(18f + 0.5f, 24, CurrentTime));
        }
        else if (CurrentTime >= 0 && CurrentTime <= 5.5f)
        {
            deltaHight = Mathf.Lerp(MonMaxHeight, MonMinHeight, Mathf.InverseLerp(0, 5.5f, CurrentTime));
        }

        if (!isEnableSunMoon)
        {
            if (Moon.activeSelf)
            {
                Moon.SetActive(false);
				MoonGlow.gameObject.SetActive(false);
            }
        } 
        else
        {
            if (deltaHight > MonMinHeight)
            {
                if (!Moon.activeSelf)
                {
                    Moon.SetActive(true);
					MoonGlow.gameObject.SetActive(true);
                }
            }
            else
            {
                if (Moon.activeSelf)
                {
                    Moon.SetActive(false);
					MoonGlow.gameObject.SetActive(false);
                }
            }
        }

        newPos += _followTransform.up * deltaHight;
        Moon.transform.position = newPos;
		MoonGlow.transform.position = newPos;

        if (deltaHight > -LimitHightAlpha)
        {
            deltaAlph = Mathf.InverseLerp(MonMaxHeight * 0.8f, 0f, deltaHight) * detalAlpha;
        }
        else if (deltaHight < LimitHightAlpha)
        {
            deltaAlph = Mathf.InverseLerp(MonMinHeight * 0.8f, 0, deltaHight) * detalAlpha;
        }
        else
        {
            deltaAlph = 1;
        }

        deltaAlphEffect = Mathf.InverseLerp(MonMinHeight, MoonHightGL, deltaHight);

		float alphaEffect = 0f;
        if (Moon.activeSelf)
        {
			if (timeAdd >= timeAddDelay)
			{
				timeAdd = 0f;
				AddEffectMoonGL();
			}
            currentColor.a = deltaAlph * MoonShadowBaseAlpha;
			alphaEffect = deltaAlphEffect * MoonGLBaseAlpha;
        }
        else
        {
            currentColor.a = 0;
        }
        MoonShadow.color = currentColor;
		UpdateEffectMoonGL(alphaEffect);


		MoonShadow.transform.LookAt(MoonShadow.transform.position + Camera.main.transform.rotation * Vector3.back, Camera.main.transform.rotation * Vector3.up);
		MoonGlow.transform.LookAt(MoonGlow.transform.position + Camera.main.transform.rotation * Vector3.back, Camera.main.transform.rotation * Vector3.up);
    }

    /// <summary>
    /// Shared by EnableSun and EnableMoon, so whichever was set last decides its state.
    /// </summary>
    public GameObject _blockSunMoon;

    private void EnableSun(bool _active)
    {
        _blockSunMoon.SetActive(_active);
        SunShadow.gameObject.SetActive(_active);
    }

    private void EnableMoon(bool _active)
    {
        _blockSunMoon.SetActive(_active);
        MoonShadow.gameObject.SetActive(_active);
    }

    /// <summary>
    /// Sun first because it positions this object, then moon, then the environment blend that
    /// advances the clock, so positions use the hour from the previous frame.
    /// </summary>
    private void LateUpdate()
    {
        if (MainChar == null) return;
        UpdateSun(_isEnableSun);
        UpdateMoon(_isEnableMoon);
        UpdateEnviormentSetting();

        if (IsNight() && _isEnableMoon)
        {
            // _isRandom makes the roll happen once per night instead of every frame; it resets
            // when night ends.
            if (!_isRandom)
            {
				// On Normal difficulty there is no roll and _isRandom stays false.
				if(SaveGame._this.dataSaveDetail._typeCurrentPlay != SaveGame.TypeDifficult.Normal)
				{
					_isRandom = true;
	                // Integer Random.Range excludes its upper bound, giving 1 to 99; with _perHard
	                // 50, 49 of the 99 values show the light.
	                var rd = Random.Range(1, 100);
	                switch (SaveGame._this.dataSaveDetail._typeCurrentPlay)
	                {
	                    case SaveGame.TypeDifficult.Hard:
	                        if (rd < _perHard)
	                        {
	                            if (_northernLight.gameObject.activeSelf == false)
	                                _northernLight.gameObject.SetActive(true);
	                        }
	                        break;

	                    case SaveGame.TypeDifficult.Insane:
	                        if (rd < _perInsane)
	                        {
	                            if (_northernLight.gameObject.activeSelf == false)
	                                _northernLight.gameObject.SetActive(true);
	                        }
	                        break;
	                }
            	}
            }
        }
        else
        {
            _isRandom = false;
            if (_northernLight.gameObject.activeSelf)
                _northernLight.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// When false, UpdateSun leaves this transform where it is, so both bodies stay in place while
    /// their heights still follow the hour.
    /// </summary>
    public void SetFollow(bool isFollow)
    {
        IsFollow = isFollow;
    }

    public enum TypeTimeEnviorment
    {
        sun,
        noSunMoon,
        moon,
        orther
    }

    public TypeTimeEnviorment GetCurrentTime()
    {
        // Hours 19.5 to 20 and 3 to 7.5 fall through to orther; hour 16 counts as sun because that
        // check comes first.
        var type = TypeTimeEnviorment.orther;
        if (CurrentTime >= 7.5f && CurrentTime <= 16)
        {
            type = TypeTimeEnviorment.sun;
        }
        else if (CurrentTime >= 16 && CurrentTime <= 19.5f)
        {
            type = TypeTimeEnviorment.noSunMoon;
        }
        else if (CurrentTime >= 20 || CurrentTime <= 3f)
        {
            type = TypeTimeEnviorment.moon;
        }
        return type;
    }

    /// <summary>
    /// Night runs from 18.5 through midnight to 5.
    /// </summary>
    public bool IsNight()
    {
        return CurrentTime >= 18.5f || CurrentTime <= 5f;
    }

    public bool IsDay()
    {
        return CurrentTime >= 6f && CurrentTime <= 18;
    }

	/// <summary>
	/// Reads only the committed offset, so a turn still in progress does not change the result.
	/// </summary>
	public bool IsSunInCenter()
	{
		return Mathf.Abs(_offsetRight) <= 1f;
	}
}
