/*
 * Spawns short coin-hit effects as children of this object and limits how often they can start,
 * using two timestamp slots. AddHitCoin runs only when at least one slot is at least timeAddCoin
 * seconds old. It then resets that slot, instantiates _model and starts a coroutine that destroys
 * the effect half a second later. Because a slot only frees up again after timeAddCoin seconds, no
 * more than two effects start within any span shorter than timeAddCoin.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class CoinHitCharacter : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it points at the last instance that woke.
    /// </summary>
    public static CoinHitCharacter Instace;

    public GameObject _model;
    private List<CoinHit> _listEffect;
    private int _currentIndex;

    public float timeAddCoin;
    /// <summary>
    /// Two slots, so at most two effects can start per timeAddCoin window.
    /// </summary>
    private DateTime[] _timeAdd;
    // Use this for initialization
    void Awake()
    {
        Instace = this;
    }

    void Start()
    {
        _listEffect = new List<CoinHit>();
        _currentIndex = 0;

        // Every slot starts at the current time, so no effect can start until timeAddCoin seconds
        // after Start.
        _timeAdd = new DateTime[2];
        for (int i = 0; i < _timeAdd.Length; i++)
        {
            _timeAdd[i] = DateTime.Now;
        }
    }

    //su dung de gioi han khi hien thi hieu ung an coin
    bool CanAddCoin()
    {
        bool _result = false;
        for (int i = 0; i < _timeAdd.Length; i++)
        {
            if ((DateTime.Now - _timeAdd[i]).TotalSeconds >= timeAddCoin)
            {
                _result         = true;
                break;
            }
        }
        return _result;
    }

    void AddTime()
    {
        // Uses the same test as CanAddCoin, so this refreshes the first slot that CanAddCoin found
        // free.
        for (int i = 0; i < _timeAdd.Length; i++)
        {
            if ((DateTime.Now - _timeAdd[i]).TotalSeconds >= timeAddCoin)
            {
                _timeAdd[i] = DateTime.Now;
                break;
            }
        }
    }

    public void AddHitCoin()
    {
        if (CanAddCoin())
        {
            AddTime();
            CoinHit _hit = new CoinHit();
            _hit._effect = Instantiate(_model);
            // The running index gives each effect its own id, so PlayEffect can find it after
            // earlier entries have been removed and list positions have shifted.
            _hit._index = _currentIndex;
            _currentIndex++;
            _hit._effect.transform.SetParent(this.transform, false);
            _listEffect.Add(_hit);
            StartCoroutine(PlayEffect(_hit._index));
        }
    }

    IEnumerator PlayEffect(int index)
    {
        yield return new WaitForSeconds(0.5f);
        // The search goes by index rather than by position, because other effects may have been
        // removed from the list during the half-second wait.
        for (int i = 0; i < _listEffect.Count; i++)
        {
            if (_listEffect[i]._index == index)
            {
                Destroy(_listEffect[i]._effect);
                _listEffect.RemoveAt(i);
                break;
            }
        }
    }

    public class CoinHit
    {
        public GameObject _effect;
        public int _index;
    }
}
