/*
 * A countdown from MaxTime seconds that persists across disables, keyed by the GameObject's name.
 * The keys name+"l", name+"c" and name+"d" hold the time of the last disable, the seconds left and
 * the done flag. OnDisable saves. OnEnable restores, subtracting the real time that passed while
 * disabled, and resumes ticking, or starts a full count if already done. Objects sharing a name
 * share this state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LocalCountDown : MonoBehaviour
{
    public int MaxTime;
    public Action OnStateChanged;
    public Action OnComplete;
    public Action OnTick;
    public TimeSpan _timeCount;
    /// <summary>
    /// The negative one-second step added on each tick.
    /// </summary>
    private TimeSpan _deltaTime = new TimeSpan(0, 0, 0, -1);
    private string _lastTime;
    private string _countTime;
    private string _done;

    /// <summary>
    /// Defaults to true when never saved, so the first enable starts a full countdown. Setting it
    /// also raises OnStateChanged.
    /// </summary>
    public bool Done
    {
        get { return PlayerPrefs.GetInt(_done, 1) == 1; }
        set
        {
            PlayerPrefs.SetInt(_done, value ? 1 : 0);
            if (OnStateChanged != null)
                OnStateChanged();
        }
    }

    void Awake()
    {
        // Keys are built in Awake, before OnEnable reads Done. Renaming the object later does not
        // change them.
        _lastTime = name + "l";
        _countTime = name + "c";
        _done = name + "d";
    }

    void OnEnable()
    {
        if (!Done)
        {
            // Restoring can itself finish the count, so Done is checked again before resuming.
            // StopAllCoroutines keeps a second Tick from running.
            RestoreCountDown();
            StopAllCoroutines();
            if (!Done)
                StartCountDown(false);
        }
        else
        {
            StartCountDown(true);
        }
    }

    public void StopAllCRT()
    {
        StopAllCoroutines();
    }

    private void OnDisable()
    {
        StopAllCoroutines();
        SaveCountDown();
    }

    public void StartCountDown(bool fromStart = true)
    {
        if (fromStart)
        {
            Done = false;
            _timeCount = TimeSpan.FromSeconds(MaxTime);
        }

        StartCoroutine(Tick());
    }

    IEnumerator Tick()
    {
        while (true)
        {
            _timeCount = _timeCount.Add(_deltaTime);

            if (OnTick != null)
                OnTick();

            // The first tick runs at once, with no wait. With MaxTime 3, the ticks give 2, 1, 0,
            // then -1, which completes.
            if (_timeCount.TotalSeconds < 0)
            {
                Done = true;
                // A coroutine that stops itself ends at its next yield, so OnComplete still runs
                // first.
                StopAllCoroutines();

                if (OnComplete != null)
                    OnComplete();
            }

            // The realtime wait keeps counting while Time.timeScale is 0.
            yield return new WaitForSecondsRealtime(1);
        }
    }

    public string GetTime()
    {
        // Under an hour the format is m:ss, so 125 s shows 2:05. Under a day it is h:mm:ss. Beyond
        // that, days are folded into the hours, so 1 day and 2 h shows 26:00:00.
        if (_timeCount.TotalSeconds < 3600)
        {
            return string.Format("{0}:{1:00}", _timeCount.Minutes, _timeCount.Seconds);
        }
        if (_timeCount.TotalSeconds < 3600 * 24)
        {
            return string.Format("{0}:{1:00}:{2:00}", _timeCount.Hours, _timeCount.Minutes, _timeCount.Seconds);
        }

        return string.Format("{0}:{1:00}:{2:00}", _timeCount.Days * 24 + _timeCount.Hours, _timeCount.Minutes, _timeCount.Seconds);
    }

    private void SaveCountDown()
    {
        // Both this ToString and DateTime.Parse in GetTimeSaved use the current culture.
        PlayerPrefs.SetString(_lastTime, DateTime.Now.ToString());
        // The cast drops fractional seconds.
        PlayerPrefs.SetInt(_countTime, (int)_timeCount.TotalSeconds);
    }

    private void RestoreCountDown()
    {
        DateTime lastTime = GetTimeSaved();
        if (DateTime.Now > lastTime)
        {
            // Time spent disabled. With 100 s saved and 30 s away, 70 s remain. If the clock went
            // backwards, the elapsed time counts as zero.
            _timeCount = DateTime.Now - lastTime;
        }
        else
        {
            _timeCount = new TimeSpan();
        }

        int timeNeedCount = PlayerPrefs.GetInt(_countTime);
        // Never saved gets the full MaxTime; a stored 0 completes.
        if (!PlayerPrefs.HasKey(_countTime))
            timeNeedCount = MaxTime;

        if (_timeCount.TotalSeconds > timeNeedCount)
        {
            Done = true;
            StopAllCoroutines();
            if (OnComplete != null)
                OnComplete();
        }
        else
        {
            _timeCount = TimeSpan.FromSeconds(timeNeedCount - _timeCount.TotalSeconds);
        }
    }

    public DateTime GetTimeSaved()
    {
        string lastTime = PlayerPrefs.GetString(_lastTime);
        // A never-saved time counts as now, so the elapsed time is zero.
        if (lastTime == string.Empty)
            lastTime = DateTime.Now.ToString();
        return DateTime.Parse(lastTime);
    }
}
