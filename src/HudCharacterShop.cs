/*
 * Runs the character shop screen, which has four tab panels (World, Dancer, Felix, Boost) and a
 * row of tab buttons indexed by the Tag enum. InitIn hides all panels and dims every button, but
 * only on its first call. InitShop shows one panel instantly through SwitchTag without effects.
 * The click handlers switch with a slide-and-fade: the old panel leaves through PlayOut while the
 * new one enters through PlayIn in the same direction. _tag holds the selected tab and is read by
 * both coroutines while they run, so a later switch changes which panel they load or keep; InitOut
 * hides the panels, clears the 3D model and removes this screen.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class HudCharacterShop : BaseHUDScreen
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy.
    /// </summary>
    public static HudCharacterShop Instance;

    /// <summary>
    /// The rect top button.
    /// </summary>
    [Header("Button")]
    public RectTransform _rectTopButton;

    /// <summary>
    /// The list tag.
    /// </summary>
    public ButtonTitle[] _listTag;

    /// <summary>
    /// The tag world.
    /// </summary>
    public Tag_World _tagWorld;

    /// <summary>
    /// The tag dancer.
    /// </summary>
    public Tag_Dancer _tagDancer;

    /// <summary>
    /// The tag felix.
    /// </summary>
    public Tag_Felix _tagFelix;

    /// <summary>
    /// The tag boost.
    /// </summary>
    public Tag_Boost _tagBoost;

    /// <summary>
    /// Currently selected tab; SwitchTag reads its old value before overwriting it, to pick the
    /// outgoing panel and the slide direction.
    /// </summary>
    private Tag _tag;

    /// <summary>
    /// Makes InitIn's reset run only the first time; later calls leave panels and button styles as
    /// they were.
    /// </summary>
    private bool isInited;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Inits the in.
    /// </summary>
    public override void InitIn()
    {
        if (!isInited)
        {
            _tagWorld.gameObject.SetActive(false);
            _tagDancer.gameObject.SetActive(false);
            _tagFelix.gameObject.SetActive(false);
            _tagBoost.gameObject.SetActive(false);

            for (int i = 0; i < _listTag.Length; i++)
            {
                // Every tab button starts in its disabled style; SwitchTag later enables the
                // selected one.
                _listTag[i].Disable(24);
            }
            isInited = true;
        }
    }

    /// <summary>
    /// Inits the out.
    /// </summary>
    public override void InitOut()
    {
        _tagWorld.gameObject.SetActive(false);
        _tagDancer.gameObject.SetActive(false);
        _tagFelix.gameObject.SetActive(false);
        _tagBoost.gameObject.SetActive(false);
        // Releases the preview state held by HudCharacter3dModel before
        // HudController.RemoveLastScreen is called.
        HudCharacter3dModel._this.OffLight();
        HudCharacter3dModel._this.DestroyModel();
        HudController.Instance.RemoveLastScreen();
    }

    /// <summary>
    /// Inits the shop.
    /// </summary>
    /// <param name="tag">Tag.</param>
    public void InitShop(HudCharacterShop.Tag tag = HudCharacterShop.Tag.Dancer)
    {
        // All four panels are hidden first because the non-animated branch of SwitchTag only
        // activates the new panel and never hides the previous one.
        _tagWorld.gameObject.SetActive(false);
        _tagDancer.gameObject.SetActive(false);
        _tagFelix.gameObject.SetActive(false);
        _tagBoost.gameObject.SetActive(false);
        // _tag already equals tag here, so previousTag matches inside SwitchTag; with playEffect
        // false that value is not used.
        _tag = tag;
        SwitchTag(_tag, false);
    }

    private void OnDestroy()
    {
        Instance = null;
    }

    /// <summary>
    /// Raises the click button dancer event.
    /// </summary>
    public void OnClickButtonDancer()
    {
        CharacterSoundPlay._this.PlaySoundButton();
        // Only the Dancer tab also calls RelicHudObject._this.SetOffAllTexture before switching.
        RelicHudObject._this.SetOffAllTexture();
        SwitchTag(HudCharacterShop.Tag.Dancer, true);
    }

    /// <summary>
    /// Raises the click button world event.
    /// </summary>
    public void OnClickButtonWorld()
    {
        CharacterSoundPlay._this.PlaySoundButton();
        SwitchTag(HudCharacterShop.Tag.World, true);
    }

    /// <summary>
    /// Raises the click button felix event.
    /// </summary>
    public void OnClickButtonFelix()
    {
        CharacterSoundPlay._this.PlaySoundButton();
        SwitchTag(HudCharacterShop.Tag.Felix, true);
    }

    /// <summary>
    /// Raises the click button boots event.
    /// </summary>
    public void OnClickButtonBoots()
    {
        CharacterSoundPlay._this.PlaySoundButton();
        SwitchTag(HudCharacterShop.Tag.Boost, true);
    }

    /// <summary>
    /// Switchs the tag.
    /// </summary>
    /// <param name="tag">Tag.</param>
    public void SwitchTag(HudCharacterShop.Tag tag, bool playEffect)
    {
        Tag previousTag = _tag;
        _tag = tag;
        for (int i = 0; i < _listTag.Length; i++)
        {
            _listTag[i].Disable(24);
        }
        // Button order in _listTag must match the Tag enum order, since the selected button is
        // picked by the enum's integer value.
        _listTag[(int)_tag].Enable(28);
        if (playEffect)
        {
            // Clicking the tab that is already selected still restyles the buttons but starts no
            // animation.
            if (previousTag == _tag)
            {
                return;
            }
            DirecMove direcMove = DirecMove.Left_To_Right;
            // Example: going from Boost (3) to World (0) gives Left_To_Right, so the old panel
            // slides to +300 while the new one enters from -300; moving to a higher tab mirrors
            // both.
            if (_tag < previousTag)
            {
                direcMove = DirecMove.Left_To_Right;
            }
            else
            {
                direcMove = DirecMove.Right_To_Left;
            }
            // Both coroutines start in the same frame; PlayIn waits 0.2 s before showing the new
            // panel, so the outgoing panel is already partly away.
            switch (previousTag)
            {
                case HudCharacterShop.Tag.World:
                    StartCoroutine(PlayOut(_tagWorld.GetComponent<RectTransform>(), _tagWorld.GetComponent<CanvasGroup>(), direcMove));
                    break;
                case HudCharacterShop.Tag.Dancer:
                    StartCoroutine(PlayOut(_tagDancer.GetComponent<RectTransform>(), _tagDancer.GetComponent<CanvasGroup>(), direcMove));
                    break;
                case HudCharacterShop.Tag.Felix:
                    StartCoroutine(PlayOut(_tagFelix.GetComponent<RectTransform>(), _tagFelix.GetComponent<CanvasGroup>(), direcMove));
                    break;
                case HudCharacterShop.Tag.Boost:
                    StartCoroutine(PlayOut(_tagBoost.GetComponent<RectTransform>(), _tagBoost.GetComponent<CanvasGroup>(), direcMove));
                    break;
            }
            switch (_tag)
            {
                case HudCharacterShop.Tag.World:
                    StartCoroutine(PlayIn(_tagWorld.GetComponent<RectTransform>(), _tagWorld.GetComponent<CanvasGroup>(), direcMove));
                    break;
                case HudCharacterShop.Tag.Dancer:
                    StartCoroutine(PlayIn(_tagDancer.GetComponent<RectTransform>(), _tagDancer.GetComponent<CanvasGroup>(), direcMove));
                    break;
                case HudCharacterShop.Tag.Felix:
                    StartCoroutine(PlayIn(_tagFelix.GetComponent<RectTransform>(), _tagFelix.GetComponent<CanvasGroup>(), direcMove));
                    break;
                case HudCharacterShop.Tag.Boost:
                    StartCoroutine(PlayIn(_tagBoost.GetComponent<RectTransform>(), _tagBoost.GetComponent<CanvasGroup>(), direcMove));
                    break;
            }
        }
        else
        {
            // Instant path: the panel is placed at the origin, fully opaque, and loaded; no other
            // panel is touched.
            switch (_tag)
            {
                case HudCharacterShop.Tag.World:
                    _tagWorld.gameObject.SetActive(true);
                    _tagWorld.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
                    _tagWorld.GetComponent<CanvasGroup>().alpha = 1f;
                    _tagWorld.Load();
                    break;
                case HudCharacterShop.Tag.Dancer:
                    _tagDancer.gameObject.SetActive(true);
                    _tagDancer.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
                    _tagDancer.GetComponent<CanvasGroup>().alpha = 1f;
                    _tagDancer.Load();
                    break;
                case HudCharacterShop.Tag.Felix:
                    _tagFelix.gameObject.SetActive(true);
                    _tagFelix.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
                    _tagFelix.GetComponent<CanvasGroup>().alpha = 1f;
                    _tagFelix.Load();
                    break;
                case HudCharacterShop.Tag.Boost:
                    _tagBoost.gameObject.SetActive(true);
                    _tagBoost.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
                    _tagBoost.GetComponent<CanvasGroup>().alpha = 1f;
                    _tagBoost.Load();
                    break;
            }
        }
    }

    /// <summary>
    /// Plaies the in.
    /// </summary>
    /// <returns>The in.</returns>
    /// <param name="rect">Rect.</param>
    /// <param name="canvas">Canvas.</param>
    /// <param name="direc">Direc.</param>
    private IEnumerator PlayIn(RectTransform rect, CanvasGroup canvas, DirecMove direc)
    {
        yield return new WaitForSeconds(0.2f);
        rect.gameObject.SetActive(true);
        // The panel to load is chosen from _tag at this moment rather than from rect, so if
        // another switch happened during the 0.2 s wait, the newest tab is loaded.
        switch (_tag)
        {
            case HudCharacterShop.Tag.World:
                _tagWorld.Load();
                break;
            case HudCharacterShop.Tag.Dancer:
                _tagDancer.Load();
                break;
            case HudCharacterShop.Tag.Felix:
                _tagFelix.Load();
                break;
            case HudCharacterShop.Tag.Boost:
                _tagBoost.Load();
                break;
        }
        // Start state: transparent and offset by 300 units on the side it enters from.
        canvas.alpha = 0f;
        int posX = -300;
        if (direc == DirecMove.Right_To_Left)
        {
            posX = 300;
        }
        Vector2 posNew = new Vector2(posX, rect.anchoredPosition.y);
        rect.anchoredPosition = posNew;

        // Only x is tweened; y is re-read from rect on every update so vertical layout changes are
        // kept, and the closure overwrites the captured posNew.
        LeanTween.value(rect.gameObject, rect.anchoredPosition.x, 0f, 0.75f).setEase(LeanTweenType.easeOutQuart).setOnUpdate((float val) =>
        {
            posNew = new Vector2(val, rect.anchoredPosition.y);
            rect.anchoredPosition = posNew;
        });

        LeanTween.alphaCanvas(canvas, 1f, 0.75f).setEase(LeanTweenType.easeOutQuad);
        // The 1 s wait outlasts the 0.75 s tweens, and nothing runs after it.
        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// Plaies the out.
    /// </summary>
    /// <returns>The out.</returns>
    /// <param name="rect">Rect.</param>
    /// <param name="canvas">Canvas.</param>
    /// <param name="direc">Direc.</param>
    private IEnumerator PlayOut(RectTransform rect, CanvasGroup canvas, DirecMove direc)
    {
        int posX = 300;
        if (direc == DirecMove.Right_To_Left)
        {
            posX = -300;
        }

        // Slides 300 units toward the side given by direc while fading out over 0.5 s, moving the
        // same way as the incoming panel.
        LeanTween.value(rect.gameObject, rect.anchoredPosition.x, posX, 0.5f).setEase(LeanTweenType.easeOutQuart).setOnUpdate((float val) =>
        {
            Vector2 posNew = new Vector2(val, rect.anchoredPosition.y);
            rect.anchoredPosition = posNew;
        });

        LeanTween.alphaCanvas(canvas, 0f, 0.5f).setEase(LeanTweenType.easeOutQuad);

        // The wait matches the tween length, so deactivation happens once the panel has left view.
        yield return new WaitForSeconds(0.5f);
        // The player may have switched back to this tab while it slid out; then it stays shown.
        if (new Component[] { _tagWorld, _tagDancer, _tagFelix, _tagBoost }[(int)_tag].gameObject != rect.gameObject)
            rect.gameObject.SetActive(false);
    }

    /// <summary>
    /// Direc move.
    /// </summary>
    private enum DirecMove
    {
        /// <summary>
        /// Left_To_Right sends the outgoing panel to +300 and brings the incoming one from -300;
        /// Right_To_Left mirrors both.
        /// </summary>
        Left_To_Right,
        Right_To_Left
    }

    /// <summary>
    /// Shop tag.
    /// </summary>
    public enum Tag
    {
        /// <summary>
        /// Order matters: the integer values index _listTag and the panel array in PlayOut, and
        /// comparing values chooses the slide direction.
        /// </summary>
        World,
        Dancer,
        Felix,
        Boost,
        None
    }
}
