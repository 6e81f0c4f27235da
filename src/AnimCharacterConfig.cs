/*
 * Chooses weighted-random jump animations for the current character and supplies the animation
 * names to play. Init picks the character. AnimShortJump and AnimLongJump each draw an entry and
 * remember its index. JumpShortBegin, JumpShortEnd and JumpBegin then return names from the last
 * draw. With no draw made, they fall back to fixed default names, so a draw should come before
 * asking for names.
 */
using UnityEngine;

public class AnimCharacterConfig : MonoBehaviour
{
    public static AnimCharacterConfig Instance;
    public AnimCharacter[] _listAnimChar;
    int _indexShort = 0;
    int _indexLong = 0;
    /// <summary>
    /// Index into _listAnimChar set by Init; it must be within the array for any draw.
    /// </summary>
    int _indexChar = 0;
    void Awake()
    {
        Instance = this;
    }
    public void Init(int indexChar)
    {
        _indexChar = indexChar;
    }
    /// <summary>
    /// Builds cumulative thresholds from the weights, each times 1000, then picks the first
    /// threshold at or above a random integer. For weights 50, 30 and 20 the thresholds are 50000,
    /// 80000 and 100000. Random.Range excludes its upper bound, so the draw is 1..99999, and 60000
    /// selects index 1. Returns -1 when the list is empty.
    /// </summary>
    public int AnimShortJump()
    {
        _indexShort = -1;
        AnimCharacter animChar = _listAnimChar[_indexChar];
        if (animChar._listShortJump.Length > 0)
        {
            int[] listPercent = new int[animChar._listShortJump.Length];
            float percentSum = 0;
            for (int i = 0; i < animChar._listShortJump.Length; i++)
            {
                percentSum += animChar._listShortJump[i]._percent;
                listPercent[i] = (int)(percentSum * 1000);
            }

            int randomPercent = Random.Range(1, listPercent[listPercent.Length - 1]);
            for (int i = 0; i < listPercent.Length; i++)
            {
                if (randomPercent <= listPercent[i])
                {
                    _indexShort = i;
                    break;
                }
            }
            
        }
        return _indexShort;
    }
    /// <summary>
    /// Same weighted draw as AnimShortJump, over the long-jump list, stored in _indexLong.
    /// </summary>
    public int AnimLongJump()
    {
        _indexLong = -1;
        AnimCharacter animChar = _listAnimChar[_indexChar];
        if (animChar._listLongJump.Length > 0)
        {
            int[] listPercent = new int[animChar._listLongJump.Length];
            float percentSum = 0;
            for (int i = 0; i < animChar._listLongJump.Length; i++)
            {
                percentSum += animChar._listLongJump[i]._percent;
                listPercent[i] = (int)(percentSum * 1000);
            }

            int randomPercent = Random.Range(1, listPercent[listPercent.Length - 1]);
            for (int i = 0; i < listPercent.Length; i++)
            {
                if (randomPercent <= listPercent[i])
                {
                    _indexLong = i;
                    break;
                }
            }

        }
        return _indexLong;
    }
    /// <summary>
    /// Uses the last AnimShortJump result; -1 yields the default name.
    /// </summary>
    public string JumpShortBegin()
    {
        if (_indexShort != -1)
            return _listAnimChar[_indexChar]._listShortJump[_indexShort]._animBegin;
        return "JumpShortBegin";
    }
    public string JumpShortEnd()
    {
        if (_indexShort != -1)
            return _listAnimChar[_indexChar]._listShortJump[_indexShort]._animEnd;
        return "JumpShortEnd";
    }

    /// <summary>
    /// Long jumps have only a begin name here; no end name is exposed.
    /// </summary>
    public string JumpBegin()
    {
        if (_indexLong != -1)
            return _listAnimChar[_indexChar]._listLongJump[_indexLong]._animBegin;
        return "JumpBegin";
    }

    [System.Serializable]
    public class AnimConfig
    {
        public string _animBegin;
        public string _animEnd;
        /// <summary>
        /// Weights are relative and need not sum to 100. Two entries left at the default 100 each
        /// have an even chance.
        /// </summary>
        public int _percent = 100;
    }
    /// <summary>
    /// One entry per character, selected by the index given to Init.
    /// </summary>
    [System.Serializable]
    public class AnimCharacter
    {
        [Header("Short Jump")]
        public AnimConfig[] _listShortJump;
        [Header("Long Jump")]
        public AnimConfig[] _listLongJump;
    }
}
