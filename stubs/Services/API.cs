// Stand-in for the ads service: offline, so no ad is shown and no video is available.
using System;
using UnityEngine;

public static class API
{
    public static void ShowFull(Action callback)
    {
        callback();
    }

    public static bool CheckHasVideo()
    {
        return false;
    }

    public static void ShowVideo(Action callback)
    {
        Debug.Log("no video is available");
    }
}
