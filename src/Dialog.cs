/*
 * Runs one shared modal dialog whose content panel, texts, buttons and follow-up actions depend on
 * a TypeDialog value. A caller invokes InitDialog, which picks a content panel through SetDialog,
 * sizes and labels the box, and slides it in with PlayEffectOpen. The Yes and No buttons become
 * usable only once that slide finishes. A press goes through OnButtonYes or OnButtonNo to
 * ActiveYes or ActiveNo, which apply the purchase, unlock or setting for the current type and then
 * call CloseDialog. CloseDialog slides the box out and hands off to Close for type-specific
 * navigation and HUD restoration. _type, _obj, _dialog and _pressButton carry state between these
 * steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class Dialog : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the component that awoke most recently is the one other code reaches.
    /// </summary>
    public static Dialog Instance;

    /// <summary>
    /// Selects both the content panel chosen in SetDialog and the branches taken in InitDialog,
    /// ActiveYes, ActiveNo and Close. Members are matched by name in switches, so renaming one
    /// means updating every switch.
    /// </summary>
    public enum TypeDialog
    {
        Camera_permission,
        First_Play,
        Convert_Trophies,
        Buy_Character,
        Comfirm,
        Buy_Pet,
        Single_Use,
        Upgrade_Power_Up,
        Change_Mode,
        Diffcult_Lock,
        Login_FB,
        LikeFB,
        Ratting,
        Ask_Push_Notify,
        Buy_More_Star,
        Buy_More_Coin,
        Cloud_New_Data,
        Quit_Game,
        Promotion,
        Unlock_World,
        Sellect_Run,
    }

    [Header("Box Config")]
    public CanvasGroup _canvas;
    public RectTransform _rectBox;
    public RectTransform _rectTitle;
    public Text _strTitle;

    [Header("Button No")]
    public Button _btNo;
    public Text _strButtonNo;
    public Image _spriteNo;

    [Header("Button Yes")]
    public Button _btYes;
    public Text _strButtonYes;
    public Image _spriteYes;

    [Header("Dialog Content")]
    public DialogNormal _dialogNormal;
    public DialogNormal _dialogDiffcult;
    public DialogChangeMode _dialogChangeMode;
    public DialogNormal _dialogLinkFB;
    public DialogNormal _dialogRate;
    public DialogNormal _dialogConvertTrpophy;
    public DialogOffer _dialogOffer;
    public DialogSellectRun _dialogSellectRun;

    /// <summary>
    /// The content panel chosen by the latest SetDialog call. InitDialog reads its box config and
    /// description text, and the Promotion paths cast it to DialogOffer.
    /// </summary>
    private DialogInterface _dialog;
    /// <summary>
    /// One-shot guard for the Yes and No handlers. InitDialog sets it true and the first press sets
    /// it false, so repeated taps during the close animation are ignored.
    /// </summary>
    private bool _pressButton;

    [HideInInspector]
    public object _obj;
    [Header("fore rating")]
    public RectTransform _rectRateStar;
    public TypeDialog _type;
    /// <summary>
    /// Time scale saved by InitDialog for Quit_Game and restored in Close. For example, 1 is saved,
    /// the game runs at 0 while the dialog shows, and 1 is put back on close.
    /// </summary>
    private float lastTimeScale;
    public Button _btClick;
    public Button _btOut;
    public Sprite _starLock;
    public Sprite _starActive;
    /// <summary>
    /// Zero-based index of the chosen rating star, so 0 means one star. InitDialog resets it for
    /// Ratting and OnButtonClickStar sets it.
    /// </summary>
    public int _numStar;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Returns the dialog to a neutral look before a new panel is chosen. It hides all eight
    /// content panels, shows the title, clears both button sprites and hides _btOut. PlayEffectOpen
    /// shows _btOut again only after the slide-in completes.
    /// </summary>
    void SetOffDialog()
    {
        _dialogNormal.gameObject.SetActive(false);
        _dialogChangeMode.gameObject.SetActive(false);
        _dialogDiffcult.gameObject.SetActive(false);
        _dialogLinkFB.gameObject.SetActive(false);
        _dialogRate.gameObject.SetActive(false);
        _dialogConvertTrpophy.gameObject.SetActive(false);
        _dialogOffer.gameObject.SetActive(false);
        _dialogSellectRun.gameObject.SetActive(false);
        _rectTitle.gameObject.SetActive(true);
        _spriteNo.sprite = null;
        _spriteYes.sprite = null;
        _btOut.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides everything first so that exactly one content panel is active, then shows the panel for
    /// the type and stores it in _dialog. Diffcult_Lock and LikeFB share one panel and differ only
    /// by icon. Every type without its own branch, such as Buy_Character or Quit_Game, falls
    /// through to _dialogNormal. The font size of 30 is a default that InitDialog overwrites right
    /// after from the box config.
    /// </summary>
    void SetDialog(TypeDialog type)
    {
        SetOffDialog();
        _strButtonYes.fontSize = 30;
        _strButtonNo.fontSize = 30;
        if (type == TypeDialog.Change_Mode)
        {
            _dialogChangeMode.gameObject.SetActive(true);
            _dialog = _dialogChangeMode;
            ((DialogChangeMode)_dialog).ChangeDifficult();
        }
        else if (type == TypeDialog.Diffcult_Lock || type == TypeDialog.LikeFB)
        {
            _dialogDiffcult.gameObject.SetActive(true);
            _dialog = _dialogDiffcult;
            _dialogDiffcult.SetIcon(type);
        }
        else if (type == TypeDialog.Login_FB)
        {
            _dialogLinkFB.gameObject.SetActive(true);
            _dialog = _dialogLinkFB;
            HudCharacter3dModel._this.InitModel(16);
        }
        else if (type == TypeDialog.Ratting)
        {
            _dialogRate.gameObject.SetActive(true);
            _dialog = _dialogRate;
        }
        else if (type == TypeDialog.Convert_Trophies)
        {
            _dialogConvertTrpophy.gameObject.SetActive(true);
            // Shows the coin amount the trophies convert to, formatted with thousands separators
            // (for example 12500 becomes "12,500"). ActiveYes adds the same GetCoinConvertTroply
            // value when the player accepts.
            _dialogConvertTrpophy._strText_1.text = SaveGame._this.GetCoinConvertTroply().ToString("n0");
            _dialog = _dialogConvertTrpophy;
        }
        else if (type == TypeDialog.Promotion)
        {
            _dialogOffer.gameObject.SetActive(true);
            _dialogOffer.Init(HudController.Instance._typePromo);
            _dialog = _dialogOffer;
        }
        else if (type == TypeDialog.Sellect_Run)
        {
            _dialogSellectRun.gameObject.SetActive(true);
            _dialogSellectRun.Init();
            _dialog = _dialogSellectRun;
        }
        else
        {
            _dialogNormal.gameObject.SetActive(true);
            _dialog = _dialogNormal;
        }
    }

    public DialogInterface GetDialog()
    {
        return _dialog;
    }

    /// <summary>
    /// Opens the dialog. It blurs the camera, pushes the _DIALOG screen, which Close pops later,
    /// and sets up the panel. It then stores the payload and type, applies a box config, writes the
    /// texts and buttons, and starts the open animation. SetDialog must run before the config
    /// lookup because a null config falls back to the chosen panel's own _boxConfig. No and Yes
    /// decide which buttons appear, and strNo and strYes set their labels.
    /// </summary>
    public void InitDialog(TypeDialog type, string title, string desc, DialogInterface.BoxConfig config = null, object obj = null, bool No = true, bool Yes = true, string strNo = "No", string strYes = "Yes")
    {
        CameraControl._this.EnableBlurCamera();
        HudController.Instance.AddScreen(HudController.ScreenStatus._DIALOG);
        SetDialog(type);
        // Re-arms the button guard on every open. Only this call sets it back to true after a
        // press.
        _pressButton = true;
        _obj = obj;
        _type = type;
        // Quit_Game freezes gameplay by setting Time.timeScale to 0 and remembers the old scale so
        // Close can restore it.
        if (_type == TypeDialog.Quit_Game)
        {
            lastTimeScale = Time.timeScale;
            Time.timeScale = 0;
        }

        _strTitle.text = title;
        if (config == null)
            config = _dialog._boxConfig;

        // Box size, color and font sizes all come from the config: either the caller's, or the
        // panel default when none was passed.
        _rectBox.sizeDelta = new Vector2(config._with, config._height);
        _rectBox.GetComponent<Image>().color = config._color;
        _strButtonYes.fontSize = config._fontButton;
        _strButtonNo.fontSize = config._fontButton;

        // Promotion skips this step, so its description keeps whatever text its panel already has.
        // Panels with no description text are skipped as well.
        if (_dialog._strDesc != null && type != TypeDialog.Promotion)
        {
            _dialog._strDesc.fontSize = config._fontDescrip;
            _dialog._strDesc.text = desc;
        }

        _strButtonNo.text = strNo;
        _strButtonYes.text = strYes;
        _canvas.gameObject.SetActive(true);
        // Moves the dialog canvas to the end of its parent's children so it draws above sibling
        // UI.
        _canvas.transform.SetAsLastSibling();

        // Both buttons stay non-interactable until the slide-in tween in PlayEffectOpen completes,
        // which stops presses mid-animation.
        _btNo.interactable = false;
        _btYes.interactable = false;


        _btNo.gameObject.SetActive(false);
        _btYes.gameObject.SetActive(false);
        if(No)
        {
            _btNo.gameObject.SetActive(true);
            // Alpha is restored to 1 because ThankforRate fades the button CanvasGroups to 0, and
            // a later open would otherwise show invisible buttons.
            _btNo.GetComponent<CanvasGroup>().alpha = 1;
        }
        if(Yes)
        {
            _btYes.gameObject.SetActive(true);
            _btYes.GetComponent<CanvasGroup>().alpha = 1;
        }

        // Rating reuses the box as a star picker. Raycasts on the box are enabled, the choice is
        // reset to zero, the first five children of _btClick get the locked sprite, and the
        // description moves down. The Yes and No buttons end up visible, matching what
        // OnButtonClickStar sets after a tap.
        if(type == TypeDialog.Ratting)
        {
            _btYes.gameObject.SetActive(false);
            _btNo.gameObject.SetActive(false);
            _rectBox.GetComponent<Image>().raycastTarget = true;
            _numStar = 0;
            for(int i = 0; i<5; i++)
            {
                _btClick.transform.GetChild(i).GetComponent<Image>().sprite = _starLock;
            }
            _rectRateStar.gameObject.SetActive(false);
            _btYes.gameObject.SetActive(true);
            _btNo.gameObject.SetActive(true);
            _dialog._strDesc.transform.localPosition = new Vector2(0, -15f);
        }
        else if (type == TypeDialog.Promotion)
        {
            // The title passed by the caller is replaced by the promotion's own name for the
            // current HUD promo type.
            _strTitle.text = ((DialogOffer)_dialog).GetNamePromotion(HudController.Instance._typePromo);
        }
        else if (type == TypeDialog.Sellect_Run)
        {
            // Sellect_Run hides both standard buttons, so the panel's own run control, which calls
            // OnButtonRun, closes the dialog instead.
            _btYes.gameObject.SetActive(false);
            _btNo.gameObject.SetActive(false);
        }
        PlayEffectOpen();
    }

    /// <summary>
    /// Slides the box from x = -400 to 0 over 0.5 s while fading it in, and fades the canvas in
    /// over 0.3 s. Only when the slide completes are Yes, No and _btOut enabled. At the same time
    /// the HUD overlays fade to 0 and become non-interactable. Close turns interactable back on.
    /// </summary>
    void PlayEffectOpen()
    {
        gameObject.SetActive(true);
        _rectBox.anchoredPosition = new Vector2(-400, 0);
        _canvas.alpha = 0;
        _rectBox.GetComponent<CanvasGroup>().alpha = 0;
        _rectBox.DOAnchorPos(new Vector2(0, 0), 0.5f).OnComplete(() =>
        {
            _btNo.interactable = true;
            _btYes.interactable = true;
            _btOut.gameObject.SetActive(true);
        });
        _rectBox.GetComponent<CanvasGroup>().DOFade(1f, 0.5f);
        _canvas.DOFade(1f, 0.3f);

        HudController.Instance._opacityScreen.DOFade(0f, 0.5f);
        HudController.Instance._fadeInOut.DOFade(0f, 0.5f);
        HudManager._this._fadeInOut.DOFade(0f, 0.5f);
        HudController.Instance._fadeInOut.interactable = false;
        HudManager._this._fadeInOut.interactable = false;
    }

    /// <summary>
    /// Starts closing with a slide to x = +400 over 0.3 s, and Close runs when that finishes. The
    /// box fade is 0.4 s long, so Close deactivates the object before it ends. The 3D model shown
    /// by Login_FB is turned off and destroyed unless the _DANCER screen is present. The HUD
    /// overlays fade back to 1 over 0.4 s. Yes is only forwarded to Close, where Buy_More_Star and
    /// Sellect_Run read it.
    /// </summary>
    public void CloseDialog(bool Yes)
    {
        if (!HudController.Instance.HasScreen(HudController.ScreenStatus._DANCER))
        {
            HudCharacter3dModel._this.OffLight();
            HudCharacter3dModel._this.DestroyModel();
        }

        _rectBox.DOAnchorPos(new Vector2(400, 0), 0.3f).OnComplete(() =>
        {
            Close(Yes);
        });
        _rectBox.GetComponent<CanvasGroup>().DOFade(0f, 0.4f);
        _canvas.DOFade(0f, 0.3f);

        HudController.Instance._opacityScreen.DOFade(1f, 0.4f);
        HudController.Instance._fadeInOut.DOFade(1f, 0.4f);
        HudManager._this._fadeInOut.DOFade(1, 0.4f);
    }

    /// <summary>
    /// Runs after the close tween. It hides the canvas and this object, then performs follow-up
    /// work keyed on _type, which still holds the type of the dialog that just closed. The camera
    /// blur is removed only by the types listed here, several of them only when the _DANCER screen
    /// is absent. Afterwards it pops the _DIALOG screen if present and restores HUD input and shop
    /// touches.
    /// </summary>
    void Close(bool Yes)
    {
        _canvas.gameObject.SetActive(false);
        gameObject.SetActive(false);

        switch(_type)
        {
            case TypeDialog.Buy_More_Star:
                // Only during gameplay: Yes revives the character, and No lets the player touch to
                // skip instead.
                if (HudController.Instance._isPlayGame)
                {
                    if (Yes)
                    {
                        HudManager._this.ReviveCharacter(true);
                    }
                    else
                    {
                        HudManager._this.SetCanTouchSkip(true);
                    }
                }
                break;
            case TypeDialog.Login_FB:
                if (HudController.Instance._currentTypeAppear == HudController.TypeAppear.Dialog_Login)
                {
                    HudController.Instance.SetDoneAppear();
                }
                if (!HudController.Instance.HasScreen(HudController.ScreenStatus._DANCER))
                {
                    CameraControl._this.DisableBlurCamera();
                }
                break;
            case TypeDialog.LikeFB:
                HudController.Instance.LoadOpenReward(HudController.TypeOpenChest._Character_LikeFB);
                break;
            case TypeDialog.Ratting:
                // The quest check runs at most once per session flag. Setting the flag before the
                // call keeps later rating closes from repeating it.
                if (!HudManager._this.hadCheckCompleteQuest)
                {
                    HudManager._this.hadCheckCompleteQuest = true;
                    HudManager._this.CheckCompleteQuest();
                }
                break;
            case TypeDialog.Quit_Game:
                Time.timeScale = lastTimeScale;
                if(!HudController.Instance.HasScreen(HudController.ScreenStatus._DANCER))
                {
                    CameraControl._this.DisableBlurCamera();
                }
                break;
            case TypeDialog.Promotion:
                // With the dancer or shop screen open, an active promos panel is refreshed.
                // Otherwise, outside gameplay, the blur is cleared and the HUD returns to its
                // in/exit state.
                if (HudController.Instance.HasScreen(HudController.ScreenStatus._DANCER) ||
                    HudController.Instance.HasScreen(HudController.ScreenStatus._SHOP))
                {
                    if (HudPromos.Instance != null && HudPromos.Instance.gameObject.activeSelf)
                    {
                        HudPromos.Instance.Init();
                    }
                }
                else if (!HudController.Instance._isPlayGame)
                {
                    CameraControl._this.DisableBlurCamera();
                    HudController.Instance.SetIn_Exit_Game();
                }
                if (HudController.Instance._currentTypeAppear == HudController.TypeAppear.Promotion)
                {
                    HudController.Instance.SetDoneAppear();
                }
                break;
            case TypeDialog.Sellect_Run:
                // Yes starts play in one of three ways. A pending restart takes priority, then a
                // normal start when no event is flagged, then the event. No clears boosts and
                // leaves the play screen for the main menu if it is showing.
                if (Yes)
                {
                    if (HudController.Instance._isRestartGame)
                    {
                        HudManager._this.OnButtonRestartNow();
                    }
                    else if (!HudController.Instance._playEvent)
                    {
                        HudController.Instance.StartGameClick(true);
                    }
                    else
                    {
                        HudController.Instance.PlayEvent();
                    }
                }
                else
                {
                    HudController.Instance.SetOffBoost();
                    if (HudController.Instance.HasScreen(HudController.ScreenStatus._PLAYGAME))
                    {
                        HudManager._this.OnButtonTapToMainMenu();
                    }
                }
                CameraControl._this.DisableBlurCamera();
                break;

            case TypeDialog.Comfirm:
                if (HudController.Instance._currentTypeAppear == HudController.TypeAppear.Dialog_Unlock_Mode)
                {
                    HudController.Instance.SetDoneAppear();
                    CameraControl._this.DisableBlurCamera();
                }
                break;
            case TypeDialog.Ask_Push_Notify:
                if (HudController.Instance._currentTypeAppear == HudController.TypeAppear.Dialog_Ask_Notify)
                {
                    HudController.Instance.SetDoneAppear();
                }
                if (!HudController.Instance.HasScreen(HudController.ScreenStatus._DANCER))
                {
                    CameraControl._this.DisableBlurCamera();
                }
                break;
            case TypeDialog.Convert_Trophies:
                if (!HudController.Instance.HasScreen(HudController.ScreenStatus._DANCER))
                {
                    CameraControl._this.DisableBlurCamera();
                }
                break;
        }

        // Pops the screen pushed in InitDialog, but only when a _DIALOG entry is present, so a
        // close without a matching push does not remove some other screen.
        if (HudController.Instance.HasScreen(HudController.ScreenStatus._DIALOG))
            HudController.Instance.RemoveLastScreen();

        HudController.Instance._fadeInOut.interactable = true;
        HudManager._this._fadeInOut.interactable = true;
        HudController.Instance._canTouchShop = true;
    }

    /// <summary>
    /// Plays the button sound and runs the Yes action directly, without checking or clearing
    /// _pressButton.
    /// </summary>
    public void OnButtonLinkFB()
    {
        CharacterSoundPlay._this.PlaySoundButton();
        ActiveYes();
    }

    public void OnButtonNo()
    {
        if (_pressButton)
        {
            _pressButton = false;

            CharacterSoundPlay._this.PlaySoundButton();
            ActiveNo();
        }
    }

    public void OnButtonYes()
    {
        if (_pressButton)
        {
            _pressButton = false;

            CharacterSoundPlay._this.PlaySoundButton();
            ActiveYes();
        }
    }

    /// <summary>
    /// Applies the accepted action for the current type, then closes with Yes = false unless the
    /// local Close flag was cleared. Buy_More_Star, Buy_More_Coin and Promotion keep the dialog
    /// open because their coroutines close it after the store flow. LikeFB stays open only when a
    /// network is reachable, and Ratting always stays open. Because _pressButton is already false,
    /// OnButtonYes and OnButtonNo ignore further taps on a dialog that stays open.
    /// </summary>
    void ActiveYes()
    {
        bool Close = true;
        switch (_type)
        {
            case TypeDialog.First_Play:
                SaveGame._this.dataSaveDetail._showBeginning = false;
                break;
            case TypeDialog.Buy_Character:
                BuyCharacter();
                break;
            case TypeDialog.Buy_Pet:
                UnlockPet();
                break;
            case TypeDialog.Comfirm:
                break;
            case TypeDialog.Buy_More_Star:
                StartCoroutine(BuyMoreCoin_Star());
                Close = false;
                break;
            case TypeDialog.Buy_More_Coin:
                StartCoroutine(BuyMoreCoin_Star());
                Close = false;
                break;
            case TypeDialog.Unlock_World:
                UnlockWorld();
                break;
            case TypeDialog.Single_Use:
                SingleUse();
                break;
            case TypeDialog.Upgrade_Power_Up:
                UpgradePowerUp();
                break;
            case TypeDialog.Change_Mode:
                break;
            case TypeDialog.Login_FB:
                // Login is started only when the save says the player is not logged in yet. The
                // settings menu opens first, and the login coroutine runs on SocialController so
                // it survives this dialog closing.
                if(!SaveGame._this.dataSaveDetail._isLoginFB)
                {
                    SocialController.Instance.stateLogin = 1;
                    HudMainMenu.Instance.OnButtonClick(HudMainMenu.TypeButton.BT_Setting);
                    SocialController.Instance.StartCoroutine(SocialController.Instance.ProcessLoginFBInGame());
                }
                break;
            case TypeDialog.LikeFB:
                if (Application.internetReachability != NetworkReachability.NotReachable)
                {
                    Application.OpenURL("https://www.facebook.com/example.page");
                    // Both the social-page path and the rating path set the HUD like state to 1
                    // after opening an external page.
                    HudController.Instance._varLike._state = 1;
                    Close = false;
                }
                break;
            case TypeDialog.Ratting:
                Close = false;
                Application.OpenURL("itms-apps://itunes.apple.com/app/idYOUR_APP_ID?mt=8");
                // A RatingState of -1, which ThankforRate writes, skips the second store link and
                // the like-state update. 0, which ActiveNo writes, does not skip them.
                if (SaveGame._this.dataSaveDetail.RatingState >= 0)
                {
                    Application.OpenURL("market://details?id=" + Application.identifier);
                    HudController.Instance._varLike._state = 1;
                }
                break;
            case TypeDialog.Ask_Push_Notify:
                HudController.Instance.AskPushNotification();
                break;
            case TypeDialog.Convert_Trophies:
                // State 2 is written before the coins are added, and the HUD counter is refreshed
                // afterwards so it shows the new total.
                SaveGame._this.dataSaveDetail._stateConvertTrophy = 2;
                SaveGame._this.dataSaveDetail.currentCoin += SaveGame._this.GetCoinConvertTroply();
                MainTopHud.Instance.UpdateCoin();
                break;
            case TypeDialog.Cloud_New_Data:
                SaveGame._this.dataSaveDetail._dataCloudStatus = 2;
                HudManager._this.ReloadFromICloud();
                break;
            case TypeDialog.Quit_Game:
                Application.Quit();
                break;
            case TypeDialog.Promotion:
                Firebase_Analytics.Analytics_Promotion_Performance(((DialogOffer)_dialog)._typePromo, "OK");
                StartCoroutine(BuyOffer());
                Close = false;
                break;
        }
        if (Close)
        {
            CloseDialog(false);
        }
    }

    /// <summary>
    /// Waits for the mini loader to show, buys the store product at row _obj of the IAP sheet, then
    /// waits until the loader is cleared before closing with Yes = true. Close reads that value for
    /// Buy_More_Star. The success callback only records the product id and sets _addBuyIAP. The
    /// failure callback clears the loader itself, so the second wait can end.
    /// </summary>
    IEnumerator BuyMoreCoin_Star()
    {
        LoadingMini.Instance.SetInLoading(1);
        while (LoadingMini.Instance._isLoading)
            yield return null;

        int index = (int)_obj;
        string productId = GameDesign.Instance._FileSkyDance_Shop._SheetIAP._propertyDetail[index].Store_ID;
        Pine.Unity.IAPPurchasing._this.BuyProductID(productId, (string id) =>
        {
            HudController.Instance._ProductID = productId;
            HudController.Instance._addBuyIAP = true;
        }, (string id, string reason) =>
        {
            LoadingMini.Instance.SetOutLoading();
        });

        while (LoadingMini.Instance._isLoading)
            yield return null;
        CloseDialog(true);
    }

    /// <summary>
    /// Buys the offer tied to the dialog's promotion type and grants its rewards on success. status
    /// moves from 0 (pending) to 1 (bought) or 2 (failed) inside the store callbacks. The first
    /// loop waits for a callback, the second waits for the loader to clear. Both paths finish by
    /// refreshing the coin display and closing with Yes = false.
    /// </summary>
    IEnumerator BuyOffer()
    {
        LoadingMini.Instance.SetInLoading(1);
        while (LoadingMini.Instance._isLoading)
            yield return null;

        PromotionConfig.Promotion type = ((DialogOffer)_dialog)._typePromo;
        PromotionConfig.PromotionDetail des = PromotionConfig.Instance._promotionDetail[(int)type];
        int status = 0;
        Pine.Unity.IAPPurchasing._this.BuyProductID(des._storeID, (string id) =>
        {
            status = 1;
            Debug.Log("<== BuyOffer ==> Success");
            LoadingMini.Instance.SetOutLoading();
        }, (string id, string reason) =>
        {
            Debug.Log("<== BuyOffer ==> Fail");
            LoadingMini.Instance.SetOutLoading();
            status = 2;
        });

        while (status == 0)
            yield return null;

        while (LoadingMini.Instance._isLoading)
            yield return null;

        Debug.Log("<== BuyOffer ==> 11111");
        if (status == 1)
        {
            // The body runs once for each promotion entry whose store id equals the bought one.
            // Every run uses the dialog's type rather than the entry's own.
            for (int i = 0; i < PromotionConfig.Instance._promotionDetail.Length; i++)
            {
                PromotionConfig.PromotionDetail promo = PromotionConfig.Instance._promotionDetail[i];
                if (promo._storeID.Equals(des._storeID))
                {
                    RewardDesign.RewardPromo rewardPromo = RewardDesign.RewardPromo.Coin;
                    // Best_Seller grants main rewards 1 to 3 through AddValue. Its bonus value is
                    // used as a character index and unlocked with skin 0.
                    if (type == PromotionConfig.Promotion.Best_Seller)
                    {
                        int value = RewardDesign.GetMainValueRewardPromo(type, 1, ref rewardPromo);
                        AddValue(rewardPromo, value);
                        value = RewardDesign.GetMainValueRewardPromo(type, 2, ref rewardPromo);
                        AddValue(rewardPromo, value);
                        value = RewardDesign.GetMainValueRewardPromo(type, 3, ref rewardPromo);
                        AddValue(rewardPromo, value);
                        value = RewardDesign.GetBonusValueRewardPromo(type, 1, ref rewardPromo);
                        SaveGame._this.SetUnlockCharacter(value, 0, true);
                    }
                    else if (type == PromotionConfig.Promotion.Remove_Ads)
                    {
                        SaveGame._this.dataSaveDetail.isPremium = true;
                        Firebase_Analytics.Analytics_Promotion_Revenue(PromotionConfig.Promotion.Remove_Ads);
                        SaveGame._this.dataSaveDetail._retentionFlow._state = SaveGame.RetensionFlow.Status.BOUGHT;
                    }
                    else if (type == PromotionConfig.Promotion.Collector_Pack)
                    {
                        SaveGame._this.dataSaveDetail._isCollector = true;
                        Firebase_Analytics.Analytics_Promotion_Revenue(PromotionConfig.Promotion.Collector_Pack);
                        SaveGame._this.dataSaveDetail._retentionFlow._state = SaveGame.RetensionFlow.Status.BOUGHT;
                    }
                    else if (type == PromotionConfig.Promotion.Star_Doubler)
                    {
                        SaveGame._this.dataSaveDetail._isDoubleStar = true;
                    }
                    else if (type == PromotionConfig.Promotion.Coin_Tripler)
                    {
                        SaveGame._this.dataSaveDetail.isDoubleCoin = true;
                    }
                    else
                    {
                        // Other promotion types grant main reward 1 plus the bonus at the index
                        // selected in the offer panel. Each call updates rewardPromo through ref,
                        // so AddValue receives the kind that matches each value.
                        int value = RewardDesign.GetMainValueRewardPromo(type, 1, ref rewardPromo);
                        AddValue(rewardPromo, value);
                        value = RewardDesign.GetBonusValueRewardPromo(type, ((DialogOffer)_dialog)._indexBonus, ref rewardPromo);
                        AddValue(rewardPromo, value);
                    }
                }
            }
            Debug.Log("<== BuyOffer ==> 22222");
            // When the retention-flow HUD shows this same promotion, and that promotion is
            // Collector_Pack or Remove_Ads, the HUD object is destroyed and its reference nulled.
            if (HudController.Instance._hudRetentionFlow != null &&
                HudController.Instance._hudRetentionFlow._typePromo == HudController.Instance._typePromo)
            {
                if (HudController.Instance._hudRetentionFlow._typePromo == PromotionConfig.Promotion.Collector_Pack ||
                    HudController.Instance._hudRetentionFlow._typePromo == PromotionConfig.Promotion.Remove_Ads)
                {
                    Destroy(HudController.Instance._hudRetentionFlow.gameObject);
                    HudController.Instance._hudRetentionFlow = null;
                }
            }
        }
        MainTopHud.Instance.UpdateCoin();
        CloseDialog(false);
    }

    /// <summary>
    /// Adds a promo reward to the save. Counted kinds add value, so Coin with 500 adds 500 coins.
    /// Coin_tripler and Star_doubler only set their flags and ignore value. Any other kind changes
    /// nothing.
    /// </summary>
    private void AddValue(RewardDesign.RewardPromo type, int value)
    {
        SaveGame.DataSaveDetail _dataSaveDetail = SaveGame._this.dataSaveDetail;
        switch (type)
        {
            case RewardDesign.RewardPromo.Coin:
                _dataSaveDetail.currentCoin += value;
                break;
            case RewardDesign.RewardPromo.Star:
                _dataSaveDetail._star += value;
                break;
            case RewardDesign.RewardPromo.Slo_mo:
                _dataSaveDetail._numTimeShift += value;
                break;
            case RewardDesign.RewardPromo.Coin_magnet:
                _dataSaveDetail._numActiveCoin += value;
                break;
            case RewardDesign.RewardPromo.Head_start:
                _dataSaveDetail._numHeadStart += value;
                break;
            case RewardDesign.RewardPromo.Score_doubler:
                _dataSaveDetail._numDoubleScore += value;
                break;
            case RewardDesign.RewardPromo.Coin_tripler:
                _dataSaveDetail.isDoubleCoin = true;
                break;
            case RewardDesign.RewardPromo.Star_doubler:
                _dataSaveDetail._isDoubleStar = true;
                break;
        }
    }

    /// <summary>
    /// Starts the close before the switch, so these changes are applied while the close tween runs.
    /// Close later reads the same _type, because nothing here changes it.
    /// </summary>
    void ActiveNo()
    {
        CloseDialog(false);
        switch (_type)
        {
            case TypeDialog.Camera_permission:
                Time.timeScale = 1;
                break;
            case TypeDialog.First_Play:
                break;
            case TypeDialog.Ask_Push_Notify:
                if (!SaveGame._this.dataSaveDetail.isShowAskNotify)
                {
                    // Only marks the notify prompt as shown. Declining never unsets it.
                    SaveGame._this.dataSaveDetail.isShowAskNotify = true;
                }
                break;
            case TypeDialog.Ratting:
                SaveGame._this.dataSaveDetail.RatingState = 0;
                break;
            case TypeDialog.Change_Mode:
                break;
            case TypeDialog.Promotion:
                Firebase_Analytics.Analytics_Promotion_Performance(((DialogOffer)_dialog)._typePromo, "Cancel");
                break;
        }
    }

    /// <summary>
    /// Charges for the character and skin chosen in the dancer shop. Skin 0 costs coins and skins 1
    /// to 3 cost stars, while any other skin value charges nothing but is still unlocked. The
    /// character is then unlocked, selected, used as the teleport character and reloaded in the
    /// shop.
    /// </summary>
    void BuyCharacter()
    {
        int index = HudDancer.Instance.GetIndexCharByShop();
        int skin = HudDancer.Instance._skinChoose;
        switch (skin)
        {
            case 0:
                SaveGame._this.dataSaveDetail.currentCoin -= HudDancer.Instance._price;
                Firebase_Analytics.Analytics_spend_coin_character(index);
                break;
            case 1:
                SaveGame._this.dataSaveDetail._star -= HudDancer.Instance._price;
                Firebase_Analytics.Analytics_spend_star_character_skin(index, skin);
                break;
            case 2:
                SaveGame._this.dataSaveDetail._star -= HudDancer.Instance._price;
                Firebase_Analytics.Analytics_spend_star_character_skin(index, skin);
                break;
            case 3:
                SaveGame._this.dataSaveDetail._star -= HudDancer.Instance._price;
                Firebase_Analytics.Analytics_spend_star_character_skin(index, skin);
                break;
        }
        SaveGame._this.dataSaveDetail.ActionPlay++;
        MainTopHud.Instance.UpdateCoin();
        SaveGame._this.SetUnlockCharacter(index, skin, true);
        SaveGame._this.SetCharacterChoosing(index, skin);
        HudController.Instance._charTelePort = index;
        HudDancer.Instance.ReLoadCharacter(index, skin);
    }

    /// <summary>
    /// Deducts the pet's star price from the design sheet row, selects the pet, reloads the shop on
    /// slot 0 and rebuilds the main character's pet.
    /// </summary>
    void UnlockPet()
    {
        SaveGame._this.dataSaveDetail.ActionPlay++;
        int index = HudPetShop.Instance.GetIndexPetByShop(HudPetShop.Instance._currentIndex);
        GameDesign.FileSkyDance_Pets.SheetPets.PropertyDetail pet = GameDesign.Instance._FileSkyDance_Pets._SheetPets._propertyDetail[index];
        SaveGame._this.dataSaveDetail._star -= pet.star;
        Firebase_Analytics.Analytics_spend_star_pet(index);
        MainTopHud.Instance.UpdateCoin();
        SaveGame._this.SetPetChoosing(index);
        HudPetShop.Instance.ReLoadPet(index, 0);
        MainCharacter._this.InitPet();
    }

    /// <summary>
    /// Marks the shop's chosen slot as unlocked for the current pet and refreshes the shop view. No
    /// currency is deducted here.
    /// </summary>
    void UnlockPetSkill()
    {
        int index = HudPetShop.Instance.GetIndexPetByShop(HudPetShop.Instance._currentIndex);
        GameDesign.FileSkyDance_Pets.SheetPets.PropertyDetail pet = GameDesign.Instance._FileSkyDance_Pets._SheetPets._propertyDetail[index];
        SaveGame._this.dataSaveDetail.ActionPlay++;
        SaveGame._this.dataSaveDetail._listPet[index]._slot[HudPetShop.Instance._slotChoose] = true;
        MainTopHud.Instance.UpdateCoin();
        HudPetShop.Instance.ReLoadPet(index, HudPetShop.Instance._slotChoose);
    }

    void UpgradePetSkill()
    {
    }

    /// <summary>
    /// _obj must be a SingleUseInterface. Its type, cast to int, picks the shop row. For each of
    /// the four listed types the count goes up by one and the row's coin_price value is subtracted
    /// from the star balance. Other types change no balance but still refresh the item and count an
    /// action.
    /// </summary>
    void SingleUse()
    {
        if (_obj != null)
        {
            SingleUseInterface singleUse = (SingleUseInterface)_obj;
            GameDesign.FileSkyDance_Shop.SheetSingle_Use.PropertyDetail pro = GameDesign.Instance._FileSkyDance_Shop._SheetSingle_Use._propertyDetail[(int)(singleUse._type)];
            if (singleUse._type == SingleUseInterface.TypeSingleUse.Timeshifft)
            {
                SaveGame._this.dataSaveDetail._numTimeShift++;
                SaveGame._this.dataSaveDetail._star -= pro.coin_price;
                Firebase_Analytics.Analytics_spend_Star_buy_power_up(RewardDesign.PowerItems.Slo_Mo);
            }
            else if (singleUse._type == SingleUseInterface.TypeSingleUse.CoinMagnet)
            {
                SaveGame._this.dataSaveDetail._numActiveCoin++;
                SaveGame._this.dataSaveDetail._star -= pro.coin_price;
                Firebase_Analytics.Analytics_spend_Star_buy_power_up(RewardDesign.PowerItems.Coin_Magnet);
            }
            else if (singleUse._type == SingleUseInterface.TypeSingleUse.DoubleScore)
            {
                SaveGame._this.dataSaveDetail._numDoubleScore++;
                SaveGame._this.dataSaveDetail._star -= pro.coin_price;
                Firebase_Analytics.Analytics_spend_Star_buy_power_up(RewardDesign.PowerItems.Double_Score);
            }
            else if (singleUse._type == SingleUseInterface.TypeSingleUse.HeadStart)
            {
                SaveGame._this.dataSaveDetail._numHeadStart++;
                SaveGame._this.dataSaveDetail._star -= pro.coin_price;
                Firebase_Analytics.Analytics_spend_Star_buy_power_up(RewardDesign.PowerItems.Head_Start);
            }
            MainTopHud.Instance.UpdateCoin();
            singleUse.LoadInfo();
            SaveGame._this.dataSaveDetail.ActionPlay++;
        }
    }

    /// <summary>
    /// _obj must be a boxed int world index. That world's star price is deducted, it is marked
    /// unlocked, and the world HUD is refreshed if it exists.
    /// </summary>
    void UnlockWorld()
    {
        int index = (int)_obj;
        SaveGame._this.dataSaveDetail._star -= GameDesign.Instance._FileSkyDance_World._SheetWorld._propertyDetail[index].star;
        SaveGame._this.dataSaveDetail._listWorld[index]._unlock = true;
        Firebase_Analytics.Analytics_spend_star_world(SaveGame._this.GetWorldPlay(index));
        if (HudWorld.Instance != null)
            HudWorld.Instance.LoadWorldInfo(index);
        SaveGame._this.dataSaveDetail.ActionPlay++;
        MainTopHud.Instance.UpdateCoin();
    }

    /// <summary>
    /// _obj must be an UpgradeInterface. The price comes from the row indexed by the target level,
    /// so an upgrade to level 3 reads row 3 of the matching sheet and then stores 3 as the saved
    /// level. Coins are deducted for all four power-ups. A null payload does nothing.
    /// </summary>
    void UpgradePowerUp()
    {
        if (_obj != null)
        {
            UpgradeInterface upgrade = (UpgradeInterface)_obj;
            if (upgrade._type == SaveGame.PowerUp.enumPowerUp.Coin_Magnet)
            {
                GameDesign.FileSkyDance_Shop.SheetCoin_Magnet.PropertyDetail pro = GameDesign.Instance._FileSkyDance_Shop._SheetCoin_Magnet._propertyDetail[upgrade._lvlUpgrade];
                SaveGame._this.dataSaveDetail.currentCoin -= pro.coin_price;
                SaveGame._this.dataSaveDetail._listPowerUp[(int)upgrade._type]._level = upgrade._lvlUpgrade;
                Firebase_Analytics.Analytics_spend_coin_upgrade_power_up(RewardDesign.PowerItems.Coin_Magnet);
            }
            else if (upgrade._type == SaveGame.PowerUp.enumPowerUp.Star_Magnet)
            {
                GameDesign.FileSkyDance_Shop.SheetStar_Magnet.PropertyDetail pro = GameDesign.Instance._FileSkyDance_Shop._SheetStar_Magnet._propertyDetail[upgrade._lvlUpgrade];
                SaveGame._this.dataSaveDetail.currentCoin -= pro.coin_price;
                SaveGame._this.dataSaveDetail._listPowerUp[(int)upgrade._type]._level = upgrade._lvlUpgrade;
                Firebase_Analytics.Analytics_spend_coin_upgrade_power_up(RewardDesign.PowerItems.Star_Magnet);
            }
            else if (upgrade._type == SaveGame.PowerUp.enumPowerUp.Timeshift)
            {
                GameDesign.FileSkyDance_Shop.SheetTimeshift.PropertyDetail pro = GameDesign.Instance._FileSkyDance_Shop._SheetTimeshift._propertyDetail[upgrade._lvlUpgrade];
                SaveGame._this.dataSaveDetail.currentCoin -= pro.coin_price;
                SaveGame._this.dataSaveDetail._listPowerUp[(int)upgrade._type]._level = upgrade._lvlUpgrade;
                Firebase_Analytics.Analytics_spend_coin_upgrade_power_up(RewardDesign.PowerItems.Slo_Mo);
            }
            else if (upgrade._type == SaveGame.PowerUp.enumPowerUp.Head_Start)
            {
                GameDesign.FileSkyDance_Shop.SheetHead_Start.PropertyDetail pro = GameDesign.Instance._FileSkyDance_Shop._SheetHead_Start._propertyDetail[upgrade._lvlUpgrade];
                SaveGame._this.dataSaveDetail.currentCoin -= pro.coin_price;
                SaveGame._this.dataSaveDetail._listPowerUp[(int)upgrade._type]._level = upgrade._lvlUpgrade;
                Firebase_Analytics.Analytics_spend_coin_upgrade_power_up(RewardDesign.PowerItems.Head_Start);
            }
            SaveGame._this.dataSaveDetail.ActionPlay++;
            MainTopHud.Instance.UpdateCoin();
            upgrade.LoadPower();
        }
    }

    #region Rating

    /// <summary>
    /// Picks the star nearest the pointer by distance from Input.mousePosition to each child of
    /// _btClick, keeping the first on ties. It then lights every star up to and including that
    /// index. For example, a tap closest to child 2 lights children 0 to 2 and logs a rating of 3.
    /// The loop that sets sprites assumes _btClick has at least five children.
    /// </summary>
    public void OnButtonClickStar()
    {
        _numStar = 0;
        float minDistance = Vector3.Distance(Input.mousePosition, _btClick.transform.GetChild(_numStar).position);
        for (int i = 1; i<_btClick.transform.childCount; i++)
        {
            if(minDistance > Vector3.Distance(Input.mousePosition, _btClick.transform.GetChild(i).position))
            {
                minDistance = Vector3.Distance(Input.mousePosition, _btClick.transform.GetChild(i).position);
                _numStar = i;
            }
        }
        for(int i = 0; i<5; i++)
        {
            if(i <= _numStar)
            {
                _btClick.transform.GetChild(i).GetComponent<Image>().sprite = _starActive;
            }
            else
            {
                _btClick.transform.GetChild(i).GetComponent<Image>().sprite = _starLock;
            }
        }
        Debug.Log("Star Rate: " + (_numStar + 1));
        _btYes.gameObject.SetActive(true);
        _btNo.gameObject.SetActive(true);
    }

    /// <summary>
    /// Replaces the picker with a thank-you message. It stops box raycasts, writes RatingState -1,
    /// which ActiveYes later reads, disables and fades out the buttons and stars, and after 0.5 s
    /// swaps in the text and shows _btOut.
    /// </summary>
    public void ThankforRate()
    {
        _rectBox.GetComponent<Image>().raycastTarget = false;
        SaveGame._this.dataSaveDetail.RatingState = -1;
        _btYes.interactable = false;
        _btNo.interactable = false;
        _dialog._strDesc.GetComponent<CanvasGroup>().alpha = 1f;
        _dialog._strDesc.gameObject.SetActive(false);
        _btYes.GetComponent<CanvasGroup>().DOFade(0, 0.5f);
        _btNo.GetComponent<CanvasGroup>().DOFade(0, 0.5f);
        _btClick.GetComponent<CanvasGroup>().DOFade(0f, 0.5f).OnComplete(() =>
        {
            _dialog._strDesc.text = "Thank for the feedback.";
            _dialog._strDesc.transform.localPosition = new Vector2(0, -30f);
            _btOut.gameObject.SetActive(true);
            _btClick.gameObject.SetActive(false);
            _dialog._strDesc.gameObject.SetActive(true);
        });
    }

    /// <summary>
    /// Closes with Yes = true, which Close's Sellect_Run branch treats as starting or restarting
    /// play.
    /// </summary>
    public void OnButtonRun()
    {
        CloseDialog(true);
    }

    #endregion
}
