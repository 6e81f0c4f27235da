/*
 * Builds and animates a horizontal strip of character avatar icons. InitListAvatar orders
 * character indices so that those with non-zero shop state come before those with zero state. It
 * instantiates an icon under _rect for each visible character and keeps the icons in _listAvatar.
 * ChangeAvatarCharacterChoosing then refreshes the chosen icon's sprite, applies lock and
 * grayscale by shop state, and slides _rect toward the chosen icon. Every LateUpdate rescales each
 * icon, and sets its preferred layout width, by how close its left edge is to the horizontal
 * screen centre; Awake must run first, since it creates both lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;

public class HudAvatarCharacter : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the instance that woke most recently.
    /// </summary>
    public static HudAvatarCharacter Instance;

    public AvatarInterface _avatar;

    public Material _grayScale;

    public List<AvatarInterface> _listAvatar;

    public RectTransform _rect;

    /// <summary>
    /// Character indices in display order, filled by SortChar: non-zero shop state first, then zero
    /// state, each group in ascending index order.
    /// </summary>
    private List<int> _sortList;

    /// <summary>
    /// Bounds for an icon's preferred width in LateUpdate; the 10-unit spread used there equals
    /// _max minus _min, so _max is reached only at zero distance from the centre.
    /// </summary>
    private float _min = 45f;

    private float _max = 55f;

    private void Awake()
    {
        Instance = this;
        _listAvatar = new List<AvatarInterface>();
        _sortList = new List<int>();
    }

    /// <summary>
    /// Sorts the char.
    /// </summary>
    private void SortChar()
    {
        // Two passes over the same list give a stable partition, e.g. states [0, 2, 0, 1] yield
        // the order 1, 3, 0, 2.
        for (int i = 0; i < SaveGame._this.dataSaveDetail.listCharacterShop.Count; i++)
        {
            if (SaveGame._this.dataSaveDetail.listCharacterShop[i].state != 0)
            {
                _sortList.Add(i);
            }
        }
        for (int j = 0; j < SaveGame._this.dataSaveDetail.listCharacterShop.Count; j++)
        {
            if (SaveGame._this.dataSaveDetail.listCharacterShop[j].state == 0)
            {
                _sortList.Add(j);
            }
        }
    }

    /// <summary>
    /// Inits the list avatar.
    /// </summary>
    public void InitListAvatar()
    {
        SortChar();
        if (_listAvatar == null)
        {
            return;
        }
        for (int i = 0; i < _sortList.Count; i++)
        {
            GameDesign.FileSkyDance_Character.SheetCharacter.PropertyDetail propertyDetail =  GameDesign.Instance._FileSkyDance_Character._SheetCharacter._propertyDetail[_sortList[i]];
            // An icon is shown when its design data type is 0 whatever its shop state, and
            // otherwise only when its shop state is non-zero.
            bool showAvatar = false;
            if (propertyDetail.type == 0)
            {
                showAvatar = true;
            }
            else if (SaveGame._this.dataSaveDetail.listCharacterShop[_sortList[i]].state != 0)
            {
                showAvatar = true;
            }
            if (showAvatar)
            {
                AvatarInterface avatarInterface = Instantiate(_avatar);
                // Passing false keeps the prefab's local layout values instead of preserving its
                // world position under the new parent.
                avatarInterface.transform.SetParent(_rect.transform, false);
                // The stored index is how ChangeAvatarCharacterChoosing finds this icon later and
                // how its shop state is looked up.
                avatarInterface._index = _sortList[i];
                avatarInterface._img.sprite = HudDancer.Instance.SetSpriteAvatar(avatarInterface._index, SaveGame._this.GetSkinCharacterPlaying(avatarInterface._index));
                avatarInterface.gameObject.name = propertyDetail.name;
                _listAvatar.Add(avatarInterface);
            }
        }
    }

    /// <summary>
    /// Changes the avatar character choosing.
    /// </summary>
    /// <param name="indexChar">Index char.</param>
    /// <param name="skin">Skin.</param>
    /// <param name="first">If set to <c>true</c> first.</param>
    public void ChangeAvatarCharacterChoosing(int indexChar, int skin, bool first)
    {
        for (int i = 0; i < _listAvatar.Count; i++)
        {
            if (_listAvatar[i]._index == indexChar)
            {
                _listAvatar[i]._img.sprite = HudDancer.Instance.SetSpriteAvatar(indexChar, skin);
                // Unity cannot start a coroutine on an inactive object, so centring is skipped
                // while hidden; the sprite and lock state are still updated.
                if (gameObject.activeInHierarchy)
                {
                    StartCoroutine(MoveToCenter(i, first));
                }
            }
            // Runs for every icon, not just the chosen one, so lock overlays and grayscale track
            // current shop state; a null material restores the Image's default.
            if (SaveGame._this.dataSaveDetail.listCharacterShop[_listAvatar[i]._index].state == 0)
            {
                _listAvatar[i]._lock.gameObject.SetActive(true);
                _listAvatar[i]._img.material = _grayScale;
            }
            else
            {
                _listAvatar[i]._lock.gameObject.SetActive(false);
                _listAvatar[i]._img.material = null;
            }
        }
    }

    private float GetTargetPos(int index)
    {
        // Gives the icon's x in _rect's own space; MoveToCenter negates it and assigns it to
        // _rect, lining that icon up with x = 0 of _rect's parent when _rect is unscaled.
        return _rect.transform.InverseTransformPoint(_listAvatar[index].transform.position).x;
    }

    private IEnumerator MoveToCenter(int index, bool isFirst)
    {
        float time = 1.5f;
        if (isFirst)
        {
            // On the first call, one frame passes before the position is read, giving freshly
            // instantiated icons time to be placed.
            yield return null;
            _rect.localPosition = new Vector2(GetTargetPos(index) * -1f, _rect.localPosition.y);
        }
        else
        {
            // Later selections tween over the same 1.5 s with a quartic ease-out instead of
            // snapping.
            LeanTween.moveLocalX(_rect.gameObject, GetTargetPos(index) * -1f, time).setEase(LeanTweenType.easeOutQuart);
        }
        yield return new WaitForSeconds(time);
    }

    /// <summary>
    /// Sets the sprite avatar.
    /// </summary>
    /// <param name="indexChar">Index char.</param>
    /// <param name="indexSkin">Index skin.</param>
    /// <param name="list">List.</param>
    public static Sprite SetSpriteAvatar(int indexChar, int indexSkin, SpriteAtlas list)
    {
        // Static helper; the atlas lookup key comes from MainCharacter.GetNameAvatar for the
        // character and skin pair.
        return list.GetSprite(MainCharacter.GetNameAvatar(indexChar, indexSkin));
    }

    private void LateUpdate()
    {
        float centerX = Screen.width / 2f;
        float range = 60f;
        for (int i = 0; i < _listAvatar.Count; i++)
        {
            if (_listAvatar[i]._rectTransform == null)
            {
                // Components are fetched once and cached on the icon so later frames skip
                // GetComponent.
                _listAvatar[i]._rectTransform = _listAvatar[i].GetComponent<RectTransform>();
            }
            if (_listAvatar[i]._layoutElement == null)
            {
                _listAvatar[i]._layoutElement = _listAvatar[i].GetComponent<LayoutElement>();
            }
            // Distance compares the icon's bottom-left world corner with half the screen width.
            float distance = Mathf.Abs(centerX - GetWorldCornersX(_listAvatar[i]._rectTransform));
            // Worked values: d = 0 gives closeness 1, scale 1, width 55; d = 30 gives 0.5, scale
            // 0.85, width 50; d of 60 or more gives 0 or less, clamped to scale 0.7 and width 45.
            float closeness = (range - distance) / range;
            float scale = 0.7f + 0.3f * closeness;
            if (scale < 0.7f)
            {
                scale = 0.7f;
            }
            else if (scale > 1f)
            {
                scale = 1f;
            }
            float width = _min + 10f * closeness;
            if (width < _min)
            {
                width = _min;
            }
            else if (width > _max)
            {
                width = _max;
            }
            _listAvatar[i]._layoutElement.preferredWidth = width;
            // The two-argument Vector3 constructor sets z to 0.
            _listAvatar[i].transform.localScale = new Vector3(scale, scale);
        }
    }

    private float GetWorldCornersX(RectTransform rect)
    {
        Vector3[] corners = new Vector3[4];
        rect.GetWorldCorners(corners);
        // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right, so index 0 is the
        // left edge; a new array is allocated on each call.
        return corners[0].x;
    }
}
